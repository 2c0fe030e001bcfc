/*
 * Shows the animations of the loaded object model in a checkable list, lets the user scrub or play
 * a frame range, rename active animations to a known type and run a fixer on the active ones.
 * Which animations are active is stored in the shared IRendererState, not in the form, and each
 * list item keeps its Animation in Tag. The form receives object, animation-state and
 * representation changes and raises object, animation-state, renderer-state and highlight events
 * of its own. It registers with EventDistributor when shown and unregisters while closing. Bulk
 * selection sets _batchSelect so the per-item handler only writes state, and the bulk method then
 * raises one ObjectChanged and one highlight event.
 */
using EvviRex.Geometry;
using EvviRex.Interfaces.Events;
using EvviRex.Interfaces.Interfaces;
using EvviRex.Object.DataModel;
using EvviRex.Object.Processor;
using EvviRex.Utils;
using EvviRex.Utils.FS;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

// ReSharper disable LocalizableElement

namespace EvviRex.ModelConverterX
{
    /// <summary>
    /// Holds the current model reference and replaces it when a change arrives or after a fix, so
    /// any edit acts on whatever model was set last.
    /// </summary>
    public class AnimationEditorForm : FormMemory, IReceiveObjectChanged, ITransmitObjectChanged, IReceiveAnimationState, ITransmitAnimationState, ITransmitRendererStateChanged, IReceiveRepresentation, ITransmitHighlightSceneGraphNode
    {
        #region Variables
        /// <summary>
        /// The object model currently loaded
        /// </summary>
        private ObjectModel _objectModel;

        /// <summary>
        /// The renderer state instance
        /// </summary>
        private readonly IRendererState _rendererState;

        /// <summary>
        /// Whether the animation is running
        /// </summary>
        private bool _animationRunning; // = false

        /// <summary>
        /// Whether '_listAnims.ItemChecked' should trigger actions or not.
        /// </summary>
        private bool _batchSelect; // = false
        #endregion

        #region Events
        public event ObjectChanged ObjectChanged;

        /// <summary>
        /// Rebuilds the list whenever the incoming level is below Animation, which resets the frame
        /// to 0 and re-reads every checkbox from the renderer state.
        /// </summary>
        public void OnObjectChanged(ObjectChangeLevel level, object obj, object sender, string changeDescription)
        {
            if (level >= ObjectChangeLevel.Animation) return;

            // The explicit cast throws InvalidCastException for any object that is not an
            // ObjectModel; null passes and leaves the list empty.
            _objectModel = (ObjectModel)obj;
            UpdateForm();
        }

        public event AnimationState AnimationStateChanged;

        public void OnAnimationStateChanged(bool running, double time)
        {
            // Only mirrors the incoming state into the controls; SetAnimationFrame raises an event
            // back only when the time lies outside the slider range.
            SetAnimationFrame(running, time);
        }

        public event RendererStateChanged RendererStateChanged;

        public void OnRepresentationChanged(int representation)
        {
            // The list is filtered by the model's ActiveRepresentation, so a representation switch
            // has to rebuild it.
            UpdateForm();
        }

        public event HighlightSceneGraphNode HighlightSceneGraphNodeChanged;
        #endregion

        #region Construct
        public AnimationEditorForm(ObjectModel objectModel, double animationTime, IRendererState rendererState) : base(420, 0)
        {
            _rendererState = rendererState;
            _objectModel = objectModel;
            // Controls must exist before the combo, list and frame range are filled. UpdateForm
            // runs before SetAnimationFrame because setting txtMaxFrame there moves the slider
            // maximum, which the time is then clamped against.
            InitializeComponent();
            FillAnimationCombo();
            UpdateForm();
            SetAnimationFrame(false, animationTime);
        }

        private void FillAnimationCombo()
        {
            cmbAnimations.Items.Clear();

            // Selecting the first entry gives cmdAssign_Click a SelectedItem; with no names the
            // combo stays unselected.
            foreach (var animationName in ModelDef.Instance.GetAnimationNames())
            {
                cmbAnimations.Items.Add(animationName);
            }

            if (cmbAnimations.Items.Count > 0)
            {
                cmbAnimations.SelectedIndex = 0;
            }
        }
        #endregion

