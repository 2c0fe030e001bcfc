/*
 * Reads a DirectX text file into an ObjectModel wrapped in a Scenery: ReadObject checks the
 * header, XData.Parse turns the body into a tree of objects, and Builder walks that tree into
 * nodes, parts, materials, seasons and animations. XData keeps one read cursor per object, so its
 * Number, Int, Vector and Faces calls must follow the order of the values in the file.
 */
using EvviRex.Geometry;
using EvviRex.Interfaces.Events;
using EvviRex.Interfaces.Interfaces;
using EvviRex.Object.DataModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace EvviRex.Object.Reader;

/// <summary>
/// Reads DirectX .x text files. Each Frame becomes a node, each Mesh one part per material it uses,
/// each Animation block an animation of the frame it names, called after its AnimationSet. Content
/// below a frame named LOD_n gets LOD n; a frame holding an AttachedObject is that attach point. A
/// Material's MaterialProperties and a SeasonSettings object set the other material properties and the seasons.
/// The file is Y-up and left-handed, the model Z-up.
/// </summary>
public class AllObjectReader : IAllObjectReader, IReaderWriterInfo
{
    public object ReadObject(string filename)
    {
        try
        {
            var text = File.ReadAllText(filename);
            // The header is 16 characters, such as "xof 0303txt 0032"; characters 8 to 10 name the
            // encoding, so other encodings are turned away here, and parsing starts after the
            // header.
            if (!text.StartsWith("xof ") || text.Length < 16 || text.Substring(8, 3) != "txt")
            {
                EventDistributor.Instance.LogMessage("AllObjectReader", $"{filename} is not a DirectX text file");
                return null;
            }
            var model = new ObjectModel { Name = Path.GetFileNameWithoutExtension(filename), FilePath = filename };
            new Builder().Build(XData.Parse(text.Substring(16)), model);
            var scenery = new Scenery { Path = filename };
            scenery.AddItem(model);
            return scenery;
        }
        catch (Exception e)
        {
            // Any failure while reading or parsing, such as a malformed number, is logged and
            // reported as null.
            EventDistributor.Instance.LogMessage("AllObjectReader", $"Cannot read {filename}: {e.Message}");
            return null;
        }
    }

    public void CleanUp()
    {
    }

    public string GetFilterString() => "DirectX files (*.x)|*.x";

    public int GetIndexOf(string description) => GetDescriptions().IndexOf(description);

    public List<string> GetDescriptions() => new List<string> { "DirectX" };

    public List<ShortFormat> GetShortFormats() => new List<ShortFormat> { ShortFormat.X };

    public List<string> GetExtensions() => new List<string> { ".x" };

    private class Builder
    {
        /// <summary>
        /// Materials by name for references; the first one read under a name keeps the entry.
        /// </summary>
        private readonly Dictionary<string, Material> _materials = new Dictionary<string, Material>();
        private readonly Dictionary<string, SceneGraphNode> _frames = new Dictionary<string, SceneGraphNode>();
        private Material _default;

        /// <summary>
        /// Top-level materials are read before any mesh so references to them resolve wherever they
        /// stand, and animations come last because they find their nodes in _frames, which
        /// AddChildren fills.
        /// </summary>
        public void Build(XData file, ObjectModel model)
        {
            foreach (var material in file.Objects("Material"))
                ReadMaterial(material);
            AddChildren(file, model.RootNode, SceneGraphNodeContent.DefaultLOD);
            // Three values per season in enum order: active if not zero, start day, end day;
            // arguments are evaluated left to right, so the cursor reads them in that order.
            foreach (var seasons in file.Objects("SeasonSettings"))
                foreach (Season season in Enum.GetValues(typeof(Season)))
                    model.SeasonSettings.SetSeason(season, seasons.Int() != 0, seasons.Int(), seasons.Int());
            ReadAnimations(file, string.Empty);
        }

