/*
 * Tests the LOD creator: the LODCreator form running a simplification on its worker, its buttons
 * for adding, changing, removing and importing levels, and QuadraticLODCreator used directly on an
 * open mesh. A sphere part with duplicated seam and pole vertices is written as .x and read back,
 * and IsClosed checks that simplification leaves no holes. Form tests run on an STA thread from
 * OnUiThread and install a LoopContext before calculating, so the worker's posted reports run on
 * the test thread while RunUntil waits.
 */
using EvviRex.Geometry;
using EvviRex.Interfaces.Interfaces;
using EvviRex.Object.DataModel;
using EvviRex.Object.Processor;
using EvviRex.Object.Reader;
using EvviRex.Object.Writer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace EvviRex.ModelConverterX.Tests;

public class LODCreatorTests : TempFolder
{
    /// <summary>A closed unit sphere of 1000 triangles; the texture seam and the poles repeat positions with other coordinates.</summary>
    private static ModelPart Sphere(int slices = 25, int stacks = 21)
    {
        var part = new ModelPart { Name = "Ball", Material = new Material { Name = "Paint" } };
        int Vertex(int ring, int column)
        {
            // Rings 0 and stacks are the poles, and ring / stacks * 2 is integer math, so ring 0
            // gives z 1 and ring 21 gives z -1; column % slices puts column 25 back on column 0's
            // position while its u of 1 keeps the seam apart in texture space.
            double theta = Math.PI * ring / stacks, phi = 2 * Math.PI * (column % slices) / slices;
            var p = ring % stacks == 0 ? new Vector3D(0, 0, 1 - ring / stacks * 2)
                : new Vector3D(Math.Sin(theta) * Math.Cos(phi), Math.Sin(theta) * Math.Sin(phi), Math.Cos(theta));
            part.Positions.Add(p);
            // On a unit sphere the position is its own normal.
            part.Normals.Add(p.Clone());
            part.TextureCoordinates.Add(new Vector2D((double)column / slices, (double)ring / stacks));
            return part.Positions.Count - 1;
        }
        for (int r = 0; r < stacks; r++)
            for (int j = 0; j < slices; j++)
            {
                // Vertex adds a new vertex on every call, so each quad's four corners are fresh
                // copies.
                int a = Vertex(r, j), b = Vertex(r + 1, j), c = Vertex(r + 1, j + 1), d = Vertex(r, j + 1);
                // The bottom ring skips a, b, c and the top ring skips a, c, d, whose two pole
                // corners coincide, giving 25 × (2 × 21 - 2) = 1000 triangles.
                if (r < stacks - 1)
                    part.Triangles.AddRange(new[] { a, b, c });
                if (r > 0)
                    part.Triangles.AddRange(new[] { a, c, d });
            }
        return part;
    }

    /// <summary>Whether each edge, taken by its end positions, is crossed once in each direction as often as in the other.</summary>
    private static bool IsClosed(IEnumerable<ModelPart> parts)
    {
        // Edges are keyed by position strings, so seam and pole copies count as one point.
        var edges = new Dictionary<(string, string), int>();
        foreach (var part in parts)
            for (int t = 0; t < part.Triangles.Count; t++)
            {
                // t - t % 3 + (t + 1) % 3 is the next corner of the same triangle; corner 5 leads
                // back to corner 3.
                string a = part.Positions[part.Triangles[t]].ToString(), b = part.Positions[part.Triangles[t - t % 3 + (t + 1) % 3]].ToString();
                edges[(a, b)] = edges.TryGetValue((a, b), out int n) ? n + 1 : 1;
            }
        // Closed means every directed edge has its reverse used equally often; an open rim has
        // edges with no reverse.
        return edges.All(e => edges.TryGetValue((e.Key.Item2, e.Key.Item1), out int n) && n == e.Value);
    }

    private static T Get<T>(object form, string field) => (T)form.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

    /// <summary>
    /// Stands for the window's message loop: Mono's WindowsFormsSynchronizationContext posts to the first thread
    /// that made a control in the process, so the worker's reports are queued here and run on the test thread.
    /// </summary>
    private class LoopContext : SynchronizationContext
    {
        private readonly System.Collections.Concurrent.ConcurrentQueue<(SendOrPostCallback, object)> _posts = new System.Collections.Concurrent.ConcurrentQueue<(SendOrPostCallback, object)>();

        /// <summary>
        /// Only queues the callback; nothing runs until RunUntil drains the queue.
        /// </summary>
        public override void Post(SendOrPostCallback d, object state) => _posts.Enqueue((d, state));

