/*
 * A fixed-size modal dialog that collects a find text and a replacement text for renaming texture
 * names. The caller reads FindText and ReplaceWithText after ShowDialog returns OK.
 */
using System.Windows.Forms;

namespace EvviRex.ModelConverterX;

/// <summary>Asks for the text to find in the texture names and the text to replace it with.</summary>
public class TextureRenameForm : Form
{
    private readonly TextBox txtFind = new TextBox { Location = new System.Drawing.Point(110, 12), Width = 220 };
    private readonly TextBox txtReplace = new TextBox { Location = new System.Drawing.Point(110, 40), Width = 220 };

    public TextureRenameForm()
    {
        // Giving the buttons a DialogResult closes the dialog with that result on click, so no
        // click handlers are needed.
        var cmdOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(174, 72) };
        var cmdCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(255, 72) };
        Controls.AddRange(new Control[]
        {
            new Label { Text = "Find:", Location = new System.Drawing.Point(12, 15), AutoSize = true }, txtFind,
            new Label { Text = "Replace with:", Location = new System.Drawing.Point(12, 43), AutoSize = true }, txtReplace,
            cmdOK, cmdCancel
        });
        AcceptButton = cmdOK;
        CancelButton = cmdCancel;
        ClientSize = new System.Drawing.Size(342, 107);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = MinimizeBox = ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "Rename textures";
    }

    /// <summary>
    /// Read straight from the text box, so an empty find text is passed on as it is.
    /// </summary>
    public string FindText => txtFind.Text;

    public string ReplaceWithText => txtReplace.Text;
}