        private void AddChildren(XData x, SceneGraphNode node, int lod)
        {
            foreach (var child in x.Children)
            {
                if (child.Type == "Frame")
                {
                    var matrix = child.Objects("FrameTransformMatrix").FirstOrDefault();
                    var transformation = matrix == null ? new Transformation() : new Transformation(XConvert.Matrix(matrix.Numbers(16)));
                    var lodMatch = Regex.Match(child.Name, @"^LOD_(\d+)$");
                    var target = node;
                    // A LOD_n frame with the identity leaves no node: its content goes into the
                    // current node with level n. Any other frame, a LOD_n frame with a
                    // transformation included, becomes a node.
                    if (!lodMatch.Success || !transformation.IsIdentity())
                    {
                        var attached = child.Objects("AttachedObject").FirstOrDefault();
                        target = attached == null ? new SceneGraphNode() : AttachedObject.FromValues(attached.Strings());
                        target.Name = child.Name;
                        target.Transformation = transformation;
                        if (target is SceneGraphNodeContent content)
                            content.LOD = lod;
                        node.AddChild(target);
                        if (!_frames.ContainsKey(child.Name))
                            _frames[child.Name] = target;
                    }
                    // Inside a LOD_n frame everything gets level n; other frames pass on the level
                    // they got, so a mesh in a frame inside LOD_2 gets 2.
                    AddChildren(child, target, lodMatch.Success ? int.Parse(lodMatch.Groups[1].Value) : lod);
                }
                else if (child.Type == "Mesh")
                {
                    foreach (var part in ReadMesh(child))
                    {
                        part.LOD = lod;
                        node.AddChild(part);
                    }
                }
            }
        }

        private List<ModelPart> ReadMesh(XData mesh)
        {
            var positions = Enumerable.Range(0, mesh.Int()).Select(_ => mesh.Vector()).ToList();
            var faces = mesh.Faces();
            List<Vector3D> normals;
            // MeshNormals brings its own face list, indexed below by face and corner like the
            // position faces, so it needs the same faces with the same sizes.
            List<int[]> normalFaces = faces;
            var meshNormals = mesh.Objects("MeshNormals").FirstOrDefault();
            if (meshNormals != null)
            {
                normals = Enumerable.Range(0, meshNormals.Int()).Select(_ => meshNormals.Vector()).ToList();
                normalFaces = meshNormals.Faces();
            }
            else
            {
                normals = positions.Select(_ => new Vector3D()).ToList();
                foreach (var face in faces)
                    for (int k = 1; k + 1 < face.Length; k++)
                    {
                        // The order (k+1, k) matches the reversed winding of the triangles built
                        // below; left unnormalized, the cross product weighs each triangle by its
                        // area until the sums are normalized.
                        var n = Vector3D.Cross(positions[face[k + 1]] - positions[face[0]], positions[face[k]] - positions[face[0]]);
                        foreach (var i in new[] { face[0], face[k], face[k + 1] })
                            normals[i] += n;
                    }
                normals = normals.Select(n => n.Normalize()).ToList();
            }
            var coordinates = mesh.Objects("MeshTextureCoords").FirstOrDefault();
            var uvs = coordinates == null ? new List<Vector2D>() :
                Enumerable.Range(0, coordinates.Int()).Select(_ => new Vector2D(coordinates.Number(), coordinates.Number())).ToList();

            var materials = new List<Material>();
            var faceMaterials = new int[0];
            var materialList = mesh.Objects("MeshMaterialList").FirstOrDefault();
            if (materialList != null)
            {
                materialList.Int();
                faceMaterials = materialList.Numbers(materialList.Int()).Select(n => (int)n).ToArray();
                foreach (var m in materialList.Children)
                    if (m.Type == null)
                        materials.Add(_materials.TryGetValue(m.Name, out var material) ? material : Default());
                    else if (m.Type == "Material")
                        materials.Add(ReadMaterial(m));
            }

            // The corners of each material's triangles as (position, normal) pairs; a fan per polygon, turned to the model's winding.
            var corners = new Dictionary<Material, List<(int, int)>>();
            for (int f = 0; f < faces.Count; f++)
            {
                // With fewer indices than faces the last one holds for the rest; without a list
                // every face takes index 0, and an index with no material takes the default.
                int index = faceMaterials.Length == 0 ? 0 : faceMaterials[Math.Min(f, faceMaterials.Length - 1)];
                var material = index < materials.Count ? materials[index] : Default();
                if (!corners.TryGetValue(material, out var list))
                    corners[material] = list = new List<(int, int)>();
                // A polygon of n corners gives n-2 triangles (0, k+1, k): the quad [a, b, c, d]
                // gives (a, c, b) and (a, d, c), reversed against the file to undo the change of
                // handedness.
                foreach (var k in Enumerable.Range(1, Math.Max(0, faces[f].Length - 2)).SelectMany(k => new[] { 0, k + 1, k }))
                    list.Add((faces[f][k], normalFaces[f][k]));
            }
            var parts = new List<ModelPart>();
            foreach (var pair in corners)
            {
                // Each distinct (position, normal) pair becomes one vertex, in sorted order; a
                // corner shared by faces with the same normal is stored once, while a hard edge
                // gets one vertex per normal.
                var keys = pair.Value.Distinct().OrderBy(k => k).ToList();
                var indices = new Dictionary<(int, int), int>();
                var part = new ModelPart { Name = mesh.Name, Material = pair.Key };
                foreach (var (position, normal) in keys)
                {
                    indices[(position, normal)] = part.Positions.Count;
                    part.Positions.Add(positions[position].Clone());
                    part.Normals.Add(normals[normal].Clone());
                    // Texture coordinates are indexed by position; a position past their end gets
                    // (0, 0).
                    part.TextureCoordinates.Add(position < uvs.Count ? uvs[position].Clone() : new Vector2D(0, 0));
                }
                part.Triangles.AddRange(pair.Value.Select(k => indices[k]));
                parts.Add(part);
            }
            return parts;
        }

