/*
 * Builds a box-shaped building mesh from four numeric fields and hands it to the rest of the
 * program. On Create, btnCreate_Click checks the sizes and calls CreateBuilding, which lays out a
 * wall part and a roof part through AddFace. The model is then wrapped in a new Scenery, and the
 * control raises SceneryChanged and then ObjectChanged. The constructor registers the control with
 * the EventDistributor singleton, and Dispose unregisters it.
 */
using EvviRex.Geometry;
using EvviRex.Interfaces.Events;
using EvviRex.Object.DataModel;
using System;
using System.Linq;
using System.Windows.Forms;

namespace EvviRex.Object.Building;

/// <summary>
/// Creates a plain building: four walls with a flat roof (roof height 0) or a pitched roof whose ridge runs
/// along the length. The model is Z-up, centred on the origin at ground level, and is sent to the program
/// in a new scenery as an import is.
/// </summary>
public class BuildingCreatorControl : UserControl, ITransmitSceneryChanged, ITransmitObjectChanged
{
    private readonly NumericUpDown numLength;
    private readonly NumericUpDown numWidth;
    private readonly NumericUpDown numWallHeight;
    private readonly NumericUpDown numRoofHeight;
    private readonly Button btnCreate;

    public BuildingCreatorControl()
    {
        // Labels go in column 0 and inputs in column 1; AddRow fills rows 0 to 3, and the button
        // takes row 4.
        var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
        numLength = AddRow(table, "numLength", "Length (m):", 20);
        numWidth = AddRow(table, "numWidth", "Width (m):", 10);
        numWallHeight = AddRow(table, "numWallHeight", "Wall height (m):", 6);
        numRoofHeight = AddRow(table, "numRoofHeight", "Roof height (m, 0 for a flat roof):", 3);
        btnCreate = new Button { Name = "btnCreate", Text = "Create", AutoSize = true };
        btnCreate.Click += new EventHandler(btnCreate_Click);
        table.Controls.Add(btnCreate, 1, 4);
        Controls.Add(table);
        EventDistributor.Instance.RegisterComponent(this);
    }

    public event SceneryChanged SceneryChanged;

    public event ObjectChanged ObjectChanged;

