// A plain stand-in for the Unity engine, with no drawing: objects, components and the scene's hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool _destroyed;

        // A destroyed object counts as null, as in Unity
        public static implicit operator bool(Object o) => !(o is null) && !o._destroyed;

        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// The original is cast to GameObject, so passing a component throws here, where Unity
        /// would clone its GameObject and return the matching component.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)(Object)Engine.Copy((GameObject)(Object)original, position, rotation);
        }

        // Takes effect at the end of the frame
        public static void Destroy(Object obj)
        {
            Engine._toDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target)._kept = true;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool _activeSelf = true;
        internal bool _kept;
        internal readonly List<Component> _components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine._objects.Add(this);
        }

        public Transform transform { get; }

        internal bool active => !_destroyed && _activeSelf && (transform.parent is null || transform.parent.gameObject.active);

        /// <summary>
        /// Only the flag changes; Unity also calls OnEnable or OnDisable on the object's
        /// behaviours, and nothing of that runs here.
        /// </summary>
        public void SetActive(bool value)
        {
            _activeSelf = value;
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            _components.Add(component);
            return component;
        }

        public T GetComponent<T>() => _components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Inactive children are searched too, unlike Unity, whose default skips components on
        /// inactive GameObjects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform._children.Count; i++)
            {
                found = transform._children[i].gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour behaviour in _components.OfType<MonoBehaviour>().ToArray())
            {
                Engine.Send(behaviour, methodName);
            }
        }

        public static GameObject Find(string name) => Engine.activeObjects.FirstOrDefault(o => o.name == name);

        public static GameObject FindWithTag(string tag) => Engine.activeObjects.FirstOrDefault(o => o.tag == tag);

        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine) => Engine._coroutines.Remove(routine);
    }

    // A child keeps its offset from its parent and moves with it; scale and rotation stay its own
    public class Transform : Component, IEnumerable
    {
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Quaternion rotation = Quaternion.identity;
        internal Vector3 _localPosition;
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();

        public Vector3 position
        {
            get => _parent is null ? _localPosition : _parent.position + _localPosition;
            set => _localPosition = _parent is null ? value : value - _parent.position;
        }

        public Vector3 right => rotation.Rotate(new Vector3(1f, 0f, 0f));

        public Transform parent
        {
            get => _parent;
            set
            {
                Vector3 worldPosition = position;
                _parent?._children.Remove(this);
                _parent = value;
                value?._children.Add(this);
                position = worldPosition;
            }
        }

        internal Vector3 lossyScale
        {
            get
            {
                Vector3 scale = new Vector3(Math.Abs(localScale.x), Math.Abs(localScale.y), 1f);
                return _parent is null ? scale : new Vector3(scale.x * _parent.lossyScale.x, scale.y * _parent.lossyScale.y, 1f);
            }
        }

        public void Translate(Vector3 translation)
        {
            position += rotation.Rotate(translation);
        }

        public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();
    }
}