        private Material Default() => _default ??= new Material { Name = "Default" };

        private Material ReadMaterial(XData x)
        {
            // The initializer reads in written order, which follows the Material template: face
            // color RGBA, power, specular RGB, emissive RGB, the last two with alpha 1.
            var material = new Material
            {
                Name = x.Name,
                DiffuseColor = new MaterialColor(x.Number(), x.Number(), x.Number(), x.Number()),
                SpecularPower = x.Number(),
                SpecularColor = new MaterialColor(x.Number(), x.Number(), x.Number(), 1),
                EmissiveColor = new MaterialColor(x.Number(), x.Number(), x.Number(), 1),
                DiffuseTexture = x.Objects("TextureFilename").Select(t => t.Values.FirstOrDefault()?.Trim('"')).FirstOrDefault() ?? string.Empty,
            };
            foreach (var properties in x.Objects("MaterialProperties"))
                PropertyValues.Set(material, properties.Strings());
            // Only named materials are registered, and only the first of a name, so a later inline
            // material of that name serves its own mesh but no references.
            if (x.Name.Length > 0 && !_materials.ContainsKey(x.Name))
                _materials[x.Name] = material;
            return material;
        }

        private void ReadAnimations(XData x, string name)
        {
            foreach (var child in x.Children)
            {
                if (child.Type == "AnimationSet")
                    ReadAnimations(child, child.Name);
                // The animated frame is the first reference child; an Animation without one, or
                // naming no known frame, is dropped.
                var frame = child.Children.FirstOrDefault(c => c.Type == null)?.Name;
                if (child.Type != "Animation" || frame == null || !_frames.TryGetValue(frame, out var node))
                    continue;
                var animation = new Animation { Name = name };
                foreach (var key in child.Objects("AnimationKey"))
                {
                    int type = key.Int(), count = key.Int();
                    for (int i = 0; i < count; i++)
                    {
                        var time = key.Number();
                        // Values are read even for key types not handled below, so the cursor
                        // lands on the next key.
                        var v = key.Numbers(key.Int());
                        // Rotations come as w, x, y, z; the key takes the file's x, z, y negated
                        // for the change of handedness, and w last. Scale and translation only
                        // swap Y and Z.
                        if (type == 0)
                            animation.AddKey(new AnimationKeyRotation(time, -v[1], -v[3], -v[2], v[0]), false);
                        else if (type == 1)
                            animation.AddKey(new AnimationKeyScale(time, v[0], v[2], v[1]), false);
                        else if (type == 2)
                            animation.AddKey(new AnimationKeyTranslation(time, v[0], v[2], v[1]), false);
                        else if (type == 4)
                        {
                            // A matrix key is split: each of the first three rows' length is its
                            // scale, dividing by it leaves the rotation, and row 3 holds the
                            // translation; a zero-length row stays undivided.
                            var m = new Transformation(XConvert.Matrix(v));
                            var scale = Enumerable.Range(0, 3).Select(r => new Vector3D(m[r, 0], m[r, 1], m[r, 2]).Length()).ToArray();
                            for (int r = 0; r < 3; r++)
                                for (int c = 0; c < 3 && scale[r] > 0; c++)
                                    m[r, c] /= scale[r];
                            var q = m.GetRotationAsQuaternion().Data;
                            animation.AddKey(new AnimationKeyRotation(time, q[0], q[1], q[2], q[3]), false);
                            animation.AddKey(new AnimationKeyScale(time, scale[0], scale[1], scale[2]), false);
                            animation.AddKey(new AnimationKeyTranslation(time, m[3, 0], m[3, 1], m[3, 2]), false);
                        }
                    }
                }
                node.Animations.Add(animation);
            }
        }
    }
}

