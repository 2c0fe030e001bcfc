/*
 * Exercises the ground polygon workflow: the GroundPolyWizard form, the GroundPolygonConverter
 * batch operator, ObjectFilter's ground filter and projection, and BglGpWriter's text output. Most
 * tests build the same Field model of a grass rectangle and an asphalt triangle, hand it to a
 * wizard through OnSceneryChanged, and drive private controls and methods by reflection with Get
 * and Call. Settings are then saved and loaded into a second wizard, or a conversion is run and
 * the written text is searched for the expected layers, textures, seasons and placement.
 */
using EvviRex.Geometry;
using EvviRex.Interfaces.Events;
using EvviRex.Object.DataModel;
using EvviRex.Object.Processor;
using EvviRex.Object.Reader;
using EvviRex.Object.Writer;
using EvviRex.Texture.Object;
using EvviRex.Texture.Writer;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace EvviRex.ModelConverterX.Tests;

public class GroundPolygonTests : TempFolder
{
    /// <summary>
    /// Reads a private instance field, such as a designer control, by name; an unknown name leaves
    /// GetField null and the call throws.
    /// </summary>
    private static T Get<T>(object form, string name) =>
        (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

    /// <summary>
    /// Invokes a private instance method by name with the given arguments.
    /// </summary>
    private static void Call(object form, string method, params object[] args) =>
        form.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);

    /// <summary>A part of triangles given as x, y, z corners, with u = x / 100 and v = y / 100.</summary>
    private static ModelPart Part(ObjectModel model, Material material, params double[] corners)
    {
        var part = new ModelPart { Material = material };
        // Every three numbers make one vertex whose index is i / 3, so triangle corners never
        // share a vertex; the corner (250, 50, 0) gets texture coordinate (2.5, 0.5).
        for (int i = 0; i < corners.Length; i += 3)
        {
            part.Positions.Add(new Vector3D(corners[i], corners[i + 1], corners[i + 2]));
            part.TextureCoordinates.Add(new Vector2D(corners[i] / 100, corners[i + 1] / 100));
            part.Triangles.Add(i / 3);
        }
        model.RootNode.AddChild(part);
        return part;
    }

    /// <summary>A grass rectangle of 250 x 50 m and an asphalt triangle, flat on the ground.</summary>
    private static ObjectModel Field()
    {
        // The name "field" reappears below in the converter's field_0 to field_2 and in the
        // writer's GP_field.
        var model = new ObjectModel { Name = "field", FilePath = "/tmp/field.x" };
        // Two triangles covering x 0 to 250 and y 0 to 50, 12500 m² in all.
        Part(model, new Material { Name = "Grass", DiffuseTexture = "grass.bmp" }, 0, 0, 0, 250, 0, 0, 250, 50, 0, 0, 0, 0, 250, 50, 0, 0, 50, 0);
        Part(model, new Material { Name = "Asphalt", DiffuseTexture = "asphalt.bmp" }, -30, -30, 0, -10, -30, 0, -10, -10, 0);
        return model;
    }

    private GroundPolyWizard Wizard(ObjectModel model)
    {
        var wizard = new GroundPolyWizard(new TextureCache(), new AllTextureWriter(), new AllObjectReader());
        var scenery = new Scenery();
        scenery.AddItem(model);
        // OnSceneryChanged is how the wizard receives the model; it fills the layer grid with one
        // row per material.
        wizard.OnSceneryChanged(SceneryChangeLevel.Undefined, scenery);
        return wizard;
    }

