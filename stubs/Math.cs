// Stand-in for the Unity engine's maths and transform hierarchy, which can't run here: vectors,
// quaternions (Euler angles in Unity's order, Z then X then Y), Mathf, rays and Transform.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public struct Vector2 {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public float this[int i] => i == 0 ? x : i == 1 ? y : z;
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => this / magnitude;

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
        public static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(MathF.Min(a.x, b.x), MathF.Min(a.y, b.y), MathF.Min(a.z, b.z)); }
        public static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(MathF.Max(a.x, b.x), MathF.Max(a.y, b.y), MathF.Max(a.z, b.z)); }
    }

    public struct Quaternion {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        public static Quaternion operator *(Quaternion a, Quaternion b) {
            return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                                  a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                                  a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                                  a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v) {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2f;
            return v + t * q.w + Vector3.Cross(u, t);
        }

        public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

        /// <summary>Turns about Z, then X, then Y, in degrees.</summary>
        public static Quaternion Euler(float x, float y, float z) {
            float h = MathF.PI / 360f;
            return new Quaternion(0f, MathF.Sin(y * h), 0f, MathF.Cos(y * h))
                 * new Quaternion(MathF.Sin(x * h), 0f, 0f, MathF.Cos(x * h))
                 * new Quaternion(0f, 0f, MathF.Sin(z * h), MathF.Cos(z * h));
        }

        /// <summary>The angles that Euler turns back into this rotation, each in 0..360.</summary>
        public Vector3 eulerAngles {
            get {
                Vector3 right = this * new Vector3(1f, 0f, 0f);
                Vector3 up = this * new Vector3(0f, 1f, 0f);
                Vector3 forward = this * new Vector3(0f, 0f, 1f);
                float pitch = MathF.Asin(Math.Clamp(-forward.y, -1f, 1f));
                if (MathF.Abs(forward.y) > 0.9999f) {
                    return Degrees(pitch, MathF.Atan2(-right.z, right.x), 0f);
                }
                return Degrees(pitch, MathF.Atan2(forward.x, forward.z), MathF.Atan2(right.y, up.y));
            }
        }

        private static Vector3 Degrees(float x, float y, float z) {
            Func<float, float> wrap = r => (r * 180f / MathF.PI + 360f) % 360f;
            return new Vector3(wrap(x), wrap(y), wrap(z));
        }
    }

    public static class Mathf {
        public const float Infinity = float.PositiveInfinity;

        public static float Ceil(float f) { return MathF.Ceiling(f); }
        public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
        public static float Min(float a, float b) { return MathF.Min(a, b); }
        public static float Max(float a, float b) { return MathF.Max(a, b); }
        public static float Abs(float f) { return MathF.Abs(f); }
        public static int RoundToInt(float f) { return (int)MathF.Round(f); }

        public static bool Approximately(float a, float b) {
            return MathF.Abs(b - a) < MathF.Max(1e-6f * MathF.Max(MathF.Abs(a), MathF.Abs(b)), float.Epsilon * 8f);
        }
    }

    public struct Ray {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit {
        public Vector3 point;
        public Collider collider;
    }

    public class Transform : Component {
        internal readonly List<Transform> _children = new List<Transform>();
        private Transform _parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Transform parent => _parent;
        public int childCount => _children.Count;
        public Transform GetChild(int index) { return _children[index]; }

        public void SetParent(Transform parent, bool worldPositionStays = true) {
            Vector3 position = this.position;
            Quaternion rotation = this.rotation;
            _parent?._children.Remove(this);
            _parent = parent;
            _parent?._children.Add(this);
            if (worldPositionStays) {
                this.position = position;
                this.rotation = rotation;
            }
        }

        public Vector3 position {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 TransformPoint(Vector3 point) {
            Vector3 scaled = new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z);
            Vector3 inParent = localPosition + localRotation * scaled;
            return _parent == null ? inParent : _parent.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 point) {
            Vector3 inParent = _parent == null ? point : _parent.InverseTransformPoint(point);
            Vector3 local = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }
    }
}
