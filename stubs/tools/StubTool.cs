// Stand-in for the flight simulator SDK command-line tools that ModelConverterX runs from the tools folder
// beside its executable. The build copies this one program under each tool's name; it looks at its own file
// name to know which tool it stands for. Like the real tool, it writes the output file next to its input,
// holding what it was given.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

internal static class StubTool
{
    private static int Main(string[] args)
    {
        var name = Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location).ToLowerInvariant();
        switch (name)
        {
            case "scasm":
                // scasm <source>: assembles the SCASM source into <source>.bgl.
                return Compile(args, 0, ".bgl");
            case "bglc_9":
                // bglc_9 -mdl <source>: compiles the BGLC assembly source into <source>.bgl.
                return Compile(args, args.Length - 1, ".bgl");
            case "xtomdl":
                // XtoMDL [/XANIM] <model.x>: turns the DirectX model into <model>.mdl.
                return Compile(args, args.Length - 1, ".mdl");
            case "bglcomp":
                // BglComp <placement.xml>: compiles the placement XML into <placement>.bgl, followed by the models
                // its ModelData elements name (sourceFile, relative to the XML's folder).
                if (Compile(args, args.Length - 1, ".bgl") != 0)
                    return 1;
                var xml = Path.GetFullPath(args[args.Length - 1]);
                var models = Regex.Matches(File.ReadAllText(xml), "<ModelData[^>]*sourceFile=\"([^\"]*)\"").Cast<Match>()
                    .Select(m => Path.Combine(Path.GetDirectoryName(xml), m.Groups[1].Value)).ToList();
                var missing = models.FirstOrDefault(m => !File.Exists(m));
                if (missing != null)
                {
                    File.Delete(Path.ChangeExtension(xml, ".bgl"));
                    Console.Error.WriteLine("Cannot find model " + missing);
                    return 1;
                }
                foreach (var model in models)
                    File.AppendAllText(Path.ChangeExtension(xml, ".bgl"), File.ReadAllText(model));
                return 0;
            default:
                Console.Error.WriteLine("Unknown tool " + name);
                return 1;
        }
    }

    private static int Compile(string[] args, int index, string extension)
    {
        if (index < 0 || args.Length <= index || !File.Exists(args[index]))
        {
            Console.Error.WriteLine("No input file");
            return 1;
        }
        File.Copy(args[index], Path.ChangeExtension(args[index], extension), true);
        return 0;
    }
}
