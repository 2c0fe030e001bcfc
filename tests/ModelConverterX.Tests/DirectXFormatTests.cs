/*
 * Reads a DirectX .x sample through the program's reader, checks how its frames, meshes, materials
 * and animation keys arrive in the Z-up model, then writes models back as .x and reads them again
 * to compare. WriteTemp puts text into a randomly named .x file in _folder, Read opens a file and
 * takes the scenery's active model, and WriteAndRead chains the writer and that reader. Describe
 * flattens every node into one text with its numbers cut to four decimals, so a round trip passes
 * when that text is unchanged.
 */
using EvviRex.Geometry;
using EvviRex.Interfaces.Interfaces;
using EvviRex.Object.DataModel;
using EvviRex.Object.Reader;
using EvviRex.Object.Writer;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace EvviRex.ModelConverterX.Tests;

public class DirectXFormatTests : TempFolder
{
    // Y-up and left-handed: the floor quad faces +Y, the frame Body is moved by (1, 2, 3).
    private const string Sample = @"xof 0303txt 0032
template Vector { <3D82AB5E-62DA-11cf-AB39-0020AF71E433> FLOAT x; FLOAT y; FLOAT z; }
# a comment
Material Red { 1.0;0.0;0.0;1.0;; 10.0; 0.5;0.5;0.5;; 0.0;0.0;0.0;; TextureFilename { ""red.bmp""; } }
Frame Body {
  FrameTransformMatrix { 1,0,0,0, 0,1,0,0, 0,0,1,0, 1,2,3,1;; }
  Mesh Floor {
    4; 0;0;0;, 1;0;0;, 1;0;1;, 0;0;1;;
    1; 4;0,3,2,1;;   // one quad
    MeshTextureCoords { 4; 0;0;, 1;0;, 1;1;, 0;1;; }
    MeshMaterialList { 1; 1; 0;; {Red} }
  }
  Frame Wheel {
    FrameTransformMatrix { 1,0,0,0, 0,1,0,0, 0,0,1,0, 0,0,0,1;; }
    Mesh Wheel {
      3; 0;0;0;, 0;0;1;, 1;0;1;;
      1; 3;0,1,2;;
      MeshNormals { 1; 0;1;0;; 1; 3;0,0,0;; }
      MeshMaterialList { 1; 1; 0;;
        Material Blue { 0;0;1;1;; 5; 0;0;0;; 0;0;0;; TextureFilename { ""blue.dds""; } } }
    }
  }
}
AnimationSet Spin {
  Animation { {Wheel}
    AnimationKey { 0; 2; 0;4;1,0,0,0;;, 10;4;0.7071,0,0.7071,0;;; }
    AnimationKey { 2; 1; 5;3;1,2,3;;; }
  }
}
";

    /// <summary>
    /// A random name keeps each call's file apart from the others in _folder.
    /// </summary>
    private string WriteTemp(string text)
    {
        var file = Path.Combine(_folder, Path.GetRandomFileName() + ".x");
        File.WriteAllText(file, text);
        return file;
    }

    private static ObjectModel Read(string file) => ((Scenery)new AllObjectReader().ReadObject(file)).ActiveObjectModel;

    private ObjectModel WriteAndRead(ObjectModel model)
    {
        // The empty file only reserves a fresh .x path; the writer then replaces its contents.
        var file = WriteTemp(string.Empty);
        new AllObjectWriter().Write(model, file, ShortFormat.X, false);
        return Read(file);
    }

    /// <summary>
    /// Uses at most four decimals and the invariant culture, so 0.70710001 and 0.7071 both print as
    /// "0.7071" and small drift from the text round trip is not a difference.
    /// </summary>
    private static string F(double v) => v.ToString("0.####", CultureInfo.InvariantCulture);

    /// <summary>Everything the format keeps, node by node.</summary>
    private static string Describe(ObjectModel model) => string.Join("\n", model.NodeList.Select(n =>
        $"{n.GetType().Name} {n.Name} [{string.Join(",", n.Transformation.Matrix.Select(F))}] " +
        string.Join(" ", n.Animations.Select(a => a.Name + ":" + string.Join(",", a.Keys.Select(k => k.GetType().Name + k.Time)))) +
        (n is ModelPart p ? $" LOD{p.LOD} {p.Material.Name} {p.Material.DiffuseTexture} {p.Material.DiffuseColor} {p.Material.SpecularPower} " +
            string.Join(" ", p.Positions.Concat(p.Normals).Select(v => $"{F(v.X)},{F(v.Y)},{F(v.Z)}")) +
            string.Join(" ", p.TextureCoordinates.Select(t => $"{F(t.X)},{F(t.Y)}")) + string.Join(",", p.Triangles) : "")));

