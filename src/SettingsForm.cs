/*
 * Shows several settings wrappers as one object in a PropertyGrid. Settings collects every
 * wrapper's property descriptors and wraps each in a Property, which reads and writes the value on
 * the wrapper it came from, so grid edits go straight into the wrappers. The dialog result only
 * tells the caller which button closed the form.
 */
using EvviRex.Interfaces.Interfaces;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace EvviRex.ModelConverterX;

/// <summary>
/// The properties of settings wrappers in one PropertyGrid, grouped by their categories. As File > Options it
/// has Reset (every setting back to its default) and OK; before a file is written, OK and Cancel.
/// </summary>
public class SettingsForm : Form
{
    private readonly PropertyGrid _grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };

    public SettingsForm(string title, bool options, params ISettingsWrapper[] wrappers)
    {
        Text = title;
        ClientSize = new System.Drawing.Size(420, 360);
        StartPosition = FormStartPosition.CenterParent;
        MinimizeBox = MaximizeBox = ShowInTaskbar = false;
        // The grid gets one Settings object, not the wrappers themselves, so all their properties
        // appear together under their own categories.
        _grid.SelectedObject = new Settings(wrappers);
        var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
        var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
        buttons.Controls.Add(ok);
        AcceptButton = ok;
        if (options)
        {
            // Reset has no DialogResult, so clicking it leaves the form open.
            var reset = new Button { Name = "cmdReset", Text = "Reset" };
            reset.Click += (s, e) => Reset();
            buttons.Controls.Add(reset);
        }
        else
        {
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            buttons.Controls.Add(cancel);
            CancelButton = cancel;
        }
        Controls.Add(_grid);
        Controls.Add(buttons);
    }

    private void Reset()
    {
        // Resets the program's settings and each library's settings; Refresh then rereads the
        // values, which changed without the grid's knowledge.
        ModelConverterXSettingsWrapper.Reset();
        foreach (var settings in Program.LibrarySettings)
            settings.Reset();
        _grid.Refresh();
    }

    /// <summary>The wrappers' properties as the properties of one object.</summary>
    private class Settings : CustomTypeDescriptor
    {
        private readonly ISettingsWrapper[] _wrappers;

        public Settings(ISettingsWrapper[] wrappers)
        {
            _wrappers = wrappers;
        }

        /// <summary>
        /// Passing null applies no attribute filter.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties() => GetProperties(null);

        /// <summary>
        /// Keeps the wrappers in the order given and tags each descriptor with its wrapper, because
        /// GetValue and SetValue below ignore the component the grid passes.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes) => new PropertyDescriptorCollection(_wrappers
            .SelectMany(w => TypeDescriptor.GetProperties(w, attributes).Cast<PropertyDescriptor>().Select(p => new Property(p, w))).ToArray());
    }

    private class Property : PropertyDescriptor
    {
        private readonly PropertyDescriptor _property;
        private readonly object _wrapper;

        public Property(PropertyDescriptor property, object wrapper)
            : base(property)
        {
            _property = property;
            _wrapper = wrapper;
        }

        /// <summary>
        /// Reports Settings as the owner, the object the grid actually shows.
        /// </summary>
        public override Type ComponentType => typeof(Settings);
        public override bool IsReadOnly => _property.IsReadOnly;
        public override Type PropertyType => _property.PropertyType;
        /// <summary>
        /// With no reset per property, only the form's Reset button restores defaults.
        /// </summary>
        public override bool CanResetValue(object component) => false;
        public override object GetValue(object component) => _property.GetValue(_wrapper);
        public override void ResetValue(object component) { }
        public override void SetValue(object component, object value) => _property.SetValue(_wrapper, value);
        public override bool ShouldSerializeValue(object component) => false;
    }
}
