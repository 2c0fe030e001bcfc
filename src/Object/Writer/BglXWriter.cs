using EvviRex.Interfaces.Events;
using EvviRex.Interfaces.Interfaces;
using EvviRex.ModelConverterX;
using EvviRex.Object.DataModel;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;

namespace EvviRex.Object.Writer;

/// <summary>
/// Writes a scenery as a BGL file through the simulator SDK compilers in the tools folder beside the program.
/// Sub-writer 0 (FS2004) writes the objects and their placements as BGLC assembly and compiles it with bglc_9;
/// sub-writers 1 to 4 (FSX and Prepar3D v1, Prepar3D v2/v3, v4, v4.4) write each object as DirectX .x, turn it
/// into an MDL with XtoMDL and compile a placement XML naming those models with BglComp. The sources are written
/// in a temporary folder; the compiled BGL is put at the file name given.
/// </summary>
public class BglXWriter
{
    /// <param name="textureCache">the program's texture cache; the textures are left as they are</param>
    public BglXWriter(ITextureCache textureCache)
    {
    }

    /// <summary>The sub-writers' descriptions, by sub-writer index.</summary>
    public List<string> Descriptions { get; } = new List<string>
    {
        "FS2004 BGL", "FSX and Prepar3D v1 BGL", "Prepar3D v2 and v3 BGL", "Prepar3D v4 BGL", "Prepar3D v4.4 and later BGL"
    };

    /// <summary>The folder of the compilers, the one CheckInstallation checks.</summary>
    public static string ToolFolder => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tools");

    /// <summary>
    /// Sub-writer 0 needs only bglc_9; every other index needs both XtoMDL and BglComp, checked in
    /// that order.
    /// </summary>
    private static string[] Compilers(int subWriter) => subWriter == 0 ? new[] { "bglc_9.exe" } : new[] { "XtoMDL.exe", "BglComp.exe" };

