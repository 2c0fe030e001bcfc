/*
 * Builds an in-memory model of three one-quad parts, each with its own material, and writes their
 * two textures into the test's temporary folder. It then drives MaterialEditorForm through
 * reflection: it reads private controls by field name and calls private handlers with the form as
 * sender and EventArgs.Empty. The ObjectChanged handler keeps the model the form reports, so tests
 * can check whether an edit changed _model in place or produced a new model. The same TextureCache
 * goes to the form and to MaterialConverter, so both see the same converted or replaced images.
 */
using EvviRex.Geometry;
using EvviRex.Interfaces.Events;
using EvviRex.Object.DataModel;
using EvviRex.Object.Processor;
using EvviRex.Texture.Object;
using EvviRex.Texture.Writer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace EvviRex.ModelConverterX.Tests;

public class MaterialEditorTests : TempFolder
{
    /// <summary>
    /// Every test starts from this model. FilePath puts it inside the temporary folder, so relative
    /// names such as a.png resolve to the images that Image writes there.
    /// </summary>
    private readonly ObjectModel _model;
    private readonly TextureCache _cache = new TextureCache();
    /// <summary>
    /// Stays null until Form() runs, which is why Dispose checks it: the converter test never
    /// builds a form.
    /// </summary>
    private MaterialEditorForm _form;
    /// <summary>
    /// The model from the last ObjectChanged event, or null if no change was reported.
    /// </summary>
    private ObjectModel _changed;

    /// <summary>Three materials: a.png (300x200) and b.png (256x256) alike but for the texture, and an untextured red one.</summary>
    public MaterialEditorTests()
    {
        _model = new ObjectModel { Name = "obj", FilePath = Path.Combine(_folder, "obj.x") };
        // The size 300x200 is not a power of two; the prefix test expects it to round to 256x256.
        // Its alpha is 128, so the image is half transparent.
        Image("a.png", 300, 200, Color.FromArgb(128, 200, 10, 10));
        Image("b.png", 256, 256, Color.Blue);
        foreach (var material in new[]
        {
            new Material { Name = "m1", DiffuseTexture = "a.png" },
            new Material { Name = "m2", DiffuseTexture = "b.png" },
            new Material { Name = "m3", DiffuseColor = new MaterialColor(1, 0, 0, 1) },
        })
        {
            // The four vertices run (0,0), (1,0), (0,1), (1,1). Texture coordinates equal the
            // positions, so each texture covers the whole quad. Triangles 0,1,2 and 1,3,2 split
            // the quad into two.
            var part = new ModelPart { Material = material };
            for (int i = 0; i < 4; i++)
            {
                part.Positions.Add(new Vector3D(i % 2, i / 2, 0));
                part.TextureCoordinates.Add(new Vector2D(i % 2, i / 2));
            }
            part.Triangles.AddRange(new[] { 0, 1, 2, 1, 3, 2 });
            // The parts are added in the order m1, m2, m3, and the material lists show them in
            // that order.
            _model.RootNode.AddChild(part);
        }
    }

    public override void Dispose()
    {
        if (_form != null)
        {
            // The form is unregistered from the EventDistributor singleton before it is disposed.
            // base.Dispose then deletes the temporary folder.
            EventDistributor.Instance.UnRegisterComponent(_form);
            _form.Dispose();
        }
        base.Dispose();
    }

    private void Image(string name, int width, int height, Color color)
    {
        // The bitmap is filled with one colour only. The file type comes from Bitmap.Save with no
        // format given.
        using var bitmap = new Bitmap(width, height);
        using (var g = Graphics.FromImage(bitmap))
            g.Clear(color);
        bitmap.Save(Path.Combine(_folder, name));
    }

