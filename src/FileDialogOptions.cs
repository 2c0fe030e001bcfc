using EvviRex.Interfaces.Interfaces;
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.IO;
using System.Windows.Forms;

namespace EvviRex.ModelConverterX;

/// <summary>
/// A file dialog over the formats of a reader or writer: the dialog's file type picks the format. Once a file is
/// chosen, the settings of the reader or writer are shown to be checked before it runs.
/// </summary>
public class FileDialogOptions : IDisposable
{
    private readonly IReaderWriterInfo _readerWriterInfo;
    private readonly ISettingsWrapper _settingsWrapper;

    public FileDialogOptions(CommonFileDialog commonFileDialog, IReaderWriterInfo readerWriterInfo, ISettingsWrapper settingsWrapper)
    {
        CommonFileDialog = commonFileDialog;
        _readerWriterInfo = readerWriterInfo;
        _settingsWrapper = settingsWrapper;
        var descriptions = readerWriterInfo.GetDescriptions();
        var extensions = readerWriterInfo.GetExtensions();
        for (int i = 0; i < descriptions.Count; i++)
            commonFileDialog.Filters.Add(new CommonFileDialogFilter($"{descriptions[i]} (*{extensions[i]})", "*" + extensions[i]));
    }

    public CommonFileDialog CommonFileDialog { get; }

    public string FileName => CommonFileDialog.FileName;

    /// <summary>The format of the chosen file type.</summary>
    public ShortFormat SelectedFormat => _readerWriterInfo.GetShortFormats()[CommonFileDialog.SelectedFileTypeIndex - 1];

    /// <summary>Shows the file dialog, then the settings; true when the user accepted both.</summary>
    public bool ShowDialog(IWin32Window owner)
    {
        if (CommonFileDialog.ShowDialog(owner) != CommonFileDialogResult.Ok)
            return false;
        using (var settings = new SettingsForm("Settings for " + Path.GetFileName(FileName), false, _settingsWrapper))
            return settings.ShowDialog(owner) == DialogResult.OK;
    }

    public void Dispose() => CommonFileDialog.Dispose();
}
