/*
 * Turns an object into .x text in memory and writes it in one go. XWriter's constructor emits the
 * needed templates, the seasons, one Material per distinct part material, the node tree and then
 * the animation sets; meshes reference materials, and animations frames, by the names recorded
 * when those were written, so this order must hold. Points and matrices go back to Y-up and
 * triangle winding is reversed, mirroring AllObjectReader.
 */
using EvviRex.Geometry;
using EvviRex.Interfaces.Interfaces;
using EvviRex.Object.DataModel;
using EvviRex.Object.Reader;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace EvviRex.Object.Writer;

/// <summary>
/// Writes an object as a DirectX .x text file that AllObjectReader reads back the same: nodes as
/// frames, each part as a mesh (a part with a transformation, animations or children in a frame of
/// its own), parts of another LOD than the default in a frame named LOD_n, and the animations as
/// animation sets named after them; an attach point as a frame holding an AttachedObject of its kind
/// and property values. A material's properties that the Material template lacks follow in a
/// MaterialProperties object inside it, the model's seasons (unless the defaults) in a SeasonSettings
/// object. With DrawcallBatching, the parts that share a material, LOD and place are
/// written as one mesh.
/// </summary>
public class AllObjectWriter : IAllObjectWriter, IReaderWriterInfo
{
    private readonly AllObjectReader _info = new AllObjectReader();

    public string GetFilterString() => _info.GetFilterString();

    public int GetIndexOf(string description) => _info.GetIndexOf(description);

    public List<string> GetDescriptions() => _info.GetDescriptions();

    public List<ShortFormat> GetShortFormats() => _info.GetShortFormats();

    public List<string> GetExtensions() => _info.GetExtensions();

    public void Write(ObjectModel objectModel, string filename, ShortFormat format, bool showDialogs)
    {
        File.WriteAllText(filename, new XWriter(objectModel, new ObjectWriterSettingsWrapper().DrawcallBatching).ToString());
    }

    private class XWriter
    {
        /// <summary>
        /// The 16-character header the reader checks; the newline is skipped as whitespace.
        /// </summary>
        private readonly StringBuilder _text = new StringBuilder("xof 0303txt 0032\n");
        /// <summary>
        /// Shared by materials and frames, so their names never collide.
        /// </summary>
        private readonly HashSet<string> _usedNames = new HashSet<string>();
        private readonly Dictionary<SceneGraphNode, string> _frames = new Dictionary<SceneGraphNode, string>();
        private readonly Dictionary<Material, string> _materials = new Dictionary<Material, string>();
        /// <summary>
        /// Per batched part: the whole batch for its first part, null for the others, which the
        /// first one writes.
        /// </summary>
        private readonly Dictionary<ModelPart, List<ModelPart>> _batches = new Dictionary<ModelPart, List<ModelPart>>();
        private readonly Material _default = new Material { Name = "Default" };

        /// <summary>The material properties that the .x Material template holds.</summary>
        private static readonly string[] XMaterial = { nameof(Material.Name), nameof(Material.DiffuseColor), nameof(Material.SpecularPower),
            nameof(Material.SpecularColor), nameof(Material.EmissiveColor), nameof(Material.DiffuseTexture) };

