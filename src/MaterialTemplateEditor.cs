/*
 * Lets the user pick a material, check some of its editable properties and save them, with their
 * current values, as a named template file; existing templates can be renamed or deleted. The
 * caller's template list is changed in place, so the caller sees every addition and removal once
 * the dialog closes. Each change goes through UpdateTemplates, which rebinds the list box and
 * refreshes the value list and name box from the selection. Properties are kept as the text "Name
 * = value" shown in the checked list, and cmdMake_Click splits that text back into key and value.
 */
using EvviRex.Object.DataModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EvviRex.ModelConverterX;

/// <summary>
/// Makes material templates from checked properties of a material, renames and deletes them. Each template is an
/// .mcxmat file in the templates folder; the list passed in is edited in place.
/// </summary>
public class MaterialTemplateEditor : Form
{
    private readonly List<MaterialTemplate> _templates;
    private readonly ListBox lstTemplates = new ListBox { Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(220, 200), IntegralHeight = false };
    private readonly ListBox lstValues = new ListBox { Location = new System.Drawing.Point(12, 218), Size = new System.Drawing.Size(220, 122), IntegralHeight = false };
    private readonly ComboBox cmbMaterials = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(244, 12), Width = 300 };
    private readonly CheckedListBox lstProperties = new CheckedListBox { CheckOnClick = true, Location = new System.Drawing.Point(244, 40), Size = new System.Drawing.Size(300, 270), IntegralHeight = false };
    private readonly TextBox txtName = new TextBox { Location = new System.Drawing.Point(290, 318), Width = 254 };

    public MaterialTemplateEditor(List<MaterialTemplate> templates, List<Material> materials)
    {
        _templates = templates;
        var cmdMake = MakeButton("Make template", 244, 138);
        var cmdRename = MakeButton("Rename", 12, 75);
        var cmdDelete = MakeButton("Delete", 93, 75);
        var cmdClose = MakeButton("Close", 469, 75);
        cmdClose.DialogResult = DialogResult.Cancel;
        cmdMake.Click += this.cmdMake_Click;
        cmdRename.Click += this.cmdRename_Click;
        cmdDelete.Click += this.cmdDelete_Click;
        lstTemplates.SelectedIndexChanged += this.lstTemplates_SelectedIndexChanged;
        cmbMaterials.SelectedIndexChanged += this.cmbMaterials_SelectedIndexChanged;
        Controls.AddRange(new Control[]
        {
            lstTemplates, lstValues, cmbMaterials, lstProperties,
            new Label { Text = "Name:", Location = new System.Drawing.Point(244, 321), AutoSize = true }, txtName,
            cmdMake, cmdRename, cmdDelete, cmdClose
        });
        CancelButton = cmdClose;
        ClientSize = new System.Drawing.Size(556, 385);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = MinimizeBox = ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "Material templates";

        // Selecting the first material raises SelectedIndexChanged, which fills the property list;
        // with no materials, both the combo box and the property list stay empty.
        cmbMaterials.Items.AddRange(materials.ToArray());
        if (materials.Count > 0)
        {
            cmbMaterials.SelectedIndex = 0;
        }

        UpdateTemplates(null);
    }

    private static Button MakeButton(string text, int x, int width) => new Button { Text = text, Location = new System.Drawing.Point(x, 350), Width = width };

    private void UpdateTemplates(MaterialTemplate selected)
    {
        // A copy each time: bound again, the same list keeps its old position under Mono, past the end once it shrank.
        lstTemplates.DisplayMember = "Name";
        lstTemplates.DataSource = _templates.ToList();
        // The copy holds the same template objects, so the selected one is found in it by
        // reference.
        lstTemplates.SelectedItem = selected;
        // This is called directly so the value list and name box follow the selection even if
        // rebinding raised no change event.
        lstTemplates_SelectedIndexChanged(null, EventArgs.Empty);
    }

    private void lstTemplates_SelectedIndexChanged(object sender, EventArgs e)
    {
        // With no template selected, the value list is emptied but txtName keeps whatever it
        // holds.
        lstValues.Items.Clear();
        if (lstTemplates.SelectedItem is MaterialTemplate template)
        {
            txtName.Text = template.Name;
            lstValues.Items.AddRange(template.Values.Select(v => $"{v.Key} = {v.Value}").ToArray());
        }
    }

    private void cmbMaterials_SelectedIndexChanged(object sender, EventArgs e)
    {
        lstProperties.Items.Clear();
        var material = (Material)cmbMaterials.SelectedItem;
        foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(material))
        {
            // Only browsable, writable properties other than Name are listed, and values are
            // written with the invariant culture, so a value such as 1.5 reads the same on every
            // system.
            if (p.IsBrowsable && !p.IsReadOnly && p.Name != nameof(Material.Name))
            {
                lstProperties.Items.Add($"{p.Name} = {p.Converter.ConvertToInvariantString(p.GetValue(material))}");
            }
        }
    }

    /// <summary>The template file of a name: the name with the characters a file name cannot hold made '_'.</summary>
    private static string GetFileName(string name) => Path.Combine(MaterialTemplate.DefaultFolder,
        string.Concat(name.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c)) + ".mcxmat");

    private void cmdMake_Click(object sender, EventArgs e)
    {
        string name = txtName.Text.Trim();
        // Both a name and at least one checked property are needed.
        if (name.Length == 0 || lstProperties.CheckedItems.Count == 0)
        {
            MessageBox.Show(@"Please check the properties the template sets and enter its name", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        var template = new MaterialTemplate { Name = name };
        foreach (string item in lstProperties.CheckedItems)
        {
            // The split is at the first " = ": property names have no spaces, so any " = " inside
            // a value stays part of the value.
            int split = item.IndexOf(" = ", StringComparison.Ordinal);
            template.Values.Add(new KeyValuePair<string, string>(item.Substring(0, split), item.Substring(split + 3)));
        }

        // A template of the same file is replaced.
        string file = GetFileName(name);
        // CreateDirectory does nothing when the folder already exists.
        Directory.CreateDirectory(MaterialTemplate.DefaultFolder);
        template.Save(file);
        // Old templates are matched by file path, ignoring case, so names that map to one file
        // replace each other: "Red/Glass" and "Red_Glass" both give Red_Glass.mcxmat.
        _templates.RemoveAll(t => string.Equals(t.FileName, file, StringComparison.OrdinalIgnoreCase));
        _templates.Add(template);
        UpdateTemplates(template);
    }

    private void cmdRename_Click(object sender, EventArgs e)
    {
        string name = txtName.Text.Trim();
        if (lstTemplates.SelectedItem is MaterialTemplate template && name.Length > 0)
        {
            // The old file is deleted before saving to the new name's file, so a rename that keeps
            // the same file name just rewrites that one file.
            File.Delete(template.FileName);
            template.Name = name;
            template.Save(GetFileName(name));
            UpdateTemplates(template);
        }
    }

    private void cmdDelete_Click(object sender, EventArgs e)
    {
        if (lstTemplates.SelectedItem is MaterialTemplate template
            && MessageBox.Show($"Delete the template {template.Name}?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
        {
            // The file is deleted before the entry leaves the list, and the selection is cleared
            // afterwards.
            File.Delete(template.FileName);
            _templates.Remove(template);
            UpdateTemplates(null);
        }
    }
}
