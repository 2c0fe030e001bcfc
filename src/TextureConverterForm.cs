/*
 * Previews one texture image in a resizable window and writes it to a file the user picks. The
 * constructor lays out a zoomed picture, an info line, a format list filled from
 * TextureFormatWrite and a save button. The button's handler takes the selected format and offers
 * a save dialog whose filter and suggested name use that format's extension. It then hands the
 * image, the chosen path and the format to a new AllTextureWriter. Nothing is written when the
 * dialog is cancelled.
 */
using EvviRex.Texture.Object;
using EvviRex.Texture.Writer;
using System;
using System.IO;
using System.Windows.Forms;

namespace EvviRex.ModelConverterX;

/// <summary>Shows a texture with its size and format, and saves it as a file in a chosen format.</summary>
public class TextureConverterForm : Form
{
    private readonly ITextureImage _image;
    /// <summary>
    /// A field rather than a local, because the save handler must read the chosen format later.
    /// </summary>
    private readonly ComboBox cmbFormat = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Anchor = AnchorStyles.Bottom | AnchorStyles.Left, Location = new System.Drawing.Point(12, 332), Width = 150 };

    public TextureConverterForm(ITextureImage image)
    {
        // The size is set first: anchored controls keep their distances to the edges from here on.
        ClientSize = new System.Drawing.Size(384, 366);
        _image = image;
        var picture = new PictureBox
        {
            Image = image.Image, SizeMode = PictureBoxSizeMode.Zoom, BorderStyle = BorderStyle.FixedSingle,
            Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
            Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(360, 290)
        };
        var lblInfo = new Label
        {
            Text = $"{new TextureSize(image)}, {image.SourceFormat}, {image.Path}", AutoEllipsis = true,
            Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right, Location = new System.Drawing.Point(12, 308), Size = new System.Drawing.Size(360, 18)
        };
        var cmdSave = new Button { Text = "Save as...", Anchor = AnchorStyles.Bottom | AnchorStyles.Left, Location = new System.Drawing.Point(170, 331) };
        cmdSave.Click += this.cmdSave_Click;
        // Binding the enum values makes each item a boxed TextureFormatWrite, which the save
        // handler casts straight back to the enum.
        cmbFormat.DataSource = Enum.GetValues(typeof(TextureFormatWrite));
        Controls.AddRange(new Control[] { picture, lblInfo, cmbFormat, cmdSave });
        Text = "Texture - " + Path.GetFileName(image.Path);
    }

    private void cmdSave_Click(object sender, EventArgs e)
    {
        var format = (TextureFormatWrite)cmbFormat.SelectedItem;
        string extension = AllTextureWriter.GetExtension(format);
        // The filter offers only the chosen format. The suggested name is the source file's name
        // with that format's extension in place of its own.
        using (var dialog = new SaveFileDialog { Filter = $"{format} (*{extension})|*{extension}", FileName = Path.GetFileNameWithoutExtension(_image.Path) + extension })
        {
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                new AllTextureWriter().Write(_image, dialog.FileName, format);
            }
        }
    }
}
