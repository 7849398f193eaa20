// Stand-in for UnityEngine's physics and scene parts: colliders, Rigidbody, FixedJoint, Physics,
// Mesh and MeshFilter, Terrain, Renderer and Material, AudioSource. The physics is plain: the ground
// under a point is the highest static collider there. For a MeshCollider that is its mesh's surface,
// interpolated from the grid vertices around the point in the collider's own space; for a
// TerrainCollider the heightmap, interpolated; for any other collider, or a mesh with no vertices,
// the top of its world bounds. A trigger meets a mesh or terrain when its bounds' bottom is below
// that surface under its centre, and any other collider when their bounds overlap.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public abstract Bounds bounds { get; }

        // The ground under (x, z): the top of the bounds, or null outside them.
        internal virtual float? surface(float x, float z)
        {
            Bounds b = bounds;
            return x >= b.min.x && x <= b.max.x && z >= b.min.z && z <= b.max.z ? b.max.y : (float?)null;
        }

        // Whether a trigger's bounds meet this collider.
        internal virtual bool meets(Bounds b) { return b.Intersects(bounds); }

        internal static float mix(float a, float b, float t) { return a + (b - a) * t; }

        internal bool under(Bounds b)
        {
            float? s = surface(b.center.x, b.center.z);
            return s != null && b.min.y < s.Value;
        }

        internal static Bounds boundsOf(Transform t, Vector3 min, Vector3 max)
        {
            Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo;
            for (int i = 0; i < 8; i++)
            {
                Vector3 p = t.TransformPoint(new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z));
                lo = new Vector3(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y), Math.Min(lo.z, p.z));
                hi = new Vector3(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y), Math.Max(hi.z, p.z));
            }
            return new Bounds(lo, hi);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
                Vector3 c = transform.TransformPoint(center);
                return new Bounds(c - Vector3.one * r, c + Vector3.one * r);
            }
        }
    }

    public class WheelCollider : SphereCollider
    {
        public float motorTorque;
        public float brakeTorque;
        public float steerAngle;
        public bool isGrounded { get; internal set; }
        public WheelCollider() { radius = 0.4f; }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public override Bounds bounds
        {
            get
            {
                Mesh m = shape();
                if (m == null) return new Bounds(transform.position, transform.position);
                Bounds b = m.bounds;
                return boundsOf(transform, b.min, b.max);
            }
        }

        Mesh shape() { return sharedMesh ?? GetComponent<MeshFilter>()?.sharedMesh; }

        // Between the four grid vertices around the point, in the collider's own space.
        internal override float? surface(float x, float z)
        {
            float? top = base.surface(x, z);
            Vector3[] v = shape() == null ? new Vector3[0] : shape().vertices;
            if (top == null || v.Length == 0) return top;
            Vector3 p = transform.InverseTransformPoint(new Vector3(x, transform.position.y, z));
            float x0 = float.MinValue, x1 = float.MaxValue, z0 = float.MinValue, z1 = float.MaxValue;
            foreach (Vector3 q in v)
            {
                if (q.x <= p.x) x0 = Math.Max(x0, q.x);
                if (q.x >= p.x) x1 = Math.Min(x1, q.x);
                if (q.z <= p.z) z0 = Math.Max(z0, q.z);
                if (q.z >= p.z) z1 = Math.Min(z1, q.z);
            }
            float?[] h = new float?[4];
            foreach (Vector3 q in v)
                for (int k = 0; k < 4; k++)
                    if (q.x == ((k & 1) == 0 ? x0 : x1) && q.z == ((k & 2) == 0 ? z0 : z1)) h[k] = q.y;
            if (Array.IndexOf(h, null) >= 0) return null;
            float tx = x1 > x0 ? (p.x - x0) / (x1 - x0) : 0, tz = z1 > z0 ? (p.z - z0) / (z1 - z0) : 0;
            float y = mix(mix(h[0].Value, h[1].Value, tx), mix(h[2].Value, h[3].Value, tx), tz);
            return transform.TransformPoint(new Vector3(p.x, y, p.z)).y;
        }

        internal override bool meets(Bounds b) { return shape() == null || shape().vertices.Length == 0 ? base.meets(b) : under(b); }
    }

    // The collider of a Terrain: the bounds of its heightmap, and its surface between the heights.
    public class TerrainCollider : Collider
    {
        public override Bounds bounds
        {
            get
            {
                TerrainData d = GetComponent<Terrain>().terrainData;
                Vector3 p = transform.position;
                return new Bounds(p, p + new Vector3(d.size.x, d.maxHeight() * d.size.y, d.size.z));
            }
        }

        internal override float? surface(float x, float z)
        {
            TerrainData d = GetComponent<Terrain>().terrainData;
            int last = d.heightmapResolution - 1;
            float u = (x - transform.position.x) / d.size.x * last, w = (z - transform.position.z) / d.size.z * last;
            if (u < 0 || w < 0 || u > last || w > last) return null;
            int i = Math.Min((int)u, last - 1), j = Math.Min((int)w, last - 1);
            float low = mix(d.GetHeight(i, j), d.GetHeight(i + 1, j), u - i), high = mix(d.GetHeight(i, j + 1), d.GetHeight(i + 1, j + 1), u - i);
            return transform.position.y + mix(low, high, w - j);
        }

        internal override bool meets(Bounds b) { return under(b); }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool isKinematic;
        public bool useGravity = true;

        /// <summary>
        /// In this stub the velocity changes at once, even on a kinematic body. Unity's AddForce
        /// takes effect at the next physics step and does nothing to kinematic bodies.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity = velocity + change(force, mode); }

        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            // Turning inertia is taken as the mass.
            angularVelocity = angularVelocity + change(transform.rotation * torque, mode);
        }

        Vector3 change(Vector3 v, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: return v * (Time.fixedDeltaTime / mass);
                case ForceMode.Acceleration: return v * Time.fixedDeltaTime;
                case ForceMode.Impulse: return v / mass;
                default: return v;
            }
        }
    }

    public class FixedJoint : Component
    {
        /// <summary>
        /// Only breakForce is kept in this stub. Nothing joins this body to another or breaks the
        /// link, unlike Unity's FixedJoint, which holds two bodies together.
        /// </summary>
        public float breakForce = float.PositiveInfinity;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void reset() { gravity = new Vector3(0, -9.81f, 0); touching.Clear(); }

        static bool live(Component c) { return !c.destroyed && c.gameObject.activeInHierarchy; }

        static bool isStatic(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
                if (t.GetComponent<Rigidbody>() != null) return false;
            return true;
        }

        static void collect(Transform t, Rigidbody owner, List<Collider> into)
        {
            foreach (Collider c in t.GetComponents<Collider>())
                if (c.enabled && !c.isTrigger) into.Add(c);
            foreach (Transform child in t.children)
                if (child.gameObject.activeSelf && (child.GetComponent<Rigidbody>() == null)) collect(child, owner, into);
        }

        // The highest surface of the static colliders under the point, or null.
        static float? ground(List<Collider> statics, float x, float z)
        {
            float? top = null;
            foreach (Collider c in statics)
            {
                float? s = c.surface(x, z);
                if (s != null && (top == null || s > top)) top = s;
            }
            return top;
        }

        internal static void step(float dt)
        {
            List<Collider> all = new List<Collider>();
            List<Rigidbody> bodies = new List<Rigidbody>();
            foreach (GameObject go in Engine.liveObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is Collider col && col.enabled) all.Add(col);
                    if (c is Rigidbody rb && !rb.isKinematic) bodies.Add(rb);
                }
            }
            List<Collider> statics = new List<Collider>();
            foreach (Collider c in all)
                if (!c.isTrigger && isStatic(c)) statics.Add(c);

            foreach (Rigidbody rb in bodies)
            {
                Transform t = rb.transform;
                List<Collider> own = new List<Collider>();
                collect(t, rb, own);
                if (rb.useGravity) rb.velocity = rb.velocity + gravity * dt;
                rb.velocity = rb.velocity * (1f / (1f + rb.drag * dt));
                rb.angularVelocity = rb.angularVelocity * (1f / (1f + rb.angularDrag * dt));
                Vector3 fwd = t.forward;
                foreach (Collider c in own)
                {
                    if (!(c is WheelCollider w) || !w.isGrounded) continue;
                    float r = Math.Max(w.radius, 0.01f);
                    rb.velocity = rb.velocity + fwd * (w.motorTorque / (r * rb.mass) * dt);
                    Vector3 flat = new Vector3(rb.velocity.x, 0, rb.velocity.z);
                    float hold = w.brakeTorque / (r * rb.mass) * dt;
                    if (hold > 0)
                    {
                        float m = flat.magnitude;
                        Vector3 kept = m > hold ? flat * ((m - hold) / m) : Vector3.zero;
                        rb.velocity = new Vector3(kept.x, rb.velocity.y, kept.z);
                    }
                }
                t.position = t.position + rb.velocity * dt;
                float angle = rb.angularVelocity.magnitude * dt * Mathf.Rad2Deg;
                if (angle > 0) t.rotation = Quaternion.AngleAxis(angle, rb.angularVelocity) * t.rotation;
            }
            // Triggers see the bodies where they moved to, before they come to rest.
            triggers(all);
            foreach (Rigidbody rb in bodies)
            {
                Transform t = rb.transform;
                List<Collider> own = new List<Collider>();
                collect(t, rb, own);
                // Resting on the ground: the lowest collider sits on its top, level, and stops falling.
                if (lift(own, statics) > 0)
                {
                    t.rotation = Quaternion.Euler(0, t.eulerAngles.y, 0);
                    rb.angularVelocity = new Vector3(0, rb.angularVelocity.y, 0);
                    t.position = t.position + Vector3.up * Math.Max(0, lift(own, statics));
                    if (rb.velocity.y < 0) rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z);
                }
                foreach (Collider c in own)
                {
                    if (!(c is WheelCollider w)) continue;
                    Bounds b = w.bounds;
                    float? g = ground(statics, b.center.x, b.center.z);
                    w.isGrounded = g != null && b.min.y <= g.Value + 0.05f;
                }
            }
        }

        static float lift(List<Collider> own, List<Collider> statics)
        {
            float most = float.MinValue;
            foreach (Collider c in own)
            {
                Bounds b = c.bounds;
                float? g = ground(statics, b.center.x, b.center.z);
                if (g != null) most = Math.Max(most, g.Value - b.min.y);
            }
            return most;
        }

        // OnTriggerEnter(other) goes to a trigger's object when it begins to meet another collider.
        static void triggers(List<Collider> all)
        {
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            foreach (Collider trig in all)
            {
                // In this stub OnTriggerEnter reaches only the trigger's own object and needs no
                // Rigidbody on either side. There are no OnTriggerStay, OnTriggerExit or collision
                // messages. Unity also tells the other collider's object and needs a Rigidbody on
                // one of the two.
                if (!trig.isTrigger || !Engine.hasMessage(trig.gameObject, "OnTriggerEnter")) continue;
                Bounds tb = trig.bounds;
                foreach (Collider other in all)
                {
                    if (other.gameObject == trig.gameObject || !other.meets(tb)) continue;
                    now.Add((trig, other));
                    if (!touching.Contains((trig, other))) Engine.sendTo(trig.gameObject, "OnTriggerEnter", other);
                }
            }
            touching = now;
        }
    }

    public class Mesh : Object
    {
        Vector3[] points = new Vector3[0];
        public Bounds bounds;

        public Mesh() { }
        internal Mesh(Mesh other) { points = (Vector3[])other.points.Clone(); bounds = other.bounds; name = other.name; }

        public Vector3[] vertices
        {
            get { return (Vector3[])points.Clone(); }
            set { points = (Vector3[])value.Clone(); }
        }

        public void RecalculateBounds()
        {
            if (points.Length == 0) { bounds = new Bounds(); return; }
            Vector3 lo = points[0], hi = points[0];
            foreach (Vector3 p in points)
            {
                lo = new Vector3(Math.Min(lo.x, p.x), Math.Min(lo.y, p.y), Math.Min(lo.z, p.z));
                hi = new Vector3(Math.Max(hi.x, p.x), Math.Max(hi.y, p.y), Math.Max(hi.z, p.z));
            }
            bounds = new Bounds(lo, hi);
        }

        // Nothing is lit or drawn here, so there are no normals to keep.
        public void RecalculateNormals() { }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        bool ownCopy;

        // The object's own copy of the mesh, made on first use.
        public Mesh mesh
        {
            get
            {
                if (!ownCopy && sharedMesh != null) { sharedMesh = new Mesh(sharedMesh); ownCopy = true; }
                return sharedMesh;
            }
        }

        internal override void cloned() { ownCopy = false; }
    }

    public class TerrainData
    {
        public int heightmapResolution = 33;
        public Vector3 size = new Vector3(255, 30, 255);
        float[,] heights = new float[0, 0];

        public void SetHeights(int xBase, int yBase, float[,] values)
        {
            if (heights.GetLength(0) != heightmapResolution) heights = new float[heightmapResolution, heightmapResolution];
            for (int y = 0; y < values.GetLength(0); y++)
                for (int x = 0; x < values.GetLength(1); x++)
                    heights[yBase + y, xBase + x] = values[y, x];
        }

        public float GetHeight(int x, int y) { return heights.Length == 0 ? 0 : heights[y, x] * size.y; }

        internal float maxHeight()
        {
            float m = 0;
            foreach (float h in heights) m = Math.Max(m, h);
            return m;
        }
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData = new TerrainData();
    }

    public class Material
    {
        public Vector2 mainTextureOffset;
        public Material() { }
        public Material(Material source) { mainTextureOffset = source.mainTextureOffset; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial = new Material();
        bool ownCopy;

        // This renderer's own copy of the material, made on first use.
        public Material material
        {
            get
            {
                if (!ownCopy) { sharedMaterial = new Material(sharedMaterial); ownCopy = true; }
                return sharedMaterial;
            }
        }

        internal override void cloned() { ownCopy = false; }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// In this stub no sound plays, and isPlaying stays true until Stop is called. In Unity it
        /// turns false when a clip that does not loop ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }
}
