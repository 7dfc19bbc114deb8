// A stand-in for the Unity engine: the UI widgets, the event system's selection and scene management.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public float minValue = 0f;
        public float maxValue = 1f;
        float current;

        public float value
        {
            get { return current; }
            set { current = Math.Max(minValue, Math.Min(maxValue, value)); }
        }
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;

        public void Select()
        {
            if (EventSystem.current != null) EventSystem.current.currentSelectedGameObject = gameObject;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; internal set; }

        public GameObject firstSelectedGameObject;
        public GameObject currentSelectedGameObject { get; internal set; }

        internal override void OnAwake() { current = this; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        static string active = "";

        /// <summary>Raised after a scene load, for the host to build that scene's objects.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return new Scene { name = active }; }

        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }

        internal static void Loaded(string sceneName)
        {
            active = sceneName;
            if (sceneLoaded != null) sceneLoaded(GetActiveScene(), LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            active = "";
            sceneLoaded = null;
        }
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>The scripts only import this namespace; a namespace exists in an assembly only through a type.</summary>
    internal static class NamespaceMarker { }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>The scripts only import this namespace; a namespace exists in an assembly only through a type.</summary>
    internal static class NamespaceMarker { }
}
