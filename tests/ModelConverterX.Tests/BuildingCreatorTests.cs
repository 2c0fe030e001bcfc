/*
 * Runs the Building Creator Wizard without showing it and checks the model it builds. Create fills
 * the four size controls found by name, starts a timer that closes and records any form captioned
 * "Building Creator", calls the private Create handler directly, and reads the scenery from a
 * MainForm's private field. The theory checks the bounds, materials, triangle counts and face
 * orientation of a 20 by 10 by 6 building, and the fact checks that a zero length shows a message
 * and builds nothing.
 */
using EvviRex.Geometry;
using EvviRex.Interfaces.Events;
using EvviRex.Object.DataModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace EvviRex.ModelConverterX.Tests;

public class BuildingCreatorTests
{
    /// <summary>Enters the sizes in a new Building Creator Wizard beside a main window, presses Create and returns the main window's scenery and the caption of the message box shown, if any.</summary>
    private static Scenery Create(decimal length, decimal width, decimal wallHeight, decimal roofHeight, out string message)
    {
        // The result is read from this window's private _scenery field after the click, and
        // cleanup unregisters it from the EventDistributor.
        var main = new MainForm();
        var wizard = new BuildingCreatorWizard();
        string shown = null;
        // A Windows Forms timer ticks only while messages are pumped, so it runs inside the modal
        // loop of a message box the handler shows.
        var timer = new Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            // The first open form on this thread whose caption is exactly "Building Creator"
            // counts as the message box; shown stays null if none appears.
            var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !f.InvokeRequired && f.Text == "Building Creator");
            if (box == null) return;
            shown = box.Text;
            box.Close();
        };
        try
        {
            decimal[] values = { length, width, wallHeight, roofHeight };
            string[] names = { "numLength", "numWidth", "numWallHeight", "numRoofHeight" };
            // Values and control names pair by index; Find searches nested controls, and [0]
            // throws if a name is not found.
            for (int i = 0; i < 4; i++)
                ((NumericUpDown)wizard.Controls.Find(names[i], true)[0]).Value = values[i];
            timer.Start();
            // The Create button's handler: the wizard is not shown, so its button takes no click.
            var control = wizard.Controls.Find("buildingCreatorControl1", true)[0];
            // The handler runs synchronously with a null sender and null arguments, so any message
            // box has already been closed by the time Invoke returns.
            control.GetType().GetMethod("btnCreate_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { null, null });
            message = shown;
            return (Scenery)typeof(MainForm).GetField("_scenery", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
        }
        finally
        {
            timer.Dispose();
            wizard.Dispose();
            EventDistributor.Instance.UnRegisterComponent(main);
            main.Dispose();
        }
    }

    /// <summary>
    /// Roof height 3 expects 10 wall and 4 roof triangles; a flat roof (0) expects 8 and 2.
    /// </summary>
    [Theory]
    [InlineData(3, 10, 4)]
    [InlineData(0, 8, 2)]
    public void CreateMakesTheActiveBuildingWithOutwardFacesAndTwoMaterials(int roofHeight, int wallTriangles, int roofTriangles)
    {
        // A 20 by 10 footprint is expected centred on the origin with its base at Z 0, e.g. roof
        // height 3 gives a box from (-10, -5, 0) to (10, 5, 9).
        var scenery = Create(20, 10, 6, roofHeight, out string message);

        Assert.Null(message);
        var model = scenery.ActiveObjectModel;
        Assert.NotNull(model);
        var box = model.GetBoundingBox(false);
        Assert.Equal(new[] { -10.0, -5, 0, 10, 5, 6 + roofHeight }, new[] { box.Min.X, box.Min.Y, box.Min.Z, box.Max.X, box.Max.Y, box.Max.Z });
        Assert.Equal(2, model.MaterialList.Count);
        Assert.Equal(new[] { wallTriangles, roofTriangles }, model.PartList.Select(p => p.TriangleCount));
        // Half the wall height; a face is taken as outward when its first vertex lies on the
        // normal's side of this point.
        var centre = new Vector3D(0, 0, 3);
        foreach (var part in model.PartList)
        {
            // Triangles is a flat index list, three indices per triangle, and each triangle's
            // normal is read at its first vertex.
            for (int t = 0; t < part.Triangles.Count; t += 3)
            {
                var p = part.Triangles.Skip(t).Take(3).Select(i => part.Positions[i]).ToArray();
                var n = part.Normals[part.Triangles[t]];
                // The winding turns towards the normal, and the normal points out of the building.
                Assert.True(Vector3D.Dot(Vector3D.Cross(p[1] - p[0], p[2] - p[0]), n) > 0);
                Assert.True(Vector3D.Dot(p[0] - centre, n) > 0);
                // The normal must have unit length to nine decimals.
                Assert.Equal(1, n.Length(), 9);
            }
            Assert.All(part.TextureCoordinates, uv => Assert.True(uv.X >= 0 && uv.X <= 1 && uv.Y >= 0 && uv.Y <= 1));
        }
    }

    [Fact]
    public void ALengthOfZeroIsRefusedWithAMessage()
    {
        // Width, wall height and roof height are valid, so only the zero length causes the
        // refusal.
        var scenery = Create(0, 10, 6, 3, out string message);

        Assert.Equal("Building Creator", message);
        Assert.Null(scenery.ActiveObjectModel);
    }
}