        public void RunUntil(Func<bool> done)
        {
            // Waits at most 60 seconds; the final assert fails the test if done never turns true.
            var end = DateTime.Now.AddSeconds(60);
            while (!done() && DateTime.Now < end)
            {
                while (_posts.TryDequeue(out var post))
                    post.Item1(post.Item2);
                // DoEvents lets the form handle its own window messages between batches.
                Application.DoEvents();
                Thread.Sleep(5);
            }
            Assert.True(done());
        }
    }

    /// <summary>Runs a form test on an STA thread, as the program runs its windows.</summary>
    private static void OnUiThread(Action test)
    {
        Exception failure = null;
        var thread = new Thread(() =>
        {
            try
            {
                test();
            }
            catch (Exception e)
            {
                // Caught so it can be rethrown on the test's own thread after Join.
                failure = e;
            }
        });
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        thread.Join();
        // The thread's exception is kept as the inner exception.
        if (failure != null)
            throw new Exception(failure.Message, failure);
    }

    /// <summary>The sphere written as .x and read back, as the program opens a model.</summary>
    private ObjectModel ReadSphere()
    {
        var model = new ObjectModel { Name = "Ball" };
        var node = new SceneGraphNode { Name = "Body" };
        model.RootNode.AddChild(node);
        node.AddChild(Sphere());
        // The file stays in the test folder; FormAddsMovesRemovesAndImportsLODs imports this same
        // ball.x as a new level.
        string file = Path.Combine(_folder, "ball.x");
        new AllObjectWriter().Write(model, file, ShortFormat.X, false);
        return ((Scenery)new AllObjectReader().ReadObject(file)).ActiveObjectModel;
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void FormCalculatesLODThroughItsWorker(int creator) => OnUiThread(() =>
    {
        var model = ReadSphere();
        // The model starts with a single LOD holding all 1000 triangles.
        Assert.Equal(1000, model.GetStatistics().LOD.Single().Triangles);
        Assert.True(IsClosed(model.PartList));
        using (var form = new LODCreator(model))
        {
            ObjectModel result = null;
            form.ObjectChanged += (level, obj, sender, description) => result = (ObjectModel)obj;
            int shown = 0;
            form.DisplayLODChanged += lod => shown = lod;
            form.Show();
            Get<ComboBox>(form, "cmbCreatorType").SelectedIndex = creator;
            // The form proposes 40 as the target level.
            Assert.Equal(40, Get<NumericUpDown>(form, "txtToLOD").Value);
            var loop = new LoopContext();
            // Set after the form exists and before the click, so the worker's reports go to this
            // queue.
            SynchronizationContext.SetSynchronizationContext(loop);
            Get<Button>(form, "cmdCalculate").PerformClick();
            // Importing is disabled while the worker runs.
            Assert.False(Get<Button>(form, "cmdImportLOD").Enabled);
            // ObjectChanged hands over the finished model, which ends the wait.
            loop.RunUntil(() => result != null);
            Assert.True(Get<Button>(form, "cmdImportLOD").Enabled);

            Assert.Equal(40, shown);
            var rows = Get<ListView>(form, "lstStats").Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text).ToList();
            var stats = result.GetStatistics().LOD;
            // The result holds the original level 100 and the new level 40, and the list view
            // shows each level with its triangle count.
            Assert.Equal(new[] { 100, 40 }, stats.Select(s => s.Value));
            Assert.Equal(stats.Select(s => s.Value + " " + s.Triangles), rows);
            // Level 40 must cut the 1000 triangles to between 100 and 400.
            Assert.InRange(stats[1].Triangles, 100, 400);
            Assert.True(IsClosed(result.PartList.Where(p => p.LOD == 40)));
            // The new level's part shares its parent and material with the original part.
            Assert.Same(result.PartList[0].Parent, result.PartList[1].Parent);
            Assert.Same(result.PartList[0].Material, result.PartList[1].Material);
            // The form's model is unchanged; the result is a separate model.
            Assert.Equal(1000, model.GetStatistics().LOD.Single().Triangles);
            form.Close();
        }
    });

    private class FailingCreator : LODCreatorBase
    {
        public override string GetName() => "Failing";

        /// <summary>
        /// Throws for any input, so the worker always fails.
        /// </summary>
        protected override int[] Simplify(List<int[]> triangles, List<Vector3D> positions, int targetTriangles, Action<double> progress) =>
            throw new InvalidOperationException("no memory");
    }

    [Fact]
    public void AWorkerErrorIsShownAndTheFormUsableAgain() => OnUiThread(() =>
    {
        using (var form = new LODCreator(ReadSphere()))
        {
            form.Show();
            // The second entry of the form's creator list becomes FailingCreator.
            Get<List<ILODCreator>>(form, "mCreators")[1] = new FailingCreator();
            var loop = new LoopContext();
            SynchronizationContext.SetSynchronizationContext(loop);
            bool shown = false;
            // The callback records that a dialog appeared and closes it, which ends the wait
            // below.
            using (Dialogs.OnDialog(dialog => { shown = true; dialog.Close(); }))
            {
                Get<Button>(form, "cmdCalculate").PerformClick();
                loop.RunUntil(() => shown);
            }
            // After the error the progress bar is hidden and Calculate can be pressed again.
            Assert.False(Get<ProgressBar>(form, "pgbLOD").Visible);
            Assert.True(Get<Button>(form, "cmdCalculate").Enabled);
            form.Close();
        }
    });

