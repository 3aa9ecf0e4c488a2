// Stand-in for the Unity engine's own part, not Unity's API: the host (the start, the tests) registers the scenes,
// presses keys and runs frames; each frame sends the scripts' messages, runs the coroutines and a box-model 2D physics step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        public static readonly List<GameObject> Objects = new List<GameObject>();
        public static int Scene;
        public static bool HasQuit;
        public static float Horizontal, Vertical;
        internal static readonly HashSet<KeyCode> Pressed = new HashSet<KeyCode>();
        internal static int? SceneToLoad;
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();

        class Routine
        {
            public MonoBehaviour Owner;
            public string Name;
            public IEnumerator Body;
            public double Wake;
        }

        public static void Press(KeyCode key) => Pressed.Add(key);

        public static void Load(int scene)
        {
            Objects.Clear();
            routines.Clear();
            overlaps.Clear();
            Scene = scene;
            Scenes[scene]();
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
                Frame();
        }

        /// <summary>
        /// Unlike Unity's player loop, each frame runs FixedUpdate exactly once, on a fixed 0.02 s
        /// step scaled by timeScale. A behaviour gets Awake and Start in the first frame it is
        /// active, not when it is created.
        /// </summary>
        public static void Frame()
        {
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.now += Time.deltaTime;
            foreach (var b in Behaviours())
                if (b.gameObject.activeInHierarchy && !b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
            foreach (var b in Behaviours())
                if (b.gameObject.activeInHierarchy && b.awoken && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            if (Time.timeScale > 0)
            {
                Message("FixedUpdate");
                Physics();
            }
            Message("Update");
            foreach (var r in routines.ToList())
                if (!r.Owner.gameObject.activeInHierarchy)
                    routines.Remove(r);
                else if (routines.Contains(r) && Time.now + 1e-6 >= r.Wake)
                    Step(r);
            Pressed.Clear();
            if (SceneToLoad is int next)
            {
                SceneToLoad = null;
                Load(next);
            }
        }

        static List<MonoBehaviour> Behaviours() => Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        static void Message(string message)
        {
            foreach (var b in Behaviours())
                if (b.gameObject.activeInHierarchy && b.started)
                    Send(b, message);
        }

        internal static object Send(MonoBehaviour b, string message, params object[] args) =>
            b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);

        internal static void StartCoroutine(MonoBehaviour owner, string name, IEnumerator body)
        {
            var routine = new Routine { Owner = owner, Name = name, Body = body };
            routines.Add(routine);
            Step(routine);
        }

        internal static void StopCoroutine(MonoBehaviour owner, string name) => routines.RemoveAll(r => r.Owner == owner && r.Name == name);

        static void Step(Routine routine)
        {
            if (!routine.Body.MoveNext())
                routines.Remove(routine);
            else
                routine.Wake = Time.now + (routine.Body.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        static void Physics()
        {
            var active = Objects.Where(o => o.activeInHierarchy).ToList();
            var colliders = active.Select(o => o.GetComponent<Collider2D>()).Where(c => c != null).ToList();
            foreach (var body in active.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                var before = body.transform.position;
                body.transform.position = before + (Vector3)body.velocity * Time.deltaTime;
                var own = body.GetComponent<Collider2D>();
                // A blocked body is put back where it started the frame, not at the contact point,
                // and its velocity is kept, unlike Unity's solver.
                if (own != null && !own.isTrigger && colliders.Any(c => c != own && !c.isTrigger && IsStatic(c) && Overlap(own.bounds, c.bounds)))
                    body.transform.position = before;
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            var messages = new List<(MonoBehaviour, string, object)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var pair = (colliders[i], colliders[j]);
                    if (!Overlap(pair.Item1.bounds, pair.Item2.bounds))
                        continue;
                    now.Add(pair);
                    // Only Enter messages are sent, on the first frame of an overlap; there are no
                    // Stay or Exit messages. Pairs with no Rigidbody2D also get them, whereas
                    // Unity reports no contact between two static colliders.
                    if (overlaps.Contains(pair))
                        continue;
                    Receive(messages, pair.Item1, pair.Item2);
                    Receive(messages, pair.Item2, pair.Item1);
                }
            overlaps = now;
            foreach (var (b, message, arg) in messages)
                Send(b, message, arg);
        }

        static bool IsStatic(Collider2D collider)
        {
            for (var t = collider.transform; t != null; t = t.parent)
                if (t.GetComponent<Rigidbody2D>() != null)
                    return false;
            return true;
        }

        static bool Overlap(Bounds a, Bounds b) =>
            Math.Abs(a.center.x - b.center.x) * 2 < a.size.x + b.size.x && Math.Abs(a.center.y - b.center.y) * 2 < a.size.y + b.size.y;

        static void Receive(List<(MonoBehaviour, string, object)> messages, Collider2D self, Collider2D other)
        {
            Bounds a = self.bounds, b = other.bounds;
            var point = new Vector2((Math.Max(a.min.x, b.min.x) + Math.Min(a.max.x, b.max.x)) / 2, (Math.Max(a.min.y, b.min.y) + Math.Min(a.max.y, b.max.y)) / 2);
            bool trigger = self.isTrigger || other.isTrigger;
            object arg = trigger ? other : new Collision2D { collider = other, contacts = new[] { new ContactPoint2D { point = point } } };
            foreach (var behaviour in self.gameObject.components.OfType<MonoBehaviour>())
                messages.Add((behaviour, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", arg));
        }
    }
}