        public XWriter(ObjectModel model, bool batching)
        {
            var parts = model.PartList;
            // Each distinct material, null taken as _default, with "Name=value" strings for the
            // properties DetailedCompare finds changed from a new Material, less those the
            // Material template holds.
            var materials = parts.Select(p => p.Material ?? _default).Distinct().ToDictionary(m => m,
                m => m.DetailedCompare(new Material()).Select(v => v.Prop).Except(XMaterial).Select(n => n + "=" + PropertyValues.Get(m, n)).ToList());
            var seasons = Days(model.SeasonSettings);
            const string strings = "DWORD nValues; array STRING values[nValues]; }";
            // Templates are written only when their objects follow; the reader's tokenizer drops
            // the GUIDs.
            if (model.AttachedObjectList.Count > 0)
                Line("template AttachedObject { <6E1F2A43-9C5B-4D7E-8A0F-B3C4D5E6F708> " + strings);
            if (materials.Values.Any(v => v.Count > 0))
                Line("template MaterialProperties { <2B7C41D9-5E8A-4F36-9D1B-C7A0E4F5B613> " + strings);
            // Only when differing from a new SeasonSettings, as three numbers per season in the
            // order the reader reads them.
            if (!seasons.SequenceEqual(Days(new SeasonSettings())))
                Line("template SeasonSettings { <8D3E5F71-0A2B-4C6D-9E8F-1A2B3C4D5E6F> array DWORD days[15]; }", $"SeasonSettings {{ {string.Join(";", seasons)}; }}");
            // Only plain parts batch, grouped by material, LOD, world transform compared as text,
            // and nearest animated ancestor, so merged parts share placement and motion.
            if (batching)
                foreach (var batch in parts.Where(IsPlain).GroupBy(p => (p.Material, p.LOD, string.Join(" ", p.Parent.GetWorldTransformation().Matrix), AnimatedNode(p.Parent))))
                    foreach (var part in batch)
                        _batches[part] = part == batch.First() ? batch.ToList() : null;
            foreach (var (material, properties) in materials.Select(x => (x.Key, x.Value)))
            {
                var c = material.DiffuseColor;
                Line($"Material {_materials[material] = UniqueName(material.Name, "Material")} {{", $"{F(c.R)};{F(c.G)};{F(c.B)};{F(c.A)};;", $"{F(material.SpecularPower)};");
                // Without alpha; the reader sets it to 1.
                foreach (var color in new[] { material.SpecularColor, material.EmissiveColor })
                    Line($"{F(color.R)};{F(color.G)};{F(color.B)};;");
                if (!string.IsNullOrEmpty(material.DiffuseTexture))
                    Line($"TextureFilename {{ \"{material.DiffuseTexture}\"; }}");
                if (properties.Count > 0)
                    Strings("MaterialProperties", properties);
                Line("}");
            }
            var root = model.RootNode;
            // An unnamed, unplaced, unanimated root needs no frame: its children go to the top
            // level, which the reader adds to the root node.
            if (root.Name.Length == 0 && root.Transformation.IsIdentity() && root.Animations.Count == 0)
                WriteChildren(root);
            else
                WriteNode(root);
            // One AnimationSet per animation name. The _frames lookup holds because a node with
            // animations is never plain, so WriteNode gave it a frame with a non-empty name.
            foreach (var set in model.NodeList.SelectMany(n => n.Animations.Select(a => (Node: n, Animation: a))).GroupBy(x => x.Animation.Name))
            {
                Line($"AnimationSet {Id(set.Key)} {{");
                foreach (var (node, animation) in set)
                {
                    Line("Animation {", $"{{{_frames[node]}}}");
                    // Written w, then -x, -z, -y; the reader's (-v1, -v3, -v2, v0) turns [Q3, -Q0,
                    // -Q2, -Q1] back into Q0, Q1, Q2, Q3.
                    WriteKeys(0, animation.Keys.OfType<AnimationKeyRotation>().Select(k => (k.Time, new[] { k.Q3, -k.Q0, -k.Q2, -k.Q1 })));
                    WriteKeys(1, animation.Keys.OfType<AnimationKeyScale>().Select(k => (k.Time, new[] { k.X, k.Z, k.Y })));
                    WriteKeys(2, animation.Keys.OfType<AnimationKeyTranslation>().Select(k => (k.Time, new[] { k.X, k.Z, k.Y })));
                    Line("}");
                }
                Line("}");
            }
        }

        public override string ToString() => _text.ToString();

        /// <summary>Per season whether it is active (0 or 1), its start and its end day.</summary>
        private static int[] Days(SeasonSettings s) => Enum.GetValues(typeof(Season)).Cast<Season>()
            .SelectMany(x => new[] { s.IsActive(x) ? 1 : 0, s.StartDay(x), s.EndDay(x) }).ToArray();

        private static bool IsPlain(SceneGraphNode node) => node.Transformation.IsIdentity() && node.Animations.Count == 0 && node.Children.Count == 0;

        /// <summary>
        /// The node itself or its nearest ancestor with animations; null when none has any.
        /// </summary>
        private static SceneGraphNode AnimatedNode(SceneGraphNode node) => node == null || node.Animations.Count > 0 ? node : AnimatedNode(node.Parent);

        /// <summary>
        /// Round-trip format in invariant culture, so the reader parses back the same double.
        /// </summary>
        private static string F(double value) => value.ToString("R", CultureInfo.InvariantCulture);

        /// <summary>
        /// Non-word characters become underscores so the name stays one token for the reader: "Wall
        /// 1;" becomes "Wall_1_".
        /// </summary>
        private static string Id(string name) => Regex.Replace(name, @"[^\w]", "_");

        /// <summary>
        /// Tries the id, then id_1, id_2 and so on, so two materials named Stone become Stone and
        /// Stone_1; an empty id takes the fallback.
        /// </summary>
        private string UniqueName(string name, string fallback)
        {
            var id = Id(name).Length > 0 ? Id(name) : fallback;
            var unique = id;
            for (int i = 1; !_usedNames.Add(unique); i++)
                unique = id + "_" + i;
            return unique;
        }

