/*
 * Checks the command-line converter, scenery BGL export, File > Export and the Options grid
 * against DirectX text models written into the temp folder. Run calls Program's private
 * ConvertCommandLine through reflection and captures everything written to the console; Read
 * parses a file back to its active object, and Describe flattens a model into text so that input
 * and output compare as strings. The argument-error theory also checks that nothing but a.x is
 * left in the folder, and the export test renames BglComp.exe for a time and always moves it back.
 */
using EvviRex.Interfaces.Events;
using EvviRex.Interfaces.Interfaces;
using EvviRex.Object.DataModel;
using EvviRex.Object.Reader;
using EvviRex.Object.Writer;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace EvviRex.ModelConverterX.Tests;

/// <summary>The command line as Program runs it, the BGL writing through the compiler stand-ins, File > Export and Options.</summary>
public class CommandLineTests : TempFolder
{
    /// <summary>
    /// Two textured materials, a Body frame translated by (1, 2, 3) holding a two-triangle Floor, a
    /// child frame Wheel with one triangle, and an animation Spin with two keys on Wheel.
    /// </summary>
    private const string Model = @"xof 0303txt 0032
Material Red { 1;0;0;1;; 10; 0;0;0;; 0;0;0;; TextureFilename { ""red_wall.bmp""; } }
Material Blue { 0;0;1;1;; 5; 0;0;0;; 0;0;0;; TextureFilename { ""blue.dds""; } }
Frame Body {
  FrameTransformMatrix { 1,0,0,0, 0,1,0,0, 0,0,1,0, 1,2,3,1;; }
  Mesh Floor { 4; 0;0;0;, 1;0;0;, 1;0;1;, 0;0;1;; 2; 3;0,2,1;, 3;0,3,2;; MeshMaterialList { 1; 2; 0,0;; {Red} } }
  Frame Wheel {
    FrameTransformMatrix { 1,0,0,0, 0,1,0,0, 0,0,1,0, 0,0,0,1;; }
    Mesh Wheel { 3; 0;0;0;, 0;0;1;, 1;0;1;; 1; 3;0,1,2;; MeshMaterialList { 1; 1; 0;; {Blue} } }
  }
}
AnimationSet Spin { Animation { {Wheel} AnimationKey { 2; 2; 0;3;0,0,0;;, 10;3;1,2,3;;; } } }
";

    /// <summary>
    /// One untextured Green material on a one-triangle Roof mesh, used as the -merge input.
    /// </summary>
    private const string Merged = @"xof 0303txt 0032
Material Green { 0;1;0;1;; 1; 0;0;0;; 0;0;0;; }
Mesh Roof { 3; 0;1;0;, 1;1;0;, 1;1;1;; 1; 3;0,1,2;; MeshMaterialList { 1; 1; 0;; {Green} } }
";

