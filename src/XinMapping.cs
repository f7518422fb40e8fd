/*
 * Resolves names to target paths and level names using three lists of regex-keyed XinMap entries
 * and a level dictionary, and records each name that no entry matched. Each Map*Path call scans
 * its list in order for an entry with the same MapType whose pattern matches and returns that
 * entry's path. Otherwise it adds the name once to the matching missing list and returns null.
 * GetMissingNameCount and ExportMissingNames read those missing lists, so a report covers only
 * lookups made before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;


namespace Civil_XIN_Utility
{
    /// <summary>
    /// One mapping row: a regex pattern, the MapType it applies to and its target path;
    /// missing-name records reuse it with the unmatched name as the pattern and an empty path.
    /// </summary>
    public class XinMap
    {
        public string NamePattern;
        public MapType MapType;
        public string MapPath;

        public XinMap(string NewNamePattern, MapType NewMapType, string NewPath)
        {
            this.NamePattern = NewNamePattern;
            this.MapType = NewMapType;
            this.MapPath = NewPath;
        }
    }

    public class XinMappings
    {
        public List<XinMap> ElementTemplateMappings;
        public List<XinMap> FeatureSymbologiesMappings;
        public List<XinMap> FeatureDefinitionsMappings;
        public Dictionary<string, string> LevelMappings;
        public List<XinMap> MissingETNamesInMap;
        public List<XinMap> MissingFSNamesInMap;
        public List<XinMap> MissingFDNamesInMap;

        public XinMappings()
        {
            ElementTemplateMappings = new List<XinMap>();
            FeatureSymbologiesMappings = new List<XinMap>();
            FeatureDefinitionsMappings = new List<XinMap>();
            LevelMappings = new Dictionary<string, string>();
            MissingETNamesInMap = new List<XinMap>();
            MissingFSNamesInMap = new List<XinMap>();
            MissingFDNamesInMap = new List<XinMap>();
        }

        public string MapETPath(string SearchName, MapType SearchMapType)
        {
            // Entries are tried in list order and the first match wins; IsMatch is unanchored, so
            // a pattern of EP matches both EP_Curb and LANE_EP.
            foreach (XinMap m in ElementTemplateMappings.Where(m => m.MapType == SearchMapType))
            {
                // A new Regex is built on each pass, so an invalid pattern throws here only when a
                // name of that MapType is looked up.
                Regex r = new Regex(m.NamePattern, RegexOptions.IgnoreCase);
                if (r.IsMatch(SearchName))
                {
                    // Only element template paths get a trailing backslash; the two feature
                    // lookups return the path unchanged.
                    return m.MapPath + @"\";
                }
            }
            // got here, so not found
            if (!MissingETNamesInMap.Any(mp => mp.NamePattern == SearchName && mp.MapType == SearchMapType))
            {
                // The duplicate check compares names exactly and case-sensitively while matching
                // ignores case, so Curb and CURB each get their own missing record.
                MissingETNamesInMap.Add(new XinMap(SearchName, SearchMapType, ""));
            }
            return null;
        }

        /// <summary>
        /// Same lookup as MapETPath but over the feature symbology list, with misses going to
        /// MissingFSNamesInMap.
        /// </summary>
        public string MapFSPath(string SearchName, MapType SearchMapType)
        {
            XinMap FoundMap;
            foreach (XinMap m in FeatureSymbologiesMappings)
            {
                if (m.MapType == SearchMapType)
                {
                    Regex r = new Regex(m.NamePattern, RegexOptions.IgnoreCase);
                    if (r.IsMatch(SearchName))
                    {
                        return m.MapPath;
                    }
                }
            }
            // check to see if this is already in the missing list
            FoundMap = MissingFSNamesInMap.Find(mp => mp.NamePattern == SearchName && mp.MapType == SearchMapType);
            if (FoundMap == null)
            {
                MissingFSNamesInMap.Add(new XinMap(SearchName, SearchMapType, ""));
            }
            return null;
        }

        /// <summary>
        /// Same lookup again over the feature definition list, with misses going to
        /// MissingFDNamesInMap.
        /// </summary>
        public string MapFDPath(string SearchName, MapType SearchMapType)
        {
            XinMap FoundMap;
        
            foreach (XinMap m in FeatureDefinitionsMappings)
            {
                if (m.MapType == SearchMapType)
                {
                    Regex r = new Regex(m.NamePattern, RegexOptions.IgnoreCase);
                    if (r.IsMatch(SearchName))
                    {
                        return m.MapPath;
                    }
                }
            }
            // check to see if this is already in the missing list
            FoundMap = MissingFDNamesInMap.Find(mp => mp.NamePattern == SearchName && mp.MapType == SearchMapType);
            if (FoundMap == null)
            {
                MissingFDNamesInMap.Add(new XinMap(SearchName, SearchMapType, ""));
            }
            return null;
        }

        /// <summary>
        /// Uses the dictionary's default case-sensitive key comparison; an unmapped level keeps its
        /// old name, so the result is never null for a non-null input.
        /// </summary>
        public string FindNewLevelName(string OldLevelName)
        {
            if (LevelMappings.ContainsKey(OldLevelName))
            {
                return LevelMappings[OldLevelName];
            }
            return OldLevelName;
        }

        public int GetMissingNameCount()
        {
            // Sum of all three missing lists, each already free of exact name and type duplicates.
            return (MissingETNamesInMap.Count + MissingFSNamesInMap.Count + MissingFDNamesInMap.Count);
        }

        public string ExportMissingNames(string ExportPath)
        {
            // The report always uses this fixed file name under ExportPath, and StreamWriter
            // replaces any existing file there.
            string FilePath = Path.Combine(ExportPath, "MissingNamesInMap.txt");

            // Only the element template list is sorted, by culture-aware string.Compare. The
            // other two lists keep the order in which names were first missed.
            MissingETNamesInMap.Sort(delegate (XinMap x, XinMap y) { return string.Compare(x.NamePattern, y.NamePattern); });

            try
            {
                using (StreamWriter w = new StreamWriter(FilePath))
                {
                    w.WriteLine("*****  MISSING NAMED SYMBOLOGY NAMES IN ELEMENT TEMPLATE MAP WORKSHEET  *****");
                    foreach (XinMap m in MissingETNamesInMap)
                    {
                        // Each line reads as name, dash, MapType, for example EP_Curb - PlanLine.
                        w.WriteLine(m.NamePattern + " - " + m.MapType.ToString());
                    }

                    w.WriteLine();
                    w.WriteLine("*****  MISSING FEATURE STYLE NAMES IN FEATURE SYMBOLOGIES MAP WORKSHEET  *****");
                    foreach (XinMap m in MissingFSNamesInMap)
                    {
                        w.WriteLine(m.NamePattern + " - " + m.MapType.ToString());
                    }

                    w.WriteLine();
                    w.WriteLine("*****  MISSING FEATURE STYLE NAMES IN FEATURE DEFINITIONS MAP WORKSHEET  *****");
                    foreach (XinMap m in MissingFDNamesInMap)
                    {
                        w.WriteLine(m.NamePattern + " - " + m.MapType.ToString());
                    }
                }

                // Success returns the file path and failure returns an error message instead of
                // throwing, so callers must tell the two strings apart.
                return FilePath;
            }
            catch (Exception ex)
            {
                return "ERROR WRITING MISSING NAMES: " + ex.Message;
            }
        }
    }
}