    private static NumericUpDown AddRow(TableLayoutPanel table, string name, string text, decimal value)
    {
        // Minimum stays at the control's default of 0, so negative values can't be entered. Zero
        // still can, and btnCreate_Click rejects it for every field except the roof height.
        var num = new NumericUpDown { Name = name, DecimalPlaces = 2, Maximum = 10000, Value = value };
        table.Controls.Add(new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left }, 0, table.RowCount);
        // The post-increment runs only after both Adds have used the current row, so a label and
        // its input share a row and the next call starts one row lower.
        table.Controls.Add(num, 1, table.RowCount++);
        return num;
    }

    private void btnCreate_Click(object sender, EventArgs e)
    {
        if (numLength.Value <= 0 || numWidth.Value <= 0 || numWallHeight.Value <= 0)
        {
            MessageBox.Show("The length, width and wall height must be more than 0.", "Building Creator", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }
        var model = CreateBuilding((double)numLength.Value, (double)numWidth.Value, (double)numWallHeight.Value, (double)numRoofHeight.Value);
        var scenery = new Scenery();
        scenery.AddItem(model);
        SceneryChanged?.Invoke(SceneryChangeLevel.Undefined, scenery);
        ObjectChanged?.Invoke(ObjectChangeLevel.ObjectSelection, model, this, "Create building");
        EventDistributor.Instance.LogMessage("Building Creator", $"Created a building of {numLength.Value} x {numWidth.Value} x {numWallHeight.Value + numRoofHeight.Value} m");
    }

    private static ObjectModel CreateBuilding(double length, double width, double wallHeight, double roofHeight)
    {
        // Length runs along X and width along Y, both centred on 0. With 20 x 10, the walls span x
        // from -10 to 10 and y from -5 to 5.
        double x = length / 2, y = width / 2, top = wallHeight + roofHeight;
        var walls = new ModelPart { Name = "Walls", Material = new Material { Name = "Walls", DiffuseColor = new MaterialColor(0.85, 0.8, 0.7, 1) } };
        var roof = new ModelPart { Name = "Roof", Material = new Material { Name = "Roof", DiffuseColor = new MaterialColor(0.55, 0.2, 0.15, 1) } };
        // Corners counter-clockwise seen from above, at the ground (g) and at the top of the walls (t).
        var g = new[] { new Vector3D(-x, -y, 0), new Vector3D(x, -y, 0), new Vector3D(x, y, 0), new Vector3D(-x, y, 0) };
        var t = g.Select(p => new Vector3D(p.X, p.Y, wallHeight)).ToArray();
        // Each wall quad goes ground, next ground, next top, top. With the corners
        // counter-clockwise from above, its normal points outward: the first wall, from (-x,-y) to
        // (x,-y), faces -Y.
        for (int i = 0; i < 4; i++)
            AddFace(walls, g[i], g[(i + 1) % 4], t[(i + 1) % 4], t[i]);
        // Only an exact 0 gives the flat roof, which is a single quad over the wall tops facing
        // +Z.
        if (roofHeight == 0)
        {
            AddFace(roof, t);
        }
        else
        {
            // The ridge lies on y = 0 at full height along the whole length, e.g. from (-10, 0, 9)
            // to (10, 0, 9) with the defaults.
            var ridge = new[] { new Vector3D(-x, 0, top), new Vector3D(x, 0, top) };
            // The two end gables take the wall material, so the roof part holds only the two
            // sloping quads, which meet at the ridge.
            AddFace(walls, t[1], t[2], ridge[1]);
            AddFace(walls, t[3], t[0], ridge[0]);
            AddFace(roof, t[0], t[1], ridge[1], ridge[0]);
            AddFace(roof, t[2], t[3], ridge[0], ridge[1]);
        }
        var model = new ObjectModel { Name = "Building" };
        model.RootNode.Name = "Building";
        model.RootNode.AddChild(walls);
        model.RootNode.AddChild(roof);
        return model;
    }

    /// <summary>A flat polygon with its corners counter-clockwise seen from the front, textured once over its extent.</summary>
    private static void AddFace(ModelPart part, params Vector3D[] corners)
    {
        // New vertices are appended after those the part already has, so the triangle indices
        // below are offset by this count.
        int first = part.Positions.Count;
        var edge = corners[1] - corners[0];
        // The normal comes from the first three corners only, so those must not lie on one line
        // and any further corners must lie in their plane.
        var normal = Vector3D.Cross(edge, corners[2] - corners[0]).Normalize();
        var u = edge.Normalize();
        // u runs along the first edge and v across the face, away from that edge. The texture
        // spans 0 to 1 in u over the edge's length, and in v from the edge (1) to the farthest
        // corner (0).
        var v = Vector3D.Cross(normal, u);
        double height = corners.Max(p => Vector3D.Dot(p - corners[0], v));
        foreach (var p in corners)
        {
            // Each face adds its own vertices, so a corner shared by two faces becomes one vertex
            // per face, each carrying that face's normal.
            part.Positions.Add(p.Clone());
            part.Normals.Add(normal.Clone());
            // On the end gable of a 10 m wide building with a 3 m roof, the ridge lies 5 m along
            // the 10 m edge and 3 m across, giving (0.5, 0).
            part.TextureCoordinates.Add(new Vector2D(Vector3D.Dot(p - corners[0], u) / edge.Length(), 1 - Vector3D.Dot(p - corners[0], v) / height));
        }
        // This is a fan from the first corner: four corners give (0,1,2) and (0,2,3), which suits
        // convex faces such as these quads and triangles.
        for (int k = 1; k + 1 < corners.Length; k++)
            part.Triangles.AddRange(new[] { first, first + k, first + k + 1 });
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
            EventDistributor.Instance.UnRegisterComponent(this);
        base.Dispose(disposing);
    }
}