    [Fact]
    public void WizardSavesAndLoadsEveryFieldOfItsSettingsFile()
    {
        var workingDirectory = Directory.GetCurrentDirectory();
        Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory); // templates\night_texture.mcxmat
        try
        {
            var model = Field();
            var wizard = Wizard(model);
            var grid = Get<DataGridView>(wizard, "layerGridView");
            Assert.Equal(new[] { "Grass", "Asphalt" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));
            // Row 0 is Grass and row 1 Asphalt; column 1 sets ZBias, column 2 the visibility
            // range, column 3 the emissive texture and column 4 seasonal textures, as the asserts
            // after these edits show.
            grid[1, 0].Value = 12m;
            grid[2, 0].Value = 5000m;
            grid[3, 0].Value = true;
            grid[1, 1].Value = -8m;
            grid[4, 1].Value = true;
            // Ticking column 3 names the emissive texture after the day texture with _LM added:
            // grass.bmp becomes grass_LM.bmp.
            Assert.Equal((12.0, 5000, "grass_LM.bmp"), (model.MaterialList[0].ZBias, model.MaterialList[0].VisibilityRange, model.MaterialList[0].EmissiveTexture));
            Assert.True(model.MaterialList[1].HasSeasonalTextures);
            model.SeasonSettings.SetSeason(Season.HardWinter, true, 350, 40);
            model.SeasonSettings.SetSeason(Season.Spring, false, 70, 150);
            Get<LocationControl>(wizard, "locationControl1").SetLocation(52.5, 4.75, 90, 12);
            Get<RadioButton>(wizard, "optFS2004").Checked = true;
            foreach (var (name, value) in new[] { ("chkDivideGrid", false), ("chkPreventAutogenSuppresion", true), ("chkConvertTextures", true), ("chkOverwriteTextures", true) })
                Get<CheckBox>(wizard, name).Checked = value;
            Get<NumericUpDown>(wizard, "txtGroupSize").Value = 300;
            Get<TextBox>(wizard, "txtOutput").Text = Path.Combine(_folder, "out.bgl");
            Get<TextBox>(wizard, "txtTextureFolder").Text = Path.Combine(_folder, "tex");
            var file = Path.Combine(_folder, "out.mgp");
            // Saved to out.mgp in the test folder; a second wizard on a fresh Field model then
            // loads it.
            Call(wizard, "SaveSettings", file);

            var fresh = Field();
            var loaded = Wizard(fresh);
            Call(loaded, "LoadSettings", file);
            // Joins every saved control value, the location, each material's layer values and
            // every season's range into one string, so one comparison covers the whole settings
            // file.
            string Fields(GroundPolyWizard w, ObjectModel m) => string.Join("|",
                new[] { "txtOutput", "txtTextureFolder" }.Select(n => Get<TextBox>(w, n).Text)
                .Concat(new[] { "chkSlicePolygons", "chkDivideGrid", "chkPreventAutogenSuppresion", "chkDX10Compatible", "chkConvertTextures", "chkOverwriteTextures" }.Select(n => Get<CheckBox>(w, n).Checked.ToString()))
                .Concat(new[] { "optFS2004", "optFSX", "optP3Dv2", "optP3Dv4", "optP3Dv44" }.Select(n => Get<RadioButton>(w, n).Checked.ToString()))
                .Concat(new[] { Get<NumericUpDown>(w, "txtGroupSize").Value.ToString() })
                .Concat(new[] { "Latitude", "Longitude", "Heading", "Altitude" }.Select(p => typeof(LocationControl).GetProperty(p).GetValue(Get<LocationControl>(w, "locationControl1")).ToString()))
                .Concat(m.MaterialList.Select(x => $"{x.ZBias} {x.VisibilityRange} {x.EmissiveTexture} {x.HasSeasonalTextures}"))
                .Concat(Enum.GetValues(typeof(Season)).Cast<Season>().Select(s => $"{m.SeasonSettings.IsActive(s)} {m.SeasonSettings.StartDay(s)} {m.SeasonSettings.EndDay(s)}")));
            Assert.Equal(Fields(wizard, model), Fields(loaded, fresh));
            // Checks the grass values really reached the loaded model, not just that both sides
            // hold the same defaults.
            Assert.Contains("12 5000 grass_LM.bmp False", Fields(loaded, fresh));
            Assert.Equal("12", Get<DataGridView>(loaded, "layerGridView")[1, 0].Value.ToString());
            // Both wizards are unregistered from the distributor and disposed so they do not
            // outlive the test.
            foreach (var w in new[] { wizard, loaded })
            {
                EventDistributor.Instance.UnRegisterComponent(w);
                w.Dispose();
            }
        }
        finally
        {
            // The working directory is restored even when an assertion fails.
            Directory.SetCurrentDirectory(workingDirectory);
        }
    }

    [Fact]
    public void ConverterSlicesAlongTheGridGroupsIntoCellsAndPlacesEachGroup()
    {
        // The converter is created by name through BatchOperatorFactory.
        var converter = (GroundPolygonConverter)new BatchOperatorFactory(new TextureCache(), new AllTextureWriter()).Create("GroundPolygonConverter");
        converter.Latitude = 52;
        converter.Longitude = 4;
        converter.Heading = 90;
        // Only slicing is on at first: the grass must be cut along the 100 m grid lines x = 100
        // and x = 200.
        converter.SlicePolygons = true;
        var model = Field();
        var scenery = new Scenery();
        // A clone is converted so model stays unsliced for the grid run below.
        converter.Perform(model.Clone(), scenery);

        var sliced = scenery.ObjectModelList.Single();
        var grass = sliced.PartList.Single(p => p.Material.Name == "Grass");
        var triangles = Enumerable.Range(0, grass.TriangleCount).Select(t => grass.Triangles.Skip(t * 3).Take(3).Select(i => grass.Positions[i]).ToList()).ToList();
        // A triangle stays inside one 100 m column when floor(minX / 100) equals ceil(maxX / 100)
        // - 1; for x 100 to 200 both sides give 1.
        Assert.All(triangles, t => Assert.True(Math.Floor(t.Min(p => p.X) / 100) == Math.Ceiling(t.Max(p => p.X) / 100) - 1, "a triangle crosses a 100 m line"));
        // Half the cross product's Z summed over all triangles must still be 250 × 50 = 12500 m²,
        // so slicing neither loses nor overlaps area.
        Assert.Equal(250 * 50, triangles.Sum(t => Math.Abs(Vector3D.Cross(t[1] - t[0], t[2] - t[0]).Z) / 2), 6);
        // Vertices made on the cut lines keep u = x / 100, so texture coordinates follow the cut
        // edges.
        Assert.All(grass.Positions.Select((p, i) => (p, grass.TextureCoordinates[i])), x => Assert.Equal(x.p.X / 100, x.Item2.X, 9));
        Assert.Equal((52.0, 4.0), (scenery.PlacementList[0].Latitude, scenery.PlacementList[0].Longitude));

        // Grouped by 200 m cells, each object's reference point at the centre of its polygons.
        converter.DivideInGrid = true;
        // With 200 m cells the grass splits at x = 200 and the asphalt lies in a cell of its own,
        // so three models named field_0 to field_2 replace the original in the scenery.
        converter.GridSize = 200;
        converter.OptimizeReferencePoint = true;
        scenery = new Scenery();
        scenery.AddItem(model);
        converter.Perform(model, scenery);
        Assert.DoesNotContain(model, scenery.ObjectModelList);
        Assert.Equal(new[] { "field_0", "field_1", "field_2" }, scenery.ObjectModelList.Select(m => m.Name));
        var east = scenery.ObjectModelList[2];
        // With the reference point at its group's centre, the grass strip from x 200 to 250 is
        // moved to span -25 to 25.
        Assert.Equal((-25.0, 25.0), (east.PartList.SelectMany(p => p.Positions).Min(p => p.X), east.PartList.SelectMany(p => p.Positions).Max(p => p.X)));
        // Its centre (225, 25) turned to heading 90: 25 m east, 225 m south.
        var placement = scenery.PlacementList.Single(p => p.Guid == east.Guid);
        // Metres per degree on a sphere of radius 6378137 m; a degree of longitude is shortened by
        // the cosine of the latitude.
        double metres = 6378137 * Math.PI / 180;
        Assert.Equal(52 - 225 / metres, placement.Latitude, 9);
        Assert.Equal(4 + 25 / (metres * Math.Cos(52 * Math.PI / 180)), placement.Longitude, 9);
    }

    [Fact]
    public void FilterRemovesWhatIsOffTheGroundAndProjectionLaysUpFacingPolygonsFlat()
    {
        var model = new ObjectModel();
        // Three triangles: flat at z 0, one tilted by lifting a corner to z 1, and a vertical
        // wall; floating is the flat triangle lifted 5 by its transformation.
        var ground = Part(model, new Material(), 0, 0, 0, 10, 0, 0, 0, 10, 0, /* tilted */ 20, 0, 0, 30, 0, 1, 20, 10, 0, /* wall */ 0, 0, 0, 10, 0, 0, 0, 0, 10);
        var floating = Part(model, new Material(), 0, 0, 0, 10, 0, 0, 0, 10, 0);
        floating.Transformation = Transformation.Translation(0, 0, 5);

        var copy = model.Clone();
        // On a clone only the flat triangle survives, the floating part disappears, and unused
        // positions are dropped, leaving indices 0, 1, 2 on three positions.
        new ObjectFilter(copy).FilterNonGroundPolygons();
        Assert.Equal(new[] { 0, 1, 2 }, copy.PartList.Single().Triangles);
        Assert.Equal(3, copy.PartList.Single().Positions.Count);

        // The tilted triangle's normal, the cross of (10, 0, 1) and (0, 10, 0), is (-10, 0, 100)
        // with an up share of about 0.995, above 0.99, so it is laid flat; the wall's share is 0,
        // so its corner stays at z 10.
        new ObjectFilter(model).ProjectPolygonsOnGround(0.99);
        Assert.Equal(new[] { 0.0, 0, 0, 0, 0, 0, 0, 0, 10 }, ground.Positions.Select(p => p.Z));
        // The floating part is checked in world space, so its lift of 5 must be cancelled too.
        Assert.All(floating.Positions, p => Assert.Equal(0, floating.GetWorldTransformation().TransformPoint(p).Z));
        new ObjectFilter(model).FilterNonGroundPolygons();
        // The tilted triangle now counts as ground as well: 6 indices remain, the wall is gone,
        // and nothing lies above z 0.
        Assert.Equal(6, ground.Triangles.Count);
        Assert.Equal(0, model.GetBoundingBox(false).Max.Z);
    }

    [Fact]
    public void WriterCompilesLayersTexturesSeasonsAndPlacementsOfATwoMaterialModel()
    {
        var model = Field();
        model.MaterialList[0].ZBias = 8;
        model.MaterialList[0].VisibilityRange = 5000;
        model.MaterialList[0].EmissiveTexture = "grass_LM.bmp";
        model.MaterialList[1].ZBias = -4;
        model.MaterialList[1].HasSeasonalTextures = true;
        // Spring is inactive and hard winter is active from day 350 to day 40.
        model.SeasonSettings.SetSeason(Season.Spring, false, 60, 151);
        model.SeasonSettings.SetSeason(Season.HardWinter, true, 350, 40);
        var scenery = new Scenery();
        scenery.AddItem(model);
        // The placement's altitude and heading appear in the last line, and its simulator version
        // in the header.
        scenery.AddItem(new ObjectPlacement(52.5, 4.75, model.Guid) { Altitude = 3, Heading = 90, NoAutogenSuppresion = true, FSVersion = Utils.FS.FsVersion.MicrosoftFlightSimulatorX });
        // The sub folder does not exist yet, so the writer has to create it.
        var file = Path.Combine(_folder, "sub", "field.bgl");

        new BglGpWriter().Write(file, scenery, 0);

        var lines = File.ReadAllLines(file).Select(l => l.Trim()).ToList();
        Assert.StartsWith("; Ground polygons for MicrosoftFlightSimulatorX", lines[0]);
        var grass = lines.IndexOf("LAYER_BEGIN 8, 5000, \"Grass\"");
        // Each layer lists its day texture, then the emissive texture as NIGHT, then vertices as
        // x, y, u, v; the first grass corner is (0, 0) with u and v 0.
        Assert.Equal(new[] { "TEXTURE DAY, \"grass.bmp\"", "TEXTURE NIGHT, \"grass_LM.bmp\"", "VERTEX 0, 0, 0, 0" }, lines.Skip(grass + 1).Take(3));
        // Corners are never shared, so the second grass triangle uses vertices 3, 4 and 5.
        Assert.Contains("TRI 3, 4, 5", lines);
        // The asphalt has no visibility range set, and it is written as 0.
        var asphalt = lines.IndexOf("LAYER_BEGIN -4, 0, \"Asphalt\"");
        // Seasonal textures add _su, _fa, _wi or _hw to the day name; the inactive spring gets no
        // line, and winter's range 335 to 59 runs across the year's end. The first asphalt corner
        // (-30, -30) has u and v -0.3.
        Assert.Equal(new[] { "TEXTURE DAY, \"asphalt.bmp\"", "TEXTURE SUMMER, 152, 243, \"asphalt_su.bmp\"", "TEXTURE FALL, 244, 334, \"asphalt_fa.bmp\"",
            "TEXTURE WINTER, 335, 59, \"asphalt_wi.bmp\"", "TEXTURE HARDWINTER, 350, 40, \"asphalt_hw.bmp\"", "VERTEX -30, -30, -0.3, -0.3" }, lines.Skip(asphalt + 1).Take(6));
        // The last line places GP_field at the placement's latitude, longitude, altitude and
        // heading.
        Assert.Equal("GROUND_POLYGON_OBJECT 52.5, 4.75, 3, 90, 1, 1, GP_field", lines.Last());
    }

    [Fact]
    public void WizardConvertsForP3Dv4IntoABglHoldingTheLayersSeasonsAndPosition()
    {
        var model = Field();
        var wizard = Wizard(model);
        // Row 1, column 1 is the asphalt layer's ZBias.
        Get<DataGridView>(wizard, "layerGridView")[1, 1].Value = -8m;
        model.SeasonSettings.SetSeason(Season.HardWinter, true, 350, 40);
        // The arguments are latitude, longitude, heading and altitude, as the alt and heading
        // attributes checked below show.
        Get<LocationControl>(wizard, "locationControl1").SetLocation(52.5, 4.75, 90, 12);
        Get<RadioButton>(wizard, "optP3Dv4").Checked = true;
        var file = Path.Combine(_folder, "p3d.bgl");
        Get<TextBox>(wizard, "txtOutput").Text = file;

        // The click handler is called directly, with a null sender and empty arguments.
        wizard.cmdConvert_Click(null, EventArgs.Empty);

        var bgl = File.ReadAllText(file);
        Assert.Contains("Prepar3D v4 BGL", bgl);
        Assert.Contains("<SceneryObject lat=\"52.50", bgl);
        Assert.Contains("alt=\"12\" altitudeIsAgl=\"TRUE\" pitch=\"0\" bank=\"0\" heading=\"90\"", bgl);
        Assert.Contains("\"ZBias=-8\"", bgl);
        // Five active, start and end triples; the last is the hard winter range set above.
        Assert.Contains("SeasonSettings { 1;60;151;1;152;243;1;244;334;1;335;59;1;350;40; }", bgl);
        EventDistributor.Instance.UnRegisterComponent(wizard);
        wizard.Dispose();
    }
}
