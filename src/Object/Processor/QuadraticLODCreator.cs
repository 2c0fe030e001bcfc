using EvviRex.Geometry;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace EvviRex.Object.Processor;

/// <summary>
/// Simplifies by edge collapses, cheapest first by quadric error (the summed squared distance of the new
/// point to the planes of the triangles that met at both ends). A collapse that would join two sheets of the
/// surface or turn a triangle over is not made, so the mesh keeps its shape and stays closed where it was.
/// </summary>
public class QuadraticLODCreator : LODCreatorBase
{
    [Description("Keep the vertices on the open borders of a part in place, so that borders do not shrink and neighbouring parts keep meeting")]
    [Category("Quadric error")]
    [DefaultValue(true)]
    public bool LockBorders { get; set; } = true;

    [Description("Stop before a collapse whose squared error is larger than this, even above the target triangle count; 0 for no limit")]
    [Category("Quadric error")]
    [DefaultValue(0.0)]
    public double MaximumError { get; set; }

    public override string GetName() => "Quadric error edge collapse";

    /// <summary>
    /// Each pass costs every edge, then collapses the cheaper half in order, skipping edges next to one
    /// collapsed in the same pass (their costs are out of date), until the target is reached.
    /// </summary>
    protected override int[] Simplify(List<int[]> triangles, List<Vector3D> positions, int targetTriangles, Action<double> progress)
    {
        var mesh = new Mesh(triangles, positions);
        int start = mesh.Alive;
        while (mesh.Alive > targetTriangles)
        {
            var borders = LockBorders ? mesh.BorderVertices() : new HashSet<int>();
            var candidates = new List<(double Cost, int From, int To, Vector3D Point)>();
            foreach (var (a, b) in mesh.Edges())
            {
                if (borders.Contains(a) && borders.Contains(b))
                    continue;
                var q = mesh.Quadrics[a] + mesh.Quadrics[b];
                if (borders.Contains(a))
                    candidates.Add((q.Error(positions[a]), b, a, positions[a]));
                else if (borders.Contains(b))
                    candidates.Add((q.Error(positions[b]), a, b, positions[b]));
                else
                {
                    var point = q.Optimum(positions[a], positions[b]);
                    candidates.Add((q.Error(point), a, b, point));
                }
            }
            candidates.Sort((x, y) => x.Cost.CompareTo(y.Cost));
            var touched = new HashSet<int>();
            int collapsed = 0;
            for (int i = 0; i < candidates.Count && mesh.Alive > targetTriangles; i++)
            {
                var (cost, from, to, point) = candidates[i];
                if (MaximumError > 0 && cost > MaximumError || i > candidates.Count / 2 && collapsed > 0)
                    break;
                if (touched.Contains(from) || touched.Contains(to) || !mesh.CanCollapse(from, to, point))
                    continue;
                touched.UnionWith(mesh.Ring(from));
                touched.UnionWith(mesh.Ring(to));
                mesh.Collapse(from, to, point);
                collapsed++;
            }
            progress((double)(start - mesh.Alive) / Math.Max(1, start - targetTriangles));
            if (collapsed == 0)
                break;
        }
        return Enumerable.Range(0, positions.Count).Select(mesh.Find).ToArray();
    }

    /// <summary>Triangles over shared points, with the triangles around each point and the point's quadric.</summary>
    private class Mesh
    {
        private readonly List<int[]> _triangles;
        private readonly List<Vector3D> _positions;
        private readonly bool[] _dead;
        private readonly List<HashSet<int>> _faces;
        private readonly int[] _parent;

        public Quadric[] Quadrics { get; }

        public int Alive { get; private set; }

        public Mesh(List<int[]> triangles, List<Vector3D> positions)
        {
            _triangles = triangles;
            _positions = positions;
            _dead = new bool[triangles.Count];
            _faces = positions.Select(p => new HashSet<int>()).ToList();
            _parent = Enumerable.Range(0, positions.Count).ToArray();
            Quadrics = new Quadric[positions.Count];
            Alive = triangles.Count;
            for (int t = 0; t < triangles.Count; t++)
            {
                var plane = Quadric.Plane(positions[triangles[t][0]], positions[triangles[t][1]], positions[triangles[t][2]]);
                foreach (int v in triangles[t])
                {
                    _faces[v].Add(t);
                    Quadrics[v] += plane;
                }
            }
        }

        public int Find(int v) => _parent[v] == v ? v : _parent[v] = Find(_parent[v]);

        private IEnumerable<(int, int)> EdgeList() =>
            Enumerable.Range(0, _triangles.Count).Where(t => !_dead[t])
                .SelectMany(t => new[] { 0, 1, 2 }.Select(k => Order(_triangles[t][k], _triangles[t][(k + 1) % 3])));

        private static (int, int) Order(int a, int b) => a < b ? (a, b) : (b, a);

        public IEnumerable<(int, int)> Edges() => EdgeList().Distinct();