/// <summary>
/// One object of a .x text file: its type and name (a reference {name} has no type), its data
/// values in order and the objects inside it. Number() and the like read the values one by one.
/// </summary>
internal class XData
{
    /// <summary>
    /// Read cursor over Values for Number and every reader built on it; it only moves forward.
    /// </summary>
    private int _next;

    public string Type { get; private set; }
    public string Name { get; private set; } = string.Empty;
    public List<string> Values { get; } = new List<string>();
    public List<XData> Children { get; } = new List<XData>();

    public IEnumerable<XData> Objects(string type) => Children.Where(c => c.Type == type);

    public double Number() => double.Parse(Values[_next++], NumberStyles.Float, CultureInfo.InvariantCulture);

    public int Int() => (int)Number();

    /// <summary>The strings after the count, unquoted.</summary>
    public List<string> Strings() => Values.Skip(1).Select(v => v.Trim('"')).ToList();

    public double[] Numbers(int count) => Enumerable.Range(0, count).Select(_ => Number()).ToArray();

    /// <summary>Reads x, y, z of the file and returns them Z-up.</summary>
    public Vector3D Vector()
    {
        var v = Numbers(3);
        return new Vector3D(v[0], v[2], v[1]);
    }

    /// <summary>A count, then per face its number of indices and the indices.</summary>
    public List<int[]> Faces() => Enumerable.Range(0, Int()).Select(_ => Numbers(Int()).Select(n => (int)n).ToArray()).ToList();

    /// <summary>Parses the text after the header; commas, semicolons, comments and GUIDs only separate.</summary>
    public static XData Parse(string text)
    {
        // Tokens are quoted strings, comments, braces, or runs of other characters up to
        // whitespace, comma, semicolon, brace, quote, # or //. Comments and tokens starting with <
        // (template GUIDs) are dropped.
        var tokens = Regex.Matches(text, @"""[^""]*""|//.*|#.*|[{}]|(?:(?!//)[^\s,;{}""#])+").Cast<Match>()
            .Select(m => m.Value).Where(t => !t.StartsWith("//") && !t.StartsWith("#") && !t.StartsWith("<")).ToList();
        int i = 0;
        return new XData().ParseBody(tokens, ref i);
    }

    /// <summary>
    /// Reads tokens into this object up to and including its closing brace; i is shared with the
    /// caller, which resumes after it. Past the end At gives "}", so a cut-off file closes every
    /// open object.
    /// </summary>
    private XData ParseBody(List<string> t, ref int i)
    {
        string At(int j) => j < t.Count ? t[j] : "}";
        while (At(i) != "}")
        {
            // A brace with no type before it is a reference: "{ Mat1 }" gives a child with no type
            // named Mat1, and everything up to the closing brace is consumed.
            if (t[i] == "{")
            {
                var reference = new XData { Name = At(i + 1) == "}" ? string.Empty : t[i + 1] };
                while (At(i++) != "}")
                {
                }
                Children.Add(reference);
            }
            else if ((char.IsLetter(t[i][0]) || t[i][0] == '_') && (At(i + 1) == "{" || At(i + 1) != "}" && At(i + 2) == "{"))
            {
                // A word starting with a letter or underscore, followed by "{" or by one token and
                // then "{", opens an object: "Frame Wheel {" gives type Frame, name Wheel.
                var child = new XData { Type = t[i++] };
                if (t[i] != "{")
                    child.Name = t[i++];
                i++;
                Children.Add(child.ParseBody(t, ref i));
            }
            else
                Values.Add(t[i++]);
        }
        i++;
        return this;
    }
}

/// <summary>Between the file's Y-up axes and the model's Z-up axes; each way is the same swap.</summary>
internal static class XConvert
{
    /// <summary>
    /// Swaps indices 1 and 2: the result at row r, column c is the input at row Axis[r], column
    /// Axis[c], so index 6 (row 1, column 2) comes from index 9 (row 2, column 1).
    /// </summary>
    private static readonly int[] Axis = { 0, 2, 1, 3 };

    /// <summary>P·M·P with P swapping Y and Z, for a 4x4 matrix in row order.</summary>
    public static double[] Matrix(double[] m) => Enumerable.Range(0, 16).Select(i => m[Axis[i / 4] * 4 + Axis[i % 4]]).ToArray();
}
