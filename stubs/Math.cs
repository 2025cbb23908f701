// Stand-in for Unity's math types (not Unity's code): vectors, quaternions with Unity's Z-X-Y Euler
// order, Mathf, Color, Rect, Bounds, Ray and Random, with the members that the game calls.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float _x, float _y) { x = _x; y = _y; }

        public static implicit operator Vector3(Vector2 _v) { return new Vector3(_v.x, _v.y, 0f); }
        public static implicit operator Vector2(Vector3 _v) { return new Vector2(_v.x, _v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float _x, float _y, float _z) { x = _x; y = _y; z = _z; }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
        public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

        public float this[int _index] { get { return _index == 0 ? x : _index == 1 ? y : z; } }
        public float magnitude { get { return MathF.Sqrt(x * x + y * y + z * z); } }
        public Vector3 normalized { get { float _m = magnitude; return _m > 1e-5f ? this / _m : zero; } }

        public static Vector3 operator +(Vector3 _a, Vector3 _b) { return new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z); }
        public static Vector3 operator -(Vector3 _a, Vector3 _b) { return new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z); }
        public static Vector3 operator -(Vector3 _a) { return new Vector3(-_a.x, -_a.y, -_a.z); }
        public static Vector3 operator *(Vector3 _a, float _d) { return new Vector3(_a.x * _d, _a.y * _d, _a.z * _d); }
        public static Vector3 operator *(float _d, Vector3 _a) { return _a * _d; }
        public static Vector3 operator /(Vector3 _a, float _d) { return new Vector3(_a.x / _d, _a.y / _d, _a.z / _d); }

        public static float Distance(Vector3 _a, Vector3 _b) { return (_a - _b).magnitude; }
        public static Vector3 Lerp(Vector3 _a, Vector3 _b, float _t) { return _a + (_b - _a) * Mathf.Clamp01(_t); }

        public override string ToString() { return FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})"); }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float _x, float _y, float _z, float _w) { x = _x; y = _y; z = _z; w = _w; }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        static Quaternion AngleAxis(float _degrees, Vector3 _axis)
        {
            float _half = _degrees * Mathf.Deg2Rad / 2f, _sin = MathF.Sin(_half);
            return new Quaternion(_axis.x * _sin, _axis.y * _sin, _axis.z * _sin, MathF.Cos(_half));
        }

        /// <summary>Rotates about z, then x, then y, as Unity does.</summary>
        public static Quaternion Euler(Vector3 _euler)
        {
            return AngleAxis(_euler.y, Vector3.up) * AngleAxis(_euler.x, Vector3.right) * AngleAxis(_euler.z, Vector3.forward);
        }

        public static Quaternion Euler(float _x, float _y, float _z) { return Euler(new Vector3(_x, _y, _z)); }

        public static Quaternion Inverse(Quaternion _q) { return new Quaternion(-_q.x, -_q.y, -_q.z, _q.w); }

        public static Quaternion operator *(Quaternion _a, Quaternion _b)
        {
            return new Quaternion(
                _a.w * _b.x + _a.x * _b.w + _a.y * _b.z - _a.z * _b.y,
                _a.w * _b.y + _a.y * _b.w + _a.z * _b.x - _a.x * _b.z,
                _a.w * _b.z + _a.z * _b.w + _a.x * _b.y - _a.y * _b.x,
                _a.w * _b.w - _a.x * _b.x - _a.y * _b.y - _a.z * _b.z);
        }

        public static Vector3 operator *(Quaternion _q, Vector3 _v)
        {
            Quaternion _r = _q * new Quaternion(_v.x, _v.y, _v.z, 0f) * Inverse(_q);
            return new Vector3(_r.x, _r.y, _r.z);
        }

        public static Quaternion Lerp(Quaternion _a, Quaternion _b, float _t)
        {
            _t = Mathf.Clamp01(_t);
            float _sign = _a.x * _b.x + _a.y * _b.y + _a.z * _b.z + _a.w * _b.w < 0f ? -1f : 1f;
            var _r = new Quaternion(_a.x + (_sign * _b.x - _a.x) * _t, _a.y + (_sign * _b.y - _a.y) * _t,
                _a.z + (_sign * _b.z - _a.z) * _t, _a.w + (_sign * _b.w - _a.w) * _t);
            float _m = MathF.Sqrt(_r.x * _r.x + _r.y * _r.y + _r.z * _r.z + _r.w * _r.w);
            return new Quaternion(_r.x / _m, _r.y / _m, _r.z / _m, _r.w / _m);
        }

        public Vector3 eulerAngles
        {
            get
            {
                float _m12 = 2f * (y * z - w * x), _m02 = 2f * (x * z + w * y), _m22 = 1f - 2f * (x * x + y * y);
                float _m10 = 2f * (x * y + w * z), _m11 = 1f - 2f * (x * x + z * z);
                var _euler = new Vector3(MathF.Asin(Mathf.Clamp(-_m12, -1f, 1f)), MathF.Atan2(_m02, _m22), MathF.Atan2(_m10, _m11)) * Mathf.Rad2Deg;
                return new Vector3((_euler.x + 360f) % 360f, (_euler.y + 360f) % 360f, (_euler.z + 360f) % 360f);
            }
        }
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180f, Rad2Deg = 180f / MathF.PI;

        public static float Clamp(float _value, float _min, float _max) { return _value < _min ? _min : _value > _max ? _max : _value; }
        public static float Clamp01(float _value) { return Clamp(_value, 0f, 1f); }
        public static float Lerp(float _a, float _b, float _t) { return _a + (_b - _a) * Clamp01(_t); }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float _r, float _g, float _b, float _a) { r = _r; g = _g; b = _b; a = _a; }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float _x, float _y, float _width, float _height) { x = _x; y = _y; width = _width; height = _height; }

        public Vector2 center { get { return new Vector2(x + width / 2f, y + height / 2f); } }
        public bool Contains(Vector2 _point) { return _point.x >= x && _point.x < x + width && _point.y >= y && _point.y < y + height; }
    }

    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 _center, Vector3 _size) { center = _center; size = _size; }

        public Vector3 min { get { return center - size / 2f; } }
        public Vector3 max { get { return center + size / 2f; } }

        public bool Contains(Vector3 _point)
        {
            Vector3 _min = min, _max = max;
            return _point.x >= _min.x && _point.x <= _max.x && _point.y >= _min.y && _point.y <= _max.y && _point.z >= _min.z && _point.z <= _max.z;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 _origin, Vector3 _direction) { origin = _origin; direction = _direction.normalized; }
    }

    public static class Random
    {
        static readonly System.Random s_Random = new System.Random();

        public static int Range(int _min, int _max) { return s_Random.Next(_min, _max); }
    }
}