        #region Local
        private void UpdateForm()
        {
            // Every rebuild stops playback in the form's own state and puts the frame box back to
            // 0.
            _animationRunning = false;
            txtAnimFrame.Value = 0.0M;
            lstAnims.Items.Clear();
            // ListView.Clear also removes the columns, so the single column is added again on each
            // rebuild, sized to the list width less a DPI-scaled margin.
            lstAnims.Clear();
            lstAnims.Columns.Add("Animation", lstAnims.Width - DpiScaling.GetScaledSize(this, 25));

            // ReSharper disable once InvertIf
            if (_objectModel != null)
            {
                // Detaches the check handler while items are created with Checked already set, so
                // building the list neither writes to the renderer state nor raises events; it is
                // attached again after the loop, leaving one subscription.
                lstAnims.ItemChecked -= LstAnimsItemChecked;
                var animationLength = Convert.ToDecimal(_objectModel.GetAnimationLength());
                txtMinFrame.Value = 0.0M;
                // Maximum is set before Value on txtMaxFrame because NumericUpDown throws if Value
                // exceeds Maximum.
                txtMinFrame.Maximum = animationLength;
                txtMaxFrame.Maximum = animationLength;
                // Changing this value fires txtMaxFrame_ValueChanged, which sets the slider
                // maximum with Convert.ToInt32; a length of 12.6 gives a slider maximum of 13
                // while the boxes stop at 12.6.
                txtMaxFrame.Value = animationLength;
                txtAnimFrame.Maximum = animationLength;

                // Loop through the node list and enumerate the objects with animations
                foreach (var node in _objectModel.NodeList)
                {
                    // first make sure is has any animation and then also is a node for the currently active representation
                    if (node.HasAnimation(AnimationType.Any))
                    {
                        var contentNode = node as SceneGraphNodeContent;
                        // For a node that is not SceneGraphNodeContent the ?. gives null, so such
                        // a node is kept only through the children check.
                        if (contentNode?.Representation != _objectModel.ActiveRepresentation && !node.HasChildrenWithRepresentation(_objectModel.ActiveRepresentation, false)) continue;
                    }
                    else continue;

                    foreach (var anim in node.GetAnimations())
                    {
                        // The checkbox mirrors the shared renderer state, and Tag carries the
                        // Animation that the check, assign and highlight code read back.
                        var item = new ListViewItem(anim.Name) {Tag = anim, Checked = _rendererState.GetAnimationState(anim)};
                        // Names that ModelDef does not know are tinted pink; renaming through
                        // cmdAssign does not recolour until the next rebuild.
                        if (!ModelDef.Instance.ContainsAnimation(anim.Name))
                        {
                            item.BackColor = System.Drawing.Color.LightPink;
                        }
                        lstAnims.Items.Add(item);
                    }
                }
                lstAnims.ItemChecked += LstAnimsItemChecked;
            }
        }

        /// <summary>
        /// Called while closing so that every listed animation is left active in the renderer state
        /// after the editor goes away.
        /// </summary>
        private void ResetAllAnimationsActive()
        {
            _batchSelect = true;
            for (var i = 0;i<lstAnims.Items.Count;i++)
            {
                lstAnims.Items[i].Checked = true;
            }
            _batchSelect = false;
            // Raise an update of the renderStates
            RaiseObjectChanged(ObjectChangeLevel.AnimationVisibility, _objectModel, "Active animations changed");
            RaiseHighlightSelectedAnimations();
        }
        #endregion

        #region Event handlers
        private void AnimationEditorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Resetting runs before unregistering, so the final state and highlight events are
            // still raised from a registered form.
            ResetAllAnimationsActive();
            // Unregister this form from the event distributor
            EventDistributor.Instance.UnRegisterComponent(this);
        }

        /// <summary>
        /// Also re-entered when SetAnimationFrame moves the slider: the second pass passes the
        /// integer slider value, so the frame box ends on that whole number, and since the slider
        /// value is then unchanged the recursion stops.
        /// </summary>
        private void sldAnimFrame_ValueChanged(object sender, EventArgs e)
        {
            // Update the text box
            SetAnimationFrame(this._animationRunning, sldAnimFrame.Value);
        }

