using Microsoft.Win32;
using System;
using System.Windows.Forms;

namespace EvviRex.Utils;

/// <summary>
/// Checks for a Microsoft redistributable through the registry values its installer writes.
/// </summary>
public class RedistributablePackage
{
    private string _applicationName = "This program";

    /// <summary>
    /// The Visual C++ 2015-2022 (v14) x64 runtime writes Installed=1, Major=14 and Minor (30 or more from
    /// Visual C++ 2022 on) under HKLM\SOFTWARE\Microsoft\VisualStudio\14.0\VC\Runtimes\x64.
    /// </summary>
    public bool CheckInstalled(RedistributablePackageVersion version, string applicationName)
    {
        _applicationName = applicationName;
        using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\VisualStudio\14.0\VC\Runtimes\x64"))
        {
            return key != null
                && Convert.ToInt32(key.GetValue("Installed", 0)) == 1
                && Convert.ToInt32(key.GetValue("Major", 0)) == 14
                && Convert.ToInt32(key.GetValue("Minor", 0)) >= 30;
        }
    }

    public void MessageBoxDownload(RedistributablePackageVersion version)
    {
        MessageBox.Show(_applicationName + " needs the Microsoft Visual C++ 2022 Redistributable (x64).\n\n" +
            "Download and install it from https://aka.ms/vs/17/release/vc_redist.x64.exe, then start " +
            _applicationName + " again.", _applicationName + " error", MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
}
