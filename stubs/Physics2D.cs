// Stand-in for the Unity engine, written for this project: 2D colliders, overlap queries and trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>A collider's shape in world space: a circle, or polygon paths (even-odd filled).</summary>
    internal class Shape2D
    {
        public bool isCircle;
        public Vector2 center;
        public float radius;
        public List<Vector2[]> paths = new List<Vector2[]>();
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;

        internal abstract Shape2D WorldShape();

        internal Vector2 World(Vector2 local)
        {
            return transform.TransformPoint(new Vector3(local.x + offset.x, local.y + offset.y, 0));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Shape2D WorldShape()
        {
            float hx = size.x * 0.5f, hy = size.y * 0.5f;
            Shape2D s = new Shape2D();
            s.paths.Add(new[] { World(new Vector2(-hx, -hy)), World(new Vector2(hx, -hy)), World(new Vector2(hx, hy)), World(new Vector2(-hx, hy)) });
            return s;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Shape2D WorldShape()
        {
            Vector3 scale = transform.lossyScale;
            return new Shape2D
            {
                isCircle = true,
                center = World(Vector2.zero),
                radius = radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y))
            };
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        // Arrays are replaced, never changed in place.
        Vector2[][] m_Paths = { new Vector2[0] };

        /// <summary>The first path.</summary>
        public Vector2[] points
        {
            get { return m_Paths.Length > 0 ? (Vector2[])m_Paths[0].Clone() : new Vector2[0]; }
            set { if (m_Paths.Length == 0) pathCount = 1; SetPath(0, value); }
        }

        public int pathCount
        {
            get { return m_Paths.Length; }
            set
            {
                Vector2[][] p = new Vector2[Math.Max(0, value)][];
                for (int i = 0; i < p.Length; i++) p[i] = i < m_Paths.Length ? m_Paths[i] : new Vector2[0];
                m_Paths = p;
            }
        }

        public Vector2[] GetPath(int index) { return (Vector2[])m_Paths[index].Clone(); }

        public void SetPath(int index, Vector2[] points)
        {
            Vector2[][] p = (Vector2[][])m_Paths.Clone();
            p[index] = (Vector2[])points.Clone();
            m_Paths = p;
        }

        internal override Shape2D WorldShape()
        {
            Shape2D s = new Shape2D();
            foreach (Vector2[] path in m_Paths)
            {
                Vector2[] w = new Vector2[path.Length];
                for (int i = 0; i < path.Length; i++) w[i] = World(path[i]);
                s.paths.Add(w);
            }
            return s;
        }
    }

    public struct RaycastHit2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public Transform transform { get; internal set; }
    }

    /// <summary>3D hit: declared for a field type only.</summary>
    public struct RaycastHit { }

    public static class Physics2D
    {
        static readonly List<(Collider2D a, Collider2D b)> s_Pairs = new List<(Collider2D, Collider2D)>();

        class SamePair : IEqualityComparer<(Collider2D, Collider2D)>
        {
            public bool Equals((Collider2D, Collider2D) p, (Collider2D, Collider2D) q) { return ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2); }
            public int GetHashCode((Collider2D, Collider2D) p) { return HashCode.Combine(RuntimeHelpers.GetHashCode(p.Item1), RuntimeHelpers.GetHashCode(p.Item2)); }
        }

        static bool Live(Collider2D c) { return c != null && c.enabled && c.gameObject.activeInHierarchy; }

        /// <summary>Active, enabled colliders on a layer in the mask, with their world shapes.</summary>
        static List<(Collider2D col, Shape2D shape)> Candidates(int layerMask)
        {
            List<(Collider2D, Shape2D)> list = new List<(Collider2D, Shape2D)>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
                if (Live(c) && (layerMask & (1 << c.gameObject.layer)) != 0) list.Add((c, c.WorldShape()));
            return list;
        }

        static Collider2D[] SortedByZ(List<Collider2D> list)
        {
            return list.OrderBy(c => c.transform.position.z).ToArray();
        }

        /// <summary>The collider with the lowest z that contains the point, or null.</summary>
        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            Collider2D[] all = OverlapPointAll(point, layerMask);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>Colliders containing the point, by increasing z.</summary>
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (var (col, shape) in Candidates(layerMask))
                if (Contains(shape, point)) found.Add(col);
            return SortedByZ(found);
        }

        /// <summary>Colliders overlapping the circle, by increasing z.</summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (var (col, shape) in Candidates(layerMask))
                if (OverlapsCircle(shape, point, radius)) found.Add(col);
            return SortedByZ(found);
        }

        /// <summary>Only a cast of distance 0 is modelled (direction and distance are ignored): every
        /// collider overlapping the circle, point = its nearest point to the centre (the centre itself
        /// when inside), normal = from that point towards the centre (pointing out of the collider when
        /// the centre is inside).</summary>
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (var (col, shape) in Candidates(layerMask))
            {
                if (!OverlapsCircle(shape, origin, radius)) continue;
                Vector2 boundary = NearestOnBoundary(shape, origin);
                Vector2 point, normal;
                if (Contains(shape, origin))
                {
                    point = origin;
                    normal = (boundary - origin).normalized;
                    if (normal == Vector2.zero && shape.isCircle) normal = (origin - shape.center).normalized;
                }
                else
                {
                    point = boundary;
                    normal = (origin - boundary).normalized;
                }
                if (normal == Vector2.zero) normal = Vector2.up;
                hits.Add(new RaycastHit2D { point = point, normal = normal, transform = col.transform });
            }
            return hits.ToArray();
        }

        /// <summary>Host-facing, once per fixed step: sends OnTriggerEnter2D / OnTriggerExit2D (with the
        /// other collider) to GameObjects whose scripts declare either, for colliders of other GameObjects
        /// that start or stop overlapping theirs. Pairs with a destroyed, disabled or inactive collider
        /// end without a message.</summary>
        public static void StepTriggers()
        {
            HashSet<GameObject> listeners = new HashSet<GameObject>();
            foreach (MonoBehaviour mb in Object.FindObjectsOfType<MonoBehaviour>())
                if (HasTriggerHandler(mb.GetType())) listeners.Add(mb.gameObject);

            List<(Collider2D col, Shape2D shape)> all = Candidates(~0);
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>(new SamePair());
            List<(Collider2D a, Collider2D b)> ordered = new List<(Collider2D, Collider2D)>();
            foreach (var (a, sa) in all)
            {
                if (!listeners.Contains(a.gameObject)) continue;
                foreach (var (b, sb) in all)
                    if (b.gameObject != a.gameObject && Overlaps(sa, sb) && now.Add((a, b))) ordered.Add((a, b));
            }

            List<(Collider2D a, Collider2D b)> old = new List<(Collider2D, Collider2D)>(s_Pairs);
            HashSet<(Collider2D, Collider2D)> oldSet = new HashSet<(Collider2D, Collider2D)>(old, new SamePair());
            s_Pairs.Clear();
            s_Pairs.AddRange(ordered);

            foreach (var (a, b) in old)
                if (!now.Contains((a, b)) && Live(a) && Live(b)) a.gameObject.SendMessage("OnTriggerExit2D", b);
            foreach (var (a, b) in ordered)
                if (!oldSet.Contains((a, b)) && Live(a) && Live(b)) a.gameObject.SendMessage("OnTriggerEnter2D", b);
        }

        static bool HasTriggerHandler(Type type)
        {
            return Engine.FindMethod(type, "OnTriggerEnter2D") != null || Engine.FindMethod(type, "OnTriggerExit2D") != null;
        }

        // ---- geometry ----

        static bool Contains(Shape2D s, Vector2 p)
        {
            if (s.isCircle) return Sq(p - s.center) <= s.radius * s.radius;
            bool inside = false;
            foreach (Vector2[] path in s.paths)
                for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
                {
                    Vector2 a = path[i], b = path[j];
                    if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x)
                        inside = !inside;
                }
            return inside;
        }

        static Vector2 NearestOnBoundary(Shape2D s, Vector2 p)
        {
            if (s.isCircle)
            {
                Vector2 d = p - s.center;
                Vector2 dir = d == Vector2.zero ? Vector2.up : d.normalized;
                return new Vector2(s.center.x + dir.x * s.radius, s.center.y + dir.y * s.radius);
            }
            Vector2 best = p;
            float bestD = float.MaxValue;
            foreach (Vector2[] path in s.paths)
                for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
                {
                    Vector2 q = NearestOnSegment(path[j], path[i], p);
                    float d = Sq(q - p);
                    if (d < bestD) { bestD = d; best = q; }
                }
            return best;
        }

        static bool OverlapsCircle(Shape2D s, Vector2 c, float r)
        {
            if (s.isCircle) return Sq(c - s.center) <= (r + s.radius) * (r + s.radius);
            if (Contains(s, c)) return true;
            foreach (Vector2[] path in s.paths)
                for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
                    if (Sq(NearestOnSegment(path[j], path[i], c) - c) <= r * r) return true;
            return false;
        }

        static bool Overlaps(Shape2D a, Shape2D b)
        {
            if (a.isCircle) return OverlapsCircle(b, a.center, a.radius);
            if (b.isCircle) return OverlapsCircle(a, b.center, b.radius);
            foreach (Vector2[] pa in a.paths)
                for (int i = 0, j = pa.Length - 1; i < pa.Length; j = i++)
                    foreach (Vector2[] pb in b.paths)
                        for (int k = 0, l = pb.Length - 1; k < pb.Length; l = k++)
                            if (SegmentsIntersect(pa[j], pa[i], pb[l], pb[k])) return true;
            foreach (Vector2[] pa in a.paths)
                foreach (Vector2 v in pa) if (Contains(b, v)) return true;
            foreach (Vector2[] pb in b.paths)
                foreach (Vector2 v in pb) if (Contains(a, v)) return true;
            return false;
        }

        static float Sq(Vector2 v) { return v.x * v.x + v.y * v.y; }
        static float Cross(Vector2 o, Vector2 a, Vector2 b) { return (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x); }

        static Vector2 NearestOnSegment(Vector2 a, Vector2 b, Vector2 p)
        {
            Vector2 ab = b - a;
            float len = Sq(ab);
            if (len == 0f) return a;
            float t = Mathf.Clamp(((p.x - a.x) * ab.x + (p.y - a.y) * ab.y) / len, 0f, 1f);
            return new Vector2(a.x + ab.x * t, a.y + ab.y * t);
        }

        static bool OnSegment(Vector2 a, Vector2 b, Vector2 p)
        {
            return Math.Min(a.x, b.x) <= p.x && p.x <= Math.Max(a.x, b.x) && Math.Min(a.y, b.y) <= p.y && p.y <= Math.Max(a.y, b.y);
        }

        static bool SegmentsIntersect(Vector2 p1, Vector2 p2, Vector2 q1, Vector2 q2)
        {
            float d1 = Cross(q1, q2, p1), d2 = Cross(q1, q2, p2), d3 = Cross(p1, p2, q1), d4 = Cross(p1, p2, q2);
            if (((d1 > 0 && d2 < 0) || (d1 < 0 && d2 > 0)) && ((d3 > 0 && d4 < 0) || (d3 < 0 && d4 > 0))) return true;
            if (d1 == 0 && OnSegment(q1, q2, p1)) return true;
            if (d2 == 0 && OnSegment(q1, q2, p2)) return true;
            if (d3 == 0 && OnSegment(p1, p2, q1)) return true;
            if (d4 == 0 && OnSegment(p1, p2, q2)) return true;
            return false;
        }
    }
}
