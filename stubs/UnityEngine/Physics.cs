// Stand-in for UnityEngine (Unity engine): box colliders, Physics and Physics2D queries (axis-aligned boxes). Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 o, d;
        public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }
        public Vector3 origin { get { return o; } set { o = value; } }
        public Vector3 direction { get { return d; } set { d = value.normalized; } }
        public Vector3 GetPoint(float distance) { return o + d * distance; }
        public override string ToString() { return "Origin: " + o + ", Dir: " + d; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    // Collider and Collider2D derive from Behaviour here (Unity gives them an own `enabled`).
    // Every collider is kept in creation order; the queries look only at enabled ones on active objects.
    public abstract class Collider : Behaviour
    {
        internal static readonly List<Collider> All = new List<Collider>();
        protected Collider() { All.Add(this); }
        internal abstract bool GetBox(out Vector3 min, out Vector3 max);
        internal static Vector3 LossyScale(Transform t)
        {
            Vector3 s = Vector3.one;
            for (; t != null; t = t.parent) s = Vector3.Scale(s, t.localScale);
            return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
        }
        internal static List<T> Live<T>(List<T> all, int layerMask) where T : Behaviour
        {
            all.RemoveAll(c => (Object)c == null); // destroyed objects compare equal to null
            return all.FindAll(c => c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override bool GetBox(out Vector3 min, out Vector3 max)
        {
            Vector3 s = LossyScale(transform), c = transform.position + Vector3.Scale(center, s), h = Vector3.Scale(size, s) * 0.5f;
            min = c - h; max = c + h;
            return true;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        internal static readonly List<Collider2D> All = new List<Collider2D>();
        protected Collider2D() { All.Add(this); }
        public Vector2 offset = Vector2.zero;
        internal abstract bool Contains(Vector2 p);
        internal abstract bool RayDistance(Vector2 origin, Vector2 dir, out float distance);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        // World box: position + offset * lossyScale, size * lossyScale; rotation is ignored.
        void Box(out Vector2 min, out Vector2 max)
        {
            Vector2 s = Collider.LossyScale(transform);
            Vector2 c = (Vector2)transform.position + Vector2.Scale(offset, s), h = Vector2.Scale(size, s) * 0.5f;
            min = c - h; max = c + h;
        }
        internal override bool Contains(Vector2 p)
        {
            Vector2 min, max; Box(out min, out max);
            return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y;
        }
        internal override bool RayDistance(Vector2 o, Vector2 d, out float distance)
        {
            Vector2 min, max; Box(out min, out max);
            return Physics.Slab(new Vector3(o.x, o.y, 0), new Vector3(d.x, d.y, 0), new Vector3(min.x, min.y, -1), new Vector3(max.x, max.y, 1), out distance);
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
        // Nearest enabled box collider hit by the ray; as in Unity, a box the ray starts inside is not hit.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = maxDistance;
            foreach (Collider c in Collider.Live(Collider.All, layerMask))
            {
                Vector3 min, max; float t;
                if (!c.GetBox(out min, out max) || !Slab(ray.origin, ray.direction, min, max, out t) || t <= 0f || t > best) continue;
                best = t;
                hitInfo = new RaycastHit { collider = c, distance = t, point = ray.GetPoint(t) };
            }
            return hitInfo.collider != null;
        }

        // Slab test: distance along dir to where the ray enters the box (0 if it starts inside); false if it misses.
        internal static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float distance)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (dd[i] == 0f) { if (oo[i] < lo[i] || oo[i] > hi[i]) { distance = 0; return false; } continue; }
                float t1 = (lo[i] - oo[i]) / dd[i], t2 = (hi[i] - oo[i]) / dd[i];
                tmin = Mathf.Max(tmin, Mathf.Min(t1, t2)); tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
            }
            distance = Mathf.Max(tmin, 0f);
            return tmax >= tmin && tmax >= 0f;
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;

        public static Collider2D OverlapPoint(Vector2 point) { return OverlapPoint(point, DefaultRaycastLayers); }
        // Among the enabled colliders on active objects that contain the point, the one created LAST wins
        // (taken as the one drawn on top); null when none contains it.
        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            List<Collider2D> live = Collider.Live(Collider2D.All, layerMask);
            for (int i = live.Count - 1; i >= 0; i--) if (live[i].Contains(point)) return live[i];
            return null;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, Mathf.Infinity, DefaultRaycastLayers); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }
        // Nearest hit; a ray starting inside boxes hits at distance 0, and then the collider OverlapPoint would return.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Collider2D inside = OverlapPoint(origin, layerMask);
            if (inside != null) return new RaycastHit2D { collider = inside, point = origin, distance = 0f };
            RaycastHit2D hit = new RaycastHit2D();
            float best = distance;
            Vector2 dir = direction.normalized;
            foreach (Collider2D c in Collider.Live(Collider2D.All, layerMask))
            {
                float t;
                if (!c.RayDistance(origin, dir, out t) || t > best) continue; // on a tie the later-created wins
                best = t;
                hit = new RaycastHit2D { collider = c, distance = t, point = origin + dir * t };
            }
            return hit;
        }
    }
}
