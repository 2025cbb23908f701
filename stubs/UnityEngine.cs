// Stand-in for the Unity engine's core (not Unity's code): objects, the scene hierarchy, components,
// messages, coroutines, the player loop and the small static services that the game calls. A host
// program builds the scene in code and runs it one frame at a time with PlayerLoop.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Engine core for a host that builds scenes in code and steps frames with PlayerLoop.Frame:
    /// objects are tracked in GameObject.s_All, the game's methods are reached by name through
    /// PlayerLoop.Send, and prefabs are copied by reflection.
    /// </summary>
    public enum HideFlags { DontSave = 52 }

    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null and converts to false.
    /// </summary>
    public class Object
    {
        internal bool m_Destroyed;
        string m_Name;
        public HideFlags hideFlags;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        static bool IsNull(Object _obj) { return ReferenceEquals(_obj, null) || _obj.m_Destroyed; }
        public static bool operator ==(Object _a, Object _b) { return IsNull(_a) ? IsNull(_b) : !IsNull(_b) && ReferenceEquals(_a, _b); }
        public static bool operator !=(Object _a, Object _b) { return !(_a == _b); }
        public static implicit operator bool(Object _obj) { return !IsNull(_obj); }

        public static T Instantiate<T>(T _original) where T : Object { return (T)Clone(_original, null, false, default(Vector3), default(Quaternion)); }
        public static T Instantiate<T>(T _original, Transform _parent) where T : Object { return (T)Clone(_original, _parent, false, default(Vector3), default(Quaternion)); }
        public static T Instantiate<T>(T _original, Vector3 _position, Quaternion _rotation, Transform _parent) where T : Object { return (T)Clone(_original, _parent, true, _position, _rotation); }

        /// <summary>
        /// A ScriptableObject is copied field by field; a GameObject with its children and components,
        /// where references inside the copied tree point to the copies, as Unity's Instantiate does.
        /// </summary>
        static Object Clone(Object _original, Transform _parent, bool _world, Vector3 _position, Quaternion _rotation)
        {
            GameObject _go = _original as GameObject;
            if (ReferenceEquals(_go, null))
                return (Object)_original.MemberwiseClone();

            var _map = new Dictionary<Object, Object>();
            // The copy keeps the original's name, where Unity's Instantiate appends "(Clone)".
            GameObject _clone = _go.CloneTree(_map);
            foreach (KeyValuePair<Object, Object> _pair in _map)
            {
                if (_pair.Key is Component)
                    CopyFields(_pair.Key, _pair.Value, _map);
            }
            _clone.transform.SetParent(_parent, false);
            if (_world)
            {
                _clone.transform.position = _position;
                _clone.transform.rotation = _rotation;
            }
            _clone.Awaken();
            return _clone;
        }

        static void CopyFields(Object _from, Object _to, Dictionary<Object, Object> _map)
        {
            for (Type _type = _from.GetType(); _type != typeof(Object); _type = _type.BaseType)
            {
                foreach (FieldInfo _field in _type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((_field.IsPublic || _field.IsDefined(typeof(SerializeField))) && !_field.IsInitOnly && !typeof(Delegate).IsAssignableFrom(_field.FieldType))
                        _field.SetValue(_to, Remap(_field.GetValue(_from), _map));
                }
            }
        }

        static object Remap(object _value, Dictionary<Object, Object> _map)
        {
            Object _mapped;
            if (_value is Object && _map.TryGetValue((Object)_value, out _mapped))
                return _mapped;
            Array _array = _value as Array;
            // Only arrays of engine objects are copied, while other arrays, lists and serializable
            // class fields stay shared between original and copy, whereas Unity gives the copy its
            // own serialized collections.
            if (_array == null || !typeof(Object).IsAssignableFrom(_array.GetType().GetElementType()))
                return _value;
            _array = (Array)_array.Clone();
            for (int i = 0; i < _array.Length; i++)
                _array.SetValue(Remap(_array.GetValue(i), _map), i);
            return _array;
        }

        /// <summary>
        /// Destruction happens at once and OnDestroy is never sent, whereas Unity defers
        /// destruction to the end of the frame and then calls OnDestroy.
        /// </summary>
        public static void Destroy(Object _obj)
        {
            if (!_obj) return;
            GameObject _go = _obj as GameObject;
            Component _component = _obj as Component;
            if (!ReferenceEquals(_go, null))
            {
                _go.Send("OnDisable");
                _go.transform.SetParent(null, false);
                _go.MarkDestroyed();
            }
            else if (!ReferenceEquals(_component, null))
            {
                if (_component is Behaviour)
                    ((Behaviour)_component).enabled = false;
                _component.gameObject.m_Components.Remove(_component);
            }
            _obj.m_Destroyed = true;
        }

        /// <summary>
        /// Nothing happens here because this stub loads no scenes, whereas Unity moves the object
        /// into a scene that survives scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object _target) { }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.s_All.Where(_go => _go.activeInHierarchy).SelectMany(_go => _go.m_Components.OfType<T>()).ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        internal static List<GameObject> s_All = new List<GameObject>();
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        public int layer;
        public string tag = "Untagged";

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get { return m_ActiveSelf && !m_Destroyed && (ReferenceEquals(transform.parent, null) || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject(string _name, params Type[] _components)
        {
            name = _name;
            transform = _components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            s_All.Add(this);
            foreach (Type _type in _components)
            {
                if (!typeof(Transform).IsAssignableFrom(_type))
                    AddComponent(_type);
            }
        }

        void Attach(Component _component)
        {
            _component.m_GameObject = this;
            m_Components.Add(_component);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type _type)
        {
            var _component = (Component)Activator.CreateInstance(_type);
            Attach(_component);
            Awaken();
            return _component;
        }

        public T GetComponent<T>() { return m_Components.OfType<T>().FirstOrDefault(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>()
        {
            return Tree().Where(_go => _go.activeInHierarchy).SelectMany(_go => _go.m_Components.OfType<T>()).ToArray();
        }

        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.Children().SelectMany(_child => _child.gameObject.Tree()));
        }

        /// <summary>
        /// Only OnDisable is sent, on deactivation, whereas Unity also sends OnEnable when an
        /// object becomes active, and this stub sends OnEnable nowhere.
        /// </summary>
        public void SetActive(bool _value)
        {
            if (m_ActiveSelf == _value) return;
            if (!_value) Send("OnDisable");
            m_ActiveSelf = _value;
            Awaken();
        }

        internal void Awaken()
        {
            if (!activeInHierarchy) return;
            foreach (GameObject _go in Tree().ToArray())
            {
                foreach (MonoBehaviour _behaviour in _go.m_Components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!_behaviour.m_Awake && _go.activeInHierarchy)
                    {
                        _behaviour.m_Awake = true;
                        PlayerLoop.Send(_behaviour, "Awake");
                    }
                }
            }
        }

        internal void Send(string _message)
        {
            if (!activeInHierarchy) return;
            foreach (MonoBehaviour _behaviour in GetComponentsInChildren<MonoBehaviour>().Where(_b => _b.enabled))
                PlayerLoop.Send(_behaviour, _message);
        }

        internal void MarkDestroyed()
        {
            foreach (GameObject _go in Tree().ToArray())
            {
                _go.m_Destroyed = true;
                s_All.Remove(_go);
                foreach (Component _component in _go.m_Components)
                    _component.m_Destroyed = true;
            }
        }

        internal GameObject CloneTree(Dictionary<Object, Object> _map)
        {
            var _clone = new GameObject(name, transform.GetType()) { layer = layer, tag = tag, m_ActiveSelf = m_ActiveSelf };
            _map[this] = _clone;
            foreach (Component _component in m_Components)
            {
                Component _copy = _component is Transform ? _clone.transform : (Component)Activator.CreateInstance(_component.GetType());
                if (!(_component is Transform))
                    _clone.Attach(_copy);
                _map[_component] = _copy;
            }
            foreach (Transform _child in transform.Children())
                _child.gameObject.CloneTree(_map).transform.SetParent(_clone.transform, false);
            return _clone;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.transform; } }
        public string tag { get { return m_GameObject.tag; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
    }

    public class Transform : Component, IEnumerable
    {
        [SerializeField] Vector3 m_LocalPosition;
        [SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
        Transform m_Parent;
        readonly List<Transform> m_Children = new List<Transform>();

        public Transform parent { get { return m_Parent; } }
        public int childCount { get { return m_Children.Count; } }
        public Transform GetChild(int _index) { return m_Children[_index]; }
        /// <summary>
        /// Only a direct child with the exact name matches, whereas Unity's Find also accepts paths
        /// such as "a/b".
        /// </summary>
        public Transform Find(string _name) { return m_Children.FirstOrDefault(_child => _child.name == _name); }
        internal Transform[] Children() { return m_Children.ToArray(); }
        public IEnumerator GetEnumerator() { return Children().GetEnumerator(); }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }

        public Vector3 position
        {
            get { return ReferenceEquals(m_Parent, null) ? m_LocalPosition : m_Parent.position + m_Parent.rotation * m_LocalPosition; }
            set { m_LocalPosition = ReferenceEquals(m_Parent, null) ? value : Quaternion.Inverse(m_Parent.rotation) * (value - m_Parent.position); }
        }

        public Quaternion rotation
        {
            get { return ReferenceEquals(m_Parent, null) ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = ReferenceEquals(m_Parent, null) ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public void Translate(Vector3 _translation) { position += rotation * _translation; }

        public void SetParent(Transform _parent) { SetParent(_parent, true); }

        public void SetParent(Transform _parent, bool _worldPositionStays)
        {
            Vector3 _position = position;
            Quaternion _rotation = rotation;
            if (!ReferenceEquals(m_Parent, null)) m_Parent.m_Children.Remove(this);
            m_Parent = _parent;
            if (!ReferenceEquals(_parent, null)) _parent.m_Children.Add(this);
            if (!_worldPositionStays) return;
            position = _position;
            rotation = _rotation;
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect;
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Rotation and scale are ignored, and the rect is simply offset from the world position,
        /// whereas Unity tests the point against the transformed rectangle.
        /// </summary>
        public static bool RectangleContainsScreenPoint(RectTransform _rect, Vector2 _screenPoint)
        {
            Vector3 _origin = _rect.position;
            return new Rect(_origin.x + _rect.rect.x, _origin.y + _rect.rect.y, _rect.rect.width, _rect.rect.height).Contains(_screenPoint);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled && !value && this is MonoBehaviour && gameObject.activeInHierarchy)
                    PlayerLoop.Send(this, "OnDisable");
                m_Enabled = value;
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awake, m_Started;

        public Coroutine StartCoroutine(IEnumerator _routine)
        {
            var _coroutine = new Coroutine(this, _routine);
            if (_coroutine.Step())
                PlayerLoop.s_Coroutines.Add(_coroutine);
            return _coroutine;
        }

        public void StopCoroutine(Coroutine _coroutine) { PlayerLoop.s_Coroutines.Remove(_coroutine); }
    }

    public class ScriptableObject : Object { }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour m_Owner;
        readonly IEnumerator m_Routine;

        internal Coroutine(MonoBehaviour _owner, IEnumerator _routine) { m_Owner = _owner; m_Routine = _routine; }

        internal bool AtEndOfFrame { get { return m_Routine.Current is WaitForEndOfFrame; } }
        /// <summary>
        /// Yielding another Coroutine resumes on the next pass without waiting for it to finish,
        /// unlike Unity.
        /// </summary>
        internal bool Waiting { get { var _wait = m_Routine.Current as CustomYieldInstruction; return _wait != null && _wait.keepWaiting; } }

        internal bool Step()
        {
            try
            {
                return m_Routine.MoveNext();
            }
            catch (Exception _e)
            {
                Debug.LogError(_e);
                return false;
            }
        }
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class WaitForSeconds : CustomYieldInstruction
    {
        readonly float m_Until;
        /// <summary>
        /// The deadline is fixed when the object is built, so a cached instance yielded again does
        /// not wait, whereas Unity starts the wait each time it is yielded.
        /// </summary>
        public WaitForSeconds(float _seconds) { m_Until = Time.time + _seconds; }
        public override bool keepWaiting { get { return Time.time < m_Until; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> _predicate) { m_Predicate = _predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed class WaitForEndOfFrame : CustomYieldInstruction
    {
        public override bool keepWaiting { get { return false; } }
    }

    /// <summary>
    /// What the editor does when it plays the scene: Start, FixedUpdate, physics, Update, coroutines,
    /// OnGUI and end-of-frame coroutines, once a call. Messages are found by name, private ones and
    /// those declared on a base class too; an exception is logged and the frame goes on.
    /// </summary>
    public static class PlayerLoop
    {
        internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static void Frame()
        {
            // Every frame lasts exactly one target-rate interval, or 1/60 s when no rate is set,
            // whatever the real time spent.
            Time.deltaTime = Time.unscaledDeltaTime = Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60f;
            Time.time += Time.deltaTime;
            MonoBehaviour[] _live = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour _behaviour in _live)
            {
                if (!_behaviour.m_Started && _behaviour.enabled && _behaviour.gameObject.activeInHierarchy)
                {
                    _behaviour.m_Started = true;
                    Send(_behaviour, "Start");
                }
            }
            // FixedUpdate and the physics step run once per frame with the frame's delta time,
            // whereas Unity runs them zero or more times at a fixed step.
            SendAll(_live, "FixedUpdate");
            foreach (Rigidbody _body in Object.FindObjectsOfType<Rigidbody>())
                _body.Step(Time.deltaTime);
            SendAll(_live, "Update");
            RunCoroutines(false);
            GUI.Labels.Clear();
            // OnGUI is sent once a frame, whereas Unity sends it for each GUI event.
            SendAll(_live, "OnGUI");
            RunCoroutines(true);
        }

        public static void Reset()
        {
            GameObject.s_All.Clear();
            s_Coroutines.Clear();
            Time.time = 0;
            Application.targetFrameRate = -1;
            Input.Held.Clear();
            Input.Pressed.Clear();
            Input.Axes.Clear();
            Input.inputString = "";
        }

        static void SendAll(MonoBehaviour[] _live, string _message)
        {
            foreach (MonoBehaviour _behaviour in _live)
            {
                if (_behaviour && _behaviour.enabled && _behaviour.m_Started && _behaviour.gameObject.activeInHierarchy)
                    Send(_behaviour, _message);
            }
        }

        static void RunCoroutines(bool _endOfFrame)
        {
            foreach (Coroutine _coroutine in s_Coroutines.ToArray())
            {
                if (!s_Coroutines.Contains(_coroutine) || _coroutine.AtEndOfFrame != _endOfFrame) continue;
                if (!_coroutine.m_Owner || !_coroutine.m_Owner.gameObject.activeInHierarchy)
                    s_Coroutines.Remove(_coroutine);
                else if (!_coroutine.Waiting && !_coroutine.Step())
                    s_Coroutines.Remove(_coroutine);
            }
        }

        internal static void Send(object _target, string _message, params object[] _args)
        {
            var _key = (_target.GetType(), _message, _args.Length);
            MethodInfo _method;
            if (!s_Methods.TryGetValue(_key, out _method))
            {
                for (Type _type = _target.GetType(); _method == null && _type != null; _type = _type.BaseType)
                    _method = _type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(_m => _m.Name == _message && _m.GetParameters().Length == _args.Length);
                s_Methods[_key] = _method;
            }
            if (_method != null)
                Invoke(_method, _target, _args);
        }

        /// <summary>An exception in the game's code is logged and the caller goes on, as in Unity.</summary>
        internal static void Invoke(MethodInfo _method, object _target, object[] _args)
        {
            try
            {
                _method.Invoke(_target, _args);
            }
            catch (TargetInvocationException _e)
            {
                Debug.LogError(_e.InnerException);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime = 1f / 60f, unscaledDeltaTime = 1f / 60f, time;
    }

    public enum KeyCode { Return, K, UpArrow, DownArrow }

    public static class Input
    {
        public static readonly HashSet<string> Held = new HashSet<string>(), Pressed = new HashSet<string>();
        public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;
        public static string inputString = "";

        public static bool GetKey(KeyCode _key) { return Held.Contains(_key.ToString()); }
        public static bool GetKeyDown(KeyCode _key) { return Pressed.Contains(_key.ToString()); }
        public static bool GetButton(string _name) { return Held.Contains(_name); }
        public static bool GetButtonDown(string _name) { return Pressed.Contains(_name); }

        public static float GetAxis(string _name)
        {
            float _value;
            return Axes.TryGetValue(_name, out _value) ? _value : 0f;
        }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static string streamingAssetsPath = System.IO.Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    }

    public static class Debug
    {
        public static void Log(object _message) { Console.WriteLine(_message); }
        public static void LogError(object _message) { Console.WriteLine("Error: " + _message); }
        public static void LogError(object _message, Object _context) { Console.WriteLine("Error: " + _message); }
    }

    public static class Screen
    {
        public static int width = 800, height = 600;
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for the process, unlike Unity, which stores them on disk.
        /// </summary>
        static readonly Dictionary<string, int> s_Ints = new Dictionary<string, int>();
        public static void SetInt(string _key, int _value) { s_Ints[_key] = _value; }
        public static int GetInt(string _key) { int _value; s_Ints.TryGetValue(_key, out _value); return _value; }
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }

    /// <summary>Prefabs by name: the children of the scene's inactive root object named "Resources".</summary>
    public static class Resources
    {
        public static Object Load(string _path)
        {
            GameObject _folder = GameObject.s_All.FirstOrDefault(_go => _go.name == "Resources" && ReferenceEquals(_go.transform.parent, null));
            Transform _prefab = ReferenceEquals(_folder, null) ? null : _folder.transform.Find(_path);
            return ReferenceEquals(_prefab, null) ? null : _prefab.gameObject;
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string _header) { } }
    public sealed class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; }
    public sealed class RequireComponent : Attribute { public RequireComponent(Type _type) { } }
}
