using EvviRex.Coordinates;
using EvviRex.Geometry;
using EvviRex.Interfaces.Interfaces;
using EvviRex.Object.DataModel;
using EvviRex.Texture.Writer;
using EvviRex.Utils.FS;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvviRex.Object.Processor;

/// <summary>
/// Makes ground polygon objects of a model placed at Latitude, Longitude, Altitude, Heading and Scale: its triangles
/// in object space, optionally sliced along a 100 m grid and grouped into GridSize cells, each cell an object with
/// its own placement. Lengths are metres in the world, so model units times Scale.
/// </summary>
public class GroundPolygonConverter : IBatchOperator
{
    /// <summary>The size of the cells the polygons are sliced into, in metres.</summary>
    public const double SliceSize = 100;

    private readonly ITextureCache _textureCache;
    private readonly ITextureWriter _textureWriter;

    public GroundPolygonConverter(ITextureCache textureCache, ITextureWriter textureWriter)
    {
        _textureCache = textureCache;
        _textureWriter = textureWriter;
    }

    public double Latitude { get; set; }
    public double Longitude { get; set; }
    public double Altitude { get; set; }
    public double Heading { get; set; }
    public double Scale { get; set; } = 1;
    public bool NoAutogenSuppression { get; set; }

    /// <summary>Writes the textures into TextureFolder, made if missing (BMP for FS2004, else DDS), and points the materials at them.</summary>
    public bool ConvertTextures { get; set; }
    public string TextureFolder { get; set; } = string.Empty;
    public bool OverwriteExistingTextures { get; set; }

    /// <summary>Cuts the polygons along the lines of a SliceSize grid around the reference point.</summary>
    public bool SlicePolygons { get; set; }

    /// <summary>Makes one object per GridSize cell, by the centre of each triangle.</summary>
    public bool DivideInGrid { get; set; }
    public double GridSize { get; set; } = 500;

    /// <summary>Puts each object's reference point at the centre of its polygons.</summary>
    public bool OptimizeReferencePoint { get; set; }

    public FsVersion FSVersion { get; set; }

    private class Vertex
    {
        public Vector3D Position, Normal;
        public Vector2D Uv;

        public static Vertex Lerp(Vertex a, Vertex b, double t) => new Vertex
        {
            Position = a.Position + (b.Position - a.Position) * t,
            Normal = a.Normal + (b.Normal - a.Normal) * t,
            Uv = new Vector2D(a.Uv.X + (b.Uv.X - a.Uv.X) * t, a.Uv.Y + (b.Uv.Y - a.Uv.Y) * t)
        };
    }

    /// <summary>
    /// Adds the ground polygon objects of objectModel and their placements to scenery, in place of objectModel where
    /// the scenery holds it (as in a batch run).
    /// </summary>
    public void Perform(ObjectModel objectModel, Scenery scenery)
    {
        scenery.RemoveItem(objectModel);
        if (ConvertTextures)
        {
            System.IO.Directory.CreateDirectory(TextureFolder);
            new TextureConverter(_textureCache, _textureWriter, objectModel).ConvertAllTextures(TextureFolder, false, string.Empty, OverwriteExistingTextures,
                TextureSizeType.PowerTwo, FSVersion == FsVersion.MicrosoftFlightSimulator2004 ? TextureFormatWrite.BMP : TextureFormatWrite.DTX5, false);
        }

        double scale = Scale > 0 ? Scale : 1;
        var triangles = new List<(Material Material, Vertex[] Corners)>();
        foreach (var part in objectModel.PartList)
        {
            var world = part.GetWorldTransformation();
            Vertex Corner(int i) => new Vertex
            {
                Position = world.TransformPoint(part.Positions[i]),
                Normal = i < part.Normals.Count ? world.TransformNormal(part.Normals[i]) : new Vector3D(0, 0, 1),
                Uv = i < part.TextureCoordinates.Count ? part.TextureCoordinates[i].Clone() : new Vector2D(0, 0)
            };
            for (int t = 0; t + 2 < part.Triangles.Count; t += 3)
            {
                var polygon = new List<Vertex> { Corner(part.Triangles[t]), Corner(part.Triangles[t + 1]), Corner(part.Triangles[t + 2]) };
                var pieces = SlicePolygons
                    ? Slice(polygon, SliceSize / scale, v => v.Position.X).SelectMany(p => Slice(p, SliceSize / scale, v => v.Position.Y))
                    : new[] { polygon };
                foreach (var piece in pieces)
                    for (int i = 1; i + 1 < piece.Count; i++)
                        triangles.Add((part.Material, new[] { piece[0], piece[i], piece[i + 1] }));
            }
        }

        double cell = GridSize / scale;
        var groups = triangles.GroupBy(t => DivideInGrid
            ? (Math.Floor(t.Corners.Average(v => v.Position.X) / cell), Math.Floor(t.Corners.Average(v => v.Position.Y) / cell))
            : (0, 0)).OrderBy(g => g.Key.Item2).ThenBy(g => g.Key.Item1).ToList();
        var materials = objectModel.MaterialList;
        int number = 0;
        foreach (var group in groups)
        {
            var corners = group.SelectMany(t => t.Corners).ToList();
            var centre = OptimizeReferencePoint
                ? new Vector3D((corners.Min(v => v.Position.X) + corners.Max(v => v.Position.X)) / 2, (corners.Min(v => v.Position.Y) + corners.Max(v => v.Position.Y)) / 2, 0)
                : new Vector3D(0, 0, 0);
            var model = new ObjectModel
            {
                Name = groups.Count > 1 ? objectModel.Name + "_" + number++ : objectModel.Name,
                FilePath = objectModel.FilePath,
                SeasonSettings = objectModel.SeasonSettings.Clone()
            };
            foreach (var material in group.GroupBy(t => t.Material).OrderBy(m => materials.IndexOf(m.Key)))
                model.RootNode.AddChild(MakePart(material.Key, material.Select(t => t.Corners), centre));
            scenery.AddItem(model);

            double heading = Heading * Math.PI / 180, x = centre.X * scale, y = centre.Y * scale;
            var (latitude, longitude) = WorldCoordinates.Offset(Latitude, Longitude,
                x * Math.Cos(heading) + y * Math.Sin(heading), y * Math.Cos(heading) - x * Math.Sin(heading));
            scenery.AddItem(new ObjectPlacement(latitude, longitude, model.Guid)
            {
                Altitude = Altitude,
                Heading = Heading,
                Scale = Scale,
                NoAutogenSuppresion = NoAutogenSuppression,
                FSVersion = FSVersion
            });
        }
    }

