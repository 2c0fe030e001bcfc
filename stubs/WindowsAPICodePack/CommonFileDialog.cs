// Stand-in for the Windows API Code Pack (Microsoft.WindowsAPICodePack.Dialogs and .Shell), whose common file
// dialogs run on Windows only and which no package registry here serves. It is compiled into ModelConverterX,
// wraps WinForms' file dialogs and has only the members the program calls.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult
    {
        None,
        Ok,
        Cancel
    }

    /// <summary>A file type of the dialog: its name and extensions ("*.x" or "x", several separated by ',' or ';').</summary>
    public class CommonFileDialogFilter
    {
        public CommonFileDialogFilter(string rawDisplayName, string extensionList)
        {
            DisplayName = rawDisplayName;
            Extensions = new Collection<string>(extensionList.Split(',', ';').Select(e => e.Trim().TrimStart('*', '.')).ToList());
        }

        public string DisplayName { get; }

        public Collection<string> Extensions { get; }
    }

    public abstract class CommonFileDialog : IDisposable
    {
        private readonly FileDialog _dialog;

        protected CommonFileDialog(FileDialog dialog)
        {
            _dialog = dialog;
        }

        public string Title { get => _dialog.Title; set => _dialog.Title = value; }

        public Collection<CommonFileDialogFilter> Filters { get; } = new Collection<CommonFileDialogFilter>();

        /// <summary>The chosen file type, from 1.</summary>
        public int SelectedFileTypeIndex { get; set; } = 1;

        public string FileName { get; private set; } = string.Empty;

        public CommonFileDialogResult ShowDialog(IWin32Window owner)
        {
            _dialog.Filter = string.Join("|", Filters.Select(f => f.DisplayName + "|" + string.Join(";", f.Extensions.Select(e => "*." + e))));
            _dialog.FilterIndex = SelectedFileTypeIndex;
            if (_dialog.ShowDialog(owner) != DialogResult.OK)
                return CommonFileDialogResult.Cancel;
            SelectedFileTypeIndex = _dialog.FilterIndex;
            FileName = Completed(_dialog.FileName);
            return CommonFileDialogResult.Ok;
        }

        protected virtual string Completed(string fileName) => fileName;

        public void Dispose() => _dialog.Dispose();
    }

    public class CommonSaveFileDialog : CommonFileDialog
    {
        public CommonSaveFileDialog()
            : base(new SaveFileDialog())
        {
        }

        /// <summary>Whether the chosen file type's extension is added to a file name that does not end in it.</summary>
        public bool AlwaysAppendDefaultExtension { get; set; }

        protected override string Completed(string fileName)
        {
            var extension = "." + Filters.ElementAtOrDefault(SelectedFileTypeIndex - 1)?.Extensions.FirstOrDefault();
            return AlwaysAppendDefaultExtension && extension.Length > 1 && !fileName.EndsWith(extension, StringComparison.OrdinalIgnoreCase)
                ? fileName + extension : fileName;
        }
    }
}

namespace Microsoft.WindowsAPICodePack.Shell
{
    // SaveFileDialogOptions.cs imports this namespace without using a type of it; a namespace exists only with a type.
    internal static class ShellNamespace
    {
    }
}
