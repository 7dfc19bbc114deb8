// A stand-in for the Unity engine: the camera, renderers, particles, animation and audio. Nothing is drawn or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
        }

        /// <summary>Screen pixels to the world, for an orthographic view of Screen.width x Screen.height.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = orthographicSize * 2f / Screen.height;
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                centre.y + (position.y - Screen.height / 2f) * unitsPerPixel, centre.z + position.z);
        }

        internal bool Sees(Vector3 point)
        {
            float halfHeight = orthographicSize, halfWidth = orthographicSize * Screen.width / Screen.height;
            Vector3 centre = transform.position;
            return System.Math.Abs(point.x - centre.x) <= halfWidth && System.Math.Abs(point.y - centre.y) <= halfHeight;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        [System.NonSerialized] bool wasVisible;

        /// <summary>
        /// Only the pivot point is tested against the main camera's rectangle here, while Unity's
        /// isVisible counts any part of the bounds seen by any camera, the scene view included.
        /// </summary>
        public bool isVisible { get { return SeenBy(Camera.main); } }

        bool SeenBy(Camera camera)
        {
            return camera != null && gameObject.activeInHierarchy && camera.Sees(transform.position);
        }

        /// <summary>Sends OnBecameInvisible to a renderer's object when it leaves the view.</summary>
        internal static void CheckVisibility()
        {
            Camera camera = Camera.main;
            foreach (Renderer renderer in Object.FindObjectsOfType<Renderer>())
            {
                bool visible = renderer.enabled && renderer.SeenBy(camera);
                if (renderer.wasVisible && !visible) Engine.SendToObject(renderer.gameObject, "OnBecameInvisible", null);
                renderer.wasVisible = visible;
            }
        }
    }

    public class Sprite : Object
    {
        /// <summary>Host: a blank placeholder sprite of the given size in world units.</summary>
        public Sprite(float width, float height)
        {
            bounds = new Bounds { size = new Vector3(width, height, 0f) };
        }

        public Bounds bounds { get; private set; }
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
        public Sprite sprite;
    }

    public class TrailRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
        /// <summary>Host: seconds that one play lasts.</summary>
        public float duration = 1f;
        [System.NonSerialized] float playedAt;
        [System.NonSerialized] bool playing;
        [System.NonSerialized] float pausedFor;
        [System.NonSerialized] bool paused;

        public bool isPlaying { get { return playing && (paused || Time.time - playedAt < duration); } }

        public bool IsAlive() { return isPlaying; }

        internal override void OnAwake() { Play(); }

        public void Play()
        {
            playing = true;
            playedAt = paused ? Time.time - pausedFor : Time.time;
            paused = false;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            paused = true;
            pausedFor = Time.time - playedAt;
        }

        /// <summary>Host: the particles emitted by Emit.</summary>
        public int emitted { get; private set; }

        public void Emit(int count) { emitted += count; }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }

        /// <summary>Host: reads a parameter back.</summary>
        public int GetInteger(string name) { return Get<int>(name); }
        public bool GetBool(string name) { return Get<bool>(name); }
        public float GetFloat(string name) { return Get<float>(name); }

        T Get<T>(string name)
        {
            object value;
            return parameters.TryGetValue(name, out value) ? (T)value : default(T);
        }
    }

    public class AudioClip : Object
    {
        /// <summary>Host: a silent clip with a name and a length in seconds.</summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; private set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        [System.NonSerialized] AudioClip playing;
        [System.NonSerialized] float startedAt;

        /// <summary>Playing from Play until Stop or the clip's length runs out, in real time.</summary>
        public bool isPlaying
        {
            get { return enabled && playing != null && playing == clip && Time.unscaledTime - startedAt < playing.length; }
        }

        public void Play()
        {
            playing = enabled && gameObject.activeInHierarchy ? clip : null;
            startedAt = Time.unscaledTime;
        }

        public void Stop() { playing = null; }
    }

    public class Canvas : Behaviour
    {
    }
}