        /// <summary>A data object of a count and that many strings.</summary>
        private void Strings(string type, List<string> values) =>
            Line(type + " {", $"{values.Count};", string.Join(";\n", values.Select(v => $"\"{v.Replace('"', '\'')}\"")) + ";", "}");

        private void Line(params string[] lines)
        {
            foreach (var line in lines)
                _text.Append(line).Append('\n');
        }

        /// <summary>Writes the children in order; each run of content of one LOD other than the default goes into a frame LOD_n.</summary>
        private void WriteChildren(SceneGraphNode node)
        {
            // Level of the open LOD_n frame; the default means none is open.
            int lod = SceneGraphNodeContent.DefaultLOD;
            foreach (var child in node.Children)
            {
                // Children that are not content count as the default level and close any open LOD
                // frame.
                int childLod = (child as SceneGraphNodeContent)?.LOD ?? SceneGraphNodeContent.DefaultLOD;
                // On a change the open frame closes, and one opens unless the new level is the
                // default: levels [default, 1, 1, 2] give one child, LOD_1 with two, then LOD_2
                // with one. The reader folds these identity frames back in.
                if (childLod != lod)
                {
                    if (lod != SceneGraphNodeContent.DefaultLOD)
                        Line("}");
                    if (childLod != SceneGraphNodeContent.DefaultLOD)
                        Line($"Frame LOD_{childLod} {{");
                    lod = childLod;
                }
                WriteNode(child);
            }
            if (lod != SceneGraphNodeContent.DefaultLOD)
                Line("}");
        }

        private void WriteNode(SceneGraphNode node)
        {
            var part = node as ModelPart;
            if (part != null && IsPlain(part))
            {
                // No entry means not batched, so the part goes alone; a null entry means its
                // batch's first part writes it.
                if (!_batches.TryGetValue(part, out var batch))
                    batch = new List<ModelPart> { part };
                if (batch != null)
                    WriteMesh(batch);
                return;
            }
            // Unnamed unless the node has a name or animations, which need the name as their
            // reference.
            var name = node.Name.Length > 0 || node.Animations.Count > 0 ? UniqueName(node.Name, "Frame") : string.Empty;
            _frames[node] = name;
            var m = XConvert.Matrix(node.Transformation.Matrix);
            Line($"Frame {name} {{", $"FrameTransformMatrix {{ {string.Join(",", m.Select(F))};; }}");
            if (node is AttachedObject attached)
                Strings("AttachedObject", attached.GetValues());
            // A part with a transform, animations or children writes its mesh inside its frame,
            // before the children.
            if (part != null)
                WriteMesh(new List<ModelPart> { part });
            WriteChildren(node);
            Line("}");
        }

        /// <summary>One mesh of the parts' vertices with their material, each triangle turned to the file's winding.</summary>
        private void WriteMesh(List<ModelPart> parts)
        {
            // Vertices are concatenated and each part's indices shifted by the vertices before it:
            // after a first part of 4 vertices, the second part's index 0 becomes 4.
            var positions = parts.SelectMany(p => p.Positions).ToList();
            var triangles = new List<int>();
            int offset = 0;
            foreach (var part in parts)
            {
                triangles.AddRange(part.Triangles.Select(i => i + offset));
                offset += part.Positions.Count;
            }
            // Corners written 0, 2, 1; the reader's fan reverses them again, so triangle (a, b, c)
            // reads back as (a, b, c).
            var faces = string.Join(",\n", Enumerable.Range(0, triangles.Count / 3).Select(t => $"3;{triangles[3 * t]},{triangles[3 * t + 2]},{triangles[3 * t + 1]};")) + ";";
            Line($"Mesh {Id(parts[0].Name)} {{", $"{positions.Count};", Vectors(positions), $"{triangles.Count / 3};", faces);
            // Normals and coordinates only when every part has one per vertex; normals reuse the
            // position faces since they are indexed alike.
            if (parts.All(p => p.Normals.Count == p.Positions.Count))
                Line("MeshNormals {", $"{positions.Count};", Vectors(parts.SelectMany(p => p.Normals)), $"{triangles.Count / 3};", faces, "}");
            if (parts.All(p => p.TextureCoordinates.Count == p.Positions.Count))
                Line("MeshTextureCoords {", $"{positions.Count};",
                    string.Join(",\n", parts.SelectMany(p => p.TextureCoordinates).Select(t => $"{F(t.X)};{F(t.Y)};")) + ";", "}");
            // One material, every face index 0 referencing it by its written name; a batch shares
            // one material, so the first part's serves all.
            Line("MeshMaterialList {", "1;", $"{triangles.Count / 3};", string.Join(",", Enumerable.Repeat("0", triangles.Count / 3)) + ";",
                $"{{{_materials[parts[0].Material ?? _default]}}}", "}", "}");
        }

        private static string Vectors(IEnumerable<Vector3D> vectors) => string.Join(",\n", vectors.Select(v => $"{F(v.X)};{F(v.Z)};{F(v.Y)};")) + ";";

        /// <summary>
        /// Key type 0 is rotation, 1 scale, 2 translation; a type without keys is left out. Each
        /// key gives time, value count and values.
        /// </summary>
        private void WriteKeys(int type, IEnumerable<(double Time, double[] Values)> keys)
        {
            var list = keys.ToList();
            if (list.Count > 0)
                Line("AnimationKey {", $"{type};", $"{list.Count};",
                    string.Join(",\n", list.Select(k => $"{F(k.Time)};{k.Values.Length};{string.Join(",", k.Values.Select(F))};;")) + ";", "}");
        }
    }
}
