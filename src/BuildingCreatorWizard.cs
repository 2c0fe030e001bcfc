/*
 * Shows a window filled by a building creator control, built by designer-style layout code and
 * disposed through the components container.
 */
using EvviRex.Object.Building;
using EvviRex.Utils;

namespace EvviRex.ModelConverterX;

public class BuildingCreatorWizard : FormMemory
{
    private BuildingCreatorControl buildingCreatorControl1;

    public BuildingCreatorWizard()
    {
        InitializeComponent();
    }

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BuildingCreatorWizard));
        this.buildingCreatorControl1 = new EvviRex.Object.Building.BuildingCreatorControl();
        this.SuspendLayout();
        // 
        // buildingCreatorControl1
        // 
        this.buildingCreatorControl1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.buildingCreatorControl1.Location = new System.Drawing.Point(0, 0);
        this.buildingCreatorControl1.Margin = new System.Windows.Forms.Padding(2);
        this.buildingCreatorControl1.Name = "buildingCreatorControl1";
        this.buildingCreatorControl1.Size = new System.Drawing.Size(477, 485);
        this.buildingCreatorControl1.TabIndex = 0;
        // 
        // BuildingCreatorWizard
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.ClientSize = new System.Drawing.Size(477, 485);
        this.Controls.Add(this.buildingCreatorControl1);
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.Name = "BuildingCreatorWizard";
        this.Text = "Building Creator Wizard";
        this.ResumeLayout(false);
    }

    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
        // Nothing assigns components, so only base disposal runs.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
}
