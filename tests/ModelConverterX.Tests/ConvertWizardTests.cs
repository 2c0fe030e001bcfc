/*
 * Tests the texture atlas packer, the texture converter, the Convert Wizard and its location
 * control against images written into the temp folder. Each test gets a fresh _model and _pixels:
 * Texture saves a bitmap and records a sampler that returns the source colour at any UV, and Part
 * adds a part with one position per UV pair to the model's root. The atlas test samples every
 * vertex before packing and compares it with the atlas pixel under its new coordinates afterwards.
 * Field and Call reach private controls and event handlers through reflection, and the wizard
 * tests close any message box with a polling timer.
 */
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

public class ConvertWizardTests : TempFolder
{
    /// <summary>
    /// Keyed by texture name, each sampler gives the source colour at a UV; the "" entry gives the
    /// untextured colour.
    /// </summary>
    private readonly Dictionary<string, Func<double, double, Color>> _pixels = new Dictionary<string, Func<double, double, Color>>();
    private readonly ObjectModel _model;

    public ConvertWizardTests()
    {
        Directory.CreateDirectory(Path.Combine(_folder, "out"));
        // The model file sits in the temp folder beside the textures that Texture writes there.
        _model = new ObjectModel { Name = "obj", FilePath = Path.Combine(_folder, "obj.x") };
    }

    private void Texture(string name, int width, int height, Func<int, int, Color> pixel)
    {
        // u % 1 repeats coordinates past 1: u 1.375 on a width of 4 becomes 0.375 and pixel 1.
        _pixels[name] = (u, v) => pixel((int)(u % 1 * width), (int)(v % 1 * height));
        var bitmap = new Bitmap(width, height);
        for (int x = 0; x < width; x++)
            for (int y = 0; y < height; y++)
                bitmap.SetPixel(x, y, pixel(x, y));
        // Backslashes in a name become folder separators, so "tex\roof.png" is saved as
        // tex/roof.png.
        string file = Path.Combine(_folder, name.Replace('\\', '/'));
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        // A name ending in "bmp" is saved as BMP and any other as PNG.
        bitmap.Save(file, name.EndsWith("bmp") ? ImageFormat.Bmp : ImageFormat.Png);
    }

    private ModelPart Part(string texture, params double[] uvs)
    {
        // The diffuse colour 0.2, 0.4, 0.6 is 51, 102, 153 on the 0 to 255 scale, the colour the
        // "" sampler returns.
        var part = new ModelPart { Material = new Material { DiffuseTexture = texture, DiffuseColor = new MaterialColor(0.2, 0.4, 0.6, 1) } };
        // A part gets one position per UV pair at X 0, 2, 4 and so on; an untextured part gets the
        // positions but no coordinates, and a call with no UVs adds no positions.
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
        // The column x 3 is fully transparent.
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
        // The original Material objects are kept so that parts left out of the atlas can be
        // checked for keeping the very same instance.
        var materials = parts.ToDictionary(p => p.Key, p => p.Value.Material);

        // SKIP.png differs in case from the part's skip.png, and the skip part is not expected in
        // any atlas.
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
            // Every merged vertex must now have a coordinate, including those of the colour part
            // that had none.
            Assert.Equal(part.Positions.Count, part.TextureCoordinates.Count);
            for (int i = 0; i < part.TextureCoordinates.Count; i++)
            {
                int x = (int)(part.TextureCoordinates[i].X * atlas.Width), y = (int)(part.TextureCoordinates[i].Y * atlas.Height);
                // Math.Min lets both vertices of the colour part compare with its single colour.
                Color expected = before[pair.Key][Math.Min(i, before[pair.Key].Count - 1)];
                // Alpha is forced opaque on the expected colour, so only red, green and blue are
                // compared.
                Assert.Equal(Color.FromArgb(255, expected).ToArgb(), atlas.GetPixel(x, y).ToArgb());
                // The first UV of a, 0.0625 on an 8 pixel texture, falls on its corner pixel 0, 0,
                // so with a border the atlas pixel diagonally outside it must hold the same
                // colour.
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
        // These parts have no coordinates, and missing.bmp has no file behind it.
        var parts = new[] { Part("wall.bmp"), Part("tex\\roof.png"), Part("obj_door.png"), Part("missing.bmp") };
        // An output for the door already exists, and its content must still be "old" after the
        // conversion.
        File.WriteAllText(Path.Combine(outFolder, "obj_door" + ext), "old");
        var cache = new TextureCache();
        var converter = new TextureConverter(cache, new AllTextureWriter(), _model);

        converter.ConvertAllTextures(outFolder, true, "obj", false, sizeType, format, true);

        // Names gain the obj_ prefix and the written extension, roof loses its tex folder,
        // obj_door is not prefixed twice, and missing.bmp stays as it was.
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
        // After the flip, pixel 0, 0 holds the source's last row: y 3 times 80 gives green 240.
        Assert.Equal(Color.FromArgb(0, 240, 0).ToArgb(), new Bitmap(Path.Combine(outFolder, "obj_roof.bmp")).GetPixel(0, 0).ToArgb());
    }

    /// <summary>
    /// GetField on the runtime type finds only private fields declared on that type itself.
    /// </summary>
    private static T Field<T>(object o, string name) =>
        (T)o.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o);

