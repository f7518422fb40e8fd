/*
 * Checks program start-up and the mapping workbook. One test runs Main on its own UI thread with
 * the workbook shipped with the program and reads back what the window shows. The others pass
 * workbooks built by TestFiles to ReadMappingDataFromExcel to check the required-sheet rule, the
 * conversion of wildcards to patterns and the counting of missed names.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Civil_XIN_Utility.Tests
{
    public class StartAndMappingTests
    {
        [Fact]
        public void Start_reads_the_shipped_workbook_and_opens_the_window_with_the_command_line_path()
        {
            string title = null, schema = null, source = null;
            Exception error = null;
            // WinForms needs a single-threaded apartment thread with its own message loop, so Main
            // runs here rather than on the test thread.
            Thread ui = new Thread(() =>
            {
                // Closes the window once it has been shown, after noting what it shows.
                EventHandler note = null;
                // Idle fires many times. The handler waits until Main has set MainForm and its
                // title, then unhooks itself before closing the form so that it does not run
                // again. The Join below relies on that close letting Main return.
                note = (s, e) =>
                {
                    Form1 form = Program.MainForm;
                    if (form == null || !form.Text.StartsWith("Civil XIN Extraction Utility"))
                        return;
                    Application.Idle -= note;
                    title = form.Text;
                    schema = form.Controls["lblSchemaVersion"].Text;
                    source = form.txtSourceFile.Text;
                    form.Close();
                };
                Application.Idle += note;
                try
                {
                    // Main is not public, so it is found by reflection. Its string array is
                    // wrapped in the object array that Invoke takes. Any exception, which Invoke
                    // wraps in TargetInvocationException, is kept for the assert.
                    typeof(Program).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic)
                        .Invoke(null, new object[] { new[] { "/data/Road.xin" } });
                }
                catch (Exception ex) { error = ex; }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            // Cleared so that the handler cannot pick up a form left in the shared static by an
            // earlier test.
            Program.MainForm = null;
            ui.Start();
            // Join waits at most 60 seconds. The background flag keeps a stuck thread from holding
            // the test process open.
            Assert.True(ui.Join(60000), "the window did not close");

            Assert.Null(error);
            Assert.Matches(@"^Civil XIN Extraction Utility - v\d\d\.\d\d\.\d\d$", title);
            Assert.Equal("Schema: " + Bentley.ContentManagementShuttle.Helper.SchemaVersion, schema);
            Assert.Equal(UnitSystem.Imperial, Program.Units);
            Assert.Equal("/data/Road.xin", source);
            // Every target of the shipped workbook's catch-all row has a folder of its own.
            Assert.Equal(@"Cross Section\Point Symbol\", Program.PathMappings.MapETPath("Any name", MapType.XSecPointSymbol));
            Assert.Equal(@"Default\Line\", Program.PathMappings.MapETPath("Any name", MapType.DefaultLine));
            Assert.Equal("Point Symbol", Program.PathMappings.MapFSPath("Any name", MapType.PointSymbol));
            Assert.Equal("Alignment", Program.PathMappings.MapFDPath("Any name", MapType.Alignment));
            // Zero because the catch-all rows matched every name asked for above.
            Assert.Equal(0, Program.PathMappings.GetMissingNameCount());
        }

        [Theory]
        [InlineData("Element Templates")]
        [InlineData("Feature Symbologies")]
        [InlineData("Feature Definitions")]
        public void A_workbook_without_a_required_sheet_is_refused(string sheet)
        {
            // Each run leaves out one of the three required sheets; Level Rename is not among
            // them.
            InvalidDataException ex = Assert.Throws<InvalidDataException>(() => OpenXML_Excel.ReadMappingDataFromExcel(TestFiles.Workbook(sheet)));
            Assert.Equal("Missing worksheet: " + sheet, ex.Message);
        }

        [Fact]
        public void Workbook_wildcards_become_patterns_and_only_listed_names_map()
        {
            XinMappings map = OpenXML_Excel.ReadMappingDataFromExcel(TestFiles.Workbook());

            // Header rows are skipped; "?" and "#" become "." and "\d", "*" becomes ".*".
            Assert.Equal(new[] { @"\bEOP\b", @"\bEOP\b", @"\bEOP\b", @"\bM.\b", @"\bM.\b", @"\bM.\b", @"\bM.\b", @"\bPipe \d\d.*\b" },
                map.ElementTemplateMappings.ConvertAll(m => m.NamePattern).ToArray());
            // The EOP row has three targets filled, M? has four and Pipe ##* has one, which gives
            // the eight patterns above: one mapping per filled cell. Lookups ignore case, so mh
            // matches M?, and the returned folder gets a trailing backslash.
            Assert.Equal(@"Pipes\", map.MapETPath("Pipe 18in _RCP_", MapType.DefaultLine));
            Assert.Equal(@"Symbol\Plan\", map.MapETPath("mh", MapType.PlanPointSymbol));
            // Fails because each # stands for a digit and XL has none.
            Assert.Null(map.MapETPath("Pipe XL", MapType.DefaultLine));
            Assert.Null(map.MapETPath("MHX", MapType.PlanPointSymbol));
            Assert.Equal("Lines", map.MapFSPath("anything", MapType.Linear));
            // An empty target column maps nothing, and each missed name and type is kept once.
            Assert.Null(map.MapFSPath("EOP", MapType.Profile));
            Assert.Null(map.MapFSPath("EOP", MapType.Profile));
            Assert.Null(map.MapFDPath("EOP", MapType.Alignment));
            // Four misses: Pipe XL as DefaultLine, MHX as PlanPointSymbol, EOP as Profile (counted
            // once despite two lookups) and EOP as Alignment.
            Assert.Equal(4, map.GetMissingNameCount());
            Assert.Equal("NewLevel", map.FindNewLevelName("OldLevel"));
            // A level with no rename row keeps its own name.
            Assert.Equal("Other", map.FindNewLevelName("Other"));
        }
    }
}
