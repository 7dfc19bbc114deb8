// A stand-in for the Unity engine: the frame loop that Unity runs, stepped by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string methodName;
            public float resumeAt;
            public int resumeFrame;
        }

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string methodName;
            public float at;
        }

        /// <summary>
        /// The step is fixed here, unlike Unity's Time.fixedDeltaTime, which scripts can change.
        /// </summary>
        public const float FixedStep = 0.02f;

        static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<float, Object>> pendingDestroys = new List<KeyValuePair<float, Object>>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        internal static string pendingScene;
        internal static bool inFrame;
        internal static int frameCount;
        static float fixedTime;

        /// <summary>Runs one frame in Unity's order.</summary>
        public static void Step(float dt = 1f / 60f)
        {
            inFrame = true;
            frameCount++;
            float scaled = dt * Time.timeScale;
            Time.unscaledTime += dt;
            // The frame's time step is set before any script runs, so Start already reads it.
            Time.frameDelta = scaled;
            WakeAndStart();
            float frameEnd = Time.time + scaled;
            // Catching up has no cap here, so a long dt runs every due fixed step. In Unity,
            // Time.maximumDeltaTime limits the fixed steps of one frame.
            while (fixedTime + FixedStep <= frameEnd + 1e-5f)
            {
                fixedTime += FixedStep;
                Time.time = fixedTime;
                Time.inFixedStep = true;
                Broadcast("FixedUpdate");
                Physics2D.Simulate(FixedStep);
                Time.inFixedStep = false;
            }
            Time.time = frameEnd;
            Broadcast("Update");
            RunRoutines();
            RunInvokes();
            Broadcast("LateUpdate");
            Renderer.CheckVisibility();
            EndOfFrame();
            inFrame = false;
        }

        /// <summary>Steps frames for that many seconds.</summary>
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            int frames = (int)Math.Round(seconds / dt);
            for (int i = 0; i < frames; i++) Step(dt);
        }

        /// <summary>Empties the world and all stand-in state.</summary>
        public static void Reset()
        {
            objects.Clear();
            pendingDestroys.Clear();
            routines.Clear();
            invokes.Clear();
            pendingScene = null;
            frameCount = 0;
            fixedTime = 0f;
            Time.Reset();
            Input.Reset();
            Physics2D.Reset();
            Resources.Reset();
            SceneManager.Reset();
            Application.Reset();
            EventSystems.EventSystem.current = null;
            Random.Reset();
        }

        internal static void Add(GameObject go)
        {
            go.inScene = true;
            objects.Add(go);
        }

        /// <summary>Host: takes a hierarchy out of the scene, as a prefab is: no messages, not found by Find.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.inScene = false;
            objects.Remove(go);
            foreach (Transform child in go.transform) Prefab(child.gameObject);
            return go;
        }

        internal static List<GameObject> SceneObjects()
        {
            return objects.Where(go => !go.destroyed).ToList();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return SceneObjects().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        }

        static bool Live(Component c)
        {
            return !c.destroyed && c.gameObject.inScene && c.gameObject.activeInHierarchy;
        }

        static void WakeAndStart()
        {
            Wake(SceneObjects());
            foreach (MonoBehaviour b in Behaviours())
            {
                if (Live(b) && b.awoken && b.enabled && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
        }

        static void Wake(IEnumerable<GameObject> gameObjects)
        {
            foreach (Component c in gameObjects.SelectMany(go => go.components).ToList())
            {
                if (Live(c) && !c.awoken)
                {
                    c.awoken = true;
                    c.OnAwake();
                    // No OnEnable follows Awake in this step, unlike Unity, which calls OnEnable
                    // right after Awake on an enabled script.
                    if (c is MonoBehaviour) Call((MonoBehaviour)c, "Awake");
                }
            }
        }

        internal static void OnActivated(GameObject go)
        {
            if (inFrame && go.inScene) Wake(Hierarchy(go));
        }

        static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform)
                foreach (GameObject g in Hierarchy(child.gameObject)) yield return g;
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (Live(b) && b.enabled && b.started) Call(b, message);
            }
        }

        static MethodInfo Find(Type type, string name)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            MethodInfo found;
            if (!methods.TryGetValue(key, out found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                methods[key] = found;
            }
            return found;
        }

        /// <summary>Calls a message by name, private or public, as Unity does.</summary>
        internal static object Call(MonoBehaviour target, string name, object argument = null)
        {
            MethodInfo method = Find(target.GetType(), name);
            if (method == null) return null;
            object[] args = method.GetParameters().Length == 1 ? new[] { argument } : null;
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // Unity logs a script's exception and goes on with the frame.
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>Sends a message to every script on an object, enabled or not, as Unity's physics messages are.</summary>
        internal static void SendToObject(GameObject go, string name, object argument)
        {
            if (go.destroyed || !go.inScene || !go.activeInHierarchy) return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.destroyed && b.awoken) Call(b, name, argument);
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            NameRoutine(routine);
            if (Advance(routine)) routines.Add(routine);
            return new Coroutine();
        }

        static void NameRoutine(Routine routine)
        {
            // A routine started by name can be stopped by that name: the compiler names its class after the method.
            string typeName = routine.body.GetType().Name;
            int end = typeName.IndexOf('>');
            routine.methodName = typeName.StartsWith("<") && end > 1 ? typeName.Substring(1, end - 1) : typeName;
        }

        static bool Advance(Routine routine)
        {
            bool more;
            try
            {
                more = routine.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
            if (!more) return false;
            // Only WaitForSeconds delays by time. Any other yielded value, a nested coroutine
            // included, resumes on the next frame, unlike Unity, which waits for a yielded
            // coroutine to finish.
            var wait = routine.body.Current as WaitForSeconds;
            routine.resumeAt = wait != null ? Time.time + wait.seconds : Time.time;
            routine.resumeFrame = frameCount + 1;
            return true;
        }

        static void RunRoutines()
        {
            foreach (Routine routine in routines.ToList())
            {
                if (!routines.Contains(routine)) continue;
                if (!Live(routine.owner))
                {
                    routines.Remove(routine);
                    continue;
                }
                if (frameCount < routine.resumeFrame || Time.time < routine.resumeAt) continue;
                if (!Advance(routine)) routines.Remove(routine);
            }
        }

        static void RunInvokes()
        {
            foreach (Invocation invocation in invokes.ToList())
            {
                if (!Live(invocation.owner)) invokes.Remove(invocation);
                else if (Time.time >= invocation.at)
                {
                    invokes.Remove(invocation);
                    Call(invocation.owner, invocation.methodName);
                }
            }
        }

        static void EndOfFrame()
        {
            foreach (var pending in pendingDestroys.ToList())
            {
                if (pending.Key <= Time.time)
                {
                    pendingDestroys.Remove(pending);
                    DestroyNow(pending.Value);
                }
            }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                foreach (GameObject go in SceneObjects())
                {
                    if (go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
                }
                SceneManager.Loaded(scene);
            }
            Input.EndFrame();
        }

        /// <summary>
        /// No OnDisable or OnDestroy is sent here, unlike Unity, which calls them on the scripts it
        /// destroys.
        /// </summary>
        static void DestroyNow(Object target)
        {
            if (target.destroyed) return;
            var go = target as GameObject;
            if (go == null)
            {
                var component = (Component)target;
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            foreach (Transform child in go.transform) DestroyNow(child.gameObject);
            if (go.transform.parent != null) go.transform.SetParent(null, true);
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            objects.Remove(go);
        }

        /// <summary>Copies a whole hierarchy with its components into the scene, as Instantiate does.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyHierarchy(source, null, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                CopyFields(pair.Key, pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            if (copy.activeInHierarchy) Wake(Hierarchy(copy));
            return map[original];
        }

        static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            if (!source.activeSelf) copy.SetActive(false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var component = (Component)Activator.CreateInstance(c.GetType(), true);
                component.go = copy;
                copy.components.Add(component);
                map[c] = component;
            }
            foreach (Transform child in source.transform) CopyHierarchy(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Object source, Object copy, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), false);
                    if (serialized && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly)
                        f.SetValue(copy, Remap(f.GetValue(source), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            var obj = value as Object;
            if (obj != null)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : value;
            }
            var array = value as Array;
            if (array != null)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            var list = value as IList;
            if (list != null && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Dictionaries are copied here with their keys and values shared. Unity does not
            // serialize dictionaries, so its instantiated copy gets the field's initial value.
            var dictionary = value as IDictionary;
            if (dictionary != null)
            {
                var copy = (IDictionary)Activator.CreateInstance(value.GetType());
                foreach (DictionaryEntry entry in dictionary) copy[entry.Key] = entry.Value;
                return copy;
            }
            // Any other reference, such as a plain serializable class, is shared by the original
            // and the copy here, unlike Unity, which copies such objects deeply.
            return value;
        }
    }

    public sealed class Coroutine
    {
        internal Coroutine() { }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