        /// <summary>The ends of the edges that do not lie between exactly two triangles.</summary>
        public HashSet<int> BorderVertices() => new HashSet<int>(EdgeList().GroupBy(e => e).Where(g => g.Count() != 2)
            .SelectMany(g => new[] { g.Key.Item1, g.Key.Item2 }));

        public IEnumerable<int> Ring(int v) => _faces[v].SelectMany(t => _triangles[t]).Distinct();

        /// <summary>
        /// Whether the only points next to both ends are those of the triangles on the edge (otherwise the
        /// collapse would join two sheets) and no remaining triangle around the ends turns over.
        /// </summary>
        public bool CanCollapse(int from, int to, Vector3D point)
        {
            var shared = _faces[from].Where(_faces[to].Contains).ToList();
            if (Ring(from).Intersect(Ring(to)).Count(v => v != from && v != to) != shared.Count)
                return false;
            foreach (int t in _faces[from].Concat(_faces[to]).Except(shared))
            {
                var p = _triangles[t].Select(v => _positions[v]).ToArray();
                var q = _triangles[t].Select(v => v == from || v == to ? point : _positions[v]).ToArray();
                if (Vector3D.Dot(Normal(p).Normalize(), Normal(q).Normalize()) <= 0)
                    return false;
            }
            return true;
        }

        private static Vector3D Normal(Vector3D[] p) => Vector3D.Cross(p[1] - p[0], p[2] - p[0]);

        public void Collapse(int from, int to, Vector3D point)
        {
            _positions[to] = point;
            Quadrics[to] += Quadrics[from];
            _parent[from] = to;
            foreach (int t in _faces[from])
            {
                var corners = _triangles[t];
                if (corners.Contains(to))
                {
                    _dead[t] = true;
                    Alive--;
                    foreach (int v in corners.Where(v => v != from))
                        _faces[v].Remove(t);
                }
                else
                {
                    corners[Array.IndexOf(corners, from)] = to;
                    _faces[to].Add(t);
                }
            }
            _faces[from].Clear();
        }
    }

    /// <summary>A symmetric 4x4 matrix Q; the error of point p is (p, 1) Q (p, 1)^T.</summary>
    private struct Quadric
    {
        private double _xx, _xy, _xz, _xw, _yy, _yz, _yw, _zz, _zw, _ww;

        /// <summary>The squared distance to the plane of the triangle, weighted by its area.</summary>
        public static Quadric Plane(Vector3D a, Vector3D b, Vector3D c)
        {
            var n = Vector3D.Cross(b - a, c - a);
            double area = n.Length() / 2;
            n = n.Normalize();
            double d = -Vector3D.Dot(n, a);
            return new Quadric
            {
                _xx = area * n.X * n.X, _xy = area * n.X * n.Y, _xz = area * n.X * n.Z, _xw = area * n.X * d,
                _yy = area * n.Y * n.Y, _yz = area * n.Y * n.Z, _yw = area * n.Y * d,
                _zz = area * n.Z * n.Z, _zw = area * n.Z * d, _ww = area * d * d
            };
        }

        public static Quadric operator +(Quadric a, Quadric b) => new Quadric
        {
            _xx = a._xx + b._xx, _xy = a._xy + b._xy, _xz = a._xz + b._xz, _xw = a._xw + b._xw,
            _yy = a._yy + b._yy, _yz = a._yz + b._yz, _yw = a._yw + b._yw,
            _zz = a._zz + b._zz, _zw = a._zw + b._zw, _ww = a._ww + b._ww
        };

        public double Error(Vector3D p) =>
            _xx * p.X * p.X + 2 * _xy * p.X * p.Y + 2 * _xz * p.X * p.Z + 2 * _xw * p.X +
            _yy * p.Y * p.Y + 2 * _yz * p.Y * p.Z + 2 * _yw * p.Y + _zz * p.Z * p.Z + 2 * _zw * p.Z + _ww;

        /// <summary>The point of least error, or the best of the ends and their middle where that is not unique.</summary>
        public Vector3D Optimum(Vector3D a, Vector3D b)
        {
            double det = _xx * (_yy * _zz - _yz * _yz) - _xy * (_xy * _zz - _yz * _xz) + _xz * (_xy * _yz - _yy * _xz);
            double trace = _xx + _yy + _zz;
            if (Math.Abs(det) > 1e-6 * trace * trace * trace)
                return new Vector3D(
                    -(_xw * (_yy * _zz - _yz * _yz) - _xy * (_yw * _zz - _yz * _zw) + _xz * (_yw * _yz - _yy * _zw)) / det,
                    -(_xx * (_yw * _zz - _zw * _yz) - _xw * (_xy * _zz - _yz * _xz) + _xz * (_xy * _zw - _yw * _xz)) / det,
                    -(_xx * (_yy * _zw - _yz * _yw) - _xy * (_xy * _zw - _yw * _xz) + _xw * (_xy * _yz - _yy * _xz)) / det);
            var quadric = this;
            return new[] { a, b, (a + b) * 0.5 }.OrderBy(quadric.Error).First();
        }
    }
}
