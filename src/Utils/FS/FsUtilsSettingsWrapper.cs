/*
 * Exposes the simulator settings through ISettingsWrapper, with Description and Category
 * attributes for a property grid. Each property passes straight through to the shared
 * FsUtilsSettings.Default instance. A change made here is therefore seen at once by every other
 * reader of that instance.
 */
using EvviRex.Interfaces.Interfaces;
using System.ComponentModel;

namespace EvviRex.Utils.FS
{
    /// <summary>
    /// The simulator the user works for and where each simulator is installed.
    /// </summary>
    public class FsUtilsSettingsWrapper : ISettingsWrapper
    {
        /// <summary>
        /// Only this property carries a Description; all of them are grouped under the same
        /// category.
        /// </summary>
        [Description("The flight simulator the tools prepare models for")]
        [Category("Flight simulator")]
        public FsVersion PreferredFsVersion { get => FsUtilsSettings.Default.PreferredFsVersion; set => FsUtilsSettings.Default.PreferredFsVersion = value; }

        /// <summary>
        /// Setting a path writes to the shared store at once, but it is kept across runs only once
        /// the settings are saved.
        /// </summary>
        [Category("Flight simulator")]
        public string Fs2004Path { get => FsUtilsSettings.Default.Fs2004Path; set => FsUtilsSettings.Default.Fs2004Path = value; }

        [Category("Flight simulator")]
        public string FsxPath { get => FsUtilsSettings.Default.FsxPath; set => FsUtilsSettings.Default.FsxPath = value; }

        [Category("Flight simulator")]
        public string P3DPath { get => FsUtilsSettings.Default.P3DPath; set => FsUtilsSettings.Default.P3DPath = value; }

        [Category("Flight simulator")]
        public string P3Dv2Path { get => FsUtilsSettings.Default.P3Dv2Path; set => FsUtilsSettings.Default.P3Dv2Path = value; }

        [Category("Flight simulator")]
        public string P3Dv3Path { get => FsUtilsSettings.Default.P3Dv3Path; set => FsUtilsSettings.Default.P3Dv3Path = value; }

        [Category("Flight simulator")]
        public string P3Dv4Path { get => FsUtilsSettings.Default.P3Dv4Path; set => FsUtilsSettings.Default.P3Dv4Path = value; }

        [Category("Flight simulator")]
        public string P3Dv5Path { get => FsUtilsSettings.Default.P3Dv5Path; set => FsUtilsSettings.Default.P3Dv5Path = value; }

        [Category("Flight simulator")]
        public string P3Dv6Path { get => FsUtilsSettings.Default.P3Dv6Path; set => FsUtilsSettings.Default.P3Dv6Path = value; }
    }
}
