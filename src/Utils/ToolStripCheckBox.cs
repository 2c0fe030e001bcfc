using System;
using System.Windows.Forms;

namespace EvviRex.Utils;

/// <summary>A check box on a tool strip.</summary>
public class ToolStripCheckBox : ToolStripControlHost
{
    public ToolStripCheckBox()
        : base(new CheckBox())
    {
        CheckBox.CheckedChanged += (sender, e) => CheckedChanged?.Invoke(this, e);
    }

    public event EventHandler CheckedChanged;

    public CheckBox CheckBox => (CheckBox)Control;

    public bool Checked
    {
        get => CheckBox.Checked;
        set => CheckBox.Checked = value;
    }
}
