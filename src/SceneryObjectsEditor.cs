/*
 * Shows the objects of one scenery in a list and lets the user select, remove, merge in or replace
 * them. The form joins the EventDistributor at construction and leaves it when closing. Incoming
 * scenery or object changes rebuild the list from _currentScenery, and each edit made here is
 * broadcast as an object-selection event followed, for structural edits, by a scenery event. List
 * rows are added in SortedObjectModelList order, so a selected row index is used directly as an
 * index into that list. While a preview is loading, every control is disabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EvviRex.Interfaces.Events;
using EvviRex.Interfaces.Interfaces;
using EvviRex.Object.DataModel;
using EvviRex.Utils;
using EvviRex.Utils.FS;

namespace EvviRex.ModelConverterX;

public class SceneryObjectsEditor : FormMemory, ITransmitObjectChanged, IReceiveSceneryChanged, IReceiveObjectChanged,
    ITransmitSceneryChanged, IReceiveLoadPreviewState
{
    private Scenery _currentScenery;
    private readonly IAllObjectReader _allReader;
    private readonly IReaderWriterInfo _objectReaderInfo;

    /// <summary>
    /// Set through OnLoadPreviewState; while true, the list and all toolbar buttons are disabled.
    /// </summary>
    private bool _loading;
    /// <summary>
    /// Remembers whether the list had focus before it was disabled, so focus can be given back once
    /// it is enabled again.
    /// </summary>
    private bool _listFocus;
    private ListView lstObjects;
    private ToolStrip toolStrip1;
    private ToolStripButton cmdMerge;
    private ToolStripButton cmdRemove;
    private ToolStripButton cmdReplace;

    #region transmit events

    public event ObjectChanged ObjectChanged;

    public event SceneryChanged SceneryChanged;

    /// <summary>
    /// Passes this form as sender so that OnObjectChanged can recognise and skip events raised
    /// here.
    /// </summary>
    private void RaiseObjectChanged(ObjectChangeLevel level, ObjectModel obj, string changeDescription)
    {
        ObjectChanged?.Invoke(level, obj, this, changeDescription);
    }

    private void RaiseSceneryChanged(SceneryChangeLevel level)
    {
        SceneryChanged?.Invoke(level, _currentScenery);
    }
    #endregion

    #region receive events

    public void OnSceneryChanged(SceneryChangeLevel level, object scenery)
    {
        // A value that is not a Scenery becomes null, and UpdateList then shows only the column
        // headers.
        _currentScenery = scenery as Scenery;
        UpdateList();
    }

    public void OnObjectChanged(ObjectChangeLevel level, object obj, object sender, string changeDescription)
    {
        // Events raised by this form are not echoed back into a rebuild of the list they came
        // from.
        if (sender != this)
        {
            UpdateList();
        }
    }

    public void OnLoadPreviewState(bool loading)
    {
        _loading = loading;
        UpdateEnabled();
    }

    #endregion

    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// InitializeComponent must run first because UpdateList fills controls it creates;
    /// registration comes last, after the list shows the given scenery.
    /// </summary>
    public SceneryObjectsEditor(Scenery scenery, IAllObjectReader allReader, IReaderWriterInfo objectReaderInfo)
    {
        InitializeComponent();
        _allReader = allReader;
        _objectReaderInfo = objectReaderInfo;
        _currentScenery = scenery;
        UpdateList();
        EventDistributor.Instance.RegisterComponent(this);
    }

    private void UpdateList()
    {
        FsUtilsSettingsWrapper fsUtilsAdapter = new FsUtilsSettingsWrapper();
        // ListView.Clear also removes the columns, so they are added again on every rebuild.
        lstObjects.Clear();
        lstObjects.Columns.Add("Name", DpiScaling.GetScaledSize(this, 150));
        lstObjects.Columns.Add("GUID", DpiScaling.GetScaledSize(this, 250));
        // Detached while rows are marked selected, so showing the active object does not raise a
        // new selection event.
        lstObjects.SelectedIndexChanged -= lstObjects_SelectedIndexChanged;
        if (_currentScenery != null)
        {
            foreach(var obj in _currentScenery.SortedObjectModelList)
            {
                var item = new ListViewItem()
                    { Text = obj.Name};
                // The GUID column uses the FS2004 text form when that is the preferred simulator
                // version, otherwise the plain Guid string.
                item.SubItems.Add((fsUtilsAdapter.PreferredFsVersion == FsVersion.MicrosoftFlightSimulator2004) ? obj.Guid.ToString().FSXtoFS2004() : obj.Guid.ToString());
                if (obj == _currentScenery.ActiveObjectModel)
                {
                    item.Selected = true;
                }
                lstObjects.Items.Add(item);
            }
        }
        lstObjects.SelectedIndexChanged += lstObjects_SelectedIndexChanged;
        UpdateEnabled();
    }

    private void lstObjects_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Row index maps to the model by position, because UpdateList adds rows in
        // SortedObjectModelList order; choosing the already active object broadcasts nothing.
        if (lstObjects.SelectedIndices.Count > 0)
        {
            var selObj = _currentScenery.SortedObjectModelList[lstObjects.SelectedIndices[0]];
            if (selObj != _currentScenery.ActiveObjectModel)
            {
                RaiseObjectChanged(ObjectChangeLevel.ObjectSelection, selObj, "Select new object");
            }
        }

        UpdateEnabled();
    }

    private void UpdateEnabled()
    {
        // Focus is read before Enabled changes, since disabling the list takes its focus away.
        // Example: the list is focused when loading starts, so the flag becomes true; when loading
        // ends, the list is still disabled at this check, the flag is kept, and focus returns once
        // it is enabled.
        if (lstObjects.Enabled)
        {
            _listFocus = lstObjects.Focused;
        }
        lstObjects.Enabled = (!_loading );
        cmdMerge.Enabled = (!_loading);
        // Remove and Replace act on the selected row, so they need a selection as well as no load
        // in progress.
        cmdRemove.Enabled = (lstObjects.SelectedIndices.Count > 0 && !_loading);
        cmdReplace.Enabled = (lstObjects.SelectedIndices.Count > 0 && !_loading);
        if (lstObjects.Enabled && _listFocus)
        {
            lstObjects.Focus();
            _listFocus = false;
        }
    }

    private void lstObjects_MouseDoubleClick(object sender, MouseEventArgs e)
    {
        if(lstObjects.SelectedItems.Count >0)
        {
            // Copies the GUID text exactly as shown in the second column, including the FS2004
            // form when it is in use.
            Clipboard.SetText(lstObjects.SelectedItems[0].SubItems[1].Text);
        }
    }

    private void ListObjects_FormClosing(object sender, FormClosingEventArgs e)
    {
        EventDistributor.Instance.UnRegisterComponent(this);
    }

    private void cmdRemove_Click(object sender, EventArgs e)
    {
        // Uses the first selected index; the button is enabled only when a row is selected. The
        // first model then becomes active, and listeners get the selection before the structure
        // change.
        var objectToRemove = _currentScenery.SortedObjectModelList[lstObjects.SelectedIndices[0]];
        _currentScenery.RemoveItem(objectToRemove);
        _currentScenery.ActivateFirstModel();
        RaiseObjectChanged(ObjectChangeLevel.ObjectSelection, _currentScenery.ActiveObjectModel, "Select new object");
        RaiseSceneryChanged(SceneryChangeLevel.StructureRemoved);
    }

    private void cmdMerge_Click(object sender, EventArgs e)
    {

        using (var opFileDlg = new OpenFileDialog())
        {
            opFileDlg.Filter = _objectReaderInfo.GetFilterString();
            opFileDlg.FilterIndex = ModelConverterXSettings.Default.LastReaderIndex;
            // Every chosen file is read and inserted in turn, and the reader is cleaned up after
            // each one.
            opFileDlg.Multiselect = true;
            if (File.Exists(ModelConverterXSettings.Default.LastFile))
            {
                opFileDlg.InitialDirectory = Path.GetDirectoryName(ModelConverterXSettings.Default.LastFile);
            }

            if (opFileDlg.ShowDialog() == DialogResult.OK)
            {
                ModelConverterXSettings.Default.LastReaderIndex = opFileDlg.FilterIndex;
                // FileName is the first chosen file; its folder becomes the starting directory
                // next time.
                ModelConverterXSettings.Default.LastFile = opFileDlg.FileName;
                foreach (var fileName in opFileDlg.FileNames)
                {
                    var scn = _allReader.ReadObject(fileName) as Scenery;
                    _currentScenery.InsertScenery(scn);
                    _allReader.CleanUp();
                }
                RaiseObjectChanged(ObjectChangeLevel.ObjectSelection, _currentScenery.ActiveObjectModel, "Select new object");
                RaiseSceneryChanged(SceneryChangeLevel.StructureAdded);
            }
        }
    }

    private void cmdReplace_Click(object sender, EventArgs e)
    {

        using (var opFileDlg = new OpenFileDialog())
        {
            opFileDlg.Filter = _objectReaderInfo.GetFilterString();
            opFileDlg.FilterIndex = ModelConverterXSettings.Default.LastReaderIndex;
            if (File.Exists(ModelConverterXSettings.Default.LastFile))
            {
                opFileDlg.InitialDirectory = Path.GetDirectoryName(ModelConverterXSettings.Default.LastFile);
            }

            if (opFileDlg.ShowDialog() == DialogResult.OK)
            {
                ModelConverterXSettings.Default.LastReaderIndex = opFileDlg.FilterIndex;
                var scn = _allReader.ReadObject(opFileDlg.FileName) as Scenery;
                // A file that is not read as a Scenery leaves the current scenery unchanged.
                if (scn != null)
                {
                    var objectToReplace = _currentScenery.SortedObjectModelList[lstObjects.SelectedIndices[0]];
                    // The incoming active model takes over the GUID and name of the object it
                    // replaces before the old object is removed and the new one added.
                    scn.ActiveObjectModel.Guid = objectToReplace.Guid;
                    scn.ActiveObjectModel.Name = objectToReplace.Name;
                    _currentScenery.RemoveItem(objectToReplace);
                    _currentScenery.AddItem(scn.ActiveObjectModel);
                    RaiseObjectChanged(ObjectChangeLevel.ObjectSelection, _currentScenery.ActiveObjectModel, "Replaced object");
                    RaiseSceneryChanged(SceneryChangeLevel.StructureAdded);
                }
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Lays out a single-selection details list filling the form below a toolbar holding the three
    /// commands, and hooks the list, button and closing handlers.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources =
            new System.ComponentModel.ComponentResourceManager(typeof(SceneryObjectsEditor));
            this.lstObjects = new System.Windows.Forms.ListView();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.cmdMerge = new System.Windows.Forms.ToolStripButton();
            this.cmdRemove = new System.Windows.Forms.ToolStripButton();
            this.cmdReplace = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lstObjects
            // 
            this.lstObjects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstObjects.FullRowSelect = true;
            this.lstObjects.GridLines = true;
            this.lstObjects.HideSelection = false;
            this.lstObjects.Location = new System.Drawing.Point(0, 25);
            this.lstObjects.MultiSelect = false;
            this.lstObjects.Name = "lstObjects";
            this.lstObjects.Size = new System.Drawing.Size(447, 351);
            this.lstObjects.TabIndex = 0;
            this.lstObjects.UseCompatibleStateImageBehavior = false;
            this.lstObjects.View = System.Windows.Forms.View.Details;
            this.lstObjects.SelectedIndexChanged += new System.EventHandler(this.lstObjects_SelectedIndexChanged);
            this.lstObjects.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lstObjects_MouseDoubleClick);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmdMerge,
            this.cmdRemove,
            this.cmdReplace});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(447, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "tlstObjectsEditor";
            // 
            // cmdMerge
            // 
            this.cmdMerge.Image = global::EvviRex.ModelConverterX.Properties.Resources.add;
            this.cmdMerge.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdMerge.Name = "cmdMerge";
            this.cmdMerge.Size = new System.Drawing.Size(104, 22);
            this.cmdMerge.Text = "Merge scenery";
            this.cmdMerge.Click += new System.EventHandler(this.cmdMerge_Click);
            // 
            // cmdRemove
            // 
            this.cmdRemove.Image = global::EvviRex.ModelConverterX.Properties.Resources.delete;
            this.cmdRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdRemove.Name = "cmdRemove";
            this.cmdRemove.Size = new System.Drawing.Size(106, 22);
            this.cmdRemove.Text = "Remove object";
            this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);
            // 
            // cmdReplace
            // 
            this.cmdReplace.Image = ((System.Drawing.Image)(resources.GetObject("cmdReplace.Image")));
            this.cmdReplace.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdReplace.Name = "cmdReplace";
            this.cmdReplace.Size = new System.Drawing.Size(104, 22);
            this.cmdReplace.Text = "Replace object";
            this.cmdReplace.Click += new System.EventHandler(this.cmdReplace_Click);
            // 
            // SceneryObjectsEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(447, 376);
            this.Controls.Add(this.lstObjects);
            this.Controls.Add(this.toolStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SceneryObjectsEditor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Scenery Objects Editor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ListObjects_FormClosing);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

    }
}
