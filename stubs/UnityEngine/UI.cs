// A plain stand-in of the Unity engine, not Unity itself: the UI components and scene loading, with
// only the members that src/ calls.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
        public Color color;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The host's: makes the objects of the scene with that name.</summary>
        public static Action<string> builder;
        internal static string pending;

        /// <summary>Takes effect at the end of the frame: the old scene is dropped, then the builder
        /// makes the new one.</summary>
        public static void LoadScene(string sceneName) => pending = sceneName;
    }
}
