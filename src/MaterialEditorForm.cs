/*
 * Edits the materials and textures of an ObjectModel through four tabs: a material list with a
 * property grid, a texture list, a drawcall minimizer and a list of similar material pairs. The
 * form keeps the full model in _obj and its active representation in _objRepresentation, and
 * rebuilds the list views from them. Each edit changes the model, or for drawcall minimization a
 * clone, and then raises ObjectChanged. Highlight events tell other components which materials to
 * mark. The constructor registers the form with EventDistributor, and a completed FormClosing
 * unregisters it, so model changes arrive through OnObjectChanged only while the form is open.
 */
namespace EvviRex.ModelConverterX
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using EvviRex.Interfaces.Events;
    using EvviRex.Interfaces.Interfaces;
    using EvviRex.Object.DataModel;
    using EvviRex.Object.Processor;
    using EvviRex.Texture.Object;
    using EvviRex.Texture.Writer;
    using EvviRex.Utils;
    using EvviRex.Utils.FS;
  
    public partial class MaterialEditorForm : FormMemory, IReceiveObjectChanged, ITransmitObjectChanged, ITransmitHighlightMaterial, ITransmitProgressMessage, IReceiveSelectedNodeChanged, IReceiveRepresentation
    {
        /// <summary>
        /// The full model that edits are applied to and that ObjectChanged is raised with. It can
        /// be null; SetProperties and SetOptimize then leave their lists empty.
        /// </summary>
        private ObjectModel _obj;
        /// <summary>
        /// Row indexes from lstMaterials and lstTextures are used as indexes into this
        /// representation's MaterialList and TextureList. Material rows are added in
        /// _obj.MaterialList order, keeping only the materials this representation contains.
        /// </summary>
        private ObjectModel _objRepresentation;

        /// <summary>
        /// Loads texture images for thumbnails and edits. PredictResult saves its state before its
        /// trial runs and restores it afterwards.
        /// </summary>
        private readonly ITextureCache _textureCache;
        /// <summary>
        /// Writer handed to TextureConverter when textures are saved or converted.
        /// </summary>
        private readonly ITextureWriter _textureWriter;

        /// <summary>
        /// Pairs found by OptimizeMaterial. SetOptimize adds one list group per pair in the same
        /// order, so a group's index in lstOptimize is the index of its pair here.
        /// </summary>
        private List<SimilarMaterialPair> _similarMaterials;

        /// <summary>
        /// Bound to the template combo. The template editor dialog edits this same list in place.
        /// </summary>
        private List<MaterialTemplate> _templates;

        /// <summary>
        /// Texture size chosen by PredictResult and used by the Minimize drawcalls button. That
        /// button is disabled until a prediction has set this value, and every size or option
        /// change disables it again.
        /// </summary>
        private TextureSize _dcmOptimalSize;

        /// <summary>
        /// Texture names to leave out of drawcall minimization when "Skip specific textures" is
        /// checked. A new empty list is created on each model or representation change.
        /// </summary>
        private List<string> _dcmSkipTextures;

        /// <summary>
        /// Raised after each edit, with a change level and a text that describes the edit.
        /// </summary>
        public event ObjectChanged ObjectChanged;

        public event HighlightMaterial HighlightMaterialChanged;

        public event ProgressMessage ProgressMessage;

        /// <summary>
        /// Set by SizeChanged and read by ResizeEnd. ResizeEnd also fires when the form is only
        /// moved, so this flag limits the view rebuild to real size changes.
        /// </summary>
        private bool _formResized;
        /// <summary>
        /// Set by drawcall minimization, texture rename, prefix and the resize-all buttons, and
        /// cleared when textures are saved. If it is set, FormClosing asks for confirmation.
        /// </summary>
        private bool _unsavedTextureChanges;

        /// <summary>
        /// The comparison depends on the order of the ObjectChangeLevel values: only levels below
        /// ChangeView rebuild the lists, and changes from ChangeView upward are ignored here.
        /// </summary>
        public void OnObjectChanged(ObjectChangeLevel level, object obj, object sender, string changeDescription)
        {
            // Only rebuild list when object has changed
            if (level < ObjectChangeLevel.ChangeView)
            {
                // If obj is not an ObjectModel, the cast gives null and the rebuilt views stay
                // empty.
                this._obj = obj as ObjectModel;
                _objRepresentation = this._obj?.GetOnlyActiveRepresentation();
                this.UpdateList();
                // A model change can remove or rename textures, so the chosen skip list is
                // discarded and its label goes back to 0.
                this.ResetSkipTextures();
            }
        }

        /// <summary>
        /// Reads the active representation again from the stored model, then rebuilds the lists and
        /// clears the skip list, the same way a model change does.
        /// </summary>
        public void OnRepresentationChanged(int representation)
        {
            _objRepresentation = this._obj?.GetOnlyActiveRepresentation();
            this.UpdateList();
            this.ResetSkipTextures();
        }

        /// <summary>
        /// Selects the list row of the material on the chosen scene node. A nodeIndex of -1 means
        /// no node and is ignored, as are nodes that are not ModelParts.
        /// </summary>
        public void OnSelectedNodeChanged(int nodeIndex)
        {
            if (nodeIndex != -1 && nodeIndex < this._obj.NodeList.Count)
            {
                SceneGraphNode node = this._obj.NodeList[nodeIndex];
                if (node is ModelPart)
                {
                    Material mat = (node as ModelPart).Material;
                    // The row index is the material's position in the representation list, which
                    // matches the row order used by SetProperties.
                    int index = _objRepresentation.MaterialList.IndexOf(mat);
                    // With MultiSelect off, the list keeps a single selection, so the node's
                    // material replaces any earlier selection. MultiSelect is turned back on right
                    // after, and the selection change runs lstMaterials_SelectedIndexChanged.
                    this.lstMaterials.MultiSelect = false;
                    this.lstMaterials.Items[index].Selected = true;
                    this.lstMaterials.MultiSelect = true;
                }
            }
        }

        /// <summary>
        /// Grid item selected before the grid was last rebuilt, restored when new objects are
        /// shown. It is set to null when the current view mode hides that property.
        /// </summary>
        private GridItem _lastProperty;

        #region event handling
        /// <summary>
        /// The event is raised with this form as the sender.
        /// </summary>
        private void RaiseObjectChanged(ObjectChangeLevel level, ObjectModel obj, string changeDescription)
        {
            if (this.ObjectChanged != null)
            {
                this.ObjectChanged(level, obj, this, changeDescription);
            }
        }


        private void RaiseProgressMessage(double progress, string activity)
        {
            if (ProgressMessage != null)
            {
                this.ProgressMessage(progress, activity);
            }
        }

        /// <summary>
        /// Sends two lists: primary materials in mats and secondary ones in secMats.
        /// </summary>
        private void RaiseHighlightMaterialChanged(List<object> mats, List<object> secMats)
        {
            if (this.HighlightMaterialChanged != null)
            {
                this.HighlightMaterialChanged(mats, secMats);
            }
        }

        /// <summary>
        /// What is highlighted depends on the tab. On Properties with "Highlight selected" checked,
        /// the selected materials are primary. On Optimize, the left material of each selected
        /// difference's pair is primary and the right one secondary, whatever the checkbox says. In
        /// every other case, empty lists clear the highlight.
        /// </summary>
        private void RaiseHighlightMaterialChanged()
        {
            if (chkHighlight.Checked && tabMat.SelectedTab == tabProperties)
            {
                List<Object> highlights = new List<object>();
                foreach (int i in this.lstMaterials.SelectedIndices)
                {
                    // i is a row index, so it reads from the representation list.
                    highlights.Add(_objRepresentation.MaterialList[i]);
                }

                RaiseHighlightMaterialChanged(highlights, new List<object>());
            }
            else if (tabMat.SelectedTab == tabOptimize)
            {
                List<Object> highlights = new List<object>();
                List<Object> secHighlights = new List<object>();
                // Several difference rows can belong to the same pair, so each material is added
                // only once per list.
                for (int i = 0; i < lstOptimize.SelectedItems.Count; ++i)
                {
                    SimilarMaterialPair active = GetActiveMaterialPair(i);
                    if (!highlights.Contains(active.Left))
                    {
                        highlights.Add(active.Left);
                    }

                    if (!secHighlights.Contains(active.Right))
                    {
                        secHighlights.Add(active.Right);
                    }
                }

                RaiseHighlightMaterialChanged(highlights, secHighlights);
            }
            else
            {
                RaiseHighlightMaterialChanged(new List<object>(), new List<object>());
            }
        }
        #endregion

        /// <summary>
        /// InitializeComponent must run first because every later step uses the controls. The setup
        /// steps follow, and registration with EventDistributor comes last, so no events arrive
        /// before the form is built.
        /// </summary>
        public MaterialEditorForm(ObjectModel obj, ITextureCache textureCache, ITextureWriter textureWriter)
        {
            this.InitializeComponent();
            this._obj = obj;
            this._objRepresentation = obj?.GetOnlyActiveRepresentation();
            this._textureCache = textureCache;
            this._textureWriter = textureWriter;

            // Creates the skip list before any code reads it, and sets its label.
            this.ResetSkipTextures();

            // Sets format and size defaults from the preferred simulator version. RestoreSettings
            // runs later and overwrites the size-mode checks with the saved values.
            this.InitTextureItems();
            this.SetTextureFolder();
            this.UpdateList();
            this.UpdateEnabled();

            // Templates are loaded once here. The template editor changes the same list later.
            this.CreateTemplates();

            this.FillViewModes();

            // Must come after InitTextureItems, or the version-based size defaults would replace
            // the saved choices.
            this.RestoreSettings();

            // From here on, the form receives model, node and representation changes through its
            // interface methods.
            EventDistributor.Instance.RegisterComponent(this);
        }

        /// <summary>
        /// The saved size mode sets the two checks so that at most one is checked. Unchanged leaves
        /// both unchecked.
        /// </summary>
        private void RestoreSettings()
        {
            this.tlstiOverwriteTextures.Checked = ModelConverterXSettings.Default.LastOverwriteExistingTextures;
            this.tlstiPowerTwo.Checked = ModelConverterXSettings.Default.LastTextureSizeMode == TextureSizeType.PowerTwo;
            this.tlstiMultipleFour.Checked = ModelConverterXSettings.Default.LastTextureSizeMode == TextureSizeType.MultipleOfFour;
            this.writeMSFS2024XMLFilesToolStripMenuItem.Checked = ModelConverterXSettings.Default.LastWriteMsfsTextureXml;
        }

        /// <summary>
        /// Replaces the list with a new empty one rather than clearing it, and sets the label to "0
        /// textures selected".
        /// </summary>
        private void ResetSkipTextures()
        {
            this._dcmSkipTextures = new List<string>();
            this.UpdateSkipTexturesLabel();
        }

        private void UpdateSkipTexturesLabel()
        {
            this.lblSkipTextures.Text = $"{this._dcmSkipTextures.Count} textures selected";
        }

        /// <summary>
        /// Lists every MaterialViewMode the grid can filter by.
        /// </summary>
        private void FillViewModes()
        {
            this.tlstiViewMode.ComboBox.Items.Clear();
            this.tlstiViewMode.ComboBox.Items.Add(MaterialViewMode.Normal);
            this.tlstiViewMode.ComboBox.Items.Add(MaterialViewMode.Advanced);
            this.tlstiViewMode.ComboBox.Items.Add(MaterialViewMode.Aerofly);
            this.tlstiViewMode.ComboBox.Items.Add(MaterialViewMode.FlightSimulator2004);
            this.tlstiViewMode.ComboBox.Items.Add(MaterialViewMode.FlightSimulatorX);
            this.tlstiViewMode.ComboBox.Items.Add(MaterialViewMode.XPlane);
            this.tlstiViewMode.ComboBox.Items.Add(MaterialViewMode.MicrosoftFlightSimulator2020);
            this.tlstiViewMode.ComboBox.Items.Add(MaterialViewMode.MicrosoftFlightSimulator2024);
            this.tlstiViewMode.ComboBox.Items.Add(MaterialViewMode.IvaoFm);
            this.tlstiViewMode.ComboBox.Items.Add(MaterialViewMode.Basic);

            // Selecting the saved mode fires TlstiViewModeSelectedIndexChanged, which saves the
            // mode again and rebuilds the property grid.
            this.tlstiViewMode.ComboBox.SelectedItem = ModelConverterXSettings.Default.LastMaterialViewMode;
        }

        private void CreateTemplates()
        {
            // Loads the templates with the texture cache and an empty string, and shows each one
            // by its Name.
            this._templates = MaterialTemplate.GetTemplates(this._textureCache, string.Empty);
            this.tlstiTemplates.ComboBox.DisplayMember = "Name";
            this.tlstiTemplates.ComboBox.DataSource = this._templates;
        }

        /// <summary>
        /// Fill the texture items according to settings
        /// </summary>
        private void InitTextureItems()
        {
            // The format combo lists every TextureFormatWrite value. The default depends on the
            // preferred version: MSFS 2020 or 2024 selects BC3NOALPHA and multiple-of-four sizing,
            // FS2004 selects DAA, and every other version selects DTX5.
            FsUtilsSettingsWrapper settings = new FsUtilsSettingsWrapper();
            this.tlstcTextureFormats.ComboBox.DataSource = Enum.GetValues(typeof(TextureFormatWrite));
            if (settings.PreferredFsVersion == FsVersion.Msfs2020 || settings.PreferredFsVersion == FsVersion.Msfs2024)
            {
                this.tlstiMultipleFour.Checked = true;
                this.tlstiPowerTwo.Checked = false;
                this.tlstcTextureFormats.ComboBox.SelectedItem = TextureFormatWrite.BC3NOALPHA;
            }
            else if (settings.PreferredFsVersion == FsVersion.MicrosoftFlightSimulator2004)
            {
                this.tlstcTextureFormats.ComboBox.SelectedItem = TextureFormatWrite.DAA;
            }
            else
            {
                this.tlstcTextureFormats.ComboBox.SelectedItem = TextureFormatWrite.DTX5;
            }

            // One submenu entry per format, with the enum name as its text.
            // convertToToolStripMenuItem_Click turns that text back into the format with
            // Enum.Parse.
            foreach (TextureFormatWrite format in Enum.GetValues(typeof(TextureFormatWrite)))
            {
                this.convertToToolStripMenuItem.DropDownItems.Add(format.ToString(), null, this.convertToToolStripMenuItem_Click);
            }

            // Drawcalls
            this.cmbDCMWidth.SelectedIndexChanged -= this.cmbDCMWidth_SelectedIndexChanged;
            // Both size handlers are detached while the combos are filled and set. Otherwise,
            // setting SelectedIndex would save settings and could run a prediction while the form
            // is still being built.
            this.cmbDCMHeight.SelectedIndexChanged -= this.cmbDCMHeight_SelectedIndexChanged;
            // Exponents 5 through 14 give ten sizes from 32 to 16384. Items are doubles whose
            // text, such as "1024", is later read with Convert.ToInt32.
            for (int i = 5; i < 15; i++)
            {
                this.cmbDCMWidth.Items.Add(Math.Pow(2, i));
                this.cmbDCMHeight.Items.Add(Math.Pow(2, i));
            }

            // Index = log2(saved size) − 5; for example, 2048 gives 11 − 5 = 6, the 2048 entry.
            // Convert.ToInt32 rounds, so a saved 3000 (log2 ≈ 11.55) gives 12 − 5 = 7, which is
            // 4096. A saved value outside 32..16384 gives an index outside 0..9, and SelectedIndex
            // rejects it with an exception.
            this.cmbDCMWidth.SelectedIndex = Convert.ToInt32(Math.Log(ModelConverterXSettings.Default.DCMTextureWidth) / Math.Log(2)) - 5;
            this.cmbDCMHeight.SelectedIndex = Convert.ToInt32(Math.Log(ModelConverterXSettings.Default.DCMTextureHeight) / Math.Log(2)) - 5;
            this.cmbDCMWidth.SelectedIndexChanged += this.cmbDCMWidth_SelectedIndexChanged;
            this.cmbDCMHeight.SelectedIndexChanged += this.cmbDCMHeight_SelectedIndexChanged;
        }

        /// <summary>
        /// Remove is enabled only while at least one material row is selected.
        /// </summary>
        private void UpdateEnabled()
        {
            if (this.lstMaterials.SelectedIndices.Count > 0)
            {
                this.tlstiRemove.Enabled = true;
            }
            else
            {
                this.tlstiRemove.Enabled = false;
            }
        }

        /// <summary>
        /// Rebuilds the three list tabs from the current model. The prediction result and the
        /// Minimize button are reset because the old prediction was made for a different model.
        /// </summary>
        public void UpdateList()
        {
            this.SetProperties();
            this.SetTextures();
            this.SetOptimize();
            this.lstResult.Clear();
            this.cmdMinimizeDrawcalls.Enabled = false;
        }

        /// <summary>
        /// Rebuilds the similar-material view. Each pair becomes a group named after its left
        /// material, and each differing property becomes a row with the left value in pink and the
        /// right value in green. Column widths are 30% − 25, 35% and 35% of the list width; for a
        /// width of 914 that is 249, 319 and 319.
        /// </summary>
        private void SetOptimize()
        {
            this.lstOptimize.Clear();
            this.lstOptimize.Groups.Clear();
            // With no model, the list stays empty and _similarMaterials keeps whatever it held
            // before.
            if (this._obj != null)
            {
                OptimizeMaterial optimizer = new OptimizeMaterial(this._obj);
                this._similarMaterials = optimizer.FindMaterialPairs();
                this.lstOptimize.Columns.Add("Property", (int)(this.lstOptimize.Width * .3) - 25);
                this.lstOptimize.Columns.Add("Left", (int)(this.lstOptimize.Width * .35));
                this.lstOptimize.Columns.Add("Right", (int)(this.lstOptimize.Width * .35));
                foreach (SimilarMaterialPair matpair in this._similarMaterials)
                {
                    ListViewGroup group = new ListViewGroup(matpair.Left.DisplayName);
                    this.lstOptimize.Groups.Add(group);
                    // The Varience is stored in the row's Tag so that OptimizeMaterials can read
                    // the property name and both values.
                    List<Varience> difs = matpair.Left.DetailedCompare(matpair.Right);
                    foreach (Varience dif in difs)
                    {
                        ListViewItem item = new ListViewItem(dif.Prop);
                        item.Tag = dif;

                        // to show subitems colors
                        item.UseItemStyleForSubItems = false;

                        ListViewItem.ListViewSubItem subLeft = new ListViewItem.ListViewSubItem();
                        subLeft.Text = dif.valA.ToString();
                        subLeft.BackColor = Color.Pink;
                        item.SubItems.Add(subLeft);

                        ListViewItem.ListViewSubItem subRight = new ListViewItem.ListViewSubItem();
                        subRight.Text = dif.valB.ToString();
                        subRight.BackColor = Color.LightGreen;
                        item.SubItems.Add(subRight);

                        item.Group = group;
                        this.lstOptimize.Items.Add(item);
                    }
                }
            }

            // The rebuild cleared the optimize selection, so the highlight is recalculated.
            this.RaiseHighlightMaterialChanged();
        }

        /// <summary>
        /// Rebuilds the material list and keeps the current selection and grid item. Each row gets
        /// a 40×40 thumbnail: the diffuse texture, a checkerboard if that texture cannot be loaded,
        /// or a solid tile of the diffuse colour. Selection is restored by row position, so after a
        /// removal the same positions stay selected even though different materials now sit there.
        /// </summary>
        private void SetProperties()
        {
            List<int> selectedIndex = new List<int>();
            foreach (int index in this.lstMaterials.SelectedIndices)
            {
                selectedIndex.Add(index);
            }

            // The grid item is saved before SelectedObjects is set to null, because clearing the
            // objects also clears the selected item.
            _lastProperty = this.grdProperties.SelectedGridItem;
            this.grdProperties.SelectedObjects = null;
            this.lstMaterials.Clear();
            ColumnHeader mainColumn = new ColumnHeader();
            // The single column is 25 pixels narrower than the list. A splitter move calls this
            // method again to fit the new width.
            mainColumn.Width = this.lstMaterials.Width - 25;
            this.lstMaterials.Columns.Add(mainColumn);
            var il = new ImageList();
            il.ImageSize = new Size(40, 40);
            // The old image list is disposed before it is replaced, so its images are not kept
            // alive.
            this.lstMaterials.SmallImageList?.Dispose();
            this.lstMaterials.SmallImageList = il;
            if (this._obj != null)
            {
                int index = 0;
                // Goes through the full model list and keeps only materials in the active
                // representation. Row order therefore follows _obj.MaterialList.
                foreach (Material mat in this._obj.MaterialList)
                {
                    if (this._objRepresentation.MaterialList.Contains(mat))
                    {
                        ListViewItem item = new ListViewItem(mat.DisplayName);
                        item.Text = mat.DisplayName;
                        if (mat.HasTextures())
                        {
                            ITextureImage img = TextureHelper.GetTextureImage(mat.DiffuseTexture, this._obj, this._textureCache);
                            if (img != null)
                            {
                                il.Images.Add(img.Resize(40, 40, 0).Image);
                            }
                            else
                            {
                                ITextureImage checker = TextureImage.CreateCheckerBoard(mat.DiffuseTexture);
                                il.Images.Add(checker.Resize(40, 40, 0).Image);
                            }
                        }
                        else
                        {
                            TextureImage ti = new TextureImage(40, 40, mat.DiffuseColor.DrawingColor);
                            il.Images.Add(ti.Image);
                        }

                        // Matches by position: a row that had index n before the rebuild is
                        // selected again.
                        if (selectedIndex.Count > 0 && selectedIndex.Contains(index))
                        {
                            item.Selected = true;
                        }

                        // Every branch above adds exactly one image per row, so the row index and
                        // image index stay equal.
                        item.ImageIndex = index;
                        this.lstMaterials.Items.Add(item);
                        index++;
                    }
                }
            }

            // The rebuild can change which rows are selected, so the highlight is recalculated.
            this.RaiseHighlightMaterialChanged();
        }

        /// <summary>
        /// Rebuilds the texture list with one row per entry in the representation's TextureList, so
        /// a row index is also an index into that list. Only textures that load get an image, an
        /// upper-case name, a tooltip with their path, a size and a format. Rows that fail keep the
        /// raw name and no image.
        /// </summary>
        private void SetTextures()
        {
            this.lstTextures.Clear();
            if (this._objRepresentation != null)
            {
                // Column widths are 75% − 20, 15% and 10% of the list width.
                this.lstTextures.Columns.Add("Name", (int)(this.lstTextures.Width * .75) - 20);
                this.lstTextures.Columns.Add("Size", (int)(this.lstTextures.Width * .15));
                this.lstTextures.Columns.Add("Format", (int)(this.lstTextures.Width * .1));
                var il = new ImageList();
                il.ImageSize = new Size(64, 64);
                this.lstTextures.SmallImageList?.Dispose();
                this.lstTextures.SmallImageList = il;
                // Counts added images only, so image indexes stay correct when some textures fail
                // to load.
                int i = 0;
                foreach (string tex in this._objRepresentation.TextureList)
                {
                    ListViewItem item = new ListViewItem(tex);
                    this.lstTextures.Items.Add(item);
                    ITextureImage img = TextureHelper.GetTextureImage(tex, this._obj, this._textureCache);
                    if (img != null)
                    {
                        item.Text = string.Format("{0}", tex.ToUpper());
                        item.ToolTipText = img.Path;
                        il.Images.Add(img.Resize(64, 64, 0).Image);
                        TextureSize size = new TextureSize(img);
                        item.SubItems.Add(size.ToString());
                        item.SubItems.Add(img.SourceFormat.ToString());
                        item.ImageIndex = i;
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a property descriptor for Material, hides properties based on the view mode, and
        /// shows one wrapped descriptor per selected material. With several selections, the grid
        /// shows the properties they share.
        /// </summary>
        private void lstMaterials_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.RaiseHighlightMaterialChanged();
            DynamicTypeDescriptor dtd = new DynamicTypeDescriptor(typeof(Material));
            MaterialViewMode mode = (MaterialViewMode)this.tlstiViewMode.SelectedItem;
            // Normal mode shows every property. Any other mode hides properties that lack a
            // SupportedViewMode attribute or whose attribute rejects the mode.
            if (mode != MaterialViewMode.Normal)
            {
                PropertyInfo[] pi = typeof(Material).GetProperties();
                foreach (PropertyInfo property in pi)
                {
                    object[] attrs = property.GetCustomAttributes(typeof(SupportedViewMode), true);
                    if (attrs.Length == 0 || !(attrs[0] as SupportedViewMode).Supports(mode))
                    {
                        dtd.RemoveProperty(property.Name);
                        // A hidden property cannot be selected again, so the remembered grid item
                        // is dropped.
                        if (_lastProperty?.PropertyDescriptor?.Name == property.Name)
                        {
                            _lastProperty = null;
                        }
                    }
                }
            }

            // The MSFS modes also filter by MsfsMaterialType. Properties without that attribute
            // are hidden in these modes as well.
            if ((mode == MaterialViewMode.MicrosoftFlightSimulator2020 || mode == MaterialViewMode.MicrosoftFlightSimulator2024) && this.lstMaterials.SelectedIndices.Count > 0)
            {
                // The type of the first selected material decides the filter for all selected
                // materials.
                MaterialType type = this._objRepresentation.MaterialList[this.lstMaterials.SelectedIndices[0]].MaterialType;
                {
                    PropertyInfo[] pi = typeof(Material).GetProperties();
                    foreach (PropertyInfo property in pi)
                    {
                        object[] attrs = property.GetCustomAttributes(typeof(MsfsMaterialType), true);
                        if (attrs.Length == 0 || !(attrs[0] as MsfsMaterialType).Supports(type))
                        {
                            dtd.RemoveProperty(property.Name);
                            if (_lastProperty?.PropertyDescriptor?.Name == property.Name)
                            {
                                _lastProperty = null;
                            }
                        }
                    }
                }
            }

            DynamicTypeDescriptor[] settings = new DynamicTypeDescriptor[this.lstMaterials.SelectedIndices.Count];
            int j = 0;
            foreach (int index in this.lstMaterials.SelectedIndices)
            {
                // The descriptors wrap the full model's materials, so each row index is turned
                // into an index into _obj.MaterialList.
                int realIndex = this.GetMaterialIndex(index);
                settings[j] = dtd.FromComponent(this._obj.MaterialList[realIndex]);
                j++;
            }

            this.grdProperties.SelectedObjects = settings;
            // Puts back the property that was selected before the rebuild, when there is one and
            // at least one material is shown.
            if (settings.Length != 0 && _lastProperty != null)
            {
                grdProperties.SelectedGridItem = _lastProperty;
            }

            this.UpdateEnabled();
        }

        /// <summary>
        /// Finds the material at a representation row and returns its index in the full model list
        /// with IndexOf. The result is −1 if the model does not contain it.
        /// </summary>
        private int GetMaterialIndex(int representationIndex)
        {
            Material mat = _objRepresentation.MaterialList[representationIndex];
            return _obj.MaterialList.IndexOf(mat);
        }

        private void chkHighlight_CheckedChanged(object sender, EventArgs e)
        {
            this.RaiseHighlightMaterialChanged();
        }

        private void grdProperties_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Every value edited in the grid is reported as a single ChangeMaterials change.
            this.RaiseObjectChanged(ObjectChangeLevel.ChangeMaterials, this._obj, @"Change material property");
        }

        /// <summary>
        /// Asks for confirmation only when unsaved texture changes exist. Clearing highlights and
        /// unregistering happen only when the close goes ahead, so a cancelled close keeps the form
        /// registered.
        /// </summary>
        private void MaterialEditorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this._unsavedTextureChanges && MessageBox.Show(@"There are unsaved texture changes, are you sure you want to close?", @"Unsaved changes", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
            {
                e.Cancel = true;
            }
            else
            {
                this.RaiseHighlightMaterialChanged(new List<object>(), new List<object>());
                EventDistributor.Instance.UnRegisterComponent(this);
            }
        }

        private void tlstiRemove_Click(object sender, EventArgs e)
        {
            // The materials are collected before any removal because removing materials changes
            // the list the indexes point into.
            List<Material> toRemove = new List<Material>();
            foreach (int index in this.lstMaterials.SelectedIndices)
            {
                toRemove.Add(_objRepresentation.MaterialList[index]);
            }

            foreach (Material mtrl in toRemove)
            {
                this._obj.RemoveMaterial(mtrl);
            }

            // Reported as EditMaterials, a larger change than a property edit.
            this.RaiseObjectChanged(ObjectChangeLevel.EditMaterials, this._obj, @"Remove materials");
        }

        private void cmdSelectNone_Click(object sender, EventArgs e)
        {
            this.lstMaterials.SelectedIndices.Clear();
        }

        private void cmdSelectAll_Click(object sender, EventArgs e)
        {
            // The selection handler is detached so that adding N rows does not rebuild the
            // property grid N times. After it is reattached, only the highlight is refreshed; the
            // grid is not rebuilt here.
            this.lstMaterials.SelectedIndexChanged -= this.lstMaterials_SelectedIndexChanged;
            for (int i = 0; i < this.lstMaterials.Items.Count; i++)
            {
                if (!this.lstMaterials.SelectedIndices.Contains(i))
                {
                    this.lstMaterials.SelectedIndices.Add(i);
                }
            }

            this.lstMaterials.SelectedIndexChanged += this.lstMaterials_SelectedIndexChanged;
            this.RaiseHighlightMaterialChanged();
        }

        private void toolStripButton4_Click(object sender, EventArgs e)
        {
            // The dialog starts at the current folder, and the chosen folder is saved to settings
            // for later sessions.
            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
            {
                fbd.SelectedPath = this.tlsttTextureFolder.Text;
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    this.tlsttTextureFolder.Text = fbd.SelectedPath;
                    ModelConverterXSettings.Default.LastTextureFolder = fbd.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Uses the saved folder, with newlines, tabs and carriage returns trimmed, if it exists
        /// and UseTextureFolder is on. Otherwise it uses the directory of the model file.
        /// </summary>
        private void SetTextureFolder()
        {
            string textureFolder = ModelConverterXSettings.Default.LastTextureFolder.Trim(new char[] { '\n', '\t', '\r' });
            if (Directory.Exists(textureFolder) && ModelConverterXSettings.Default.UseTextureFolder)
            {
                this.tlsttTextureFolder.Text = textureFolder;
            }
            else
            {
                this.tlsttTextureFolder.Text = Path.GetDirectoryName(this._obj.FilePath);
            }
        }

        /// <summary>
        /// Writes every texture of the model to the chosen folder in the selected format. The
        /// unsaved flag is cleared first, and the options are saved to settings after the write.
        /// </summary>
        private void tlstiUpdateTextures_ButtonClick(object sender, EventArgs e)
        {
            if (!Directory.Exists(this.tlsttTextureFolder.Text))
            {
                MessageBox.Show(@"Please select a valid and existing texture folder first", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                this._unsavedTextureChanges = false;
                // Power of two takes precedence in this check. The menu handlers make sure both
                // options are never checked together, and neither checked means Unchanged.
                TextureSizeType sizeMode = TextureSizeType.Unchanged;
                if (this.tlstiPowerTwo.Checked)
                {
                    sizeMode = TextureSizeType.PowerTwo;
                }
                else if (this.tlstiMultipleFour.Checked)
                {
                    sizeMode = TextureSizeType.MultipleOfFour;
                }

                TextureConverter converter = new TextureConverter(this._textureCache, this._textureWriter, this._obj);
                converter.ConvertAllTextures(
                    this.tlsttTextureFolder.Text,
                    false,
                    string.Empty,
                    this.tlstiOverwriteTextures.Checked,
                    sizeMode,
                    (TextureFormatWrite)this.tlstcTextureFormats.ComboBox.SelectedItem,
                    this.writeMSFS2024XMLFilesToolStripMenuItem.Checked);

                // Texture names or formats in the model may have changed, so a ChangeMaterials
                // event is raised.
                this.RaiseObjectChanged(ObjectChangeLevel.ChangeMaterials, this._obj, "Textures format changed");

                ModelConverterXSettings.Default.LastTextureSizeMode = sizeMode;
                ModelConverterXSettings.Default.LastOverwriteExistingTextures = this.tlstiOverwriteTextures.Checked;
                ModelConverterXSettings.Default.LastWriteMsfsTextureXml = this.writeMSFS2024XMLFilesToolStripMenuItem.Checked;
            }
        }

        /// <summary>
        /// Toggles this option. Turning it on unchecks multiple-of-four; turning it off leaves both
        /// unchecked, which means Unchanged.
        /// </summary>
        private void tlstiPowerTwo_Click(object sender, EventArgs e)
        {
            this.tlstiPowerTwo.Checked = !this.tlstiPowerTwo.Checked;
            if (this.tlstiPowerTwo.Checked)
            {
                this.tlstiMultipleFour.Checked = false;
            }
        }

        /// <summary>
        /// Toggles this option. Turning it on unchecks power-of-two.
        /// </summary>
        private void tlstiMultipleFour_Click(object sender, EventArgs e)
        {
            this.tlstiMultipleFour.Checked = !this.tlstiMultipleFour.Checked;
            if (this.tlstiMultipleFour.Checked)
            {
                this.tlstiPowerTwo.Checked = false;
            }
        }

        private void tlstiOverwriteTextures_Click(object sender, EventArgs e)
        {
            this.tlstiOverwriteTextures.Checked = !this.tlstiOverwriteTextures.Checked;
        }

        /// <summary>
        /// A right-click selects the row under the cursor and opens the "use left/right" menu
        /// there. Rows that were already selected stay selected, so the menu acts on all of them.
        /// </summary>
        private void lstOptimize_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                ListViewItem item = this.lstOptimize.GetItemAt(e.X, e.Y);
                if (item != null)
                {
                    item.Selected = true;
                    this.mnuOptimize.Show(this.lstOptimize, e.Location);
                }
            }
        }

        /// <summary>
        /// i is a position in SelectedItems, not in Items. The row's group index gives the pair
        /// index, because groups were added in pair order.
        /// </summary>
        private SimilarMaterialPair GetActiveMaterialPair(int i)
        {
            ListViewItem item = this.lstOptimize.SelectedItems[i];
            ListViewGroup group = item.Group;
            int index = this.lstOptimize.Groups.IndexOf(group);
            return this._similarMaterials[index];
        }

        /// <summary>
        /// For each selected difference row, copies the chosen side's value into the property. For
        /// example, row X with left value a and right value b calls SetProperty(X, a) for "Use
        /// left". Afterwards the scene graph is optimized and one EditMaterials event covers all
        /// rows.
        /// </summary>
        private void OptimizeMaterials(bool left)
        {
            for (int i = 0; i < this.lstOptimize.SelectedItems.Count; ++i)
            {
                ListViewItem item = this.lstOptimize.SelectedItems[i];
                SimilarMaterialPair active = this.GetActiveMaterialPair(i);
                Varience dif = (Varience)item.Tag;
                if (left)
                {
                    active.SetProperty(dif.Prop, dif.valA);
                }
                else
                {
                    active.SetProperty(dif.Prop, dif.valB);
                }
            }

            this._obj.OptimizeSceneGraph();
            this.RaiseObjectChanged(ObjectChangeLevel.EditMaterials, this._obj, @"Material property changed");
        }

        private void mnuUseLeft_Click(object sender, EventArgs e)
        {
            this.OptimizeMaterials(true);
        }

        private void mnuUseRight_Click(object sender, EventArgs e)
        {
            this.OptimizeMaterials(false);
        }

        /// <summary>
        /// Only the tab now shown is rebuilt; the Drawcalls tab has no rebuild. The highlight is
        /// always refreshed because its rules depend on the tab.
        /// </summary>
        private void tabMat_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.tabMat.SelectedTab == this.tabTextures)
            {
                this.SetTextures();
            }
            else if (this.tabMat.SelectedTab == this.tabProperties)
            {
                this.SetProperties();
            }
            else if (this.tabMat.SelectedTab == this.tabOptimize)
            {
                this.SetOptimize();
            }

            this.RaiseHighlightMaterialChanged();
        }

        private void lstOptimize_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.RaiseHighlightMaterialChanged();
        }

        /// <summary>
        /// Counts the materials that have no texture, which are the ones shown in the result table
        /// as colours.
        /// </summary>
        private static int CountColors(ObjectModel newObj)
        {
            int res = 0;
            foreach (Material mat in newObj.MaterialList)
            {
                if (!mat.HasTextures())
                {
                    res++;
                }
            }

            return res;
        }

        /// <summary>
        /// Clears the result list and fills a two-row table, Before and After, with colour, texture
        /// and drawcall counts.
        /// </summary>
        private void FillResultList(int beforeDrawcalls, int beforeTextures, int beforeColors, int afterDrawcalls, int afterTextures, int afterColors)
        {
            this.lstResult.Clear();
            this.lstResult.Columns.Add(string.Empty);
            this.lstResult.Columns.Add("Colors");
            this.lstResult.Columns.Add("Textures");
            this.lstResult.Columns.Add("Drawcalls");
            ListViewItem litBefore = new ListViewItem("Before");
            litBefore.SubItems.Add(beforeColors.ToString());
            litBefore.SubItems.Add(beforeTextures.ToString());
            litBefore.SubItems.Add(beforeDrawcalls.ToString());
            this.lstResult.Items.Add(litBefore);
            ListViewItem litAfter = new ListViewItem("After");
            litAfter.SubItems.Add(afterColors.ToString());
            litAfter.SubItems.Add(afterTextures.ToString());
            litAfter.SubItems.Add(afterDrawcalls.ToString());
            this.lstResult.Items.Add(litAfter);
        }

        /// <summary>
        /// Finds the smallest combined texture size that does not increase the texture count. It
        /// starts at the chosen maximum and runs the minimizer on a clone at each size, halving the
        /// size after each accepted run. Example with no colour materials: 2048×2048 gives 1
        /// texture and is accepted, 2048×1024 gives 1 and is accepted, 1024×1024 gives 2 and is
        /// rejected, so the result is 2048×1024. With no model, the result is just cleared.
        /// </summary>
        private void PredictResult()
        {
            this.lstResult.Clear();
            this.cmdMinimizeDrawcalls.Enabled = false;
            double progress = 0.1;
            if (this._obj != null)
            {
                this.RaiseProgressMessage(progress, "Predicting drawcalls");
                // Drawcalls are counted at the model's highest LOD.
                int drawCalls = this._obj.GetStatistics().GetStatisticsLod(this._obj.GetHighestLod()).DrawCalls;
                int textures = this._obj.DiffuseTextureList.Count;
                int colors = CountColors(this._obj);
                // The trial runs change cache entries, so the cache state is saved here and
                // restored once the search ends.
                this._textureCache.SaveState();
                TextureSize size = new TextureSize(Convert.ToInt32(this.cmbDCMWidth.Text), Convert.ToInt32(this.cmbDCMHeight.Text));
                // A single texture with no colour materials leaves nothing to merge, so that
                // texture's own size is used and no trial runs happen.
                bool finish = textures == 1 && colors == 0;
                if (finish)
                {
                    ITextureImage img = TextureHelper.GetTextureImage(this._obj.DiffuseTextureList[0], this._obj, this._textureCache);
                    this._dcmOptimalSize = new TextureSize(img.Width, img.Height);
                }

                int previousAfterTextures = textures;
                int previousAfterDrawcalls = drawCalls;
                int previousAfterColors = colors;

                TextureSize previousSize = size;
                while (!finish)
                {
                    // Progress moves halfway toward 1 on each pass: 0.1, then 0.55, then 0.775,
                    // and so on.
                    progress += (1 - progress) / 2;
                    this.RaiseProgressMessage(progress, "Predicting drawcalls");

                    // Each trial works on a fresh clone, so the real model is never changed.
                    ObjectModel newObj = this._obj.Clone();

                    // No writer is passed here, while the real minimization passes an
                    // AllTextureWriter.
                    DrawcallMinimizer minimizer = new DrawcallMinimizer(newObj, this._textureCache, null);
                    minimizer.MinimizeDrawcalls(
                        string.Empty,
                        newObj.Name,
                        false,
                        TextureFormatWrite.DDS_DXT1,
                        size,
                        this.chkRepeatingTextures.Checked,
                        Convert.ToInt32(this.txtBorder.Value),
                        this.chkSkipAlpha.Checked,
                        this.chkSkipTextures.Checked ? this._dcmSkipTextures : null,
                        this.chkColorToVertex.Checked);

                    int afterDrawcalls = newObj.GetStatistics().GetStatisticsLod(newObj.GetHighestLod()).DrawCalls;
                    int afterTextures = newObj.DiffuseTextureList.Count;
                    int afterColors = CountColors(newObj);

                    // A size is accepted if the previous accepted run still had colour materials,
                    // or if this run did not need more textures. When a size is rejected, the last
                    // accepted size becomes the result.
                    if (previousAfterColors != 0 || afterTextures <= previousAfterTextures)
                    {
                        previousSize = size;
                        previousAfterTextures = afterTextures;
                        previousAfterColors = afterColors;
                        previousAfterDrawcalls = afterDrawcalls;
                        // The longer side is halved; with equal sides the height is halved. For
                        // example, 1024×1024 becomes 1024×512, and then 512×512.
                        if (size.Width > size.Height)
                        {
                            size = new TextureSize(size.Width / 2, size.Height);
                        }
                        else
                        {
                            size = new TextureSize(size.Width, size.Height / 2);
                        }

                        // A side below 64 ends the search and keeps the last accepted size.
                        if (size.Height < 64 || size.Width < 64)
                        {
                            this._dcmOptimalSize = previousSize;
                            finish = true;
                        }
                    }
                    else
                    {
                        this._dcmOptimalSize = previousSize;
                        finish = true;
                    }
                }

                // The After row shows the last accepted run, not the rejected one.
                this.FillResultList(drawCalls, textures, colors, previousAfterDrawcalls, previousAfterTextures, previousAfterColors);

                this.lblDCMTextureSizeUsed.Text = string.Format("Using texture size {0}x{1}", this._dcmOptimalSize.Width, this._dcmOptimalSize.Height);
                // Only a finished prediction enables the Minimize button, so it always uses a size
                // chosen here.
                this.cmdMinimizeDrawcalls.Enabled = true;
                this._textureCache.RestoreState();
                this.RaiseProgressMessage(1, "Predicting drawcalls");
            }
        }

        /// <summary>
        /// Runs the real minimization on a clone with the predicted size and the same options as
        /// the prediction, then raises EditMaterials with the clone instead of _obj. Listeners, and
        /// this form through OnObjectChanged, then switch to the new model.
        /// </summary>
        private void cmdMinimizeDrawcalls_Click(object sender, EventArgs e)
        {
            this._unsavedTextureChanges = true;
            ObjectModel newObj = this._obj.Clone();
            DrawcallMinimizer minimizer = new DrawcallMinimizer(newObj, this._textureCache, new AllTextureWriter());
            minimizer.MinimizeDrawcalls(
                string.Empty,
                newObj.Name,
                false,
                TextureFormatWrite.DDS_DXT1,
                this._dcmOptimalSize,
                this.chkRepeatingTextures.Checked,
                Convert.ToInt32(this.txtBorder.Value),
                this.chkSkipAlpha.Checked,
                this.chkSkipTextures.Checked ? this._dcmSkipTextures : null,
                this.chkColorToVertex.Checked);
            this.RaiseObjectChanged(ObjectChangeLevel.EditMaterials, newObj, "Minimize drawcalls");
        }

        private void tlstiApplyTemplate_Click(object sender, EventArgs e)
        {
            // The template combo's current item is applied to each selected material.
            MaterialTemplate template = (MaterialTemplate)this.tlstiTemplates.SelectedItem;
            ListView.SelectedIndexCollection selected = this.lstMaterials.SelectedIndices;
            for (int i = 0; i < selected.Count; ++i)
            {
                // Row indexes are turned into full-model indexes because templates are applied to
                // _obj's materials.
                int index = this.GetMaterialIndex(selected[i]);
                template.Apply(this._obj, this._obj.MaterialList[index]);
            }

            // The scene graph is optimized once after all templates are applied, and the event
            // text includes the template.
            this._obj.OptimizeSceneGraph();
            this.RaiseObjectChanged(ObjectChangeLevel.EditMaterials, this._obj, "Applied material template: " + template);
        }

        private void tlistTemplateEditor_Click(object sender, EventArgs e)
        {
            // The modal editor edits _templates in place and gets the model's materials.
            using (MaterialTemplateEditor dlgTemplateEditor = new MaterialTemplateEditor(this._templates, this._obj.MaterialList))
            {
                dlgTemplateEditor.ShowDialog();
            }

            // Reassigning the same list would not refresh the combo, and under Mono it keeps its old
            // position, past the end once templates were deleted: a copy of the list is bound.
            this.tlstiTemplates.ComboBox.DataSource = null;
            this.tlstiTemplates.ComboBox.DisplayMember = "Name";
            this.tlstiTemplates.ComboBox.DataSource = this._templates.ToList();
        }

        /// <summary>
        /// Same right-click pattern as the optimize list. The texture menu actions use
        /// SelectedIndices[0], the lowest selected row, which is the clicked row when it is the
        /// only or first selection.
        /// </summary>
        private void lstTextures_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                ListViewItem item = this.lstTextures.GetItemAt(e.X, e.Y);
                if (item != null)
                {
                    item.Selected = true;
                    this.mnuTextures.Show(this.lstTextures, e.Location);
                }
            }
        }

        /// <summary>
        /// Writes the first selected texture into the texture folder in the format named by the
        /// clicked entry. The pixel size is kept, and the texture origin comes from the texture
        /// settings.
        /// </summary>
        private void convertToToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!Directory.Exists(this.tlsttTextureFolder.Text))
            {
                MessageBox.Show(@"Please select a valid and existing texture folder first", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // The menu text is the enum name that InitTextureItems gave the entry.
                TextureFormatWrite format = (TextureFormatWrite)Enum.Parse(typeof(TextureFormatWrite), sender.ToString());
                int selected = this.lstTextures.SelectedIndices[0];
                string tex = this._objRepresentation.TextureList[selected];
                ITextureImage img = TextureHelper.GetTextureImage(tex, this._obj, this._textureCache);
                if (img != null)
                {
                    TextureConverter converter = new TextureConverter(this._textureCache, this._textureWriter, this._obj);
                    TextureSettingsWrapper settings = new TextureSettingsWrapper();
                    converter.TextureOrigin = settings.TextureOriginWrite;
                    converter.ConvertTexture(img, img.Width, img.Height, this.tlsttTextureFolder.Text, format, tex, true, tex, false);
                    this.RaiseObjectChanged(ObjectChangeLevel.ChangeMaterials, this._obj, "Texture format changed");
                }
            }
        }

        /// <summary>
        /// Rebuilds the resize submenu each time it opens, with four sizes: two power-of-two steps
        /// down, one step down, one step up and two steps up. If the texture cannot be loaded, the
        /// submenu stays empty.
        /// </summary>
        private void mnuTextures_Opening(object sender, CancelEventArgs e)
        {
            this.resizeToolStripMenuItem.DropDownItems.Clear();
            int selected = this.lstTextures.SelectedIndices[0];
            string tex = this._objRepresentation.TextureList[selected];
            ITextureImage img = TextureHelper.GetTextureImage(tex, this._obj, this._textureCache);
            if (img != null)
            {
                TextureSize size = new TextureSize(img.Width, img.Height);
                this.resizeToolStripMenuItem.DropDownItems.Add(size.GetSmallerPowerOfTwo().GetSmallerPowerOfTwo().ToString(), null, this.resizeToolStripMenuItem_Click);
                this.resizeToolStripMenuItem.DropDownItems.Add(size.GetSmallerPowerOfTwo().ToString(), null, this.resizeToolStripMenuItem_Click);
                this.resizeToolStripMenuItem.DropDownItems.Add(size.GetBiggerPowerOfTwo().ToString(), null, this.resizeToolStripMenuItem_Click);
                this.resizeToolStripMenuItem.DropDownItems.Add(size.GetBiggerPowerOfTwo().GetBiggerPowerOfTwo().ToString(), null, this.resizeToolStripMenuItem_Click);
            }
        }

        /// <summary>
        /// Parses the clicked text by splitting on 'x'; for example, "512x256" gives 512 by 256.
        /// The image is resized and replaces the texture under its existing name.
        /// </summary>
        private void resizeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int selected = this.lstTextures.SelectedIndices[0];
            string tex = this._objRepresentation.TextureList[selected];
            ITextureImage img = TextureHelper.GetTextureImage(tex, this._obj, this._textureCache);
            if (img != null)
            {
                string[] parts = sender.ToString().Split(new char[] { 'x' }, StringSplitOptions.RemoveEmptyEntries);
                TextureSize newSize = new TextureSize(Convert.ToInt32(parts[0]), Convert.ToInt32(parts[1]));
                img = img.Resize(newSize.Width, newSize.Height, 0);
                TextureHelper.ReplaceTexture(this._obj, tex, tex, img, this._textureCache);
                this.RaiseObjectChanged(ObjectChangeLevel.ChangeMaterials, this._obj, "Texture size changed");
            }
        }

        /// <summary>
        /// Opens a non-modal converter window for the diffuse texture of the first selected
        /// material. Materials without textures, and textures that fail to load, open nothing.
        /// </summary>
        private void lstMaterials_DoubleClick(object sender, EventArgs e)
        {
            Material mat = this._objRepresentation.MaterialList[this.lstMaterials.SelectedIndices[0]];
            if (mat.HasTextures())
            {
                ITextureImage img = TextureHelper.GetTextureImage(mat.DiffuseTexture, this._obj, this._textureCache);
                if (img != null)
                {
                    TextureConverterForm textureConverterForm = new TextureConverterForm(img);
                    textureConverterForm.Show();
                }
            }
        }

        private void lstTextures_DoubleClick(object sender, EventArgs e)
        {
            // The row index is also the index into the representation's texture list.
            string path = this._objRepresentation.TextureList[this.lstTextures.SelectedIndices[0]];
            ITextureImage img = TextureHelper.GetTextureImage(path, this._obj, this._textureCache);
            if (img != null)
            {
                TextureConverterForm textureConverterForm = new TextureConverterForm(img);
                textureConverterForm.Show();
            }
        }

        private void cmbDCMWidth_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Width and height always move together. Setting the height index last fires
            // cmbDCMHeight_SelectedIndexChanged, which saves the height and predicts or clears the
            // result.
            ModelConverterXSettings.Default.DCMTextureWidth = Convert.ToInt32(this.cmbDCMWidth.Text);
            // If both combos already have the same index, setting the height below does not fire
            // its handler. The old result is therefore cleared here.
            this.lstResult.Clear();
            this.cmdMinimizeDrawcalls.Enabled = false;
            this.cmbDCMHeight.SelectedIndex = this.cmbDCMWidth.SelectedIndex;
        }

        /// <summary>
        /// Saves the height, then either predicts again or clears the stale result, depending on
        /// "Auto predict". Changing only the height allows a non-square maximum size; a width
        /// change makes the size square again.
        /// </summary>
        private void cmbDCMHeight_SelectedIndexChanged(object sender, EventArgs e)
        {
            ModelConverterXSettings.Default.DCMTextureHeight = Convert.ToInt32(this.cmbDCMHeight.Text);
            if (this.chkAutoPredict.Checked)
            {
                this.PredictResult();
            }
            else
            {
                this.lstResult.Clear();
                this.cmdMinimizeDrawcalls.Enabled = false;
            }
        }

        private void splitContainer2_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // The material list's column width depends on the panel width, so the list is rebuilt
            // to fit.
            this.SetProperties();
        }

        private void MaterialEditorForm_ResizeEnd(object sender, EventArgs e)
        {
            if (this._formResized)
            {
                // Rebuilds the visible tab so that column widths fit the new size. The flag is
                // then cleared whether or not a rebuild happened.
                this.tabMat_SelectedIndexChanged(sender, e);
            }

            this._formResized = false;
        }

        private void cmdPredictDrawcalls_Click(object sender, EventArgs e)
        {
            this.PredictResult();
        }

        /// <summary>
        /// Matches the model's textures against files in the chosen folder, after checking that the
        /// folder exists.
        /// </summary>
        private void tlstiMatchTextures_Click(object sender, EventArgs e)
        {
            if (Directory.Exists(this.tlsttTextureFolder.Text))
            {
                TextureMatcher matcher = new TextureMatcher(this._textureCache);
                matcher.TextureFolder = this.tlsttTextureFolder.Text;
                matcher.Perform(this._obj, null);
                this.RaiseObjectChanged(ObjectChangeLevel.ChangeMaterials, this._obj, "Matched textures");
            }
            else
            {
                MessageBox.Show(@"Please select a valid and existing texture folder first", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void MaterialEditorForm_SizeChanged(object sender, EventArgs e)
        {
            this._formResized = true;
        }

        /// <summary>
        /// This option changes the prediction input, so the result is either recalculated or
        /// cleared.
        /// </summary>
        private void chkRepeatingTextures_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chkAutoPredict.Checked)
            {
                this.PredictResult();
            }
            else
            {
                this.lstResult.Clear();
                this.cmdMinimizeDrawcalls.Enabled = false;
            }
        }

        private void lstTextures_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            // The list passes a null Label when an edit is cancelled, and nothing changes then.
            if (e.Label != null)
            {
                this._unsavedTextureChanges = true;
                // e.Item is the row index, which is the index into the representation's
                // TextureList.
                string tex = this._objRepresentation.TextureList[e.Item];
                ITextureImage img = TextureHelper.GetTextureImage(tex, this._obj, this._textureCache);
                // Renames the texture in the model from the old name to the typed label.
                TextureHelper.ReplaceTexture(this._obj, tex, e.Label, img, this._textureCache);
                this.RaiseObjectChanged(ObjectChangeLevel.ChangeMaterials, this._obj, @"Rename texture");
                // The edit is cancelled so the list does not store the typed text itself.
                // SetTextures then rebuilds the row from the renamed model.
                e.CancelEdit = true;
                this.SetTextures();
            }
        }

        /// <summary>
        /// Puts the model name in front of each texture's file name. For example, model "Hangar"
        /// with texture "tex\roof.dds" gives "Hangar_roof.dds", without the folder part. Textures
        /// from every representation are renamed, and one event is raised at the end.
        /// </summary>
        private void tlstiPrefixTextures_Click_1(object sender, EventArgs e)
        {
            this._unsavedTextureChanges = true;
            foreach (string tex in this._obj.TextureList)
            {
                ITextureImage img = TextureHelper.GetTextureImage(tex, this._obj, this._textureCache);
                string name = string.Format(@"{0}_{1}", this._obj.Name, Path.GetFileName(tex));
                TextureHelper.ReplaceTexture(this._obj, tex, name, img, this._textureCache);
            }

            this.RaiseObjectChanged(ObjectChangeLevel.ChangeMaterials, this._obj, @"Prefix texture names");
        }

        /// <summary>
        /// Resizes each loadable texture that is not already a power of two to its preferred
        /// power-of-two size, keeping the name. Textures that fail to load are skipped.
        /// </summary>
        private void tlstiAllPowerTwo_Click(object sender, EventArgs e)
        {
            this._unsavedTextureChanges = true;
            foreach (string tex in this._obj.TextureList)
            {
                ITextureImage img = TextureHelper.GetTextureImage(tex, this._obj, this._textureCache);
                if (img != null)
                {
                    TextureSize size = new TextureSize(img.Width, img.Height);
                    if (!size.IsPowerOfTwo())
                    {
                        TextureSize newSize = size.GetPreferedPowerOfTwo();
                        img = img.Resize(newSize.Width, newSize.Height, 0);
                        TextureHelper.ReplaceTexture(this._obj, tex, tex, img, this._textureCache);
                    }
                }
            }

            this.RaiseObjectChanged(ObjectChangeLevel.ChangeMaterials, this._obj, "Resize to power of two");
        }

        /// <summary>
        /// The border can be 0 to 5 pixels (default 1), as set in the designer. A change either
        /// recalculates the prediction or clears it.
        /// </summary>
        private void txtBorder_ValueChanged(object sender, EventArgs e)
        {
            if (this.chkAutoPredict.Checked)
            {
                this.PredictResult();
            }
            else
            {
                this.lstResult.Clear();
                this.cmdMinimizeDrawcalls.Enabled = false;
            }
        }

        private void GrdPropertiesSelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            // _lastProperty is updated only when the grid moves from one selected item to another.
            if (this.grdProperties.SelectedGridItem != null && e.OldSelection != null)
            {
                this._lastProperty = this.grdProperties.SelectedGridItem;
            }
        }

        private void TlstiViewModeSelectedIndexChanged(object sender, EventArgs e)
        {
            // The mode is saved to settings, and the grid is rebuilt by calling the selection
            // handler directly with null event args.
            ModelConverterXSettings.Default.LastMaterialViewMode = (MaterialViewMode)this.tlstiViewMode.ComboBox.SelectedItem;
            this.lstMaterials_SelectedIndexChanged(this, null);
        }

        /// <summary>
        /// Flips the first selected texture vertically and replaces it under the same name.
        /// </summary>
        private void FlipVerticalToolStripMenuItemClick(object sender, EventArgs e)
        {
            int selected = this.lstTextures.SelectedIndices[0];
            string tex = this._objRepresentation.TextureList[selected];
            ITextureImage img = TextureHelper.GetTextureImage(tex, this._obj, this._textureCache);
            if (img != null)
            {
                img = img.VerticalFlip();
                TextureHelper.ReplaceTexture(this._obj, tex, tex, img, this._textureCache);
                this.RaiseObjectChanged(ObjectChangeLevel.EditTexture, this._obj, "Texture vertical flip");
            }
        }

        private void RemoveAlphaToolStripMenuItemClick(object sender, EventArgs e)
        {
            int selected = this.lstTextures.SelectedIndices[0];
            string tex = this._objRepresentation.TextureList[selected];
            ITextureImage img = TextureHelper.GetTextureImage(tex, this._obj, this._textureCache);
            if (img != null)
            {
                // Sets every pixel's alpha to 255 on the image in place, then stores that image
                // under the same texture name.
                img.SetChannel(TextureChannel.A, byte.MaxValue);
                TextureHelper.ReplaceTexture(this._obj, tex, tex, img, this._textureCache);
                this.RaiseObjectChanged(ObjectChangeLevel.EditTexture, this._obj, "Remove alpha channel");
            }
        }

        private void NormalMapFSNormalMapToolStripMenuItemClick(object sender, EventArgs e)
        {
            int selected = this.lstTextures.SelectedIndices[0];
            string tex = this._objRepresentation.TextureList[selected];
            ITextureImage img = TextureHelper.GetTextureImage(tex, this._obj, this._textureCache);
            if (img != null)
            {
                // Converts a normal map with NormalMapCreator and keeps the texture name. The
                // handler below does the reverse.
                img = NormalMapCreator.ConvertTextureImage(img);
                TextureHelper.ReplaceTexture(this._obj, tex, tex, img, this._textureCache);
                this.RaiseObjectChanged(ObjectChangeLevel.EditTexture, this._obj, "Normal map to FS normal map");
            }
        }

        private void FSNormalMapNormalMapToolStripMenuItemClick(object sender, EventArgs e)
        {
            int selected = this.lstTextures.SelectedIndices[0];
            string tex = this._objRepresentation.TextureList[selected];
            ITextureImage img = TextureHelper.GetTextureImage(tex, this._obj, this._textureCache);
            if (img != null)
            {
                img = NormalMapCreator.ConvertTextureImageBack(img);
                TextureHelper.ReplaceTexture(this._obj, tex, tex, img, this._textureCache);
                this.RaiseObjectChanged(ObjectChangeLevel.EditTexture, this._obj, "FS normal map to normal map");
            }
        }

        private void ConvertMaterialsFromFSToAeroFlyToolStripMenuItemClick(object sender, EventArgs e)
        {
            // Converts every material of the model with MaterialConverter, then raises an
            // EditTexture change.
            var converter = new MaterialConverter(this._textureCache, this._obj);
            converter.Fs2AeroFly();
            this.RaiseObjectChanged(ObjectChangeLevel.EditTexture, this._obj, "Material convert FS to AeroFly");
        }

        /// <summary>
        /// The split button's main part only opens the drop-down, so a conversion direction must be
        /// picked from the list.
        /// </summary>
        private void MnuConvertButtonClick(object sender, EventArgs e)
        {
            this.mnuConvert.ShowDropDown();
        }

        private void ConvertMaterialsFromFSToXPlaneToolStripMenuItemClick(object sender, EventArgs e)
        {
            var converter = new MaterialConverter(this._textureCache, this._obj);
            converter.Fs2XPlane();
            this.RaiseObjectChanged(ObjectChangeLevel.EditTexture, this._obj, "Material convert FS to X-Plane");
        }

        private void AeroFlyToFSToolStripMenuItemClick(object sender, EventArgs e)
        {
            var converter = new MaterialConverter(this._textureCache, this._obj);
            converter.AeroFly2Fs();
            this.RaiseObjectChanged(ObjectChangeLevel.EditTexture, this._obj, "Material convert AeroFly to FS");
        }

        private void XPlaneToFSToolStripMenuItemClick(object sender, EventArgs e)
        {
            var converter = new MaterialConverter(this._textureCache, this._obj);
            converter.XPlane2Fs();
            this.RaiseObjectChanged(ObjectChangeLevel.EditTexture, this._obj, "Material convert X-Plane to FS");
        }

        private void FStoMSFSToolStripMenuItemClick(object sender, EventArgs e)
        {
            var converter = new MaterialConverter(this._textureCache, this._obj);
            converter.Fs2Msfs();
            // Besides converting the materials, the model's texture layout style is set to Msfs.
            this._obj.TextureLayoutStyle = TextureLayoutStyle.Msfs;
            this.RaiseObjectChanged(ObjectChangeLevel.EditTexture, this._obj, "Material convert FS to MSFS");
        }

        private void MSFSToFSToolStripMenuItemClick(object sender, EventArgs e)
        {
            var converter = new MaterialConverter(this._textureCache, this._obj);
            converter.Msfs2Fs();
            // The reverse conversion sets the texture layout style back to Default.
            this._obj.TextureLayoutStyle = TextureLayoutStyle.Default;
            this.RaiseObjectChanged(ObjectChangeLevel.EditTexture, this._obj, "Material convert MSFS to FS");
        }

        /// <summary>
        /// The dialog starts with the current skip list. The list and its label are replaced only
        /// when the dialog returns OK.
        /// </summary>
        private void cmdSkipTextures_Click(object sender, EventArgs e)
        {
            using var frm = new TextureSelectForm(this._obj, this._dcmSkipTextures, this._textureCache);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                this._dcmSkipTextures = frm.SelectedTextures;
                this.UpdateSkipTexturesLabel();
            }
        }

        private void resizeMultipleOfFourToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int selected = this.lstTextures.SelectedIndices[0];
            string tex = this._objRepresentation.TextureList[selected];
            ITextureImage img = TextureHelper.GetTextureImage(tex, this._obj, this._textureCache);
            if (img != null)
            {
                // Resizes the first selected texture to its preferred multiple-of-four size and
                // keeps its name.
                TextureSize newSize = new TextureSize(img);
                newSize = newSize.GetPreferedMultipleOfFour();
                img = img.Resize(newSize.Width, newSize.Height, 0);
                TextureHelper.ReplaceTexture(this._obj, tex, tex, img, this._textureCache);
                this.RaiseObjectChanged(ObjectChangeLevel.ChangeMaterials, this._obj, "Texture size changed");
            }
        }

        /// <summary>
        /// Like the power-of-two button, but it changes only textures that are not already a
        /// multiple of four.
        /// </summary>
        private void tlstiAllMultipleFour_Click(object sender, EventArgs e)
        {
            this._unsavedTextureChanges = true;
            foreach (string tex in this._obj.TextureList)
            {
                ITextureImage img = TextureHelper.GetTextureImage(tex, this._obj, this._textureCache);
                if (img != null)
                {
                    TextureSize size = new TextureSize(img.Width, img.Height);
                    if (!size.IsMultipleOfFour())
                    {
                        TextureSize newSize = size.GetPreferedMultipleOfFour();
                        img = img.Resize(newSize.Width, newSize.Height, 0);
                        TextureHelper.ReplaceTexture(this._obj, tex, tex, img, this._textureCache);
                    }
                }
            }

            this.RaiseObjectChanged(ObjectChangeLevel.ChangeMaterials, this._obj, "Resize to multiple of four");
        }

        /// <summary>
        /// A find-and-replace over texture names using the dialog's two texts. Nothing changes
        /// unless the dialog returns OK.
        /// </summary>
        private void tlstiRenameTextures_Click(object sender, EventArgs e)
        {
            TextureRenameForm frm = new TextureRenameForm();
            if (frm.ShowDialog() == DialogResult.OK)
            {
                RenameTextures renamer = new RenameTextures(this._textureCache);
                renamer.RenameMode = RenameTextureMode.FindAndReplace;
                renamer.FindText = frm.FindText;
                renamer.ReplaceWithText = frm.ReplaceWithText;
                renamer.Perform(this._obj, null);
                this.RaiseObjectChanged(ObjectChangeLevel.ChangeMaterials, this._obj, "Renamed textures");
            }
        }

        private void makeBlueChannelWhiteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int selected = this.lstTextures.SelectedIndices[0];
            string tex = this._objRepresentation.TextureList[selected];
            ITextureImage img = TextureHelper.GetTextureImage(tex, this._obj, this._textureCache);
            if (img != null)
            {
                // Sets every pixel's blue channel to 255 in place, then stores the image under the
                // same texture name.
                img.SetChannel(TextureChannel.B, byte.MaxValue);
                TextureHelper.ReplaceTexture(this._obj, tex, tex, img, this._textureCache);
                this.RaiseObjectChanged(ObjectChangeLevel.EditTexture, this._obj, "Normal map blue channel set to white");
            }
        }

        private void writeMSFS2024XMLFilesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Toggles the option. It is read and saved to settings when textures are saved.
            this.writeMSFS2024XMLFilesToolStripMenuItem.Checked = !this.writeMSFS2024XMLFilesToolStripMenuItem.Checked;
        }
    }
}
