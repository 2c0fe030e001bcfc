namespace EvviRex.ModelConverterX
{
    partial class LocationControl
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LocationControl));
            this.cmbLocations = new System.Windows.Forms.ComboBox();
            this.txtName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtLat = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtLon = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.txtAlt = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.txtHdg = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.txtScale = new System.Windows.Forms.NumericUpDown();
            this.cmdSaveLocation = new System.Windows.Forms.Button();
            this.cmdDeleteLocation = new System.Windows.Forms.Button();
            this.cmdShowMap = new System.Windows.Forms.Button();
            this.chkAltAGL = new System.Windows.Forms.CheckBox();
            this.lblAltWarning = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.txtLat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAlt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHdg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtScale)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbLocations
            // 
            this.cmbLocations.FormattingEnabled = true;
            this.cmbLocations.Location = new System.Drawing.Point(3, 3);
            this.cmbLocations.Name = "cmbLocations";
            this.cmbLocations.Size = new System.Drawing.Size(121, 23);
            this.cmbLocations.TabIndex = 0;
            this.cmbLocations.SelectedIndexChanged += new System.EventHandler(this.cmbLocations_SelectedIndexChanged);
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(71, 30);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(111, 23);
            this.txtName.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 33);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 23);
            this.label1.TabIndex = 2;
            this.label1.Text = "Name:";
            // 
            // txtLat
            // 
            this.txtLat.DecimalPlaces = 9;
            this.txtLat.Location = new System.Drawing.Point(71, 56);
            this.txtLat.Name = "txtLat";
            this.txtLat.Size = new System.Drawing.Size(111, 23);
            this.txtLat.TabIndex = 3;
            this.txtLat.ValueChanged += new System.EventHandler(this.txtLat_ValueChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(0, 58);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 23);
            this.label2.TabIndex = 4;
            this.label2.Text = "Latitude:";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(0, 84);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(64, 23);
            this.label3.TabIndex = 6;
            this.label3.Text = "Longitude:";
            // 
            // txtLon
            // 
            this.txtLon.DecimalPlaces = 9;
            this.txtLon.Location = new System.Drawing.Point(71, 82);
            this.txtLon.Name = "txtLon";
            this.txtLon.Size = new System.Drawing.Size(111, 23);
            this.txtLon.TabIndex = 5;
            this.txtLon.ValueChanged += new System.EventHandler(this.txtLon_ValueChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(0, 110);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(64, 23);
            this.label4.TabIndex = 8;
            this.label4.Text = "Altitude (m):";
            // 
            // txtAlt
            // 
            this.txtAlt.DecimalPlaces = 3;
            this.txtAlt.Location = new System.Drawing.Point(71, 108);
            this.txtAlt.Name = "txtAlt";
            this.txtAlt.Size = new System.Drawing.Size(62, 23);
            this.txtAlt.TabIndex = 7;
            this.txtAlt.ValueChanged += new System.EventHandler(this.txtAlt_ValueChanged);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(0, 136);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(67, 23);
            this.label5.TabIndex = 10;
            this.label5.Text = "Heading:";
            // 
            // txtHdg
            // 
            this.txtHdg.DecimalPlaces = 5;
            this.txtHdg.Location = new System.Drawing.Point(71, 134);
            this.txtHdg.Name = "txtHdg";
            this.txtHdg.Size = new System.Drawing.Size(111, 23);
            this.txtHdg.TabIndex = 9;
            this.txtHdg.ValueChanged += new System.EventHandler(this.txtHdg_ValueChanged);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(0, 162);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(64, 23);
            this.label6.TabIndex = 12;
            this.label6.Text = "Scale:";
            // 
            // txtScale
            // 
            this.txtScale.DecimalPlaces = 3;
            this.txtScale.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.txtScale.Location = new System.Drawing.Point(71, 160);
            this.txtScale.Name = "txtScale";
            this.txtScale.Size = new System.Drawing.Size(111, 23);
            this.txtScale.TabIndex = 11;
            this.txtScale.Value = new decimal(new int[] {
            1,
            0,
            0,
            327680});
            this.txtScale.ValueChanged += new System.EventHandler(this.txtScale_ValueChanged);
            // 
            // cmdSaveLocation
            // 
            this.cmdSaveLocation.Image = ((System.Drawing.Image)(resources.GetObject("cmdSaveLocation.Image")));
            this.cmdSaveLocation.Location = new System.Drawing.Point(130, 1);
            this.cmdSaveLocation.Name = "cmdSaveLocation";
            this.cmdSaveLocation.Size = new System.Drawing.Size(23, 23);
            this.cmdSaveLocation.TabIndex = 14;
            this.toolTip1.SetToolTip(this.cmdSaveLocation, "Save location");
            this.cmdSaveLocation.UseVisualStyleBackColor = true;
            this.cmdSaveLocation.Click += new System.EventHandler(this.cmdSaveLocation_Click);
            // 
            // cmdDeleteLocation
            // 
            this.cmdDeleteLocation.Image = ((System.Drawing.Image)(resources.GetObject("cmdDeleteLocation.Image")));
            this.cmdDeleteLocation.Location = new System.Drawing.Point(159, 1);
            this.cmdDeleteLocation.Name = "cmdDeleteLocation";
            this.cmdDeleteLocation.Size = new System.Drawing.Size(23, 23);
            this.cmdDeleteLocation.TabIndex = 15;
            this.toolTip1.SetToolTip(this.cmdDeleteLocation, "Delete location");
            this.cmdDeleteLocation.UseVisualStyleBackColor = true;
            this.cmdDeleteLocation.Click += new System.EventHandler(this.cmdDeleteLocation_Click);
            // 
            // cmdShowMap
            // 
            this.cmdShowMap.Location = new System.Drawing.Point(3, 188);
            this.cmdShowMap.Name = "cmdShowMap";
            this.cmdShowMap.Size = new System.Drawing.Size(179, 24);
            this.cmdShowMap.TabIndex = 16;
            this.cmdShowMap.Text = "Show map";
            this.cmdShowMap.UseVisualStyleBackColor = true;
            this.cmdShowMap.Click += new System.EventHandler(this.cmdShowMap_Click);
            // 
            // chkAltAGL
            // 
            this.chkAltAGL.Checked = true;
            this.chkAltAGL.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAltAGL.Location = new System.Drawing.Point(139, 105);
            this.chkAltAGL.Name = "chkAltAGL";
            this.chkAltAGL.Size = new System.Drawing.Size(61, 24);
            this.chkAltAGL.TabIndex = 17;
            this.chkAltAGL.Text = "AGL";
            this.chkAltAGL.UseVisualStyleBackColor = true;
            this.chkAltAGL.CheckedChanged += new System.EventHandler(this.ChkAltAglCheckedChanged);
            // 
            // lblAltWarning
            // 
            this.lblAltWarning.ForeColor = System.Drawing.Color.DarkRed;
            this.lblAltWarning.Location = new System.Drawing.Point(140, 109);
            this.lblAltWarning.Name = "lblAltWarning";
            this.lblAltWarning.Size = new System.Drawing.Size(42, 24);
            this.lblAltWarning.TabIndex = 18;
            this.lblAltWarning.Text = "AGL!";
            this.lblAltWarning.Visible = false;
            // 
            // LocationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.cmdShowMap);
            this.Controls.Add(this.chkAltAGL);
            this.Controls.Add(this.cmdDeleteLocation);
            this.Controls.Add(this.cmdSaveLocation);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtScale);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtHdg);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtAlt);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtLon);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtLat);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.cmbLocations);
            this.Controls.Add(this.lblAltWarning);
            this.Name = "LocationControl";
            this.Size = new System.Drawing.Size(192, 223);
            ((System.ComponentModel.ISupportInitialize)(this.txtLat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAlt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHdg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtScale)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox cmbLocations;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown txtLat;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown txtLon;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown txtAlt;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown txtHdg;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown txtScale;
        private System.Windows.Forms.Button cmdSaveLocation;
        private System.Windows.Forms.Button cmdDeleteLocation;
        private System.Windows.Forms.Button cmdShowMap;
        private System.Windows.Forms.CheckBox chkAltAGL;
        private System.Windows.Forms.Label lblAltWarning;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
