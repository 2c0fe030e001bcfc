using EvviRex.Utils;
using System.IO;
using System.Windows.Forms;

namespace EvviRex.ModelConverterX
{
    public static class CheckInstallation
    {
        /// <summary>
        /// Returns false after telling the user what is wrong: either the VC++ 2022 redistributable
        /// is missing, or a bundled tool is absent or has an unexpected byte size.
        /// </summary>
        public static bool IsInstallationValid()
        {
            RedistributablePackage redist = new RedistributablePackage();

            if (!redist.CheckInstalled(RedistributablePackageVersion.VCRedist2022, "ModelConverterX"))
            {
                redist.MessageBoxDownload(RedistributablePackageVersion.VCRedist2022);
                return false;
            }

            string directory = System.AppDomain.CurrentDomain.BaseDirectory;

            // files and sizes are parallel arrays, so sizes[i] is the exact length expected for
            // files[i]. Any new entry needs a matching size at the same index.
            string[] files = { "tools\\scasm.exe" };
            int[] sizes = { 184832 };

            // I will check each file for existence and size in a for loop.
            // I will set a boolean flag if the file is not valid.
            for (int i = 0; i < files.Length; i++)
            {
                bool isInvalid = false;
                var path = $"{directory}\\{files[i]}";
                if (!File.Exists(path)) isInvalid = true;
                else
                {
                    // I will check the size of the file.
                    var fileInfo = new FileInfo(path);
                    // A file that is larger or smaller than expected counts as an incomplete
                    // install.
                    if (fileInfo.Length != sizes[i])
                        isInvalid = true;
                }
                if (isInvalid)
                {
                    MessageBox.Show("ModelConverterX installation incomplete, please reinstall ModelConverterX",
                        "ModelConverterX error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            return true;
        }
    }
}