    /// <summary>A part of the triangles relative to centre, with a vertex for each distinct corner.</summary>
    private static ModelPart MakePart(Material material, IEnumerable<Vertex[]> triangles, Vector3D centre)
    {
        var part = new ModelPart { Name = material?.Name ?? string.Empty, Material = material };
        var index = new Dictionary<(double, double, double, double, double, double, double, double), int>();
        foreach (var v in triangles.SelectMany(t => t))
        {
            var p = v.Position - centre;
            var key = (p.X, p.Y, p.Z, v.Normal.X, v.Normal.Y, v.Normal.Z, v.Uv.X, v.Uv.Y);
            if (!index.TryGetValue(key, out int i))
            {
                index[key] = i = part.Positions.Count;
                part.Positions.Add(p);
                part.Normals.Add(v.Normal.Length() > 0 ? v.Normal.Normalize() : new Vector3D(0, 0, 1));
                part.TextureCoordinates.Add(v.Uv);
            }
            part.Triangles.Add(i);
        }
        return part;
    }

    /// <summary>The pieces of a convex polygon between the lines axis = k * size, one per strip it reaches.</summary>
    private static IEnumerable<List<Vertex>> Slice(List<Vertex> polygon, double size, Func<Vertex, double> axis)
    {
        int first = (int)Math.Floor(polygon.Min(axis) / size), last = (int)Math.Ceiling(polygon.Max(axis) / size) - 1;
        for (int k = first; k <= Math.Max(first, last); k++)
        {
            var piece = Clip(Clip(polygon, axis, k * size, 1), axis, (k + 1) * size, -1);
            if (piece.Count >= 3 && Math.Abs(Area(piece)) > 1e-9)
                yield return piece;
        }
    }

    /// <summary>The part of the polygon where side * (axis - limit) is at least 0 (Sutherland-Hodgman).</summary>
    private static List<Vertex> Clip(List<Vertex> polygon, Func<Vertex, double> axis, double limit, int side)
    {
        var result = new List<Vertex>();
        for (int i = 0; i < polygon.Count; i++)
        {
            Vertex a = polygon[i], b = polygon[(i + 1) % polygon.Count];
            double da = side * (axis(a) - limit), db = side * (axis(b) - limit);
            if (da >= 0)
                result.Add(a);
            if (da * db < 0)
                result.Add(Vertex.Lerp(a, b, da / (da - db)));
        }
        return result;
    }

    private static double Area(List<Vertex> polygon) => Enumerable.Range(0, polygon.Count).Sum(i =>
        polygon[i].Position.X * polygon[(i + 1) % polygon.Count].Position.Y - polygon[(i + 1) % polygon.Count].Position.X * polygon[i].Position.Y) / 2;
}
