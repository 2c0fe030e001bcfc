using EvviRex.Geometry;
using EvviRex.Interfaces.Events;
using EvviRex.Object.DataModel;
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace EvviRex.ModelConverterX.Tests;

public class AnimationTests
{
    private static T Get<T>(object form, string name) =>
        (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

    private static void Call(object form, string handler) =>
        form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });

    private static Animation Anim(string name, params AnimationKey[] keys)
    {
        var animation = new Animation { Name = name };
        foreach (var key in keys)
            animation.AddKey(key, true);
        return animation;
    }

    /// <summary>Three animated parts: a turning left wheel, a moving right wheel (known names) and a spinner (unknown).</summary>
    private static ObjectModel Model()
    {
        var model = new ObjectModel();
        var left = new ModelPart { Name = "left", Transformation = Transformation.Translation(5, 0, 0) };
        left.Animations.Add(Anim("l_wheel", new AnimationKeyRotation(0, 0, 0, 0, 1), new AnimationKeyRotation(20, 0, 0, Math.Sqrt(0.5), Math.Sqrt(0.5))));
        var right = new ModelPart { Name = "right", Transformation = Transformation.Scaling(2, 2, 2) };
        right.Animations.Add(Anim("r_wheel", new AnimationKeyTranslation(0, 0, 0, 0), new AnimationKeyTranslation(20, 4, 0, 0)));
        var spinner = new ModelPart { Name = "spinner" };
        spinner.Animations.Add(Anim("spinner_thing", new AnimationKeyTranslation(0, 0, 0, 0), new AnimationKeyTranslation(20, 0, 0, 8)));
        model.RootNode.AddChild(left);
        model.RootNode.AddChild(right);
        model.RootNode.AddChild(spinner);
        return model;
    }

    private static void AssertPoint(double x, double y, double z, Vector3D p)
    {
        Assert.Equal(x, p.X, 6);
        Assert.Equal(y, p.Y, 6);
        Assert.Equal(z, p.Z, 6);
    }

    [Fact]
    public void AnimationEditorListsSelectsAndAssigns()
    {
        var model = Model();
        var state = new RendererState();
        using var form = new AnimationEditorForm(model, 0, state);
        var list = Get<ListView>(form, "lstAnims");
        var animations = model.NodeList.SelectMany(n => n.Animations).ToList();

        Assert.Equal(new[] { "l_wheel", "r_wheel", "spinner_thing" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
        Assert.Equal(new[] { false, false, true }, list.Items.Cast<ListViewItem>().Select(i => i.BackColor == System.Drawing.Color.LightPink));
        Assert.All(list.Items.Cast<ListViewItem>(), i => Assert.True(i.Checked));

        list.Items[1].Checked = false;
        Assert.Equal(new[] { true, false, true }, animations.Select(state.GetAnimationState));

        Call(form, "cmdSelectInvert_Click");
        Assert.Equal(new[] { false, true, false }, animations.Select(state.GetAnimationState));

        Get<TextBox>(form, "txtSearchText").Text = "WHEEL";
        Call(form, "cmdSelectNameContaining_Click");
        Assert.Equal(new[] { true, true, false }, animations.Select(state.GetAnimationState));

        Get<ComboBox>(form, "cmbAnimations").SelectedItem = "c_gear";
        Call(form, "cmdAssign_Click");
        Assert.Equal(new[] { "c_gear", "c_gear", "spinner_thing" }, animations.Select(a => a.Name));

        Call(form, "cmdSelectNone_Click");
        Assert.DoesNotContain(animations, state.GetAnimationState);
        form.Close();
        Assert.All(animations, a => Assert.True(state.GetAnimationState(a)));
    }

    [Fact]
    public void FixingBakesTheCheckedAnimationsAtTheFrameIntoAClone()
    {
        var model = Model();
        var state = new RendererState();
        using var form = new AnimationEditorForm(model, 0, state);
        ObjectModel fixedModel = null;
        form.ObjectChanged += (level, obj, sender, description) => fixedModel = (ObjectModel)obj;
        Get<ListView>(form, "lstAnims").Items[2].Checked = false;
        Get<NumericUpDown>(form, "txtAnimFrame").Value = 10;

        Call(form, "cmdFixSelectedAnimations_Click");

        Assert.NotSame(model, fixedModel);
        Assert.All(model.NodeList.Skip(1), n => Assert.Single(n.Animations));
        var nodes = fixedModel.NodeList;
        Assert.Equal(new[] { 0, 0, 1 }, nodes.Skip(1).Select(n => n.Animations.Count));
        // Left: half of the quarter turn about Z, its own translation kept.
        var s = Math.Sqrt(0.5);
        AssertPoint(5 + s, s, 0, nodes[1].Transformation.TransformPoint(new Vector3D(1, 0, 0)));
        // Right: its own scale kept, half of the way.
        AssertPoint(4, 0, 0, nodes[2].Transformation.TransformPoint(new Vector3D(1, 0, 0)));
        Assert.True(nodes[3].Transformation.IsIdentity());
        Assert.Single(Get<ListView>(form, "lstAnims").Items);
    }

    [Fact]
    public void SliderAtTheEndOfAFractionalLengthShowsTheLastFrame()
    {
        var model = new ObjectModel();
        var flap = new ModelPart { Name = "flap" };
        flap.Animations.Add(Anim("l_wheel", new AnimationKeyTranslation(0, 0, 0, 0), new AnimationKeyTranslation(10.6, 1, 0, 0)));
        model.RootNode.AddChild(flap);
        using var form = new AnimationEditorForm(model, 0, new RendererState());
        var slider = Get<TrackBar>(form, "sldAnimFrame");

        slider.Value = slider.Maximum;
        Assert.Equal(10.6m, Get<NumericUpDown>(form, "txtAnimFrame").Value);
    }

    [Fact]
    public void KeyEditorAddsRetimesAndRemovesKeysOnACopy()
    {
        var animation = Anim("l_wheel", new AnimationKeyRotation(0, 0, 0, 0, 1), new AnimationKeyRotation(5, 0, 0, 0, 1));
        using var editor = new AnimationKeyEditor(animation);
        var keys = Get<ListBox>(editor, "lstKeys");
        var add = (ToolStripButton)Get<ToolStrip>(editor, "toolStrip1").Items["cmdAddKey"];

        add.PerformClick();
        Assert.Equal(new[] { 0.0, 5, 6 }, editor.Animation.Keys.Select(k => k.Time));
        Assert.Equal(6, editor.Animation.Length);
        Assert.Equal(2, keys.SelectedIndex);

        Get<NumericUpDown>(editor, "txtTime").Value = 2;
        Assert.Equal(new[] { 0.0, 2, 5 }, editor.Animation.Keys.Select(k => k.Time));
        Assert.Equal(1, keys.SelectedIndex);

        // Euler angles typed into the selected key become its quaternion.
        Get<NumericUpDown>(editor, "txtRotZ").Value = 90;
        var key = (AnimationKeyRotation)editor.Animation.Keys[1];
        Assert.Equal(new[] { 0, 0, 0.707107, 0.707107 }, new[] { key.Q0, key.Q1, key.Q2, key.Q3 }.Select(q => Math.Round(q, 6)));
        Get<NumericUpDown>(editor, "txtW").Value = 0;
        Call(editor, "CmdNormalizeClick");
        Assert.Equal(new[] { 0, 0, 1.0, 0 }, new[] { key.Q0, key.Q1, key.Q2, key.Q3 }.Select(q => Math.Round(q, 6)));

        keys.SelectedIndex = 0;
        ((ToolStripButton)Get<ToolStrip>(editor, "toolStrip1").Items["cmdRemoveKey"]).PerformClick();
        Assert.Equal(new[] { 2.0, 5 }, editor.Animation.Keys.Select(k => k.Time));
        Assert.Equal(new[] { 0.0, 5 }, animation.Keys.Select(k => k.Time));
    }

    [Theory]
    [InlineData(AxisRotationOrder.XYZ)]
    [InlineData(AxisRotationOrder.XZY)]
    [InlineData(AxisRotationOrder.YXZ)]
    [InlineData(AxisRotationOrder.YZX)]
    [InlineData(AxisRotationOrder.ZXY)]
    [InlineData(AxisRotationOrder.ZYX)]
    public void EulerToQuaternionAndBack(AxisRotationOrder order)
    {
        var middle = order.ToString()[1] - 'X';
        foreach (var angles in new[] { new[] { 30.0, -50, 70 }, new[] { 30.0, 90, 70 }.Select((a, i) => i == middle ? 90 : a).ToArray() })
        {
            var euler = new Transformation();
            euler.SetRotation(angles[0], angles[1], angles[2], order);
            var q = euler.GetRotationAsQuaternion().Data;
            var fromQuaternion = new Transformation();
            fromQuaternion.SetRotation(q[0], q[1], q[2], q[3]);
            var back = fromQuaternion.GetRotation(order);
            var again = new Transformation();
            again.SetRotation(back.X, back.Y, back.Z, order);
            Assert.All(Enumerable.Range(0, 16), i => Assert.Equal(euler.Matrix[i], again.Matrix[i], 6));
            if (angles[middle] != 90)
                AssertPoint(angles[0], angles[1], angles[2], back);
        }

        // The first axis turns first: a quarter turn about X and one about Z take X to Y in X-first orders, to Z otherwise.
        var t = new Transformation();
        t.SetRotation(90, 0, 90, order);
        var x = t.TransformPoint(new Vector3D(1, 0, 0));
        if (order.ToString().IndexOf('X') < order.ToString().IndexOf('Z'))
            AssertPoint(0, 1, 0, x);
        else
            AssertPoint(0, 0, 1, x);
    }
}
