// Stand-in for the installer of the Microsoft Visual C++ 2022 Redistributable (x64). It writes the registry
// values the real installer writes, which RedistributablePackage.CheckInstalled reads. Under Mono the
// registry is kept in files; LocalMachine lives under /etc/mono/registry, so run it as root:
//   mcs -out:/tmp/vc_redist.x64.exe stubs/vcredist/VcRedist.cs && mono /tmp/vc_redist.x64.exe
using Microsoft.Win32;

internal static class VcRedist
{
    private static void Main()
    {
        using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\VisualStudio\14.0\VC\Runtimes\x64"))
        {
            key.SetValue("Installed", 1, RegistryValueKind.DWord);
            key.SetValue("Version", "v14.44.35211.00", RegistryValueKind.String);
            key.SetValue("Major", 14, RegistryValueKind.DWord);
            key.SetValue("Minor", 44, RegistryValueKind.DWord);
            key.SetValue("Bld", 35211, RegistryValueKind.DWord);
            key.SetValue("Rbld", 0, RegistryValueKind.DWord);
        }
        System.Console.WriteLine("Microsoft Visual C++ 2022 Redistributable (x64) stand-in installed");
    }
}
