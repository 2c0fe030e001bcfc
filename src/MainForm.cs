/*
 * Holds the one current Scenery together with the shared reader, writers, texture cache and
 * renderer state, and hands them to the tool windows it opens from the menus. Opening a file
 * replaces the scenery and then sends a SceneryChanged event followed by an ObjectChanged
 * selection event, while incoming scenery and object events update the same field. Each change
 * refreshes the window title from the active model. Log messages from any thread are appended to
 * the list at the bottom. Registration with the EventDistributor in the constructor is undone when
 * the window closes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EvviRex.Interfaces.Events;
using EvviRex.Object.DataModel;
using EvviRex.Interfaces.Interfaces;
using EvviRex.Object.Reader;
using EvviRex.Object.Writer;
using EvviRex.Texture.Object;
using EvviRex.Texture.Writer;

namespace EvviRex.ModelConverterX;

/// <summary>
/// The main window: it holds the current scenery and the services, opens the tool windows and shows the
/// event log. The tool windows talk to it through the EventDistributor.
/// </summary>
public class MainForm : Form, IReceiveImportObject, IReceiveExportScenery, IReceiveObjectChanged, IReceiveSceneryChanged,
    IReceiveEventLogMessages, ITransmitObjectChanged, ITransmitSceneryChanged, ITransmitLoadPreviewState
{
    private readonly AllObjectReader _reader = new AllObjectReader();
    private readonly TextureCache _textureCache = new TextureCache();
    private readonly AllTextureWriter _textureWriter = new AllTextureWriter();
    private readonly AllObjectWriter _objectWriter = new AllObjectWriter();
    private readonly AllSceneryWriter _sceneryWriter;
    private readonly RendererState _rendererState = new RendererState();
    private Scenery _scenery = new Scenery();

    private MenuStrip menuStrip1;
    private ToolStripMenuItem mnuFile;
    private ToolStripMenuItem mnuOpen;
    private ToolStripMenuItem mnuExport;
    private ToolStripMenuItem mnuOptions;
    private ToolStripMenuItem mnuExit;
    private ToolStripMenuItem mnuTools;
    private ToolStripMenuItem mnuConvertWizard;
    private ToolStripMenuItem mnuGroundPolyWizard;
    private ToolStripMenuItem mnuBuildingCreator;
    private ToolStripMenuItem mnuSceneryObjectsEditor;
    private ToolStripMenuItem mnuMaterialEditor;
    private ToolStripMenuItem mnuAnimationEditor;
    private ToolStripMenuItem mnuAttachedObjectEditor;
    private ListBox lstEventLog;

    public MainForm()
    {
        // The scenery writer is given the same texture cache that the Material Editor and the
        // wizards receive, so all of them share one set of cached images.
        _sceneryWriter = new AllSceneryWriter(_textureCache);
        InitializeComponent();
        UpdateTitle();
        // Registration comes after InitializeComponent, so lstEventLog exists before any log
        // message can reach OnEventLogMessages.
        EventDistributor.Instance.RegisterComponent(this);
        EventDistributor.Instance.RegisterComponent(_rendererState);
    }

    #region transmit events

    public event ObjectChanged ObjectChanged;

    public event SceneryChanged SceneryChanged;

    public event LoadPreviewState LoadPreviewStateChanged;

    #endregion

    #region receive events

    public void OnImportObject(string filename)
    {
        LoadPreviewStateChanged?.Invoke(true);
        // The as cast gives null both when the reader returns null and when it returns an object
        // that is not a Scenery.
        var scenery = _reader.ReadObject(filename) as Scenery;
        LoadPreviewStateChanged?.Invoke(false);
        if (scenery == null)
            return; // the reader has logged why
        _scenery = scenery;
        // The new scenery is sent before the selection event, so receivers already have it when
        // they are told which of its models is active.
        SceneryChanged?.Invoke(SceneryChangeLevel.Undefined, _scenery);
        ObjectChanged?.Invoke(ObjectChangeLevel.ObjectSelection, _scenery.ActiveObjectModel, this, "Import object");
        // The name part is empty when the file gave no active model.
        EventDistributor.Instance.LogMessage("Import", $"Read {_scenery.ActiveObjectModel?.Name} from {filename}");
    }

    public void OnExportScenery(ExporterParametersScenery parameters)
    {
        // ExporterIndex is a position in the writer's format list; an index outside that list
        // throws ArgumentOutOfRangeException.
        _sceneryWriter.Write(parameters.Scenery, parameters.FileName, _sceneryWriter.GetShortFormats()[parameters.ExporterIndex], true);
    }

    /// <summary>
    /// The selection and delete levels are acted on whatever obj is; any other level replaces the
    /// active model only when obj is a different ObjectModel. Example: active A sits at index 2 of
    /// ObjectModelList and a tool sends copy B, so index 2 becomes B and B becomes active. The
    /// active model has to be in ObjectModelList, or IndexOf gives -1 and the indexer throws.
    /// </summary>
    public void OnObjectChanged(ObjectChangeLevel level, object obj, object sender, string changeDescription)
    {
        var objectModel = obj as ObjectModel;
        var active = _scenery.ActiveObjectModel;
        if (level == ObjectChangeLevel.ObjectSelection)
        {
            // An obj that is not an ObjectModel clears the selection to null.
            _scenery.ActiveObjectModel = objectModel;
        }
        else if (level == ObjectChangeLevel.DeleteModel)
        {
            _scenery.ObjectModelList.Clear();
            _scenery.PlacementList.Clear();
        }
        else if (objectModel != null && active != null && objectModel != active)
        {
            // A tool edited a copy of the active model: the copy takes the active one's place.
            _scenery.ObjectModelList[_scenery.ObjectModelList.IndexOf(active)] = objectModel;
            _scenery.ActiveObjectModel = objectModel;
        }
        UpdateTitle();
    }

    public void OnSceneryChanged(SceneryChangeLevel level, object scenery)
    {
        // _scenery is never null here: a null or non-Scenery argument becomes an empty Scenery,
        // which UpdateTitle and the menu handlers read without checks.
        _scenery = scenery as Scenery ?? new Scenery();
        UpdateTitle();
    }

    public void OnEventLogMessages(List<EventLogMessage> messages)
    {
        // Log messages may come from another thread; BeginInvoke re-runs this method on the
        // window's thread and returns without waiting.
        if (InvokeRequired)
        {
            BeginInvoke(new Action(() => OnEventLogMessages(messages)));
            return;
        }
        foreach (var message in messages)
        {
            lstEventLog.Items.Add($"{message.Time:HH:mm:ss} {message.Sender}: {message.Message}");
        }
        lstEventLog.TopIndex = lstEventLog.Items.Count - 1;
    }

    #endregion

    private void UpdateTitle()
    {
        var active = _scenery.ActiveObjectModel;
        Text = active == null ? "ModelConverterX" : $"{active.Name} - ModelConverterX";
    }

    /// <summary>Tells the user, in the log, when there is no object for the tool to work on.</summary>
    private bool HasActiveObject(string tool)
    {
        if (_scenery.ActiveObjectModel == null)
            EventDistributor.Instance.LogMessage(tool, "Open an object first");
        return _scenery.ActiveObjectModel != null;
    }

    /// <summary>A new window (and its location control) learns the current scenery and active object.</summary>
    private void ShareScenery(string changeDescription)
    {
        if (_scenery.ActiveObjectModel == null) return;
        SceneryChanged?.Invoke(SceneryChangeLevel.Undefined, _scenery);
        ObjectChanged?.Invoke(ObjectChangeLevel.ObjectSelection, _scenery.ActiveObjectModel, this, changeDescription);
    }

    private void mnuOpen_Click(object sender, EventArgs e)
    {
        string filename = CommonDialogs.SelectFileToImport(_reader.GetFilterString());
        if (filename == null) return;
        // The path is stored before the read, so it is kept even when the file then fails to read.
        ModelConverterXSettings.Default.LastFile = filename;
        OnImportObject(filename);
    }

    private void mnuBuildingCreator_Click(object sender, EventArgs e)
    {
        new BuildingCreatorWizard().Show(this);
    }

    private void mnuFile_DropDownOpening(object sender, EventArgs e)
    {
        // This is recomputed each time the menu opens, so Export can only be chosen while there is
        // an active model, which ExportActiveObject needs for its Name.
        mnuExport.Enabled = _scenery.ActiveObjectModel != null;
    }

    private void mnuExport_Click(object sender, EventArgs e)
    {
        using (var dialog = new SaveFileDialogOptions(_objectWriter))
        {
            // Writing happens only when the dialog returns true, using the format chosen in that
            // dialog.
            if (dialog.ShowDialog(this))
                ExportActiveObject(dialog.FileName, dialog.SelectedFormat);
        }
    }

    private void ExportActiveObject(string filename, ShortFormat format)
    {
        _objectWriter.Write(_scenery.ActiveObjectModel, filename, format, true);
        EventDistributor.Instance.LogMessage("Export", $"Wrote {_scenery.ActiveObjectModel.Name} to {filename}");
    }

    private void mnuOptions_Click(object sender, EventArgs e)
    {
        using (var form = new SettingsForm("Options", true, Program.SettingsWrappers()))
            form.ShowDialog(this);
    }

    private void mnuConvertWizard_Click(object sender, EventArgs e)
    {
        new ConvertWizardForm(_textureCache, _textureWriter, _reader, _sceneryWriter).Show(this);
        // The scenery is shared after Show, so the window already exists when the current scenery
        // and selection go out; nothing is sent when no object is open.
        ShareScenery("Open Convert Wizard");
    }

    private void mnuSceneryObjectsEditor_Click(object sender, EventArgs e)
    {
        new SceneryObjectsEditor(_scenery, _reader, _reader).Show(this);
    }

    private void mnuMaterialEditor_Click(object sender, EventArgs e)
    {
        if (!HasActiveObject("Material Editor"))
            return;
        new MaterialEditorForm(_scenery.ActiveObjectModel, _textureCache, _textureWriter).Show(this);
    }

    private void mnuExit_Click(object sender, EventArgs e)
    {
        Close();
    }

    private void mnuAnimationEditor_Click(object sender, EventArgs e)
    {
        if (!HasActiveObject("Animation Editor"))
            return;
        // The animation time is passed as its value at the moment of opening, together with the
        // renderer state itself.
        new AnimationEditorForm(_scenery.ActiveObjectModel, _rendererState.AnimationTime, _rendererState).Show(this);
    }

    private void mnuGroundPolyWizard_Click(object sender, EventArgs e)
    {
        new GroundPolyWizard(_textureCache, _textureWriter, _reader).Show(this);
        ShareScenery("Open Ground Polygon Wizard");
    }

    private void mnuAttachedObjectEditor_Click(object sender, EventArgs e)
    {
        if (!HasActiveObject("Attached Object Editor"))
            return;
        new AttachedObjectEditor(_scenery.ActiveObjectModel).Show(this);
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        // Both registrations end before the reader is cleaned up, so no further events reach this
        // window or the renderer state.
        EventDistributor.Instance.UnRegisterComponent(this);
        EventDistributor.Instance.UnRegisterComponent(_rendererState);
        _reader.CleanUp();
        base.OnFormClosed(e);
    }

    private void InitializeComponent()
    {
        this.menuStrip1 = new System.Windows.Forms.MenuStrip();
        this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuOpen = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuExport = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuOptions = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuTools = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuConvertWizard = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuGroundPolyWizard = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuBuildingCreator = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuSceneryObjectsEditor = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuMaterialEditor = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuAnimationEditor = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuAttachedObjectEditor = new System.Windows.Forms.ToolStripMenuItem();
        this.lstEventLog = new System.Windows.Forms.ListBox();
        this.menuStrip1.SuspendLayout();
        this.SuspendLayout();
        // 
        // menuStrip1
        // 
        this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuTools});
        this.menuStrip1.Location = new System.Drawing.Point(0, 0);
        this.menuStrip1.Name = "menuStrip1";
        this.menuStrip1.Size = new System.Drawing.Size(640, 24);
        this.menuStrip1.TabIndex = 0;
        // 
        // mnuFile
        // 
        this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuOpen,
            this.mnuExport,
            this.mnuOptions,
            this.mnuExit});
        this.mnuFile.Name = "mnuFile";
        this.mnuFile.Text = "&File";
        this.mnuFile.DropDownOpening += new System.EventHandler(this.mnuFile_DropDownOpening);
        // 
        // mnuOpen
        // 
        this.mnuOpen.Name = "mnuOpen";
        this.mnuOpen.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
        this.mnuOpen.Text = "&Open...";
        this.mnuOpen.Click += new System.EventHandler(this.mnuOpen_Click);
        // 
        // mnuExport
        // 
        this.mnuExport.Name = "mnuExport";
        this.mnuExport.Text = "&Export...";
        this.mnuExport.Click += new System.EventHandler(this.mnuExport_Click);
        // 
        // mnuOptions
        // 
        this.mnuOptions.Name = "mnuOptions";
        this.mnuOptions.Text = "O&ptions...";
        this.mnuOptions.Click += new System.EventHandler(this.mnuOptions_Click);
        // 
        // mnuExit
        // 
        this.mnuExit.Name = "mnuExit";
        this.mnuExit.Text = "E&xit";
        this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
        // 
        // mnuTools
        // 
        this.mnuTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuConvertWizard,
            this.mnuGroundPolyWizard,
            this.mnuBuildingCreator,
            this.mnuSceneryObjectsEditor,
            this.mnuMaterialEditor,
            this.mnuAnimationEditor,
            this.mnuAttachedObjectEditor});
        this.mnuTools.Name = "mnuTools";
        this.mnuTools.Text = "&Tools";
        // 
        // mnuConvertWizard
        // 
        this.mnuConvertWizard.Name = "mnuConvertWizard";
        this.mnuConvertWizard.Text = "&Convert Wizard...";
        this.mnuConvertWizard.Click += new System.EventHandler(this.mnuConvertWizard_Click);
        // 
        // mnuGroundPolyWizard
        // 
        this.mnuGroundPolyWizard.Name = "mnuGroundPolyWizard";
        this.mnuGroundPolyWizard.Text = "&Ground Polygon Wizard...";
        this.mnuGroundPolyWizard.Click += new System.EventHandler(this.mnuGroundPolyWizard_Click);
        // 
        // mnuBuildingCreator
        // 
        this.mnuBuildingCreator.Name = "mnuBuildingCreator";
        this.mnuBuildingCreator.Text = "&Building Creator Wizard...";
        this.mnuBuildingCreator.Click += new System.EventHandler(this.mnuBuildingCreator_Click);
        // 
        // mnuSceneryObjectsEditor
        // 
        this.mnuSceneryObjectsEditor.Name = "mnuSceneryObjectsEditor";
        this.mnuSceneryObjectsEditor.Text = "&Scenery Objects Editor...";
        this.mnuSceneryObjectsEditor.Click += new System.EventHandler(this.mnuSceneryObjectsEditor_Click);
        // 
        // mnuMaterialEditor
        // 
        this.mnuMaterialEditor.Name = "mnuMaterialEditor";
        this.mnuMaterialEditor.Text = "&Material Editor...";
        this.mnuMaterialEditor.Click += new System.EventHandler(this.mnuMaterialEditor_Click);
        // 
        // mnuAnimationEditor
        // 
        this.mnuAnimationEditor.Name = "mnuAnimationEditor";
        this.mnuAnimationEditor.Text = "&Animation Editor...";
        this.mnuAnimationEditor.Click += new System.EventHandler(this.mnuAnimationEditor_Click);
        // 
        // mnuAttachedObjectEditor
        // 
        this.mnuAttachedObjectEditor.Name = "mnuAttachedObjectEditor";
        this.mnuAttachedObjectEditor.Text = "Attached &Object Editor...";
        this.mnuAttachedObjectEditor.Click += new System.EventHandler(this.mnuAttachedObjectEditor_Click);
        // 
        // lstEventLog
        // 
        this.lstEventLog.Dock = System.Windows.Forms.DockStyle.Fill;
        this.lstEventLog.IntegralHeight = false;
        this.lstEventLog.Name = "lstEventLog";
        this.lstEventLog.TabIndex = 1;
        // 
        // MainForm
        // 
        this.ClientSize = new System.Drawing.Size(640, 400);
        this.Controls.Add(this.lstEventLog);
        this.Controls.Add(this.menuStrip1);
        this.MainMenuStrip = this.menuStrip1;
        this.Name = "MainForm";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.menuStrip1.ResumeLayout(false);
        this.menuStrip1.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
