/*
 * A Windows Forms tool that reads an InRoads XIN file, extracts element templates, feature
 * symbologies and feature definitions, and writes each set to an XML file beside the source.
 * Program.Main loads the name-mapping spreadsheet from the install folder before the form is
 * created, and quits without showing the form if that load fails. The form and the extraction code
 * share static state on Program: PathMappings collects names missing from the map, ProcessMessages
 * buffers per-step messages, and Units holds the chosen unit system. Symbologies must be extracted
 * before definitions, because the definition step is given the symbology content. FeatureStyle
 * turns one feature-style XML node into display flags and named-symbology references.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using Bentley.ContentManagementShuttle;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using ClosedXML.Excel;

namespace Civil_XIN_Utility
{
    /// <summary>
    /// Main window. A browse click loads and extracts the data into the private fields, and the
    /// export click writes those fields out, so export relies on a prior successful browse.
    /// </summary>
    public class Form1 : Form
    {
        /// <summary>
        /// Extraction results kept between the load and export clicks; export refuses to run while
        /// this one is null.
        /// </summary>
        private ETData _ActiveETData = null;
        private XinData _ActiveXINData = null;
        /// <summary>
        /// Feature symbology content. Its Item is cast to FeatureSymbologies when counting, so it
        /// is expected to hold that type.
        /// </summary>
        private ContentManagement _ActiveORContentFS = null;
        /// <summary>
        /// Feature definition content. Its Item is cast to FeatureDefinitions when counting.
        /// </summary>
        private ContentManagement _ActiveORContentFD = null;
        /// <summary>
        /// Title built in Form1_Shown and reused as the caption of several message boxes.
        /// </summary>
        public string BaseTitle = "";

        public Form1()
        {
            InitializeComponent();
        }

        private void Form1_Shown(object sender, EventArgs e)
        {
            System.Version FVer = Assembly.GetExecutingAssembly().GetName().Version;
            string FormattedVersion = "v" + FVer.Major.ToString("00") + "." + FVer.Minor.ToString("00") + "." + FVer.Build.ToString("00");
            BaseTitle = "Civil XIN Extraction Utility - " + FormattedVersion;
            this.Text = BaseTitle;
            lblSchemaVersion.Text = "Schema: " + Helper.SchemaVersion;
            // The designer leaves both radio buttons unchecked, so this change raises
            // UnitsRadioButton_CheckedChanged and sets Program.Units from the form.
            rdoImperial.Checked = true;
        }

        private void btnGetSourceFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog Dlg = new OpenFileDialog();
            Dlg.Multiselect = false;
            Dlg.Title = "Identify XIN File";
            Dlg.Filter = "InRoads Feature Files (*.xin)|*.xin|All Files (*.*)|*.*";
            
            DialogResult result = Dlg.ShowDialog();
            if (result == DialogResult.OK)
            {
                // Earlier results are dropped before the new load starts. If the load then fails,
                // _ActiveETData stays null and the export click shows its "select a valid Source
                // File" prompt.
                _ActiveETData = null;
                _ActiveORContentFS = null;
                _ActiveORContentFD = null;

                txtSourceFile.Text = Dlg.FileName;
                toolTip1.SetToolTip(txtSourceFile, Dlg.FileName);

                txtStatus.Text = "";
                // Dlg.FileName is set whenever the dialog returns OK, so the else branch that
                // clears the tooltip runs only if the path is empty.
                if (txtSourceFile.Text != "")
                {
                    txtStatus.Text = "Loading Source File Data...";

                    // The missing-name lists are emptied so that the check after extraction
                    // reports only names from this file.
                    Program.PathMappings.MissingETNamesInMap.Clear();
                    Program.PathMappings.MissingFSNamesInMap.Clear();
                    Program.PathMappings.MissingFDNamesInMap.Clear();

                    try
                    {
                        _ActiveXINData = new XinData(txtSourceFile.Text);

                        // A fresh message list for each extraction step lets ShowProcessMessages
                        // print only that step's messages under its heading.
                        Program.ProcessMessages = new List<string>();
                        _ActiveETData = _ActiveXINData.ExtractElementTemplates();
                        ShowProcessMessages();
                        int EtCount = 0;
                        if (_ActiveETData != null)
                        {
                            EtCount = _ActiveETData.CountElementTemplates();
                            _ActiveETData.SortElementTemplates();
                        }
                        // A null result is reported as zero templates rather than raising an
                        // error.
                        txtStatus.Text += "\r\n\r\nElement Templates Extracted: " + EtCount.ToString();

                        Program.ProcessMessages = new List<string>();

                        _ActiveORContentFS = _ActiveXINData.ExtractORContentFeatureSymbologies();
                        ShowProcessMessages();
                        int FsCount = 0;
                        // Both the content object and its Item can be null. Either case gives a
                        // count of 0.
                        if (_ActiveORContentFS != null && _ActiveORContentFS.Item != null)
                            FsCount = ((FeatureSymbologies)_ActiveORContentFS.Item).FeatureSymbology.Length;
                        txtStatus.Text += "\r\nFeature Symbologies Extracted: " + FsCount.ToString();

                        Program.ProcessMessages = new List<string>();
                        // The symbology content extracted above is passed in, which is why the
                        // symbology step must run first.
                        _ActiveORContentFD = _ActiveXINData.ExtractORContentFeatureDefinitions(_ActiveORContentFS);
                       ShowProcessMessages();
                        int FdCount = 0;
                        if (_ActiveORContentFD != null && _ActiveORContentFD.Item != null)
                            FdCount = ((FeatureDefinitions)_ActiveORContentFD.Item).FeatureDefinition.Length;
                        txtStatus.Text += "\r\nFeature Definitions Extracted: " + FdCount.ToString();

                        // The lists filled during the three extraction steps are written to a file
                        // in the source file's folder. A return value that starts with "ERROR" is
                        // shown as a write failure instead of a file path.
                        if (Program.PathMappings.MissingETNamesInMap.Count > 0 || Program.PathMappings.MissingFSNamesInMap.Count > 0 || Program.PathMappings.MissingFDNamesInMap.Count > 0)
                        {
                            string FileSaved = Program.PathMappings.ExportMissingNames(Path.GetDirectoryName(txtSourceFile.Text));
                            if (FileSaved.StartsWith("ERROR"))
                                MessageBox.Show("There were " + Program.PathMappings.GetMissingNameCount().ToString() + " Name-Type configurations not found in the mapping file\r\nHowever, there was an error writing these to a file: " + FileSaved, "Missing Name Maps", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            else
                                MessageBox.Show("There were " + Program.PathMappings.GetMissingNameCount().ToString() + " Name-Type configurations not found in the mapping file\r\nPlease see " + FileSaved + " for a list of those names", "Missing Name Maps", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception from loading or extraction ends up here. Fields assigned
                        // before the throw keep their new values.
                        MessageBox.Show("Error loading Source File: " + ex.Message, BaseTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                else
                    toolTip1.SetToolTip(txtSourceFile, "");
            }
        }

        /// <summary>
        /// Appends each buffered message on its own line below the current status text.
        /// </summary>
        private void ShowProcessMessages()
        {
            foreach (string msg in Program.ProcessMessages)
                txtStatus.Text += "\r\n" + msg;
        }

        /// <summary>
        /// Focus moves on to the export button, so the read-only status box never keeps the caret.
        /// </summary>
        private void txtStatus_Enter(object sender, EventArgs e)
        {
            btnExportToXML.Focus();
        }

        /// <summary>
        /// Writes the three XML files next to the source file, each named after it. An
        /// element-template failure stops the whole export; a symbology or definition failure shows
        /// a message and the next file is still attempted.
        /// </summary>
        private void btnExportToXML_Click(object sender, EventArgs e)
        {
            if (_ActiveETData == null)
            {
                MessageBox.Show("Please select a valid Source File to obtain Element Templates from", BaseTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            txtStatus.Text = "Exporting to XML...";

            // For example, C:\Data\Roads.xin gives C:\Data\Roads_ET.xml, C:\Data\Roads_FS.xml and
            // C:\Data\Roads_FD.xml. Existing files are written to at the same paths.
            string FileFsPath = Path.GetDirectoryName(txtSourceFile.Text);
            string SourceFileNoExt = Path.GetFileNameWithoutExtension(txtSourceFile.Text);
            string EtFilePath = FileFsPath + "\\" + SourceFileNoExt + "_ET.xml";
            string FsFilePath = FileFsPath + "\\" + SourceFileNoExt + "_FS.xml";
            string FdFilePath = FileFsPath + "\\" + SourceFileNoExt + "_FD.xml";

            int NumETWritten;
            try
            {
                NumETWritten = _ActiveETData.SaveToElementTemplateXML(EtFilePath);
                txtStatus.Text += "\r\n" + NumETWritten.ToString() + " Element Templates were written to the XML File: \r\n     " + EtFilePath;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error Writing the Element Template XML: " + ex.Message);
                // The status is cleared and the method returns, so neither the symbology file nor
                // the definition file is written.
                txtStatus.Clear();
                return;
            }

            try
            {
                // The status line is added only after the save returns without throwing.
                Helper.SaveORContent(_ActiveORContentFS, ContentType.FeatureSymbologies, FsFilePath);
                int FsCount = 0;
                if (_ActiveORContentFS.Item != null)
                    FsCount = ((FeatureSymbologies)_ActiveORContentFS.Item).FeatureSymbology.Length;
                txtStatus.Text += "\r\n" + FsCount.ToString() + " Feature Symbologies were written to the XML file: \r\n     " + FsFilePath;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error writing to Feature Symbology XML File: " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }


            try
            {
                Helper.SaveORContent(_ActiveORContentFD, ContentType.FeatureDefinitions, FdFilePath);
                int FdCount = 0;
                if (_ActiveORContentFD.Item != null)
                    FdCount = ((FeatureDefinitions)_ActiveORContentFD.Item).FeatureDefinition.Length;
                txtStatus.Text += "\r\n" + FdCount.ToString() + " Feature Definitions were written to the XML File:\r\n     " + FdFilePath;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error writing to Feature Definition XML File: " + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Focus goes to the browse button, so clicking the read-only path box acts like focusing
        /// the browse control.
        /// </summary>
        private void txtSourceFile_Enter(object sender, EventArgs e)
        {
            btnGetSourceFile.Focus();
        }

        /// <summary>
        /// Only rdoImperial is wired to this handler. Selecting Metric unchecks Imperial in the
        /// same container, which raises the event as well, so one handler covers both choices.
        /// </summary>
        private void UnitsRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoImperial.Checked)
                Program.Units = Civil_XIN_Utility.UnitSystem.Imperial;
            else
                Program.Units = Civil_XIN_Utility.UnitSystem.Metric;
        }

        #region Windows Code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button btnGetSourceFile;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btnExportToXML;
        public System.Windows.Forms.TextBox txtStatus;
        public System.Windows.Forms.TextBox txtSourceFile;
        private System.Windows.Forms.RadioButton rdoImperial;
        private System.Windows.Forms.RadioButton rdoMetric;
        private System.Windows.Forms.Label lblSchemaVersion;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires the Shown, Click, Enter and CheckedChanged handlers. The
        /// note preset in txtStatus is replaced when a file is loaded.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtSourceFile = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.txtStatus = new System.Windows.Forms.TextBox();
            this.btnExportToXML = new System.Windows.Forms.Button();
            this.btnGetSourceFile = new System.Windows.Forms.Button();
            this.rdoImperial = new System.Windows.Forms.RadioButton();
            this.rdoMetric = new System.Windows.Forms.RadioButton();
            this.lblSchemaVersion = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtSourceFile
            // 
            this.txtSourceFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSourceFile.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtSourceFile.Location = new System.Drawing.Point(12, 31);
            this.txtSourceFile.Name = "txtSourceFile";
            this.txtSourceFile.ReadOnly = true;
            this.txtSourceFile.Size = new System.Drawing.Size(652, 20);
            this.txtSourceFile.TabIndex = 0;
            this.txtSourceFile.Enter += new System.EventHandler(this.txtSourceFile_Enter);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(116, 19);
            this.label1.TabIndex = 2;
            this.label1.Text = "Source XIN File:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtStatus
            // 
            this.txtStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtStatus.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtStatus.Location = new System.Drawing.Point(12, 57);
            this.txtStatus.Multiline = true;
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.ReadOnly = true;
            this.txtStatus.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtStatus.Size = new System.Drawing.Size(683, 181);
            this.txtStatus.TabIndex = 4;
            this.txtStatus.Text = "NOTE: If a Feature Definition, Feature Symbology or Element Template is not defined in the remapping spreadsheet it will not be created";
            this.txtStatus.Enter += new System.EventHandler(this.txtStatus_Enter);
            // 
            // btnExportToXML
            // 
            this.btnExportToXML.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExportToXML.Location = new System.Drawing.Point(466, 251);
            this.btnExportToXML.Name = "btnExportToXML";
            this.btnExportToXML.Size = new System.Drawing.Size(228, 32);
            this.btnExportToXML.TabIndex = 3;
            this.btnExportToXML.Text = "Export to XML Files";
            this.btnExportToXML.UseVisualStyleBackColor = true;
            this.btnExportToXML.Click += new System.EventHandler(this.btnExportToXML_Click);
            // 
            // btnGetSourceFile
            // 
            this.btnGetSourceFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGetSourceFile.Image = global::Civil_XIN_Utility.Properties.Resources.BrowseForFile16;
            this.btnGetSourceFile.Location = new System.Drawing.Point(670, 28);
            this.btnGetSourceFile.Name = "btnGetSourceFile";
            this.btnGetSourceFile.Size = new System.Drawing.Size(24, 24);
            this.btnGetSourceFile.TabIndex = 1;
            this.btnGetSourceFile.UseVisualStyleBackColor = true;
            this.btnGetSourceFile.Click += new System.EventHandler(this.btnGetSourceFile_Click);
            // 
            // rdoImperial
            // 
            this.rdoImperial.AutoSize = true;
            this.rdoImperial.Location = new System.Drawing.Point(111, 8);
            this.rdoImperial.Name = "rdoImperial";
            this.rdoImperial.Size = new System.Drawing.Size(61, 17);
            this.rdoImperial.TabIndex = 5;
            this.rdoImperial.TabStop = true;
            this.rdoImperial.Text = "Imperial";
            this.rdoImperial.UseVisualStyleBackColor = true;
            this.rdoImperial.CheckedChanged += new System.EventHandler(this.UnitsRadioButton_CheckedChanged);
            // 
            // rdoMetric
            // 
            this.rdoMetric.AutoSize = true;
            this.rdoMetric.Location = new System.Drawing.Point(178, 8);
            this.rdoMetric.Name = "rdoMetric";
            this.rdoMetric.Size = new System.Drawing.Size(54, 17);
            this.rdoMetric.TabIndex = 5;
            this.rdoMetric.TabStop = true;
            this.rdoMetric.Text = "Metric";
            this.rdoMetric.UseVisualStyleBackColor = true;
            // 
            // lblSchemaVersion
            // 
            this.lblSchemaVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSchemaVersion.Location = new System.Drawing.Point(458, 1);
            this.lblSchemaVersion.Name = "lblSchemaVersion";
            this.lblSchemaVersion.Size = new System.Drawing.Size(236, 21);
            this.lblSchemaVersion.TabIndex = 7;
            this.lblSchemaVersion.Text = "Schema Version";
            this.lblSchemaVersion.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(706, 295);
            this.Controls.Add(this.lblSchemaVersion);
            this.Controls.Add(this.rdoMetric);
            this.Controls.Add(this.rdoImperial);
            this.Controls.Add(this.txtStatus);
            this.Controls.Add(this.btnExportToXML);
            this.Controls.Add(this.txtSourceFile);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnGetSourceFile);
            this.MinimumSize = new System.Drawing.Size(536, 239);
            this.Name = "Form1";
            this.Text = "Civil XIN Utility";
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }

    /// <summary>
    /// Entry point plus static state that the form and the extraction classes share.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Set in Main before Application.Run, so it is null until then.
        /// </summary>
        public static Form1 MainForm;

        /// <summary>
        /// Starts as Imperial and is changed by the form's radio buttons.
        /// </summary>
        public static UnitSystem Units = UnitSystem.Imperial;

        /// <summary>
        /// Buffer that extraction steps add messages to. The form swaps in a new list before each
        /// step and prints it afterwards.
        /// </summary>
        public static List<string> ProcessMessages;

        /// <summary>
        /// Stays null unless the mapping spreadsheet loads. Main returns before creating the form
        /// if it does not, so the form can use it without a null check.
        /// </summary>
        public static XinMappings PathMappings = null ;   

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            ProcessMessages = new List<string>();

            AssemblyName asmName = Assembly.GetExecutingAssembly().GetName();
            // CodeBase is a file URI; LocalPath turns it into a normal path, and the next line
            // keeps only the folder.
            string AppInstallFolder = new Uri(asmName.CodeBase).LocalPath;
            AppInstallFolder = Path.GetDirectoryName(AppInstallFolder);

            // The mapping spreadsheet must sit beside the executable under this fixed name.
            // Without it the application shows an error and exits.
            string MappingFilePath = AppInstallFolder + @"\XIN_NamePath_Map.xlsx";
            if (File.Exists(MappingFilePath))
            {
                try
                {
                    PathMappings = OpenXML_Excel.ReadMappingDataFromExcel(MappingFilePath);
                }
                catch(Exception ex)
                {
                    MessageBox.Show("Error loading Mapping File: " + ex.Message, "Civil XIN Utility", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }               
            }
            else
            {
                MessageBox.Show("Mapping File not found: " + MappingFilePath, "Civil XIN Utility", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            MainForm = new Form1();

            // The first argument only fills the path box. Nothing is loaded from it until the user
            // browses, so export still refuses to run.
            if (args.Length > 0)
                MainForm.txtSourceFile.Text = args[0];

            Application.Run(MainForm);
        }

        /// <summary>
        /// Replaces double quotes with "in" and turns &lt;, &gt; and | into underscores; for
        /// example, 12" Pipe &lt;A&gt; becomes 12in Pipe _A_. FeatureStyle passes every symbology
        /// name through this before indexing the collection.
        /// </summary>
        public static string CleanUpStringForPath(string Source)
        {
            string ReturnString = Source.Replace("\"", "in");
            ReturnString = ReturnString.Replace("<", "_");
            ReturnString = ReturnString.Replace(">", "_");
            ReturnString = ReturnString.Replace("|", "_");


            return ReturnString;
        }
    }

    /// <summary>
    /// Settings of one feature style: survey, surface and geometry options, each with its own
    /// optional named symbology.
    /// </summary>
    public class FeatureStyle
    {
        public string ItemName;
        public string Description;

        public bool SurfaceDisplay3DPlanLine;
        public bool SurfaceDisplay3DPlanPoint;
        public bool SurfaceDisplay3DPlanAnnot;
        public bool SurfaceDisplayXSecPoint;
        public bool SurfaceDisplayXSecProjLine;
        public bool SurfaceDisplayXSecProjPoint;
        public bool SurfaceDisplayXSecAnnot;
        public bool SurfaceDisplayXSecComponent;
        public bool SurfaceDisplayProfileProjLine;
        public bool SurfaceDisplayProfileProjPoint;
        public bool SurfaceDisplayProfileCrossingPoint;
        public bool SurfaceDisplayProfileAnnot;

        public NamedSymbology SurfaceNamedSymbology;

        public NamedSymbology GeometryPointNamedSymbology;
        public NamedSymbology GeometryLineNamedSymbology;
        public NamedSymbology GeometryArcNamedSymbology;
        public NamedSymbology GeometrySpiralNamedSymbology;

        public NamedSymbology SurveyNamedSymbology;
        public List<string> SurveyAlphaCodes;
        public string SurveyNumericCode;
        public string SurfacePayItemName;
        public bool SurveyLineToPrevious;
        public bool SurveyConnectLine;
        public SurveyTerrainModelType SurveyFeatureType;
        public bool SurveyExcludeFromTriangulation;

        /// <summary>
        /// Empty style: blank strings, an empty alpha-code list, all flags false, no symbologies
        /// and feature type None.
        /// </summary>
        public FeatureStyle()
        {
            ItemName = "";
            Description = "";
            SurveyAlphaCodes = new List<string>();
            SurveyNumericCode = "";
            SurfacePayItemName = "";

            SurfaceDisplay3DPlanLine = false;
            SurfaceDisplay3DPlanPoint = false;
            SurfaceDisplay3DPlanAnnot = false;
            SurfaceDisplayXSecPoint = false;
            SurfaceDisplayXSecProjLine = false;
            SurfaceDisplayXSecProjPoint = false;
            SurfaceDisplayXSecAnnot = false;
            SurfaceDisplayXSecComponent = false;
            SurfaceDisplayProfileProjLine = false;
            SurfaceDisplayProfileProjPoint = false;
            SurfaceDisplayProfileCrossingPoint = false;
            SurfaceDisplayProfileAnnot = false;

            SurfaceNamedSymbology = null;

            GeometryPointNamedSymbology = null;
            GeometryLineNamedSymbology = null;
            GeometryArcNamedSymbology = null;
            GeometrySpiralNamedSymbology = null;

            SurveyNamedSymbology = null;
            SurveyLineToPrevious = false;
            SurveyConnectLine = false;
            SurveyFeatureType = SurveyTerrainModelType.None;
            SurveyExcludeFromTriangulation = false;
        }

        /// <summary>
        /// Sets the same defaults as the empty constructor, then overwrites them from the node. A
        /// missing ItemName attribute throws InvalidDataException before any child is read.
        /// Children with unknown names are ignored.
        /// </summary>
        public FeatureStyle(XmlNode FeatureStyleNode, NamedSymbologyCollection namedSymbologies)
        {
            ItemName = "";
            Description = "";
            SurveyAlphaCodes = new List<string>();
            SurveyNumericCode = "";
            SurfacePayItemName = "";

            SurfaceDisplay3DPlanLine = false;
            SurfaceDisplay3DPlanPoint = false;
            SurfaceDisplay3DPlanAnnot = false;
            SurfaceDisplayXSecPoint = false;
            SurfaceDisplayXSecProjLine = false;
            SurfaceDisplayXSecProjPoint = false;
            SurfaceDisplayXSecAnnot = false;
            SurfaceDisplayXSecComponent = false;
            SurfaceDisplayProfileProjLine = false;
            SurfaceDisplayProfileProjPoint = false;
            SurfaceDisplayProfileCrossingPoint = false;
            SurfaceDisplayProfileAnnot = false;

            SurfaceNamedSymbology = null;

            GeometryPointNamedSymbology = null;
            GeometryLineNamedSymbology = null;
            GeometryArcNamedSymbology = null;
            GeometrySpiralNamedSymbology = null;

            SurveyNamedSymbology = null;
            SurveyLineToPrevious = false;
            SurveyConnectLine = false;
            SurveyFeatureType = SurveyTerrainModelType.None;
            SurveyExcludeFromTriangulation = false;

            XmlAttribute Atrib = FeatureStyleNode.Attributes["ItemName"];
            if (Atrib != null)
                ItemName = Atrib.Value;
            else
                throw new InvalidDataException();

            Atrib = FeatureStyleNode.Attributes["Description"];
            if (Atrib != null)
            {
                Description = Atrib.Value;
            }


            // Each recognized child element fills its own group of fields. If a child name
            // repeats, later values overwrite earlier ones.
            foreach (XmlNode child in FeatureStyleNode.ChildNodes)
            {
                if (child.Name == "SurveyFeature")
                {
                    Atrib = child.Attributes["LineToPrevious"];
                    // Only the exact text "1" gives true; "0", "true" or any other value gives
                    // false.
                    if (Atrib != null)
                        SurveyLineToPrevious = Atrib.Value == "1";
                    Atrib = child.Attributes["ConnectLine"];
                    if (Atrib != null)
                        SurveyConnectLine = Atrib.Value == "1";
                    Atrib = child.Attributes["FeatureType"];
                    if (Atrib != null)
                        SurveyFeatureType = (SurveyTerrainModelType)Enum.Parse(typeof(SurveyTerrainModelType), Atrib.Value);
                    Atrib = child.Attributes["ExcludeFromTriangulation"];
                    if (Atrib != null)
                        SurveyExcludeFromTriangulation = Atrib.Value == "1";
                    Atrib = child.Attributes["NumericCode"];
                    if (Atrib != null)
                        SurveyNumericCode = Atrib.Value;


                    // This loop has no break. Every AlphaCode child is added, and the last
                    // NamedSymbologyName child wins.
                    foreach (XmlNode SurveyChild in child.ChildNodes)
                    {
                        if (SurveyChild.Name == "NamedSymbologyName")
                        {
                            // This branch reads an attribute called NamedSymbologyName, while the
                            // surface and geometry branches read an attribute called Name.
                            Atrib = SurveyChild.Attributes["NamedSymbologyName"];
                            if (Atrib != null)
                                SurveyNamedSymbology = namedSymbologies[Program.CleanUpStringForPath(Atrib.Value)];
                        }
                        else if (SurveyChild.Name == "AlphaCode")
                        {
                            Atrib = SurveyChild.Attributes["Code"];
                            if (Atrib != null)
                                SurveyAlphaCodes.Add(Atrib.Value);
                        }
                    }
                }
                else if ( child.Name == "SurfaceFeature" )
                {

                    Atrib = child.Attributes["PayItemName"];
                    if (Atrib != null)
                        SurfacePayItemName = Atrib.Value;

                    // Only the first NamedSymbologyName child is read. The break also fires when
                    // that child has no Name attribute, leaving the symbology null.
                    foreach (XmlNode SurfaceChild in child.ChildNodes)
                    {
                        if (SurfaceChild.Name == "NamedSymbologyName")
                        {
                            Atrib = SurfaceChild.Attributes["Name"];
                            if (Atrib != null)
                                SurfaceNamedSymbology = namedSymbologies[Program.CleanUpStringForPath(Atrib.Value)];
                            break;
                        }
                    }

                    // Each display flag keeps its false default when its attribute is absent.
                    Atrib = child.Attributes["Display3DPlanLine"];
                    if (Atrib != null)
                        SurfaceDisplay3DPlanLine = Atrib.Value == "1";

                    Atrib = child.Attributes["Display3DPlanPoint"];
                    if (Atrib != null)
                        SurfaceDisplay3DPlanPoint = Atrib.Value == "1";

                    Atrib = child.Attributes["Display3DPlanAnnotation"];
                    if (Atrib != null)
                        SurfaceDisplay3DPlanAnnot = Atrib.Value == "1";

                    Atrib = child.Attributes["DisplayCrossSectionPoint"];
                    if (Atrib != null)
                        SurfaceDisplayXSecPoint = Atrib.Value == "1";

                    Atrib = child.Attributes["DisplayCrossSectionProjectedLine"];
                    if (Atrib != null)
                        SurfaceDisplayXSecProjLine = Atrib.Value == "1";

                    Atrib = child.Attributes["DisplayCrossSectionProjectedPoint"];
                    if (Atrib != null)
                        SurfaceDisplayXSecProjPoint = Atrib.Value == "1";

                    Atrib = child.Attributes["DisplayCrossSectionAnnotation"];
                    if (Atrib != null)
                        SurfaceDisplayXSecAnnot = Atrib.Value == "1";

                    Atrib = child.Attributes["DisplayCrossSectionComponent"];
                    if (Atrib != null)
                        SurfaceDisplayXSecComponent = Atrib.Value == "1";

                    Atrib = child.Attributes["DisplayProfileProjectedLine"];
                    if (Atrib != null)
                        SurfaceDisplayProfileProjLine = Atrib.Value == "1";

                    Atrib = child.Attributes["DisplayProfileProjectedPoint"];
                    if (Atrib != null)
                        SurfaceDisplayProfileProjPoint = Atrib.Value == "1";

                    Atrib = child.Attributes["DisplayProfileCrossingPoint"];
                    if (Atrib != null)
                        SurfaceDisplayProfileCrossingPoint = Atrib.Value == "1";

                    Atrib = child.Attributes["DisplayProfileAnnotation"];
                    if (Atrib != null)
                        SurfaceDisplayProfileAnnot = Atrib.Value == "1";
                }
                else if (child.Name == "GeometryPointFeature")
                {
                    // The four geometry branches work the same way: each takes the first
                    // NamedSymbologyName child, looks up its cleaned Name, and sets only its own
                    // symbology field.
                    foreach (XmlNode GeomChild in child.ChildNodes)
                    {
                        if (GeomChild.Name == "NamedSymbologyName")
                        {
                            Atrib = GeomChild.Attributes["Name"];
                            if (Atrib != null)
                                GeometryPointNamedSymbology = namedSymbologies[Program.CleanUpStringForPath(Atrib.Value)];
                            break;
                        }
                    }
                }
                else if (child.Name == "GeometryLineFeature")
                {
                    foreach (XmlNode GeomChild in child.ChildNodes)
                    {
                        if (GeomChild.Name == "NamedSymbologyName")
                        {
                            Atrib = GeomChild.Attributes["Name"];
                            if (Atrib != null)
                                GeometryLineNamedSymbology = namedSymbologies[Program.CleanUpStringForPath(Atrib.Value)];
                            break;
                        }

                    }
                }
                else if (child.Name == "GeometryArcFeature")
                {
                    foreach (XmlNode GeomChild in child.ChildNodes)
                    {
                        if (GeomChild.Name == "NamedSymbologyName")
                        {
                            Atrib = GeomChild.Attributes["Name"];
                            if (Atrib != null)
                                GeometryArcNamedSymbology = namedSymbologies[Program.CleanUpStringForPath(Atrib.Value)];
                            break;
                        }
                    }
                }
                else if (child.Name == "GeometrySpiralFeature")
                {
                    foreach (XmlNode GeomChild in child.ChildNodes)
                    {
                        if (GeomChild.Name == "NamedSymbologyName")
                        {
                            Atrib = GeomChild.Attributes["Name"];
                            if (Atrib != null)
                                GeometrySpiralNamedSymbology = namedSymbologies[Program.CleanUpStringForPath(Atrib.Value)];
                            break;
                        }
                    }
                }
            }
        }
    }

}