        private void txtMinFrame_ValueChanged(object sender, EventArgs e)
        {
            // Narrowing the range resends the current slider value to the renderer through the
            // scroll handler.
            sldAnimFrame.Minimum = Convert.ToInt32(txtMinFrame.Value);
            sldAnimFrame_Scroll(sender, e);
        }

        private void txtMaxFrame_ValueChanged(object sender, EventArgs e)
        {
            sldAnimFrame.Maximum = Convert.ToInt32(txtMaxFrame.Value);
            sldAnimFrame_Scroll(sender, e);
        }

        private void cmdStart_Click(object sender, EventArgs e)
        {
            // 1) Toggle start and stop state for the animation
            _animationRunning = !_animationRunning;
            // The controls are updated before the broadcast so the button text matches the state
            // being sent.
            SetAnimationFrame(this._animationRunning, sldAnimFrame.Value);
            RaiseAnimationStateChanged(this._animationRunning, sldAnimFrame.Value);
        }

        private void sldAnimFrame_Scroll(object sender, EventArgs e)
        {
            // Tell the renderer about the new frame we should display
            RaiseAnimationStateChanged(this._animationRunning, sldAnimFrame.Value);
        }

        private void cmdSelectAll_Click(object sender, EventArgs e)
        {
            // While _batchSelect is set each check change only updates the renderer state; one
            // change event follows the loop.
            _batchSelect = true;
            for (var i = 0; i < lstAnims.Items.Count; i++)
            {

                lstAnims.Items[i].Checked = true;
                
            }
            _batchSelect = false;
            // Raise an update of the renderStates
            RaiseObjectChanged(ObjectChangeLevel.AnimationVisibility, _objectModel, "Active animations changed");
            RaiseHighlightSelectedAnimations();
        }

        private void cmdSelectNone_Click(object sender, EventArgs e)
        {
            _batchSelect = true;
            for (var i = 0; i < lstAnims.Items.Count; i++)
            {
                lstAnims.Items[i].Checked = false;
            }
            _batchSelect = false;
            // Raise an update of the renderStates
            RaiseObjectChanged(ObjectChangeLevel.AnimationVisibility, _objectModel, "Active animations changed");
            RaiseHighlightSelectedAnimations();
        }

        private void cmdSelectInvert_Click(object sender, EventArgs e)
        {
            _batchSelect = true;
            for (var i = 0; i < lstAnims.Items.Count; i++)
            {
                // Each item flips against its own current state, so inverting twice restores the
                // original selection.
                lstAnims.Items[i].Checked = !lstAnims.Items[i].Checked;
            }
            _batchSelect = false;
            // Raise an update of the renderStates
            RaiseObjectChanged(ObjectChangeLevel.AnimationVisibility, _objectModel, "Active animations changed");
            RaiseHighlightSelectedAnimations();
        }

        private void cmdFixSelectedAnimations_Click(object sender, EventArgs e)
        {
            // The frame is taken from the box, which can hold a fractional value, not from the
            // integer slider.
            var animFrame = Convert.ToDouble(txtAnimFrame.Value);
            // The fixer runs on a clone; the form then switches to the clone and announces it at
            // Nodes level, and the list is rebuilt from the clone's animations.
            var clonedObject = _objectModel.Clone();
            var fixer = new AnimationFixer(_rendererState) {AnimationFrame = animFrame};
            fixer.Perform(clonedObject);
            // Now make the cloned object the new reference to the object in the model
            _objectModel = clonedObject;
            UpdateForm();
            RaiseObjectChanged(ObjectChangeLevel.Nodes, _objectModel, "Fixed selected animations");
        }

        // Select based on the text in txtSearchText
        private void cmdSelectNameContaining_Click(object sender, EventArgs e)
        {
            _batchSelect = true;
            for (var i = 0; i < lstAnims.Items.Count; i++)
            {
                var animationName = lstAnims.Items[i].Text;
                // Both sides are lower-cased, so matching ignores case; an empty search text
                // matches every item because Contains with an empty string returns true.
                lstAnims.Items[i].Checked = animationName.ToLower().Contains(txtSearchText.Text.ToLower());
            }
            _batchSelect = false;
            // Raise an update of the renderStates
            RaiseObjectChanged(ObjectChangeLevel.AnimationVisibility, _objectModel, "Active animations changed");
            RaiseHighlightSelectedAnimations();
        }

