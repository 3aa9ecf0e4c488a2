// Stand-in for the Unity engine: the scene's objects, their components and behaviours.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// The rotation argument is ignored in this stub, unlike Unity, which gives the clone that
        /// rotation.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = original.Clone(null);
            clone.transform.position = position;
            return clone;
        }

        public static void Destroy(GameObject obj)
        {
            // The object leaves Engine.Objects at once here, while Unity puts off destruction
            // until after the current frame's update.
            Engine.Objects.Remove(obj);
            foreach (var child in obj.transform.children)
                Destroy(child.gameObject);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            var body = GetComponent<Rigidbody2D>();
            if (!value && body != null)
                body.velocity = new Vector2(0, 0);
        }

        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>(bool includeInactive = false) where T : Component => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component =>
            (includeInactive || activeInHierarchy ? components.OfType<T>() : new T[0]).Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();

        internal GameObject Clone(Transform parent)
        {
            var clone = new GameObject(name) { activeSelf = activeSelf };
            clone.transform.SetParent(parent);
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localScale = transform.localScale;
            foreach (var component in components.Where(c => !(c is Transform)))
            {
                var copy = component.Copy();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            foreach (var child in transform.children)
                child.gameObject.Clone(clone.transform);
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false) where T : Component => gameObject.GetComponentInChildren<T>(includeInactive);

        /// <summary>
        /// A shallow copy: a field pointing at another object of the source hierarchy still points
        /// there, whereas Unity's Instantiate redirects such references to the matching clones.
        /// </summary>
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Transform parent { get; private set; }

        /// <summary>
        /// Only the parents' positions are summed, so parent scale and rotation play no part,
        /// unlike Unity.
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform newParent)
        {
            var world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = world;
        }

        public void Translate(Vector3 translation) => position = position + translation;

        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

        public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, null, routine);

        public void StartCoroutine(string methodName) => Engine.StartCoroutine(this, methodName, (IEnumerator)Engine.Send(this, methodName));

        public void StopCoroutine(string methodName) => Engine.StopCoroutine(this, methodName);
    }
}
