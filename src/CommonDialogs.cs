/*
 * Shows an open-file dialog that reopens the last file's folder and last filter, then saves the
 * chosen filter index when confirmed.
 */
using System;
using System.IO;
using System.Windows.Forms;

using EvviRex.Utils;

namespace EvviRex.ModelConverterX;

internal static class CommonDialogs
{
    public static string SelectFileToImport(string filter)
    {
        using OpenFileDialog dlg = new OpenFileDialog();
        dlg.Filter = filter;
        dlg.FilterIndex = ModelConverterXSettings.Default.LastReaderIndex;
        string LastFile = ModelConverterXSettings.Default.LastFile;
        // Trims null, tab, newline and space padding so a stored path can still match File.Exists.
        LastFile = LastFile.Trim(new char[] { '\0', '\t', '\r', '\n', ' ' });
        // A missing or empty stored path leaves the dialog's default starting folder.
        if (File.Exists(LastFile))
        {
            dlg.InitialDirectory = Path.GetDirectoryName(LastFile);
        }

        if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
            ModelConverterXSettings.Default.LastReaderIndex = dlg.FilterIndex;
            return dlg.FileName;
        }
        else
        {
            // On cancel the caller gets null and the saved filter index is left unchanged.
            return null;
        }
    }
}
