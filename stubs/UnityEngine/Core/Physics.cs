// Stand-in for Unity's physics queries and triggers over collider boxes (world AABBs), LayerMask, Rigidbody and WheelCollider (no body simulation).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] s_Names = new string[32];
        int m_Mask;

        static LayerMask()
        {
            // Layer names come from this fixed table; Unity reads them from the project's layer
            // settings instead.
            string[] fixedNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "car", "checktrack", "modelname", "model", "pickup", "obstacle" };
            fixedNames.CopyTo(s_Names, 0);
        }

        public int value { get { return m_Mask; } set { m_Mask = value; } }
        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int mask) { return new LayerMask { m_Mask = mask }; }
        public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(s_Names, layerName); }
        public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? s_Names[layer] ?? "" : ""; }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int l = NameToLayer(n);
                if (l >= 0) mask |= 1 << l;
            }
            return mask;
        }
    }

    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider != null ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
    }

    /// <summary>A collider is its world axis-aligned box (the local box turned and scaled by the transform, then bounded).</summary>
    public class Collider : Component
    {
        bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        /// <summary>
        /// Any collider type that doesn't override this, MeshCollider and WheelCollider included,
        /// is a unit cube around its transform's origin; Unity uses the collider's real shape, such
        /// as a mesh's own bounds.
        /// </summary>
        internal virtual Bounds LocalBox { get { return new Bounds(Vector3.zero, Vector3.one); } }

        public Bounds bounds
        {
            get
            {
                Bounds l = LocalBox;
                Vector3 e = l.extents, c = l.center;
                var b = new Bounds(transform.TransformPoint(c), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    b.Encapsulate(transform.TransformPoint(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
                }
                return b;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds LocalBox { get { return new Bounds(center, size); } }
    }

    /// <summary>Its box is the unit cube of its transform (a default cube mesh), scaled/turned by the transform.</summary>
    public class MeshCollider : Collider
    {
        public bool convex { get; set; }
    }

    public class Rigidbody : Component
    {
        [NonSerialized] Vector3 m_Force;

        public float mass { get; set; } = 1;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public Vector3 velocity { get; set; }
        public Vector3 centerOfMass { get; set; }

        /// <summary>Adds a world force; the sum (as a force) is kept until the next physics step (GetAccumulatedForce).</summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            float dt = Time.fixedDeltaTime;
            switch (mode)
            {
                case ForceMode.Acceleration: force *= mass; break;
                case ForceMode.Impulse: force /= dt; break;
                case ForceMode.VelocityChange: force *= mass / dt; break;
            }
            // Forces only pile up in m_Force until UpdateTriggers clears them. Unlike Unity,
            // nothing here changes velocity or position, gravity is never applied, and a kinematic
            // body still collects forces.
            m_Force += force;
        }

        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) { AddForce(new Vector3(x, y, z), mode); }
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.TransformDirection(force), mode); }
        public Vector3 GetAccumulatedForce() { return m_Force; }
        internal void ClearForces() { m_Force = Vector3.zero; }
    }

    /// <summary>Holds torques and steering; rpm follows the wheel's real forward motion between physics steps. Not part of queries/triggers.</summary>
    public class WheelCollider : Collider
    {
        [NonSerialized] Vector3 m_LastPos;
        [NonSerialized] bool m_HasLast;
        [NonSerialized] float m_Spin;

        public float motorTorque { get; set; }
        public float brakeTorque { get; set; }
        public float steerAngle { get; set; }
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; }
        public float rpm { get; private set; }

        internal void PhysicsStep(float dt)
        {
            Vector3 p = transform.TransformPoint(center);
            float dist = m_HasLast ? Vector3.Dot(p - m_LastPos, transform.rotation * Quaternion.Euler(0, steerAngle, 0) * Vector3.forward) : 0;
            // rpm comes only from how far the wheel centre moved along its steered forward axis
            // since the last step, for example 1 unit in 0.02 s with radius 0.5 gives 50 / π ≈
            // 15.9 turns a second, about 955 rpm. Unity takes rpm from the simulated wheel, while
            // here motorTorque and brakeTorque change nothing.
            rpm = dt > 0 && radius > 0 ? dist / dt / (2 * Mathf.PI * radius) * 60f : 0;
            m_Spin = (m_Spin + rpm * 6f * dt) % 360f;
            m_LastPos = p;
            m_HasLast = true;
        }

        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = transform.TransformPoint(center);
            // The pose has no suspension travel: the wheel always sits at center, while Unity
            // moves it along its suspension.
            quat = transform.rotation * Quaternion.Euler(m_Spin, steerAngle, 0);
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = -1;
        static Dictionary<long, Collider[]> s_Pairs = new Dictionary<long, Collider[]>();


        static List<Collider> Colliders(int layerMask)
        {
            var list = new List<Collider>();
            foreach (Object o in UnityHost.FindAll(typeof(Collider), false))
            {
                var c = (Collider)o;
                if (!c.enabled || c is WheelCollider || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                list.Add(c);
            }
            return list;
        }

        /// <summary>Nearest box the ray enters within maxDistance; boxes holding the origin are not hit (as in Unity).</summary>
        static bool Cast(Vector3 origin, Vector3 direction, Vector3 halfExtents, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit();
            var ray = new Ray(origin, direction);
            bool found = false;
            foreach (Collider c in Colliders(layerMask))
            {
                Bounds b = c.bounds;
                b.extents += halfExtents;
                float d;
                // Hits are tested against the widened world bounding boxes, not the real shapes as
                // in Unity, so a ray passing near a rotated box's corner can hit empty space
                // inside its bounds.
                if (b.Contains(origin) || !b.IntersectRay(ray, out d) || d > maxDistance || (found && d >= hit.distance)) continue;
                found = true;
                Vector3 p = ray.GetPoint(d), rel = p - b.center, n = Vector3.zero;
                int axis = 0;
                float best = -1;
                for (int i = 0; i < 3; i++)
                {
                    float r = b.extents[i] > 0 ? Math.Abs(rel[i]) / b.extents[i] : 0;
                    if (r > best) { best = r; axis = i; }
                }
                n[axis] = rel[axis] >= 0 ? 1 : -1;
                hit = new RaycastHit { point = halfExtents == Vector3.zero ? p : p - Vector3.Scale(n, halfExtents), normal = n, distance = d, collider = c };
            }
            return found;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, Vector3.zero, out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit h;
            return Cast(origin, direction, Vector3.zero, out h, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(ray.origin, ray.direction, Vector3.zero, out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit h;
            return Cast(ray.origin, ray.direction, Vector3.zero, out h, maxDistance, layerMask);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            return Cast(start, end - start, Vector3.zero, out hitInfo, Vector3.Distance(start, end), layerMask);
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit h;
            return Linecast(start, end, out h, layerMask);
        }

        static Vector3 AabbHalf(Vector3 halfExtents, Quaternion orientation)
        {
            Vector3 a = orientation * new Vector3(halfExtents.x, 0, 0), b = orientation * new Vector3(0, halfExtents.y, 0), c = orientation * new Vector3(0, 0, halfExtents.z);
            return new Vector3(Math.Abs(a.x) + Math.Abs(b.x) + Math.Abs(c.x), Math.Abs(a.y) + Math.Abs(b.y) + Math.Abs(c.y), Math.Abs(a.z) + Math.Abs(b.z) + Math.Abs(c.z));
        }

        /// <summary>True when the (bounded) box overlaps any collider box on the mask.</summary>
        public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation = default(Quaternion), int layermask = DefaultRaycastLayers)
        {
            // The turned box is replaced by its world bounding box, so a rotated box covers more
            // space than Unity's exact oriented test.
            var box = new Bounds(center, AabbHalf(halfExtents, orientation.w == 0 && orientation.x == 0 && orientation.y == 0 && orientation.z == 0 ? Quaternion.identity : orientation) * 2);
            return Colliders(layermask).Exists(c => c.bounds.Intersects(box));
        }

        /// <summary>Sweeps the (bounded) box along direction; colliders it overlaps at the start are not hit (as in Unity).</summary>
        public static bool BoxCast(Vector3 center, Vector3 halfExtents, Vector3 direction, out RaycastHit hitInfo, Quaternion orientation, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            // As in CheckBox, the swept shape is the box's axis-aligned bound rather than the
            // turned box that Unity sweeps.
            return Cast(center, direction, AabbHalf(halfExtents, orientation), out hitInfo, maxDistance, layerMask);
        }

        internal static void Reset() { s_Pairs = new Dictionary<long, Collider[]>(); }

        /// <summary>One physics step: wheel rpm, then OnTriggerEnter/Stay/Exit for pairs where one is a trigger and the boxes overlap; forces cleared.</summary>
        internal static void UpdateTriggers()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Object o in UnityHost.FindAll(typeof(WheelCollider), false)) ((WheelCollider)o).PhysicsStep(dt);
            List<Collider> cols = Colliders(AllLayers);
            var boxes = cols.ConvertAll(c => c.bounds);
            var now = new Dictionary<long, Collider[]>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    // A pair needs only one trigger; Unity also needs a Rigidbody on at least one
                    // of the two, so here two colliders without bodies still send trigger messages
                    // to each other.
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !boxes[i].Intersects(boxes[j])) continue;
                    Rigidbody ra = a.attachedRigidbody;
                    if (ra != null && ra == b.attachedRigidbody) continue;
                    if (a.m_InstanceID > b.m_InstanceID) { Collider t = a; a = b; b = t; }
                    now[((long)a.m_InstanceID << 32) | (uint)b.m_InstanceID] = new[] { a, b };
                }
            }
            Dictionary<long, Collider[]> before = s_Pairs;
            s_Pairs = now;
            foreach (KeyValuePair<long, Collider[]> kv in now) Dispatch(kv.Value, before.ContainsKey(kv.Key) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (KeyValuePair<long, Collider[]> kv in before)
            {
                if (!now.ContainsKey(kv.Key) && Alive(kv.Value[0]) && Alive(kv.Value[1])) Dispatch(kv.Value, "OnTriggerExit");
            }
            foreach (Object o in UnityHost.FindAll(typeof(Rigidbody), false)) ((Rigidbody)o).ClearForces();
        }

        static bool Alive(Collider c) { return c && c.enabled && c.gameObject.activeInHierarchy; }

        static void Dispatch(Collider[] pair, string message)
        {
            Send(pair[0], pair[1], message);
            Send(pair[1], pair[0], message);
        }

        /// <summary>To the scripts of the collider's object and of its rigidbody's object (disabled scripts included, as in Unity).</summary>
        static void Send(Collider self, Collider other, string message)
        {
            if (!Alive(self) || !Alive(other)) return;
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            foreach (GameObject go in targets)
            {
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) UnityHost.Send(mb, message, other, true);
            }
        }
    }
}
