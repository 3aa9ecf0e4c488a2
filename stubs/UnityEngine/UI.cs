// Stand-in for the Unity engine: the UI and scene-loading members that the scripts call.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Color color;
    }

    public class Slider : Component
    {
        public float value, minValue, maxValue;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadSceneAsync(int sceneBuildIndex) => Engine.SceneToLoad = sceneBuildIndex;
    }
}
