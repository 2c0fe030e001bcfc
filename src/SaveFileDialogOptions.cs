using EvviRex.Interfaces.Interfaces;
using EvviRex.Object.Writer;
using Microsoft.WindowsAPICodePack.Dialogs;
using Microsoft.WindowsAPICodePack.Shell;

namespace EvviRex.ModelConverterX
{
    /// <summary>
    /// CommonSaveFileDialog Options, writing a model
    /// </summary>
    public class SaveFileDialogOptions : FileDialogOptions
    {
        /// <summary>
        /// Constructor of SaveFileDialogOptions
        /// </summary>
        /// <param name="objectWriterInfo">the name and file extensions writer</param>
        public SaveFileDialogOptions(IReaderWriterInfo objectWriterInfo)
            : base(new CommonSaveFileDialog(), objectWriterInfo, new ObjectWriterSettingsWrapper())
        {
            ((CommonSaveFileDialog)CommonFileDialog).AlwaysAppendDefaultExtension = true;
        }
    }
}
