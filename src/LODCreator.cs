/*
 * Provides a tool window for managing level-of-detail variants of an ObjectModel. It lists
 * triangle and draw-call counts per LOD and lets the user generate a reduced LOD, add an empty
 * LOD, renumber, remove or import one. Generation runs on a BackgroundWorker, using one of two
 * ILODCreator implementations on a clone of the model, and the result replaces mObj when the
 * worker completes. Each edit is broadcast through ObjectChanged and followed by UpdateForm, which
 * rebuilds the stats list and the source-LOD combo. Changes made elsewhere arrive through
 * OnObjectChanged, and the window registers with EventDistributor on construction and unregisters
 * on closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EvviRex.Utils.FS;
using EvviRex.Interfaces.Events;
using EvviRex.Object.Processor;
using EvviRex.Object.DataModel;
using EvviRex.Object.Reader;
using EvviRex.Utils;

namespace EvviRex.ModelConverterX
{
	public class LODCreator : FormMemory, IReceiveObjectChanged, ITransmitObjectChanged, ITransmitDisplayLOD, IReceiveProgressMessage
	{
		private ObjectModel mObj;
		/// <summary>
		/// Indexed in step with cmbCreatorType's items, because the constructor fills both in the
		/// same order; the combo's selected index picks the creator to run.
		/// </summary>
		private readonly List<ILODCreator> mCreators;
		private ObjectStatistics mStats;
		private ListView lstStats;
		private ComboBox cmbFromLOD;
		private Label label4;
		private Label label5;
		private NumericUpDown txtToLOD;
		private CheckBox chkAutoUpdate;
		private Button cmdCalculate;
		private NumericUpDown txtEmptyLOD;
		private Button cmdEmptyLOD;
		private ProgressBar pgbLOD;
		private BackgroundWorker bwLOD;
		private PropertyGrid pgdLODCreator;
		private ComboBox cmbCreatorType;
		private Button cmdChangeLOD;
		private NumericUpDown txtChangeLOD;
		private Button cmdRemoveLOD;
		private Button cmdImportLOD;
		private NumericUpDown txtImportLOD;

		public event ObjectChanged ObjectChanged;

		public event DisplayLOD DisplayLODChanged;

		public void OnObjectChanged(ObjectChangeLevel level, object obj, object sender, string changeDescription)
		{
			// Skipping its own sender keeps the window from reloading a model it has just
			// broadcast itself.
			if (sender != this)
				SetObject((ObjectModel) obj);
		}

		private void RaiseObjectChanged(ObjectChangeLevel level, ObjectModel obj, string changeDescription)
		{
			ObjectChanged?.Invoke(level, obj, this, changeDescription);
		}

		private void RaiseLODChanged(int lod)
		{
			DisplayLODChanged?.Invoke(lod);
		}

		private void SetObject(ObjectModel obj)
		{
			mObj = obj;

			if (mObj != null)
			{
				mStats = mObj.GetStatistics(false);
				UpdateForm();
			}
		}

		private IContainer components = null;

		public LODCreator(ObjectModel obj)
		{
			InitializeComponent();
			SetObject(obj);
			mCreators = new List<ILODCreator>();
			QuadraticLODCreator quadratic = new QuadraticLODCreator();
			quadratic.ProgressMessage += LODProgress;
			cmbCreatorType.Items.Add(quadratic.GetName());
			mCreators.Add(quadratic);
			VertexClusterLODCreator cluster = new VertexClusterLODCreator();
			cluster.ProgressMessage += LODProgress;
			cmbCreatorType.Items.Add(cluster.GetName());
			mCreators.Add(cluster);
			// Selects the VertexClusterLODCreator, which fires cmbCreatorType_SelectedIndexChanged
			// and shows that creator's settings in the property grid.
			cmbCreatorType.SelectedIndex = 1;
			EventDistributor.Instance.RegisterComponent(this);
		}

		private void FillStats()
		{
			// ListView.Clear removes columns as well as items, so the columns are re-added on
			// every refresh.
			lstStats.Clear();
			lstStats.Columns.Add("LOD", 50);
			lstStats.Columns.Add("Triangles", 50);
			lstStats.Columns.Add("Drawcalls", 50);

			mStats = mObj.GetStatistics(false);

			foreach (StatisticsLOD stat in mStats.LOD)
			{
				ListViewItem item = new ListViewItem();
				item.Text = stat.Value.ToString();
				item.SubItems.Add(stat.Triangles.ToString());
				item.SubItems.Add(stat.DrawCalls.ToString());
				lstStats.Items.Add(item);
			}
		}

		private void UpdateForm()
		{
			FillStats();
			UpdateButtons();

			if (mObj.ContainsEmptyLOD())
				cmdEmptyLOD.Enabled = false;
			else
				cmdEmptyLOD.Enabled = true;
			
			if (mObj != null)
			{
				cmbFromLOD.Items.Clear();

				foreach (int i in mObj.GetLODs(true))
				{
					cmbFromLOD.Items.Add(i);
				}

				// Selecting the last listed LOD fires cmbFromLOD_SelectedIndexChanged, which
				// recomputes txtToLOD from it.
				cmbFromLOD.SelectedIndex = cmbFromLOD.Items.Count - 1;
			}
		}

		private void UpdateButtons()
		{
			if (bwLOD.IsBusy)
			{
				cmdChangeLOD.Enabled = false;
				cmdRemoveLOD.Enabled = false;
				cmdImportLOD.Enabled = false;
				cmdEmptyLOD.Enabled = false;
				cmdCalculate.Enabled = false;
			}
			else
			{
				// Change and Remove read lstStats.SelectedItems[0], so they stay disabled while no
				// row is selected.
				if (lstStats.SelectedItems.Count > 0)
				{
					cmdChangeLOD.Enabled = true;
					cmdRemoveLOD.Enabled = true;
				}
				else
				{
					cmdChangeLOD.Enabled = false;
					cmdRemoveLOD.Enabled = false;
				}

				if (mObj.ContainsEmptyLOD())
					cmdEmptyLOD.Enabled = false;
				else
					cmdEmptyLOD.Enabled = true;

				cmdCalculate.Enabled = true;
				cmdImportLOD.Enabled = true;
			}
		}

		private void cmbFromLOD_SelectedIndexChanged(object sender, EventArgs e)
		{
			int from = Convert.ToInt32(cmbFromLOD.SelectedItem.ToString());
			// Suggests 40 percent of the source LOD, truncated and clamped to the control minimum
			// of 1. For example, from 100 gives 40, while from 2 gives 0.8, truncated to 0 and
			// raised to 1.
			txtToLOD.Value = Math.Max(Convert.ToInt32(txtToLOD.Minimum), (int) (0.4*from));
		}

		private void cmdCalculate_Click(object sender, EventArgs e)
		{
			CalculateLOD();
		}

		private void cmdEmptyLOD_Click(object sender, EventArgs e)
		{
			ModelPart lod = new ModelPart();
			lod.LOD = (int) txtEmptyLOD.Value;
			lod.EmptyLOD = true;
			// The empty LOD is a bare ModelPart flagged EmptyLOD under the root node, so
			// ContainsEmptyLOD then disables this button.
			mObj.RootNode.AddChild(lod);

			RaiseObjectChanged(ObjectChangeLevel.Structure, mObj, "Add empty LOD");
			UpdateForm();
		}

		private void CalculateLOD()
		{
			pgbLOD.Value = 0;
			pgbLOD.Visible = true;

			// UpdateButtons runs once the worker is busy, so every action button is disabled while
			// the calculation runs.
			if (!bwLOD.IsBusy)
			{
				LODCreatorArg arg=new LODCreatorArg();
				// The worker gets a clone, so the model shown here and shared with other
				// components is not touched while the creator runs.
				arg.obj=mObj.Clone();
				arg.fromLOD = Convert.ToInt32(cmbFromLOD.SelectedItem);
				arg.toLOD = (int)txtToLOD.Value;
				arg.creator = cmbCreatorType.SelectedIndex;

				bwLOD.RunWorkerAsync(arg);
				UpdateButtons();
			}
		}

		private void bwLOD_DoWork(object sender, DoWorkEventArgs e)
		{
			LODCreatorArg arg = (LODCreatorArg)e.Argument;
			// The creator's returned model becomes e.Result, which bwLOD_RunWorkerCompleted takes
			// as the new mObj.
			e.Result = mCreators[arg.creator].GetLOD(arg.obj, arg.fromLOD, arg.toLOD);
		}

		private void LODProgress(double progress, string activity)
		{
			// Creators report progress as a fraction; 0.37 becomes 37 percent and is passed
			// through ReportProgress, so bwLOD_ProgressChanged updates the bar on the UI thread.
			bwLOD.ReportProgress(Convert.ToInt32(progress*100.0));
		}

		private struct LODCreatorArg
		{
			public ObjectModel obj;
			public int fromLOD;
			public int toLOD;
			public int creator;
		}

		private void bwLOD_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			pgbLOD.Value = e.ProgressPercentage;
		}

		public void OnProgressMessage(double progress, string activity)
		{
			pgbLOD.Value = Convert.ToInt32(progress * 100.0);
		}

		private void bwLOD_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// After a worker error, reading Result throws; the error is shown and the form made usable again.
			if (e.Error != null)
			{
				pgbLOD.Visible = false;
				UpdateButtons();
				MessageBox.Show(e.Error.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else if (e.Result != null)
			{
				mObj = (ObjectModel) e.Result;

				if (!cmbFromLOD.Items.Contains(txtToLOD.Value))
					cmbFromLOD.Items.Add(txtToLOD.Value);

				// Unhooking the handler keeps UpdateForm's reselection of the last LOD from
				// overwriting txtToLOD, whose value is still needed by RaiseLODChanged below.
				cmbFromLOD.SelectedIndexChanged -= cmbFromLOD_SelectedIndexChanged;
				UpdateForm();
				cmbFromLOD.SelectedIndexChanged += cmbFromLOD_SelectedIndexChanged;
				pgbLOD.Visible = false;
				UpdateButtons();

				RaiseObjectChanged(ObjectChangeLevel.Structure,mObj,"Add LOD");
				RaiseLODChanged((int) txtToLOD.Value);
			}
		}

		private void lstStats_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateButtons();

			if (lstStats.SelectedItems.Count > 0)
			{
				// The row text holds the LOD number. Selecting a row displays that LOD and
				// preloads it as the starting value for renumbering.
				int lod = Convert.ToInt32(lstStats.SelectedItems[0].Text);
				RaiseLODChanged(lod);
				txtChangeLOD.Value = lod;
			}
		}
		
		private void cmbCreatorType_SelectedIndexChanged(object sender, EventArgs e)
		{
			pgdLODCreator.SelectedObject = mCreators[cmbCreatorType.SelectedIndex];
		}

		private void pgdLODCreator_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// With auto calculate on, each property edit in the grid starts a new calculation
			// unless one is already running.
			if (chkAutoUpdate.Checked)
				CalculateLOD();
		}

		private void cmdChangeLOD_Click(object sender, EventArgs e)
		{
			int lod=Convert.ToInt32(lstStats.SelectedItems[0].Text);
			int newLOD = (int)txtChangeLOD.Value;
			mObj.MoveLOD(lod, newLOD);
			RaiseObjectChanged(ObjectChangeLevel.Structure, mObj, "Change LOD number");
			UpdateForm();
		}

		private void cmdRemoveLOD_Click(object sender, EventArgs e)
		{
			int lod = Convert.ToInt32(lstStats.SelectedItems[0].Text);
			mObj.RemoveLOD(lod);
			RaiseObjectChanged(ObjectChangeLevel.Structure, mObj, "Remove LOD");
			UpdateForm();
		}

		private void cmdImportLOD_Click(object sender, EventArgs e)
		{
			int lod = (int) txtImportLOD.Value;

			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Filter = new AllObjectReader().GetFilterString();
				dlg.FilterIndex = ModelConverterXSettings.Default.LastReaderIndex;

				if (File.Exists(ModelConverterXSettings.Default.LastFile))
					dlg.InitialDirectory = Path.GetDirectoryName(ModelConverterXSettings.Default.LastFile);
				
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					ModelConverterXSettings.Default.LastReaderIndex = dlg.FilterIndex;
					pgbLOD.Value = 0;
					pgbLOD.Visible = true;
					AllObjectReader reader = new AllObjectReader();

					// A null read result is replaced by an empty Scenery, which has no models and
					// so merges nothing.
					Scenery scenery = (Scenery) reader.ReadObject(dlg.FileName) ?? new Scenery();
					reader.CleanUp();

					pgbLOD.Visible = false;

					if (scenery.ObjectModelList.Count > 0)
					{
						// Only the first model in the file is merged into mObj, under the LOD
						// number chosen in txtImportLOD.
						ObjectMerger.MergeObjects(mObj,scenery.ObjectModelList[0],lod);
						RaiseObjectChanged(ObjectChangeLevel.Structure, mObj, "Import LOD");
						UpdateForm();
					}
				}
			}
		}

		private void LODCreator_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Pairs with the registration in the constructor, so the distributor stops sending
			// events to a closed window.
			EventDistributor.Instance.UnRegisterComponent(this);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout; every numeric input ranges from 1 to 1000, txtToLOD starts at 40 and
		/// the progress bar starts hidden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LODCreator));
			this.lstStats = new System.Windows.Forms.ListView();
			this.cmbFromLOD = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.txtToLOD = new System.Windows.Forms.NumericUpDown();
			this.chkAutoUpdate = new System.Windows.Forms.CheckBox();
			this.cmdCalculate = new System.Windows.Forms.Button();
			this.txtEmptyLOD = new System.Windows.Forms.NumericUpDown();
			this.cmdEmptyLOD = new System.Windows.Forms.Button();
			this.pgbLOD = new System.Windows.Forms.ProgressBar();
			this.bwLOD = new System.ComponentModel.BackgroundWorker();
			this.pgdLODCreator = new System.Windows.Forms.PropertyGrid();
			this.cmbCreatorType = new System.Windows.Forms.ComboBox();
			this.cmdChangeLOD = new System.Windows.Forms.Button();
			this.txtChangeLOD = new System.Windows.Forms.NumericUpDown();
			this.cmdRemoveLOD = new System.Windows.Forms.Button();
			this.cmdImportLOD = new System.Windows.Forms.Button();
			this.txtImportLOD = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.txtToLOD)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEmptyLOD)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtChangeLOD)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.txtImportLOD)).BeginInit();
			this.SuspendLayout();
			this.lstStats.FullRowSelect = true;
			this.lstStats.HideSelection = false;
			this.lstStats.Location = new System.Drawing.Point(12, 89);
			this.lstStats.MultiSelect = false;
			this.lstStats.Name = "lstStats";
			this.lstStats.Size = new System.Drawing.Size(174, 145);
			this.lstStats.TabIndex = 17;
			this.lstStats.UseCompatibleStateImageBehavior = false;
			this.lstStats.View = System.Windows.Forms.View.Details;
			this.lstStats.SelectedIndexChanged += new System.EventHandler(this.lstStats_SelectedIndexChanged);
			this.cmbFromLOD.FormattingEnabled = true;
			this.cmbFromLOD.Location = new System.Drawing.Point(105, 6);
			this.cmbFromLOD.Name = "cmbFromLOD";
			this.cmbFromLOD.Size = new System.Drawing.Size(78, 21);
			this.cmbFromLOD.TabIndex = 20;
			this.cmbFromLOD.SelectedIndexChanged += new System.EventHandler(this.cmbFromLOD_SelectedIndexChanged);
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(12, 9);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(58, 13);
			this.label4.TabIndex = 21;
			this.label4.Text = "From LOD:";
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(12, 36);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(48, 13);
			this.label5.TabIndex = 23;
			this.label5.Text = "To LOD:";
			this.txtToLOD.Location = new System.Drawing.Point(105, 34);
			this.txtToLOD.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.txtToLOD.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.txtToLOD.Name = "txtToLOD";
			this.txtToLOD.Size = new System.Drawing.Size(78, 20);
			this.txtToLOD.TabIndex = 24;
			this.txtToLOD.Value = new decimal(new int[] {
            40,
            0,
            0,
            0});
			this.chkAutoUpdate.AutoSize = true;
			this.chkAutoUpdate.Location = new System.Drawing.Point(12, 64);
			this.chkAutoUpdate.Name = "chkAutoUpdate";
			this.chkAutoUpdate.Size = new System.Drawing.Size(94, 17);
			this.chkAutoUpdate.TabIndex = 29;
			this.chkAutoUpdate.Text = "Auto calculate";
			this.chkAutoUpdate.UseVisualStyleBackColor = true;
			this.cmdCalculate.Location = new System.Drawing.Point(105, 60);
			this.cmdCalculate.Name = "cmdCalculate";
			this.cmdCalculate.Size = new System.Drawing.Size(78, 23);
			this.cmdCalculate.TabIndex = 30;
			this.cmdCalculate.Text = "Calculate";
			this.cmdCalculate.UseVisualStyleBackColor = true;
			this.cmdCalculate.Click += new System.EventHandler(this.cmdCalculate_Click);
			this.txtEmptyLOD.Location = new System.Drawing.Point(130, 326);
			this.txtEmptyLOD.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.txtEmptyLOD.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.txtEmptyLOD.Name = "txtEmptyLOD";
			this.txtEmptyLOD.Size = new System.Drawing.Size(56, 20);
			this.txtEmptyLOD.TabIndex = 32;
			this.txtEmptyLOD.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.cmdEmptyLOD.Location = new System.Drawing.Point(12, 323);
			this.cmdEmptyLOD.Name = "cmdEmptyLOD";
			this.cmdEmptyLOD.Size = new System.Drawing.Size(112, 23);
			this.cmdEmptyLOD.TabIndex = 33;
			this.cmdEmptyLOD.Text = "Add empty LOD";
			this.cmdEmptyLOD.UseVisualStyleBackColor = true;
			this.cmdEmptyLOD.Click += new System.EventHandler(this.cmdEmptyLOD_Click);
			this.pgbLOD.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pgbLOD.Location = new System.Drawing.Point(12, 356);
			this.pgbLOD.Name = "pgbLOD";
			this.pgbLOD.Size = new System.Drawing.Size(373, 11);
			this.pgbLOD.TabIndex = 36;
			this.pgbLOD.Visible = false;
			this.bwLOD.WorkerReportsProgress = true;
			this.bwLOD.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwLOD_DoWork);
			this.bwLOD.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwLOD_RunWorkerCompleted);
			this.bwLOD.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bwLOD_ProgressChanged);
			this.pgdLODCreator.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pgdLODCreator.Location = new System.Drawing.Point(192, 34);
			this.pgdLODCreator.Name = "pgdLODCreator";
			this.pgdLODCreator.Size = new System.Drawing.Size(193, 316);
			this.pgdLODCreator.TabIndex = 37;
			this.pgdLODCreator.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.pgdLODCreator_PropertyValueChanged);
			this.cmbCreatorType.FormattingEnabled = true;
			this.cmbCreatorType.Location = new System.Drawing.Point(192, 6);
			this.cmbCreatorType.Name = "cmbCreatorType";
			this.cmbCreatorType.Size = new System.Drawing.Size(193, 21);
			this.cmbCreatorType.TabIndex = 38;
			this.cmbCreatorType.SelectedIndexChanged += new System.EventHandler(this.cmbCreatorType_SelectedIndexChanged);
			this.cmdChangeLOD.Location = new System.Drawing.Point(12, 267);
			this.cmdChangeLOD.Name = "cmdChangeLOD";
			this.cmdChangeLOD.Size = new System.Drawing.Size(112, 23);
			this.cmdChangeLOD.TabIndex = 40;
			this.cmdChangeLOD.Text = "Change LOD";
			this.cmdChangeLOD.UseVisualStyleBackColor = true;
			this.cmdChangeLOD.Click += new System.EventHandler(this.cmdChangeLOD_Click);
			this.txtChangeLOD.Location = new System.Drawing.Point(130, 270);
			this.txtChangeLOD.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.txtChangeLOD.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.txtChangeLOD.Name = "txtChangeLOD";
			this.txtChangeLOD.Size = new System.Drawing.Size(56, 20);
			this.txtChangeLOD.TabIndex = 39;
			this.txtChangeLOD.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.cmdRemoveLOD.Location = new System.Drawing.Point(12, 240);
			this.cmdRemoveLOD.Name = "cmdRemoveLOD";
			this.cmdRemoveLOD.Size = new System.Drawing.Size(112, 23);
			this.cmdRemoveLOD.TabIndex = 41;
			this.cmdRemoveLOD.Text = "Remove LOD";
			this.cmdRemoveLOD.UseVisualStyleBackColor = true;
			this.cmdRemoveLOD.Click += new System.EventHandler(this.cmdRemoveLOD_Click);
			this.cmdImportLOD.Location = new System.Drawing.Point(12, 294);
			this.cmdImportLOD.Name = "cmdImportLOD";
			this.cmdImportLOD.Size = new System.Drawing.Size(112, 23);
			this.cmdImportLOD.TabIndex = 43;
			this.cmdImportLOD.Text = "Import LOD...";
			this.cmdImportLOD.UseVisualStyleBackColor = true;
			this.cmdImportLOD.Click += new System.EventHandler(this.cmdImportLOD_Click);
			this.txtImportLOD.Location = new System.Drawing.Point(130, 297);
			this.txtImportLOD.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.txtImportLOD.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.txtImportLOD.Name = "txtImportLOD";
			this.txtImportLOD.Size = new System.Drawing.Size(56, 20);
			this.txtImportLOD.TabIndex = 42;
			this.txtImportLOD.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(394, 375);
			this.Controls.Add(this.cmdImportLOD);
			this.Controls.Add(this.txtImportLOD);
			this.Controls.Add(this.cmdRemoveLOD);
			this.Controls.Add(this.cmdChangeLOD);
			this.Controls.Add(this.txtChangeLOD);
			this.Controls.Add(this.cmbCreatorType);
			this.Controls.Add(this.pgdLODCreator);
			this.Controls.Add(this.pgbLOD);
			this.Controls.Add(this.cmdEmptyLOD);
			this.Controls.Add(this.txtEmptyLOD);
			this.Controls.Add(this.cmdCalculate);
			this.Controls.Add(this.chkAutoUpdate);
			this.Controls.Add(this.txtToLOD);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.cmbFromLOD);
			this.Controls.Add(this.lstStats);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(410, 409);
			this.Name = "LODCreator";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Level of Detail Creator";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LODCreator_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.txtToLOD)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtEmptyLOD)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtChangeLOD)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.txtImportLOD)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