    /// <summary>Whether the compilers the sub-writer needs are in the tools folder; tells which one is missing (in a message box when showMessage).</summary>
    public bool CheckSettingsCorrectForUsage(bool showMessage, int subWriter)
    {
        // Only the first missing compiler is named, so with both absent the message mentions
        // XtoMDL alone.
        var missing = Compilers(subWriter).FirstOrDefault(c => !File.Exists(Path.Combine(ToolFolder, c)));
        if (missing == null)
            return true;
        // subWriter must be 0 to 4 here; Descriptions has no other index.
        var message = $"{missing} is missing from {ToolFolder}; it is needed to write {Descriptions[subWriter]} files.";
        EventDistributor.Instance.LogMessage("BglXWriter", message);
        if (showMessage)
            MessageBox.Show(message, "ModelConverterX", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
    }

    public void Write(string filename, Scenery scenery, int subWriter)
    {
        if (!CheckSettingsCorrectForUsage(false, subWriter))
            return;
        // A randomly named folder under the temp path keeps writes apart; the finally block
        // removes it, sources and BGL included, even when a step throws.
        var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        try
        {
            var names = new Dictionary<ObjectModel, string>();
            foreach (var model in scenery.ObjectModelList)
            {
                var name = model.GetCleanedObjectName();
                // The names become file names and MODEL_ labels, so a repeat gets "_" and the
                // count so far: two objects cleaned to "hangar" become "hangar" and "hangar_1".
                names[model] = names.ContainsValue(name) ? name + "_" + names.Count : name;
            }
            // The compilers write the BGL beside their source with the same base name, which is
            // why the .bgl path is derived from this one.
            string source = Path.Combine(folder, Path.GetFileNameWithoutExtension(filename));
            if (subWriter == 0)
            {
                File.WriteAllText(source += ".asm", Fs2004Source(scenery, names));
                Bglc9.CompileASM(source);
            }
            else
            {
                foreach (var model in scenery.ObjectModelList)
                {
                    var x = Path.Combine(folder, names[model] + ".x");
                    // The .x takes the object's name so that its MDL matches the sourceFile the
                    // placement XML gives for it.
                    new AllObjectWriter().Write(model, x, ShortFormat.X, false);
                    Run("XtoMDL.exe", $"/XANIM \"{x}\"", folder);
                }
                File.WriteAllText(source += ".xml", PlacementXml(scenery, names, subWriter));
                Run("BglComp.exe", $"\"{source}\"", folder);
            }
            var bgl = Path.ChangeExtension(source, ".bgl");
            // Exit codes are not checked; the BGL on disk is the only sign of success. On this
            // return the file at filename is left as it was.
            if (!File.Exists(bgl))
            {
                EventDistributor.Instance.LogMessage("BglXWriter", $"The compiler wrote no BGL for {filename}");
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filename)));
            File.Copy(bgl, filename, true);
            EventDistributor.Instance.LogMessage("BglXWriter", $"Wrote {filename}");
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    /// <summary>
    /// Blocks until the compiler exits, with no timeout; the exit code is ignored.
    /// </summary>
    private static void Run(string tool, string arguments, string folder)
    {
        var info = new ProcessStartInfo(Path.Combine(ToolFolder, tool), arguments) { WorkingDirectory = folder, UseShellExecute = false, CreateNoWindow = true };
        using (var process = Process.Start(info))
            process.WaitForExit();
    }

    /// <summary>
    /// Invariant culture keeps '.' as the decimal separator in any locale; at most 8 decimals, no
    /// trailing zeros: 52.5 gives "52.5", 1.0 gives "1", 0.123456789 gives "0.12345679".
    /// </summary>
    private static string F(double value) => value.ToString("0.########", CultureInfo.InvariantCulture);

    /// <summary>
    /// Placements whose Guid matches no object are left out; placement order is kept.
    /// </summary>
    private static IEnumerable<(ObjectModel Model, ObjectPlacement Placement)> Placements(Scenery scenery) =>
        scenery.PlacementList.Select(p => (scenery.ObjectModelList.FirstOrDefault(m => m.Guid == p.Guid), p)).Where(x => x.Item1 != null);

    /// <summary>BglComp's XML: a ModelData per object and a SceneryObject per placement.</summary>
    private string PlacementXml(Scenery scenery, Dictionary<ObjectModel, string> names, int subWriter)
    {
        XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
        // Pitch and bank are always 0. imageComplexity puts "_" between a small letter and a
        // capital and upper-cases the enum name: "VerySparse" becomes "VERY_SPARSE".
        var data = new XElement("FSData", new XAttribute("version", "9.0"), new XAttribute(XNamespace.Xmlns + "xsi", xsi),
            new XAttribute(xsi + "noNamespaceSchemaLocation", "bglcomp.xsd"),
            new XComment($" {Descriptions[subWriter]}, written by ModelConverterX "),
            scenery.ObjectModelList.Select(m => new XElement("ModelData", new XAttribute("sourceFile", names[m] + ".mdl"))),
            Placements(scenery).Select(x => new XElement("SceneryObject",
                new XAttribute("lat", F(x.Placement.Latitude)), new XAttribute("lon", F(x.Placement.Longitude)),
                new XAttribute("alt", F(x.Placement.Altitude)), new XAttribute("altitudeIsAgl", x.Placement.AltIsAgl ? "TRUE" : "FALSE"),
                new XAttribute("pitch", "0"), new XAttribute("bank", "0"), new XAttribute("heading", F(x.Placement.Heading)),
                new XAttribute("imageComplexity", Regex.Replace(x.Placement.ImageComplexity.ToString(), "(?<=[a-z])(?=[A-Z])", "_").ToUpperInvariant()),
                new XAttribute("noCrash", x.Placement.NoCrash ? "TRUE" : "FALSE"),
                new XAttribute("noAutogenSuppression", x.Placement.NoAutogenSuppresion ? "TRUE" : "FALSE"),
                new XElement("LibraryObject", new XAttribute("name", x.Model.Guid.ToString("B").ToUpperInvariant()), new XAttribute("scale", F(x.Placement.Scale))))));
        // XElement.ToString leaves out the XML declaration, so it is added here.
        return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" + data;
    }

    /// <summary>
    /// BGLC assembly: per object its materials, textures, vertices (in object space, Y up) and triangles of its most
    /// detailed LOD, then a SCENERY_OBJECT line per placement. FS2004 objects are not animated.
    /// </summary>
    private static string Fs2004Source(Scenery scenery, Dictionary<ObjectModel, string> names)
    {
        var asm = new StringBuilder("; FS2004 BGL, written by ModelConverterX; compile with bglc_9 -mdl\n");
        foreach (var model in scenery.ObjectModelList)
        {
            var lod = model.GetHighestLod();
            var parts = model.PartList.Where(p => p.LOD == lod).ToList();
            var none = new Material();
            // Parts without a material share one default Material. A material's place in this list
            // is its index in SET_MATERIAL.
            var materials = parts.Select(p => p.Material ?? none).Distinct().ToList();
            // Materials without a texture name get texture index -1 at SET_MATERIAL.
            var textures = materials.Select(m => m.DiffuseTexture).Where(t => t.Length > 0).Distinct().ToList();
            asm.Append($"\nMODEL_{names[model]} label BGLCODE ; {model.Guid.ToString("B").ToUpperInvariant()}\n    MATERIAL_LIST_BEGIN\n");
            // Eleven values: diffuse R, G, B, A, specular R, G, B, emissive R, G, B, specular
            // power.
            foreach (var m in materials)
                asm.Append("    MATERIAL_DEF ").Append(string.Join(", ", new[] { m.DiffuseColor.R, m.DiffuseColor.G, m.DiffuseColor.B, m.DiffuseColor.A,
                    m.SpecularColor.R, m.SpecularColor.G, m.SpecularColor.B, m.EmissiveColor.R, m.EmissiveColor.G, m.EmissiveColor.B, m.SpecularPower }.Select(F))).Append('\n');
            asm.Append("    MATERIAL_LIST_END\n    TEXTURE_LIST_BEGIN\n");
            foreach (var t in textures)
                asm.Append($"    TEXTURE_DEF \"{Path.GetFileName(t.Replace('\\', '/'))}\"\n");
            asm.Append("    TEXTURE_LIST_END\n    VERTEX_LIST_BEGIN\n");
            foreach (var part in parts)
            {
                var world = part.GetWorldTransformation();
                for (int i = 0; i < part.Positions.Count; i++)
                {
                    var p = world.TransformPoint(part.Positions[i]);
                    // A missing normal becomes (0, 0, 1) and missing texture coordinates (0, 0).
                    // The normal is normalized again, as scaling changes its length.
                    var n = i < part.Normals.Count ? world.TransformNormal(part.Normals[i]).Normalize() : new Geometry.Vector3D(0, 0, 1);
                    var uv = i < part.TextureCoordinates.Count ? part.TextureCoordinates[i] : new Geometry.Vector2D(0, 0);
                    asm.Append("    VERTEX_DEF ").Append(string.Join(", ", new[] { p.X, p.Z, p.Y, n.X, n.Z, n.Y, uv.X, uv.Y }.Select(F))).Append('\n');
                }
            }
            asm.Append("    VERTEX_LIST_END\n");
            // All parts share one vertex list; DRAW_TRI_BEGIN gives a part's first vertex and
            // count. Parts of 24 and 8 vertices start at 0 and 24.
            int offset = 0;
            foreach (var part in parts)
            {
                var material = part.Material ?? none;
                asm.Append($"    SET_MATERIAL {materials.IndexOf(material)}, {textures.IndexOf(material.DiffuseTexture)}\n    DRAW_TRI_BEGIN {offset}, {part.Positions.Count}\n");
                // Y and Z are swapped above, which mirrors the model, so the second and third
                // indices are exchanged to keep the winding. Indices past a multiple of 3 are
                // ignored.
                for (int t = 0; t + 2 < part.Triangles.Count; t += 3)
                    asm.Append($"    DRAW_TRI {part.Triangles[t]}, {part.Triangles[t + 2]}, {part.Triangles[t + 1]}\n");
                asm.Append("    DRAW_TRI_END\n");
                offset += part.Positions.Count;
            }
            asm.Append("    BGL_END\n");
        }
        asm.Append("\n; lat, lon, alt (m), alt is AGL, heading, scale, image complexity, no crash, no autogen suppression, model\n");
        foreach (var (model, p) in Placements(scenery))
            asm.Append($"    SCENERY_OBJECT {F(p.Latitude)}, {F(p.Longitude)}, {F(p.Altitude)}, {(p.AltIsAgl ? 1 : 0)}, {F(p.Heading)}, {F(p.Scale)}, " +
                $"{(int)p.ImageComplexity}, {(p.NoCrash ? 1 : 0)}, {(p.NoAutogenSuppresion ? 1 : 0)}, MODEL_{names[model]}\n");
        return asm.ToString();
    }
}
