/*
 * Shows the model's diffuse textures as a checklist with 32-pixel thumbnails and returns the names
 * the user checks. A texture starts checked when its name is in the list passed in. The
 * constructor loads each texture through TextureHelper and the cache. After OK, the caller reads
 * SelectedTextures, which is rebuilt from the list view on each read.
 */
using EvviRex.Interfaces.Interfaces;
using EvviRex.Object.DataModel;
using EvviRex.Texture.Object;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace EvviRex.ModelConverterX;

/// <summary>Lets the user check diffuse textures of a model, e.g. those the drawcall minimizer skips.</summary>
public class TextureSelectForm : Form
{
    private readonly ListView lstTextures = new ListView
    {
        CheckBoxes = true, View = View.Details, HeaderStyle = ColumnHeaderStyle.None, FullRowSelect = true,
        Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
        Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(360, 300)
    };

    public TextureSelectForm(ObjectModel objectModel, List<string> selectedTextures, ITextureCache textureCache)
    {
        // The size is set first: anchored controls keep their distances to the edges from here on.
        ClientSize = new System.Drawing.Size(384, 357);
        var cmdOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Location = new System.Drawing.Point(216, 322) };
        var cmdCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Location = new System.Drawing.Point(297, 322) };
        lstTextures.Columns.Add("Texture", 330);
        lstTextures.SmallImageList = new ImageList { ImageSize = new System.Drawing.Size(32, 32) };
        // Items and thumbnails are added in step, so each item's image index equals its position
        // in the list; it is passed as Items.Count before the item is added.
        foreach (string texture in objectModel.DiffuseTextureList)
        {
            // A texture that cannot be loaded shows the checkerboard.
            ITextureImage image = TextureHelper.GetTextureImage(texture, objectModel, textureCache) ?? TextureImage.CreateCheckerBoard(texture);
            // Thumbnails are scaled to exactly 32x32 whatever the image's aspect ratio.
            lstTextures.SmallImageList.Images.Add(image.Resize(32, 32, 0).Image);
            // Matching ignores case, so a selected name that differs only in case is still
            // checked; the item's text stays as the model spells it.
            lstTextures.Items.Add(new ListViewItem(texture, lstTextures.Items.Count)
            {
                Checked = selectedTextures.Contains(texture, StringComparer.OrdinalIgnoreCase)
            });
        }

        Controls.AddRange(new Control[] { lstTextures, cmdOK, cmdCancel });
        AcceptButton = cmdOK;
        CancelButton = cmdCancel;
        MinimizeBox = ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "Select textures";
    }

    /// <summary>
    /// Names come back in list order with the model's spelling, not the spelling of the list passed
    /// in.
    /// </summary>
    public List<string> SelectedTextures => lstTextures.CheckedItems.Cast<ListViewItem>().Select(i => i.Text).ToList();
}
