// Stand-in for Unity's physics, camera, rendering and immediate-mode GUI (not Unity's code): box
// colliders, ray casts, rigid bodies that fall and land on colliders, a camera that casts rays from
// the screen, materials that keep their float properties, and GUI labels kept for the screen print.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Physics, camera, materials and GUI cover only what the game calls, and the player loop moves
    /// rigid bodies through Rigidbody.Step.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 center, size = Vector3.one;

        /// <summary>
        /// Size is neither rotated nor scaled, so a turned box keeps its axis-aligned extents,
        /// whereas Unity's bounds enclose the rotated collider.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position + transform.rotation * center, size); } }
    }

    public class BoxCollider : Collider { }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1f, maxAngularVelocity = 7f;
        public bool useGravity = true;

        public void AddForce(Vector3 _force, ForceMode _mode) { velocity += Change(_force, _mode); }
        /// <summary>
        /// Torque is divided by mass rather than by the inertia tensor as in Unity.
        /// </summary>
        public void AddRelativeTorque(Vector3 _torque, ForceMode _mode) { angularVelocity += Change(transform.rotation * _torque, _mode); }

        Vector3 Change(Vector3 _force, ForceMode _mode)
        {
            // Force and Acceleration scale by Time.deltaTime, where Unity's physics uses its fixed
            // time step, and the change applies at once rather than at the next physics step.
            return _mode == ForceMode.Impulse ? _force / mass : _mode == ForceMode.Acceleration ? _force * Time.deltaTime
                : _mode == ForceMode.Force ? _force * (Time.deltaTime / mass) : _force;
        }

        internal void Step(float _deltaTime)
        {
            if (useGravity) velocity += Physics.gravity * _deltaTime;
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
            transform.rotation = Quaternion.Euler(angularVelocity * (Mathf.Rad2Deg * _deltaTime)) * transform.rotation;

            Vector3 _move = velocity * _deltaTime;
            Collider _own = GetComponent<Collider>();
            if (_move.y < 0f && _own != null && _own.enabled)
            {
                Bounds _body = _own.bounds;
                foreach (Collider _other in Object.FindObjectsOfType<Collider>())
                {
                    Bounds _box = _other.bounds;
                    if (_other == _own || !_other.enabled || _box.max.y > _body.min.y + 0.001f || _box.max.y < _body.min.y + _move.y) continue;
                    if (_box.min.x < _body.max.x && _box.max.x > _body.min.x && _box.min.z < _body.max.z && _box.max.z > _body.min.z)
                    {
                        _move.y = _box.max.y - _body.min.y;
                        velocity.y = 0f;
                    }
                }
            }
            transform.position += _move;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Ray _ray, out RaycastHit _hit, float _maxDistance)
        {
            return Raycast(_ray.origin, _ray.direction, out _hit, _maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 _origin, Vector3 _direction, out RaycastHit _hit, float _maxDistance, int _layerMask = DefaultRaycastLayers)
        {
            _hit = default(RaycastHit);
            _direction = _direction.normalized;
            foreach (Collider _collider in Object.FindObjectsOfType<Collider>())
            {
                Bounds _box = _collider.bounds;
                if (!_collider.enabled || (_layerMask & (1 << _collider.gameObject.layer)) == 0 || _box.Contains(_origin)) continue;
                float _near = 0f, _far = _maxDistance;
                for (int i = 0; i < 3 && _near <= _far; i++)
                {
                    if (MathF.Abs(_direction[i]) < 1e-8f)
                    {
                        if (_origin[i] < _box.min[i] || _origin[i] > _box.max[i]) _near = float.MaxValue;
                        continue;
                    }
                    float _t1 = (_box.min[i] - _origin[i]) / _direction[i], _t2 = (_box.max[i] - _origin[i]) / _direction[i];
                    _near = MathF.Max(_near, MathF.Min(_t1, _t2));
                    _far = MathF.Min(_far, MathF.Max(_t1, _t2));
                }
                if (_near <= _far && (_hit.collider == null || _near < _hit.distance))
                    _hit = new RaycastHit { collider = _collider, distance = _near };
            }
            return _hit.collider != null;
        }
    }

    public struct LayerMask
    {
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "RemotePlayer" };
        public int value;

        public static implicit operator int(LayerMask _mask) { return _mask.value; }
        public static implicit operator LayerMask(int _value) { return new LayerMask { value = _value }; }
        public static int NameToLayer(string _name) { return Array.IndexOf(s_Names, _name); }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(_camera => _camera.enabled && _camera.tag == "MainCamera"); } }

        public Ray ScreenPointToRay(Vector3 _position)
        {
            float _tan = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2f), _aspect = (float)Screen.width / Screen.height;
            var _direction = new Vector3((2f * _position.x / Screen.width - 1f) * _tan * _aspect, (2f * _position.y / Screen.height - 1f) * _tan, 1f);
            return new Ray(transform.position, transform.rotation * _direction);
        }
    }

    public class Shader : Object
    {
        static readonly string[] s_Names = { "Standard", "Hidden/Post FX/Blit", "Hidden/Post FX/Bloom" };

        public static Shader Find(string _name) { return s_Names.Contains(_name) ? new Shader { name = _name } : null; }
        public static int PropertyToID(string _name) { return _name.GetHashCode(); }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        public Shader shader;

        public Material(Shader _shader) { shader = _shader; }

        public void SetFloat(int _id, float _value) { m_Floats[_id] = _value; }
        public float GetFloat(int _id) { float _value; m_Floats.TryGetValue(_id, out _value); return _value; }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Sprite : Object { }

    public class Canvas : Behaviour { }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static readonly List<string> Labels = new List<string>();

        /// <summary>
        /// The text is only recorded, and nothing is drawn.
        /// </summary>
        public static void Label(Rect _position, string _text, GUIStyle _style) { Labels.Add(_text); }
    }
}
