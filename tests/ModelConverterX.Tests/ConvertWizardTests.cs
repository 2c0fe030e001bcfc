using EvviRex.Geometry;
using EvviRex.Object.DataModel;
using EvviRex.Object.Processor;
using EvviRex.Texture.Object;
using EvviRex.Texture.Writer;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace EvviRex.ModelConverterX.Tests;

public class ConvertWizardTests : IDisposable
{
    private readonly string _folder = Path.Combine(Path.GetTempPath(), "mcx-wizard-" + Guid.NewGuid().ToString("N"));
    private readonly Dictionary<string, Func<double, double, Color>> _pixels = new Dictionary<string, Func<double, double, Color>>();
    private readonly ObjectModel _model;

    public ConvertWizardTests()
    {
        Directory.CreateDirectory(Path.Combine(_folder, "out"));
        _model = new ObjectModel { Name = "obj", FilePath = Path.Combine(_folder, "obj.x") };
    }

    public void Dispose() => Directory.Delete(_folder, true);

    private void Texture(string name, int width, int height, Func<int, int, Color> pixel)
    {
        _pixels[name] = (u, v) => pixel((int)(u % 1 * width), (int)(v % 1 * height));
        var bitmap = new Bitmap(width, height);
        for (int x = 0; x < width; x++)
            for (int y = 0; y < height; y++)
                bitmap.SetPixel(x, y, pixel(x, y));
        string file = Path.Combine(_folder, name.Replace('\\', '/'));
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        bitmap.Save(file, name.EndsWith("bmp") ? ImageFormat.Bmp : ImageFormat.Png);
    }

    private ModelPart Part(string texture, params double[] uvs)
    {
        var part = new ModelPart { Material = new Material { DiffuseTexture = texture, DiffuseColor = new MaterialColor(0.2, 0.4, 0.6, 1) } };
        for (int i = 0; i < uvs.Length; i += 2)
        {
            part.Positions.Add(new Vector3D(i, 0, 0));
            if (texture.Length > 0)
                part.TextureCoordinates.Add(new Vector2D(uvs[i], uvs[i + 1]));
        }
        _model.RootNode.AddChild(part);
        return part;
    }

    [Theory]
    [InlineData(true, true, 32, 1, "a b color tiled", 1)]
    [InlineData(false, false, 8, 0, "a b color alpha", 2)]
    public void DrawcallMinimizerPacksTexturesIntoAtlases(bool repeating, bool skipAlpha, int size, int border, string merged, int atlases)
    {
        Texture("a.png", 8, 8, (x, y) => Color.FromArgb(x * 30, y * 30, 0));
        Texture("b.bmp", 4, 4, (x, y) => Color.FromArgb(0, x * 60, y * 60 + 10));
        Texture("alpha.png", 4, 4, (x, y) => Color.FromArgb(x == 3 ? 0 : 255, 200, x * 50, y * 50));
        Texture("tiled.png", 4, 4, (x, y) => Color.FromArgb(x * 60, 100, y * 60));
        Texture("skip.png", 4, 4, (x, y) => Color.Green);
        _pixels[""] = (u, v) => Color.FromArgb(51, 102, 153);
        var parts = new Dictionary<string, ModelPart>
        {
            ["a"] = Part("a.png", 0.0625, 0.0625, 0.9375, 0.5625, 0.3125, 0.9375),
            ["b"] = Part("b.bmp", 0.125, 0.875, 0.625, 0.375),
            ["color"] = Part("", 0, 0, 0, 0),
            ["alpha"] = Part("alpha.png", 0.375, 0.625),
            ["tiled"] = Part("tiled.png", 0.125, 0.125, 1.375, 1.875),
            ["skip"] = Part("skip.png", 0.5, 0.5),
        };
        // The colour each vertex shows before: the source pixel under its coordinates, repeated past 1.
        var before = parts.ToDictionary(p => p.Key, p => p.Value.TextureCoordinates.Select(uv => _pixels[p.Value.Material.DiffuseTexture](uv.X, uv.Y))
            .DefaultIfEmpty(_pixels[""](0, 0)).ToList());
        var materials = parts.ToDictionary(p => p.Key, p => p.Value.Material);

        new DrawcallMinimizer(_model, new TextureCache(), new AllTextureWriter()).MinimizeDrawcalls(Path.Combine(_folder, "out"), "obj", false,
            TextureFormatWrite.BMP, new TextureSize(size, size), repeating, border, skipAlpha, new List<string> { "SKIP.png" }, true);

        Assert.Equal(atlases, _model.MaterialList.Count(m => m.DiffuseTexture.StartsWith("obj_atlas")));
        foreach (var pair in parts)
        {
            ModelPart part = pair.Value;
            if (!merged.Split(' ').Contains(pair.Key))
            {
                Assert.Same(materials[pair.Key], part.Material);
                continue;
            }
            var atlas = new Bitmap(Path.Combine(_folder, "out", part.Material.DiffuseTexture));
            Assert.True(atlas.Width <= size && atlas.Height <= size);
            Assert.Equal(part.Positions.Count, part.TextureCoordinates.Count);
            for (int i = 0; i < part.TextureCoordinates.Count; i++)
            {
                int x = (int)(part.TextureCoordinates[i].X * atlas.Width), y = (int)(part.TextureCoordinates[i].Y * atlas.Height);
                Color expected = before[pair.Key][Math.Min(i, before[pair.Key].Count - 1)];
                Assert.Equal(Color.FromArgb(255, expected).ToArgb(), atlas.GetPixel(x, y).ToArgb());
                if (pair.Key == "a" && i == 0 && border > 0)
                    Assert.Equal(atlas.GetPixel(x, y), atlas.GetPixel(x - 1, y - 1));
            }
        }
    }

