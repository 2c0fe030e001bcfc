/*
 * A wizard window that takes a loaded object model, converts its textures and writes it out as a
 * scenery file under a chosen output folder. It reads and writes no model files itself. It raises
 * ImportObject, ObjectChanged and ExportScenery through the EventDistributor singleton, and gets
 * the current scenery back through OnSceneryChanged, which stores it in _scenery. The Convert
 * button runs a fixed sequence: validate the input, check the writer settings, remember the
 * folder, create the scenery and texture subfolders, optionally merge textures, convert textures,
 * then request the export. The version radio buttons pick both the texture format and which writer
 * description is exported with.
 */
using EvviRex.Interfaces.Events;
using EvviRex.Interfaces.Interfaces;
using EvviRex.Object.DataModel;
using EvviRex.Object.Processor;
using EvviRex.Object.Writer;
using EvviRex.Texture.Object;
using EvviRex.Texture.Writer;
using EvviRex.Utils;
using EvviRex.Utils.FS;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace EvviRex.ModelConverterX
{
   /// <summary>
   /// Implements the event interfaces so the distributor can route requests out of the form and
   /// scenery changes into it. Registration happens in the constructor and is undone on
   /// FormClosing.
   /// </summary>
   public class ConvertWizardForm : FormMemory, ITransmitImportObject, ITransmitExportScenery, IReceiveSceneryChanged, ITransmitObjectChanged
   {
      private GroupBox groupBox1;
      private CheckBox chkOverwriteExistingTextures;
      private CheckBox chkMinimizeAmountTextures;
      private CheckBox chkPrefixTextureNames;
      private GroupBox groupBox2;
      private RadioButton optFSX;
      private RadioButton optFS2004;
      private Label label4;
      private Label label3;
      private TextBox txtOutputName;
      private Button cmdOutputBrowse;
      private TextBox txtOutputFolder;
      private Label label2;
      private GroupBox groupBox3;
      private Button cmdInputBrowse;
      private TextBox txtInput;
      private Label label1;
      private Button cmdConvert;
      private RadioButton optP3Dv2;
      private RadioButton optP3Dv3;
      private RadioButton optP3Dv1;
      private RadioButton optP3Dv4;
      private GroupBox groupBox4;
      private LocationControl locationControl1;
      private CheckBox chkNoCrash;
      private CheckBox chkNoAutogenSuppression;
      private ComboBox cmbTextureSize;
      private RadioButton optP3Dv44;
      /// <summary>
      /// The last scenery with an active model seen by OnSceneryChanged, and null before that.
      /// Every conversion step reads it, and ValidateInput checks it before any of them run.
      /// </summary>
      private Scenery _scenery;
      private readonly ITextureCache _textureCache;
      private readonly ITextureWriter _textureWriter;
      /// <summary>
      /// Supplies the file filter for the input dialog; _sceneryWriterInfo instead maps a writer
      /// description to the exporter index sent with ExportScenery.
      /// </summary>
      private readonly IReaderWriterInfo _objectReaderInfo;
      private readonly IReaderWriterInfo _sceneryWriterInfo;
      public event ImportObject ImportObject;
      public event ExportScenery ExportScenery;
      public event ObjectChanged ObjectChanged;
      #region EventDistribution
      /// <summary>
      /// The three Raise methods use null-conditional invocation, so raising with no subscriber
      /// does nothing.
      /// </summary>
      private void RaiseImportObject(string filename)
      {
         ImportObject?.Invoke(filename);
      }
      private void RaiseExportScenery(ExporterParametersScenery param)
      {
         ExportScenery?.Invoke(param);
      }

      private void RaiseObjectChanged(ObjectChangeLevel level, EvviRex.Object.DataModel.ObjectModel obj, string changeDescription)
      {
         // Passes this form as the sender argument alongside level, model and description.
         ObjectChanged?.Invoke(level, obj, this, changeDescription);
      }

      public void OnSceneryChanged(SceneryChangeLevel level, object scenery)
      {
         // The scenery argument must be null or a Scenery: any other type makes the as-cast yield
         // null and the property access throw. A null scenery or a missing active model clears
         // both text boxes but leaves _scenery unchanged.
         if ((scenery == null) || ((scenery as EvviRex.Object.DataModel.Scenery).ActiveObjectModel == null)) { txtInput.Text = ""; this.txtOutputName.Text = ""; }
         else
         {
            _scenery = (scenery as Scenery);
            txtInput.Text = _scenery.ActiveObjectModel.FilePath;
            this.txtOutputName.Text = _scenery.ActiveObjectModel.Name;
            foreach (string tex in _scenery.ActiveObjectModel.TextureList)
            {
               // The prefix box is only ever switched on here, never off. One texture name
               // starting with "texture" in any letter case, e.g. "Texture_wall.dds", is enough,
               // and a later model without such names keeps the earlier tick.
               if (tex.ToLower().StartsWith("texture")) this.chkPrefixTextureNames.Checked = true;
            }
         }
      }
      #endregion
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// InitializeComponent must run before SetupOptions, which writes to the controls it creates.
      /// Registering last means distributor events arrive only once the services and controls are
      /// set.
      /// </summary>
      public ConvertWizardForm(ITextureCache textureCache, ITextureWriter textureWriter, IReaderWriterInfo objectReaderInfo, IReaderWriterInfo sceneryWriterInfo)
      : base(357, 643)
      {
         //
         // Required for Windows Form Designer support
         //
         InitializeComponent();
         _textureCache = textureCache;
         _textureWriter = textureWriter;
         _objectReaderInfo = objectReaderInfo;
         _sceneryWriterInfo = sceneryWriterInfo;
         SetupOptions();
         EventDistributor.Instance.RegisterComponent(this);
      }
      private void SetupOptions()
      {
         // At most one branch runs: the preferred version, and only if its install folder exists.
         // That branch enables its radio button and proposes that folder's "Addon scenery"
         // subfolder. If no branch matches, the folder stays empty unless a saved folder exists.
         Utils.FS.FsUtilsSettingsWrapper utils = new FsUtilsSettingsWrapper();

         // initialize radio buttons and output folder
         if ((utils.PreferredFsVersion == FsVersion.MicrosoftFlightSimulatorX)
                  && (Directory.Exists(utils.FsxPath)))
         {
            optFSX.Enabled = true;
            txtOutputFolder.Text = utils.FsxPath + "\\Addon scenery";
         }
         else if ((utils.PreferredFsVersion == FsVersion.LockheedMartinPrepar3DV1)
               && (Directory.Exists(utils.P3DPath)))
         {
            optP3Dv1.Enabled = true;
            txtOutputFolder.Text = utils.P3DPath + "\\Addon scenery";
         }
         else if ((utils.PreferredFsVersion == FsVersion.LockheedMartinPrepar3DV2)
               && (Directory.Exists(utils.P3Dv2Path)))
         {
            optP3Dv2.Enabled = true;
            txtOutputFolder.Text = utils.P3Dv2Path + "\\Addon scenery";
         }
         else if ((utils.PreferredFsVersion == FsVersion.LockheedMartinPrepar3DV3)
          && (Directory.Exists(utils.P3Dv3Path)))
         {
            optP3Dv3.Enabled = true;
            txtOutputFolder.Text = utils.P3Dv3Path + "\\Addon scenery";
         }
         else if ((utils.PreferredFsVersion == FsVersion.LockheedMartinPrepar3DV4)
          && (Directory.Exists(utils.P3Dv4Path)))
         {
            optP3Dv4.Enabled = true;
            txtOutputFolder.Text = utils.P3Dv4Path + "\\Addon scenery";
         }
         else if ((utils.PreferredFsVersion == FsVersion.LockheedMartinPrepar3DV44)
          && (Directory.Exists(utils.P3Dv4Path)))
         {
            optP3Dv44.Enabled = true;
            txtOutputFolder.Text = utils.P3Dv4Path + "\\Addon scenery";
         }
         else if ((utils.PreferredFsVersion == FsVersion.LockheedMartinPrepar3DV5)
          && (Directory.Exists(utils.P3Dv5Path)))
         {
            optP3Dv44.Enabled = true;
            txtOutputFolder.Text = utils.P3Dv5Path + "\\Addon scenery";
         }
         else if ((utils.PreferredFsVersion == FsVersion.LockheedMartinPrepar3DV6)
          && (Directory.Exists(utils.P3Dv6Path)))
         {
            optP3Dv44.Enabled = true;
            txtOutputFolder.Text = utils.P3Dv6Path + "\\Addon scenery";
         }
         else if ((utils.PreferredFsVersion == FsVersion.MicrosoftFlightSimulator2004)
              && (Directory.Exists(utils.Fs2004Path)))
         {
            optFS2004.Enabled = true;
            txtOutputFolder.Text = utils.Fs2004Path + "\\Addon scenery";
         }
         // last configured output folder overwrites standard one
         if (Directory.Exists(ModelConverterXSettings.Default.LastWizardOutputFolder.Trim()))
         {
            txtOutputFolder.Text = ModelConverterXSettings.Default.LastWizardOutputFolder;
         }

         // initialize combo with texture sizes
         cmbTextureSize.Items.Clear();
         // Items are boxed ints, so the assignment of 1024 below finds the equal boxed item by
         // value and selects it. MinimizeTextureAmount reads the selection back with
         // Convert.ToInt32.
         cmbTextureSize.Items.Add(128);
         cmbTextureSize.Items.Add(256);
         cmbTextureSize.Items.Add(512);
         cmbTextureSize.Items.Add(1024);
         cmbTextureSize.Items.Add(2048);
         cmbTextureSize.Items.Add(4096);
         cmbTextureSize.SelectedItem = 1024;

      }




      private void cmdInputBrowse_Click(object sender, System.EventArgs e)
      {
         // A null filename ends the handler with the text box and the model untouched.
         string filename = CommonDialogs.SelectFileToImport(_objectReaderInfo.GetFilterString());
         if (filename == null) return;
         txtInput.Text = filename;

         // clear model
         RaiseObjectChanged(ObjectChangeLevel.DeleteModel, null, "Clear object");

         // load file
         RaiseImportObject(filename);
      }
      private void cmdConvert_Click(object sender, EventArgs e)
      {
         // Either check returning false aborts before the folder is remembered or anything is
         // created. ValidateInput shows its own warning; CheckSettings returns the writer's
         // verdict for the selected version.
         if (false == ValidateInput()) return;
         if (false == CheckSettings()) return;

         // set last output path
         ModelConverterXSettings.Default.LastWizardOutputFolder = txtOutputFolder.Text;
         EnsureFoldersExist(txtOutputFolder.Text);

         // Runs before ConvertTextures and ConvertObject, which both read
         // _scenery.ActiveObjectModel after the minimizer has been given it.
         MinimizeTextureAmount();

         // convert all texture files
         ConvertTextures();

         // convert object
         ConvertObject();
         // Raised after the export request, reporting the active model as replaced.
         RaiseObjectChanged(ObjectChangeLevel.ObjectReplaced, _scenery.ActiveObjectModel, "Convert and place object");
      }
      /*
       * if target directories do not exist, create them
       */
      private void EnsureFoldersExist(string outputDir)
      {
         // Compares existing subfolder names in lower case, so a folder named "Scenery" or
         // "TEXTURE" counts as present and only missing ones are created. outputDir must exist,
         // which ValidateInput has already checked.
         string[] dirs = Directory.GetDirectories(outputDir);
         List<string> subdirs = new List<string>();
         foreach (string dir in dirs)
         {
            subdirs.Add(Path.GetFileName(dir).ToLower());
         }
         if (subdirs.Contains("scenery") == false) { Directory.CreateDirectory(outputDir + @"\scenery"); }
         if (subdirs.Contains("texture") == false) { Directory.CreateDirectory(outputDir + @"\texture"); }
      }
      private bool ValidateInput()
      {
         // Checks stop at the first failure, so the user sees one warning at a time, in the order
         // model, folder, name.
         if (_scenery == null || _scenery.ActiveObjectModel == null)
         {
            System.Windows.Forms.MessageBox.Show("You need to load an object first", Application.ProductName,
                                                                                     MessageBoxButtons.OK,
                                                                                     MessageBoxIcon.Warning);
            return false;
         }
         else if (Directory.Exists(txtOutputFolder.Text) == false)
         {
            System.Windows.Forms.MessageBox.Show("Please select an output folder first", Application.ProductName,
                                                                                      MessageBoxButtons.OK,
                                                                                      MessageBoxIcon.Warning);
            return false;
         }
         else if (this.txtOutputName.Text.Length == 0)
         {
            System.Windows.Forms.MessageBox.Show("Please enter an output name first", Application.ProductName,
                                                                                      MessageBoxButtons.OK,
                                                                                      MessageBoxIcon.Warning);
            return false;
         }
         else return true;
      }

      private bool CheckSettings()
      {
         // The writer is built only to ask about its settings. The second argument is 0 for
         // optFS2004, 2 for P3Dv2 or v3, 3 for v4, 4 for v4.4, and 1 for anything else, including
         // optFSX and optP3Dv1. ConvertObject uses the same numbering to pick the Descriptions
         // entry.
         BglXWriter testWriter = new BglXWriter(_textureCache);
         if (optFS2004.Checked) return testWriter.CheckSettingsCorrectForUsage(true, 0);
         else if (optP3Dv2.Checked || optP3Dv3.Checked) return testWriter.CheckSettingsCorrectForUsage(true, 2);
         else if (optP3Dv4.Checked) return testWriter.CheckSettingsCorrectForUsage(true, 3);
         else if (optP3Dv44.Checked) return testWriter.CheckSettingsCorrectForUsage(true, 4);
         else return testWriter.CheckSettingsCorrectForUsage(true, 1);
      }

      private void ConvertObject()
      {
         // E.g. folder D:\out and name tower give D:\out\scenery\tower.bgl, inside the subfolder
         // EnsureFoldersExist made.
         string filename = txtOutputFolder.Text + "\\scenery\\" + this.txtOutputName.Text + ".bgl";

         // choose exporter
         int exporterIndex;
         BglXWriter exporter = new BglXWriter(_textureCache);
         // The chosen description string is turned into a position in _sceneryWriterInfo, and that
         // position is what ExportScenery receives.
         if (optFSX.Checked || optP3Dv1.Checked)
         {
            exporterIndex = _sceneryWriterInfo.GetIndexOf(exporter.Descriptions[1]);
         }
         else if (optP3Dv2.Checked || optP3Dv3.Checked)
         {
            exporterIndex = _sceneryWriterInfo.GetIndexOf(exporter.Descriptions[2]);
         }
         else if (optP3Dv4.Checked)
         {
            exporterIndex = _sceneryWriterInfo.GetIndexOf(exporter.Descriptions[3]);
         }
         else if (optP3Dv44.Checked)
         {
            exporterIndex = _sceneryWriterInfo.GetIndexOf(exporter.Descriptions[4]);
         }
         else
         {
            exporterIndex = _sceneryWriterInfo.GetIndexOf(exporter.Descriptions[0]);
         }


         ((GenericPlacement)_scenery.ActiveObjectPlacement).NoAutogenSuppresion = chkNoAutogenSuppression.Checked;
         ((GenericPlacement)_scenery.ActiveObjectPlacement).NoCrash = chkNoCrash.Checked;

         ExporterParametersScenery par = new ExporterParametersScenery()
         {
            FileName = filename,
            ExporterIndex = exporterIndex,
            Scenery = _scenery
         };
         // Writing the .bgl is left to whatever handles ExportScenery; with no subscriber, no
         // object file is produced.
         RaiseExportScenery(par);
      }
      private TextureFormatWrite GetTexFormat()
      {
         // optFS2004 gets BMP and every other version gets DDS_DXT1. Conversion and minimizing
         // both call this, so they write the same format.
         return (optFS2004.Checked ? TextureFormatWrite.BMP : TextureFormatWrite.DDS_DXT1);
      }
      private void ConvertTextures()
      {
         string textureFolder = GetTextureFolder();
         TextureConverter converter = new TextureConverter(_textureCache, _textureWriter, _scenery.ActiveObjectModel);
         TextureFormatWrite outputFormat = GetTexFormat();
         // Textures go to the texture subfolder, with the output name passed for prefixing when
         // the box is ticked. The size type here is fixed at X1024x1024; cmbTextureSize reaches
         // only the minimizer.
         converter.ConvertAllTextures(textureFolder,
                                      chkPrefixTextureNames.Checked,
                                      this.txtOutputName.Text,
                                      chkOverwriteExistingTextures.Checked,
                                      TextureSizeType.X1024x1024,
                                      outputFormat, false);
      }

      private string GetTextureFolder()
      {
         return txtOutputFolder.Text + "\\texture";
      }

      private void MinimizeTextureAmount()
      {
         if (chkMinimizeAmountTextures.Checked)
         {
            DrawcallMinimizer minimizer = new DrawcallMinimizer(_scenery.ActiveObjectModel, _textureCache, new AllTextureWriter());
            string outputFolder = GetTextureFolder();
            TextureFormatWrite outputFormat = GetTexFormat();
            // A selected 2048 gives a 2048 by 2048 maximum. With no selected item,
            // Convert.ToInt32(null) returns 0.
            int texSize = Convert.ToInt32(cmbTextureSize.SelectedItem);
            TextureSize maxTexSize = new TextureSize(texSize, texSize);
            minimizer.MinimizeDrawcalls(outputFolder,
                                        this.txtOutputName.Text,
                                        false,
                                        outputFormat,
                                        maxTexSize,
                                        true,
                                        0,
                                        false,
                                        null,
                                        false);
         }
      }

      private void cmdOutputBrowse_Click(object sender, EventArgs e)
      {
         using (System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog())
         {
            // The dialog starts at the saved folder only while it exists. Cancelling leaves the
            // text box as it was.
            if (Directory.Exists(ModelConverterXSettings.Default.LastWizardOutputFolder.Trim()))
            {
               dlg.SelectedPath = ModelConverterXSettings.Default.LastWizardOutputFolder;
            }

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
               txtOutputFolder.Text = dlg.SelectedPath;
            }
         }
      }

      private void ConvertWizardForm_FormClosing(object sender, FormClosingEventArgs e)
      {
         // Pairs with the registration in the constructor, so the distributor stops sending
         // scenery changes to a closed form.
         EventDistributor.Instance.UnRegisterComponent(this);
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         // The designer container is released only on explicit disposal, not from a finalizer
         // path.
         if (disposing)
         {
            if (components != null)
            {
               components.Dispose();
            }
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
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConvertWizardForm));
         this.groupBox1 = new System.Windows.Forms.GroupBox();
         this.cmbTextureSize = new System.Windows.Forms.ComboBox();
         this.chkNoCrash = new System.Windows.Forms.CheckBox();
         this.chkNoAutogenSuppression = new System.Windows.Forms.CheckBox();
         this.chkOverwriteExistingTextures = new System.Windows.Forms.CheckBox();
         this.chkMinimizeAmountTextures = new System.Windows.Forms.CheckBox();
         this.chkPrefixTextureNames = new System.Windows.Forms.CheckBox();
         this.groupBox2 = new System.Windows.Forms.GroupBox();
         this.optP3Dv44 = new System.Windows.Forms.RadioButton();
         this.optP3Dv4 = new System.Windows.Forms.RadioButton();
         this.optP3Dv1 = new System.Windows.Forms.RadioButton();
         this.optP3Dv3 = new System.Windows.Forms.RadioButton();
         this.optP3Dv2 = new System.Windows.Forms.RadioButton();
         this.optFSX = new System.Windows.Forms.RadioButton();
         this.optFS2004 = new System.Windows.Forms.RadioButton();
         this.label4 = new System.Windows.Forms.Label();
         this.label3 = new System.Windows.Forms.Label();
         this.txtOutputName = new System.Windows.Forms.TextBox();
         this.cmdOutputBrowse = new System.Windows.Forms.Button();
         this.txtOutputFolder = new System.Windows.Forms.TextBox();
         this.label2 = new System.Windows.Forms.Label();
         this.groupBox3 = new System.Windows.Forms.GroupBox();
         this.cmdInputBrowse = new System.Windows.Forms.Button();
         this.txtInput = new System.Windows.Forms.TextBox();
         this.label1 = new System.Windows.Forms.Label();
         this.cmdConvert = new System.Windows.Forms.Button();
         this.groupBox4 = new System.Windows.Forms.GroupBox();
         this.locationControl1 = new LocationControl();
         this.groupBox1.SuspendLayout();
         this.groupBox2.SuspendLayout();
         this.groupBox3.SuspendLayout();
         this.groupBox4.SuspendLayout();
         this.SuspendLayout();
         // 
         // groupBox1
         // 
         this.groupBox1.Controls.Add(this.cmbTextureSize);
         this.groupBox1.Controls.Add(this.chkNoCrash);
         this.groupBox1.Controls.Add(this.chkNoAutogenSuppression);
         this.groupBox1.Controls.Add(this.chkOverwriteExistingTextures);
         this.groupBox1.Controls.Add(this.chkMinimizeAmountTextures);
         this.groupBox1.Controls.Add(this.chkPrefixTextureNames);
         this.groupBox1.Location = new System.Drawing.Point(7, 475);
         this.groupBox1.Name = "groupBox1";
         this.groupBox1.Size = new System.Drawing.Size(325, 94);
         this.groupBox1.TabIndex = 11;
         this.groupBox1.TabStop = false;
         this.groupBox1.Text = "Options";
         // 
         // cmbTextureSize
         // 
         this.cmbTextureSize.FormattingEnabled = true;
         this.cmbTextureSize.Location = new System.Drawing.Point(188, 38);
         this.cmbTextureSize.Name = "cmbTextureSize";
         this.cmbTextureSize.Size = new System.Drawing.Size(99, 23);
         this.cmbTextureSize.TabIndex = 5;
         // 
         // chkNoCrash
         // 
         this.chkNoCrash.AutoSize = true;
         this.chkNoCrash.Location = new System.Drawing.Point(189, 65);
         this.chkNoCrash.Name = "chkNoCrash";
         this.chkNoCrash.Size = new System.Drawing.Size(73, 19);
         this.chkNoCrash.TabIndex = 4;
         this.chkNoCrash.Text = "No crash";
         this.chkNoCrash.UseVisualStyleBackColor = true;
         // 
         // chkNoAutogenSuppression
         // 
         this.chkNoAutogenSuppression.AutoSize = true;
         this.chkNoAutogenSuppression.Location = new System.Drawing.Point(6, 65);
         this.chkNoAutogenSuppression.Name = "chkNoAutogenSuppression";
         this.chkNoAutogenSuppression.Size = new System.Drawing.Size(155, 19);
         this.chkNoAutogenSuppression.TabIndex = 3;
         this.chkNoAutogenSuppression.Text = "No autogen suppression";
         this.chkNoAutogenSuppression.UseVisualStyleBackColor = true;
         // 
         // chkOverwriteExistingTextures
         // 
         this.chkOverwriteExistingTextures.AutoSize = true;
         this.chkOverwriteExistingTextures.Location = new System.Drawing.Point(6, 19);
         this.chkOverwriteExistingTextures.Name = "chkOverwriteExistingTextures";
         this.chkOverwriteExistingTextures.Size = new System.Drawing.Size(164, 19);
         this.chkOverwriteExistingTextures.TabIndex = 2;
         this.chkOverwriteExistingTextures.Text = "Overwrite existing textures";
         this.chkOverwriteExistingTextures.UseVisualStyleBackColor = true;
         // 
         // chkMinimizeAmountTextures
         // 
         this.chkMinimizeAmountTextures.AutoSize = true;
         this.chkMinimizeAmountTextures.Location = new System.Drawing.Point(5, 42);
         this.chkMinimizeAmountTextures.Name = "chkMinimizeAmountTextures";
         this.chkMinimizeAmountTextures.Size = new System.Drawing.Size(178, 19);
         this.chkMinimizeAmountTextures.TabIndex = 1;
         this.chkMinimizeAmountTextures.Text = "Minimize number of textures";
         this.chkMinimizeAmountTextures.UseVisualStyleBackColor = true;
         // 
         // chkPrefixTextureNames
         // 
         this.chkPrefixTextureNames.AutoSize = true;
         this.chkPrefixTextureNames.Location = new System.Drawing.Point(189, 19);
         this.chkPrefixTextureNames.Name = "chkPrefixTextureNames";
         this.chkPrefixTextureNames.Size = new System.Drawing.Size(132, 19);
         this.chkPrefixTextureNames.TabIndex = 0;
         this.chkPrefixTextureNames.Text = "Prefix texture names";
         this.chkPrefixTextureNames.UseVisualStyleBackColor = true;
         // 
         // groupBox2
         // 
         this.groupBox2.Controls.Add(this.optP3Dv44);
         this.groupBox2.Controls.Add(this.optP3Dv4);
         this.groupBox2.Controls.Add(this.optP3Dv1);
         this.groupBox2.Controls.Add(this.optP3Dv3);
         this.groupBox2.Controls.Add(this.optP3Dv2);
         this.groupBox2.Controls.Add(this.optFSX);
         this.groupBox2.Controls.Add(this.optFS2004);
         this.groupBox2.Controls.Add(this.label4);
         this.groupBox2.Controls.Add(this.label3);
         this.groupBox2.Controls.Add(this.txtOutputName);
         this.groupBox2.Controls.Add(this.cmdOutputBrowse);
         this.groupBox2.Controls.Add(this.txtOutputFolder);
         this.groupBox2.Controls.Add(this.label2);
         this.groupBox2.ForeColor = System.Drawing.SystemColors.ControlText;
         this.groupBox2.Location = new System.Drawing.Point(7, 84);
         this.groupBox2.Name = "groupBox2";
         this.groupBox2.Size = new System.Drawing.Size(325, 138);
         this.groupBox2.TabIndex = 12;
         this.groupBox2.TabStop = false;
         this.groupBox2.Text = "Output";
         // 
         // optP3Dv44
         // 
         this.optP3Dv44.AutoSize = true;
         this.optP3Dv44.Location = new System.Drawing.Point(205, 107);
         this.optP3Dv44.Name = "optP3Dv44";
         this.optP3Dv44.Size = new System.Drawing.Size(70, 19);
         this.optP3Dv44.TabIndex = 23;
         this.optP3Dv44.Text = "P3D v4.4";
         this.optP3Dv44.UseVisualStyleBackColor = true;
         // 
         // optP3Dv4
         // 
         this.optP3Dv4.AutoSize = true;
         this.optP3Dv4.Location = new System.Drawing.Point(138, 107);
         this.optP3Dv4.Name = "optP3Dv4";
         this.optP3Dv4.Size = new System.Drawing.Size(61, 19);
         this.optP3Dv4.TabIndex = 22;
         this.optP3Dv4.Text = "P3D v4";
         this.optP3Dv4.UseVisualStyleBackColor = true;
         // 
         // optP3Dv1
         // 
         this.optP3Dv1.AutoSize = true;
         this.optP3Dv1.Location = new System.Drawing.Point(205, 82);
         this.optP3Dv1.Name = "optP3Dv1";
         this.optP3Dv1.Size = new System.Drawing.Size(61, 19);
         this.optP3Dv1.TabIndex = 21;
         this.optP3Dv1.Text = "P3D v1";
         this.optP3Dv1.UseVisualStyleBackColor = true;
         // 
         // optP3Dv3
         // 
         this.optP3Dv3.AutoSize = true;
         this.optP3Dv3.Location = new System.Drawing.Point(70, 107);
         this.optP3Dv3.Name = "optP3Dv3";
         this.optP3Dv3.Size = new System.Drawing.Size(61, 19);
         this.optP3Dv3.TabIndex = 20;
         this.optP3Dv3.Text = "P3D v3";
         this.optP3Dv3.UseVisualStyleBackColor = true;
         // 
         // optP3Dv2
         // 
         this.optP3Dv2.AutoSize = true;
         this.optP3Dv2.Location = new System.Drawing.Point(10, 107);
         this.optP3Dv2.Name = "optP3Dv2";
         this.optP3Dv2.Size = new System.Drawing.Size(61, 19);
         this.optP3Dv2.TabIndex = 19;
         this.optP3Dv2.Text = "P3D v2";
         this.optP3Dv2.UseVisualStyleBackColor = true;
         // 
         // optFSX
         // 
         this.optFSX.AutoSize = true;
         this.optFSX.Checked = true;
         this.optFSX.Location = new System.Drawing.Point(138, 84);
         this.optFSX.Name = "optFSX";
         this.optFSX.Size = new System.Drawing.Size(44, 19);
         this.optFSX.TabIndex = 18;
         this.optFSX.TabStop = true;
         this.optFSX.Text = "FSX";
         this.optFSX.UseVisualStyleBackColor = true;
         // 
         // optFS2004
         // 
         this.optFS2004.AutoSize = true;
         this.optFS2004.Location = new System.Drawing.Point(70, 84);
         this.optFS2004.Name = "optFS2004";
         this.optFS2004.Size = new System.Drawing.Size(61, 19);
         this.optFS2004.TabIndex = 17;
         this.optFS2004.Text = "FS2004";
         this.optFS2004.UseVisualStyleBackColor = true;
         // 
         // label4
         // 
         this.label4.AutoSize = true;
         this.label4.Location = new System.Drawing.Point(6, 86);
         this.label4.Name = "label4";
         this.label4.Size = new System.Drawing.Size(63, 15);
         this.label4.TabIndex = 16;
         this.label4.Text = "FS version:";
         // 
         // label3
         // 
         this.label3.AutoSize = true;
         this.label3.Location = new System.Drawing.Point(6, 61);
         this.label3.Name = "label3";
         this.label3.Size = new System.Drawing.Size(81, 15);
         this.label3.TabIndex = 15;
         this.label3.Text = "Output name:";
         // 
         // txtOutputName
         // 
         this.txtOutputName.Location = new System.Drawing.Point(83, 58);
         this.txtOutputName.Name = "txtOutputName";
         this.txtOutputName.Size = new System.Drawing.Size(204, 23);
         this.txtOutputName.TabIndex = 14;
         // 
         // cmdOutputBrowse
         // 
         this.cmdOutputBrowse.Location = new System.Drawing.Point(293, 32);
         this.cmdOutputBrowse.Name = "cmdOutputBrowse";
         this.cmdOutputBrowse.Size = new System.Drawing.Size(26, 21);
         this.cmdOutputBrowse.TabIndex = 13;
         this.cmdOutputBrowse.Text = "...";
         this.cmdOutputBrowse.UseVisualStyleBackColor = true;
         this.cmdOutputBrowse.Click += new System.EventHandler(this.cmdOutputBrowse_Click);
         // 
         // txtOutputFolder
         // 
         this.txtOutputFolder.Location = new System.Drawing.Point(9, 32);
         this.txtOutputFolder.Name = "txtOutputFolder";
         this.txtOutputFolder.Size = new System.Drawing.Size(278, 23);
         this.txtOutputFolder.TabIndex = 12;
         // 
         // label2
         // 
         this.label2.AutoSize = true;
         this.label2.Location = new System.Drawing.Point(6, 16);
         this.label2.Name = "label2";
         this.label2.Size = new System.Drawing.Size(114, 15);
         this.label2.TabIndex = 11;
         this.label2.Text = "Select output folder:";
         // 
         // groupBox3
         // 
         this.groupBox3.Controls.Add(this.cmdInputBrowse);
         this.groupBox3.Controls.Add(this.txtInput);
         this.groupBox3.Controls.Add(this.label1);
         this.groupBox3.Location = new System.Drawing.Point(7, 12);
         this.groupBox3.Name = "groupBox3";
         this.groupBox3.Size = new System.Drawing.Size(325, 66);
         this.groupBox3.TabIndex = 13;
         this.groupBox3.TabStop = false;
         this.groupBox3.Text = "Input";
         // 
         // cmdInputBrowse
         // 
         this.cmdInputBrowse.Location = new System.Drawing.Point(293, 32);
         this.cmdInputBrowse.Name = "cmdInputBrowse";
         this.cmdInputBrowse.Size = new System.Drawing.Size(26, 21);
         this.cmdInputBrowse.TabIndex = 7;
         this.cmdInputBrowse.Text = "...";
         this.cmdInputBrowse.UseVisualStyleBackColor = true;
         this.cmdInputBrowse.Click += new System.EventHandler(this.cmdInputBrowse_Click);
         // 
         // txtInput
         // 
         this.txtInput.Location = new System.Drawing.Point(9, 32);
         this.txtInput.Name = "txtInput";
         this.txtInput.Size = new System.Drawing.Size(278, 23);
         this.txtInput.TabIndex = 6;
         // 
         // label1
         // 
         this.label1.AutoSize = true;
         this.label1.Location = new System.Drawing.Point(6, 16);
         this.label1.Name = "label1";
         this.label1.Size = new System.Drawing.Size(117, 15);
         this.label1.TabIndex = 5;
         this.label1.Text = "Select file to convert:";
         // 
         // cmdConvert
         // 
         this.cmdConvert.Location = new System.Drawing.Point(145, 575);
         this.cmdConvert.Name = "cmdConvert";
         this.cmdConvert.Size = new System.Drawing.Size(75, 23);
         this.cmdConvert.TabIndex = 15;
         this.cmdConvert.Text = "Convert";
         this.cmdConvert.UseVisualStyleBackColor = true;
         this.cmdConvert.Click += new System.EventHandler(this.cmdConvert_Click);
         // 
         // groupBox4
         // 
         this.groupBox4.Controls.Add(this.locationControl1);
         this.groupBox4.Location = new System.Drawing.Point(7, 228);
         this.groupBox4.Name = "groupBox4";
         this.groupBox4.Size = new System.Drawing.Size(325, 241);
         this.groupBox4.TabIndex = 14;
         this.groupBox4.TabStop = false;
         this.groupBox4.Text = "Position";
         // 
         // locationControl1
         // 
         this.locationControl1.Location = new System.Drawing.Point(10, 19);
         this.locationControl1.Name = "locationControl1";
         this.locationControl1.RequireAbsoluteAltitude = false;
         this.locationControl1.Size = new System.Drawing.Size(203, 246);
         this.locationControl1.TabIndex = 0;
         // 
         // ConvertWizard
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
         this.ClientSize = new System.Drawing.Size(341, 604);
         this.Controls.Add(this.cmdConvert);
         this.Controls.Add(this.groupBox4);
         this.Controls.Add(this.groupBox3);
         this.Controls.Add(this.groupBox2);
         this.Controls.Add(this.groupBox1);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
         this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
         this.Name = "ConvertWizard";
         this.Text = "Convert Wizard";
         this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConvertWizardForm_FormClosing);
         this.groupBox1.ResumeLayout(false);
         this.groupBox1.PerformLayout();
         this.groupBox2.ResumeLayout(false);
         this.groupBox2.PerformLayout();
         this.groupBox3.ResumeLayout(false);
         this.groupBox3.PerformLayout();
         this.groupBox4.ResumeLayout(false);
         this.ResumeLayout(false);

      }
      #endregion
   }
}
