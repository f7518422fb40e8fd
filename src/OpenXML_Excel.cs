/*
 * Reads a spreadsheet of mapping rules into one XinMappings object by walking worksheets in a
 * fixed order: Element Templates, Feature Symbologies, Feature Definitions, then an optional Level
 * Rename sheet. On the first three sheets, column 1 of each row holds a wildcard name that is
 * rewritten into a regular expression. Every non-empty target column after it adds one XinMap,
 * pairing that expression with a MapType chosen only by the column's position. The Level Rename
 * sheet instead fills a name-to-name dictionary. A missing required sheet aborts the whole read
 * with an exception, while a failure inside a single row drops only the rest of that row.
 */
using ClosedXML.Excel;
using System;
using System.IO;

namespace Civil_XIN_Utility
{
    /// <summary>
    /// Has no fields, so each call to its static method stands on its own and shares no state with
    /// other calls.
    /// </summary>
    class OpenXML_Excel
    {
        /// <summary>
        /// Takes a workbook path and returns the filled mappings only when all three required
        /// sheets exist; otherwise an InvalidDataException escapes, after the using blocks below
        /// have disposed the workbook and the stream.
        /// </summary>
        public static XinMappings ReadMappingDataFromExcel(string FileName)
        {
            XinMappings ret = new XinMappings();
            // Opening for read with FileShare.ReadWrite lets the workbook be read while another
            // program holds it open for writing; a missing or unreadable path throws here and is
            // not caught.
            using (FileStream fs = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                // The workbook is built from the already-open stream, so all sheet reads must stay
                // inside both using blocks; the inner block disposes the workbook before the
                // stream closes.
                using (XLWorkbook wb = new XLWorkbook(fs))
                {
                    IXLWorksheet worksheet = null;
                    // Any exception from the lookup just leaves the variable null, so the null
                    // check below reports the absent sheet by its name.
                    try
                    {
                        worksheet = wb.Worksheet("Element Templates");
                    }
                    catch { }
                    if (worksheet == null) {
                        throw new InvalidDataException("Missing worksheet: Element Templates");
                    }
                    // RowsUsed passes over blank rows, so the header test goes by the sheet's own
                    // 1-based row number rather than a loop counter; data rows from row 3 on are
                    // read no matter which rows above them are empty.
                    foreach (IXLRow row in worksheet.RowsUsed()) {
                        // skip first two rows
                        if (row.RowNumber() < 3) {
                            continue;
                        }
                        // Per-row guard: if a cell read or an Add throws, the catch drops the
                        // remaining columns of this row and the loop moves on, but maps already
                        // added from earlier columns of the same row stay in the list.
                        try {
                            // GetString reads a number or date cell as its text, so such a cell
                            // maps like any other.
                            string namePattern = row.Cell(1).GetString();
                            // A row with no name pattern adds nothing, even when its target
                            // columns are filled.
                            if (string.IsNullOrEmpty(namePattern))
                            {
                                continue;
                            }
                            // Turns the wildcard into a regex: '*' becomes '.*', '?' becomes '.',
                            // '#' becomes '\d' and '/' is escaped. The '*' swap runs before the
                            // '?' swap, and the dot it inserts is never touched again. Example:
                            // "Curb#?*" becomes "Curb#?.*", then "Curb#..*", then "Curb\d..*".
                            namePattern = namePattern.Replace("*", ".*").Replace('?', '.').Replace("#", "\\d").Replace("/", "\\/");
                            // Wrapping in \b anchors both ends at word boundaries, so the example
                            // above ends as "\bCurb\d..*\b".
                            namePattern = "\\b" + namePattern + "\\b";
                            // add the default cell
                            string mapPath = row.Cell(2).GetString();
                            // Columns 2 to 13 follow one scheme in groups of three (cell, symbol,
                            // line) for default, plan, profile and cross section. A non-empty cell
                            // adds one map, so a row adds up to twelve, in column order.
                            if (!string.IsNullOrEmpty(mapPath))
                            {
                                ret.ElementTemplateMappings.Add(new XinMap(namePattern, MapType.DefaultPointCell,  mapPath));
                            }
                            // add the default symbol
                            mapPath = row.Cell(3).GetString();
                            if (!string.IsNullOrEmpty(mapPath))
                            {
                                ret.ElementTemplateMappings.Add(new XinMap(namePattern, MapType.DefaultPointSymbol, mapPath));
                            }
                            // add the default line
                            mapPath = row.Cell(4).GetString();
                            if (!string.IsNullOrEmpty(mapPath))
                            {
                                ret.ElementTemplateMappings.Add(new XinMap(namePattern, MapType.DefaultLine, mapPath));
                            }
                            // add the plan cell
                            mapPath = row.Cell(5).GetString();
                            if (!string.IsNullOrEmpty(mapPath))
                            {
                                ret.ElementTemplateMappings.Add(new XinMap(namePattern, MapType.PlanPointCell, mapPath));
                            }
                            // add the plan symbol
                            mapPath = row.Cell(6).GetString();
                            if (!string.IsNullOrEmpty(mapPath))
                            {
                                ret.ElementTemplateMappings.Add(new XinMap(namePattern, MapType.PlanPointSymbol, mapPath));
                            }
                            // add the plan line
                            mapPath = row.Cell(7).GetString();
                            if (!string.IsNullOrEmpty(mapPath))
                            {
                                ret.ElementTemplateMappings.Add(new XinMap(namePattern, MapType.PlanLine, mapPath));
                            }
                            //add the profile cell
                            mapPath = row.Cell(8).GetString();
                            if (!string.IsNullOrEmpty(mapPath))
                            {
                                ret.ElementTemplateMappings.Add(new XinMap(namePattern, MapType.ProfilePointCell, mapPath));
                            }
                            //add the profile symbol
                            mapPath = row.Cell(9).GetString();
                            if (!string.IsNullOrEmpty(mapPath))
                            {
                                ret.ElementTemplateMappings.Add(new XinMap(namePattern, MapType.ProfilePointSymbol, mapPath));
                            }
                            // add profile line
                            mapPath = row.Cell(10).GetString();
                            if (!string.IsNullOrEmpty(mapPath))
                            {
                                ret.ElementTemplateMappings.Add(new XinMap(namePattern, MapType.ProfileLine, mapPath));
                            }
                            // add cross section cell
                            mapPath = row.Cell(11).GetString();
                            if (!string.IsNullOrEmpty(mapPath))
                            {
                                ret.ElementTemplateMappings.Add(new XinMap(namePattern, MapType.XSecPointCell, mapPath));
                            }
                            // add cross section symbol
                            mapPath = row.Cell(12).GetString();
                            if (!string.IsNullOrEmpty(mapPath))
                            {
                                ret.ElementTemplateMappings.Add(new XinMap(namePattern, MapType.XSecPointSymbol, mapPath));
                            }
                            // add cross section line
                            mapPath = row.Cell(13).GetString();
                            if (!string.IsNullOrEmpty(mapPath))
                            {
                                ret.ElementTemplateMappings.Add(new XinMap(namePattern, MapType.XSecLine, mapPath));
                            }
                        }
                        catch { }
                    }
                    
                    
                    // Feature Symbologies is also required, and it has a single header row, so its
                    // data starts at row 2.
                    IXLWorksheet featureSymbologiesWorksheet = null;
                    try
                    {
                        featureSymbologiesWorksheet = wb.Worksheet("Feature Symbologies");
                    }
                    catch { }
                    if (featureSymbologiesWorksheet == null)
                    {
                        throw new InvalidDataException("Missing worksheet: Feature Symbologies");
                    }
                    // Row 1 is the only header here, tested by the sheet's row number as in the
                    // first loop.
                    foreach (IXLRow row in featureSymbologiesWorksheet.RowsUsed())
                    {
                        // skip first row
                        if (row.RowNumber() == 1)
                        {
                            continue;
                        }
                        try
                        {
                            // Column 1 holds the feature style name pattern; columns 2 to 6 hold
                            // point, point symbol, line, profile and surface targets.
                            string namePattern = row.Cell(1).GetString();
                            if (string.IsNullOrEmpty(namePattern))
                            {
                                continue;
                            }
                            // Only '*' and '?' are translated here. Unlike on the Element
                            // Templates sheet, '#' is not turned into a digit match and '/' is not
                            // escaped, so the same name text can yield a different regex on this
                            // sheet.
                            namePattern = namePattern.Replace("*", ".*").Replace('?', '.');
                            namePattern = "\\b" + namePattern + "\\b";
                            // add the point
                            string mapPath = row.Cell(2).GetString();
                            // Five target columns, each adding at most one map, so a row yields
                            // zero to five entries. Point and Surface reuse the MapType values of
                            // the Feature Definitions sheet, and only the list an entry lands in
                            // tells the two sheets apart.
                            if (!string.IsNullOrEmpty(mapPath))
                            {
                                ret.FeatureSymbologiesMappings.Add(new XinMap(namePattern, MapType.Point, mapPath));
                            }
                            // add the point symbol
                            mapPath = row.Cell(3).GetString();
                            if (!string.IsNullOrEmpty(mapPath))
                            {
                                ret.FeatureSymbologiesMappings.Add(new XinMap(namePattern, MapType.PointSymbol, mapPath));
                            }
                            // add the line
                            mapPath = row.Cell(4).GetString();
                            if (!string.IsNullOrEmpty(mapPath))
                            {
                                ret.FeatureSymbologiesMappings.Add(new XinMap(namePattern, MapType.Linear, mapPath));
                            }
                            // add the profile
                            mapPath = row.Cell(5).GetString();
                            if (!string.IsNullOrEmpty(mapPath))
                            {
                                ret.FeatureSymbologiesMappings.Add(new XinMap(namePattern, MapType.Profile, mapPath));
                            }
                            // add the Surface
                            mapPath = row.Cell(6).GetString();
                            if (!string.IsNullOrEmpty(mapPath))
                            {
                                ret.FeatureSymbologiesMappings.Add(new XinMap(namePattern, MapType.Surface, mapPath));
                            }
                        } catch { }
                    }
                    
                    
                    IXLWorksheet featureDefinitionWorksheet = null;
                    try
                    {
                        featureDefinitionWorksheet = wb.Worksheet("Feature Definitions");
                    }
                    catch { }
                    // Third required sheet. The checks run in sheet order, so a workbook missing
                    // both this sheet and an earlier one reports only the earlier one.
                    if (featureDefinitionWorksheet == null)
                    {
                        throw new InvalidDataException("Missing worksheet: Feature Definitions");
                    }
                    foreach (IXLRow row in featureDefinitionWorksheet.RowsUsed())
                    {
                        // skip first row
                        if (row.RowNumber() == 1)
                        {
                            continue;
                        }
                        try
                        {
                            // Column 1 holds the feature style name pattern; columns 2 to 6 hold
                            // point, linear, alignment, survey and surface targets.
                            string namePattern = row.Cell(1).GetString();
                            if (string.IsNullOrEmpty(namePattern))
                            {
                                continue;
                            }
                            // Uses the same two-symbol translation as Feature Symbologies:
                            // "Road?*" becomes "Road?.*", then "Road..*", and after the next line
                            // "\bRoad..*\b".
                            namePattern = namePattern.Replace("*", ".*").Replace('?', '.');
                            namePattern = "\\b" + namePattern + "\\b";
                            
                            // add the point
                            string mapPath = row.Cell(2).GetString();
                            // Columns 2 to 6 map to Point, Linear, Alignment, Survey and Surface
                            // in that order; an empty cell is skipped and leaves no placeholder.
                            if (!string.IsNullOrEmpty(mapPath))
                            {
                                ret.FeatureDefinitionsMappings.Add(new XinMap(namePattern, MapType.Point, mapPath));
                            }
                            // add the Linear
                            mapPath = row.Cell(3).GetString();
                            if (!string.IsNullOrEmpty(mapPath))
                            {
                                ret.FeatureDefinitionsMappings.Add(new XinMap(namePattern, MapType.Linear, mapPath));
                            }
                            // add the alignment
                            mapPath = row.Cell(4).GetString();
                            if (!string.IsNullOrEmpty(mapPath))
                            {
                                ret.FeatureDefinitionsMappings.Add(new XinMap(namePattern, MapType.Alignment, mapPath));
                            }
                            // add the survey
                            mapPath = row.Cell(5).GetString();
                            if (!string.IsNullOrEmpty(mapPath))
                            {
                                ret.FeatureDefinitionsMappings.Add(new XinMap(namePattern, MapType.Survey, mapPath));
                            }
                            // add the surface
                            mapPath = row.Cell(6).GetString();
                            if (!string.IsNullOrEmpty(mapPath))
                            {
                                ret.FeatureDefinitionsMappings.Add(new XinMap(namePattern, MapType.Surface, mapPath));
                            }
                        }
                        catch { }
                    }
                    
                    
                    // Level Rename is optional: a lookup failure leaves this null, the block below
                    // is skipped, and LevelMappings stays as XinMappings built it.
                    IXLWorksheet levelRenameWorksheet = null;
                    try
                    {
                        levelRenameWorksheet = wb.Worksheet("Level Rename");
                    }
                    catch { }
                    if (levelRenameWorksheet != null)
                    {
                        foreach (IXLRow row in levelRenameWorksheet.RowsUsed())
                        {
                            // skip first row
                            if (row.RowNumber() == 1)
                            {
                                continue;
                            }
                            try
                            {
                                string LevelName = row.Cell(1).GetString();
                                string LevelRename = row.Cell(2).GetString();
                                // The old and the new level name must both be present; a row with
                                // only one of them is ignored, so no mapping goes to or from an
                                // empty name.
                                if (!string.IsNullOrEmpty(LevelName) && !string.IsNullOrEmpty(LevelRename))
                                {
                                     // LevelMappings is a dictionary, so a repeated level name
                                     // throws here and the catch drops that row, so the first
                                     // rename for a name wins.
                                     ret.LevelMappings.Add(LevelName, LevelRename);
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
            // Reached only when all three required sheets were found; rows that threw inside their
            // try blocks leave no record in the result.
            return ret;
        }
    }
}