    /// <summary>
    /// With no arguments the method is called as an event handler, with the object itself as sender
    /// and EventArgs.Empty.
    /// </summary>
    private static void Call(object o, string name, params object[] args) =>
        o.GetType().GetMethod(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(o, args.Length > 0 ? args : new object[] { o, EventArgs.Empty });

    /// <summary>The wizard as Tools > Convert Wizard opens it, with the model read as its "..." button has it read.</summary>
    private ConvertWizardForm OpenWizard(MainForm main, bool withModel)
    {
        // A model with two one-triangle meshes, Walls and Roof, textured with wall.bmp and
        // roof.png.
        File.WriteAllText(Path.Combine(_folder, "tower.x"), "xof 0303txt 0032\nMaterial Wall { 1;1;1;1;; 0; 0;0;0;; 0;0;0;; TextureFilename { \"wall.bmp\"; } }\n"
            + "Material Roof { 1;1;1;1;; 0; 0;0;0;; 0;0;0;; TextureFilename { \"roof.png\"; } }\n"
            + "Mesh Walls { 3; 0;0;0;, 1;0;0;, 1;1;0;; 1; 3;0,1,2;; MeshTextureCoords { 3; 0;0;, 1;0;, 1;1;; } MeshMaterialList { 1; 1; 0;; {Wall} } }\n"
            + "Mesh Roof { 3; 0;1;0;, 1;1;0;, 0;2;0;; 1; 3;0,1,2;; MeshTextureCoords { 3; 0;0;, 1;0;, 1;1;; } MeshMaterialList { 1; 1; 0;; {Roof} } }\n");
        Texture("wall.bmp", 16, 16, (x, y) => Color.Red);
        Texture("roof.png", 8, 8, (x, y) => Color.Blue);
        Call(main, "mnuConvertWizard_Click");
        // The menu handler opens the wizard, and the last open ConvertWizardForm is taken as the
        // one it opened.
        var wizard = Application.OpenForms.OfType<ConvertWizardForm>().Last();
        if (withModel)
            Call(wizard, "RaiseImportObject", Path.Combine(_folder, "tower.x"));
        Field<TextBox>(wizard, "txtOutputFolder").Text = Path.Combine(_folder, "out");
        return wizard;
    }

    [Theory]
    [InlineData("optFSX", false, "roof.dds wall.dds", "lat=\"52.25\" lon=\"0\" alt=\"0\" altitudeIsAgl=\"TRUE\" pitch=\"0\" bank=\"0\" heading=\"45\"")]
    [InlineData("optFS2004", true, "tower_atlas0.bmp", "SCENERY_OBJECT 52.25, 0, 0, 1, 45, 1,")]
    public void ConvertWritesTexturesAndPlacedObject(string version, bool minimize, string textures, string placement)
    {
        using (var main = new MainForm())
        using (var wizard = OpenWizard(main, true))
        {
            Field<RadioButton>(wizard, version).Checked = true;
            Field<CheckBox>(wizard, "chkMinimizeAmountTextures").Checked = minimize;
            var location = Field<LocationControl>(wizard, "locationControl1");
            Field<NumericUpDown>(location, "txtLat").Value = 52.25m;
            Field<NumericUpDown>(location, "txtHdg").Value = 45;

            Call(wizard, "cmdConvert_Click");

            // Textures go to a texture subfolder and the placed object to scenery/tower.bgl, both
            // under the output folder.
            Assert.Equal(textures, string.Join(" ", Directory.GetFiles(Path.Combine(_folder, "out", "texture")).Select(Path.GetFileName).OrderBy(f => f)));
            Assert.Contains(placement, File.ReadAllText(Path.Combine(_folder, "out", "scenery", "tower.bgl")));
            wizard.Close();
            EvviRex.Interfaces.Events.EventDistributor.Instance.UnRegisterComponent(main);
        }
    }

    [Theory]
    [InlineData(false, "out", "tower")]
    [InlineData(true, "missing", "tower")]
    [InlineData(true, "out", "")]
    public void ConvertWarnsAndWritesNothingWithoutObjectFolderOrName(bool withModel, string folder, string name)
    {
        using (var main = new MainForm())
        using (var wizard = OpenWizard(main, withModel))
        {
            Field<TextBox>(wizard, "txtOutputFolder").Text = Path.Combine(_folder, folder);
            if (withModel)
                Field<TextBox>(wizard, "txtOutputName").Text = name;
            string shown = null;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // The message box is found by its type name, and shown records its caption.
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                shown = box?.Text;
                box?.Close();
            };
            timer.Start();
            Call(wizard, "cmdConvert_Click");
            timer.Dispose();
            Assert.NotNull(shown);
            // The out folder must stay empty whichever check stopped the conversion.
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(_folder, "out")));
            wizard.Close();
            EvviRex.Interfaces.Events.EventDistributor.Instance.UnRegisterComponent(main);
        }
    }

    [Fact]
    public void NamedLocationsAreAddedUpdatedChosenAndDeleted()
    {
        // The location list is a shared setting, so the value before the test is put back in the
        // finally block.
        string saved = ModelConverterXSettings.Default.LocationList;
        // Entries are separated by "|" and their fields by ";", in the order name, latitude,
        // longitude, altitude, heading, scale.
        ModelConverterXSettings.Default.LocationList = "Home;1;2;3;4;1";
        try
        {
            var control = new LocationControl();
            var combo = Field<ComboBox>(control, "cmbLocations");
            Field<TextBox>(control, "txtName").Text = "Field";
            Field<NumericUpDown>(control, "txtLat").Value = 52.5m;
            Field<NumericUpDown>(control, "txtHdg").Value = 90;
            Call(control, "cmdSaveLocation_Click");
            // A new name is appended as a new entry.
            Assert.Equal("Home;1;2;3;4;1|Field;52.5;0;0;90;1", ModelConverterXSettings.Default.LocationList);
            // The combo box starts with an empty item before the saved names.
            Assert.Equal(new object[] { "", "Home", "Field" }, combo.Items.Cast<object>());

            Field<NumericUpDown>(control, "txtLon").Value = -4.25m;
            Call(control, "cmdSaveLocation_Click");
            // Saving under an existing name updates that entry in place instead of adding another.
            Assert.Equal("Home;1;2;3;4;1|Field;52.5;-4.25;0;90;1", ModelConverterXSettings.Default.LocationList);

            // Index 1 is Home, after the empty item, and choosing it loads its values into the
            // fields.
            combo.SelectedIndex = 1;
            Assert.Equal("Home", Field<TextBox>(control, "txtName").Text);
            Assert.Equal(new[] { 1.0, 2, 3, 4, 1 }, new[] { control.Latitude, control.Longitude, control.Altitude, control.Heading, control.Scale });

            Call(control, "cmdDeleteLocation_Click");
            // Deleting removes the chosen Home entry and clears the name field.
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
