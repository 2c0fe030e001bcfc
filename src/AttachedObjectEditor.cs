/*
 * Shows the attached objects (lights, effects, library objects, platforms, empties) of one
 * ObjectModel that belong to its active representation, and edits them in a property grid. Add,
 * duplicate and remove change the scene graph directly. UpdateList then rebinds the list, and
 * RaiseObjectChanged reports the edit at level Found with this form as sender. Changes from other
 * senders, and representation switches, replace or refilter the shared _obj and rebuild the list.
 * Each selection change raises a highlight event with the selected entries. The form registers
 * with EventDistributor when built and unregisters when closing.
 */
using EvviRex.Object.DataModel;
using EvviRex.Object.Processor;
using EvviRex.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvviRex.Interfaces.Events;

namespace EvviRex.ModelConverterX;

/// <summary>
/// Displays and edits attached objects.
/// </summary>
public class AttachedObjectEditor : FormMemory, IReceiveObjectChanged, ITransmitObjectChanged, ITransmitHighlightSceneGraphNode, IReceiveRepresentation
{
    #region Events
    public event HighlightSceneGraphNode? HighlightSceneGraphNodeChanged;

    public event ObjectChanged? ObjectChanged;

    /// <summary>
    /// Ignores changes this form raised and any at Rendering level or above; otherwise it adopts
    /// the sent model and keeps a single selection if that index still exists. The cast throws
    /// InvalidCastException if obj is not an ObjectModel.
    /// </summary>
    public void OnObjectChanged(ObjectChangeLevel level, object obj, object sender, string changeDescription)
    {
        // we only consider changes triggerd by others we just take ObjectModel
        if (sender == this || level >= ObjectChangeLevel.Rendering)
            return;

        _obj = (ObjectModel)obj;
        UpdateList(-1);
    }

    public void OnRepresentationChanged(int representation)
    {
        // The argument is not read: ShownObjects filters by _obj.ActiveRepresentation, so
        // rebuilding the list is enough.
        UpdateList(-1);
    }

    private void RaiseObjectChanged(ObjectChangeLevel level, ObjectModel obj, string changeDescription)
    {
        // Passing this as sender makes OnObjectChanged of this form skip the change if it comes
        // back to it.
        ObjectChanged?.Invoke(level, obj, this, changeDescription);
    }

    private void RaiseHighlightSceneGraphNode(List<object>? nodes)
    {
        // An empty list is sent when nothing is selected.
        HighlightSceneGraphNodeChanged?.Invoke(nodes);
    }
    #endregion Events

    #region local variables
    /// <summary>
    /// Holds the currently displayed ObjectModel
    /// </summary>
    private ObjectModel? _obj;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    #endregion local variables

    public AttachedObjectEditor(ObjectModel obj)
    {
        // Must run before UpdateList, which uses lstObjects and grdProperty created here.
        InitializeComponent();

        _obj = obj;

        UpdateList();

        // we realy need the last events
        EventDistributor.Instance.RegisterComponent(this);
    }