    [Fact]
    public void ReadsFramesMeshesMaterialsAndAnimationsZUp()
    {
        var model = Read(WriteTemp(Sample));

        // The root node has an empty name; the frame Wheel and the mesh Wheel both appear, in file
        // order after Body and Floor.
        Assert.Equal(new[] { "", "Body", "Floor", "Wheel", "Wheel" }, model.NodeList.Select(n => n.Name));
        var body = model.RootNode.Children.Single();
        // The frame's (1, 2, 3) translation arrives as (1, 3, 2): Y and Z swap when the Y-up file
        // becomes Z-up, and the translation sits in row 3 of the matrix.
        Assert.Equal(new double[] { 1, 3, 2 }, new[] { body.Transformation[3, 0], body.Transformation[3, 1], body.Transformation[3, 2] });
        var floor = (ModelPart)body.Children[0];
        // The single four-index face 0,3,2,1 is split into two triangles.
        Assert.Equal(2, floor.TriangleCount);
        // File vertex (1, 0, 1) is expected at (1, 1, 0) after the same swap.
        Assert.Contains(floor.Positions, p => p.X == 1 && p.Y == 1 && p.Z == 0);
        // Floor declares no MeshNormals, so its normals come from the face; it faces +Y in the
        // file, so they must point along +Z.
        Assert.All(floor.Normals, n => Assert.Equal(1, n.Z, 6));
        // Materials are listed in order of appearance: the top-level Red, then Blue declared
        // inline in the wheel's material list.
        Assert.Equal(new[] { "Red", "Blue" }, model.MaterialList.Select(m => m.Name));
        Assert.Equal(new[] { "red.bmp", "blue.dds" }, model.TextureList);
        Assert.Equal(10, floor.Material.SpecularPower);
        Assert.Equal(1, floor.Material.DiffuseColor.R);
        // Index 4 is the mesh Wheel; index 3 is the frame of the same name.
        var wheel = (ModelPart)model.NodeList[4];
        // The file normal (0, 1, 0) also becomes +Z.
        Assert.All(wheel.Normals, n => Assert.Equal(1, n.Z, 6));
        Assert.Equal(3, wheel.Positions.Count);

        // The animation targets {Wheel} and lands on the frame at index 3, named after its
        // AnimationSet.
        var animation = model.NodeList[3].Animations.Single();
        Assert.Equal("Spin", animation.Name);
        // Key type 0 yields rotation keys and type 2 translation keys; the last rotation key is
        // the one at time 10.
        var turn = animation.Keys.OfType<AnimationKeyRotation>().Last();
        Assert.Equal(10, turn.Time);
        Assert.Equal(-0.7071, turn.Q2, 4);
        Assert.Equal(0.7071, turn.Q3, 4);
        var move = animation.Keys.OfType<AnimationKeyTranslation>().Single();
        // Translation (1, 2, 3) at time 5 arrives as (1, 3, 2), Y and Z swapped like the frame's.
        Assert.Equal(new double[] { 5, 1, 3, 2 }, new[] { move.Time, move.X, move.Y, move.Z });
    }

    [Fact]
    public void WrittenFileReadsBackTheSame()
    {
        // The sample is read, then given an LOD, a rotation, extra material fields and a season
        // range it does not contain, so the written file must carry each of them.
        var model = Read(WriteTemp(Sample));
        ((ModelPart)model.NodeList[4]).LOD = 50;
        model.NodeList[1].Transformation.SetRotation(0, 0, 0.6, 0.8);
        var red = model.MaterialList[0];
        (red.ZBias, red.VisibilityRange, red.EmissiveTexture, red.NoShadow, red.MaterialType) = (4.5, 3000, "red_LM.bmp", true, MaterialType.GeoDecal);
        model.SeasonSettings.SetSeason(Season.HardWinter, true, 350, 40);

        var back = WriteAndRead(model);

        // Describe covers names, matrices, animation keys, geometry and basic material fields; the
        // asserts after it cover the LOD, every field DetailedCompare checks, and the season
        // range.
        Assert.Equal(Describe(model), Describe(back));
        Assert.Equal(50, ((ModelPart)back.NodeList[4]).LOD);
        // No entries from DetailedCompare means the read-back material matches Red in every field
        // it compares.
        Assert.Empty(red.DetailedCompare(back.MaterialList[0]));
        Assert.Equal("red_LM.bmp", back.MaterialList[0].EmissiveTexture);
        Assert.Equal((true, 350, 40), (back.SeasonSettings.IsActive(Season.HardWinter), back.SeasonSettings.StartDay(Season.HardWinter), back.SeasonSettings.EndDay(Season.HardWinter)));
        // Text that is not a model makes the reader return null rather than a scenery.
        Assert.Null(new AllObjectReader().ReadObject(WriteTemp("not a model")));
    }

    [Fact]
    public void DrawcallBatchingWritesPartsOfOneMaterialAsOneMesh()
    {
        // red is one Material instance shared by the first two parts; each part is a single
        // triangle.
        var red = new Material { Name = "Red" };
        var model = new ObjectModel();
        foreach (var material in new[] { red, red, new Material { Name = "Blue" } })
        {
            var part = new ModelPart { Material = material };
            part.Positions.AddRange(new[] { new Vector3D(0, 0, 0), new Vector3D(1, 0, 0), new Vector3D(0, 1, 0) });
            part.Triangles.AddRange(new[] { 0, 1, 2 });
            model.RootNode.AddChild(part);
        }
        var settings = new ObjectWriterSettingsWrapper();
        // With batching on, the writer merges the two Red parts into one mesh of two triangles, so
        // the read-back model has two parts, Red then Blue.
        settings.DrawcallBatching = true;
        try
        {
            var back = WriteAndRead(model);
            Assert.Equal(new[] { 2, 1 }, back.PartList.Select(p => p.TriangleCount));
            Assert.Equal(new[] { "Red", "Blue" }, back.PartList.Select(p => p.Material.Name));
        }
        finally
        {
            // Reset in finally so the flag is cleared even when an assertion throws.
            settings.DrawcallBatching = false;
        }
    }
}
