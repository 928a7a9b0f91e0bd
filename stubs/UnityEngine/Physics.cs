// Stand-in for the Unity engine (UnityEngine): box colliders and the physics queries Magic Breaker uses
// (sphere casts against axis-aligned boxes, 2D point overlap). No rigidbodies, no rotation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 abs = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
                // Rotation is ignored, so the box stays axis-aligned at the lossy scale; Unity
                // gives the world box that encloses a rotated collider.
                return new Bounds(transform.position + Vector3.Scale(center, s), Vector3.Scale(size, abs));
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset { get; set; }
        public Vector2 size { get; set; } = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale, p = transform.position;
                Vector3 c = new Vector3(p.x + offset.x * s.x, p.y + offset.y * s.y, p.z);
                // Rotation is ignored here as in the 3D box; Unity's bounds enclose a rotated
                // collider.
                return new Bounds(c, new Vector3(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y), 0f));
            }
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Vector3 normal { get; set; }
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Transform transform { get { return collider is null ? null : collider.transform; } }
    }

    public static class Physics
    {
        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (GameObject go in Engine.s_Objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                {
                    // Only enabled BoxColliders on active objects are swept. Unity's SphereCastAll
                    // also hits other collider shapes and filters by layer mask, which is not
                    // taken here.
                    BoxCollider box = c as BoxCollider;
                    RaycastHit hit;
                    if (box is not null && box.enabled && Sweep(ray, radius, maxDistance, box, out hit)) hits.Add(hit);
                }
            }
            return hits.ToArray();   // in the scene's order: as in Unity, not sorted by distance
        }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance)
        {
            RaycastHit[] hits = SphereCastAll(ray, radius, maxDistance);
            hitInfo = default(RaycastHit);
            foreach (RaycastHit hit in hits)
                if (hitInfo.collider is null || hit.distance < hitInfo.distance) hitInfo = hit;
            return hits.Length > 0;
        }

        // Exact sweep of a sphere against an AABB: the ray of the sphere's centre is tested against the box
        // grown by the radius (three slabs, twelve edge cylinders, eight corner spheres); the first entry wins.
        static bool Sweep(Ray ray, float radius, float maxDistance, BoxCollider box, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Bounds b = box.bounds;
            Vector3 from = ray.origin, to = ray.GetPoint(Math.Min(maxDistance, 1e6f)), bMin = b.min, bMax = b.max;
            if (Math.Min(from.x, to.x) > bMax.x + radius || Math.Max(from.x, to.x) < bMin.x - radius
                || Math.Min(from.y, to.y) > bMax.y + radius || Math.Max(from.y, to.y) < bMin.y - radius
                || Math.Min(from.z, to.z) > bMax.z + radius || Math.Max(from.z, to.z) < bMin.z - radius) return false;
            double[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            double[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            double[] lo = { b.min.x, b.min.y, b.min.z };
            double[] hi = { b.max.x, b.max.y, b.max.z };
            double r = radius;
            if (d[0] * d[0] + d[1] * d[1] + d[2] * d[2] < 1e-12) return false;
            // Unity's SphereCastAll reports a collider that the sphere already overlaps at the
            // start, with distance zero; here such a box gives no hit.
            if (DistanceSq(o, lo, hi) <= r * r) return false;   // already touching at the start

            double best = double.PositiveInfinity;
            for (int a = 0; a < 3; a++)
            {
                double[] l = (double[])lo.Clone(), h = (double[])hi.Clone();
                l[a] -= r;
                h[a] += r;
                best = Math.Min(best, RayBox(o, d, l, h));
            }
            for (int a = 0; a < 3; a++)
            {
                int i = (a + 1) % 3, j = (a + 2) % 3;
                for (int k = 0; k < 4; k++)
                {
                    double ci = (k & 1) == 0 ? lo[i] : hi[i], cj = (k & 2) == 0 ? lo[j] : hi[j];
                    best = Math.Min(best, RayCylinder(o, d, a, i, j, ci, cj, r, lo[a], hi[a]));
                }
            }
            for (int k = 0; k < 8; k++)
            {
                double[] c = { (k & 1) == 0 ? lo[0] : hi[0], (k & 2) == 0 ? lo[1] : hi[1], (k & 4) == 0 ? lo[2] : hi[2] };
                best = Math.Min(best, RaySphere(o, d, c, r));
            }
            if (double.IsInfinity(best) || best > maxDistance) return false;

            double[] p = new double[3], n = new double[3];
            double len = 0;
            for (int a = 0; a < 3; a++)
            {
                double centre = o[a] + d[a] * best;
                p[a] = Math.Max(lo[a], Math.Min(hi[a], centre));
                n[a] = centre - p[a];
                len += n[a] * n[a];
            }
            len = Math.Sqrt(len);
            for (int a = 0; a < 3; a++)
            {
                n[a] = len > 1e-12 ? n[a] / len : -d[a];
                if (Math.Abs(n[a]) < 1e-5) n[a] = 0;
            }
            Vector3 normal = new Vector3((float)n[0], (float)n[1], (float)n[2]).normalized;
            hit = new RaycastHit
            {
                collider = box,
                point = new Vector3((float)p[0], (float)p[1], (float)p[2]),
                normal = normal,
                distance = (float)best
            };
            return true;
        }

        static double DistanceSq(double[] p, double[] lo, double[] hi)
        {
            double s = 0;
            for (int a = 0; a < 3; a++)
            {
                double v = p[a] < lo[a] ? lo[a] - p[a] : (p[a] > hi[a] ? p[a] - hi[a] : 0);
                s += v * v;
            }
            return s;
        }

        static double RayBox(double[] o, double[] d, double[] lo, double[] hi)
        {
            double tMin = 0, tMax = double.PositiveInfinity;
            for (int a = 0; a < 3; a++)
            {
                if (Math.Abs(d[a]) < 1e-12)
                {
                    if (o[a] < lo[a] || o[a] > hi[a]) return double.PositiveInfinity;
                    continue;
                }
                double t1 = (lo[a] - o[a]) / d[a], t2 = (hi[a] - o[a]) / d[a];
                if (t1 > t2) { double t = t1; t1 = t2; t2 = t; }
                tMin = Math.Max(tMin, t1);
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax) return double.PositiveInfinity;
            }
            return tMin;
        }

        // Side of the cylinder of radius r around the edge parallel to axis a at (ci, cj); the caps are
        // inside the corner spheres.
        static double RayCylinder(double[] o, double[] d, int a, int i, int j, double ci, double cj, double r, double lo, double hi)
        {
            double oi = o[i] - ci, oj = o[j] - cj;
            double qa = d[i] * d[i] + d[j] * d[j];
            if (qa < 1e-12) return double.PositiveInfinity;
            double qb = 2 * (oi * d[i] + oj * d[j]), qc = oi * oi + oj * oj - r * r;
            double disc = qb * qb - 4 * qa * qc;
            if (disc < 0) return double.PositiveInfinity;
            double t = (-qb - Math.Sqrt(disc)) / (2 * qa);
            if (t < 0) return double.PositiveInfinity;
            double along = o[a] + d[a] * t;
            return along >= lo && along <= hi ? t : double.PositiveInfinity;
        }

        static double RaySphere(double[] o, double[] d, double[] c, double r)
        {
            double ox = o[0] - c[0], oy = o[1] - c[1], oz = o[2] - c[2];
            double qa = d[0] * d[0] + d[1] * d[1] + d[2] * d[2];
            double qb = ox * d[0] + oy * d[1] + oz * d[2];
            double qc = ox * ox + oy * oy + oz * oz - r * r;
            double disc = qb * qb - qa * qc;
            if (disc < 0) return double.PositiveInfinity;
            double t = (-qb - Math.Sqrt(disc)) / qa;
            return t >= 0 ? t : double.PositiveInfinity;
        }
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapPointAll(Vector2 point)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (GameObject go in Engine.s_Objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                {
                    // Only enabled BoxCollider2D boxes count, and they are tested axis-aligned;
                    // Unity's OverlapPointAll tests every Collider2D shape and filters by layer
                    // mask.
                    BoxCollider2D box = c as BoxCollider2D;
                    if (box is null || !box.enabled) continue;
                    Bounds b = box.bounds;
                    Vector3 min = b.min, max = b.max;
                    if (point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y) found.Add(box);
                }
            }
            return found.ToArray();
        }
    }
}