        private void cmdAssign_Click(object sender, EventArgs e)
        {
            for (var i = 0; i < lstAnims.Items.Count; i++)
            {
                var animation = lstAnims.Items[i].Tag as Animation;
                // Only animations active in the renderer state are renamed, whatever their row
                // looks like; the list is not rebuilt, so the new names appear after the next
                // rebuild.
                if (!_rendererState.GetAnimationState(animation)) continue;
                animation.Name = cmbAnimations.SelectedItem.ToString();
            }
            RaiseObjectChanged(ObjectChangeLevel.AnimationName, _objectModel, "Changed animation type");
        }

        private void LstAnimsItemChecked(object sender, ItemCheckedEventArgs e)
        {
            var animation = e.Item.Tag as Animation;
            // The renderer state is written for every check change, batched or not; only the
            // broadcasts depend on _batchSelect.
            _rendererState.SetAnimationState(animation, e.Item.Checked);
            if (!_batchSelect)
            {
                RaiseRendererStateChanged();
                RaiseHighlightSelectedAnimations();
            }
        }

        private void AnimationEditorForm_Shown(object sender, EventArgs e)
        {
            // Register this form in the event distributor
            EventDistributor.Instance.RegisterComponent(this);
        }

        private void chkHighlightSelected_CheckedChanged(object sender, EventArgs e)
        {
            RaiseHighlightSelectedAnimations();
        }

        private void RaiseHighlightSelectedAnimations()
        {
            var list = new List<object>();
            // Only, if the box is checked
            if (chkHighlightSelected.Checked)
            {
                // Collects every node in the model with at least one active animation, without the
                // representation filter UpdateForm applies.
                list.AddRange(_objectModel.NodeList.Where(node => node.GetAnimations().Any(animation => _rendererState.GetAnimationState(animation))));
            }
            // An empty list is still sent when the box is unchecked or nothing is active.
            RaiseHighlightSceneGraphNodeChanges(list);
        }

        private void RaiseHighlightSceneGraphNodeChanges(List<object> nodes)
        {
            HighlightSceneGraphNodeChanged?.Invoke(nodes);
        }
        private void RaiseAnimationStateChanged(bool running, double time)
        {
            AnimationStateChanged?.Invoke(running, time);
        }

        private void RaiseRendererStateChanged()
        {
            RendererStateChanged?.Invoke();
        }

        private void SetAnimationFrame(bool running, double time)
        {
            // An out-of-range time jumps to the slider minimum and is rebroadcast using the
            // running flag from before this call; with range 0 to 13, a time of 20 becomes 0.
            if (time > sldAnimFrame.Maximum || time < sldAnimFrame.Minimum)
            {
                time = sldAnimFrame.Minimum;
                RaiseAnimationStateChanged(this._animationRunning, time);
            }
            this._animationRunning = running;
            // The slider's whole-number maximum may lie above a fractional length: the box stops at its end.
            this.txtAnimFrame.Value = Math.Min(Convert.ToDecimal(time), this.txtAnimFrame.Maximum);
            // Convert.ToInt32 rounds halves to even, so 12.5 puts the slider on 12 and 13.5 on 14.
            this.sldAnimFrame.Value = Convert.ToInt32(time);
            this.cmdPlayStop.Text = running ? "Stop" : "Play";
        }