    /// <summary>
    /// The name may contain subfolders; they are created first.
    /// </summary>
    private string Write(string name, string text)
    {
        var file = Path.Combine(_folder, name);
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, text);
        return file;
    }

    private static ObjectModel Read(string file) => ((Scenery)new AllObjectReader().ReadObject(file)).ActiveObjectModel;

    /// <summary>Runs the command line as Program does; returns what it printed.</summary>
    private static string Run(params string[] args)
    {
        var program = typeof(CheckInstallation).Assembly.GetType("EvviRex.ModelConverterX.Program");
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            program.GetMethod("ConvertCommandLine", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>A main window that takes no part in the events of the tests running beside this one.</summary>
    private static MainForm NewMainForm()
    {
        // The form is unregistered as soon as it is built, so it ignores events raised by other
        // tests.
        var form = new MainForm();
        EventDistributor.Instance.UnRegisterComponent(form);
        return form;
    }

    /// <summary>
    /// One line per part with LOD, material, texture, triangle count and world positions to three
    /// decimals, e.g. the Floor vertex 1;0;1 under the Body translation gives 2,2,4; animations as
    /// node:animation:keycount are appended straight after the last line.
    /// </summary>
    private static string Describe(ObjectModel model) => string.Join("\n", model.PartList.Select(p =>
        $"LOD{p.LOD} {p.Material.Name} {p.Material.DiffuseTexture} {p.TriangleCount} " +
        string.Join(" ", p.Positions.Select(p.GetWorldTransformation().TransformPoint).Select(v => $"{v.X:0.###},{v.Y:0.###},{v.Z:0.###}")))) +
        string.Join(" ", model.NodeList.SelectMany(n => n.Animations.Select(a => $"{n.Name}:{a.Name}:{a.Keys.Count}")));

    [Fact]
    public void ConvertsToXThatReadsBackTheSame()
    {
        var input = Write("a.x", Model);
        var output = Path.Combine(_folder, "out", "b.x");
        Directory.CreateDirectory(Path.GetDirectoryName(output));

        Run(input, "-format", "X", "-out", output);

        // The descriptions use world positions, so the output may store frame transforms
        // differently as long as every vertex ends up in the same place.
        Assert.Equal(Describe(Read(input)), Describe(Read(output)));
        Assert.Contains("Wheel:Spin:2", Describe(Read(output)));
    }

    [Fact]
    public void WildcardConvertsEachReadableMatchUnderItsOwnName()
    {
        Write(Path.Combine("in", "first.x"), Model);
        Write(Path.Combine("in", "second model.x"), Model);
        Write(Path.Combine("in", "notes.txt"), "not a model");
        Write(Path.Combine("in", "broken.x"), "not a model");
        var outFolder = Directory.CreateDirectory(Path.Combine(_folder, "out")).FullName;

        // Only the folder of -out is used: each match is written under its own name, with spaces
        // turned into underscores, so "second model.x" becomes second_model.x.
        var printed = Run(Path.Combine(_folder, "in", "*.x"), "-format", "X", "-out", Path.Combine(outFolder, "ignored.x"));

        // notes.txt does not match *.x, and broken.x fails to read, so it is reported and produces
        // no output.
        Assert.Equal(new[] { "first.x", "second_model.x" }, Directory.GetFiles(outFolder).Select(Path.GetFileName).OrderBy(n => n));
        Assert.Contains("broken.x is not a DirectX text file", printed);
    }

    [Fact]
    public void BatchOperatorsRunInOrderBeforeWriting()
    {
        var input = Write("a.x", Model);
        var textures = Directory.CreateDirectory(Path.Combine(_folder, "textures")).FullName;
        // An empty file whose name differs in case from the model's blue.dds.
        File.WriteAllBytes(Path.Combine(textures, "BLUE.dds"), new byte[0]);
        var batch = Write("batch.xml", $@"<Batch>
  <RenameTextures RenameMode=""FindAndReplace"" FindText=""red_"" ReplaceWithText=""green_"" />
  <TextureMatcher TextureFolder=""{textures}"" />
  <Sharpen />
</Batch>");
        var output = Path.Combine(_folder, "out.x");

        var printed = Run(input, "-batch", batch, "-format", "X", "-out", output);

        // The rename turns red_wall.bmp into green_wall.bmp, and the matcher then swaps blue.dds
        // for the full path of BLUE.dds despite the difference in case.
        Assert.Equal(new[] { "green_wall.bmp", Path.Combine(textures, "BLUE.dds") }, Read(output).TextureList);
        // An unknown operator is printed while the operators before it still take effect.
        Assert.Contains("Unknown batch operator Sharpen", printed);
    }

    /// <summary>
    /// An explicit -mergeLod of 50 puts the Green part at LOD 50; without it the part takes LOD
    /// 100, like the original parts.
    /// </summary>
    [Theory]
    [InlineData("50", 50)]
    [InlineData(null, 100)]
    public void MergeAddsTheMergedObjectsPartsAtTheLod(string mergeLod, int lod)
    {
        var input = Write("a.x", Model);
        var merged = Write("b.x", Merged);
        var output = Path.Combine(_folder, "out.x");
        var args = new[] { input, "-format", "X", "-out", output, "-merge", merged };

        Run(mergeLod == null ? args : args.Concat(new[] { "-mergeLod", mergeLod }).ToArray());

        var parts = Read(output).PartList;
        // The merged part comes after the original parts, in the order Red, Blue, Green.
        Assert.Equal(new[] { "Red 100", "Blue 100", "Green " + lod }, parts.Select(p => p.Material.Name + " " + p.LOD));
    }

    [Theory]
    [InlineData("BglFs2004", "FS2004 BGL", "DRAW_TRI 0, 2, 1")]
    [InlineData("BglFsx", "FSX and Prepar3D v1 BGL", "<ModelData sourceFile=\"a.mdl\" />")]
    public void BglFormatsCompileThroughTheSdkTools(string format, string description, string source)
    {
        var input = Write("a.x", Model);
        // The scenery subfolder is not created here, so the conversion has to create it.
        var output = Path.Combine(_folder, "scenery", "a.bgl");

        Run(input, "-format", format, "-out", output);

        var bgl = File.ReadAllText(output);
        Assert.Contains(description, bgl);
        Assert.Contains(source, bgl);
    }

    [Fact]
    public void ExportedSceneryHoldsThePlacementsAndNeedsTheCompilers()
    {
        var scenery = (Scenery)new AllObjectReader().ReadObject(Write("a.x", Model));
        var model = scenery.ActiveObjectModel;
        scenery.AddItem(new ObjectPlacement(52.5, -4.25, model.Guid, ImageComplexity.VeryDense)
            { Altitude = 10, AltIsAgl = false, Heading = 90, Scale = 2, NoCrash = true, NoAutogenSuppresion = true });
        using (var form = NewMainForm())
        {
            // Exporter 0 writes the SCENERY_OBJECT line and exporter 3 the XML placement checked
            // below.
            foreach (var index in new[] { 0, 3 })
                form.OnExportScenery(new ExporterParametersScenery { FileName = Path.Combine(_folder, index + ".bgl"), ExporterIndex = index, Scenery = scenery });
        }
        // VeryDense is written as 4 in the first form and as VERY_DENSE in the XML, and AltIsAgl
        // false becomes 0 and FALSE.
        Assert.Contains("SCENERY_OBJECT 52.5, -4.25, 10, 0, 90, 2, 4, 1, 1, MODEL_a", File.ReadAllText(Path.Combine(_folder, "0.bgl")));
        Assert.Contains($"<SceneryObject lat=\"52.5\" lon=\"-4.25\" alt=\"10\" altitudeIsAgl=\"FALSE\" pitch=\"0\" bank=\"0\" heading=\"90\" " +
            $"imageComplexity=\"VERY_DENSE\" noCrash=\"TRUE\" noAutogenSuppression=\"TRUE\">\n    <LibraryObject name=\"{model.Guid.ToString("B").ToUpperInvariant()}\" scale=\"2\" />",
            File.ReadAllText(Path.Combine(_folder, "3.bgl")).Replace("\r", ""));

        var bglComp = Path.Combine(BglXWriter.ToolFolder, "BglComp.exe");
        // BglComp.exe is renamed for the rest of the test; the finally block moves it back even
        // when an assertion fails.
        File.Move(bglComp, bglComp + ".away");
        try
        {
            var writer = new BglXWriter(null);
            // With BglComp.exe gone, the check passes for index 0 and fails for index 1.
            Assert.True(writer.CheckSettingsCorrectForUsage(false, 0));
            Assert.False(writer.CheckSettingsCorrectForUsage(false, 1));
            // The BglP3Dv4 format prints that BglComp.exe is missing and leaves no output file.
            Assert.Contains("BglComp.exe is missing", Run(Path.Combine(_folder, "a.x"), "-format", "BglP3Dv4", "-out", Path.Combine(_folder, "missing.bgl")));
            Assert.False(File.Exists(Path.Combine(_folder, "missing.bgl")));
        }
        finally
        {
            File.Move(bglComp + ".away", bglComp);
        }
    }

    [Theory]
    [InlineData("Supported formats:", "-help")]
    [InlineData("File {0}missing.x does not exist", "{0}missing.x", "-format", "X")]
    [InlineData("Nonsense is not a supported format", "{0}a.x", "-format", "Nonsense")]
    [InlineData("Unknown argument -scale", "{0}a.x", "-format", "X", "-scale", "2")]
    [InlineData("Required arguments are missing", "{0}a.x", "-mergeLod", "2")]
    public void ArgumentErrorsAreToldAndNothingIsWritten(string message, params string[] args)
    {
        Write("a.x", Model);
        var folder = _folder + Path.DirectorySeparatorChar;

        var printed = Run(args.Select(a => string.Format(a, folder)).ToArray());

        Assert.Contains(string.Format(message, folder), printed);
        // Every error case must leave a.x as the only entry in the folder.
        Assert.Equal(new[] { "a.x" }, Directory.GetFileSystemEntries(_folder).Select(Path.GetFileName));
        if (args[0] == "-help")
            Assert.All(Enum.GetNames(typeof(ShortFormat)).Skip(1), name => Assert.Contains("\n" + name + " ", printed));
    }

    [Fact]
    public void FileExportWritesTheActiveObject()
    {
        var input = Write("a.x", Model);
        var output = Path.Combine(_folder, "export.x");
        using (var form = NewMainForm())
        {
            // The scenery reaches the form as if it had been loaded, and the private
            // ExportActiveObject then writes its active object as DirectX text.
            form.OnSceneryChanged(SceneryChangeLevel.Undefined, new AllObjectReader().ReadObject(input));
            typeof(MainForm).GetMethod("ExportActiveObject", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { output, ShortFormat.X });
        }
        Assert.Equal(Describe(Read(input)), Describe(Read(output)));
    }

    [Fact]
    public void OptionsShowEveryWrappersSettingsAndChangeThem()
    {
        var program = typeof(CheckInstallation).Assembly.GetType("EvviRex.ModelConverterX.Program");
        var wrappers = (ISettingsWrapper[])program.GetMethod("SettingsWrappers", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
        using (var form = new SettingsForm("Options", true, wrappers))
        {
            var grid = (System.Windows.Forms.PropertyGrid)typeof(SettingsForm).GetField("_grid", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
            // The grid shows a single object whose properties must be those of all wrappers, in
            // wrapper order.
            var properties = TypeDescriptor.GetProperties(grid.SelectedObject);
            Assert.Equal(wrappers.SelectMany(w => TypeDescriptor.GetProperties(w).Cast<PropertyDescriptor>()).Select(p => p.Name), properties.Cast<PropertyDescriptor>().Select(p => p.Name));
            var fsUtils = wrappers.OfType<Utils.FS.FsUtilsSettingsWrapper>().Single();
            var path = fsUtils.Fs2004Path;
            // Setting the value through the grid has to reach the wrapper itself; the old path is
            // put back afterwards.
            properties["Fs2004Path"].SetValue(grid.SelectedObject, "/sim/fs9");
            Assert.Equal("/sim/fs9", fsUtils.Fs2004Path);
            fsUtils.Fs2004Path = path;
        }
    }
}