    private void listView1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The descriptor is built once from the first selected light's LightType and is reused for
        // every selected item.
        if (lstObjects.SelectedItem is AttachedLight attLight)
        {
            DynamicTypeDescriptor typeDesc = new(typeof(AttachedLight));
            LightType ltype = attLight.Type;
            // remove all properties not supported by this LightType
            foreach (PropertyInfo prop in typeof(AttachedLight).GetProperties())
            {
                var lightTypeAttr = prop.GetCustomAttributes(typeof(LightTypeFilter), true);
                // Only the first LightTypeFilter attribute is consulted; properties without one
                // always stay visible.
                if (lightTypeAttr.Length > 0 && (!((LightTypeFilter)lightTypeAttr[0]).Supports(ltype)))
                    typeDesc.RemoveProperty(prop.Name);
            }
            // create array for all selected Light types
            DynamicTypeDescriptor[] descs = new DynamicTypeDescriptor[lstObjects.SelectedIndices.Count];
            object[] descsObj = new object[lstObjects.SelectedIndices.Count];
            int i = 0;
            foreach (var ind in lstObjects.SelectedIndices)
            {
                // Each selected item is wrapped, so the grid edits the real objects through the
                // filtered property set.
                descs[i] = typeDesc.FromComponent(lstObjects.Items[(int)ind]);
                descsObj[i] = descs[i];
                i++;
            }
            grdProperty.SelectedObjects = descs;

            // In this branch, highlight receivers get the DynamicTypeDescriptor wrappers rather
            // than the raw attached objects.
            RaiseHighlightSceneGraphNode(descsObj.ToList());
        }
        else if (lstObjects.SelectedIndices.Count > 0)
        {
            // we could add multiple types

            object[] selection = new object[lstObjects.SelectedIndices.Count];
            int i = 0;
            foreach (var ind in lstObjects.SelectedIndices)
            {
                selection[i] = lstObjects.Items[(int)ind];
                i++;
            }
            grdProperty.SelectedObjects = selection;

            RaiseHighlightSceneGraphNode(selection.ToList());
        }
        else
        {
            // Clears the grid and sends an empty highlight list, so no stale selection stays
            // visible.
            grdProperty.SelectedObject = null;

            RaiseHighlightSceneGraphNode(new List<object>());
        }
    }

    private void cmdRemove_Click(object sender, EventArgs e)
    {
        if (lstObjects.SelectedIndices.Count <= 0)
            return;

        // calculate count of  removed nodes to avoid invalid indexers
        int removed = 0;

        foreach (int Index in lstObjects.SelectedIndices)
        {
            // Each removal shortens the list of shown objects by one, so later selected indices
            // shift down. SelectedIndices is ascending, so subtracting the count already removed
            // keeps them aligned: selecting 1 and 3 removes [1], then [3-1]=[2].
            var node = ShownObjects()[Index - removed];
            // The node is detached from its own parent, wherever it sits in the scene graph.
            node.Parent.RemoveChild(node);
            removed++;
        }

        // -2 skips restoring the old selection, so the first remaining item (if any) is selected.
        UpdateList(-2);

        RaiseObjectChanged(ObjectChangeLevel.Found, _obj, "Remove attached object");
    }

    /// <summary>
    /// Updates the list of attached objects.
    /// </summary>
    private void UpdateList(int newIndex = -1)
    {
        // check if we have an old selection to restore
        int selectedIndex = -1;
        // Only a single selection is remembered; with several items selected the list falls back
        // to item 0.
        if (lstObjects.SelectedIndices.Count == 1)
            selectedIndex = lstObjects.SelectedIndices[0];

        lstObjects.ClearSelected();

        if (_obj is not null)
        {
            // display all with current representation
            lstObjects.DataSource = ShownObjects();
            lstObjects.DisplayMember = "Name";
        }
        else
            lstObjects.DataSource = null;

        // A caller index of 0 or more wins over the remembered one. Example: newIndex -1, old
        // selection 3, now 5 items gives index 3; with 2 items it falls to 0.
        if (newIndex >= 0)
            selectedIndex = newIndex;
        // we got an old selection to restore 
        if (newIndex != -2 && selectedIndex != -1 && selectedIndex < lstObjects.Items.Count)
        {
            // Index 0 exists here because selectedIndex is at least 0 and below Items.Count.
            lstObjects.SetSelected(0, false);
            lstObjects.SelectedIndex = selectedIndex;
        }
        else
        {
            // selected first element
            if (lstObjects.Items.Count > 0)
                lstObjects.SelectedIndex = 0;
            else
                grdProperty.SelectedObject = null;
        }
    }

    /// <summary>
    /// The attached objects of the active representation, in the order the list shows them.
    /// </summary>
    private List<AttachedObject> ShownObjects() => _obj.AttachedObjectList.Where((AttachedObject ao) => ao.Representation == _obj.ActiveRepresentation).ToList();

    /// <summary>
    /// Clicking the button part opens the same menu as the drop-down arrow.
    /// </summary>
    private void cmdAdd_Click(object sender, EventArgs e)
    {
        // shows the list of possible 
        cmdAdd.ShowDropDown();
    }

    /// <summary>
    /// Simple helper function to add an attached object.
    /// </summary>
    /// <remarks>New attachment nodes will be placed between the given parent and the content node.</remarks>
    /// <param name="ao"></param>
    /// <param name="parent"></param>
    /// <param name="multiple"></param>
    private void AddAttachedObject(AttachedObject ao, SceneGraphNode? parent = null, bool multiple = false)
    {
        SceneGraphNode AttachedObjectParent;
        // insert a node between root and content for the attached objects
        if (parent is null)
        {
            // With no parent given, a new node becomes the root with the old root as its first
            // child. Example: root R becomes N with children [R, ao].
            AttachedObjectParent = new SceneGraphNode();
            // The old root is attached before RootNode is replaced, so it is not lost from the
            // graph.
            AttachedObjectParent.AddChild(_obj.RootNode);
            _obj.RootNode = AttachedObjectParent;
        }
        else
        {
            AttachedObjectParent = parent;
        }

        // With a given parent, ao becomes a sibling of that parent's other children.
        AttachedObjectParent.AddChild(ao);

        if (!multiple)
        {
            // Looked up after AddChild so the new entry's position in the list can be selected; a
            // -1 here leads UpdateList to restore the old selection or select the first item.
            int index = ShownObjects().IndexOf(ao);
            OptimizeAndRaiseAfterAdd(index);
        }
    }

    /// <summary>
    /// Optimizes the scene graph, notifies listeners, then rebuilds the list and selects index (or
    /// restores or falls back when -1). Callers that pass multiple=true must call this once
    /// afterwards.
    /// </summary>
    private void OptimizeAndRaiseAfterAdd(int index)
    {
        _obj.OptimizeSceneGraph();

        RaiseObjectChanged(ObjectChangeLevel.Found, _obj, "Add attached object");
        UpdateList(index);
    }

    private void mnuiAddEffect_Click(object sender, EventArgs e)
    {
        // Each add handler derives a unique name from a fixed prefix and inserts under a new root
        // node.
        AttachedEffect ae = new()
        {
            Name = _obj.GetUniqueAttachPointName("attpt_effect")
        };
        AddAttachedObject(ae, null, false);
    }

    private void mnuiAddLight_Click(object sender, EventArgs e)
    {
        // New lights start as point lights in the StencilShadowCasting category.
        AttachedLight al = new(LightType.Point, LightCategory.StencilShadowCasting) // attpt_light
        {
            Name = _obj.GetUniqueAttachPointName("attpt_light")
        };
        AddAttachedObject(al, null, false);
    }

    private void mnuiAddLibraryObject_Click(object sender, EventArgs e)
    {
        AttachedLibraryObject ao = new()
        {
            Name = _obj.GetUniqueAttachPointName("attpt_lib")
        };
        AddAttachedObject(ao, null, false);
    }

    private void mnuiAddPlatform_Click(object sender, EventArgs e)
    {
        AttachedPlatform ao = new(false) { Name = _obj.GetUniqueAttachPointName("attpt_plat") };
        AddAttachedObject(ao, null, false);
    }

    private void mnuiAddEmpty_Click(object sender, EventArgs e)
    {
        AttachedObject ao = new()
        {
            Name = _obj.GetUniqueAttachPointName("attpt_empty")
        };
        AddAttachedObject(ao, null, false);
    }

    /// <summary>
    /// Fookup for the PropertyChanged event
    /// </summary>
    /// <param name="s">sender</param>
    /// <param name="e">eventparameters</param>
    private void grdProperty_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
    {
        // Only edits under the AttachPointName label are checked for duplicate names.
        if (e.ChangedItem?.Label == "AttachPointName" && e.ChangedItem.Value != e.OldValue)
        {
            // name shold bec changedm test for duplicates
            object selected = (grdProperty.SelectedObject as DynamicTypeDescriptor)?.Component ?? grdProperty.SelectedObject;
            foreach (AttachedObject ao in _obj.AttachedObjectList)
            {
                // Skips the edited object itself and any entry whose name differs from the new
                // value.
                if (ao == (selected as AttachedObject) || ao.Name != (string)e.ChangedItem.Value)
                    continue;

                // reset to old value
                AttachedObject aoSel = (AttachedObject)selected;
                // Restores the previous name; only the first clash is reported, because of the
                // break.
                aoSel.Name = (string)e.OldValue;

                MessageBox.Show("The attachpoint needs to have an unique name", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                break;
            }
        }

        // writeback changes
        UpdateList();

        // Raised for every property edit, including a reverted rename.
        RaiseObjectChanged(ObjectChangeLevel.Found, _obj, "Change attached object property");
    }

    /// <summary>
    /// Duplicate the selected attached object. The newly created node will be placed as sibling.
    /// </summary>
    /// <param name="sender">Not needed</param>
    /// <param name="e">not needed</param>

    private void cmdDuplicate_Click(object sender, EventArgs e)
    {
        // With nothing selected, nothing is duplicated and no event is raised.
        if (lstObjects.SelectedIndices.Count > 0)
        {
            foreach (var Index in lstObjects.SelectedIndices)
            {
                var refAO = (AttachedObject)lstObjects.Items[(int)Index];
                var copy = (AttachedObject)refAO.Clone();

                // strip last two serial numbers
                string oldName = refAO.Name;
                // Drops the last two characters before making the name unique. Example:
                // "attpt_light01" gives "attpt_light", then GetUniqueAttachPointName. Names
                // shorter than 2 characters are used whole.
                string newName = oldName.Length >= 2 ? oldName[..(oldName.Length - 2)] : oldName;
                copy.Name = _obj.GetUniqueAttachPointName(newName);
               
                // multiple=true adds the copy next to the original without rebinding the list, so
                // the SelectedIndices and Items used by this loop stay valid.
                AddAttachedObject(copy, refAO.Parent, true);
            }
            // One optimize, notification and refresh covers all copies; -1 restores a single
            // selection or selects item 0.
            OptimizeAndRaiseAfterAdd(-1);
        }

    }
    /// <summary>
    /// Create platforms for all other Objects
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void cmdAutoPlatform_Click(object sender, EventArgs e)
    {
        // The dialog is offered the distinct material display names. Cancelling leaves the model
        // unchanged and raises nothing.
        AttachedObjectAutoPlatform autoPlatformDialog = new(GetMaterialList());
        if (autoPlatformDialog.ShowDialog() == DialogResult.OK)
        {
            new PlatformGenerator(_obj).CreatePlatforms(autoPlatformDialog.NormalUpwards, autoPlatformDialog.FilterMaterial, autoPlatformDialog.MaterialName);
            UpdateList();

            RaiseObjectChanged(ObjectChangeLevel.Found, _obj, "Add auto platform");
        }
    }

    /// <summary>
    ///     function  returns a List of all materials
    /// </summary>
    /// <returns>list of all materials</returns>
    private List<string> GetMaterialList()
    {
        // Where runs lazily, so Contains sees names added in earlier iterations. Example:
        // materials A, B, A yield [A, B].
        var matList = new List<string>();

        // display each used material only once
        foreach (Material mat in _obj.MaterialList.Where(m => !matList.Contains(m.DisplayName)))
        {
            matList.Add(mat.DisplayName);
        }
        return matList;
    }

    private void AttachedObjectEditor_FormClosing(object sender, FormClosingEventArgs e)
    {
        // Undoes the registration made in the constructor.
        EventDistributor.Instance.UnRegisterComponent(this);
    }

    private void CmdRemoveAllPlatformClick(object sender, EventArgs e)
    {
        // Covers platforms of every representation, not only the shown one. The list is copied
        // first so that removing nodes does not happen while AttachedObjectList is being
        // enumerated.
        List<AttachedPlatform> platforms = _obj.AttachedObjectList.OfType<AttachedPlatform>().ToList();

        foreach (AttachedPlatform platform in platforms)
        {
            platform.Parent.RemoveChild(platform);
        }
        // -2 selects the first remaining item instead of restoring the old index.
        UpdateList(-2);
        RaiseObjectChanged(ObjectChangeLevel.Found, _obj, "Remove all platforms");
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        // components holds the designer-created components, such as the mnuAdd context menu.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AttachedObjectEditor));
            this.mnuAdd = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuiAddEmpty = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuiAddEffect = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuiAddLight = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuiAddLibraryObject = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuiAddPlatform = new System.Windows.Forms.ToolStripMenuItem();
            this.cmdAdd = new System.Windows.Forms.ToolStripSplitButton();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lstObjects = new System.Windows.Forms.ListBox();
            this.grdProperty = new EvviRex.Utils.OldValuePropertyGrid();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.cmdDuplicate = new System.Windows.Forms.ToolStripButton();
            this.cmdRemove = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.cmdAutoPlatform = new System.Windows.Forms.ToolStripButton();
            this.cmdRemoveAllPlatform = new System.Windows.Forms.ToolStripButton();
            this.mnuAdd.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mnuAdd
            // 
            this.mnuAdd.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuiAddEmpty,
            this.mnuiAddEffect,
            this.mnuiAddLight,
            this.mnuiAddLibraryObject,
            this.mnuiAddPlatform});
            this.mnuAdd.Name = "mnuAdd";
            this.mnuAdd.OwnerItem = this.cmdAdd;
            this.mnuAdd.Size = new System.Drawing.Size(190, 154);
            // 
            // mnuiAddEmpty
            // 
            this.mnuiAddEmpty.Name = "mnuiAddEmpty";
            this.mnuiAddEmpty.Size = new System.Drawing.Size(189, 30);
            this.mnuiAddEmpty.Text = "Empty";
            this.mnuiAddEmpty.Click += new System.EventHandler(this.mnuiAddEmpty_Click);
            // 
            // mnuiAddEffect
            // 
            this.mnuiAddEffect.Name = "mnuiAddEffect";
            this.mnuiAddEffect.Size = new System.Drawing.Size(189, 30);
            this.mnuiAddEffect.Text = "Effect";
            this.mnuiAddEffect.Click += new System.EventHandler(this.mnuiAddEffect_Click);
            // 
            // mnuiAddLight
            // 
            this.mnuiAddLight.Name = "mnuiAddLight";
            this.mnuiAddLight.Size = new System.Drawing.Size(189, 30);
            this.mnuiAddLight.Text = "Light";
            this.mnuiAddLight.Click += new System.EventHandler(this.mnuiAddLight_Click);
            // 
            // mnuiAddLibraryObject
            // 
            this.mnuiAddLibraryObject.Name = "mnuiAddLibraryObject";
            this.mnuiAddLibraryObject.Size = new System.Drawing.Size(189, 30);
            this.mnuiAddLibraryObject.Text = "LibraryObject";
            this.mnuiAddLibraryObject.Click += new System.EventHandler(this.mnuiAddLibraryObject_Click);
            // 
            // mnuiAddPlatform
            // 
            this.mnuiAddPlatform.Name = "mnuiAddPlatform";
            this.mnuiAddPlatform.Size = new System.Drawing.Size(189, 30);
            this.mnuiAddPlatform.Text = "Platform";
            this.mnuiAddPlatform.Click += new System.EventHandler(this.mnuiAddPlatform_Click);
            // 
            // cmdAdd
            // 
            this.cmdAdd.DropDown = this.mnuAdd;
            this.cmdAdd.Image = global::EvviRex.ModelConverterX.Properties.Resources.add;
            this.cmdAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdAdd.Name = "cmdAdd";
            this.cmdAdd.Size = new System.Drawing.Size(78, 29);
            this.cmdAdd.Text = "Add";
            this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 32);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lstObjects);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.grdProperty);
            this.splitContainer1.Size = new System.Drawing.Size(519, 245);
            this.splitContainer1.SplitterDistance = 179;
            this.splitContainer1.TabIndex = 14;
            // 
            // lstObjects
            // 
            this.lstObjects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstObjects.FormattingEnabled = true;
            this.lstObjects.Location = new System.Drawing.Point(0, 0);
            this.lstObjects.Name = "lstObjects";
            this.lstObjects.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstObjects.Size = new System.Drawing.Size(179, 245);
            this.lstObjects.TabIndex = 0;
            this.lstObjects.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            // 
            // grdProperty
            // 
            this.grdProperty.CategoryForeColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.grdProperty.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdProperty.LineColor = System.Drawing.SystemColors.ControlDark;
            this.grdProperty.Location = new System.Drawing.Point(0, 0);
            this.grdProperty.Name = "grdProperty";
            this.grdProperty.Size = new System.Drawing.Size(336, 245);
            this.grdProperty.TabIndex = 2;
            this.grdProperty.ToolbarVisible = false;
            this.grdProperty.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.grdProperty_PropertyValueChanged);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cmdAdd,
            this.cmdDuplicate,
            this.cmdRemove,
            this.toolStripSeparator2,
            this.cmdAutoPlatform,
            this.cmdRemoveAllPlatform});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(519, 32);
            this.toolStrip1.TabIndex = 15;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // cmdDuplicate
            // 
            this.cmdDuplicate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdDuplicate.Name = "cmdDuplicate";
            this.cmdDuplicate.Size = new System.Drawing.Size(90, 29);
            this.cmdDuplicate.Text = "Duplicate";
            this.cmdDuplicate.Click += new System.EventHandler(this.cmdDuplicate_Click);
            // 
            // cmdRemove
            // 
            this.cmdRemove.Image = global::EvviRex.ModelConverterX.Properties.Resources.delete;
            this.cmdRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdRemove.Name = "cmdRemove";
            this.cmdRemove.Size = new System.Drawing.Size(96, 29);
            this.cmdRemove.Text = "Remove";
            this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 32);
            // 
            // cmdAutoPlatform
            // 
            this.cmdAutoPlatform.Image = global::EvviRex.ModelConverterX.Properties.Resources.package_add;
            this.cmdAutoPlatform.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdAutoPlatform.Name = "cmdAutoPlatform";
            this.cmdAutoPlatform.Size = new System.Drawing.Size(157, 29);
            this.cmdAutoPlatform.Text = "Auto platform...";
            this.cmdAutoPlatform.Click += new System.EventHandler(this.cmdAutoPlatform_Click);
            // 
            // cmdRemoveAllPlatform
            // 
            this.cmdRemoveAllPlatform.Image = global::EvviRex.ModelConverterX.Properties.Resources.stop;
            this.cmdRemoveAllPlatform.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdRemoveAllPlatform.Name = "cmdRemoveAllPlatform";
            this.cmdRemoveAllPlatform.Size = new System.Drawing.Size(200, 29);
            this.cmdRemoveAllPlatform.Text = "Remove all platforms";
            this.cmdRemoveAllPlatform.Click += new System.EventHandler(this.CmdRemoveAllPlatformClick);
            // 
            // AttachedObjectEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(519, 277);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AttachedObjectEditor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Attached Object Editor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AttachedObjectEditor_FormClosing);
            this.mnuAdd.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.ContextMenuStrip mnuAdd;
    private System.Windows.Forms.ToolStripMenuItem mnuiAddEffect;
    private System.Windows.Forms.ToolStripMenuItem mnuiAddLight;
    private System.Windows.Forms.ToolStripMenuItem mnuiAddLibraryObject;
    private System.Windows.Forms.ToolStripMenuItem mnuiAddPlatform;
    private System.Windows.Forms.ToolStripMenuItem mnuiAddEmpty;
    private System.Windows.Forms.SplitContainer splitContainer1;
    /// <summary>
    /// Declared as the base PropertyGrid; InitializeComponent assigns an OldValuePropertyGrid.
    /// </summary>
    private System.Windows.Forms.PropertyGrid grdProperty;
    private System.Windows.Forms.ToolStrip toolStrip1;
    private System.Windows.Forms.ToolStripButton cmdDuplicate;
    private System.Windows.Forms.ToolStripButton cmdRemove;
    private System.Windows.Forms.ToolStripButton cmdAutoPlatform;
    private System.Windows.Forms.ToolStripButton cmdRemoveAllPlatform;
    /// <summary>
    /// Split button whose drop-down is mnuAdd, the menu of attached object kinds to add.
    /// </summary>
    private System.Windows.Forms.ToolStripSplitButton cmdAdd;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    /// <summary>
    /// Multi-select list bound to ShownObjects(); its indices are used directly to index that list
    /// when removing.
    /// </summary>
    private System.Windows.Forms.ListBox lstObjects;
}