        private void RaiseObjectChanged(ObjectChangeLevel level, ObjectModel obj, string changeDescription)
        {
            if (ObjectChanged != null)
            {
                // The form passes itself as sender so receivers can tell the change came from this
                // editor.
                ObjectChanged.Invoke(level, obj, this, changeDescription);
            }
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.CheckBox chkHighlightSelected;
        private System.Windows.Forms.GroupBox frmAnimControl;
        /// <summary>
        /// No ValueChanged handler is attached here, so typing a frame only feeds the fix step and
        /// does not move the slider or renderer.
        /// </summary>
        private System.Windows.Forms.NumericUpDown txtAnimFrame;
        private System.Windows.Forms.Button cmdPlayStop;
        private System.Windows.Forms.NumericUpDown txtMaxFrame;
        private System.Windows.Forms.NumericUpDown txtMinFrame;
        /// <summary>
        /// A TrackBar holds integer values only, which is why frame times are rounded whenever they
        /// pass through it.
        /// </summary>
        private System.Windows.Forms.TrackBar sldAnimFrame;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Check boxes are on and the designer also attaches LstAnimsItemChecked, so the handler is
        /// active before the first rebuild.
        /// </summary>
        private System.Windows.Forms.ListView lstAnims;
        private System.Windows.Forms.Button cmdSelectAll;
        private System.Windows.Forms.Button cmdSelectNone;
        private System.Windows.Forms.Button cmdSelectInvert;
        private System.Windows.Forms.Button cmdFixSelectedAnimations;
        private System.Windows.Forms.Button cmdSelectNameContaining;
        private System.Windows.Forms.TextBox txtSearchText;
        private System.Windows.Forms.Button cmdAssign;
        private System.Windows.Forms.ComboBox cmbAnimations;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only components created through the designer container are released here; the fields
            // above are disposed as child controls of the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnimationEditorForm));
            this.frmAnimControl = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtAnimFrame = new System.Windows.Forms.NumericUpDown();
            this.cmdPlayStop = new System.Windows.Forms.Button();
            this.txtMaxFrame = new System.Windows.Forms.NumericUpDown();
            this.txtMinFrame = new System.Windows.Forms.NumericUpDown();
            this.sldAnimFrame = new System.Windows.Forms.TrackBar();
            this.cmdSelectAll = new System.Windows.Forms.Button();
            this.cmdSelectNone = new System.Windows.Forms.Button();
            this.cmdSelectInvert = new System.Windows.Forms.Button();
            this.cmdFixSelectedAnimations = new System.Windows.Forms.Button();
            this.cmdSelectNameContaining = new System.Windows.Forms.Button();
            this.txtSearchText = new System.Windows.Forms.TextBox();
            this.cmdAssign = new System.Windows.Forms.Button();
            this.cmbAnimations = new System.Windows.Forms.ComboBox();
            this.lstAnims = new System.Windows.Forms.ListView();
            this.chkHighlightSelected = new System.Windows.Forms.CheckBox();
            this.frmAnimControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtAnimFrame)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMaxFrame)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMinFrame)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sldAnimFrame)).BeginInit();
            this.SuspendLayout();
            // 
            // frmAnimControl
            // 
            this.frmAnimControl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.frmAnimControl.Controls.Add(this.label3);
            this.frmAnimControl.Controls.Add(this.label2);
            this.frmAnimControl.Controls.Add(this.txtAnimFrame);
            this.frmAnimControl.Controls.Add(this.cmdPlayStop);
            this.frmAnimControl.Controls.Add(this.txtMaxFrame);
            this.frmAnimControl.Controls.Add(this.txtMinFrame);
            this.frmAnimControl.Controls.Add(this.sldAnimFrame);
            this.frmAnimControl.Location = new System.Drawing.Point(12, 379);
            this.frmAnimControl.Name = "frmAnimControl";
            this.frmAnimControl.Size = new System.Drawing.Size(391, 100);
            this.frmAnimControl.TabIndex = 7;
            this.frmAnimControl.TabStop = false;
            this.frmAnimControl.Text = "Animation Control";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(281, 21);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 13);
            this.label3.TabIndex = 14;
            this.label3.Text = "max:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(176, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(26, 13);
            this.label2.TabIndex = 13;
            this.label2.Text = "min:";
            // 
            // txtAnimFrame
            // 
            this.txtAnimFrame.Location = new System.Drawing.Point(87, 19);
            this.txtAnimFrame.Name = "txtAnimFrame";
            this.txtAnimFrame.Size = new System.Drawing.Size(64, 20);
            this.txtAnimFrame.TabIndex = 12;
            // 
            // cmdPlayStop
            // 
            this.cmdPlayStop.Location = new System.Drawing.Point(6, 16);
            this.cmdPlayStop.Name = "cmdPlayStop";
            this.cmdPlayStop.Size = new System.Drawing.Size(75, 23);
            this.cmdPlayStop.TabIndex = 10;
            this.cmdPlayStop.Text = "Play";
            this.cmdPlayStop.UseVisualStyleBackColor = true;
            this.cmdPlayStop.Click += new System.EventHandler(this.cmdStart_Click);
            // 
            // txtMaxFrame
            // 
            this.txtMaxFrame.Location = new System.Drawing.Point(314, 19);
            this.txtMaxFrame.Name = "txtMaxFrame";
            this.txtMaxFrame.Size = new System.Drawing.Size(64, 20);
            this.txtMaxFrame.TabIndex = 9;
            this.txtMaxFrame.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.txtMaxFrame.ValueChanged += new System.EventHandler(this.txtMaxFrame_ValueChanged);
            // 
            // txtMinFrame
            // 
            this.txtMinFrame.Location = new System.Drawing.Point(208, 19);
            this.txtMinFrame.Name = "txtMinFrame";
            this.txtMinFrame.Size = new System.Drawing.Size(64, 20);
            this.txtMinFrame.TabIndex = 8;
            this.txtMinFrame.ValueChanged += new System.EventHandler(this.txtMinFrame_ValueChanged);
            // 
            // sldAnimFrame
            // 
            this.sldAnimFrame.Location = new System.Drawing.Point(6, 49);
            this.sldAnimFrame.Maximum = 100;
            this.sldAnimFrame.Name = "sldAnimFrame";
            this.sldAnimFrame.Size = new System.Drawing.Size(372, 45);
            this.sldAnimFrame.TabIndex = 7;
            this.sldAnimFrame.TickFrequency = 10;
            this.sldAnimFrame.TickStyle = System.Windows.Forms.TickStyle.None;
            this.sldAnimFrame.Scroll += new System.EventHandler(this.sldAnimFrame_Scroll);
            this.sldAnimFrame.ValueChanged += new System.EventHandler(this.sldAnimFrame_ValueChanged);
            // 
            // cmdSelectAll
            // 
            this.cmdSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdSelectAll.Location = new System.Drawing.Point(12, 291);
            this.cmdSelectAll.Name = "cmdSelectAll";
            this.cmdSelectAll.Size = new System.Drawing.Size(75, 23);
            this.cmdSelectAll.TabIndex = 9;
            this.cmdSelectAll.Text = "Select All";
            this.cmdSelectAll.UseVisualStyleBackColor = true;
            this.cmdSelectAll.Click += new System.EventHandler(this.cmdSelectAll_Click);
            // 
            // cmdSelectNone
            // 
            this.cmdSelectNone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdSelectNone.Location = new System.Drawing.Point(93, 291);
            this.cmdSelectNone.Name = "cmdSelectNone";
            this.cmdSelectNone.Size = new System.Drawing.Size(75, 23);
            this.cmdSelectNone.TabIndex = 10;
            this.cmdSelectNone.Text = "Select None";
            this.cmdSelectNone.UseVisualStyleBackColor = true;
            this.cmdSelectNone.Click += new System.EventHandler(this.cmdSelectNone_Click);
            // 
            // cmdSelectInvert
            // 
            this.cmdSelectInvert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdSelectInvert.Location = new System.Drawing.Point(174, 291);
            this.cmdSelectInvert.Name = "cmdSelectInvert";
            this.cmdSelectInvert.Size = new System.Drawing.Size(75, 23);
            this.cmdSelectInvert.TabIndex = 11;
            this.cmdSelectInvert.Text = "Select Invert";
            this.cmdSelectInvert.UseVisualStyleBackColor = true;
            this.cmdSelectInvert.Click += new System.EventHandler(this.cmdSelectInvert_Click);
            // 
            // cmdFixSelectedAnimations
            // 
            this.cmdFixSelectedAnimations.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdFixSelectedAnimations.Location = new System.Drawing.Point(255, 291);
            this.cmdFixSelectedAnimations.Name = "cmdFixSelectedAnimations";
            this.cmdFixSelectedAnimations.Size = new System.Drawing.Size(135, 23);
            this.cmdFixSelectedAnimations.TabIndex = 12;
            this.cmdFixSelectedAnimations.Text = "Fix Selected Animations";
            this.cmdFixSelectedAnimations.UseVisualStyleBackColor = true;
            this.cmdFixSelectedAnimations.Click += new System.EventHandler(this.cmdFixSelectedAnimations_Click);
            // 
            // cmdSelectNameContaining
            // 
            this.cmdSelectNameContaining.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdSelectNameContaining.Location = new System.Drawing.Point(12, 320);
            this.cmdSelectNameContaining.Name = "cmdSelectNameContaining";
            this.cmdSelectNameContaining.Size = new System.Drawing.Size(135, 23);
            this.cmdSelectNameContaining.TabIndex = 13;
            this.cmdSelectNameContaining.Text = "Select Name Containing:";
            this.cmdSelectNameContaining.UseVisualStyleBackColor = true;
            this.cmdSelectNameContaining.Click += new System.EventHandler(this.cmdSelectNameContaining_Click);
            // 
            // txtSearchText
            // 
            this.txtSearchText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtSearchText.Location = new System.Drawing.Point(153, 322);
            this.txtSearchText.Name = "txtSearchText";
            this.txtSearchText.Size = new System.Drawing.Size(237, 20);
            this.txtSearchText.TabIndex = 14;
            this.txtSearchText.Text = "gear";
            // 
            // cmdAssign
            // 
            this.cmdAssign.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdAssign.Location = new System.Drawing.Point(12, 262);
            this.cmdAssign.Name = "cmdAssign";
            this.cmdAssign.Size = new System.Drawing.Size(156, 23);
            this.cmdAssign.TabIndex = 15;
            this.cmdAssign.Text = "Assign animation type";
            this.cmdAssign.UseVisualStyleBackColor = true;
            this.cmdAssign.Click += new System.EventHandler(this.cmdAssign_Click);
            // 
            // cmbAnimations
            // 
            this.cmbAnimations.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmbAnimations.FormattingEnabled = true;
            this.cmbAnimations.Location = new System.Drawing.Point(174, 264);
            this.cmbAnimations.Name = "cmbAnimations";
            this.cmbAnimations.Size = new System.Drawing.Size(216, 21);
            this.cmbAnimations.TabIndex = 16;
            // 
            // lstAnims
            // 
            this.lstAnims.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstAnims.CheckBoxes = true;
            this.lstAnims.HideSelection = false;
            this.lstAnims.Location = new System.Drawing.Point(12, 12);
            this.lstAnims.Name = "lstAnims";
            this.lstAnims.Size = new System.Drawing.Size(378, 244);
            this.lstAnims.TabIndex = 17;
            this.lstAnims.UseCompatibleStateImageBehavior = false;
            this.lstAnims.View = System.Windows.Forms.View.Details;
            this.lstAnims.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.LstAnimsItemChecked);
            // 
            // chkHighlightSelected
            // 
            this.chkHighlightSelected.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkHighlightSelected.Location = new System.Drawing.Point(12, 349);
            this.chkHighlightSelected.Name = "chkHighlightSelected";
            this.chkHighlightSelected.Size = new System.Drawing.Size(237, 24);
            this.chkHighlightSelected.TabIndex = 18;
            this.chkHighlightSelected.Text = "Highlight selected animations in preview";
            this.chkHighlightSelected.UseVisualStyleBackColor = true;
            this.chkHighlightSelected.CheckedChanged += new System.EventHandler(this.chkHighlightSelected_CheckedChanged);
            // 
            // AnimationEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(404, 490);
            this.Controls.Add(this.chkHighlightSelected);
            this.Controls.Add(this.lstAnims);
            this.Controls.Add(this.cmbAnimations);
            this.Controls.Add(this.cmdAssign);
            this.Controls.Add(this.txtSearchText);
            this.Controls.Add(this.cmdSelectNameContaining);
            this.Controls.Add(this.cmdFixSelectedAnimations);
            this.Controls.Add(this.cmdSelectInvert);
            this.Controls.Add(this.cmdSelectNone);
            this.Controls.Add(this.cmdSelectAll);
            this.Controls.Add(this.frmAnimControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AnimationEditorForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Animation Editor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AnimationEditorForm_FormClosing);
            this.Shown += new System.EventHandler(this.AnimationEditorForm_Shown);
            this.frmAnimControl.ResumeLayout(false);
            this.frmAnimControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtAnimFrame)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMaxFrame)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMinFrame)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sldAnimFrame)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
