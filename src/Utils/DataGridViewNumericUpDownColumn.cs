using System;
using System.Windows.Forms;

namespace EvviRex.Utils;

/// <summary>A DataGridView column whose cells are edited with a NumericUpDown between Minimum and Maximum.</summary>
public class DataGridViewNumericUpDownColumn : DataGridViewColumn
{
    public DataGridViewNumericUpDownColumn() : base(new DataGridViewNumericUpDownCell())
    {
    }

    public decimal Minimum { get; set; }

    public decimal Maximum { get; set; } = 100;

    public decimal Increment { get; set; } = 1;

    public override object Clone()
    {
        var clone = (DataGridViewNumericUpDownColumn)base.Clone();
        clone.Minimum = Minimum;
        clone.Maximum = Maximum;
        clone.Increment = Increment;
        return clone;
    }
}

/// <summary>A cell of a DataGridViewNumericUpDownColumn: shown as text, edited with a NumericUpDown.</summary>
public class DataGridViewNumericUpDownCell : DataGridViewTextBoxCell
{
    public override Type EditType => typeof(NumericUpDownEditingControl);

    public override Type ValueType => typeof(decimal);

    public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
    {
        // The text box cell's own InitializeEditingControl is left out: Mono's puts a text box in the up-down's place.
        var control = (NumericUpDownEditingControl)DataGridView.EditingControl;
        if (control.Parent == null)
            DataGridView.EditingPanel.Controls.Add(control);
        control.ApplyCellStyleToEditingControl(dataGridViewCellStyle);
        var column = (DataGridViewNumericUpDownColumn)OwningColumn;
        control.Minimum = column.Minimum;
        control.Maximum = column.Maximum;
        control.Increment = column.Increment;
        decimal value = Convert.ToDecimal(GetValue(rowIndex) ?? 0m);
        control.Value = Math.Max(column.Minimum, Math.Min(column.Maximum, value));
    }
}

/// <summary>The NumericUpDown that edits a DataGridViewNumericUpDownCell.</summary>
public class NumericUpDownEditingControl : NumericUpDown, IDataGridViewEditingControl
{
    public DataGridView EditingControlDataGridView { get; set; }

    public object EditingControlFormattedValue
    {
        get => Value.ToString();
        set => Value = Convert.ToDecimal(value);
    }

    public int EditingControlRowIndex { get; set; }

    public bool EditingControlValueChanged { get; set; }

    public Cursor EditingPanelCursor => Cursor;

    public bool RepositionEditingControlOnValueChange => false;

    public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context) => EditingControlFormattedValue;

    public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
    {
        Font = dataGridViewCellStyle.Font;
        ForeColor = dataGridViewCellStyle.ForeColor;
        BackColor = dataGridViewCellStyle.BackColor;
    }

    /// <summary>The arrow keys, page keys and Home/End stay with the up-down control.</summary>
    public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
    {
        switch (keyData & Keys.KeyCode)
        {
            case Keys.Up:
            case Keys.Down:
            case Keys.Left:
            case Keys.Right:
            case Keys.Home:
            case Keys.End:
            case Keys.PageUp:
            case Keys.PageDown:
                return true;
            default:
                return !dataGridViewWantsInputKey;
        }
    }

    public void PrepareEditingControlForEdit(bool selectAll)
    {
        if (selectAll)
            Select(0, Text.Length);
    }

    /// <summary>Up and Down step the value before the grid (Mono's asks no editing control) takes them to change rows.</summary>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        if (keyData == Keys.Up)
            UpButton();
        else if (keyData == Keys.Down)
            DownButton();
        else
            return base.ProcessCmdKey(ref msg, keyData);
        return true;
    }

    protected override void OnValueChanged(EventArgs eventargs)
    {
        EditingControlValueChanged = true;
        EditingControlDataGridView?.NotifyCurrentCellDirty(true);
        base.OnValueChanged(eventargs);
    }
}
