/*
 * Shows fixed licence text in a read-only box with two buttons whose DialogResult values end
 * ShowDialog: Accept or Enter returns OK, while Decline, Escape or closing the window returns
 * Cancel.
 */
using System.Windows.Forms;

namespace EvviRex.ModelConverterX;

/// <summary>
/// Shows the licence terms; Accept closes it with DialogResult.OK, Decline with DialogResult.Cancel.
/// </summary>
public class LicenseForm : Form
{
    private TextBox txtLicense;
    private Button cmdAccept;
    private Button cmdDecline;

    public LicenseForm()
    {
        InitializeComponent();
        // Paragraphs are separated by a blank line, and this constructor is the only place the
        // wording is set.
        txtLicense.Text = string.Join("\r\n\r\n",
            "ModelConverterX licence",
            "You may use ModelConverterX free of charge to convert and edit scenery models, and you may use, share " +
            "and sell the models and scenery you make with it.",
            "You may not sell ModelConverterX itself, nor pass on altered copies of it.",
            "ModelConverterX is provided as is, without warranty of any kind. Its authors are not liable for any " +
            "damage or loss arising from its use.",
            "Accepting these terms is a condition of using ModelConverterX. Choose Accept to accept them and " +
            "start the program, or Decline to close it.");
    }

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseForm));
        this.txtLicense = new System.Windows.Forms.TextBox();
        this.cmdAccept = new System.Windows.Forms.Button();
        this.cmdDecline = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // txtLicense
        // 
        this.txtLicense.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
        this.txtLicense.Location = new System.Drawing.Point(12, 12);
        this.txtLicense.Multiline = true;
        this.txtLicense.Name = "txtLicense";
        this.txtLicense.ReadOnly = true;
        this.txtLicense.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
        this.txtLicense.Size = new System.Drawing.Size(460, 250);
        this.txtLicense.TabIndex = 2;
        // 
        // cmdAccept
        // 
        this.cmdAccept.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.cmdAccept.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.cmdAccept.Location = new System.Drawing.Point(316, 274);
        this.cmdAccept.Name = "cmdAccept";
        this.cmdAccept.Size = new System.Drawing.Size(75, 25);
        this.cmdAccept.TabIndex = 0;
        this.cmdAccept.Text = "Accept";
        // 
        // cmdDecline
        // 
        this.cmdDecline.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.cmdDecline.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cmdDecline.Location = new System.Drawing.Point(397, 274);
        this.cmdDecline.Name = "cmdDecline";
        this.cmdDecline.Size = new System.Drawing.Size(75, 25);
        this.cmdDecline.TabIndex = 1;
        this.cmdDecline.Text = "Decline";
        // 
        // LicenseForm
        // 
        this.AcceptButton = this.cmdAccept;
        this.CancelButton = this.cmdDecline;
        this.ClientSize = new System.Drawing.Size(484, 311);
        this.Controls.Add(this.txtLicense);
        this.Controls.Add(this.cmdAccept);
        this.Controls.Add(this.cmdDecline);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "LicenseForm";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "ModelConverterX licence";
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
