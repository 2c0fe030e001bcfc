/*
 * Builds a flight simulator scenery BGL file of ground polygons from the object model that is
 * active in the application, and lets the user tune that model's materials first. The model
 * arrives through OnSceneryChanged, which can project and filter its polygons and then refills a
 * per-material grid. Edits in the grid are written straight into the shared model's materials and
 * announced with ObjectChanged. Convert validates the model, runs GroundPolygonConverter on a
 * clone and writes the result with BglGpWriter for FS2004/FSX or BglXWriter for the P3D options.
 * SaveSettings and LoadSettings read and write a line-based .mgp file, so their line order must
 * stay in step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EvviRex.Object.Reader;
using EvviRex.Object.Writer;
using EvviRex.Object.Building;
using EvviRex.Object.Processor;
using EvviRex.Object.DataModel;
using EvviRex.Interfaces.Interfaces;
using EvviRex.Geometry;
using EvviRex.Utils;
using EvviRex.Utils.FS;
using EvviRex.Interfaces.Events;
using EvviRex.Coordinates;

namespace EvviRex.ModelConverterX
{
    /// <summary>
    /// Works on both sides of the scenery events: it registers with EventDistributor to receive
    /// scenery changes, and it raises import, object and scenery events of its own.
    /// </summary>
    public class GroundPolyWizard : FormMemory, ITransmitImportObject, ITransmitObjectChanged, IReceiveSceneryChanged, ITransmitSceneryChanged
    {
        #region Private members

        /// <summary>
        /// Shared with the rest of the application, not copied: FillMaterialLayerList, the grid
        /// handlers and the filters change its materials and polygons in place. It is null when no
        /// scenery or active model exists, and UpdateActiveControls then disables Convert, seasons
        /// and the settings buttons.
        /// </summary>
        private ObjectModel _objectModel;

        /// <summary>
        /// Passed to both BglXWriter and GroundPolygonConverter during conversion.
        /// </summary>
        private readonly ITextureCache _textureCache;

        /// <summary>
        /// Handed to GroundPolygonConverter, which gets the texture options from this form.
        /// </summary>
        private readonly ITextureWriter _textureWriter;

        /// <summary>
        /// Supplies the file filter for the import dialog in cmdInputBrowse_Click.
        /// </summary>
        private readonly IReaderWriterInfo _objectReaderInfo;

        #endregion

        #region Event distribution

        /// <summary>
        /// The form raises these three events for other parts of the application; it does not
        /// handle them itself.
        /// </summary>
        public event ImportObject ImportObject;
        public event ObjectChanged ObjectChanged;
        public event SceneryChanged SceneryChanged;

        /// <summary>
        /// Only asks listeners to import the file; this form never reads the model file itself.
        /// </summary>
        private void RaiseImportObject(string filename)
        {
            if (ImportObject != null)
            {
                ImportObject(filename);
            }
        }

        /// <summary>
        /// Passes this form as the sender so listeners can tell where the change came from.
        /// </summary>
        private void RaiseObjectChanged(ObjectChangeLevel level, ObjectModel obj, string changeDescription)
        {
            ObjectChanged?.Invoke(level, obj, this, changeDescription);
        }

        private void RaiseSceneryChanged(SceneryChangeLevel level, Scenery scen)
        {
            SceneryChanged?.Invoke(level, scen);
        }

        #endregion

        #region ctor and dtor

        /// <summary>
        /// UpdateActiveControls runs before any model is known, so Convert, seasons and the
        /// settings buttons start out disabled.
        /// </summary>
        public GroundPolyWizard(ITextureCache textureCache, ITextureWriter textureWriter, IReaderWriterInfo objectReaderInfo)
            : base(634, 0)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            UpdateActiveControls();

            // Registration is undone in GroundPolyWizard_FormClosing; without it OnSceneryChanged
            // is not called.
            EventDistributor.Instance.RegisterComponent(this);

            _textureCache = textureCache;

            _textureWriter = textureWriter;

            _objectReaderInfo = objectReaderInfo;

            // Announces an empty object at level None; with no subscriber attached yet, the
            // null-conditional invoke does nothing.
            RaiseObjectChanged(ObjectChangeLevel.None, null, "Clear object");
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Incoming event interaction

        /// <summary>
        /// Runs each time the scenery changes. It replaces the held model, resets the path boxes,
        /// runs the enabled clean-up steps on the new model and then rebuilds the controls and the
        /// material grid.
        /// </summary>
        public void OnSceneryChanged(SceneryChangeLevel level, object scenery)
        {
            if (scenery == null)
            {
                _objectModel = null;
            }
            else
            {
                // Assumes any non-null argument is a Scenery; another type would throw
                // InvalidCastException here.
                _objectModel = ((Scenery)scenery).ActiveObjectModel;
            }

            if (_objectModel == null)
            {
                txtInput.Text = null;
                txtOutput.Text = null;
            }
            else
            {
                txtInput.Text = _objectModel.FilePath;
                // Defaults the output to the model's path with a .bgl extension, for example
                // C:\work\park.mdl becomes C:\work\park.bgl. Setting the text also fires
                // txtOutput_TextChanged, which derives the texture folder.
                txtOutput.Text = Path.ChangeExtension(_objectModel.FilePath, ".bgl");
            }

            // Projection runs before filtering. Each step changes the shared model, raises
            // ObjectChanged and refills the grid by itself, and both return at once when the model
            // is null. The tolerance box defaults to 0.99, with a range of 0 to 1 in steps of
            // 0.01.
            if (chkProjectPolygons.Checked)
            {
                ProjectPolygonsOnGround(Convert.ToDouble(txtProjectTolerance.Value));
            }

            if (chkFilterNonGround.Checked)
            {
                FilterNonGroundPolygons();
            }

            // The final grid fill also covers the case where neither clean-up step is checked.
            UpdateActiveControls();
            FillMaterialLayerList();
        }

        #endregion

        #region Update UI

        /// <summary>
        /// Puts the form into its busy state for cmdConvert_Click: it disables the inputs that
        /// shape the output and shows the wait label. UpdateActiveControls, called in the finally
        /// block there, reverses it.
        /// </summary>
        private void UpdateActiveControlsCompile()
        {
            cmdDefineSeasons.Enabled = false;

            cmdInputBrowse.Enabled = false;
            cmdConvert.Enabled = false;
            txtInput.Enabled = false;
            cmdOutputBrowse.Enabled = false;
            txtOutput.Enabled = false;
            chkDivideGrid.Enabled = false;
            txtGroupSize.Enabled = false;
            chkSlicePolygons.Enabled = false;
            chkPreventAutogenSuppresion.Enabled = false;
            optFS2004.Enabled = false;
            optFSX.Enabled = false;
            layerGridView.Enabled = false;
            chkConvertTextures.Enabled = false;
            chkOverwriteTextures.Enabled = false;
            txtTextureFolder.Enabled = false;
            cmdBrowseTextures.Enabled = false;

            lblWait.Visible = true;
        }

        /// <summary>
        /// Works out the enabled state from the current model and options. The option handlers call
        /// it first and then apply their own overrides, so any rule set here can be replaced by the
        /// handler that called it.
        /// </summary>
        private void UpdateActiveControls()
        {
            lblWait.Visible = false;

            cmdInputBrowse.Enabled = true;
            txtInput.Enabled = true;

            cmdOutputBrowse.Enabled = true;
            txtOutput.Enabled = true;

            chkDivideGrid.Enabled = true;
            txtGroupSize.Enabled = true;

            chkSlicePolygons.Enabled = true;
            chkPreventAutogenSuppresion.Enabled = true;

            optFS2004.Enabled = true;
            optFSX.Enabled = true;
            layerGridView.Enabled = true;

            chkConvertTextures.Enabled = true;

            // Without a model, Convert, seasons and the settings buttons are unusable, because
            // each of them reads _objectModel.
            if (_objectModel == null)
            {
                cmdConvert.Enabled = false;
                cmdDefineSeasons.Enabled = false;
                cmdLoadSettings.Enabled = false;
                cmdSaveSettings.Enabled = false;
            }
            else
            {
                cmdConvert.Enabled = true;
                cmdDefineSeasons.Enabled = true;
                cmdLoadSettings.Enabled = true;
                cmdSaveSettings.Enabled = true;

                // Unchecking chkAllSeas fires chkAllSeas_CheckedChanged, which clears the Seas
                // cells and through CellValueChanged turns off HasSeasonalTextures on those
                // materials. This runs only when a model is loaded.
                if (optP3Dv2.Checked)
                {
                    cmdDefineSeasons.Enabled = false;
                    chkAllSeas.Checked = false;
                    chkAllSeas.Enabled = false;
                }
                else
                {
                    cmdDefineSeasons.Enabled = true;
                    chkAllSeas.Enabled = true;
                }
            }

            // Unchecking DX10 fires chkDX10Compatible_CheckedChanged, which makes the LM column
            // available again for the P3D targets.
            if (optP3Dv2.Checked || optP3Dv4.Checked || optP3Dv44.Checked)
            {
                chkDX10Compatible.Checked = false;
                chkDX10Compatible.Enabled = false;
            }
            else
            {
                chkDX10Compatible.Enabled = true;
            }

            // The texture folder, overwrite and browse controls follow the convert-textures box in
            // both directions.
            if (chkConvertTextures.Checked)
            {
                txtTextureFolder.Enabled = true;
                chkOverwriteTextures.Enabled = true;
                cmdBrowseTextures.Enabled = true;
            }
            else
            {
                txtTextureFolder.Enabled = false;
                chkOverwriteTextures.Enabled = false;
                cmdBrowseTextures.Enabled = false;
            }
        }

        #endregion

        #region Handling materials

        /// <summary>
        /// Rebuilds the grid with one row per material, in MaterialList order. CellValueChanged
        /// depends on that order, because it uses the row index as the material index.
        /// </summary>
        private void FillMaterialLayerList()
        {
            InitLayerGridView();

            if (_objectModel != null)
            {
                foreach (Material m in _objectModel.MaterialList)
                {
                    // These changes are made to the shared materials themselves, so filling the
                    // grid also changes the model, without raising ObjectChanged.
                    m.NoZWrite = true;
                    m.NoShadow = true;

                    // Only an unset layer of 0 is replaced by the configured default; any other
                    // layer value is kept.
                    if (m.ZBias == 0)
                    {
                        m.ZBias = ModelConverterXSettings.Default.DefaultGroundPolygonLayer;
                    }

                    // Materials with no textures get unchecked LM and Seas cells locked read-only,
                    // so night and seasonal textures cannot be switched on for them.
                    if (!m.HasTextures())
                    {
                        layerGridView.Rows.Add(new object[] { m.DisplayName, m.ZBias, m.VisibilityRange, false, false });
                        layerGridView.Rows[layerGridView.Rows.Count - 1].Cells[3].ReadOnly = true;
                        layerGridView.Rows[layerGridView.Rows.Count - 1].Cells[4].ReadOnly = true;
                    }
                    else
                    {
                        // LM is shown as checked whenever the material has a non-empty emissive
                        // texture, and Seas mirrors HasSeasonalTextures.
                        layerGridView.Rows.Add(new object[] { m.DisplayName, m.ZBias, m.VisibilityRange, m.EmissiveTexture.Length > 0, m.HasSeasonalTextures });
                    }
                }
            }
        }

        /// <summary>
        /// Throws away the current grid and builds a new one each time, so read-only states set
        /// earlier by the Toggle methods are not carried over to the new rows. Other code reads
        /// cells by index: 0 name, 1 layer, 2 visibility, 3 LM, 4 Seas.
        /// </summary>
        private void InitLayerGridView()
        {
            // The designer grid is disposed on the first fill; afterwards the field points to the
            // new grid.
            layerGridView.Dispose();
            layerGridView = new DataGridView();
            layerGridView.Name = "layerGridView";

            DataGridViewTextBoxColumn material = new DataGridViewTextBoxColumn
            {
                HeaderText = "Material",
                Width = 180,
                ReadOnly = true
            };

            // Layer edits are limited to -64 through 64 in steps of 4. Visibility runs from 0 to
            // 100000 in steps of 1000.
            DataGridViewNumericUpDownColumn layer = new DataGridViewNumericUpDownColumn
            {
                HeaderText = "Layer",
                Width = 40,
                Minimum = -64,
                Maximum = 64,
                Increment = 4
            };

            DataGridViewNumericUpDownColumn visibility = new DataGridViewNumericUpDownColumn
            {
                HeaderText = "Visibility",
                Width = 60,
                Minimum = 0,
                Maximum = 100000,
                Increment = 1000
            };

            DataGridViewCheckBoxColumn emissive = new DataGridViewCheckBoxColumn
            {
                HeaderText = "LM",
                Width = 35
            };

            DataGridViewCheckBoxColumn season = new DataGridViewCheckBoxColumn
            {
                HeaderText = "Seas",
                Width = 35
            };

            layerGridView.Columns.AddRange(new DataGridViewColumn[] { material, layer, visibility, emissive, season });
            layerGridView.Parent = frmLayer;
            layerGridView.Dock = DockStyle.Fill;

            layerGridView.ShowEditingIcon = false;
            layerGridView.RowHeadersVisible = false;
            layerGridView.AllowUserToDeleteRows = false;
            layerGridView.AllowUserToAddRows = false;
            // The handler has to be attached again because the new grid is a new object.
            layerGridView.CellValueChanged += layerGridView_CellValueChanged;

            frmLayer.Controls.Clear();
            frmLayer.Controls.Add(layerGridView);
        }

        #endregion

        #region Control events

        /// <summary>
        /// Only fills in the paths and raises ImportObject. The model is set later, when a scenery
        /// change reaches OnSceneryChanged.
        /// </summary>
        private void cmdInputBrowse_Click(object sender, EventArgs e)
        {
            // A null result means the dialog was cancelled, and nothing changes.
            string filename = CommonDialogs.SelectFileToImport(_objectReaderInfo.GetFilterString());

            if (filename != null)
            {
                txtInput.Text = filename;
                txtOutput.Text = Path.ChangeExtension(filename, ".bgl");

                ModelConverterXSettings.Default.LastFile = filename;
                // Saves the file as the last one used and updates the recent-files list in the
                // application settings.
                ModelConverterXSettings.Default.RecentlyUsedFiles = LastOpenedFiles.SetRecentlyUsedFile(filename, ModelConverterXSettings.Default.RecentlyUsedFiles);

                RaiseImportObject(filename);
            }
        }

        /// <summary>
        /// Maps the P3D options to 2, 3 and 4 and everything else to 0. Only BglXWriter uses the
        /// value; the FS2004/FSX path passes 0 to BglGpWriter.
        /// </summary>
        private int GetSubWriterIndex()
        {
            if (optP3Dv2.Checked)
            {
                return 2;
            }
            else if (optP3Dv4.Checked)
            {
                return 3;
            }
            else if (optP3Dv44.Checked)
            {
                return 4;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Converts and writes the BGL. Nothing catches exceptions here, so a failure propagates
        /// after the finally block has re-enabled the controls.
        /// </summary>
        public void cmdConvert_Click(object sender, EventArgs e)
        {
            // Stops if no model is loaded, or if the user declines to continue with polygons above
            // ground.
            if (!ValidateInput()) return;

            BglGpWriter gp = new BglGpWriter();
            BglXWriter writer = new BglXWriter(_textureCache);
            int subwriter = GetSubWriterIndex();

            // The writer's settings check runs only for the P3D targets. If it fails, the method
            // returns before the form enters its busy state.
            if (!optFS2004.Checked && !optFSX.Checked && !writer.CheckSettingsCorrectForUsage(true, subwriter))
            {
                return;
            }

            UpdateActiveControlsCompile();
            // Lets the disabled controls and the wait label repaint before the long, blocking work
            // on the UI thread.
            Application.DoEvents();

            try
            {
                Scenery result = new Scenery();
                // Converting a clone keeps the slicing and grouping done by the converter out of
                // the model that the rest of the application shows.
                ObjectModel obj = _objectModel.Clone();

                GroundPolygonConverter batch = new GroundPolygonConverter(_textureCache, _textureWriter)
                {
                    Latitude = locationControl1.Latitude,
                    Longitude = locationControl1.Longitude,
                    Altitude = locationControl1.Altitude,
                    Heading = locationControl1.Heading,
                    Scale = locationControl1.Scale,
                    NoAutogenSuppression = chkPreventAutogenSuppresion.Checked,
                    ConvertTextures = chkConvertTextures.Checked,
                    TextureFolder = txtTextureFolder.Text,
                    OverwriteExistingTextures = chkOverwriteTextures.Checked,
                    SlicePolygons = chkSlicePolygons.Checked,
                    DivideInGrid = chkDivideGrid.Checked,
                    GridSize = Convert.ToDouble(txtGroupSize.Value),
                    OptimizeReferencePoint = chkOptimizeRefPoint.Checked,
                    FSVersion = GetFSVersion()
                };
                // Fills result from obj using the options copied above, including the grid size in
                // meters from txtGroupSize.
                batch.Perform(obj, result);

                if (optFS2004.Checked || optFSX.Checked)
                {
                    gp.Write(txtOutput.Text, result, 0);
                }
                else
                {
                    // To prevent autorgen days with batching
                    ObjectWriterSettingsWrapper sw = new ObjectWriterSettingsWrapper();
                    // The batching setting is saved and then restored in the finally block, so the
                    // user's setting comes back even if Write throws.
                    bool batching = sw.DrawcallBatching;
                    sw.DrawcallBatching = false;
                    try
                    {
                        writer.Write(txtOutput.Text, result, subwriter);
                    }
                    finally
                    {
                        sw.DrawcallBatching = batching;
                    }
                }

                // Announces an empty Scenery once writing has succeeded.
                RaiseSceneryChanged(SceneryChangeLevel.Undefined, new Scenery());
            }
            finally
            {
                // Always ends the busy state, whether or not conversion succeeded.
                UpdateActiveControls();
            }
        }

        /// <summary>
        /// Maps the checked option to the converter's target version.
        /// </summary>
        private FsVersion GetFSVersion()
        {
            if (optFS2004.Checked)
            {
                return FsVersion.MicrosoftFlightSimulator2004;
            }
            else if (optFSX.Checked)
            {
                return FsVersion.MicrosoftFlightSimulatorX;
            }
            else if (optP3Dv2.Checked)
            {
                return FsVersion.LockheedMartinPrepar3DV2;
            }
            else if (optP3Dv4.Checked)
            {
                return FsVersion.LockheedMartinPrepar3DV4;
            }
            else if (optP3Dv44.Checked)
            {
                return FsVersion.LockheedMartinPrepar3DV44;
            }

            // Reached only when no option is checked. The designer starts with FSX checked, and
            // all five options share groupBox1.
            return FsVersion.Undefined;
        }

        /// <summary>
        /// Returns false when the model is missing or when the user declines the warning.
        /// </summary>
        private bool ValidateInput()
        {
            if (_objectModel == null)
            {
                MessageBox.Show("Please load an object first", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            BoundingBox bb = _objectModel.GetBoundingBox(false);
            // Ground polygons must lie at Z = 0. A box with Min.Z 0 and Max.Z 0.5 fails this test
            // and asks the user; answering Yes still proceeds.
            if (bb.Min.Z != 0 || bb.Max.Z != 0)
            {
                if (MessageBox.Show("The object contains polygons that are not ground polygons or ground polygons floating above the ground. This will not work correctly. Please use the provided tool to remove or lower these polygons. Do you want to continue?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Removes polygons from the shared model in place and reports the change at Existance
        /// level, so listeners treat the object's content as changed.
        /// </summary>
        private void FilterNonGroundPolygons()
        {
            if (_objectModel != null)
            {
                ObjectFilter filter = new ObjectFilter(_objectModel);
                filter.FilterNonGroundPolygons();
                RaiseObjectChanged(ObjectChangeLevel.Existance, _objectModel, "Removed non-ground polygons");

                FillMaterialLayerList();
            }
        }

        /// <summary>
        /// Uses the current output path as the dialog's starting file name.
        /// </summary>
        private void cmdOutputBrowse_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dlg = new SaveFileDialog()
            {
                Title = "Select BGL file to save",
                Filter = "FS scenery file (*.bgl)|*.bgl",
                FilterIndex = 0,
                FileName = txtOutput.Text
            })
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    txtOutput.Text = dlg.FileName;
                }
            }
        }

        /// <summary>
        /// Writes a grid edit back to the material with the same index and raises ObjectChanged at
        /// State level.
        /// </summary>
        private void layerGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // A row index of -1 is the header row, which has no material.
            if (e.RowIndex == -1) return;

            if (e.ColumnIndex == 1)
            {
                double layer = Convert.ToDouble(layerGridView[1, e.RowIndex].Value);
                // The layer cell holds a numeric value; it becomes the material's ZBias as a
                // double.
                _objectModel.MaterialList[e.RowIndex].ZBias = layer;
                RaiseObjectChanged(ObjectChangeLevel.State, _objectModel, "Material layer changed");
            }
            else if (e.ColumnIndex == 2)
            {
                int visibility = Convert.ToInt32(layerGridView[2, e.RowIndex].Value);
                _objectModel.MaterialList[e.RowIndex].VisibilityRange = visibility;
                RaiseObjectChanged(ObjectChangeLevel.State, _objectModel, "Material visiblity range changed");
            }
            else if (e.ColumnIndex == 3)
            {
                bool value = Convert.ToBoolean(layerGridView[3, e.RowIndex].Value);

                if (value)
                {
                    // Checking LM applies the night texture template to this material. Unchecking
                    // clears EmissiveTexture to empty, which FillMaterialLayerList reads as no LM.
                    MaterialTemplateUser template = MaterialTemplateUser.Read(@"templates\night_texture.mcxmat");

                    Material m = _objectModel.MaterialList[e.RowIndex];

                    template.Apply(_objectModel, m);
                    RaiseObjectChanged(ObjectChangeLevel.State, _objectModel, "Material emissive texture added");
                }
                else
                {
                    _objectModel.MaterialList[e.RowIndex].EmissiveTexture = "";
                    RaiseObjectChanged(ObjectChangeLevel.State, _objectModel, "Material emissive texture removed");
                }
            }
            else if (e.ColumnIndex == 4)
            {
                _objectModel.MaterialList[e.RowIndex].HasSeasonalTextures = Convert.ToBoolean(layerGridView[4, e.RowIndex].Value);
                RaiseObjectChanged(ObjectChangeLevel.State, _objectModel, "Material has season textures changed");
            }
        }

        /// <summary>
        /// The radio group raises CheckedChanged on both the option being unchecked and the one
        /// being checked. UpdateActiveControls runs in both cases, and the block below acts only
        /// for the newly checked option.
        /// </summary>
        private void optFS2004_CheckedChanged(object sender, EventArgs e)
        {
            UpdateActiveControls();

            // These overrides must come after UpdateActiveControls, which would otherwise enable
            // DX10 again for a non-P3D target.
            if (optFS2004.Checked)
            {
                chkSlicePolygons.Checked = false;
                chkDX10Compatible.Checked = false;
                chkDX10Compatible.Enabled = false;
            }
        }

        /// <summary>
        /// Selecting FSX turns slicing back on and allows DX10, but leaves the DX10 box unchecked.
        /// </summary>
        private void optFSX_CheckedChanged(object sender, EventArgs e)
        {
            UpdateActiveControls();

            if (optFSX.Checked)
            {
                chkSlicePolygons.Checked = true;
                chkDX10Compatible.Enabled = true;
            }
        }

        /// <summary>
        /// Suggests a settings file next to the output file, for example park.bgl becomes park.mgp.
        /// </summary>
        private void cmdSaveSettings_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Title = "Select settings file to save";
                dlg.Filter = "Ground polygon wizard settings (*.mgp)|*.mgp";
                dlg.FilterIndex = 0;
                dlg.FileName = Path.ChangeExtension(txtOutput.Text, ".mgp");
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    SaveSettings(dlg.FileName);
                }
            }
        }

        private void cmdLoadSettings_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Title = "Select settings file to load";
                dlg.Filter = "Ground polygon wizard settings (*.mgp)|*.mgp";
                dlg.FilterIndex = 0;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    LoadSettings(dlg.FileName);
                }
            }
        }
        /// <summary>
        /// Reads the file line by line in the order SaveSettings writes it. Each block after the
        /// first material block is read only if the stream has more lines, so a file that ends
        /// early still loads and the settings it leaves out keep their current values.
        /// </summary>
        private void LoadSettings(string filename)
        {
            using (StreamReader reader = new StreamReader(filename))
            {
                txtOutput.Text = reader.ReadLine();
                // The four location lines are passed in file order: latitude, longitude, heading,
                // altitude. Numbers are parsed with the current culture, which matches how
                // SaveSettings wrote them.
                locationControl1.SetLocation(Convert.ToDouble(reader.ReadLine()), Convert.ToDouble(reader.ReadLine()), Convert.ToDouble(reader.ReadLine()), Convert.ToDouble(reader.ReadLine()));
                chkSlicePolygons.Checked = Convert.ToBoolean(reader.ReadLine());
                chkDivideGrid.Checked = Convert.ToBoolean(reader.ReadLine());
                chkPreventAutogenSuppresion.Checked = Convert.ToBoolean(reader.ReadLine());
                // Setting a radio button to true fires its CheckedChanged handler, which applies
                // that target's control rules.
                optFSX.Checked = Convert.ToBoolean(reader.ReadLine());
                optFS2004.Checked = Convert.ToBoolean(reader.ReadLine());

                // The first material block has one "name;layer;visibility" line per grid row.
                // Names and DisplayName are compared lower-cased. Names with no
                // matching material are skipped, and every material sharing a name gets the
                // values.
                int count = Convert.ToInt32(reader.ReadLine());
                for (int i = 0; i < count; i++)
                {
                    string line = reader.ReadLine();
                    string[] parts = line.Split(';');
                    string materialName = parts[0].ToLower();
                    int layer = Convert.ToInt32(parts[1]);
                    int visibility = Convert.ToInt32(parts[2]);

                    StoreInMaterials(materialName, layer, visibility);
                }
                // The second block holds five "active;start;end" season lines, one for each Season
                // value from 0 to 4, followed by a count and the "name;LM;Seas" lines.
                if (!reader.EndOfStream)
                {
                    for (int j = 0; j < 5; j++)
                    {
                        string line = reader.ReadLine();
                        string[] parts = line.Split(';');
                        // The season values go straight into the model's season settings; the grid
                        // does not show them.
                        _objectModel.SeasonSettings.SetSeason((Season)j, Convert.ToBoolean(parts[0]), Convert.ToInt32(parts[1]), Convert.ToInt32(parts[2]));
                    }
                    count = Convert.ToInt32(reader.ReadLine());
                    for (int i = 0; i < count; i++)
                    {
                        string line = reader.ReadLine();
                        string[] parts = line.Split(';');
                        string materialName = parts[0].ToLower();
                        bool night = Convert.ToBoolean(parts[1]);
                        bool season = Convert.ToBoolean(parts[2]);

                        StoreInMaterials(materialName, night, season);
                    }
                }
                // Texture options. The texture-list count written by SaveSettings is always 0, and
                // any listed lines are read and skipped.
                if (!reader.EndOfStream)
                {
                    chkDX10Compatible.Checked = Convert.ToBoolean(reader.ReadLine());
                    chkConvertTextures.Checked = Convert.ToBoolean(reader.ReadLine());
                    chkOverwriteTextures.Checked = Convert.ToBoolean(reader.ReadLine());
                    txtTextureFolder.Text = reader.ReadLine();
                    int texcount = Convert.ToInt32(reader.ReadLine());
                    if (texcount > 0)
                    {
                        for (int i = 0; i < texcount; i++)
                        {
                            reader.ReadLine();
                        }
                    }
                }
                // The P3D v2 flag and the group size share a block. The P3D v4 and v4.4 flags each
                // have a block of their own.
                if (!reader.EndOfStream)
                {
                    optP3Dv2.Checked = Convert.ToBoolean(reader.ReadLine());
                    txtGroupSize.Value = Convert.ToDecimal(reader.ReadLine());
                }
                if (!reader.EndOfStream)
                {
                    optP3Dv4.Checked = Convert.ToBoolean(reader.ReadLine());
                }
                if (!reader.EndOfStream)
                {
                    optP3Dv44.Checked = Convert.ToBoolean(reader.ReadLine());
                }
                reader.Close();
            }

            // Rebuilds the grid from the materials, so it shows the loaded values rather than the
            // rows shown before loading.
            FillMaterialLayerList();
        }

        /// <summary>
        /// Gives the layer and visibility to every material whose lower-cased DisplayName equals
        /// materialName. The caller passes materialName already lower-cased.
        /// </summary>
        private void StoreInMaterials(string materialName, int lay, int vis)
        {
            foreach (Material m in _objectModel.MaterialList)
            {
                if (m.DisplayName.ToLower() == materialName)
                {
                    m.ZBias = lay;
                    m.VisibilityRange = vis;
                }
            }
        }

        /// <summary>
        /// Matches names the same way as the other overload. LM on applies the night texture
        /// template and LM off clears the emissive texture; the Seas flag is copied in both cases.
        /// </summary>
        private void StoreInMaterials(string materialName, bool night, bool season)
        {
            // The template is read once per call, even when no material matches.
            MaterialTemplateUser template = MaterialTemplateUser.Read(@"templates\night_texture.mcxmat");

            foreach (Material m in _objectModel.MaterialList)
            {
                if (m.DisplayName.ToLower() == materialName)
                {
                    if (night)
                    {
                        template.Apply(_objectModel, m);
                    }
                    else
                    {
                        m.EmissiveTexture = "";
                    }
                    m.HasSeasonalTextures = season;
                }
            }
        }

        /// <summary>
        /// Writes the line format that LoadSettings reads. The material values come from the grid
        /// cells, not from the materials, and booleans are written as True/False, which
        /// Convert.ToBoolean reads back.
        /// </summary>
        private void SaveSettings(string filename)
        {
            using (StreamWriter writer = new StreamWriter(filename))
            {
                writer.WriteLine(txtOutput.Text);
                writer.WriteLine(locationControl1.Latitude);
                writer.WriteLine(locationControl1.Longitude);
                writer.WriteLine(locationControl1.Heading);
                writer.WriteLine(locationControl1.Altitude);
                writer.WriteLine(chkSlicePolygons.Checked);
                writer.WriteLine(chkDivideGrid.Checked);
                writer.WriteLine(chkPreventAutogenSuppresion.Checked);
                writer.WriteLine(optFSX.Checked);
                writer.WriteLine(optFS2004.Checked);
                // The row count is written before each of the two material blocks, so each block
                // can be read on its own count.
                writer.WriteLine(layerGridView.Rows.Count);
                for (int i = 0; i < layerGridView.Rows.Count; i++)
                {
                    writer.WriteLine("{0};{1};{2}", layerGridView.Rows[i].Cells[0].Value, layerGridView.Rows[i].Cells[1].Value, layerGridView.Rows[i].Cells[2].Value);
                }

                for (int i = 0; i < 5; i++)
                {
                    // Writes one line for each of the five Season values, 0 to 4, in the order
                    // LoadSettings casts them back.
                    writer.WriteLine("{0};{1};{2}", _objectModel.SeasonSettings.IsActive((Season)i), _objectModel.SeasonSettings.StartDay((Season)i), _objectModel.SeasonSettings.EndDay((Season)i));
                }

                writer.WriteLine(layerGridView.Rows.Count);
                for (int i = 0; i < layerGridView.Rows.Count; i++)
                {
                    writer.WriteLine("{0};{1};{2}", layerGridView.Rows[i].Cells[0].Value, layerGridView.Rows[i].Cells[3].Value, layerGridView.Rows[i].Cells[4].Value);
                }
                writer.WriteLine(chkDX10Compatible.Checked);
                writer.WriteLine(chkConvertTextures.Checked);
                writer.WriteLine(chkOverwriteTextures.Checked);
                writer.WriteLine(txtTextureFolder.Text);
                // An empty texture list; LoadSettings skips this many lines.
                writer.WriteLine(0);
                writer.WriteLine(optP3Dv2.Checked);
                writer.WriteLine(txtGroupSize.Value);
                writer.WriteLine(optP3Dv4.Checked);
                writer.WriteLine(optP3Dv44.Checked);
                writer.Close();
            }
        }
        /// <summary>
        /// Changes the shared model in place, using the tolerance from txtProjectTolerance, then
        /// reports and refills the grid.
        /// </summary>
        private void ProjectPolygonsOnGround(double tolerance)
        {
            if (_objectModel != null)
            {
                ObjectFilter filter = new ObjectFilter(_objectModel);
                filter.ProjectPolygonsOnGround(tolerance);
                RaiseObjectChanged(ObjectChangeLevel.Existance, _objectModel, "Project polygons on ground");

                FillMaterialLayerList();
            }
        }

        /// <summary>
        /// The editor gets the shared model, so any season changes made in it apply to that model
        /// directly.
        /// </summary>
        private void cmdDefineSeasons_Click(object sender, EventArgs e)
        {
            using (SeasonsEditorForm frm = new SeasonsEditorForm(_objectModel))
            {
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Matches the registration in the constructor, so a closed form no longer receives scenery
        /// changes.
        /// </summary>
        private void GroundPolyWizard_FormClosing(object sender, FormClosingEventArgs e)
        {
            EventDistributor.Instance.UnRegisterComponent(this);
        }

        /// <summary>
        /// Grouping forces the optimized reference point on and locks it. The designer starts in
        /// the same state, with both boxes checked and the reference point disabled.
        /// </summary>
        private void chkDivideGrid_CheckedChanged(object sender, EventArgs e)
        {
            if (chkDivideGrid.Checked)
            {
                chkOptimizeRefPoint.Checked = true;
                chkOptimizeRefPoint.Enabled = false;
            }
            else
            {
                chkOptimizeRefPoint.Enabled = true;
            }
        }

        #endregion

        private void chkConvertTextures_CheckedChanged(object sender, EventArgs e)
        {
            UpdateActiveControls();
        }

        /// <summary>
        /// Derives the texture folder from the output path. Every change to the output text
        /// overwrites a folder the user chose earlier.
        /// </summary>
        private void txtOutput_TextChanged(object sender, EventArgs e)
        {
            if (txtOutput.Text != string.Empty)
            {
                string dir = Path.GetDirectoryName(txtOutput.Text);
                // Path.GetDirectoryName returns null for a root path, and the folder is then left
                // unchanged.
                if (dir == null)
                {
                    return;
                }
                // The test ignores case. C:\Addon\Scenery\park.bgl gives C:\Addon\texture, and
                // D:\out\park.bgl gives D:\out.
                if (dir.ToLower().EndsWith("scenery"))
                {
                    string parent = Path.GetDirectoryName(dir);
                    txtTextureFolder.Text = parent + "\\texture";
                }
                else
                {
                    txtTextureFolder.Text = dir;
                }
            }
        }

        /// <summary>
        /// Opens the dialog at the current texture folder.
        /// </summary>
        private void cmdBrowseTextures_Click(object sender, EventArgs e)
        {
            using FolderBrowserDialog fbd = new FolderBrowserDialog();

            fbd.SelectedPath = txtTextureFolder.Text;

            if (fbd.ShowDialog() == DialogResult.OK)
            {
                txtTextureFolder.Text = fbd.SelectedPath;
            }
        }
        /// <summary>
        /// Sets LM on every row that is not read-only. Each assignment fires CellValueChanged,
        /// which applies or clears that material's night texture.
        /// </summary>
        private void chkAllLM_CheckedChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < layerGridView.RowCount; i++)
            {
                if (!layerGridView.Rows[i].Cells[3].ReadOnly)
                {
                    layerGridView.Rows[i].Cells[3].Value = chkAllLM.Checked;
                }
            }
        }

        private void chkAllSeas_CheckedChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < layerGridView.RowCount; i++)
            {
                if (!layerGridView.Rows[i].Cells[4].ReadOnly)
                {
                    layerGridView.Rows[i].Cells[4].Value = chkAllSeas.Checked;
                }
            }
        }

        /// <summary>
        /// Controls whether night textures can be used. When they are unavailable, it clears every
        /// LM cell, which through CellValueChanged removes emissive textures from the materials,
        /// and then locks the cells.
        /// </summary>
        private void ToggleNightTexture(bool available)
        {
            if (available)
            {
                chkAllLM.Enabled = true;
                for (int i = 0; i < layerGridView.RowCount; i++)
                {
                    string name = Convert.ToString(layerGridView.Rows[i].Cells[0].Value);
                    // The prefix test is case-sensitive. Rows whose names start with "color" stay
                    // as they are.
                    if (!name.StartsWith("color"))
                    {
                        layerGridView.Rows[i].Cells[3].ReadOnly = false;
                    }
                }
            }
            else
            {
                // Unchecking chkAllLM here fires its handler, which also sets LM to false on the
                // rows that are still editable.
                chkAllLM.Checked = false;
                chkAllLM.Enabled = false;
                for (int i = 0; i < layerGridView.RowCount; i++)
                {
                    layerGridView.Rows[i].Cells[3].Value = false;
                    layerGridView.Rows[i].Cells[3].ReadOnly = true;
                }
            }
        }

        private void ToggleSeasonTexture(bool available)
        {
            if (available)
            {
                chkAllSeas.Enabled = true;
                for (int i = 0; i < layerGridView.RowCount; i++)
                {
                    string name = Convert.ToString(layerGridView.Rows[i].Cells[0].Value);
                    if (!name.StartsWith("color"))
                    {
                        layerGridView.Rows[i].Cells[4].ReadOnly = false;
                    }
                }
            }
            else
            {
                chkAllSeas.Checked = false;
                chkAllSeas.Enabled = false;
                for (int i = 0; i < layerGridView.RowCount; i++)
                {
                    layerGridView.Rows[i].Cells[4].Value = false;
                    layerGridView.Rows[i].Cells[4].ReadOnly = true;
                }
            }
        }

        /// <summary>
        /// Locks or unlocks the visibility cells; the values are not changed.
        /// </summary>
        private void ToggleVisibility(bool available)
        {
            if (available)
            {
                for (int i = 0; i < layerGridView.RowCount; i++)
                {
                    layerGridView.Rows[i].Cells[2].ReadOnly = false;
                }

            }
            else
            {
                for (int i = 0; i < layerGridView.RowCount; i++)
                {
                    layerGridView.Rows[i].Cells[2].ReadOnly = true;
                }
            }
        }
        /// <summary>
        /// Night textures are unavailable while DX10 compatibility is checked.
        /// </summary>
        private void chkDX10Compatible_CheckedChanged(object sender, EventArgs e)
        {
            ToggleNightTexture(!chkDX10Compatible.Checked);
        }

        /// <summary>
        /// P3D v2 forces slicing on, locks visibility and disables seasonal textures. When the
        /// option is unchecked, both become available again.
        /// </summary>
        private void optP3Dv2_CheckedChanged(object sender, EventArgs e)
        {
            UpdateActiveControls();
            if (optP3Dv2.Checked)
            {
                chkSlicePolygons.Checked = true;
            }

            // With the option checked, this clears every Seas cell and through CellValueChanged
            // turns off HasSeasonalTextures on each material.
            ToggleSeasonTexture(!optP3Dv2.Checked);
            ToggleVisibility(!optP3Dv2.Checked);
        }

        /// <summary>
        /// P3D v4 forces slicing on and locks visibility; seasonal textures are left alone.
        /// </summary>
        private void optP3Dv4_CheckedChanged(object sender, EventArgs e)
        {
            UpdateActiveControls();
            if (optP3Dv4.Checked)
            {
                chkSlicePolygons.Checked = true;
            }

            ToggleVisibility(!optP3Dv4.Checked);
        }

        /// <summary>
        /// Same rules as P3D v4, applied to the v4.4 option.
        /// </summary>
        private void OptP3Dv44CheckedChanged(object sender, EventArgs e)
        {
            UpdateActiveControls();
            if (optP3Dv44.Checked)
            {
                chkSlicePolygons.Checked = true;
            }


            ToggleVisibility(!optP3Dv44.Checked);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Holds toolTip1 and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private CheckBox chkAllLM;
        private CheckBox chkAllSeas;
        private CheckBox chkConvertTextures;
        private CheckBox chkDivideGrid;
        private CheckBox chkDX10Compatible;
        private CheckBox chkFilterNonGround;
        private CheckBox chkOptimizeRefPoint;
        private CheckBox chkOverwriteTextures;
        private CheckBox chkPreventAutogenSuppresion;
        private CheckBox chkProjectPolygons;
        private CheckBox chkSlicePolygons;
        private Button cmdBrowseTextures;
        private Button cmdConvert;
        private Button cmdDefineSeasons;
        private Button cmdInputBrowse;
        private Button cmdLoadSettings;
        private Button cmdOutputBrowse;
        private Button cmdSaveSettings;
        private GroupBox frmLayer;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        private GroupBox groupBox4;
        private GroupBox groupBox5;
        private Label label1;
        private DataGridView layerGridView;
        private Label lblWait;
        private LocationControl locationControl1;
        private RadioButton optFS2004;
        private RadioButton optFSX;
        private RadioButton optP3Dv2;
        private RadioButton optP3Dv4;
        private RadioButton optP3Dv44;
        private ToolTip toolTip1;
        private NumericUpDown txtGroupSize;
        private TextBox txtInput;
        private TextBox txtOutput;
        private NumericUpDown txtProjectTolerance;
        private TextBox txtTextureFolder;

        /// <summary>
        /// Creates and lays out the controls and sets their defaults: FSX, slicing and grouping at
        /// 500 m (10 to 5000) checked, projection with tolerance 0.99 and filtering checked, and
        /// the reference-point box locked on. The grid created here is replaced on the first
        /// FillMaterialLayerList.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroundPolyWizard));
            this.cmdConvert = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.locationControl1 = new LocationControl();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.txtProjectTolerance = new System.Windows.Forms.NumericUpDown();
            this.chkFilterNonGround = new System.Windows.Forms.CheckBox();
            this.chkProjectPolygons = new System.Windows.Forms.CheckBox();
            this.cmdInputBrowse = new System.Windows.Forms.Button();
            this.txtInput = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cmdOutputBrowse = new System.Windows.Forms.Button();
            this.txtOutput = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.optP3Dv44 = new System.Windows.Forms.RadioButton();
            this.optP3Dv4 = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.txtGroupSize = new System.Windows.Forms.NumericUpDown();
            this.optP3Dv2 = new System.Windows.Forms.RadioButton();
            this.chkDX10Compatible = new System.Windows.Forms.CheckBox();
            this.chkOptimizeRefPoint = new System.Windows.Forms.CheckBox();
            this.chkPreventAutogenSuppresion = new System.Windows.Forms.CheckBox();
            this.optFS2004 = new System.Windows.Forms.RadioButton();
            this.optFSX = new System.Windows.Forms.RadioButton();
            this.chkDivideGrid = new System.Windows.Forms.CheckBox();
            this.chkSlicePolygons = new System.Windows.Forms.CheckBox();
            this.frmLayer = new System.Windows.Forms.GroupBox();
            this.layerGridView = new System.Windows.Forms.DataGridView();
            this.cmdDefineSeasons = new System.Windows.Forms.Button();
            this.lblWait = new System.Windows.Forms.Label();
            this.cmdLoadSettings = new System.Windows.Forms.Button();
            this.cmdSaveSettings = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.cmdBrowseTextures = new System.Windows.Forms.Button();
            this.txtTextureFolder = new System.Windows.Forms.TextBox();
            this.chkOverwriteTextures = new System.Windows.Forms.CheckBox();
            this.chkConvertTextures = new System.Windows.Forms.CheckBox();
            this.chkAllLM = new System.Windows.Forms.CheckBox();
            this.chkAllSeas = new System.Windows.Forms.CheckBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtProjectTolerance)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtGroupSize)).BeginInit();
            this.frmLayer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layerGridView)).BeginInit();
            this.groupBox5.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdConvert
            // 
            this.cmdConvert.Location = new System.Drawing.Point(386, 529);
            this.cmdConvert.Name = "cmdConvert";
            this.cmdConvert.Size = new System.Drawing.Size(199, 23);
            this.cmdConvert.TabIndex = 20;
            this.cmdConvert.Text = "Convert";
            this.cmdConvert.UseVisualStyleBackColor = true;
            this.cmdConvert.Click += new System.EventHandler(this.cmdConvert_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.locationControl1);
            this.groupBox4.Location = new System.Drawing.Point(387, 13);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(219, 237);
            this.groupBox4.TabIndex = 19;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Position";
            // 
            // locationControl1
            // 
            this.locationControl1.Location = new System.Drawing.Point(12, 17);
            this.locationControl1.Name = "locationControl1";
            this.locationControl1.RequireAbsoluteAltitude = true;
            this.locationControl1.Size = new System.Drawing.Size(186, 219);
            this.locationControl1.TabIndex = 0;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.txtProjectTolerance);
            this.groupBox3.Controls.Add(this.chkFilterNonGround);
            this.groupBox3.Controls.Add(this.chkProjectPolygons);
            this.groupBox3.Controls.Add(this.cmdInputBrowse);
            this.groupBox3.Controls.Add(this.txtInput);
            this.groupBox3.Location = new System.Drawing.Point(12, 12);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(369, 96);
            this.groupBox3.TabIndex = 18;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Select file to convert";
            // 
            // txtProjectTolerance
            // 
            this.txtProjectTolerance.DecimalPlaces = 3;
            this.txtProjectTolerance.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this.txtProjectTolerance.Location = new System.Drawing.Point(299, 42);
            this.txtProjectTolerance.Maximum = new decimal(new int[] { 1, 0, 0, 0 });
            this.txtProjectTolerance.Name = "txtProjectTolerance";
            this.txtProjectTolerance.Size = new System.Drawing.Size(64, 23);
            this.txtProjectTolerance.TabIndex = 10;
            this.txtProjectTolerance.Value = new decimal(new int[] { 99, 0, 0, 131072 });
            // 
            // chkFilterNonGround
            // 
            this.chkFilterNonGround.AutoSize = true;
            this.chkFilterNonGround.Checked = true;
            this.chkFilterNonGround.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkFilterNonGround.Location = new System.Drawing.Point(9, 66);
            this.chkFilterNonGround.Name = "chkFilterNonGround";
            this.chkFilterNonGround.Size = new System.Drawing.Size(193, 19);
            this.chkFilterNonGround.TabIndex = 9;
            this.chkFilterNonGround.Text = "Filter out non-ground polygons";
            this.chkFilterNonGround.UseVisualStyleBackColor = true;
            // 
            // chkProjectPolygons
            // 
            this.chkProjectPolygons.AutoSize = true;
            this.chkProjectPolygons.Checked = true;
            this.chkProjectPolygons.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkProjectPolygons.Location = new System.Drawing.Point(9, 43);
            this.chkProjectPolygons.Name = "chkProjectPolygons";
            this.chkProjectPolygons.Size = new System.Drawing.Size(322, 19);
            this.chkProjectPolygons.TabIndex = 8;
            this.chkProjectPolygons.Text = "Project flat polygons on ground using normal tolerance:";
            this.chkProjectPolygons.UseVisualStyleBackColor = true;
            // 
            // cmdInputBrowse
            // 
            this.cmdInputBrowse.Location = new System.Drawing.Point(337, 18);
            this.cmdInputBrowse.Name = "cmdInputBrowse";
            this.cmdInputBrowse.Size = new System.Drawing.Size(26, 21);
            this.cmdInputBrowse.TabIndex = 7;
            this.cmdInputBrowse.Text = "...";
            this.cmdInputBrowse.UseVisualStyleBackColor = true;
            this.cmdInputBrowse.Click += new System.EventHandler(this.cmdInputBrowse_Click);
            // 
            // txtInput
            // 
            this.txtInput.Location = new System.Drawing.Point(9, 19);
            this.txtInput.Name = "txtInput";
            this.txtInput.Size = new System.Drawing.Size(322, 23);
            this.txtInput.TabIndex = 6;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cmdOutputBrowse);
            this.groupBox2.Controls.Add(this.txtOutput);
            this.groupBox2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.groupBox2.Location = new System.Drawing.Point(12, 114);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(369, 50);
            this.groupBox2.TabIndex = 17;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Select output BGL file";
            // 
            // cmdOutputBrowse
            // 
            this.cmdOutputBrowse.Location = new System.Drawing.Point(337, 18);
            this.cmdOutputBrowse.Name = "cmdOutputBrowse";
            this.cmdOutputBrowse.Size = new System.Drawing.Size(26, 21);
            this.cmdOutputBrowse.TabIndex = 13;
            this.cmdOutputBrowse.Text = "...";
            this.cmdOutputBrowse.UseVisualStyleBackColor = true;
            this.cmdOutputBrowse.Click += new System.EventHandler(this.cmdOutputBrowse_Click);
            // 
            // txtOutput
            // 
            this.txtOutput.Location = new System.Drawing.Point(9, 19);
            this.txtOutput.Name = "txtOutput";
            this.txtOutput.Size = new System.Drawing.Size(322, 23);
            this.txtOutput.TabIndex = 12;
            this.txtOutput.TextChanged += new System.EventHandler(this.txtOutput_TextChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.optP3Dv44);
            this.groupBox1.Controls.Add(this.optP3Dv4);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtGroupSize);
            this.groupBox1.Controls.Add(this.optP3Dv2);
            this.groupBox1.Controls.Add(this.chkDX10Compatible);
            this.groupBox1.Controls.Add(this.chkOptimizeRefPoint);
            this.groupBox1.Controls.Add(this.chkPreventAutogenSuppresion);
            this.groupBox1.Controls.Add(this.optFS2004);
            this.groupBox1.Controls.Add(this.optFSX);
            this.groupBox1.Controls.Add(this.chkDivideGrid);
            this.groupBox1.Controls.Add(this.chkSlicePolygons);
            this.groupBox1.Location = new System.Drawing.Point(389, 255);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(217, 185);
            this.groupBox1.TabIndex = 16;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Options";
            // 
            // optP3Dv44
            // 
            this.optP3Dv44.AutoSize = true;
            this.optP3Dv44.Location = new System.Drawing.Point(128, 157);
            this.optP3Dv44.Name = "optP3Dv44";
            this.optP3Dv44.Size = new System.Drawing.Size(70, 19);
            this.optP3Dv44.TabIndex = 12;
            this.optP3Dv44.Text = "P3D v4.4";
            this.optP3Dv44.UseVisualStyleBackColor = true;
            this.optP3Dv44.CheckedChanged += new System.EventHandler(this.OptP3Dv44CheckedChanged);
            // 
            // optP3Dv4
            // 
            this.optP3Dv4.AutoSize = true;
            this.optP3Dv4.Location = new System.Drawing.Point(66, 157);
            this.optP3Dv4.Name = "optP3Dv4";
            this.optP3Dv4.Size = new System.Drawing.Size(61, 19);
            this.optP3Dv4.TabIndex = 11;
            this.optP3Dv4.Text = "P3D v4";
            this.optP3Dv4.UseVisualStyleBackColor = true;
            this.optP3Dv4.CheckedChanged += new System.EventHandler(this.optP3Dv4_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(162, 43);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(18, 15);
            this.label1.TabIndex = 10;
            this.label1.Text = "m";
            // 
            // txtGroupSize
            // 
            this.txtGroupSize.Location = new System.Drawing.Point(108, 41);
            this.txtGroupSize.Maximum = new decimal(new int[] { 5000, 0, 0, 0 });
            this.txtGroupSize.Minimum = new decimal(new int[] { 10, 0, 0, 0 });
            this.txtGroupSize.Name = "txtGroupSize";
            this.txtGroupSize.Size = new System.Drawing.Size(48, 23);
            this.txtGroupSize.TabIndex = 9;
            this.txtGroupSize.Value = new decimal(new int[] { 500, 0, 0, 0 });
            // 
            // optP3Dv2
            // 
            this.optP3Dv2.AutoSize = true;
            this.optP3Dv2.Location = new System.Drawing.Point(3, 157);
            this.optP3Dv2.Name = "optP3Dv2";
            this.optP3Dv2.Size = new System.Drawing.Size(61, 19);
            this.optP3Dv2.TabIndex = 8;
            this.optP3Dv2.Text = "P3D v2";
            this.optP3Dv2.UseVisualStyleBackColor = true;
            this.optP3Dv2.CheckedChanged += new System.EventHandler(this.optP3Dv2_CheckedChanged);
            // 
            // chkDX10Compatible
            // 
            this.chkDX10Compatible.AutoSize = true;
            this.chkDX10Compatible.Location = new System.Drawing.Point(6, 111);
            this.chkDX10Compatible.Name = "chkDX10Compatible";
            this.chkDX10Compatible.Size = new System.Drawing.Size(116, 19);
            this.chkDX10Compatible.TabIndex = 7;
            this.chkDX10Compatible.Text = "DX10 compatible";
            this.chkDX10Compatible.UseVisualStyleBackColor = true;
            this.chkDX10Compatible.CheckedChanged += new System.EventHandler(this.chkDX10Compatible_CheckedChanged);
            // 
            // chkOptimizeRefPoint
            // 
            this.chkOptimizeRefPoint.AutoSize = true;
            this.chkOptimizeRefPoint.Checked = true;
            this.chkOptimizeRefPoint.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkOptimizeRefPoint.Enabled = false;
            this.chkOptimizeRefPoint.Location = new System.Drawing.Point(6, 65);
            this.chkOptimizeRefPoint.Name = "chkOptimizeRefPoint";
            this.chkOptimizeRefPoint.Size = new System.Drawing.Size(203, 19);
            this.chkOptimizeRefPoint.TabIndex = 6;
            this.chkOptimizeRefPoint.Text = "Optimize reference point location";
            this.chkOptimizeRefPoint.UseVisualStyleBackColor = true;
            // 
            // chkPreventAutogenSuppresion
            // 
            this.chkPreventAutogenSuppresion.AutoSize = true;
            this.chkPreventAutogenSuppresion.Location = new System.Drawing.Point(6, 88);
            this.chkPreventAutogenSuppresion.Name = "chkPreventAutogenSuppresion";
            this.chkPreventAutogenSuppresion.Size = new System.Drawing.Size(165, 19);
            this.chkPreventAutogenSuppresion.TabIndex = 5;
            this.chkPreventAutogenSuppresion.Text = "Prevent autogen exclusion";
            this.chkPreventAutogenSuppresion.UseVisualStyleBackColor = true;
            // 
            // optFS2004
            // 
            this.optFS2004.AutoSize = true;
            this.optFS2004.Location = new System.Drawing.Point(65, 134);
            this.optFS2004.Name = "optFS2004";
            this.optFS2004.Size = new System.Drawing.Size(61, 19);
            this.optFS2004.TabIndex = 4;
            this.optFS2004.Text = "FS2004";
            this.optFS2004.UseVisualStyleBackColor = true;
            this.optFS2004.CheckedChanged += new System.EventHandler(this.optFS2004_CheckedChanged);
            // 
            // optFSX
            // 
            this.optFSX.AutoSize = true;
            this.optFSX.Checked = true;
            this.optFSX.Location = new System.Drawing.Point(3, 134);
            this.optFSX.Name = "optFSX";
            this.optFSX.Size = new System.Drawing.Size(44, 19);
            this.optFSX.TabIndex = 3;
            this.optFSX.TabStop = true;
            this.optFSX.Text = "FSX";
            this.optFSX.UseVisualStyleBackColor = true;
            this.optFSX.CheckedChanged += new System.EventHandler(this.optFSX_CheckedChanged);
            // 
            // chkDivideGrid
            // 
            this.chkDivideGrid.AutoSize = true;
            this.chkDivideGrid.Checked = true;
            this.chkDivideGrid.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkDivideGrid.Location = new System.Drawing.Point(6, 42);
            this.chkDivideGrid.Name = "chkDivideGrid";
            this.chkDivideGrid.Size = new System.Drawing.Size(111, 19);
            this.chkDivideGrid.TabIndex = 2;
            this.chkDivideGrid.Text = "Group polygons";
            this.chkDivideGrid.UseVisualStyleBackColor = true;
            this.chkDivideGrid.CheckedChanged += new System.EventHandler(this.chkDivideGrid_CheckedChanged);
            // 
            // chkSlicePolygons
            // 
            this.chkSlicePolygons.AutoSize = true;
            this.chkSlicePolygons.Checked = true;
            this.chkSlicePolygons.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSlicePolygons.Location = new System.Drawing.Point(6, 19);
            this.chkSlicePolygons.Name = "chkSlicePolygons";
            this.chkSlicePolygons.Size = new System.Drawing.Size(165, 19);
            this.chkSlicePolygons.TabIndex = 1;
            this.chkSlicePolygons.Text = "Slice polygons (100 meter)";
            this.chkSlicePolygons.UseVisualStyleBackColor = true;
            // 
            // frmLayer
            // 
            this.frmLayer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.frmLayer.Controls.Add(this.layerGridView);
            this.frmLayer.Location = new System.Drawing.Point(12, 170);
            this.frmLayer.Name = "frmLayer";
            this.frmLayer.Size = new System.Drawing.Size(369, 329);
            this.frmLayer.TabIndex = 21;
            this.frmLayer.TabStop = false;
            this.frmLayer.Text = "Layering and visibility";
            // 
            // layerGridView
            // 
            this.layerGridView.AllowUserToAddRows = false;
            this.layerGridView.AllowUserToDeleteRows = false;
            this.layerGridView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.layerGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.layerGridView.Location = new System.Drawing.Point(3, 16);
            this.layerGridView.Name = "layerGridView";
            this.layerGridView.RowHeadersVisible = false;
            this.layerGridView.ShowEditingIcon = false;
            this.layerGridView.Size = new System.Drawing.Size(363, 307);
            this.layerGridView.TabIndex = 0;
            this.layerGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.layerGridView_CellValueChanged);
            // 
            // cmdDefineSeasons
            // 
            this.cmdDefineSeasons.Location = new System.Drawing.Point(386, 500);
            this.cmdDefineSeasons.Name = "cmdDefineSeasons";
            this.cmdDefineSeasons.Size = new System.Drawing.Size(199, 23);
            this.cmdDefineSeasons.TabIndex = 23;
            this.cmdDefineSeasons.Text = "Define seasons...";
            this.cmdDefineSeasons.UseVisualStyleBackColor = true;
            this.cmdDefineSeasons.Click += new System.EventHandler(this.cmdDefineSeasons_Click);
            // 
            // lblWait
            // 
            this.lblWait.AutoSize = true;
            this.lblWait.Location = new System.Drawing.Point(387, 584);
            this.lblWait.Name = "lblWait";
            this.lblWait.Size = new System.Drawing.Size(137, 15);
            this.lblWait.TabIndex = 24;
            this.lblWait.Text = "Please wait, processing...";
            this.lblWait.Visible = false;
            // 
            // cmdLoadSettings
            // 
            this.cmdLoadSettings.Image = ((System.Drawing.Image)(resources.GetObject("cmdLoadSettings.Image")));
            this.cmdLoadSettings.Location = new System.Drawing.Point(553, 558);
            this.cmdLoadSettings.Name = "cmdLoadSettings";
            this.cmdLoadSettings.Size = new System.Drawing.Size(32, 30);
            this.cmdLoadSettings.TabIndex = 26;
            this.toolTip1.SetToolTip(this.cmdLoadSettings, "Load settings from mpg file");
            this.cmdLoadSettings.UseVisualStyleBackColor = true;
            this.cmdLoadSettings.Click += new System.EventHandler(this.cmdLoadSettings_Click);
            // 
            // cmdSaveSettings
            // 
            this.cmdSaveSettings.Image = ((System.Drawing.Image)(resources.GetObject("cmdSaveSettings.Image")));
            this.cmdSaveSettings.Location = new System.Drawing.Point(520, 558);
            this.cmdSaveSettings.Name = "cmdSaveSettings";
            this.cmdSaveSettings.Size = new System.Drawing.Size(32, 30);
            this.cmdSaveSettings.TabIndex = 25;
            this.toolTip1.SetToolTip(this.cmdSaveSettings, "Save settings to mpg file");
            this.cmdSaveSettings.UseVisualStyleBackColor = true;
            this.cmdSaveSettings.Click += new System.EventHandler(this.cmdSaveSettings_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.groupBox5.Controls.Add(this.cmdBrowseTextures);
            this.groupBox5.Controls.Add(this.txtTextureFolder);
            this.groupBox5.Controls.Add(this.chkOverwriteTextures);
            this.groupBox5.Controls.Add(this.chkConvertTextures);
            this.groupBox5.Location = new System.Drawing.Point(12, 505);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(366, 101);
            this.groupBox5.TabIndex = 27;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Textures";
            // 
            // cmdBrowseTextures
            // 
            this.cmdBrowseTextures.Location = new System.Drawing.Point(334, 41);
            this.cmdBrowseTextures.Name = "cmdBrowseTextures";
            this.cmdBrowseTextures.Size = new System.Drawing.Size(26, 21);
            this.cmdBrowseTextures.TabIndex = 15;
            this.cmdBrowseTextures.Text = "...";
            this.cmdBrowseTextures.UseVisualStyleBackColor = true;
            this.cmdBrowseTextures.Click += new System.EventHandler(this.cmdBrowseTextures_Click);
            // 
            // txtTextureFolder
            // 
            this.txtTextureFolder.Location = new System.Drawing.Point(6, 42);
            this.txtTextureFolder.Name = "txtTextureFolder";
            this.txtTextureFolder.Size = new System.Drawing.Size(322, 23);
            this.txtTextureFolder.TabIndex = 14;
            // 
            // chkOverwriteTextures
            // 
            this.chkOverwriteTextures.AutoSize = true;
            this.chkOverwriteTextures.Location = new System.Drawing.Point(6, 68);
            this.chkOverwriteTextures.Name = "chkOverwriteTextures";
            this.chkOverwriteTextures.Size = new System.Drawing.Size(164, 19);
            this.chkOverwriteTextures.TabIndex = 1;
            this.chkOverwriteTextures.Text = "Overwrite existing textures";
            this.chkOverwriteTextures.UseVisualStyleBackColor = true;
            // 
            // chkConvertTextures
            // 
            this.chkConvertTextures.AutoSize = true;
            this.chkConvertTextures.Location = new System.Drawing.Point(6, 19);
            this.chkConvertTextures.Name = "chkConvertTextures";
            this.chkConvertTextures.Size = new System.Drawing.Size(112, 19);
            this.chkConvertTextures.TabIndex = 0;
            this.chkConvertTextures.Text = "Convert textures";
            this.chkConvertTextures.UseVisualStyleBackColor = true;
            this.chkConvertTextures.CheckedChanged += new System.EventHandler(this.chkConvertTextures_CheckedChanged);
            // 
            // chkAllLM
            // 
            this.chkAllLM.AutoSize = true;
            this.chkAllLM.Location = new System.Drawing.Point(387, 446);
            this.chkAllLM.Name = "chkAllLM";
            this.chkAllLM.Size = new System.Drawing.Size(104, 19);
            this.chkAllLM.TabIndex = 28;
            this.chkAllLM.Text = "All textures LM";
            this.chkAllLM.UseVisualStyleBackColor = true;
            this.chkAllLM.CheckedChanged += new System.EventHandler(this.chkAllLM_CheckedChanged);
            // 
            // chkAllSeas
            // 
            this.chkAllSeas.AutoSize = true;
            this.chkAllSeas.Location = new System.Drawing.Point(387, 469);
            this.chkAllSeas.Name = "chkAllSeas";
            this.chkAllSeas.Size = new System.Drawing.Size(109, 19);
            this.chkAllSeas.TabIndex = 29;
            this.chkAllSeas.Text = "All textures seas";
            this.chkAllSeas.UseVisualStyleBackColor = true;
            this.chkAllSeas.CheckedChanged += new System.EventHandler(this.chkAllSeas_CheckedChanged);
            // 
            // GroundPolyWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(618, 613);
            this.Controls.Add(this.cmdLoadSettings);
            this.Controls.Add(this.cmdSaveSettings);
            this.Controls.Add(this.chkAllSeas);
            this.Controls.Add(this.chkAllLM);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.lblWait);
            this.Controls.Add(this.cmdDefineSeasons);
            this.Controls.Add(this.frmLayer);
            this.Controls.Add(this.cmdConvert);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.StartPosition = System.Windows.Forms.FormStartPosition.WindowsDefaultBounds;
            this.Text = "Ground Polygon Wizard";
            this.Name = "GroundPolygonWizard";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GroundPolyWizard_FormClosing);
            this.groupBox4.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtProjectTolerance)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtGroupSize)).EndInit();
            this.frmLayer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layerGridView)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
