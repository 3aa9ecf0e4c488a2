// Stand-in for the Unity engine: the camera, 2D physics, renderer, sound, input, time and application members that the scripts call.
// The renderer and the sound device hold what is set and draw or sound nothing.
namespace UnityEngine
{
    public class Camera : Component
    {
        public float orthographicSize, aspect;

        public static Camera main
        {
            get
            {
                foreach (var o in Engine.Objects)
                    if (o.GetComponent<Camera>() is Camera camera)
                        return camera;
                return null;
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        /// <summary>
        /// Ignores the mode and the mass and adds the force straight to velocity, whereas Unity's
        /// Impulse divides by the body's mass.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity = (Vector3)velocity + force;
    }

    public class Collider2D : Component
    {
        public Vector2 size;
        public bool isTrigger;

        public Bounds bounds => new Bounds(transform.position, size);
    }

    public class Collision2D
    {
        public Collider2D collider;
        public ContactPoint2D[] contacts;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Animator : Component
    {
        /// <summary>
        /// Empty here, unlike Unity, which sets the trigger parameter.
        /// </summary>
        public void SetTrigger(string name) { }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        /// <summary>
        /// Stays true until something clears it, whereas Unity's flag is read-only and clears when
        /// the clip ends.
        /// </summary>
        public bool isPlaying;

        public void Play() => isPlaying = true;
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.Pressed.Contains(key);

        public static float GetAxisRaw(string axisName) => axisName == "Horizontal" ? Engine.Horizontal : axisName == "Vertical" ? Engine.Vertical : 0;
    }

    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);

        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Application
    {
        public static void Quit() => Engine.HasQuit = true;
    }
}