    private MaterialEditorForm Form()
    {
        _form = new MaterialEditorForm(_model, _cache, new AllTextureWriter());
        _form.ObjectChanged += (level, obj, sender, description) => _changed = (ObjectModel)obj;
        // The lists keep a selection only once they have a window.
        _ = Get<ListView>("lstMaterials").Handle;
        _ = Get<ListView>("lstOptimize").Handle;
        return _form;
    }

    /// <summary>
    /// GetField returns null for an unknown name, so a wrong field name fails here with a
    /// NullReferenceException rather than a clear message.
    /// </summary>
    private T Get<T>(string name) => (T)typeof(MaterialEditorForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_form);

    /// <summary>
    /// Exceptions from the handler arrive wrapped in a TargetInvocationException, as usual for
    /// MethodInfo.Invoke.
    /// </summary>
    private void Call(string handler) =>
        typeof(MaterialEditorForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_form, new object[] { _form, EventArgs.Empty });

    /// <summary>
    /// Selecting a view mode makes the grid rebuild its selected object. The property names are
    /// returned in descriptor order, so the Basic assertion also checks their order.
    /// </summary>
    private List<string> ShownProperties(MaterialViewMode mode)
    {
        Get<ToolStripComboBox>("tlstiViewMode").ComboBox.SelectedItem = mode;
        var shown = (ICustomTypeDescriptor)Get<PropertyGrid>("grdProperties").SelectedObjects[0];
        return shown.GetProperties().Cast<PropertyDescriptor>().Select(p => p.Name).ToList();
    }

