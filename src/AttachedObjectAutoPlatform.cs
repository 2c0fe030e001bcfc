/*
 * A modal dialog that chooses how automatic platforms pick their polygons. After it closes, the
 * caller reads NormalUpwards, FilterMaterial and MaterialName, and the OK and Cancel buttons set
 * the dialog result.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace EvviRex.ModelConverterX;

/// <summary>
/// Asks which polygons the automatic platforms are made from: only those facing upwards, only those of one
/// material, or both.
/// </summary>
public class AttachedObjectAutoPlatform : Form
{
    private CheckBox chkNormalUpwards;
    private CheckBox chkFilterMaterial;
    private ComboBox cmbMaterial;
    private Button cmdOK;
    private Button cmdCancel;

    public AttachedObjectAutoPlatform(List<string> materialNames)
    {
        InitializeComponent();
        cmbMaterial.Items.AddRange(materialNames.ToArray());
        // When the list is empty, nothing is selected, so MaterialName stays null and the material
        // checkbox is disabled.
        if (cmbMaterial.Items.Count > 0)
            cmbMaterial.SelectedIndex = 0;
        chkFilterMaterial.Enabled = cmbMaterial.Items.Count > 0;
    }

    public bool NormalUpwards => chkNormalUpwards.Checked;

    public bool FilterMaterial => chkFilterMaterial.Checked;

    public string MaterialName => cmbMaterial.SelectedItem as string;

    private void chkFilterMaterial_CheckedChanged(object sender, System.EventArgs e)
    {
        // The combo box starts disabled and is enabled only while the checkbox is ticked.
        cmbMaterial.Enabled = chkFilterMaterial.Checked;
    }

    private void InitializeComponent()
    {
        this.chkNormalUpwards = new System.Windows.Forms.CheckBox();
        this.chkFilterMaterial = new System.Windows.Forms.CheckBox();
        this.cmbMaterial = new System.Windows.Forms.ComboBox();
        this.cmdOK = new System.Windows.Forms.Button();
        this.cmdCancel = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // chkNormalUpwards
        // 
        this.chkNormalUpwards.AutoSize = true;
        this.chkNormalUpwards.Checked = true;
        this.chkNormalUpwards.Location = new System.Drawing.Point(12, 12);
        this.chkNormalUpwards.Name = "chkNormalUpwards";
        this.chkNormalUpwards.TabIndex = 0;
        this.chkNormalUpwards.Text = "Only polygons facing upwards";
        // 
        // chkFilterMaterial
        // 
        this.chkFilterMaterial.AutoSize = true;
        this.chkFilterMaterial.Location = new System.Drawing.Point(12, 40);
        this.chkFilterMaterial.Name = "chkFilterMaterial";
        this.chkFilterMaterial.TabIndex = 1;
        this.chkFilterMaterial.Text = "Only polygons with the material";
        this.chkFilterMaterial.CheckedChanged += new System.EventHandler(this.chkFilterMaterial_CheckedChanged);
        // 
        // cmbMaterial
        // 
        this.cmbMaterial.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cmbMaterial.Enabled = false;
        this.cmbMaterial.Location = new System.Drawing.Point(30, 66);
        this.cmbMaterial.Name = "cmbMaterial";
        this.cmbMaterial.Size = new System.Drawing.Size(242, 21);
        this.cmbMaterial.TabIndex = 2;
        // 
        // cmdOK
        // 
        this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.cmdOK.Location = new System.Drawing.Point(116, 104);
        this.cmdOK.Name = "cmdOK";
        this.cmdOK.Size = new System.Drawing.Size(75, 25);
        this.cmdOK.TabIndex = 3;
        this.cmdOK.Text = "OK";
        // 
        // cmdCancel
        // 
        this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cmdCancel.Location = new System.Drawing.Point(197, 104);
        this.cmdCancel.Name = "cmdCancel";
        this.cmdCancel.Size = new System.Drawing.Size(75, 25);
        this.cmdCancel.TabIndex = 4;
        this.cmdCancel.Text = "Cancel";
        // 
        // AttachedObjectAutoPlatform
        // 
        this.AcceptButton = this.cmdOK;
        this.CancelButton = this.cmdCancel;
        this.ClientSize = new System.Drawing.Size(284, 141);
        this.Controls.Add(this.chkNormalUpwards);
        this.Controls.Add(this.chkFilterMaterial);
        this.Controls.Add(this.cmbMaterial);
        this.Controls.Add(this.cmdOK);
        this.Controls.Add(this.cmdCancel);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "AttachedObjectAutoPlatform";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Auto platform";
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