    [Theory]
    [InlineData(TextureSizeType.X256x256, TextureFormatWrite.DDS_DXT1, "256x128")]
    [InlineData(TextureSizeType.PowerTwo, TextureFormatWrite.BMP, "512x128")]
    public void TextureConverterWritesPrefixedNamesInFormatAndSize(TextureSizeType sizeType, TextureFormatWrite format, string size)
    {
        string ext = AllTextureWriter.GetExtension(format), outFolder = Path.Combine(_folder, "out");
        Texture("wall.bmp", 600, 100, (x, y) => Color.Red);
        Texture("tex\\roof.png", 4, 4, (x, y) => Color.FromArgb(0, y * 80, 0));
        Texture("obj_door.png", 4, 4, (x, y) => Color.Blue);
        var parts = new[] { Part("wall.bmp"), Part("tex\\roof.png"), Part("obj_door.png"), Part("missing.bmp") };
        File.WriteAllText(Path.Combine(outFolder, "obj_door" + ext), "old");
        var cache = new TextureCache();
        var converter = new TextureConverter(cache, new AllTextureWriter(), _model);

        converter.ConvertAllTextures(outFolder, true, "obj", false, sizeType, format, true);

        Assert.Equal(new[] { "obj_wall" + ext, "obj_roof" + ext, "obj_door" + ext, "missing.bmp" }, parts.Select(p => p.Material.DiffuseTexture));
        Assert.Equal(size, new TextureSize(cache.GetTexture(Path.Combine(outFolder, "obj_wall" + ext))).ToString());
        Assert.Equal(format == TextureFormatWrite.BMP ? TextureFormat.BMP : TextureFormat.DDS, cache.GetTexture(Path.Combine(outFolder, "obj_roof" + ext)).SourceFormat);
        Assert.Equal("old", File.ReadAllText(Path.Combine(outFolder, "obj_door" + ext)));
        Assert.Contains("MTL_BITMAP_DECAL0", File.ReadAllText(Path.Combine(outFolder, "obj_wall" + ext + ".xml")));

        // The origin bottom-left writes the rows flipped; the texture keeps its name, with the new format's extension.
        converter.TextureOrigin = TextureOrigin.BottomLeft;
        ITextureImage roof = TextureHelper.GetTextureImage("obj_roof" + ext, _model, cache);
        converter.ConvertTexture(roof, 4, 4, outFolder, TextureFormatWrite.BMP, "obj_roof" + ext, true, "obj_roof" + ext, false);
        Assert.Equal("obj_roof.bmp", parts[1].Material.DiffuseTexture);
        Assert.Equal(Color.FromArgb(0, 240, 0).ToArgb(), new Bitmap(Path.Combine(outFolder, "obj_roof.bmp")).GetPixel(0, 0).ToArgb());
    }

    private static T Field<T>(object o, string name) =>
        (T)o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);

    private static void Call(object o, string name) =>
        o.GetType().GetMethod(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(o, new object[] { o, EventArgs.Empty });

    [Fact]
    public void NamedLocationsAreAddedUpdatedChosenAndDeleted()
    {
        string saved = ModelConverterXSettings.Default.LocationList;
        ModelConverterXSettings.Default.LocationList = "Home;1;2;3;4;1";
        try
        {
            var control = new LocationControl();
            var combo = Field<ComboBox>(control, "cmbLocations");
            Field<TextBox>(control, "txtName").Text = "Field";
            Field<NumericUpDown>(control, "txtLat").Value = 52.5m;
            Field<NumericUpDown>(control, "txtHdg").Value = 90;
            Call(control, "cmdSaveLocation_Click");
            Assert.Equal("Home;1;2;3;4;1|Field;52.5;0;0;90;1", ModelConverterXSettings.Default.LocationList);
            Assert.Equal(new object[] { "", "Home", "Field" }, combo.Items.Cast<object>());

            Field<NumericUpDown>(control, "txtLon").Value = -4.25m;
            Call(control, "cmdSaveLocation_Click");
            Assert.Equal("Home;1;2;3;4;1|Field;52.5;-4.25;0;90;1", ModelConverterXSettings.Default.LocationList);

            combo.SelectedIndex = 1;
            Assert.Equal("Home", Field<TextBox>(control, "txtName").Text);
            Assert.Equal(new[] { 1.0, 2, 3, 4, 1 }, new[] { control.Latitude, control.Longitude, control.Altitude, control.Heading, control.Scale });

            Call(control, "cmdDeleteLocation_Click");
            Assert.Equal("Field;52.5;-4.25;0;90;1", ModelConverterXSettings.Default.LocationList);
            Assert.Equal("", Field<TextBox>(control, "txtName").Text);
            Assert.Equal(new object[] { "", "Field" }, combo.Items.Cast<object>());
        }
        finally
        {
            ModelConverterXSettings.Default.LocationList = saved;
        }
    }
}
