using ClosedXML.Excel;
using System;
using System.IO;

namespace Civil_XIN_Utility
{
    class OpenXML_Excel
    {
        /// <summary>
        /// Reads the mapping workbook into a new XinMappings. The Element Templates, Feature
        /// Symbologies and Feature Definitions sheets are required and their absence throws
        /// InvalidDataException; Level Rename is optional. Each non-empty target cell yields one
        /// XinMap keyed by the row's pattern in column 1, so one row can produce several mappings
        /// of different MapType.
        /// </summary>
        public static XinMappings ReadMappingDataFromExcel(string FileName)
        {
            XinMappings ret = new XinMappings();
            // FileShare.ReadWrite lets the workbook be read while it is still open in Excel or
            // another writer.
            using (FileStream fs = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (XLWorkbook wb = new XLWorkbook(fs))
                {
                    IXLWorksheet worksheet = null;
                    try
                    {
                        // The lookup by name throws when the sheet is absent; the exception is
                        // swallowed and the null check below turns it into one clear
                        // InvalidDataException.
                        worksheet = wb.Worksheet("Element Templates");
                    }
                    catch { }
                    if (worksheet == null) {
                        throw new InvalidDataException("Missing worksheet: Element Templates");
                    }
                    // RowsUsed skips blank rows, so row numbers can jump; the header check uses
                    // the sheet's row number, not the position in the sequence.
                    foreach (IXLRow row in worksheet.RowsUsed()) {
                        // skip first two rows
                        if (row.RowNumber() < 3) {
                            continue;
                        }
                        try {
                            // GetString reads a number or date cell as its text, so such a cell
                            // maps like any other.
                            string elementTemplate = row.Cell(1).GetString();
                            if (string.IsNullOrEmpty(elementTemplate))
                            {
                                continue;
                            }
                            // Spreadsheet wildcards become a regex: "*" -> ".*", "?" -> ".", "#"
                            // -> "\d". Only "/" is escaped, so other regex metacharacters in the
                            // cell keep their regex meaning. Example: "EX_#*" becomes "EX_\d.*".
                            elementTemplate = elementTemplate.Replace("*", ".*").Replace('?', '.').Replace("#", "\\d").Replace("/", "\\/");
                            // Wrapping in "\b" anchors the pattern at word boundaries, so "Road"
                            // alone does not match inside "Roadside"; with a pattern starting or
                            // ending in a non-word character the boundary may never match.
                            elementTemplate = "\\b" + elementTemplate + "\\b";
                            // add the default cell
                            string planPointCell = row.Cell(2).GetString();
                            // Empty target cells add nothing; a row with a pattern but no targets
                            // contributes no mappings.
                            if (!string.IsNullOrEmpty(planPointCell))
                            {
                                ret.ElementTemplateMappings.Add(new XinMap(elementTemplate, MapType.DefaultPointCell,  planPointCell));
                            }
                            // add the default symbol
                            planPointCell = row.Cell(3).GetString();
                            if (!string.IsNullOrEmpty(planPointCell))
                            {
                                ret.ElementTemplateMappings.Add(new XinMap(elementTemplate, MapType.DefaultPointSymbol, planPointCell));
                            }
                            // add the default line
                            string planLine = row.Cell(4).GetString();
                            if (!string.IsNullOrEmpty(planLine))
                            {
                                ret.ElementTemplateMappings.Add(new XinMap(elementTemplate, MapType.DefaultLine, planLine));
                            }
                            // add the plan cell
                            planPointCell = row.Cell(5).GetString();
                            if (!string.IsNullOrEmpty(planPointCell))
                            {
                                ret.ElementTemplateMappings.Add(new XinMap(elementTemplate, MapType.PlanPointCell, planPointCell));
                            }
                            // add the plan symbol
                            planPointCell = row.Cell(6).GetString();
                            if (!string.IsNullOrEmpty(planPointCell))
                            {
                                ret.ElementTemplateMappings.Add(new XinMap(elementTemplate, MapType.PlanPointSymbol, planPointCell));
                            }
                            // add the plan line
                            planLine = row.Cell(7).GetString();
                            if (!string.IsNullOrEmpty(planLine))
                            {
                                ret.ElementTemplateMappings.Add(new XinMap(elementTemplate, MapType.PlanLine, planLine));
                            }
                            //add the profile cell
                            string profilePointCell = row.Cell(8).GetString();
                            if (!string.IsNullOrEmpty(profilePointCell))
                            {
                                ret.ElementTemplateMappings.Add(new XinMap(elementTemplate, MapType.ProfilePointCell, profilePointCell));
                            }
                            //add the profile symbol
                            profilePointCell = row.Cell(9).GetString();
                            if (!string.IsNullOrEmpty(profilePointCell))
                            {
                                ret.ElementTemplateMappings.Add(new XinMap(elementTemplate, MapType.ProfilePointSymbol, profilePointCell));
                            }
                            // add profile line
                            string profileLine = row.Cell(10).GetString();
                            if (!string.IsNullOrEmpty(profileLine))
                            {
                                ret.ElementTemplateMappings.Add(new XinMap(elementTemplate, MapType.ProfileLine, profileLine));
                            }
                            // add cross section cell
                            string xseccell = row.Cell(11).GetString();
                            if (!string.IsNullOrEmpty(xseccell))
                            {
                                ret.ElementTemplateMappings.Add(new XinMap(elementTemplate, MapType.XSecPointCell, xseccell));
                            }
                            // add cross section symbol
                            xseccell = row.Cell(12).GetString();
                            if (!string.IsNullOrEmpty(xseccell))
                            {
                                ret.ElementTemplateMappings.Add(new XinMap(elementTemplate, MapType.XSecPointSymbol, xseccell));
                            }
                            // add cross section line
                            string xsecLine = row.Cell(13).GetString();
                            if (!string.IsNullOrEmpty(xsecLine))
                            {
                                ret.ElementTemplateMappings.Add(new XinMap(elementTemplate, MapType.XSecLine, xsecLine));
                            }
                        }
                        catch { }
                    }
                    
                    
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
                    foreach (IXLRow row in featureSymbologiesWorksheet.RowsUsed())
                    {
                        // skip first row
                        if (row.RowNumber() == 1)
                        {
                            continue;
                        }
                        try
                        {
                            // Column 1 holds the symbology name pattern; columns 2 to 6 hold
                            // point, point symbol, line, profile and surface targets.
                            string featureSymbologies = row.Cell(1).GetString();
                            if (string.IsNullOrEmpty(featureSymbologies))
                            {
                                continue;
                            }
                            // Unlike element templates, "#" and "/" are left as typed here, so "#"
                            // matches a literal "#" in feature symbology names.
                            featureSymbologies = featureSymbologies.Replace("*", ".*").Replace('?', '.');
                            featureSymbologies = "\\b" + featureSymbologies + "\\b";
                            // add the point
                            string pointCell = row.Cell(2).GetString();
                            if (!string.IsNullOrEmpty(pointCell))
                            {
                                ret.FeatureSymbologiesMappings.Add(new XinMap(featureSymbologies, MapType.Point, pointCell));
                            }
                            // add the point symbol
                            pointCell = row.Cell(3).GetString();
                            if (!string.IsNullOrEmpty(pointCell))
                            {
                                ret.FeatureSymbologiesMappings.Add(new XinMap(featureSymbologies, MapType.PointSymbol, pointCell));
                            }
                            // add the line
                            string line = row.Cell(4).GetString();
                            if (!string.IsNullOrEmpty(line))
                            {
                                ret.FeatureSymbologiesMappings.Add(new XinMap(featureSymbologies, MapType.Linear, line));
                            }
                            // add the profile
                            line = row.Cell(5).GetString();
                            if (!string.IsNullOrEmpty(line))
                            {
                                ret.FeatureSymbologiesMappings.Add(new XinMap(featureSymbologies, MapType.Profile, line));
                            }
                            // add the Surface
                            line = row.Cell(6).GetString();
                            if (!string.IsNullOrEmpty(line))
                            {
                                ret.FeatureSymbologiesMappings.Add(new XinMap(featureSymbologies, MapType.Surface, line));
                            }
                        } catch { }
                    }
                    
                    
                    IXLWorksheet featureDefinitionWorksheet = null;
                    try
                    {
                        featureDefinitionWorksheet = wb.Worksheet("Feature Definitions");
                    }
                    catch { }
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
                            // Column 1 holds the element type pattern; columns 2 to 6 hold point,
                            // linear, alignment, survey and surface targets.
                            string ElementType = row.Cell(1).GetString();
                            if (string.IsNullOrEmpty(ElementType))
                            {
                                continue;
                            }
                            // Same wildcard rules as feature symbologies: only "*" and "?" are
                            // translated, then "\b" anchors both ends.
                            ElementType = ElementType.Replace("*", ".*").Replace('?', '.');
                            ElementType = "\\b" + ElementType + "\\b";
                            
                            // add the point
                            string pointCell = row.Cell(2).GetString();
                            if (!string.IsNullOrEmpty(pointCell))
                            {
                                ret.FeatureDefinitionsMappings.Add(new XinMap(ElementType, MapType.Point, pointCell));
                            }
                            // add the Linear
                            pointCell = row.Cell(3).GetString();
                            if (!string.IsNullOrEmpty(pointCell))
                            {
                                ret.FeatureDefinitionsMappings.Add(new XinMap(ElementType, MapType.Linear, pointCell));
                            }
                            // add the alignment
                            string alignment = row.Cell(4).GetString();
                            if (!string.IsNullOrEmpty(alignment))
                            {
                                ret.FeatureDefinitionsMappings.Add(new XinMap(ElementType, MapType.Alignment, alignment));
                            }
                            // add the survey
                            alignment = row.Cell(5).GetString();
                            if (!string.IsNullOrEmpty(alignment))
                            {
                                ret.FeatureDefinitionsMappings.Add(new XinMap(ElementType, MapType.Survey, alignment));
                            }
                            // add the surface
                            alignment = row.Cell(6).GetString();
                            if (!string.IsNullOrEmpty(alignment))
                            {
                                ret.FeatureDefinitionsMappings.Add(new XinMap(ElementType, MapType.Surface, alignment));
                            }
                        }
                        catch { }
                    }
                    
                    
                    IXLWorksheet levelRenameWorksheet = null;
                    try
                    {
                        levelRenameWorksheet = wb.Worksheet("Level Rename");
                    }
                    catch { }
                    // The Level Rename sheet is optional; when it is missing no level mappings are
                    // added.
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
                                // A rename is kept only when both the old and new level names are
                                // present.
                                if (!string.IsNullOrEmpty(LevelName) && !string.IsNullOrEmpty(LevelRename))
                                {
                                     // If LevelMappings is a dictionary, a repeated level name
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
            // Mapping lists keep spreadsheet row order, then column order within a row.
            return ret;
        }
    }
}
