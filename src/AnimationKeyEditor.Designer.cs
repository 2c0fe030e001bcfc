namespace EvviRex.ModelConverterX
{
	partial class AnimationKeyEditor
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		/// <summary>
		/// Cleans up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnimationKeyEditor));
			splitContainer1 = new System.Windows.Forms.SplitContainer();
			lstKeys = new System.Windows.Forms.ListBox();
			toolStrip1 = new System.Windows.Forms.ToolStrip();
			cmdAddKey = new System.Windows.Forms.ToolStripButton();
			cmdRemoveKey = new System.Windows.Forms.ToolStripButton();
			lblOrder = new System.Windows.Forms.Label();
			cmbOrder = new System.Windows.Forms.ComboBox();
			lblNormalizeWarning = new System.Windows.Forms.Label();
			cmdNormalize = new System.Windows.Forms.Button();
			lblRotZ = new System.Windows.Forms.Label();
			lblRotY = new System.Windows.Forms.Label();
			lblRotX = new System.Windows.Forms.Label();
			txtRotZ = new System.Windows.Forms.NumericUpDown();
			txtRotY = new System.Windows.Forms.NumericUpDown();
			txtRotX = new System.Windows.Forms.NumericUpDown();
			cmbType = new System.Windows.Forms.ComboBox();
			cmdOK = new System.Windows.Forms.Button();
			cmdCancel = new System.Windows.Forms.Button();
			txtW = new System.Windows.Forms.NumericUpDown();
			txtZ = new System.Windows.Forms.NumericUpDown();
			txtY = new System.Windows.Forms.NumericUpDown();
			txtX = new System.Windows.Forms.NumericUpDown();
			txtTime = new System.Windows.Forms.NumericUpDown();
			lblW = new System.Windows.Forms.Label();
			lblZ = new System.Windows.Forms.Label();
			lblY = new System.Windows.Forms.Label();
			lblX = new System.Windows.Forms.Label();
			lblTime = new System.Windows.Forms.Label();
			lblType = new System.Windows.Forms.Label();
			label1 = new System.Windows.Forms.Label();
			txtLength = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)splitContainer1).BeginInit();
			splitContainer1.Panel1.SuspendLayout();
			splitContainer1.Panel2.SuspendLayout();
			splitContainer1.SuspendLayout();
			toolStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)txtRotZ).BeginInit();
			((System.ComponentModel.ISupportInitialize)txtRotY).BeginInit();
			((System.ComponentModel.ISupportInitialize)txtRotX).BeginInit();
			((System.ComponentModel.ISupportInitialize)txtW).BeginInit();
			((System.ComponentModel.ISupportInitialize)txtZ).BeginInit();
			((System.ComponentModel.ISupportInitialize)txtY).BeginInit();
			((System.ComponentModel.ISupportInitialize)txtX).BeginInit();
			((System.ComponentModel.ISupportInitialize)txtTime).BeginInit();
			((System.ComponentModel.ISupportInitialize)txtLength).BeginInit();
			SuspendLayout();
			// 
			// splitContainer1
			// 
			splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			splitContainer1.Location = new System.Drawing.Point(0, 0);
			splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			splitContainer1.Panel1.Controls.Add(lstKeys);
			splitContainer1.Panel1.Controls.Add(toolStrip1);
			// 
			// splitContainer1.Panel2
			// 
			splitContainer1.Panel2.Controls.Add(txtLength);
			splitContainer1.Panel2.Controls.Add(label1);
			splitContainer1.Panel2.Controls.Add(lblOrder);
			splitContainer1.Panel2.Controls.Add(cmbOrder);
			splitContainer1.Panel2.Controls.Add(lblNormalizeWarning);
			splitContainer1.Panel2.Controls.Add(cmdNormalize);
			splitContainer1.Panel2.Controls.Add(lblRotZ);
			splitContainer1.Panel2.Controls.Add(lblRotY);
			splitContainer1.Panel2.Controls.Add(lblRotX);
			splitContainer1.Panel2.Controls.Add(txtRotZ);
			splitContainer1.Panel2.Controls.Add(txtRotY);
			splitContainer1.Panel2.Controls.Add(txtRotX);
			splitContainer1.Panel2.Controls.Add(cmbType);
			splitContainer1.Panel2.Controls.Add(cmdOK);
			splitContainer1.Panel2.Controls.Add(cmdCancel);
			splitContainer1.Panel2.Controls.Add(txtW);
			splitContainer1.Panel2.Controls.Add(txtZ);
			splitContainer1.Panel2.Controls.Add(txtY);
			splitContainer1.Panel2.Controls.Add(txtX);
			splitContainer1.Panel2.Controls.Add(txtTime);
			splitContainer1.Panel2.Controls.Add(lblW);
			splitContainer1.Panel2.Controls.Add(lblZ);
			splitContainer1.Panel2.Controls.Add(lblY);
			splitContainer1.Panel2.Controls.Add(lblX);
			splitContainer1.Panel2.Controls.Add(lblTime);
			splitContainer1.Panel2.Controls.Add(lblType);
			splitContainer1.Size = new System.Drawing.Size(362, 374);
			splitContainer1.SplitterDistance = 124;
			splitContainer1.TabIndex = 1;
			// 
			// lstKeys
			// 
			lstKeys.Dock = System.Windows.Forms.DockStyle.Fill;
			lstKeys.FormattingEnabled = true;
			lstKeys.Location = new System.Drawing.Point(0, 25);
			lstKeys.Name = "lstKeys";
			lstKeys.Size = new System.Drawing.Size(124, 349);
			lstKeys.TabIndex = 1;
			lstKeys.SelectedIndexChanged += LstKeysSelectedIndexChanged;
			// 
			// toolStrip1
			// 
			toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { cmdAddKey, cmdRemoveKey });
			toolStrip1.Location = new System.Drawing.Point(0, 0);
			toolStrip1.Name = "toolStrip1";
			toolStrip1.Size = new System.Drawing.Size(124, 25);
			toolStrip1.TabIndex = 0;
			toolStrip1.Text = "toolStrip1";
			// 
			// cmdAddKey
			// 
			cmdAddKey.Image = (System.Drawing.Image)resources.GetObject("cmdAddKey.Image");
			cmdAddKey.ImageTransparentColor = System.Drawing.Color.Magenta;
			cmdAddKey.Name = "cmdAddKey";
			cmdAddKey.Size = new System.Drawing.Size(49, 22);
			cmdAddKey.Text = "Add";
			cmdAddKey.Click += CmdAddKeyClick;
			// 
			// cmdRemoveKey
			// 
			cmdRemoveKey.Image = (System.Drawing.Image)resources.GetObject("cmdRemoveKey.Image");
			cmdRemoveKey.ImageTransparentColor = System.Drawing.Color.Magenta;
			cmdRemoveKey.Name = "cmdRemoveKey";
			cmdRemoveKey.Size = new System.Drawing.Size(70, 22);
			cmdRemoveKey.Text = "Remove";
			cmdRemoveKey.Click += CmdRemoveKeyClick;
			// 
			// lblOrder
			// 
			lblOrder.Location = new System.Drawing.Point(12, 304);
			lblOrder.Name = "lblOrder";
			lblOrder.Size = new System.Drawing.Size(55, 23);
			lblOrder.TabIndex = 50;
			lblOrder.Text = "Order:";
			// 
			// cmbOrder
			// 
			cmbOrder.FormattingEnabled = true;
			cmbOrder.Location = new System.Drawing.Point(73, 301);
			cmbOrder.Name = "cmbOrder";
			cmbOrder.Size = new System.Drawing.Size(102, 21);
			cmbOrder.TabIndex = 49;
			// 
			// lblNormalizeWarning
			// 
			lblNormalizeWarning.ForeColor = System.Drawing.Color.Red;
			lblNormalizeWarning.Location = new System.Drawing.Point(89, 194);
			lblNormalizeWarning.Name = "lblNormalizeWarning";
			lblNormalizeWarning.Size = new System.Drawing.Size(143, 23);
			lblNormalizeWarning.TabIndex = 22;
			lblNormalizeWarning.Text = "Quaternion is not normalized!";
			lblNormalizeWarning.Visible = false;
			// 
			// cmdNormalize
			// 
			cmdNormalize.Location = new System.Drawing.Point(12, 189);
			cmdNormalize.Name = "cmdNormalize";
			cmdNormalize.Size = new System.Drawing.Size(75, 23);
			cmdNormalize.TabIndex = 21;
			cmdNormalize.Text = "Normalize";
			cmdNormalize.UseVisualStyleBackColor = true;
			cmdNormalize.Visible = false;
			cmdNormalize.Click += CmdNormalizeClick;
			// 
			// lblRotZ
			// 
			lblRotZ.Location = new System.Drawing.Point(12, 277);
			lblRotZ.Name = "lblRotZ";
			lblRotZ.Size = new System.Drawing.Size(48, 23);
			lblRotZ.TabIndex = 20;
			lblRotZ.Text = "Rot Z:";
			lblRotZ.Visible = false;
			// 
			// lblRotY
			// 
			lblRotY.Location = new System.Drawing.Point(12, 251);
			lblRotY.Name = "lblRotY";
			lblRotY.Size = new System.Drawing.Size(48, 23);
			lblRotY.TabIndex = 19;
			lblRotY.Text = "Rot Y:";
			lblRotY.Visible = false;
			// 
			// lblRotX
			// 
			lblRotX.Location = new System.Drawing.Point(12, 225);
			lblRotX.Name = "lblRotX";
			lblRotX.Size = new System.Drawing.Size(48, 23);
			lblRotX.TabIndex = 18;
			lblRotX.Text = "Rot X:";
			lblRotX.Visible = false;
			// 
			// txtRotZ
			// 
			txtRotZ.DecimalPlaces = 3;
			txtRotZ.Location = new System.Drawing.Point(73, 275);
			txtRotZ.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
			txtRotZ.Name = "txtRotZ";
			txtRotZ.Size = new System.Drawing.Size(120, 20);
			txtRotZ.TabIndex = 17;
			txtRotZ.Visible = false;
			txtRotZ.ValueChanged += TxtRotXyzValueChanged;
			// 
			// txtRotY
			// 
			txtRotY.DecimalPlaces = 3;
			txtRotY.Location = new System.Drawing.Point(73, 249);
			txtRotY.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
			txtRotY.Name = "txtRotY";
			txtRotY.Size = new System.Drawing.Size(120, 20);
			txtRotY.TabIndex = 16;
			txtRotY.Visible = false;
			txtRotY.ValueChanged += TxtRotXyzValueChanged;
			// 
			// txtRotX
			// 
			txtRotX.DecimalPlaces = 3;
			txtRotX.Location = new System.Drawing.Point(73, 223);
			txtRotX.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
			txtRotX.Name = "txtRotX";
			txtRotX.Size = new System.Drawing.Size(120, 20);
			txtRotX.TabIndex = 15;
			txtRotX.Visible = false;
			txtRotX.ValueChanged += TxtRotXyzValueChanged;
			// 
			// cmbType
			// 
			cmbType.FormattingEnabled = true;
			cmbType.Location = new System.Drawing.Point(74, 58);
			cmbType.Name = "cmbType";
			cmbType.Size = new System.Drawing.Size(120, 21);
			cmbType.TabIndex = 14;
			cmbType.SelectedIndexChanged += CmbTypeSelectedIndexChanged;
			// 
			// cmdOK
			// 
			cmdOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			cmdOK.Location = new System.Drawing.Point(66, 339);
			cmdOK.Name = "cmdOK";
			cmdOK.Size = new System.Drawing.Size(75, 23);
			cmdOK.TabIndex = 13;
			cmdOK.Text = "OK";
			cmdOK.UseVisualStyleBackColor = true;
			cmdOK.Click += CmdOkClick;
			// 
			// cmdCancel
			// 
			cmdCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			cmdCancel.Location = new System.Drawing.Point(147, 339);
			cmdCancel.Name = "cmdCancel";
			cmdCancel.Size = new System.Drawing.Size(75, 23);
			cmdCancel.TabIndex = 12;
			cmdCancel.Text = "Cancel";
			cmdCancel.UseVisualStyleBackColor = true;
			cmdCancel.Click += CmdCancelClick;
			// 
			// txtW
			// 
			txtW.DecimalPlaces = 5;
			txtW.Location = new System.Drawing.Point(74, 163);
			txtW.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
			txtW.Name = "txtW";
			txtW.Size = new System.Drawing.Size(120, 20);
			txtW.TabIndex = 8;
			txtW.Visible = false;
			txtW.ValueChanged += TxtXyzwValueChanged;
			// 
			// txtZ
			// 
			txtZ.DecimalPlaces = 5;
			txtZ.Location = new System.Drawing.Point(74, 137);
			txtZ.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
			txtZ.Name = "txtZ";
			txtZ.Size = new System.Drawing.Size(120, 20);
			txtZ.TabIndex = 6;
			txtZ.ValueChanged += TxtXyzwValueChanged;
			// 
			// txtY
			// 
			txtY.DecimalPlaces = 5;
			txtY.Location = new System.Drawing.Point(74, 111);
			txtY.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
			txtY.Name = "txtY";
			txtY.Size = new System.Drawing.Size(120, 20);
			txtY.TabIndex = 4;
			txtY.ValueChanged += TxtXyzwValueChanged;
			// 
			// txtX
			// 
			txtX.DecimalPlaces = 5;
			txtX.Location = new System.Drawing.Point(74, 85);
			txtX.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
			txtX.Name = "txtX";
			txtX.Size = new System.Drawing.Size(120, 20);
			txtX.TabIndex = 2;
			txtX.ValueChanged += TxtXyzwValueChanged;
			// 
			// txtTime
			// 
			txtTime.DecimalPlaces = 3;
			txtTime.Location = new System.Drawing.Point(74, 32);
			txtTime.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
			txtTime.Name = "txtTime";
			txtTime.Size = new System.Drawing.Size(120, 20);
			txtTime.TabIndex = 0;
			txtTime.ValueChanged += TxtTimeValueChanged;
			// 
			// lblW
			// 
			lblW.Location = new System.Drawing.Point(12, 165);
			lblW.Name = "lblW";
			lblW.Size = new System.Drawing.Size(48, 23);
			lblW.TabIndex = 9;
			lblW.Text = "W:";
			lblW.Visible = false;
			// 
			// lblZ
			// 
			lblZ.Location = new System.Drawing.Point(12, 139);
			lblZ.Name = "lblZ";
			lblZ.Size = new System.Drawing.Size(48, 23);
			lblZ.TabIndex = 7;
			lblZ.Text = "Z:";
			// 
			// lblY
			// 
			lblY.Location = new System.Drawing.Point(12, 113);
			lblY.Name = "lblY";
			lblY.Size = new System.Drawing.Size(48, 23);
			lblY.TabIndex = 5;
			lblY.Text = "Y:";
			// 
			// lblX
			// 
			lblX.Location = new System.Drawing.Point(12, 87);
			lblX.Name = "lblX";
			lblX.Size = new System.Drawing.Size(48, 23);
			lblX.TabIndex = 3;
			lblX.Text = "X:";
			// 
			// lblTime
			// 
			lblTime.Location = new System.Drawing.Point(12, 34);
			lblTime.Name = "lblTime";
			lblTime.Size = new System.Drawing.Size(48, 23);
			lblTime.TabIndex = 1;
			lblTime.Text = "Time:";
			// 
			// lblType
			// 
			lblType.Location = new System.Drawing.Point(12, 61);
			lblType.Name = "lblType";
			lblType.Size = new System.Drawing.Size(48, 23);
			lblType.TabIndex = 10;
			lblType.Text = "Type:";
			// 
			// label1
			// 
			label1.Location = new System.Drawing.Point(12, 9);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(48, 23);
			label1.TabIndex = 51;
			label1.Text = "Length:";
			// 
			// txtLength
			// 
			txtLength.DecimalPlaces = 3;
			txtLength.Location = new System.Drawing.Point(73, 7);
			txtLength.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
			txtLength.Name = "txtLength";
			txtLength.Size = new System.Drawing.Size(120, 20);
			txtLength.TabIndex = 52;
			txtLength.ValueChanged += txtLength_ValueChanged;
			// 
			// AnimationKeyEditor
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			ClientSize = new System.Drawing.Size(362, 374);
			Controls.Add(splitContainer1);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			Name = "AnimationKeyEditor";
			Text = "Animation key editor";
			splitContainer1.Panel1.ResumeLayout(false);
			splitContainer1.Panel1.PerformLayout();
			splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)splitContainer1).EndInit();
			splitContainer1.ResumeLayout(false);
			toolStrip1.ResumeLayout(false);
			toolStrip1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)txtRotZ).EndInit();
			((System.ComponentModel.ISupportInitialize)txtRotY).EndInit();
			((System.ComponentModel.ISupportInitialize)txtRotX).EndInit();
			((System.ComponentModel.ISupportInitialize)txtW).EndInit();
			((System.ComponentModel.ISupportInitialize)txtZ).EndInit();
			((System.ComponentModel.ISupportInitialize)txtY).EndInit();
			((System.ComponentModel.ISupportInitialize)txtX).EndInit();
			((System.ComponentModel.ISupportInitialize)txtTime).EndInit();
			((System.ComponentModel.ISupportInitialize)txtLength).EndInit();
			ResumeLayout(false);
		}
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.ListBox lstKeys;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton cmdAddKey;
		private System.Windows.Forms.ToolStripButton cmdRemoveKey;
		private System.Windows.Forms.Label lblRotZ;
		private System.Windows.Forms.Label lblRotY;
		private System.Windows.Forms.Label lblRotX;
		private System.Windows.Forms.NumericUpDown txtRotZ;
		private System.Windows.Forms.NumericUpDown txtRotY;
		private System.Windows.Forms.NumericUpDown txtRotX;
		private System.Windows.Forms.ComboBox cmbType;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.NumericUpDown txtW;
		private System.Windows.Forms.NumericUpDown txtZ;
		private System.Windows.Forms.NumericUpDown txtY;
		private System.Windows.Forms.NumericUpDown txtX;
		private System.Windows.Forms.NumericUpDown txtTime;
		private System.Windows.Forms.Label lblW;
		private System.Windows.Forms.Label lblZ;
		private System.Windows.Forms.Label lblY;
		private System.Windows.Forms.Label lblX;
		private System.Windows.Forms.Label lblTime;
		private System.Windows.Forms.Label lblType;
		private System.Windows.Forms.Label lblNormalizeWarning;
		private System.Windows.Forms.Button cmdNormalize;
		private System.Windows.Forms.ComboBox cmbOrder;
		private System.Windows.Forms.Label lblOrder;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown txtLength;
	}
}
