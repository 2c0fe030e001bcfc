/*
 * Fills the grid from the object's season settings, one row per Season value in enum order, and on
 * OK reads each row back by its position into the same settings. Closing with Cancel writes
 * nothing, so the settings stay as they were.
 */
using System;
using System.Windows.Forms;
using EvviRex.Object.DataModel;
using EvviRex.Utils;

namespace EvviRex.ModelConverterX;

/// <summary>
/// Edits which seasons an object's seasonal textures are shown in and from which day of the year to which. OK stores
/// the rows in the object's SeasonSettings; Cancel leaves them.
/// </summary>
public class SeasonsEditorForm : Form
{
    private readonly ObjectModel _objectModel;
    private DataGridView gridSeasons;
    private Button cmdOK;
    private Button cmdCancel;

    public SeasonsEditorForm(ObjectModel objectModel)
    {
        _objectModel = objectModel;
        InitializeComponent();
        foreach (Season season in Enum.GetValues(typeof(Season)))
        {
            gridSeasons.Rows.Add(season.ToString(), objectModel.SeasonSettings.IsActive(season),
                objectModel.SeasonSettings.StartDay(season), objectModel.SeasonSettings.EndDay(season));
        }
    }

    private void cmdOK_Click(object sender, EventArgs e)
    {
        // Commits a cell that is still being edited, so the loop below reads its new value.
        gridSeasons.EndEdit();
        foreach (DataGridViewRow row in gridSeasons.Rows)
        {
            // The row's position stands for the season, matching the order in which the
            // constructor added the rows.
            _objectModel.SeasonSettings.SetSeason((Season)row.Index, Convert.ToBoolean(row.Cells[1].Value),
                Convert.ToInt32(row.Cells[2].Value), Convert.ToInt32(row.Cells[3].Value));
        }
    }

    private void InitializeComponent()
    {
        this.gridSeasons = new System.Windows.Forms.DataGridView();
        this.cmdOK = new System.Windows.Forms.Button();
        this.cmdCancel = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // gridSeasons
        // 
        this.gridSeasons.AllowUserToAddRows = false;
        this.gridSeasons.AllowUserToDeleteRows = false;
        this.gridSeasons.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
        this.gridSeasons.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            new System.Windows.Forms.DataGridViewTextBoxColumn { HeaderText = "Season", ReadOnly = true, Width = 90 },
            new System.Windows.Forms.DataGridViewCheckBoxColumn { HeaderText = "Active", Width = 50 },
            new DataGridViewNumericUpDownColumn { HeaderText = "First day", Minimum = 1, Maximum = 365, Width = 70 },
            new DataGridViewNumericUpDownColumn { HeaderText = "Last day", Minimum = 1, Maximum = 365, Width = 70 }});
        this.gridSeasons.Location = new System.Drawing.Point(12, 12);
        this.gridSeasons.Name = "gridSeasons";
        this.gridSeasons.RowHeadersVisible = false;
        this.gridSeasons.Size = new System.Drawing.Size(300, 150);
        this.gridSeasons.TabIndex = 0;
        // 
        // cmdOK
        // 
        this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.cmdOK.Location = new System.Drawing.Point(156, 170);
        this.cmdOK.Name = "cmdOK";
        this.cmdOK.Size = new System.Drawing.Size(75, 25);
        this.cmdOK.TabIndex = 1;
        this.cmdOK.Text = "OK";
        this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
        // 
        // cmdCancel
        // 
        this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cmdCancel.Location = new System.Drawing.Point(237, 170);
        this.cmdCancel.Name = "cmdCancel";
        this.cmdCancel.Size = new System.Drawing.Size(75, 25);
        this.cmdCancel.TabIndex = 2;
        this.cmdCancel.Text = "Cancel";
        // 
        // SeasonsEditorForm
        // 
        this.AcceptButton = this.cmdOK;
        this.CancelButton = this.cmdCancel;
        this.ClientSize = new System.Drawing.Size(324, 207);
        this.Controls.Add(this.gridSeasons);
        this.Controls.Add(this.cmdOK);
        this.Controls.Add(this.cmdCancel);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
        this.Name = "SeasonsEditorForm";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Define seasons";
        this.ResumeLayout(false);
    }
}
