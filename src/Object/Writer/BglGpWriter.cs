using EvviRex.Interfaces.Events;
using EvviRex.ModelConverterX;
using EvviRex.Object.DataModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace EvviRex.Object.Writer;

/// <summary>
/// Writes ground polygons for FS2004 and FSX as BGLC assembly and compiles it with bglc_9 (Bglc9.CompileASM). Each
/// object is a list of layers, one per material, with its layer number, visibility range, day, night and season
/// textures, vertices (east and north metres from the reference point) and triangles; a GROUND_POLYGON_OBJECT line
/// per placement puts an object in the world.
/// </summary>
public class BglGpWriter
{
    /// <summary>
    /// Indexed by (int)season, so the order follows the Season enum.
    /// </summary>
    private static readonly string[] SeasonSuffixes = { "_sp", "_su", "_fa", "_wi", "_hw" };

    /// <summary>Writes the ground polygons of scenery to filename; subWriterIndex is 0, the only one.</summary>
    public void Write(string filename, Scenery scenery, int subWriterIndex)
    {
        // A fresh random folder keeps compiler output apart from other runs. The finally block
        // removes it even if compiling throws.
        var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        try
        {
            // The source is named after the target, so the compiled .bgl lies next to it under the
            // target's name.
            var source = Path.Combine(folder, Path.GetFileNameWithoutExtension(filename) + ".asm");
            File.WriteAllText(source, Source(scenery));
            Bglc9.CompileASM(source);
            var bgl = Path.ChangeExtension(source, ".bgl");
            // If bglc_9 produced no output, this is only logged and the target file is left
            // untouched.
            if (!File.Exists(bgl))
            {
                EventDistributor.Instance.LogMessage("BglGpWriter", $"bglc_9 wrote no BGL for {filename}");
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filename)));
            // An existing target file is overwritten.
            File.Copy(bgl, filename, true);
            EventDistributor.Instance.LogMessage("BglGpWriter", $"Wrote {filename}");
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }

    /// <summary>
    /// At most eight decimals and never an exponent. For example, 1.5 gives "1.5" and 0.000000001
    /// gives "0".
    /// </summary>
    private static string F(double value) => value.ToString("0.########", CultureInfo.InvariantCulture);

    /// <summary>
    /// Backslashes become '/', so a Windows path yields its file name too. For example,
    /// "C:\tex\grass.bmp" gives "grass.bmp".
    /// </summary>
    private static string Texture(string texture) => "\"" + Path.GetFileName(texture.Replace('\\', '/')) + "\"";

    /// <summary>The texture name with the season's suffix before the extension, e.g. grass_sp.bmp for spring.</summary>
    private static string SeasonTexture(string texture, Season season) =>
        Path.ChangeExtension(texture, null) + SeasonSuffixes[(int)season] + Path.GetExtension(texture);

    private static string Source(Scenery scenery)
    {
        var versions = scenery.PlacementList.Select(p => p.FSVersion).Distinct().ToList();
        var asm = new StringBuilder($"; Ground polygons for {string.Join(", ", versions)}, written by ModelConverterX; compile with bglc_9 -mdl\n");
        var names = new Dictionary<ObjectModel, string>();
        foreach (var model in scenery.ObjectModelList)
        {
            var name = new string(model.Name.Select(c => char.IsLetterOrDigit(c) ? c : '_').ToArray());
            // A repeated name gets the current count as a suffix, e.g. "GP_Pad_2".
            names[model] = "GP_" + name + (names.ContainsValue("GP_" + name) ? "_" + names.Count : string.Empty);
            asm.Append($"\n{names[model]} label BGLCODE ; {model.Guid.ToString("B").ToUpperInvariant()}\n");
            // Parts without triangles get no layer.
            foreach (var part in model.PartList.Where(p => p.TriangleCount > 0))
            {
                var m = part.Material ?? new Material();
                asm.Append($"    ; layer, visibility range (m, 0 = always), material\n    LAYER_BEGIN {F(m.ZBias)}, {m.VisibilityRange}, \"{m.Name}\"\n");
                if (m.DiffuseTexture.Length > 0)
                {
                    asm.Append($"    TEXTURE DAY, {Texture(m.DiffuseTexture)}\n");
                    if (m.EmissiveTexture.Length > 0)
                        asm.Append($"    TEXTURE NIGHT, {Texture(m.EmissiveTexture)}\n");
                    // Season textures are written only with a day texture, and only for active
                    // seasons.
                    if (m.HasSeasonalTextures)
                        foreach (Season season in Enum.GetValues(typeof(Season)))
                            if (model.SeasonSettings.IsActive(season))
                                asm.Append($"    TEXTURE {season.ToString().ToUpperInvariant()}, {model.SeasonSettings.StartDay(season)}, " +
                                    $"{model.SeasonSettings.EndDay(season)}, {Texture(SeasonTexture(m.DiffuseTexture, season))}\n");
                }
                var world = part.GetWorldTransformation();
                for (int i = 0; i < part.Positions.Count; i++)
                {
                    // The world X and Y become east and north metres, and Z is not written.
                    var p = world.TransformPoint(part.Positions[i]);
                    // A vertex without texture coordinates gets 0,0.
                    var uv = i < part.TextureCoordinates.Count ? part.TextureCoordinates[i] : new Geometry.Vector2D(0, 0);
                    asm.Append($"    VERTEX {F(p.X)}, {F(p.Y)}, {F(uv.X)}, {F(uv.Y)}\n");
                }
                // A trailing incomplete triangle is skipped.
                for (int t = 0; t + 2 < part.Triangles.Count; t += 3)
                    asm.Append($"    TRI {part.Triangles[t]}, {part.Triangles[t + 1]}, {part.Triangles[t + 2]}\n");
                asm.Append("    LAYER_END\n");
            }
            asm.Append("    BGL_END\n");
        }
        asm.Append("\n; lat, lon, alt (m), heading, scale, no autogen suppression, ground polygons\n");
        foreach (var p in scenery.PlacementList)
        {
            // The first model with the placement's Guid is used. A placement matching no model is
            // left out.
            var model = scenery.ObjectModelList.FirstOrDefault(m => m.Guid == p.Guid);
            if (model != null)
                asm.Append($"    GROUND_POLYGON_OBJECT {F(p.Latitude)}, {F(p.Longitude)}, {F(p.Altitude)}, {F(p.Heading)}, {F(p.Scale)}, " +
                    $"{(p.NoAutogenSuppresion ? 1 : 0)}, {names[model]}\n");
        }
        return asm.ToString();
    }
}
