/*
 * Runs an external compiler executable from the application's tools folder on one given file and
 * blocks until that process exits.
 */
using System.Diagnostics;
using System.IO;

namespace EvviRex.ModelConverterX;

public static class Bglc9
{
    public static void CompileASM(string filename)
    {
        var toolpath = System.AppDomain.CurrentDomain.BaseDirectory + "\\tools";
        using (var Proc = new Process())
        {
            Proc.StartInfo.WorkingDirectory = toolpath;
            Proc.StartInfo.UseShellExecute = false;
            Proc.StartInfo.RedirectStandardOutput = false;
            Proc.StartInfo.FileName = toolpath + "\\bglc_9.exe";
            // The path is quoted so names with spaces stay one argument after the -mdl switch.
            Proc.StartInfo.Arguments = string.Format("-mdl \"{0}\"", filename);
            Proc.StartInfo.CreateNoWindow = true;
            Proc.Start();
            // Neither exit code nor output is read, so callers cannot tell success from failure
            // here.
            Proc.WaitForExit();
        }
    }
}
