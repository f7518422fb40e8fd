/*
 * Runs the XIN extraction end to end on the sample file with the test workbook. The tests cover
 * loading, level renaming, context checks, unit conversion of text sizes, the missed-name report,
 * export and read-back of the three XML files, and refusal of missing or malformed files. Most
 * tests first call UseTestWorkbook, which replaces Program's static mappings, messages, units and
 * main form, so each of them starts from fresh values for those four. Two tests drive real
 * WinForms dialogs through Application.Idle handlers, because the dialogs block the calling code
 * until they close.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Bentley.ContentManagementShuttle;
using Xunit;

namespace Civil_XIN_Utility.Tests
{
    public class XinJobTests
    {
        /// <summary>
        /// Extracts in the order the program needs. Feature definitions are built from the
        /// symbologies just extracted, so the symbology pass must come first.
        /// </summary>
        static XinData Load(string path, out ETData templates, out ContentManagement symbologies, out ContentManagement definitions)
        {
            XinData xin = new XinData(path);
            templates = xin.ExtractElementTemplates();
            symbologies = xin.ExtractORContentFeatureSymbologies();
            definitions = xin.ExtractORContentFeatureDefinitions(symbologies);
            return xin;
        }

        static ECXAttrData Template(ETData templates, string name, string parentPath)
        {
            // Single throws if no template, or more than one, has this name and parent path, so a
            // missing or duplicated entry fails the test here.
            return templates.ElmTemplates.ElementTemplates.Single(t => t.Name == name && t.ParentPath == parentPath);
        }

        [Fact]
        public void Loading_a_xin_extracts_what_the_workbook_maps_and_renames_levels()
        {
            TestFiles.UseTestWorkbook();
            XinData xin = Load(TestFiles.SampleXin, out ETData templates, out ContentManagement symbologies, out ContentManagement definitions);

            // The load writes its counts to the main form's status box, which is why
            // UseTestWorkbook creates a form first.
            string status = Program.MainForm.txtStatus.Text;
            Assert.Contains("Named Symbologies Loaded: 4", status);
            Assert.Contains("Feature Styles Loaded: 4", status);
            Assert.Equal("Sample.xin", templates.SourceFileName);
            // EOP: three line contexts; MH: default cell, default and plan symbols; the pipe's
            // default line. "XX Unmapped" has no template path, and MH's plan cell is not shown.
            Assert.Equal(7, templates.CountElementTemplates());
            Assert.Equal(6, ((FeatureSymbologies)symbologies.Item).FeatureSymbology.Length);
            Assert.Equal(7, ((FeatureDefinitions)definitions.Item).FeatureDefinition.Length);
            // The named symbologies keep their file order, and XX Unmapped is loaded even though
            // no template is made for it.
            Assert.Equal(new[] { "EOP", "MH", "Pipe 18in _RCP_", "XX Unmapped" }, xin.NamedSymbologyList.Select(ns => ns.Name).ToArray());

            ElementParams eop = Template(templates, "EOP", @"Linear\Default\").Ustn_ElementParams;
            // NewLevel is the target of the workbook's only rename row.
            Assert.Equal("NewLevel", eop.Levels.Single().Value);
            Assert.Equal("0", eop.LineStyles.Single().StyleName);
            ElementParams plan = Template(templates, "EOP", @"Linear\Plan\").Ustn_ElementParams;
            Assert.Equal("ByLevel", plan.LineStyles.Single().StyleName);
            Assert.Equal("-1", plan.Colors.Single().ColorName);
            ElementParams cell = Template(templates, "MH", @"Point\Default\").Ustn_ElementParams;
            Assert.Equal("MHCell", cell.CellNames.Single().Value);
            Assert.Equal("2,1,1", cell.Scales.Single().Value);
            Assert.Equal("Cells", cell.Levels.Single().Value);
            // MH's symbol templates carry the name MH_Symbols, which sets them apart from MH's
            // cell template, and they hold an active point and their own level.
            ElementParams symbol = Template(templates, "MH_Symbols", @"Symbol\Plan\").Ustn_ElementParams;
            Assert.Equal("M", symbol.ActivePoints.Single().Value);
            Assert.Equal("Symbols", symbol.Levels.Single().Value);

            // A point symbol mapped to the point's own folder is still told apart from the point.
            Program.PathMappings.FeatureSymbologiesMappings.Single(m => m.MapType == MapType.PointSymbol).MapPath = "Points";
            // Changes the shared mapping so that the point and its symbol land in the same folder;
            // the next UseTestWorkbook call rebuilds the mapping. The symbologies are extracted
            // again first because definitions are built from them.
            definitions = xin.ExtractORContentFeatureDefinitions(xin.ExtractORContentFeatureSymbologies());
            PointFeatureDefinition mh = ((FeatureDefinitions)definitions.Item).FeatureDefinition.Select(d => d.ApplicationFeatureDefinitions.Item).OfType<PointFeatureDefinition>().Single();
            // The folder is the same but the names differ, so the two references stay distinct.
            Assert.Equal(new[] { @"Point\Points\MH", @"Point\Points\MH_Symbols" }, mh.TaggedFeatureSymbologyRef.Select(t => t.name).ToArray());
        }

        [Fact]
        public void A_context_is_initialized_by_its_own_symbology_alone()
        {
            // Only the cross-section context and its line symbology are set; every other context
            // stays null.
            NamedSymbology crossSectionOnly = new NamedSymbology("XS");
            crossSectionOnly.XSContext = new DrawingContext();
            crossSectionOnly.XSContext.LineSymbology = new Symbology();

            // IsInitialized looks only at the context and geometry asked for. A cross-section line
            // says nothing about cross-section points or about lines in other contexts.
            Assert.True(crossSectionOnly.IsInitialized(ContextType.CrossSection, GeometryType.Line));
            Assert.False(crossSectionOnly.IsInitialized(ContextType.CrossSection, GeometryType.Point));
            Assert.False(crossSectionOnly.IsInitialized(ContextType.Default, GeometryType.Line));
            Assert.False(crossSectionOnly.IsInitialized(ContextType.Plan, GeometryType.Line));
            Assert.False(crossSectionOnly.IsInitialized(ContextType.Profile, GeometryType.Line));
        }

        [Fact]
        public void A_xin_that_fails_to_load_is_reported_and_the_window_stays_open()
        {
            TestFiles.UseTestWorkbook();
            string bad = Path.Combine(TestFiles.NewFolder(), "Bad.xin");
            // A feature style collection with no named symbologies, which XinData refuses, as the
            // last test shows.
            File.WriteAllText(bad, "<FeatureStyleCollection><FeatureStyle ItemName=\"A\" /></FeatureStyleCollection>");
            Form1 form = Program.MainForm;
            bool chosen = false;
            string caption = null;
            // Answers the file dialog with the bad file, then notes the message box's title and
            // closes it.
            EventHandler answer = (s, e) =>
            {
                // The newest open form other than the main one is the dialog currently shown.
                Form open = Application.OpenForms.Cast<Form>().LastOrDefault(f => f != form);
                if (open == null)
                    return;
                // A dialog with an Open button is taken for the file dialog. Any other dialog is
                // taken for the message box, whose title is recorded before it is closed.
                Button openButton = open.Controls.OfType<Button>().FirstOrDefault(b => b.Text == "Open");
                if (openButton == null)
                {
                    caption = open.Text;
                    open.Close();
                }
                else if (!chosen)
                {
                    // chosen stops the path from being entered twice if Idle fires again before
                    // the dialog closes. The exact-type test skips derived combo boxes, and the
                    // empty-text test picks the file-name box.
                    chosen = true;
                    open.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.Text == "").Text = bad;
                    openButton.PerformClick();
                }
            };
            // Shown and pumped once so the form is on screen before the click opens modal dialogs
            // over it.
            form.Show();
            Application.DoEvents();
            Application.Idle += answer;
            try
            {
                ((Button)form.Controls["btnGetSourceFile"]).PerformClick();
                // The button click returns only after both dialogs have closed. The error box
                // takes the window title as its caption, and the failed path stays in the source
                // box.
                Assert.Equal(form.Text, caption);
                Assert.Equal(bad, form.txtSourceFile.Text);
                Assert.True(form.Visible);
            }
            finally
            {
                // Unhooked before closing so that the handler cannot act on dialogs in later
                // tests.
                Application.Idle -= answer;
                form.Close();
            }
        }

        [Fact]
        public void Text_sizes_are_divided_into_metres_under_imperial_and_kept_under_metric()
        {
            TestFiles.UseTestWorkbook();
            Form1 form = Program.MainForm;
            form.Show();
            Application.DoEvents();
            try
            {
                Assert.True(((RadioButton)form.Controls["rdoImperial"]).Checked);
                Assert.Equal(UnitSystem.Imperial, Program.Units);
                ETData imperial = new XinData(TestFiles.SampleXin).ExtractElementTemplates();
                TextStyleOverride size = Template(imperial, "MH_Symbols", @"Symbol\Default\").Ustn_ElementParams.TextStyleOverrides.Single();
                // The sample gives height 10 and width 5. Under imperial units they come out as
                // 3.048 and 1.524, which is 10 × 0.3048 and 5 × 0.3048. They are compared to six
                // decimal places because the text holds a formatted double.
                Assert.Equal(3.048, double.Parse(size.TextHeight), 6);
                Assert.Equal(1.524, double.Parse(size.TextWidth), 6);

                ((RadioButton)form.Controls["rdoMetric"]).Checked = true;
                // Checking the radio button alone updates Program.Units, so the form keeps the
                // shared setting in step.
                Assert.Equal(UnitSystem.Metric, Program.Units);
                ETData metric = new XinData(TestFiles.SampleXin).ExtractElementTemplates();
                size = Template(metric, "MH_Symbols", @"Symbol\Default\").Ustn_ElementParams.TextStyleOverrides.Single();
                // Under metric units the sample's own digits are passed through unconverted.
                Assert.Equal("10", size.TextHeight);
                Assert.Equal("5", size.TextWidth);
            }
            finally
            {
                form.Close();
            }
        }

        [Fact]
        public void Unmapped_names_are_reported_once_each_under_their_sheet_heading()
        {
            TestFiles.UseTestWorkbook();
            // Loading is what records the misses; the report only writes what the mapping has
            // gathered.
            Load(TestFiles.SampleXin, out _, out _, out _);
            string folder = TestFiles.NewFolder();

            string report = Program.PathMappings.ExportMissingNames(folder);

            Assert.Equal(Path.Combine(folder, "MissingNamesInMap.txt"), report);
            // Five misses: XX Unmapped as a default line, and four feature styles as profiles,
            // because the workbook's Profile column is empty. The pipe is listed under its feature
            // style name, not under its template name Pipe 18in _RCP_. The definitions section
            // stays empty because its catch-all row covered every type that was asked for.
            Assert.Equal(5, Program.PathMappings.GetMissingNameCount());
            Assert.Equal(new[]
            {
                "*****  MISSING NAMED SYMBOLOGY NAMES IN ELEMENT TEMPLATE MAP WORKSHEET  *****",
                "XX Unmapped - DefaultLine",
                "",
                "*****  MISSING FEATURE STYLE NAMES IN FEATURE SYMBOLOGIES MAP WORKSHEET  *****",
                "EOP - Profile",
                "MH - Profile",
                "Ground - Profile",
                "Pipe 18\" <RCP> - Profile",
                "",
                "*****  MISSING FEATURE STYLE NAMES IN FEATURE DEFINITIONS MAP WORKSHEET  *****",
            }, File.ReadAllLines(report));
        }

        [Fact]
        public void Export_writes_three_files_that_read_back_whole()
        {
            TestFiles.UseTestWorkbook();
            Load(TestFiles.SampleXin, out ETData templates, out ContentManagement symbologies, out ContentManagement definitions);
            string folder = TestFiles.NewFolder();
            string et = Path.Combine(folder, "Sample_ET.xml"), fs = Path.Combine(folder, "Sample_FS.xml"), fd = Path.Combine(folder, "Sample_FD.xml");

            // Sorting before saving puts the file in parent-path order: Linear\Default\,
            // Linear\Plan\, Linear\Profile\, Pipes\, Point\Default\, Symbol\Default\,
            // Symbol\Plan\.
            templates.SortElementTemplates();
            Assert.Equal(7, templates.SaveToElementTemplateXML(et));
            // SaveORContent checks that each content holds the type it is given, so swapping the
            // two content types here would throw.
            Helper.SaveORContent(symbologies, ContentType.FeatureSymbologies, fs);
            Helper.SaveORContent(definitions, ContentType.FeatureDefinitions, fd);

            ETData etBack;
            using (FileStream s = File.OpenRead(et))
                etBack = (ETData)new XmlSerializer(typeof(ETData)).Deserialize(s);
            Assert.Equal("Sample.xin", etBack.SourceFileName);
            Assert.Equal(new[] { @"Linear\Default\EOP", @"Linear\Plan\EOP", @"Linear\Profile\EOP", @"Pipes\Pipe 18in _RCP_",
                                 @"Point\Default\MH", @"Symbol\Default\MH_Symbols", @"Symbol\Plan\MH_Symbols" },
                etBack.ElmTemplates.ElementTemplates.Select(t => t.ParentPath + t.Name).ToArray());
            Assert.Equal("Labels", Template(etBack, "EOP", @"Linear\Profile\").Ustn_ElementParams.TextStyles.Single().Value);

            ContentManagement fsBack = Read(fs);
            FeatureSymbology[] fsItems = ((FeatureSymbologies)fsBack.Item).FeatureSymbology;
            Assert.Equal(symbologies.version, fsBack.version);
            Assert.Equal(new[] { "EOP", "MH", "MH_Symbols", "Ground", "Ground", "Pipe 18\" <RCP>" }, fsItems.Select(f => f.name).ToArray());
            LinearFeatureSymbology eop = (LinearFeatureSymbology)fsItems[0].Item;
            // EOP's linear symbology holds seven template references, and the order of their
            // template types is checked too.
            Assert.Equal(new[] { ETType.Generic, ETType.CivilPlan, ETType.CivilPlanGraphics, ETType.CivilProfile, ETType.ProfileLineMask, ETType.ProfileViewOverride, ETType.CivilPlanGraphics },
                eop.ElementTemplateRef.Select(r => r.etType).ToArray());
            // Path.Combine joins with the host's separator.
            Assert.Equal(Path.Combine(@"Linear\Default\", "EOP"), eop.ElementTemplateRef[0].path);
            Assert.IsType<SurfaceFeatureSymbology>(fsItems[4].Item);

            FeatureDefinition[] fdItems = ((FeatureDefinitions)Read(fd).Item).FeatureDefinition;
            Assert.Equal(7, fdItems.Length);
            SurveyFeatureDefinition eopSurvey = (SurveyFeatureDefinition)fdItems[1].ApplicationFeatureDefinitions.Item;
            Assert.Equal("EP,EOP", eopSurvey.PROP_AlphaCode);
            // The Specified flag reads back true only because the value was written; when the flag
            // is not set, XmlSerializer leaves the element out.
            Assert.Equal((int)SurveyTerrainModelType.Breakline, eopSurvey.PROP_TMAttributeType);
            Assert.True(eopSurvey.PROP_TMAttributeTypeSpecified);
            Assert.Equal(@"Linear\Lines\EOP", eopSurvey.TaggedFeatureSymbologyRef.Single().name);
            PointFeatureDefinition mh = (PointFeatureDefinition)fdItems[2].ApplicationFeatureDefinitions.Item;
            // With the workbook unchanged, the point and its symbol map to separate folders,
            // Points and Symbols.
            Assert.Equal(new[] { @"Point\Points\MH", @"Point\Symbols\MH_Symbols" }, mh.TaggedFeatureSymbologyRef.Select(t => t.name).ToArray());
            SurveyFeatureDefinition mhSurvey = (SurveyFeatureDefinition)fdItems[3].ApplicationFeatureDefinitions.Item;
            Assert.Equal(5, mhSurvey.PROP_TMAttributeType);
            Assert.Equal("12", mhSurvey.PROP_NumericCode);
            MeshFeatureDefinition ground = (MeshFeatureDefinition)fdItems[4].ApplicationFeatureDefinitions.Item;
            // The mesh definition's folder comes from the Surface column of the Feature
            // Definitions sheet.
            Assert.Equal("Terrain", fdItems[4].featurePath);
            Assert.Equal(TagType.Mesh, ground.TaggedFeatureSymbologyRef.Single().tag);
            Assert.Equal(@"Surface\Surfaces\Ground", ground.TaggedFeatureSymbologyRef.Single().name);
            Assert.Equal(2, ground.MeshObjectSettingsVolumeOption);
        }

        static ContentManagement Read(string path)
        {
            using (FileStream s = File.OpenRead(path))
                return (ContentManagement)new XmlSerializer(typeof(ContentManagement)).Deserialize(s);
        }

        [Fact]
        public void A_missing_or_malformed_xin_is_refused()
        {
            TestFiles.UseTestWorkbook();
            // A name in a new, empty folder, so no such file can exist.
            Assert.Throws<FileNotFoundException>(() => new XinData(Path.Combine(TestFiles.NewFolder(), "None.xin")));
            string noSymbologies = Path.Combine(TestFiles.NewFolder(), "Styles.xin");
            File.WriteAllText(noSymbologies, "<FeatureStyleCollection><FeatureStyle ItemName=\"A\" /></FeatureStyleCollection>");
            // A XIN with feature styles but no named symbologies is refused with a fixed message.
            FileLoadException ex = Assert.Throws<FileLoadException>(() => new XinData(noSymbologies));
            Assert.Equal("Invalid XIN File Format", ex.Message);
        }
    }
}
