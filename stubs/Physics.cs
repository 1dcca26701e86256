// Stand-in for the Unity engine's physics, camera and renderer, which can't run here: raycasts
// and trigger events against box colliders, a perspective camera, a renderer's shadow mode.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine {
    public class Collider : Component {
        public bool isTrigger;
    }

    public class BoxCollider : Collider {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        /// <summary>Tests the ray in the box's own space; the distance is along the ray in world space.</summary>
        internal bool Intersect(Ray ray, out float distance) {
            Vector3 origin = transform.InverseTransformPoint(ray.origin) - center;
            Vector3 direction = transform.InverseTransformPoint(ray.origin + ray.direction) - center - origin;
            float near = 0f, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++) {
                float half = MathF.Abs(size[i]) / 2f;
                if (direction[i] == 0f) {
                    if (MathF.Abs(origin[i]) > half) far = -1f;
                    continue;
                }
                float t1 = (-half - origin[i]) / direction[i], t2 = (half - origin[i]) / direction[i];
                near = MathF.Max(near, MathF.Min(t1, t2));
                far = MathF.Min(far, MathF.Max(t1, t2));
            }
            distance = near * ray.direction.magnitude;
            return near <= far;
        }

        internal bool Overlaps(BoxCollider other) {
            Bounds(out Vector3 min, out Vector3 max);
            other.Bounds(out Vector3 otherMin, out Vector3 otherMax);
            for (int i = 0; i < 3; i++) {
                if (min[i] >= otherMax[i] - 1e-4f || otherMin[i] >= max[i] - 1e-4f) return false;
            }
            return true;
        }

        private void Bounds(out Vector3 min, out Vector3 max) {
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = min * -1f;
            for (int i = 0; i < 8; i++) {
                Vector3 corner = new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f);
                Vector3 point = transform.TransformPoint(center + new Vector3(corner.x * size.x, corner.y * size.y, corner.z * size.z));
                min = Vector3.Min(min, point);
                max = Vector3.Max(max, point);
            }
        }
    }

    public static class Physics {
        private static HashSet<(BoxCollider, BoxCollider)> _overlapping = new HashSet<(BoxCollider, BoxCollider)>();

        /// <summary>The nearest active box collider on a layer of the mask.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
            // Only box colliders are tested here, and hitInfo gets just collider and point.
            // Unity's Raycast tests every collider type and also fills distance and normal.
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>()) {
                if ((layerMask & 1 << box.gameObject.layer) != 0 && box.Intersect(ray, out float distance) && distance <= nearest) {
                    nearest = distance;
                    hitInfo.collider = box;
                    hitInfo.point = ray.origin + ray.direction.normalized * distance;
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>Stand-in only: after Update, OnTriggerEnter, Stay and Exit to each trigger's object.</summary>
        internal static void SendTriggers() {
            // Unlike Unity, these events need no Rigidbody here, and only the trigger's own object
            // is told. Unity also sends them to the other collider's object.
            BoxCollider[] boxes = Object.FindObjectsOfType<BoxCollider>();
            HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>(
                from trigger in boxes where trigger.isTrigger from other in boxes where other != trigger && trigger.Overlaps(other) select (trigger, other));
            foreach ((BoxCollider trigger, BoxCollider other) in now) {
                Send(trigger, _overlapping.Contains((trigger, other)) ? "OnTriggerStay" : "OnTriggerEnter", other);
            }
            foreach ((BoxCollider trigger, BoxCollider other) in _overlapping.Except(now)) {
                Send(trigger, "OnTriggerExit", other);
            }
            _overlapping = now;
        }

        private static void Send(BoxCollider trigger, string message, Collider other) {
            foreach (Component c in trigger.gameObject._components.ToArray()) {
                if (Engine.IsActive(c)) Engine.Send(c, message, other);
            }
        }
    }

    /// <summary>
    /// Camera.main here gives the first camera found, whatever its tag. Unity's Camera.main looks
    /// for an enabled camera tagged MainCamera.
    /// </summary>
    public class Camera : Behaviour {
        public float fieldOfView = 60f;

        /// <summary>The first active camera made.</summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();

        private float TanHalfFov => MathF.Tan(fieldOfView * MathF.PI / 360f);
        private float Aspect => (float)Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 pos) {
            Vector3 local = new Vector3((2f * pos.x / Screen.width - 1f) * TanHalfFov * Aspect, (2f * pos.y / Screen.height - 1f) * TanHalfFov, 1f);
            return new Ray(transform.position, (transform.rotation * local).normalized);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((local.x / local.z / (TanHalfFov * Aspect) + 1f) * Screen.width / 2f,
                               (local.y / local.z / TanHalfFov + 1f) * Screen.height / 2f, local.z);
        }
    }

    public class Renderer : Component {
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
    }
}

namespace UnityEngine.Rendering {
    /// <summary>
    /// Unity's ShadowCastingMode also has TwoSided and ShadowsOnly.
    /// </summary>
    public enum ShadowCastingMode { Off, On }
}
