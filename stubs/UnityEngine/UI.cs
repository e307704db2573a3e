// Stand-in for the Unity engine, written from this game's calls: the UI components and the scene
// manager, as Unity's behave for the members the scripts use. Nothing is drawn.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };

        /// <summary>At the end of the frame, destroys every object of the scene and builds the registered one.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
