using System;
using System.IO;
using System.Reflection;
using Xunit;
public class Throwaway
{
    [Fact]
    public void Settings()
    {
        var t = typeof(EvviRex.ModelConverterX.CheckInstallation).Assembly.GetType("EvviRex.ModelConverterX.ModelConverterXSettings");
        var d = (System.Configuration.ApplicationSettingsBase)t.GetProperty("Default").GetValue(null);
        var log = "";



        foreach (var p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            log += p.Name + "=[" + p.GetValue(d) + "] " + (p.GetValue(d) as string)?.Length + "\n";
        var icon = new System.ComponentModel.ComponentResourceManager(typeof(EvviRex.ModelConverterX.LicenseForm)).GetObject("$this.Icon");
        log += "icon " + icon?.GetType() + "\n";
        log += "bmp " + new System.Resources.ResourceManager("EvviRex.ModelConverterX.Properties.Resources", t.Assembly).GetObject("add")?.GetType() + "\n";
        File.WriteAllText("/tmp/throwaway.txt", log);
    }
}