    [Fact]
    public void FormAddsMovesRemovesAndImportsLODs() => OnUiThread(() =>
    {
        var model = ReadSphere();
        string file = Path.Combine(_folder, "ball.x");
        using (var form = new LODCreator(model))
        {
            form.Show();
            var list = Get<ListView>(form, "lstStats");
            void Select(int lod)
            {
                // Selects the item whose text is the level, then DoEvents lets the form react to
                // the selection.
                list.Items.Cast<ListViewItem>().Single(i => i.Text == lod.ToString()).Selected = true;
                Application.DoEvents();
            }

            // Adds an empty level 10: GetLODs(false) lists it, GetLODs(true) leaves it out, and
            // the button stays disabled while one exists.
            Get<Button>(form, "cmdEmptyLOD").PerformClick();
            Assert.True(model.ContainsEmptyLOD());
            Assert.Equal(new[] { 10, 100 }, model.GetLODs(false));
            Assert.Equal(new[] { 100 }, model.GetLODs(true));
            Assert.False(Get<Button>(form, "cmdEmptyLOD").Enabled);

            Select(100);
            Get<NumericUpDown>(form, "txtChangeLOD").Value = 50;
            Get<Button>(form, "cmdChangeLOD").PerformClick();
            // Level 100 became 50.
            Assert.Equal(new[] { 10, 50 }, model.GetLODs(false));

            Select(10);
            Get<Button>(form, "cmdRemoveLOD").PerformClick();
            Assert.Equal(new[] { 50 }, model.GetLODs(false));
            // Removing the empty level also clears ContainsEmptyLOD.
            Assert.False(model.ContainsEmptyLOD());

            // A timer types the file name into the open dialog and presses Open. The dialog opens in the last file's
            // folder, as after the file was opened (Mono's dialog stops at a missing ~/Desktop otherwise).
            ModelConverterXSettings.Default.LastFile = file;
            Get<NumericUpDown>(form, "txtImportLOD").Value = 20;
            using (Dialogs.OnDialog(dialog =>
            {
                // The dialog's editable combo box takes the file name.
                dialog.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                dialog.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
            }))
                Get<Button>(form, "cmdImportLOD").PerformClick();
            // The imported sphere becomes level 20 with all 1000 triangles; statistics list levels
            // from 50 down to 20 while GetLODs counts up.
            Assert.Equal(new[] { 20, 50 }, model.GetLODs(false));
            Assert.Equal(new[] { 50, 20 }, model.GetStatistics().LOD.Select(s => s.Value));
            Assert.Equal(new[] { 1000, 1000 }, model.GetStatistics().LOD.Select(s => s.Triangles));
            Assert.Equal(2, list.Items.Count);
            form.Close();
        }
    });

    [Fact]
    public void QuadraticKeepsOpenBordersAndReplacesTheTargetLevel()
    {
        // An open half sphere: its rim is a border.
        var half = Sphere(24, 20);
        // Triangles are added ring by ring from the top, so dropping the second half of 24 × 38 =
        // 912 leaves the 456 down to the equator.
        half.Triangles.RemoveRange(half.Triangles.Count / 2, half.Triangles.Count / 2);
        var model = new ObjectModel();
        model.RootNode.AddChild(half);
        // Ring 10 has theta π / 2, so its positions have z near 0 and form the rim.
        var rim = new HashSet<string>(half.Positions.Where(p => Math.Abs(p.Z) < 1e-9).Select(p => p.ToString()));
        var creator = new QuadraticLODCreator();
        var progress = new List<double>();
        creator.ProgressMessage += (p, activity) => progress.Add(p);

        // Run twice to check that the second run replaces level 50 rather than adding another
        // part.
        creator.GetLOD(model, 100, 50);
        creator.GetLOD(model, 100, 50);

        var lod = model.PartList.Single(p => p.LOD == 50);
        Assert.InRange(lod.TriangleCount, 1, half.TriangleCount / 2);
        // Every rim position must remain in the LOD, so the border is kept.
        Assert.Subset(new HashSet<string>(lod.Positions.Select(p => p.ToString())), rim);
        // Progress ends at exactly 1 and never leaves the range 0 to 1.
        Assert.Equal(1.0, progress.Last());
        Assert.All(progress, p => Assert.InRange(p, 0, 1));
    }
}
