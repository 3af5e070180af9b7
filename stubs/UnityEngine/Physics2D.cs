// Stand-in for Unity's 2D physics (Collider2D and its shapes, Rigidbody2D, Collision2D, RaycastHit2D, LayerMask,
// Physics2D), written from what src/ calls. Bodies keep their values only and do not fall or collide by themselves;
// contacts are delivered by the host with SendMessage. Queries answer from the enabled colliders of live scene
// objects, each taken as its axis-aligned world box (circles as circles where it is cheap).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public enum CapsuleDirection2D { Vertical = 0, Horizontal = 1 }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezePosition = 3,
        FreezeRotation = 4,
        FreezeAll = 7
    }

    public struct LayerMask
    {
        // Unity's built-in layers, then the project's (src/LayerNumber.cs).
        static readonly string[] names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Ground", "Player", "Enemy", "Head", "Hand", "Foot", "OBJ", "Shield",
            "Boss", "BossAttack", "BossFoot", "Skilles", "Building", "Attack"
        };

        int mask;

        public int value { get { return mask; } set { mask = value; } }

        public static implicit operator int(LayerMask m) { return m.mask; }

        public static implicit operator LayerMask(int i) { return new LayerMask { mask = i }; }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return Array.IndexOf(names, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0) m |= 1 << layer;
            }
            return m;
        }
    }

    public class Rigidbody2D : Component
    {
        float bodyMass = 1f;

        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public RigidbodyConstraints2D constraints { get; set; }
        public bool isKinematic { get; set; }

        public float mass { get { return bodyMass; } set { bodyMass = Math.Clamp(value, 0.0001f, 1000000f); } }

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }

        /// <summary>
        /// Velocity changes at once here, a frozen axis is zeroed, and isKinematic is not checked,
        /// whereas Unity applies a force during its next physics step and does not move a kinematic
        /// body by forces. For example, in Force mode with mass 2 and fixedDeltaTime 0.02, a force
        /// of (10, 0) adds 10 × 0.02 / 2 = 0.1 to velocity.x.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            float k = (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime) / bodyMass;
            Vector2 v = velocity;
            v.x += force.x * k;
            v.y += force.y * k;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) v.x = 0f;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) v.y = 0f;
            velocity = v;
        }

        public void AddTorque(float torque) { AddTorque(torque, ForceMode2D.Force); }

        // The moment of inertia is taken as the mass; angularVelocity is in degrees per second, as in Unity.
        public void AddTorque(float torque, ForceMode2D mode)
        {
            if ((constraints & RigidbodyConstraints2D.FreezeRotation) != 0) { angularVelocity = 0f; return; }
            float k = (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime) / bodyMass;
            angularVelocity += torque * k * (180f / (float)Math.PI);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        public Rigidbody2D attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody2D>(); } }

        // Points (local to the transform) whose world bounding box is this collider's box.
        internal virtual Vector2[] LocalOutline() { return new[] { offset }; }

        internal static Vector2[] Rect(Vector2 centre, Vector2 size)
        {
            float hx = size.x / 2f, hy = size.y / 2f;
            return new[]
            {
                new Vector2(centre.x - hx, centre.y - hy), new Vector2(centre.x + hx, centre.y - hy),
                new Vector2(centre.x - hx, centre.y + hy), new Vector2(centre.x + hx, centre.y + hy)
            };
        }

        internal virtual void WorldBox(out Vector2 min, out Vector2 max)
        {
            float x0 = float.PositiveInfinity, y0 = float.PositiveInfinity, x1 = float.NegativeInfinity, y1 = float.NegativeInfinity;
            foreach (Vector2 p in LocalOutline())
            {
                Vector3 w = transform.TransformPoint(new Vector3(p.x, p.y, 0f));
                x0 = Math.Min(x0, w.x); y0 = Math.Min(y0, w.y);
                x1 = Math.Max(x1, w.x); y1 = Math.Max(y1, w.y);
            }
            min = new Vector2(x0, y0);
            max = new Vector2(x1, y1);
        }

        // The point of the collider nearest to position (position itself when inside).
        public virtual Vector2 ClosestPoint(Vector2 position)
        {
            WorldBox(out Vector2 min, out Vector2 max);
            return new Vector2(Math.Clamp(position.x, min.x, max.x), Math.Clamp(position.y, min.y, max.y));
        }

        internal Vector2 WorldCentre()
        {
            WorldBox(out Vector2 min, out Vector2 max);
            return new Vector2((min.x + max.x) / 2f, (min.y + max.y) / 2f);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal override Vector2[] LocalOutline() { return Rect(offset, size); }
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(0.5f, 1f);

        internal override Vector2[] LocalOutline() { return Rect(offset, size); }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal void World(out Vector2 centre, out float r)
        {
            Vector3 c = transform.TransformPoint(new Vector3(offset.x, offset.y, 0f));
            Vector3 s = transform.lossyScale;
            centre = new Vector2(c.x, c.y);
            r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
        }

        internal override void WorldBox(out Vector2 min, out Vector2 max)
        {
            World(out Vector2 c, out float r);
            min = new Vector2(c.x - r, c.y - r);
            max = new Vector2(c.x + r, c.y + r);
        }

        public override Vector2 ClosestPoint(Vector2 position)
        {
            World(out Vector2 c, out float r);
            float dx = position.x - c.x, dy = position.y - c.y, d = (float)Math.Sqrt(dx * dx + dy * dy);
            if (d <= r) return position;
            return new Vector2(c.x + dx / d * r, c.y + dy / d * r);
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        Vector2[] edgePoints = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        // Copies in and out, as Unity does.
        public Vector2[] points
        {
            get { return (Vector2[])edgePoints.Clone(); }
            set { edgePoints = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        internal override Vector2[] LocalOutline()
        {
            Vector2[] ps = new Vector2[edgePoints.Length];
            for (int i = 0; i < ps.Length; i++) ps[i] = new Vector2(edgePoints[i].x + offset.x, edgePoints[i].y + offset.y);
            return ps.Length == 0 ? new[] { offset } : ps;
        }
    }

    public struct ContactPoint2D
    {
        public ContactPoint2D(Vector2 point, Vector2 normal, Collider2D collider, Collider2D otherCollider)
        {
            this.point = point;
            this.normal = normal;
            this.collider = collider;
            this.otherCollider = otherCollider;
        }

        public Vector2 point { get; }
        public Vector2 normal { get; }
        public Collider2D collider { get; }
        public Collider2D otherCollider { get; }
    }

    // collider is the incoming object's collider, otherCollider the receiver's, as in Unity. When not given, the
    // relative velocity is the incoming body's velocity minus the receiver's, and the one contact lies on the
    // incoming collider at the point nearest the receiver's centre.
    public class Collision2D
    {
        public Collision2D(Collider2D collider, Collider2D otherCollider, Vector2? relativeVelocity = null, Vector2? point = null)
        {
            this.collider = collider;
            this.otherCollider = otherCollider;
            Rigidbody2D a = collider ? collider.attachedRigidbody : null, b = otherCollider ? otherCollider.attachedRigidbody : null;
            Vector2 va = a ? a.velocity : new Vector2(0f, 0f), vb = b ? b.velocity : new Vector2(0f, 0f);
            this.relativeVelocity = relativeVelocity ?? new Vector2(va.x - vb.x, va.y - vb.y);
            Vector2 towards = otherCollider ? otherCollider.WorldCentre() : (collider ? collider.WorldCentre() : new Vector2(0f, 0f));
            Vector2 p = point ?? (collider ? collider.ClosestPoint(towards) : towards);
            float nx = towards.x - p.x, ny = towards.y - p.y, len = (float)Math.Sqrt(nx * nx + ny * ny);
            Vector2 n = len > 0f ? new Vector2(nx / len, ny / len) : new Vector2(0f, 1f);
            contacts = new[] { new ContactPoint2D(p, n, collider, otherCollider) };
        }

        public Collider2D collider { get; }
        public Collider2D otherCollider { get; }
        public Vector2 relativeVelocity { get; }
        public ContactPoint2D[] contacts { get; }
        public Rigidbody2D rigidbody { get { return collider ? collider.attachedRigidbody : null; } }
        public Transform transform { get { return rigidbody ? rigidbody.transform : collider ? collider.transform : null; } }
        public GameObject gameObject { get { return rigidbody ? rigidbody.gameObject : collider ? collider.gameObject : null; } }
    }

    public struct RaycastHit2D
    {
        internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, float distance)
        {
            this.collider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }

        public Collider2D collider { get; }
        public Vector2 point { get; }
        public Vector2 normal { get; }
        public float distance { get; }
        public Transform transform { get { return collider ? collider.transform : null; } }
        public Rigidbody2D rigidbody { get { return collider ? collider.attachedRigidbody : null; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>
        /// These tables are only stored and read back by the Get methods. Contacts come from the
        /// host, so nothing in this stub drops a contact because of an ignored layer or pair, as
        /// Unity's simulation would.
        /// </summary>
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static readonly HashSet<(int, int)> ignoredPairs = new HashSet<(int, int)>();

        static (int, int) Key(int a, int b) { return a < b ? (a, b) : (b, a); }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) ignoredLayers.Add(Key(layer1, layer2)); else ignoredLayers.Remove(Key(layer1, layer2));
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignoredLayers.Contains(Key(layer1, layer2)); }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (!collider1 || !collider2) throw new ArgumentNullException(!collider1 ? "collider1" : "collider2");
            var k = Key(collider1.GetInstanceID(), collider2.GetInstanceID());
            if (ignore) ignoredPairs.Add(k); else ignoredPairs.Remove(k);
        }

        public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            return collider1 && collider2 && ignoredPairs.Contains(Key(collider1.GetInstanceID(), collider2.GetInstanceID()));
        }

        // Not Unity API: lets a host or test start from empty ignore tables.
        public static void ResetIgnores()
        {
            ignoredLayers.Clear();
            ignoredPairs.Clear();
        }

        static IEnumerable<Collider2D> Candidates(int layerMask)
        {
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
                if (c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0) yield return c;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (Collider2D c in Candidates(layerMask))
            {
                Vector2 q = c.ClosestPoint(point);
                float dx = q.x - point.x, dy = q.y - point.y;
                if (dx * dx + dy * dy <= radius * radius) found.Add(c);
            }
            return found.ToArray();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            Vector2 d = Unit(direction);
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Candidates(layerMask))
            {
                c.WorldBox(out Vector2 min, out Vector2 max);
                if (RayBox(origin, d, min, max, distance, out float t, out Vector2 n))
                    hits.Add(new RaycastHit2D(c, new Vector2(origin.x + d.x * t, origin.y + d.y * t), n, t));
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        // The capsule is swept as its bounding box (angle ignored); the hit point lies on the collider hit.
        public static RaycastHit2D CapsuleCast(Vector2 origin, Vector2 size, CapsuleDirection2D capsuleDirection, float angle, Vector2 direction,
            float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            // capsuleDirection is also unused. In Unity it sets which axis of the capsule carries
            // the rounded ends.
            Vector2 d = Unit(direction);
            float hx = Math.Abs(size.x) / 2f, hy = Math.Abs(size.y) / 2f;
            RaycastHit2D best = default(RaycastHit2D);
            foreach (Collider2D c in Candidates(layerMask))
            {
                c.WorldBox(out Vector2 min, out Vector2 max);
                if (!RayBox(origin, d, new Vector2(min.x - hx, min.y - hy), new Vector2(max.x + hx, max.y + hy), Math.Max(0f, distance), out float t, out Vector2 n))
                    continue;
                if (best && best.distance <= t) continue;
                best = new RaycastHit2D(c, c.ClosestPoint(new Vector2(origin.x + d.x * t, origin.y + d.y * t)), n, t);
            }
            return best;
        }

        static Vector2 Unit(Vector2 v)
        {
            float len = (float)Math.Sqrt(v.x * v.x + v.y * v.y);
            return len > 0f ? new Vector2(v.x / len, v.y / len) : new Vector2(0f, 0f);
        }

        // Slab test; a ray starting inside the box hits at distance 0 with the normal against the ray.
        static bool RayBox(Vector2 o, Vector2 d, Vector2 min, Vector2 max, float maxDistance, out float t, out Vector2 normal)
        {
            float tMin = 0f, tMax = maxDistance;
            normal = new Vector2(-d.x, -d.y);
            t = 0f;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y;
                float lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
                if (Math.Abs(da) < 1e-9f)
                {
                    if (oa < lo || oa > hi) return false;
                    continue;
                }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da, side = -1f;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; side = 1f; }
                if (t1 > tMin) { tMin = t1; normal = axis == 0 ? new Vector2(side, 0f) : new Vector2(0f, side); }
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            t = tMin;
            return true;
        }
    }
}