    [Fact]
    public void PropertiesFollowTheViewModeAndTemplatesChangeTheSelectedMaterials()
    {
        Form();
        var list = Get<ListView>("lstMaterials");
        Assert.Equal(new[] { "m1", "m2", "m3" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
        list.Items[0].Selected = true;

        // Normal mode shows the union: the FS2004, MSFS and glass properties all appear at once.
        Assert.Subset(new HashSet<string>(ShownProperties(MaterialViewMode.Normal)), new HashSet<string> { "NoZWrite", "MetallicFactor", "GlassReflectionFactor", "VisibilityRange" });
        Assert.Equal(new[] { "Name", "DiffuseColor", "DiffuseTexture" }, ShownProperties(MaterialViewMode.Basic));
        var fs2004 = ShownProperties(MaterialViewMode.FlightSimulator2004);
        Assert.Contains("NoZWrite", fs2004);
        Assert.DoesNotContain("MetallicFactor", fs2004);
        var msfs = ShownProperties(MaterialViewMode.MicrosoftFlightSimulator2020);
        Assert.Contains("MetallicFactor", msfs);
        Assert.DoesNotContain("GlassReflectionFactor", msfs);
        Assert.DoesNotContain("NoZWrite", msfs);
        // With the material type set to Glass, the MSFS view swaps MetallicFactor for
        // GlassReflectionFactor.
        _model.MaterialList[0].MaterialType = MaterialType.Glass;
        msfs = ShownProperties(MaterialViewMode.MicrosoftFlightSimulator2024);
        Assert.Contains("GlassReflectionFactor", msfs);
        Assert.DoesNotContain("MetallicFactor", msfs);

        var template = new MaterialTemplate { Name = "night" };
        // The placeholder {DiffuseTexture} takes each target material's own diffuse texture.
        template.Values.Add(new KeyValuePair<string, string>("EmissiveTexture", "{DiffuseTexture}"));
        template.Values.Add(new KeyValuePair<string, string>("EmissiveColor", "0.5; 0.5; 0.25; 1"));
        template.Values.Add(new KeyValuePair<string, string>("ZBias", "4"));
        var templates = Get<ToolStripComboBox>("tlstiTemplates").ComboBox;
        templates.DataSource = new List<MaterialTemplate> { template };
        // Item 0 is still selected, so the template applies to m1 and m3 but not m2.
        list.Items[2].Selected = true;
        Call("tlstiApplyTemplate_Click");
        var m = _model.MaterialList;
        // m1 gets a.png from its placeholder. m2 is untouched. m3 has no diffuse texture, so its
        // result stays empty.
        Assert.Equal(new[] { "a.png", "", "" }, m.Select(x => x.EmissiveTexture));
        Assert.Equal(new[] { 4.0, 0, 4 }, m.Select(x => x.ZBias));
        // The channels 0.5, 0.5, 0.25 and 1 become 128, 128, 64 and 255: 0.5 × 255 = 127.5 rounds
        // to 128, and 0.25 × 255 = 63.75 rounds to 64.
        Assert.Equal(Color.FromArgb(255, 128, 128, 64), m[2].EmissiveColor.DrawingColor);
        // Applying a template edits the model in place rather than replacing it.
        Assert.Same(_model, _changed);
    }

    [Fact]
    public void DeletingTheLastTemplatesLeavesTheOthersInBothLists()
    {
        // Templates live in the shared default folder, not in the temporary folder, so the finally
        // block must delete them.
        string File(string name) => Path.Combine(MaterialTemplate.DefaultFolder, name + ".mcxmat");
        // t0 is saved before the form is built, so the form's template list includes it.
        new MaterialTemplate { Name = "t0" }.Save(File("t0"));
        Form();
        var templates = Get<ToolStripComboBox>("tlstiTemplates").ComboBox;
        // Index 1 is t0, the first entry after the built-in Night texture. The test later deletes
        // this selected entry.
        templates.SelectedIndex = 1;
        Exception error = null;
        void Answer(Action<Form, List<Button>> answer) => Dialogs.OnDialog(dialog =>
        {
            try
            {
                answer(dialog, dialog.Controls.OfType<Button>().ToList());
            }
            catch (Exception exception)
            {
                error ??= exception;
                dialog.Close();
            }
        });
        Answer((editor, buttons) =>
        {
            var properties = editor.Controls.OfType<CheckedListBox>().Single();
            properties.SetItemChecked(0, true);
            editor.Controls.OfType<TextBox>().Single().Text = "t1";
            buttons.Single(b => b.Text == "Make template").PerformClick();
            var list = editor.Controls.OfType<ListBox>().First();
            Assert.Equal(new[] { "Night texture", "t0", "t1" }, list.Items.Cast<MaterialTemplate>().Select(t => t.Name));
            // Each pass deletes the last entry, first t1 and then t0. Before every Delete click, a
            // fresh Answer clicks Yes on the confirmation box.
            for (int i = 0; i < 2; i++)
            {
                list.SelectedIndex = list.Items.Count - 1;
                Answer((question, yes) => yes.Single(b => b.Text.Replace("&", "") == "Yes").PerformClick());
                buttons.Single(b => b.Text == "Delete").PerformClick();
            }
            Assert.Equal(new[] { "Night texture" }, list.Items.Cast<MaterialTemplate>().Select(t => t.Name));
            buttons.Single(b => b.Text == "Close").PerformClick();
        });
        try
        {
            // Opens the template editor modally. The registered Answer runs while the call is
            // blocked.
            Call("tlistTemplateEditor_Click");
        }
        finally
        {
            // File.Delete does nothing for a file that is already gone, as t1 and t0 are after the
            // Delete clicks.
            System.IO.File.Delete(File("t0"));
            System.IO.File.Delete(File("t1"));
        }
        Assert.Null(error);
        // The toolbar list drops both templates, including t0, which was selected.
        Assert.Equal(new[] { "Night texture" }, templates.Items.Cast<MaterialTemplate>().Select(t => t.Name));
        templates.SelectedIndex = 0;
        Get<ListView>("lstMaterials").Items[0].Selected = true;
        Call("tlstiApplyTemplate_Click");
        // The built-in Night texture template turns m1's diffuse a.png into a_LM.png.
        Assert.Equal("a_LM.png", _model.MaterialList[0].EmissiveTexture);
    }

    [Fact]
    public void TexturesArePrefixedAndSavedInTheChosenFormatAtPowerOfTwoSize()
    {
        Form();
        var output = Directory.CreateDirectory(Path.Combine(_folder, "out")).FullName;
        Get<ToolStripTextBox>("tlsttTextureFolder").Text = output;
        // Only power-of-two sizing is on, so multiple-of-four rounding does not decide the size.
        Get<ToolStripMenuItem>("tlstiPowerTwo").Checked = true;
        Get<ToolStripMenuItem>("tlstiMultipleFour").Checked = false;
        // The prefix is the model name plus an underscore.
        Call("tlstiPrefixTextures_Click_1");
        Assert.Equal(new[] { "obj_a.png", "obj_b.png" }, _model.TextureList);

        foreach (var format in new[] { TextureFormatWrite.DDS_DXT1, TextureFormatWrite.BMP })
        {
            Get<ToolStripComboBox>("tlstcTextureFormats").ComboBox.SelectedItem = format;
            // The textures are written to the output folder in the selected format, and the
            // model's texture names take the new extension.
            Call("tlstiUpdateTextures_ButtonClick");
            string extension = AllTextureWriter.GetExtension(format);
            Assert.Equal(new[] { "obj_a" + extension, "obj_b" + extension }, _model.TextureList);
            ITextureImage written = new TextureCache().GetTexture(Path.Combine(output, "obj_a" + extension));
            // 300x200 rounds each side to its nearest power of two. 300 is 44 from 256 and 212
            // from 512, and 200 is 56 from 256 and 72 from 128, so the result is 256x256.
            Assert.Equal("256x256", new TextureSize(written).ToString());
            Assert.Equal(format == TextureFormatWrite.BMP ? TextureFormat.BMP : TextureFormat.DDS, written.SourceFormat);
        }
        // The chosen size mode is kept in the application settings.
        Assert.Equal(TextureSizeType.PowerTwo, ModelConverterXSettings.Default.LastTextureSizeMode);
    }

    [Fact]
    public void PredictionCountsAndMinimizingLowersTheDrawcalls()
    {
        Form();
        // Moves m3's plain colour into the vertices, which accounts for the 0 colours in the After
        // row.
        Get<CheckBox>("chkColorToVertex").Checked = true;
        // The width changes before auto-predict is switched on and again after it. The second
        // change is the one that predicts.
        Get<ComboBox>("cmbDCMWidth").SelectedIndex = 3;
        Get<CheckBox>("chkAutoPredict").Checked = true;
        Get<ComboBox>("cmbDCMWidth").SelectedIndex = 4; // 512x512, predicted at once
        Assert.True(Get<Button>("cmdMinimizeDrawcalls").Enabled);
        // Before: m3's colour, two textures and three draw calls. After: two textures merged into
        // one, so one draw call.
        Call("cmdPredictDrawcalls_Click");
        var rows = Get<ListView>("lstResult").Items.Cast<ListViewItem>()
            .Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToList();
        // Colors, textures, drawcalls before and after.
        Assert.Equal(new[] { "Before 1 2 3", "After 0 1 1" }, rows);
        Assert.True(Get<Button>("cmdMinimizeDrawcalls").Enabled);

        Call("cmdMinimizeDrawcalls_Click");
        // Minimizing reports a new model. The original keeps its three materials.
        Assert.NotSame(_model, _changed);
        Assert.Equal(1, _changed.GetStatistics().GetStatisticsLod(_changed.GetHighestLod()).DrawCalls);
        Assert.Equal(3, _model.MaterialList.Count);
    }

    [Fact]
    public void ListsAndTextureEditsFollowTheActiveRepresentation()
    {
        // m1's part moves to representation 1. The list shows only what the active one uses, so
        // just b.png appears, in upper case.
        _model.PartList[0].Representation = 1;
        Form();
        Assert.Equal(new[] { "B.PNG" }, Get<ListView>("lstTextures").Items.Cast<ListViewItem>().Select(i => i.Text));
        typeof(MaterialEditorForm).GetMethod("lstTextures_AfterLabelEdit", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(_form, new object[] { _form, new LabelEditEventArgs(0, "c.png") });
        // Renaming label 0 renames b.png in the model's texture list, which still includes a.png
        // from the other representation.
        Assert.Equal(new[] { "a.png", "c.png" }, _model.TextureList);

        _model.ActiveRepresentation = 1;
        // The form refreshes only when notified, after ActiveRepresentation has changed.
        _form.OnRepresentationChanged(1);
        Assert.Equal(new[] { "m1" }, Get<ListView>("lstMaterials").Items.Cast<ListViewItem>().Select(i => i.Text));
    }

    [Fact]
    public void UseLeftUnifiesTheSimilarPair()
    {
        Form();
        var list = Get<ListView>("lstOptimize");
        // m1 and m2 differ only in DiffuseTexture, so they form the single row, grouped under m1.
        // m3 differs in more than one property.
        var row = Assert.Single(list.Items.Cast<ListViewItem>());
        Assert.Equal(new[] { "DiffuseTexture", "a.png", "b.png" }, row.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
        Assert.Equal("m1", row.Group.Header);

        row.Selected = true;
        // Keeping the left value makes m2 the same as m1 and merges it away, so b.png is no longer
        // used and the row disappears.
        Call("mnuUseLeft_Click");
        Assert.Equal(new[] { "m1", "m3" }, _model.MaterialList.Select(m => m.Name));
        Assert.Equal(new[] { "a.png" }, _model.TextureList);
        Assert.Empty(list.Items);
    }

    [Fact]
    public void MaterialConverterConvertsEachDirection()
    {
        Image("n.png", 4, 4, Color.FromArgb(255, 128, 64, 255));
        var material = _model.MaterialList[0];
        material.BumpTexture = "n.png";
        material.DetailTexture = "d.png";
        material.SpecularPower = 64;
        var converter = new MaterialConverter(_cache, _model);
        // Reads through the shared cache, so it sees the converted image and not the file on disk.
        Color Normal() => ((Bitmap)TextureHelper.GetTextureImage("n.png", _model, _cache).Image).GetPixel(1, 1);

        converter.Fs2Msfs();
        Assert.Equal(0.5, material.RoughnessFactor);
        // The conversion moves the old red into alpha, the old alpha into red, inverts green and
        // keeps blue: (255,128,64,255) becomes (128,255,191,255). The texture test uses the same
        // mapping.
        Assert.Equal(Color.FromArgb(128, 255, 191, 255), Normal());
        converter.Msfs2Fs();
        Assert.Equal(64, material.SpecularPower);
        Assert.Equal(Color.FromArgb(255, 128, 64, 255), Normal());

        converter.Fs2AeroFly();
        Assert.Equal(0.5, material.SpecularPower);
        Assert.Equal(Color.FromArgb(128, 255, 191, 255), Normal());
        converter.AeroFly2Fs();
        Assert.Equal(64, material.SpecularPower);

        // X-Plane: the gloss becomes a ratio and goes into the normal map's alpha, and back from there.
        converter.Fs2XPlane();
        // The ratio is SpecularPower over 128, so 64 gives 0.5. 0.5 × 255 = 127.5 is stored in
        // alpha as 127.
        Assert.Equal(0.5, material.SpecularPower);
        Assert.Equal(Color.FromArgb(127, 255, 191, 255), Normal());
        Assert.Equal("", material.DetailTexture);
        converter.XPlane2Fs();
        // Back from alpha: 127/255 × 128 ≈ 63.75. Green returns to 64, but red comes back as 255,
        // not the first 128.
        Assert.Equal(127 / 255.0 * 128, material.SpecularPower, 6);
        Assert.Equal(Color.FromArgb(255, 255, 64, 255), Normal());
    }
}
