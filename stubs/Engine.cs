// A plain stand-in for the Unity engine, with no drawing: the frame loop, coroutines, input, time and scenes.
// The host (the example) registers the scenes' builders, says which keys are held and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> _objects = new List<GameObject>();
        internal static readonly List<Object> _toDestroy = new List<Object>();
        internal static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        internal static HashSet<KeyCode> _held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> _heldBefore = new HashSet<KeyCode>();
        internal static string _sceneName = "";
        internal static string _sceneToLoad;
        internal static int _frame;
        private static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

        public static bool hasQuit { get; internal set; }

        internal static double time => _frame * (double)Time.deltaTime;

        public static IEnumerable<GameObject> activeObjects => _objects.Where(o => o.active).ToArray();

        public static void RegisterScene(string sceneName, Action builder)
        {
            _builders[sceneName] = builder;
        }

        // Empties the scene, for a new game
        public static void Reset()
        {
            _objects.ForEach(o => o._destroyed = true);
            _objects.Clear();
            _toDestroy.Clear();
            _coroutines.Clear();
            Physics2D._contacts.Clear();
            _held = new HashSet<KeyCode>();
            _heldBefore = new HashSet<KeyCode>();
            _sceneName = "";
            _sceneToLoad = null;
            _frame = 0;
            hasQuit = false;
        }

        // One fixed step of Time.deltaTime with these keys held
        public static void RunFrame(IEnumerable<KeyCode> heldKeys)
        {
            _heldBefore = _held;
            _held = new HashSet<KeyCode>(heldKeys);

            // Awake runs at the start of the first frame after an object is added, not as soon as
            // it is created as in Unity, so a scene built at the end of a frame wakes on the next.
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b._awoken))
            {
                behaviour._awoken = true;
                Send(behaviour, "Awake");
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b._awoken && !b._started && b.enabled))
            {
                behaviour._started = true;
                Send(behaviour, "Start");
            }
            // FixedUpdate runs exactly once per frame here, before Update; Unity may run it zero
            // or several times in a frame, depending on the frame time.
            SendToStarted("FixedUpdate");
            Physics2D.Step();
            SendToStarted("Update");
            RunCoroutines();

            foreach (Object obj in _toDestroy.ToArray())
            {
                Remove(obj);
            }
            _toDestroy.Clear();

            if (_sceneToLoad != null)
            {
                string sceneName = _sceneToLoad;
                _sceneToLoad = null;
                foreach (GameObject root in _objects.Where(o => o.transform.parent is null && !o._kept).ToArray())
                {
                    Remove(root);
                }
                _sceneName = sceneName;
                _builders[sceneName]();
            }
            _frame++;
        }

        private static IEnumerable<MonoBehaviour> Behaviours()
        {
            return _objects.Where(o => o.active).SelectMany(o => o._components.OfType<MonoBehaviour>()).ToArray();
        }

        private static void SendToStarted(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b._started))
            {
                if (behaviour.enabled && behaviour.gameObject.active)
                {
                    Send(behaviour, message);
                }
            }
        }

        // Messages are found by name, private ones included
        internal static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            Type type = behaviour.GetType();
            if (!_methods.TryGetValue((type, message), out MethodInfo method))
            {
                method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                _methods[(type, message)] = method;
            }
            Logged(type.Name + "." + message, () => method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null));
        }

        // As in Unity, a script's error is logged and the game goes on
        private static void Logged(string where, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.GetType().Name + " in " + where + ": " + e.Message);
            }
        }

        // To the enabled scripts of an active object
        internal static void Tell(GameObject target, string message, object arg)
        {
            foreach (MonoBehaviour behaviour in target._components.OfType<MonoBehaviour>().ToArray())
            {
                if (behaviour.enabled && target.active)
                {
                    Send(behaviour, message, arg);
                }
            }
        }

        private static void Remove(Object obj)
        {
            if (obj._destroyed)
            {
                return;
            }
            obj._destroyed = true;
            if (obj is Component component)
            {
                component.gameObject._components.Remove(component);
                return;
            }
            GameObject gameObject = (GameObject)obj;
            foreach (Transform child in gameObject.transform)
            {
                Remove(child.gameObject);
            }
            gameObject.transform._parent?._children.Remove(gameObject.transform);
            gameObject._components.ForEach(c => c._destroyed = true);
            _objects.Remove(gameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { _owner = owner, _routine = routine };
            _coroutines.Add(coroutine);
            Resume(coroutine);
            return coroutine;
        }

        private static void Resume(Coroutine coroutine)
        {
            coroutine._lastFrame = _frame;
            bool running = false;
            Logged(coroutine._owner.GetType().Name + " coroutine", () => running = coroutine._routine.MoveNext());
            if (!running)
            {
                _coroutines.Remove(coroutine);
            }
            else if (coroutine._routine.Current is WaitForSeconds wait)
            {
                coroutine._resumeTime = time + wait._seconds;
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine coroutine in _coroutines.ToArray())
            {
                if (!coroutine._owner.gameObject.active)
                {
                    _coroutines.Remove(coroutine);
                }
                else if (_coroutines.Contains(coroutine) && coroutine._lastFrame != _frame && IsDone(coroutine._routine.Current, coroutine))
                {
                    Resume(coroutine);
                }
            }
        }

        private static bool IsDone(object wait, Coroutine coroutine)
        {
            switch (wait)
            {
                case WaitForSeconds _:
                    return time + 1e-6 >= coroutine._resumeTime;
                case WaitUntil until:
                    return until._predicate();
                default:
                    return true;
            }
        }

        // Copies the object with its children and components; references inside the copy point at the copy
        internal static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, null, copies);
            copy.name = original.name + "(Clone)";
            // The copy's root is always active, even when the original is an inactive template;
            // Unity's Instantiate keeps the original's active state.
            copy._activeSelf = true;
            // Only public fields are carried over; Unity also copies private fields marked
            // SerializeField, which here keep the defaults of a fresh instance.
            foreach (KeyValuePair<Object, Object> pair in copies.Where(p => p.Key is Component).ToArray())
            {
                foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), copies));
                }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        private static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, _activeSelf = original._activeSelf };
            copies[original] = copy;
            foreach (Component component in original._components)
            {
                copies[component] = component is Transform ? copy.transform : copy.Attach((Component)Activator.CreateInstance(component.GetType()));
            }
            copy.transform._parent = parent;
            parent?._children.Add(copy.transform);
            copy.transform._localPosition = original.transform._localPosition;
            foreach (Transform child in original.transform)
            {
                CopyTree(child.gameObject, copy.transform, copies);
            }
            return copy;
        }

        private static object Remap(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object obj && copies.TryGetValue(obj, out Object copy))
            {
                return copy;
            }
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array remapped = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++)
                {
                    remapped.SetValue(Remap(array.GetValue(i), copies), i);
                }
                return remapped;
            }
            return value;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour _owner;
        internal IEnumerator _routine;
        internal int _lastFrame;
        internal double _resumeTime;
    }

    public class WaitForSeconds
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public class WaitUntil
    {
        internal readonly Func<bool> _predicate;

        public WaitUntil(Func<bool> predicate)
        {
            _predicate = predicate;
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 seconds every frame; in Unity deltaTime follows the real time of each
        /// frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public enum KeyCode
    {
        LeftArrow,
        RightArrow,
        UpArrow,
        DownArrow,
        Space,
        E
    }

    // Held keys come from the host; down and up compare with the frame before
    public static class Input
    {
        public static float GetAxis(string axisName)
        {
            // Jumps straight to -1, 0 or 1, without the smoothing of Unity's keyboard axes, and
            // any name other than Horizontal reads the up and down arrows.
            return axisName == "Horizontal" ? Held(KeyCode.RightArrow) - Held(KeyCode.LeftArrow) : Held(KeyCode.UpArrow) - Held(KeyCode.DownArrow);
        }

        // Jump, on Space, is the only button
        public static bool GetButtonDown(string buttonName) => GetKeyDown(KeyCode.Space);

        public static bool GetKeyDown(KeyCode key) => Engine._held.Contains(key) && !Engine._heldBefore.Contains(key);

        public static bool GetKeyUp(KeyCode key) => !Engine._held.Contains(key) && Engine._heldBefore.Contains(key);

        private static float Held(KeyCode key) => Engine._held.Contains(key) ? 1f : 0f;
    }

    public static class Application
    {
        public static void Quit()
        {
            // Only raises the flag the host's loop reads; a Unity build closes the player instead.
            Engine.hasQuit = true;
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine._sceneName };

        // Takes effect at the end of the frame
        public static void LoadScene(string sceneName)
        {
            Engine._sceneToLoad = sceneName;
        }
    }
}
