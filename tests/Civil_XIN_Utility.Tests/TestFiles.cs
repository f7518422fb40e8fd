using System;
using System.IO;
using System.Windows.Forms;
using ClosedXML.Excel;
using Xunit;

// Program's state is static and shared by every test, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Civil_XIN_Utility.Tests
{
    /// <summary>
    /// Files the tests read: the sample XIN beside the tests, and a mapping workbook made here.
    /// </summary>
    static class TestFiles
    {
        public static string Folder = AppDomain.CurrentDomain.BaseDirectory;

        public static string SampleXin = Path.Combine(Folder, "Sample.xin");

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "xin-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// A workbook with wildcard patterns, one profile column left empty, one level rename and
        /// no row for "XX Unmapped"; leaveOut drops one sheet.
        /// </summary>
        public static string Workbook(string leaveOut = null)
        {
            string path = Path.Combine(NewFolder(), "Map.xlsx");
            using (XLWorkbook wb = new XLWorkbook())
            {
                AddSheet(wb, leaveOut, "Element Templates",
                    new[] { "Templates" },
                    new[] { "Name", "Default Cell", "Default Symbol", "Default Line", "Plan Cell", "Plan Symbol", "Plan Line",
                            "Profile Cell", "Profile Symbol", "Profile Line", "XSec Cell", "XSec Symbol", "XSec Line" },
                    new[] { "EOP", "", "", @"Linear\Default", "", "", @"Linear\Plan", "", "", @"Linear\Profile" },
                    new[] { "M?", @"Point\Default", @"Symbol\Default", "", @"Point\Plan", @"Symbol\Plan" },
                    new[] { "Pipe ##*", "", "", "Pipes" });
                AddSheet(wb, leaveOut, "Feature Symbologies",
                    new[] { "Name", "Point", "Point Symbol", "Linear", "Profile", "Surface" },
                    new[] { "*", "Points", "Symbols", "Lines", "", "Surfaces" });
                AddSheet(wb, leaveOut, "Feature Definitions",
                    new[] { "Name", "Point", "Linear", "Alignment", "Survey", "Surface" },
                    new[] { "*", "Points", "Lines", "", "Survey", "Terrain" });
                AddSheet(wb, leaveOut, "Level Rename",
                    new[] { "Old Level", "New Level" },
                    new[] { "OldLevel", "NewLevel" });
                wb.SaveAs(path);
            }
            return path;
        }

        static void AddSheet(XLWorkbook wb, string leaveOut, string name, params string[][] rows)
        {
            if (name == leaveOut)
                return;
            IXLWorksheet sheet = wb.Worksheets.Add(name);
            for (int r = 0; r < rows.Length; r++)
                for (int c = 0; c < rows[r].Length; c++)
                    sheet.Cell(r + 1, c + 1).Value = rows[r][c];
        }

        /// <summary>
        /// Joins the program as Main does: mappings from the test workbook and a main form whose
        /// status box the load writes to.
        /// </summary>
        public static void UseTestWorkbook()
        {
            Program.PathMappings = OpenXML_Excel.ReadMappingDataFromExcel(Workbook());
            Program.ProcessMessages = new System.Collections.Generic.List<string>();
            Program.Units = UnitSystem.Imperial;
            Program.MainForm = new Form1();
        }
    }
}
