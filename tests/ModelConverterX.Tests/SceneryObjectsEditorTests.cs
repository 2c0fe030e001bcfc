/*
 * Opens the main window with one imported model, starts the Scenery Objects Editor from its second
 * top-level menu, and answers each open-file dialog through Dialogs.OnDialog. Private controls and
 * the editor's current scenery are read by reflection. The preferred simulator version is set to
 * FS2004 for the test and restored in finally. A separate test checks FSXtoFS2004 against one
 * fixed GUID.
 */
using EvviRex.Object.DataModel;
using EvviRex.Utils.FS;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace EvviRex.ModelConverterX.Tests;

public class SceneryObjectsEditorTests : TempFolder
{
    /// <summary>A .x file named name holding one triangle per mesh.</summary>
    private string Model(string name, int meshes = 1)
    {
        var file = Path.Combine(_folder, name + ".x");
        // Writes a text DirectX file with one frame. Each mesh has vertices (0,0,0), (1,0,0) and
        // (0,1,0) and one face 0,1,2. The meshes argument repeats the mesh, so Model("d", 2) loads
        // as two parts.
        File.WriteAllText(file, "xof 0303txt 0032\nFrame F {" + string.Concat(Enumerable.Repeat(
            " Mesh { 3; 0;0;0;, 1;0;0;, 0;1;0;; 1; 3;0,1,2;; }", meshes)) + " }\n");
        return file;
    }

    private string Bad()
    {
        var file = Path.Combine(_folder, "bad.x");
        File.WriteAllText(file, "not a model");
        return file;
    }

    private static T Field<T>(object o, string name) =>
        (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);

    /// <summary>
    /// Lists every descendant depth-first, each parent before its children.
    /// </summary>
    private static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

    /// <summary>
    /// Clicks the button; the file dialog it opens is answered with the files. The dialog opens in the first file's
    /// folder, as after a file was opened (Mono's dialog stops at a missing ~/Desktop otherwise).
    /// </summary>
    private static void ClickAnsweringFileDialog(ToolStripButton button, params string[] files)
    {
        ModelConverterXSettings.Default.LastFile = files[0];
        using (Dialogs.OnDialog(dialog =>
        {
            // The file-name box is the plain ComboBox in DropDown style. Several files go in as
            // quoted names separated by spaces.
            All(dialog).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown)
                .Text = string.Join(" ", files.Select(f => "\"" + f + "\""));
            All(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == "Open").PerformClick();
        }))
            button.PerformClick();
    }

    [Fact]
    public void ListsMergesSelectsReplacesAndRemovesObjectsOfTheMainWindowsScenery()
    {
        var settings = new FsUtilsSettingsWrapper();
        var version = settings.PreferredFsVersion;
        // FS2004 makes the GUID column use the format that FSXtoFS2004 gives.
        settings.PreferredFsVersion = FsVersion.MicrosoftFlightSimulator2004;
        var main = new MainForm();
        try
        {
            main.Show();
            main.OnImportObject(Model("a"));
            ((ToolStripMenuItem)main.MainMenuStrip.Items[1]).DropDownItems.Cast<ToolStripItem>()
                .Single(i => i.Text == "&Scenery Objects Editor...").PerformClick();
            // The editor is the main window's only owned form.
            var editor = (SceneryObjectsEditor)main.OwnedForms.Single();
            var list = Field<ListView>(editor, "lstObjects");
            var scenery = Field<Scenery>(editor, "_currentScenery");
            string[] Names() => list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();

            // A file that cannot be read adds nothing; the list is sorted by name ignoring case.
            ClickAnsweringFileDialog(Field<ToolStripButton>(editor, "cmdMerge"), Model("c"), Model("B"), Bad());
            Assert.Equal(new[] { "a", "B", "c" }, Names());
            Assert.Equal(scenery.SortedObjectModelList[1].Guid.ToString().FSXtoFS2004(), list.Items[1].SubItems[1].Text);

            list.Items[1].Selected = true;
            // Selecting an object puts its name into the main window's title.
            Assert.Equal("B - ModelConverterX", main.Text);

            list.Items[2].Selected = true;
            var c = scenery.SortedObjectModelList[2];
            var b = scenery.SortedObjectModelList[1];
            // Placements for c and B exist before the replace and remove steps, so the test can
            // check what happens to them.
            scenery.AddItem(new ObjectPlacement(45.5, 7.25, c.Guid));
            scenery.AddItem(new ObjectPlacement(1, 2, b.Guid));
            // Replacing the selected c keeps its name, GUID and placement but takes d's two
            // meshes.
            ClickAnsweringFileDialog(Field<ToolStripButton>(editor, "cmdReplace"), Model("d", 2));
            var replaced = scenery.ObjectModelList.Single(m => m.Name == "c");
            Assert.NotSame(c, replaced);
            Assert.Equal(c.Guid, replaced.Guid);
            Assert.Equal(2, replaced.PartList.Count);
            Assert.Equal(45.5, scenery.PlacementList.Single(p => p.Guid == c.Guid).Latitude);
            Assert.Equal("c - ModelConverterX", main.Text);
            Assert.Equal(new[] { "a", "B", "c" }, Names());

            list.Items[1].Selected = true;
            // Removing B also removes its placements. Selection and the title move to the first
            // row, a.
            Field<ToolStripButton>(editor, "cmdRemove").PerformClick();
            Assert.Equal(new[] { "a", "c" }, Names());
            Assert.DoesNotContain(scenery.PlacementList, p => p.Guid == b.Guid);
            Assert.Equal("a - ModelConverterX", main.Text);
            Assert.True(list.Items[0].Selected);

            // While a preview loads, the list and buttons are disabled, and they are enabled again
            // afterwards.
            editor.OnLoadPreviewState(true);
            Assert.False(list.Enabled || Field<ToolStripButton>(editor, "cmdMerge").Enabled);
            editor.OnLoadPreviewState(false);
            Assert.True(list.Enabled && Field<ToolStripButton>(editor, "cmdRemove").Enabled);
            editor.Close();
        }
        finally
        {
            main.Close();
            settings.PreferredFsVersion = version;
        }
    }

    [Fact]
    public void FSXtoFS2004WritesTheGuidBytesAsFourLittleEndianWords()
    {
        // The GUID bytes 04 03 02 01 06 05 08 07 09 0a 0b 0c 0d 0e 0f 10 are read as four
        // little-endian 32-bit words. For example, 06 05 08 07 gives 07080506.
        Assert.Equal("01020304 07080506 0c0b0a09 100f0e0d", "01020304-0506-0708-090a-0b0c0d0e0f10".FSXtoFS2004());
    }
}
