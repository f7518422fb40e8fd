using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Civil_XIN_Utility
{
    /// <summary>
    /// Class to hold the details of a loaded XIN File
    /// </summary>
    public class XinData
    {
        // Name of Source XIN File - just the name no path
        public string SourceFileName;

        // Named Symbology entries found in the XIN File, and available to combine with Names
        public NamedSymbologyCollection NamedSymbologyList = new NamedSymbologyCollection();

        // List of Feature Styles found in the XIN File
        public List<FeatureStyle> FeatureStyleList = new List<FeatureStyle>();

        // List of Element Templates extracted from the Named Symbology entries
        public ETData ElementTemplatesData = null;

        /// <summary>
        /// Constructor - pass in the FileName, which is expected to exist and be a valid XIN file. 
        /// </summary>
        /// <param name="SourceXinFileName">Full path and file name to the source XIN file the data is going to be extracted from</param>
        public XinData(string SourceXinFileName)
        {
            // Check the passed in File exists
            if (!File.Exists(SourceXinFileName)) { throw new FileNotFoundException("XIN File not found: " + SourceXinFileName); }
            SourceFileName = Path.GetFileName(SourceXinFileName);

            // Exceptions in XML reading - not sure what security measures are in place... proceed gently...

            // XML Setup
            XmlReaderSettings Settings = new XmlReaderSettings() { ConformanceLevel = ConformanceLevel.Fragment, IgnoreWhitespace = true, IgnoreComments = true }; // Handling odd XIN structure (no single root element)
            // One document is used only as a node factory for both reads. ReadNode returns a
            // detached node, so the Named Symbology and Feature Style trees never share a parent
            // and can be read one after the other.
            XmlDocument xDoc = new XmlDocument(); // So XmlReader can read Nodes and build full Doc elements
            try
            {
                // Read Named Symbology Collection in from File
                using (XmlReader Reader = XmlReader.Create(SourceXinFileName, Settings))
                {
                    // If the element is missing, ReadToFollowing leaves the reader at end of file.
                    // ReadNode then returns null, which the check below turns into a format error.
                    Reader.ReadToFollowing("NamedSymbologyCollection"); // Move to NameSymbologyCollection node
                    XmlNode NSCollRoot = xDoc.ReadNode(Reader); // Read that node into doc as the root node
                    if(NSCollRoot == null)
                    {
                        // This is caught by the catch below and rethrown as a FileLoadException,
                        // so callers only ever see FileLoadException with this message.
                        throw new System.FormatException("Invalid XIN File Format");
                    }

                    // Load each NamedSymbology found
                    // Some Feature Styles can have bad named symbology, just skip them
                    foreach (XmlNode NSNode in NSCollRoot.ChildNodes)
                    {
                        // Only NamedSymbology children are loaded. An entry whose constructor
                        // throws is skipped without a message, so the loaded count can be lower
                        // than the entries in the file.
                        if (NSNode.Name == "NamedSymbology")
                        {
                            try
                            {
                                NamedSymbologyList.Add(new NamedSymbology(NSNode));
                            }
                            catch { }
                        }
                    }
                }
            }
            catch (Exception ex) // Don't like the blanket, but don't know about the security situation for the load file
            {
                // Only the message survives; the original exception type and stack are not kept.
                // The FileNotFoundException above is thrown before this try, so it reaches the
                // caller unchanged.
                throw new System.IO.FileLoadException(ex.Message);
            }

            // A second reader reopens the file from the start, so the two collections are found
            // whatever order they have in the file.
            try
            {
                // Re-use the XmlDocument
                // Read Feature Style Collection
                using (XmlReader Reader = XmlReader.Create(SourceXinFileName, Settings))
                {
                    Reader.ReadToFollowing("FeatureStyleCollection"); // Move to FeatureStyleCollection node
                    XmlNode FSCollRoot = xDoc.ReadNode(Reader); // Read that node into doc as the root node
                    if (FSCollRoot == null)
                    {
                        throw new System.FormatException("Invalid XIN File Format, missing Feature Styles");
                    }

                    // Load each FeatureStyle found
                    // Some Feature Styles can have bad definitions, just skip them
                    foreach (XmlNode FSNode in FSCollRoot.ChildNodes)
                    {
                        // Children with any other element name are ignored. A style whose
                        // constructor throws is dropped silently, and only the count shown below
                        // reflects the loss.
                        if (FSNode.Name == "FeatureStyle")
                        {
                            try
                            {
                                // Feature Styles resolve their symbology names against
                                // NamedSymbologyList, so this pass must run after the Named
                                // Symbology pass has filled it.
                                FeatureStyleList.Add(new FeatureStyle(FSNode, NamedSymbologyList)); // NamedSymbologyList needed for lookup of names in the Feature Style
                            }
                            catch { }
                        }
                    }
                }
            }
            catch (Exception ex) // Don't like the blanket, but don't know about the security situation for the load file
            {
                throw new System.IO.FileLoadException(ex.Message);
            }

            // Status as we go
            Program.MainForm.txtStatus.Text += Environment.NewLine + "Named Symbologies Loaded: " + NamedSymbologyList.Count.ToString();
            // Both counts are written to the main form, so Program.MainForm must exist before an
            // XinData is built.
            Program.MainForm.txtStatus.Text += Environment.NewLine + "Feature Styles Loaded: " + FeatureStyleList.Count.ToString();
        }

        /// <summary>
        /// Extract the element Templates available to this XinData object
        /// Based on loading named symbologies from a Feature Style, and pulling out each Element Template assignment that is valid
        /// Element Templates are just exported to the Attribute structure - the XML file structure that xMigrate and the Bentley Civil Migrator create
        /// Accepted as not having the intricacies of values from Text and Cell size and angle and scale, local support, etc... 
        /// the time it would take to extract them from the lookup methods defies passing the benefit on to the customer...
        /// </summary>
        /// <returns>The Element Templates List extracted from all the Named Symbologies Processed</returns>
        public ETData ExtractElementTemplates()
        {

            // Sanity
            if(NamedSymbologyList.Count == 0)
            {
                // Thrown when the file held no usable Named Symbology, even though no argument was
                // passed.
                throw new System.ArgumentNullException("No Named Symbologies to produce Element Templates from");
            }

            // Create the top level ET data holder with file name
            ElementTemplatesData = new ETData(SourceFileName);

            // Extract ETs
            // Each Named Symbology is tried for every ContextType and GeometryType pair. With 4
            // contexts and 3 geometry types, one symbology can add up to 12 templates.
            foreach (NamedSymbology NSCurr in NamedSymbologyList)
            {
                // Each symbol/et can be for 4 context types (in Named Symbology)
                foreach (ContextType Ctype in Enum.GetValues(typeof(ContextType)))
                {
                    // the 4 NS types are: point (pt with metadivider), pointsymbollayer (pt text), line (beg-mid-end line style), area (just line style)
                    foreach (GeometryType GeomType in Enum.GetValues(typeof(GeometryType)))
                    {
                        ECXAttrData ECXData; // Temp holder for an element template
                        try
                        {
                            // A null result means that pair has no usable template and is skipped.
                            // A thrown error is logged to ProcessMessages and the loop goes on
                            // with the next pair.
                            ECXData = ElementTemplateFromNamedSymbology(NSCurr, Ctype, GeomType);
                            if (ECXData != null) { ElementTemplatesData.ElmTemplates.ElementTemplates.AddElementTemplate(ECXData); }
                        }
                        catch (Exception ex) { Program.ProcessMessages.Add("XIN Extract Element Templates Error: " + ex.Message); }
                    }
                }
            }

            // The result is also kept in ElementTemplatesData, so a later call replaces the
            // earlier result.
            return ElementTemplatesData; // Return the parent container
        }

        /// <summary>
        /// Helper function to take a NamedSymbology and return a single Element Template
        /// Null returned if there is no element template in the Named Symbology for the specified Geometry Type
        /// </summary>
        /// <param name="NamedSymbCurr">The symbology to extract from</param>
        /// <param name="Context">The context of the symbology to extract</param>
        /// <param name="GeomType">The Geometry type of the symbology to extract</param>
        /// <returns>The Element Template</returns>
        private ECXAttrData ElementTemplateFromNamedSymbology(NamedSymbology NamedSymbCurr, ContextType Context, GeometryType GeomType)
        {
            // Sanity
            if (NamedSymbCurr == null) { return null; }

            // Defaults
            ECXAttrData ECXData = null;

            // Security
            // Not sure of liability, so adding a bunch of old school checks and skips on missing data
            // Null checks
            // ET Path null or empty string check
            Symbology SymbTest = NamedSymbCurr.GetSymbology(Context, GeomType);
            // No symbology for this context and geometry pair means no template.
            if (SymbTest == null) { return null; }
            // Without a parent path the template would have nowhere to live, so nothing is
            // produced.
            if (string.IsNullOrEmpty(SymbTest.ElementTemplateParentPath)) { return null; } // No ET, don't get into details
            // A point template is only produced when a cell is both displayed and named.
            if (GeomType == GeometryType.Point && (!SymbTest.DisplayCell || string.IsNullOrEmpty(SymbTest.CellName))) { return null; } // No Cell
            // A point symbol template is only produced when a font symbol is both displayed and
            // set.
            if (GeomType == GeometryType.PointSymbol && (!SymbTest.DisplaySymbol || string.IsNullOrEmpty(SymbTest.Symbol))) { return null; } // No Point Font Symbol

            // Extract the essential parts of the ET from the Named Symbology
            ECXData = new ECXAttrData(SymbTest);

            // Each geometry type takes its level from a different layer field, so exactly one
            // level is set.
            ECXData.Ustn_ElementParams.Levels = new List<Level>();
            if (GeomType == GeometryType.PointSymbol)
            {
                ECXData.Ustn_ElementParams.Levels.Add(new Level() { Value = SymbTest.SymbolLayerName });
            }
            else if (GeomType == GeometryType.Point)
            {
                ECXData.Ustn_ElementParams.Levels.Add(new Level() { Value = SymbTest.CellLayerName });
            }
            else
            {
                ECXData.Ustn_ElementParams.Levels.Add(new Level() { Value = SymbTest.LayerName });
            }

            // Colour names from the XIN are passed through as colour table entries.
            ECXData.Ustn_ElementParams.Colors = new List<Color>(); // Only have one color
            ECXData.Ustn_ElementParams.Colors.Add(new Color() { ColorName = SymbTest.ColorValue, ColorType = ColorDefinitionType.ColorTable });

            ECXData.Ustn_ElementParams.LineStyles = new List<LineStyle>(); // Only one Line type
            ECXData.Ustn_ElementParams.LineStyles.Add(new LineStyle() { StyleName = SymbTest.LineTypeName });

            ECXData.Ustn_ElementParams.Weights = new List<Weight>(); // Only one weight
            ECXData.Ustn_ElementParams.Weights.Add(new Weight() { Value = SymbTest.Weight });

            // DisplaySymbol is already known to be true here because of the early return above.
            if (GeomType == GeometryType.PointSymbol && SymbTest.DisplaySymbol)
            {
                ECXData.Ustn_ElementParams.ActivePoints = new ElementActivePointCollection();
                // The symbol text from the XIN is passed through unchanged as the active point
                // value.
                ECXData.Ustn_ElementParams.ActivePoints.Add(new ActivePoint() { Type = "1", Value = SymbTest.Symbol }); // Note non-schema confirmant fixed type value for Font Char mode

                ECXData.Ustn_ElementParams.TextStyleOverrides = new ElementTextStyleOverrideCollection();
                ECXData.Ustn_ElementParams.TextStyleOverrides.Add(new TextStyleOverride()
                {
                    TextHeight = SymbTest.TextHeight,
                    TextWidth = SymbTest.TextWidth,
                    Font = SymbTest.FontName
                }); // note may not be needed since size specifically enabled
            }
            else if (GeomType == GeometryType.Point && SymbTest.DisplayCell)
            {
                // Point templates reaching this branch already have a cell name because of the
                // early return above.
                if(!string.IsNullOrEmpty(SymbTest.CellName))
                {
                    ECXData.Ustn_ElementParams.CellNames = new ElementCellNameCollection();
                    ECXData.Ustn_ElementParams.CellNames.Add(new CellName() { Value = SymbTest.CellName });
                }

                // The scale is copied as text and only set when present, so an empty scale leaves
                // the target default in place.
                if (!string.IsNullOrEmpty(SymbTest.CellScale))
                {
                    ECXData.Ustn_ElementParams.Scales = new ElementScaleCollection();  // Stored as text in the XIN
                    ECXData.Ustn_ElementParams.Scales.Add(new Scale() { Value = SymbTest.CellScale });
                }
            }

            // Point symbol templates always get a text style entry, even when the style name is
            // empty. Other types only get one when a name is set.
            if (!string.IsNullOrEmpty(SymbTest.TextStyleName) || GeomType == GeometryType.PointSymbol) // Setting the Charmode font Size does not seem to work in exports, need to set the style.
            { // Text styles are optional, don't pretend a blank text style is set
                ECXData.Ustn_ElementParams.TextStyles = new ElementTextStyleCollection();
                ECXData.Ustn_ElementParams.TextStyles.Add(new TextStyle() { Value = SymbTest.TextStyleName });
            }

            return ECXData;
        }

        /// <summary>
        /// Return a specified Feature Symbology to use in the Content File
        /// </summary>
        /// <param name="FeatStyleSource">The incoming Feature Style</param>
        /// <param name="FSMapType">The Feature Symbology type to create (not necessarily the same as the Geometry Type - Geometry types are for underlying Named Symbologies)</param>
        /// <returns>The Feature Symbology instance to be added to a containing FeatureSymbologies.Collection</returns>
        private Bentley.ContentManagementShuttle.FeatureSymbology CreateFeatureSymbology(FeatureStyle FeatStyleSource, MapType FSMapType)
        {
            // References are collected first. An empty list at the end of any branch means no
            // symbology is produced.
            List<Bentley.ContentManagementShuttle.FeatureRef> LocalFeatRefs = new List<Bentley.ContentManagementShuttle.FeatureRef>();
            Bentley.ContentManagementShuttle.FeatureSymbology LocalFeatSymb = new Bentley.ContentManagementShuttle.FeatureSymbology(); // create and return this
            // The name is set before path mapping because the mapper is keyed on it.
            LocalFeatSymb.name = FeatStyleSource.ItemName;


            // Get the path
            LocalFeatSymb.featurePath = Program.PathMappings.MapFSPath(LocalFeatSymb.name, FSMapType);
            // An empty mapped path marks this style and type as excluded. Callers treat null as
            // "nothing to add".
            if(string.IsNullOrEmpty(LocalFeatSymb.featurePath)) { return null; } // Exclude this FS

            // Construct the feature reference, type and ET type are the same for both Point, Linear and Profile - so code is shared
            // If the above point code is ever changed - the Profile ET reference needs to be changed...
            if (FSMapType == MapType.Point)
            {
                // Figure out the named symb entry to use
                NamedSymbology NSCurr = FeatStyleSource.GeometryPointNamedSymbology;
                // Styles with only surface symbology fall back to it. With neither symbology
                // present, no point symbology is produced.
                if (NSCurr == null) { NSCurr = FeatStyleSource.SurfaceNamedSymbology; if (NSCurr == null) { return null; } } // No point data, surface only Feature Styles exist

                // Figure out the correct context to send to ET

                string DefaultET = NSCurr.GetETPath(ContextType.Default, GeometryType.Point);
                string PlanET = NSCurr.GetETPath(ContextType.Plan, GeometryType.Point);
                string ProfET = NSCurr.GetETPath(ContextType.Profile, GeometryType.Point);
                string XSecET = NSCurr.GetETPath(ContextType.CrossSection, GeometryType.Point);
                // As we create each attribute, rename where the attribs are created...
                // No renames needed from the XIN to the Named Symbology mapping
                if (!string.IsNullOrEmpty(DefaultET)) { LocalFeatRefs.Add(Bentley.ContentManagementShuttle.Helper.CreateElementTemplateRef(DefaultET, Bentley.ContentManagementShuttle.ContentType.Attribute, Bentley.ContentManagementShuttle.FeatureType.Point, Bentley.ContentManagementShuttle.ETType.Generic)); }
                // When a plan template exists, it feeds both the plan and the plan graphics slots.
                // Otherwise the default template fills plan graphics, so plan graphics is set
                // whenever either one exists.
                if (!string.IsNullOrEmpty(PlanET)) // Plan and the maps
                { // Always exports both plan and plan graphics, may need to test null another way
                    LocalFeatRefs.Add(Bentley.ContentManagementShuttle.Helper.CreateElementTemplateRef(PlanET, Bentley.ContentManagementShuttle.ContentType.Attribute, Bentley.ContentManagementShuttle.FeatureType.Point, Bentley.ContentManagementShuttle.ETType.CivilPlan));
                    LocalFeatRefs.Add(Bentley.ContentManagementShuttle.Helper.CreateElementTemplateRef(PlanET, Bentley.ContentManagementShuttle.ContentType.Attribute, Bentley.ContentManagementShuttle.FeatureType.Point, Bentley.ContentManagementShuttle.ETType.CivilPlanGraphics));
                }
                else if (!string.IsNullOrEmpty(DefaultET)) {LocalFeatRefs.Add(Bentley.ContentManagementShuttle.Helper.CreateElementTemplateRef(DefaultET, Bentley.ContentManagementShuttle.ContentType.Attribute, Bentley.ContentManagementShuttle.FeatureType.Point, Bentley.ContentManagementShuttle.ETType.CivilPlanGraphics)); } // if plan is missing but default exists, add the default to plan graphics

                if (!string.IsNullOrEmpty(ProfET)) { LocalFeatRefs.Add(Bentley.ContentManagementShuttle.Helper.CreateElementTemplateRef(ProfET, Bentley.ContentManagementShuttle.ContentType.Attribute, Bentley.ContentManagementShuttle.FeatureType.Point, Bentley.ContentManagementShuttle.ETType.CivilProfile)); }
                if (!string.IsNullOrEmpty(XSecET)) { LocalFeatRefs.Add(Bentley.ContentManagementShuttle.Helper.CreateElementTemplateRef(XSecET, Bentley.ContentManagementShuttle.ContentType.Attribute, Bentley.ContentManagementShuttle.FeatureType.Point, Bentley.ContentManagementShuttle.ETType.CivilCrossSection)); }


                // A style whose four contexts all lack a template is dropped rather than exported
                // empty.
                if (LocalFeatRefs.Count == 0) { return null; } // Bad definition

                Bentley.ContentManagementShuttle.PointFeatureSymbology PtFS = new Bentley.ContentManagementShuttle.PointFeatureSymbology();
                PtFS.ElementTemplateRef = LocalFeatRefs.ToArray();
                LocalFeatSymb.Item = PtFS;
            }
            else if (FSMapType == MapType.PointSymbol && !string.IsNullOrEmpty(LocalFeatSymb.name)) // need a name to specialize the geometry type
            {
                // The suffix keeps this point symbology distinct from the plain point one built
                // from the same style. FindFeatureSymbologyFullName relies on this exact suffix,
                // compared case-insensitively.
                LocalFeatSymb.name += "_Symbols"; // specializing name so both point symbology and linear and surface can have the same name
                // Figure out the named symb entry to use
                NamedSymbology NSCurr = FeatStyleSource.GeometryPointNamedSymbology;
                // This uses the same fallback to surface symbology as the point branch.
                if (NSCurr == null) { NSCurr = FeatStyleSource.SurfaceNamedSymbology; if (NSCurr == null) { return null; } } // No point data, surface only Feature Styles exist

                // Figure out the correct context to send to ET

                string DefaultET = NSCurr.GetETPath(ContextType.Default, GeometryType.PointSymbol);
                string PlanET = NSCurr.GetETPath(ContextType.Plan, GeometryType.PointSymbol);
                string ProfET = NSCurr.GetETPath(ContextType.Profile, GeometryType.PointSymbol);
                string XSecET = NSCurr.GetETPath(ContextType.CrossSection, GeometryType.PointSymbol);
                // As we create each attribute, rename where the attribs are created...
                // No renames needed from the XIN to the Named Symbology mapping
                if (!string.IsNullOrEmpty(DefaultET)) { LocalFeatRefs.Add(Bentley.ContentManagementShuttle.Helper.CreateElementTemplateRef(DefaultET, Bentley.ContentManagementShuttle.ContentType.Attribute, Bentley.ContentManagementShuttle.FeatureType.Point, Bentley.ContentManagementShuttle.ETType.Generic)); }
                if (!string.IsNullOrEmpty(PlanET)) // Plan and the maps
                { // Always exports both plan and plan graphics, may need to test null another way
                    LocalFeatRefs.Add(Bentley.ContentManagementShuttle.Helper.CreateElementTemplateRef(PlanET, Bentley.ContentManagementShuttle.ContentType.Attribute, Bentley.ContentManagementShuttle.FeatureType.Point, Bentley.ContentManagementShuttle.ETType.CivilPlan));
                    LocalFeatRefs.Add(Bentley.ContentManagementShuttle.Helper.CreateElementTemplateRef(PlanET, Bentley.ContentManagementShuttle.ContentType.Attribute, Bentley.ContentManagementShuttle.FeatureType.Point, Bentley.ContentManagementShuttle.ETType.CivilPlanGraphics));
                }
                else if (!string.IsNullOrEmpty(DefaultET)) { LocalFeatRefs.Add(Bentley.ContentManagementShuttle.Helper.CreateElementTemplateRef(DefaultET, Bentley.ContentManagementShuttle.ContentType.Attribute, Bentley.ContentManagementShuttle.FeatureType.Point, Bentley.ContentManagementShuttle.ETType.CivilPlanGraphics)); } // if plan is missing but default exists, add the default to plan graphics

                if (!string.IsNullOrEmpty(ProfET)) { LocalFeatRefs.Add(Bentley.ContentManagementShuttle.Helper.CreateElementTemplateRef(ProfET, Bentley.ContentManagementShuttle.ContentType.Attribute, Bentley.ContentManagementShuttle.FeatureType.Point, Bentley.ContentManagementShuttle.ETType.CivilProfile)); }
                if (!string.IsNullOrEmpty(XSecET)) { LocalFeatRefs.Add(Bentley.ContentManagementShuttle.Helper.CreateElementTemplateRef(XSecET, Bentley.ContentManagementShuttle.ContentType.Attribute, Bentley.ContentManagementShuttle.FeatureType.Point, Bentley.ContentManagementShuttle.ETType.CivilCrossSection)); }


                // If no context has a point symbol template, no symbology is produced.
                if (LocalFeatRefs.Count == 0) { return null; } // Bad definition

                Bentley.ContentManagementShuttle.PointFeatureSymbology PtFS = new Bentley.ContentManagementShuttle.PointFeatureSymbology();
                PtFS.ElementTemplateRef = LocalFeatRefs.ToArray();
                LocalFeatSymb.Item = PtFS;
            }
            else if (FSMapType == MapType.Linear)
            {
                // This branch falls back to surface symbology when the style has no line
                // symbology.
                NamedSymbology NSCurr = FeatStyleSource.GeometryLineNamedSymbology;
                if (NSCurr == null) { NSCurr = FeatStyleSource.SurfaceNamedSymbology; if (NSCurr == null) { return null; } } // No Line data, surface only Feature Styles exist

                // Figure out the correct context to send to ET
                string DefaultET = NSCurr.GetETPath(ContextType.Default, GeometryType.Line);
                string PlanET = NSCurr.GetETPath(ContextType.Plan, GeometryType.Line);
                string ProfET = NSCurr.GetETPath(ContextType.Profile, GeometryType.Line);
                // Empty rather than null, so a missing arc symbology is skipped by the
                // IsNullOrEmpty check further down.
                string ArcET = "";
                if(FeatStyleSource.GeometryArcNamedSymbology != null)
                {
                    // Arc and spiral templates are only taken from the Plan context.
                    ArcET = FeatStyleSource.GeometryArcNamedSymbology.GetETPath(ContextType.Plan, GeometryType.Line);
                }
                string SpiralET = "";
                if (FeatStyleSource.GeometrySpiralNamedSymbology != null)
                {
                    SpiralET = FeatStyleSource.GeometrySpiralNamedSymbology.GetETPath(ContextType.Plan, GeometryType.Line);
                }

                // As we create each attribute, rename where the attribs are created...
                // No renames needed from the XIN to the Named Symbology mapping
                if (!string.IsNullOrEmpty(DefaultET)) { LocalFeatRefs.Add(Bentley.ContentManagementShuttle.Helper.CreateElementTemplateRef(DefaultET, Bentley.ContentManagementShuttle.ContentType.Attribute, Bentley.ContentManagementShuttle.FeatureType.Point, Bentley.ContentManagementShuttle.ETType.Generic)); }
                if (!string.IsNullOrEmpty(PlanET)) // Plan and the maps
                { // Always exports both plan and plan graphics, may need to test null another way
                    LocalFeatRefs.Add(Bentley.ContentManagementShuttle.Helper.CreateElementTemplateRef(PlanET, Bentley.ContentManagementShuttle.ContentType.Attribute, Bentley.ContentManagementShuttle.FeatureType.Point, Bentley.ContentManagementShuttle.ETType.CivilPlan));
                    LocalFeatRefs.Add(Bentley.ContentManagementShuttle.Helper.CreateElementTemplateRef(PlanET, Bentley.ContentManagementShuttle.ContentType.Attribute, Bentley.ContentManagementShuttle.FeatureType.Point, Bentley.ContentManagementShuttle.ETType.CivilPlanGraphics));
                }
                else if (!string.IsNullOrEmpty(DefaultET)) { LocalFeatRefs.Add(Bentley.ContentManagementShuttle.Helper.CreateElementTemplateRef(DefaultET, Bentley.ContentManagementShuttle.ContentType.Attribute, Bentley.ContentManagementShuttle.FeatureType.Point, Bentley.ContentManagementShuttle.ETType.CivilPlanGraphics)); } // if plan is missing but default exists, add the default to plan graphics

                // One profile template fills four slots: profile, line mask, view override and
                // plan graphics.
                if (!string.IsNullOrEmpty(ProfET)) {
                    // Profile Line
                    LocalFeatRefs.Add(Bentley.ContentManagementShuttle.Helper.CreateElementTemplateRef(ProfET, Bentley.ContentManagementShuttle.ContentType.Attribute, Bentley.ContentManagementShuttle.FeatureType.Point, Bentley.ContentManagementShuttle.ETType.CivilProfile));
                    // Profile Mask
                    LocalFeatRefs.Add(Bentley.ContentManagementShuttle.Helper.CreateElementTemplateRef(ProfET, Bentley.ContentManagementShuttle.ContentType.Attribute, Bentley.ContentManagementShuttle.FeatureType.Line, Bentley.ContentManagementShuttle.ETType.ProfileLineMask));

                    // Profile View Override
                    LocalFeatRefs.Add(Bentley.ContentManagementShuttle.Helper.CreateElementTemplateRef(ProfET, Bentley.ContentManagementShuttle.ContentType.Attribute, Bentley.ContentManagementShuttle.FeatureType.Line, Bentley.ContentManagementShuttle.ETType.ProfileViewOverride));

                    // From engineer centric to developer mapping
                    LocalFeatRefs.Add(Bentley.ContentManagementShuttle.Helper.CreateElementTemplateRef(ProfET, Bentley.ContentManagementShuttle.ContentType.Attribute, Bentley.ContentManagementShuttle.FeatureType.Point, Bentley.ContentManagementShuttle.ETType.CivilPlanGraphics));
                    // Generic is only added from the profile template when no default exists, so
                    // the reference list never holds two Generic entries.
                    if (string.IsNullOrEmpty(DefaultET)) // If default not there, then generic from profile always needed
                    {
                        LocalFeatRefs.Add(Bentley.ContentManagementShuttle.Helper.CreateElementTemplateRef(ProfET, Bentley.ContentManagementShuttle.ContentType.Attribute, Bentley.ContentManagementShuttle.FeatureType.Point, Bentley.ContentManagementShuttle.ETType.Generic));
                    }
                }
                // Arc and spiral references are added after the profile references, so the
                // reference order is default, plan, profile, arc, spiral.
                if (!string.IsNullOrEmpty(ArcET)) { LocalFeatRefs.Add(Bentley.ContentManagementShuttle.Helper.CreateElementTemplateRef(ArcET, Bentley.ContentManagementShuttle.ContentType.Attribute, Bentley.ContentManagementShuttle.FeatureType.Line, Bentley.ContentManagementShuttle.ETType.CivilDirectionalGeometry)); }
                if (!string.IsNullOrEmpty(SpiralET)) { LocalFeatRefs.Add(Bentley.ContentManagementShuttle.Helper.CreateElementTemplateRef(SpiralET, Bentley.ContentManagementShuttle.ContentType.Attribute, Bentley.ContentManagementShuttle.FeatureType.Line, Bentley.ContentManagementShuttle.ETType.SpiralGeometry)); }


                if (LocalFeatRefs.Count == 0) { return null; } // Bad definition

                Bentley.ContentManagementShuttle.LinearFeatureSymbology LinFS = new Bentley.ContentManagementShuttle.LinearFeatureSymbology();
                LinFS.ElementTemplateRef = LocalFeatRefs.ToArray();
                LocalFeatSymb.Item = LinFS;
            }
            else if (FSMapType == MapType.Profile)
            { // Profile only has line types and points, no Profile Lines defined in the Named Symbology
                // Line symbology supplies the generic and profile line references. Point
                // symbology, below, can add a projection reference.
                if (FeatStyleSource.GeometryLineNamedSymbology != null)
                {
                    // Figure out the correct context to send to ET
                    string DefaultET = FeatStyleSource.GeometryLineNamedSymbology.GetETPath(ContextType.Default, GeometryType.Line);
                    // If the default template is missing, the profile symbology gets no Generic
                    // reference.
                    if (!string.IsNullOrEmpty(DefaultET)) // Default global exists? (IE plan + Prof + XSec == Global typical)
                    { // Generic Line (pl)
                        LocalFeatRefs.Add(Bentley.ContentManagementShuttle.Helper.CreateElementTemplateRef(DefaultET, Bentley.ContentManagementShuttle.ContentType.Attribute, Bentley.ContentManagementShuttle.FeatureType.Point, Bentley.ContentManagementShuttle.ETType.Generic));
                    }

                    string ProfET = FeatStyleSource.GeometryLineNamedSymbology.GetETPath(ContextType.Profile, GeometryType.Line); // Profile Specific Point
                    if (!string.IsNullOrEmpty(ProfET))
                    {
                        // Profile Line (pf)
                        LocalFeatRefs.Add(Bentley.ContentManagementShuttle.Helper.CreateElementTemplateRef(ProfET, Bentley.ContentManagementShuttle.ContentType.Attribute, Bentley.ContentManagementShuttle.FeatureType.Point, Bentley.ContentManagementShuttle.ETType.CivilProfile));
                        // Profile Mask (pf)
                        LocalFeatRefs.Add(Bentley.ContentManagementShuttle.Helper.CreateElementTemplateRef(ProfET, Bentley.ContentManagementShuttle.ContentType.Attribute, Bentley.ContentManagementShuttle.FeatureType.ProfileLine, Bentley.ContentManagementShuttle.ETType.ProfileLineMask));
                        // Profile View Override (pf)
                        LocalFeatRefs.Add(Bentley.ContentManagementShuttle.Helper.CreateElementTemplateRef(ProfET, Bentley.ContentManagementShuttle.ContentType.Attribute, Bentley.ContentManagementShuttle.FeatureType.ProfileLine, Bentley.ContentManagementShuttle.ETType.ProfileViewOverride));
                        // Profile Projection (pf)
                        LocalFeatRefs.Add(Bentley.ContentManagementShuttle.Helper.CreateElementTemplateRef(ProfET, Bentley.ContentManagementShuttle.ContentType.Attribute, Bentley.ContentManagementShuttle.FeatureType.ProfileLine, Bentley.ContentManagementShuttle.ETType.ProfileProjection));
                    }
                }

                // This is independent of the line block above, so a style with only point
                // symbology can still produce a profile symbology.
                if(FeatStyleSource.GeometryPointNamedSymbology != null) 
                { // Profile tries to use points....
                    string ProfET = FeatStyleSource.GeometryPointNamedSymbology.GetETPath(ContextType.Profile, GeometryType.Point);
                    if (!string.IsNullOrEmpty(ProfET))
                    {
                        // Profile Point (pf)
                        LocalFeatRefs.Add(Bentley.ContentManagementShuttle.Helper.CreateElementTemplateRef(ProfET, Bentley.ContentManagementShuttle.ContentType.Attribute, Bentley.ContentManagementShuttle.FeatureType.ProfileLine, Bentley.ContentManagementShuttle.ETType.ProfileProjection));
                    }
                }


                // If neither line nor point symbology gives a template, no profile symbology is
                // produced.
                if (LocalFeatRefs.Count == 0) { return null; } // Bad definition

                Bentley.ContentManagementShuttle.ProfileFeatureSymbology ProfFS = new Bentley.ContentManagementShuttle.ProfileFeatureSymbology();
                ProfFS.ElementTemplateRef = LocalFeatRefs.ToArray();
                LocalFeatSymb.Item = ProfFS;
            }
            else if(FSMapType == MapType.Surface)
            {
                // Surface symbology contributes only its Default context line template.
                if (FeatStyleSource.SurfaceNamedSymbology != null)
                {
                    // Figure out the correct context to send to ET
                    string DefaultET = FeatStyleSource.SurfaceNamedSymbology.GetETPath(ContextType.Default, GeometryType.Line);
                    if (!string.IsNullOrEmpty(DefaultET)) // Default global exists? (IE plan + Prof + XSec == Global typical)
                    { // Generic Line (pl)
                        LocalFeatRefs.Add(Bentley.ContentManagementShuttle.Helper.CreateElementTemplateRef(DefaultET, Bentley.ContentManagementShuttle.ContentType.Attribute, Bentley.ContentManagementShuttle.FeatureType.Point, Bentley.ContentManagementShuttle.ETType.Generic));
                    }
                }

                // Without a default template, no surface symbology is produced.
                if (LocalFeatRefs.Count == 0) { return null; } // Bad definition, need generic...

                Bentley.ContentManagementShuttle.SurfaceFeatureSymbology SurfFS = new Bentley.ContentManagementShuttle.SurfaceFeatureSymbology();
                SurfFS.ElementTemplateRef = LocalFeatRefs.ToArray();
                LocalFeatSymb.Item = SurfFS;
            }

            return LocalFeatSymb;
        }


        /// <summary>
        /// Extract the Feature Symbologies from the Feature Styles in the XIN and return them in a Content Management structure
        /// </summary>
        /// <returns>The FeatureSymbology structure to serialize to an ORContent.xml file</returns>
        public Bentley.ContentManagementShuttle.ContentManagement ExtractORContentFeatureSymbologies()
        {
            // Set up the Content Object
            Bentley.ContentManagementShuttle.ContentManagement TopParent = new Bentley.ContentManagementShuttle.ContentManagement();
            // This version string is written to the content file.
            TopParent.version = "OpenRoads Designer Update 4";

            List<Bentley.ContentManagementShuttle.FeatureSymbology> NewFeatSymbs = new List<Bentley.ContentManagementShuttle.FeatureSymbology>();
            // Each style is tried as all five symbology types. Every non-null result is added, so
            // one style can yield up to five entries.
            foreach (FeatureStyle FSCurr in FeatureStyleList)
            {
                Bentley.ContentManagementShuttle.FeatureSymbology NewFeatSymb;
                // Do for each feature type
                // Point
                NewFeatSymb = CreateFeatureSymbology(FSCurr, MapType.Point);
                if (NewFeatSymb != null) { NewFeatSymbs.Add(NewFeatSymb); }
                // PointSymbol
                NewFeatSymb = CreateFeatureSymbology(FSCurr, MapType.PointSymbol);
                if (NewFeatSymb != null) { NewFeatSymbs.Add(NewFeatSymb); }
                // Linear
                NewFeatSymb = CreateFeatureSymbology(FSCurr, MapType.Linear);
                if (NewFeatSymb != null) { NewFeatSymbs.Add(NewFeatSymb); }
                // Profile
                NewFeatSymb = CreateFeatureSymbology(FSCurr, MapType.Profile);
                if (NewFeatSymb != null) { NewFeatSymbs.Add(NewFeatSymb); }
                // Surface
                NewFeatSymb = CreateFeatureSymbology(FSCurr, MapType.Surface);
                if (NewFeatSymb != null) { NewFeatSymbs.Add(NewFeatSymb); }
            }

            Bentley.ContentManagementShuttle.FeatureSymbologies TopContainer = new Bentley.ContentManagementShuttle.FeatureSymbologies();
            TopContainer.FeatureSymbology = NewFeatSymbs.ToArray();
            TopParent.Item = TopContainer;

            return TopParent;
        }

        private string FindFeatureSymbologyFullName(Bentley.ContentManagementShuttle.ContentManagement FeatureSymbologiesExtracted, string FSName, MapType FSMapType)
        {
            // Sanity
            string ExpectedPath = Program.PathMappings.MapFSPath(FSName, FSMapType);
            // A style excluded by the path mapping has no symbology to find.
            if (string.IsNullOrEmpty(ExpectedPath)) { return null; }

            // The content must come from ExtractORContentFeatureSymbologies, whose Item is a
            // FeatureSymbologies. Any other Item type fails this cast.
            Bentley.ContentManagementShuttle.FeatureSymbologies AllFeatSymbs = (Bentley.ContentManagementShuttle.FeatureSymbologies)FeatureSymbologiesExtracted.Item;
            foreach(Bentley.ContentManagementShuttle.FeatureSymbology FSCurr in AllFeatSymbs.FeatureSymbology)
            {
                // Names are compared case-insensitively, with or without the "_Symbols" suffix,
                // and the path must equal the mapped path. Point and PointSymbol both hold
                // PointFeatureSymbology, so only PointSymbol takes the suffixed name.
                if ( ( FSCurr.name.ToLower() == FSName.ToLower() || FSCurr.name.ToLower() == FSName.ToLower() + "_symbols" ) && FSCurr.featurePath == ExpectedPath)
                {
                    // Point
                    if ((FSCurr.Item is Bentley.ContentManagementShuttle.PointFeatureSymbology && FSMapType == MapType.Point && FSCurr.name.ToLower() == FSName.ToLower()) ||
                        // PointSymbol
                        (FSCurr.Item is Bentley.ContentManagementShuttle.PointFeatureSymbology && FSMapType == MapType.PointSymbol && FSCurr.name.ToLower() == FSName.ToLower() + "_symbols") ||
                        // Linear
                        (FSCurr.Item is Bentley.ContentManagementShuttle.LinearFeatureSymbology && FSMapType == MapType.Linear) ||
                        // Profile
                        (FSCurr.Item is Bentley.ContentManagementShuttle.ProfileFeatureSymbology && FSMapType == MapType.Profile) ||
                        // Surface
                        (FSCurr.Item is Bentley.ContentManagementShuttle.SurfaceFeatureSymbology && FSMapType == MapType.Surface)
                       )
                    {
                        // The namespace prefix is taken from the symbology item type, not from the
                        // requested map type.
                        string NameSpace = "";
                        if (FSCurr.Item is Bentley.ContentManagementShuttle.LinearFeatureSymbology) { NameSpace = "Linear\\"; }
                        else if (FSCurr.Item is Bentley.ContentManagementShuttle.PointFeatureSymbology) { NameSpace = "Point\\"; }
                        else if (FSCurr.Item is Bentley.ContentManagementShuttle.ProfileFeatureSymbology) { NameSpace = "Profile\\"; }
                        else if (FSCurr.Item is Bentley.ContentManagementShuttle.SurfaceFeatureSymbology) { NameSpace = "Surface\\"; }
                        if (!string.IsNullOrEmpty(FSCurr.featurePath))
                        {
                            // For example, type Linear, path "Roads\Edges" and name "EOP" give
                            // "Linear\Roads\Edges\EOP".
                            return NameSpace + FSCurr.featurePath + "\\" + FSCurr.name;
                        }
                        // With no path, the result is for example "Point\EOP".
                        return NameSpace + FSCurr.name;
                    }
                }
            }
            // Null makes callers leave out the tagged reference for this type.
            return null; // Not found...
        }

        /// <summary>
        /// Extract the Feature Definitions from the Feature Styles in the passed in Content Management structure, containing Feature Symbologies...
        /// </summary>
        /// <param name="FeatureSymbologiesExtracted">Source Feature Symbologies extracted</param>
        /// <returns>The FeatureDefinition structure to serialize to an ORContent.xml file</returns>
        public Bentley.ContentManagementShuttle.ContentManagement ExtractORContentFeatureDefinitions(Bentley.ContentManagementShuttle.ContentManagement FeatureSymbologiesExtracted)
        {
            // Set up the Content Object
            Bentley.ContentManagementShuttle.ContentManagement TopParent = new Bentley.ContentManagementShuttle.ContentManagement();

            // Create a list of feature definitions to add as we go...
            List<Bentley.ContentManagementShuttle.FeatureDefinition> NewFeatDefs = new List<Bentley.ContentManagementShuttle.FeatureDefinition>();
            // The variable is reused for each definition. Every block assigns a new instance
            // before adding it, so entries already added are never changed.
            Bentley.ContentManagementShuttle.FeatureDefinition NewFeatDef;

            // For each valid XIN Feature Style - then check all the named symbologies, and for each active named symbology...
            foreach (FeatureStyle FSCurr in FeatureStyleList)
            {
                // The detected Feature Symbologies that would have been created for this feature style
                string PointSymbName = FindFeatureSymbologyFullName(FeatureSymbologiesExtracted, FSCurr.ItemName, MapType.Point);
                // A lookup returns null when the symbology was excluded or never built. Every
                // later block checks for that before tagging.
                string PointSymbolName = FindFeatureSymbologyFullName(FeatureSymbologiesExtracted, FSCurr.ItemName, MapType.PointSymbol);
                string LinearSymbName = FindFeatureSymbologyFullName(FeatureSymbologiesExtracted, FSCurr.ItemName, MapType.Linear);
                string ProfileSymbName = FindFeatureSymbologyFullName(FeatureSymbologiesExtracted, FSCurr.ItemName, MapType.Profile);
                string SurfSymbName = FindFeatureSymbologyFullName(FeatureSymbologiesExtracted, FSCurr.ItemName, MapType.Surface);

                // Surface Definitions
                if (FSCurr.SurfaceNamedSymbology != null)
                {
                    // MeshDef
                    if (FSCurr.SurfaceDisplay3DPlanLine && !NewFeatDefs.Exists(fd => fd.name.ToLower() == FSCurr.ItemName.ToLower() && (fd.ApplicationFeatureDefinitions.Item is Bentley.ContentManagementShuttle.MeshFeatureDefinition)))
                    {
                        // Base
                        NewFeatDef = new Bentley.ContentManagementShuttle.FeatureDefinition();
                        NewFeatDef.name = FSCurr.ItemName;
                        List<Bentley.ContentManagementShuttle.TaggedFeatureRef> TaggedFeatRefsToSet = new List<Bentley.ContentManagementShuttle.TaggedFeatureRef>(); // collect all features referenced in this def
                        // Every definition goes through the same path mapping. An empty path skips
                        // the definition entirely.
                        NewFeatDef.featurePath = Program.PathMappings.MapFDPath(FSCurr.ItemName, MapType.Surface);
                        if (!string.IsNullOrEmpty(NewFeatDef.featurePath))
                        { // An exclusion
                            NewFeatDef.description = FSCurr.Description;
                            NewFeatDef.nameSeed = FSCurr.ItemName;
                            // App
                            Bentley.ContentManagementShuttle.MeshFeatureDefinition MeshFeat = new Bentley.ContentManagementShuttle.MeshFeatureDefinition();
                            MeshFeat.ApplicationObjectSettingsProviderName = "Mesh";
                            // Best case, add
                            if (!string.IsNullOrEmpty(SurfSymbName))
                            {
                                // The mesh definition is still added without a tag when no surface
                                // symbology was found.
                                TaggedFeatRefsToSet.Add(Bentley.ContentManagementShuttle.Helper.CreateTaggedFeatureSymbologyRef(SurfSymbName, Bentley.ContentManagementShuttle.TagType.Mesh));
                            }
                            MeshFeat.TaggedFeatureSymbologyRef = TaggedFeatRefsToSet.ToArray();
                            // Other mesh settings
                            MeshFeat.MeshObjectSettingsVolumeOptionSpecified = true;
                            // Styles with no survey terrain type are given 2; all others are given
                            // 1.
                            if (FSCurr.SurveyFeatureType == SurveyTerrainModelType.None)
                            {
                                MeshFeat.MeshObjectSettingsVolumeOption = 2; // semantics are unknown, but from trials (3 saves and going back and forth - this one matches default in release of OR 6 (2 = turn off do not include in volumes))
                            }
                            else
                            {
                                MeshFeat.MeshObjectSettingsVolumeOption = 1;
                            }
                            // Left unspecified so the serializer omits these values.
                            MeshFeat.MeshObjectSettingsCutFactorSpecified = false; // These aren't in the named symbology, leaving as OR defaults
                            MeshFeat.MeshObjectSettingsFillFactorSpecified = false;
                            MeshFeat.MeshObjectSettingsSplitMaterialSpecified = false; // 0 causes needed attributes, good
                                                                                       // Assemble with root
                            NewFeatDef.ApplicationFeatureDefinitions = new Bentley.ContentManagementShuttle.ApplicationFeatureDefinitions();
                            NewFeatDef.ApplicationFeatureDefinitions.Item = MeshFeat;

                            // NamedboundaryDef
                            // We only support this exception for Mesh Aspects, not for other Feature types...

                            NewFeatDefs.Add(NewFeatDef);
                        }

                        // Alignments
                        // App Types must be unique
                        if (!NewFeatDefs.Exists(fd => fd.name.ToLower() == FSCurr.ItemName.ToLower() && (fd.ApplicationFeatureDefinitions.Item is Bentley.ContentManagementShuttle.LinearFeatureDefinition)))
                        {
                            // Base
                            NewFeatDef = new Bentley.ContentManagementShuttle.FeatureDefinition();
                            NewFeatDef.name = FSCurr.ItemName;
                            NewFeatDef.featurePath = Program.PathMappings.MapFDPath(FSCurr.ItemName, MapType.Linear);
                            if (!string.IsNullOrEmpty(NewFeatDef.featurePath))
                            { // An exclusion
                                NewFeatDef.description = FSCurr.Description;
                                NewFeatDef.nameSeed = FSCurr.ItemName;
                                // App
                                Bentley.ContentManagementShuttle.LinearFeatureDefinition LinFeat = new Bentley.ContentManagementShuttle.LinearFeatureDefinition();
                                LinFeat.ApplicationObjectSettingsProviderName = "Linear";
                                LinFeat.AlignmentObjectSettingsCreateTemplateGeometrySpecified = true;
                                LinFeat.AlignmentObjectSettingsCreateTemplateGeometry = true;
                                // Attach both civil aspect master symbology tags
                                List<Bentley.ContentManagementShuttle.TaggedFeatureRef> TaggedFeatRefsToSetLinear = new List<Bentley.ContentManagementShuttle.TaggedFeatureRef>(); // collect all features referenced in this def
                                if (!string.IsNullOrEmpty(LinearSymbName))
                                {
                                    TaggedFeatRefsToSetLinear.Add(Bentley.ContentManagementShuttle.Helper.CreateTaggedFeatureSymbologyRef(LinearSymbName, Bentley.ContentManagementShuttle.TagType.Civil));
                                }
                                if (!string.IsNullOrEmpty(ProfileSymbName))
                                {
                                    TaggedFeatRefsToSetLinear.Add(Bentley.ContentManagementShuttle.Helper.CreateTaggedFeatureSymbologyRef(ProfileSymbName, Bentley.ContentManagementShuttle.TagType.CivilProfileView));
                                }

                                LinFeat.TaggedFeatureSymbologyRef = TaggedFeatRefsToSetLinear.ToArray();
                                NewFeatDef.ApplicationFeatureDefinitions = new Bentley.ContentManagementShuttle.ApplicationFeatureDefinitions();
                                NewFeatDef.ApplicationFeatureDefinitions.Item = LinFeat;

                                // NamedboundaryDef
                                // Not supported by linear fatdef in master containers
                                // Only add if symb def is valid
                                if (!NewFeatDefs.Exists(fd => fd.name.ToLower() == NewFeatDef.name.ToLower() && fd.ApplicationFeatureDefinitions.Item is Bentley.ContentManagementShuttle.LinearFeatureDefinition))
                                {
                                    NewFeatDefs.Add(NewFeatDef);
                                }
                            }
                        }
                    }

                    // NamedboundaryDef
                    // We only support this exception for Mesh Aspects, not for other Feature types...

                    // Point Bit
                    if (FSCurr.SurfaceDisplay3DPlanPoint && !NewFeatDefs.Exists(fd => fd.name.ToLower() == FSCurr.ItemName.ToLower() && (fd.ApplicationFeatureDefinitions.Item is Bentley.ContentManagementShuttle.PointFeatureDefinition)))
                    {
                        // This block only adds a definition when the point symbology exists. That
                        // is why the tag below is added without a check.
                        if(!string.IsNullOrEmpty(PointSymbName))
                        {
                            // Base
                            NewFeatDef = new Bentley.ContentManagementShuttle.FeatureDefinition();
                            NewFeatDef.name = FSCurr.ItemName;
                            NewFeatDef.featurePath = Program.PathMappings.MapFDPath(FSCurr.ItemName, MapType.Point);
                            if (!string.IsNullOrEmpty(NewFeatDef.featurePath))
                            { // An exclusion
                                NewFeatDef.description = FSCurr.Description;
                                NewFeatDef.nameSeed = FSCurr.ItemName;
                                // App
                                Bentley.ContentManagementShuttle.PointFeatureDefinition PFeature = new Bentley.ContentManagementShuttle.PointFeatureDefinition();
                                PFeature.ApplicationObjectSettingsProviderName = "Point";
                                List<Bentley.ContentManagementShuttle.TaggedFeatureRef> TaggedFeatRefsToSetPoint = new List<Bentley.ContentManagementShuttle.TaggedFeatureRef>(); // collect all features referenced in this def
                                // This add is unconditional, which is valid only because of the
                                // PointSymbName check above.
                                TaggedFeatRefsToSetPoint.Add(Bentley.ContentManagementShuttle.Helper.CreateTaggedFeatureSymbologyRef(PointSymbName, Bentley.ContentManagementShuttle.TagType.Point)); // Always add in master container
                                PFeature.TaggedFeatureSymbologyRef = TaggedFeatRefsToSetPoint.ToArray();
                                NewFeatDef.ApplicationFeatureDefinitions = new Bentley.ContentManagementShuttle.ApplicationFeatureDefinitions();
                                NewFeatDef.ApplicationFeatureDefinitions.Item = PFeature;
                                    
                                    // NamedboundaryDef
                                    // Not supported by linear fatdef in master containers

                                    NewFeatDefs.Add(NewFeatDef);                                
                            }
                        }
                    }

                    // XSEC Point
                    if (FSCurr.SurfaceDisplayXSecPoint && !NewFeatDefs.Exists(fd => fd.name.ToLower() == FSCurr.ItemName.ToLower() && (fd.ApplicationFeatureDefinitions.Item is Bentley.ContentManagementShuttle.PointFeatureDefinition)))
                    {
                            // Base
                            NewFeatDef = new Bentley.ContentManagementShuttle.FeatureDefinition();
                            NewFeatDef.name = FSCurr.ItemName;
                            NewFeatDef.featurePath = Program.PathMappings.MapFDPath(FSCurr.ItemName, MapType.Point);
                            if (!string.IsNullOrEmpty(NewFeatDef.featurePath))
                            { // An exclusion
                                NewFeatDef.description = FSCurr.Description;
                                NewFeatDef.nameSeed = FSCurr.ItemName;
                                // App
                                Bentley.ContentManagementShuttle.PointFeatureDefinition PFeature = new Bentley.ContentManagementShuttle.PointFeatureDefinition();
                                PFeature.ApplicationObjectSettingsProviderName = "Point";
                                List<Bentley.ContentManagementShuttle.TaggedFeatureRef> TaggedFeatRefsToSetPoint = new List<Bentley.ContentManagementShuttle.TaggedFeatureRef>(); // collect all features referenced in this def
                                if (!string.IsNullOrEmpty(PointSymbName))
                                {
                                    TaggedFeatRefsToSetPoint.Add(Bentley.ContentManagementShuttle.Helper.CreateTaggedFeatureSymbologyRef(PointSymbName, Bentley.ContentManagementShuttle.TagType.Point));
                                }
                                PFeature.TaggedFeatureSymbologyRef = TaggedFeatRefsToSetPoint.ToArray();
                                NewFeatDef.ApplicationFeatureDefinitions = new Bentley.ContentManagementShuttle.ApplicationFeatureDefinitions();
                                NewFeatDef.ApplicationFeatureDefinitions.Item = PFeature;

                                // NamedboundaryDef
                                // Not supported by linear fatdef in master containers

                                NewFeatDefs.Add(NewFeatDef);
                        }
                    }

                    // Profile Point
                    if (FSCurr.SurfaceDisplayProfileProjPoint && !NewFeatDefs.Exists(fd => fd.name.ToLower() == FSCurr.ItemName.ToLower() && (fd.ApplicationFeatureDefinitions.Item is Bentley.ContentManagementShuttle.PointFeatureDefinition)))
                    {
                        // Base
                        NewFeatDef = new Bentley.ContentManagementShuttle.FeatureDefinition();
                        NewFeatDef.name = FSCurr.ItemName;
                        NewFeatDef.featurePath = Program.PathMappings.MapFDPath(FSCurr.ItemName, MapType.Point);
                        if (!string.IsNullOrEmpty(NewFeatDef.featurePath))
                        { // An exclusion
                            NewFeatDef.description = FSCurr.Description;
                            NewFeatDef.nameSeed = FSCurr.ItemName;
                            // App
                            Bentley.ContentManagementShuttle.PointFeatureDefinition PFeature = new Bentley.ContentManagementShuttle.PointFeatureDefinition();
                            PFeature.ApplicationObjectSettingsProviderName = "Point";
                            List<Bentley.ContentManagementShuttle.TaggedFeatureRef> TaggedFeatRefsToSetPoint = new List<Bentley.ContentManagementShuttle.TaggedFeatureRef>(); // collect all features referenced in this def
                            if (!string.IsNullOrEmpty(PointSymbName))
                            {
                                TaggedFeatRefsToSetPoint.Add(Bentley.ContentManagementShuttle.Helper.CreateTaggedFeatureSymbologyRef(PointSymbName, Bentley.ContentManagementShuttle.TagType.Point));
                            }
                            PFeature.TaggedFeatureSymbologyRef = TaggedFeatRefsToSetPoint.ToArray();
                            NewFeatDef.ApplicationFeatureDefinitions = new Bentley.ContentManagementShuttle.ApplicationFeatureDefinitions();
                            NewFeatDef.ApplicationFeatureDefinitions.Item = PFeature;

                            // NamedboundaryDef
                            // Not supported by linear fatdef in master containers

                            NewFeatDefs.Add(NewFeatDef);
                        }
                    }

                    // Profile Line
                    if (FSCurr.SurfaceDisplayProfileProjLine && !NewFeatDefs.Exists(fd => fd.name.ToLower() == FSCurr.ItemName.ToLower() && (fd.ApplicationFeatureDefinitions.Item is Bentley.ContentManagementShuttle.LinearFeatureDefinition)))
                    {
                        // Base
                        NewFeatDef = new Bentley.ContentManagementShuttle.FeatureDefinition();
                        NewFeatDef.name = FSCurr.ItemName;
                        NewFeatDef.featurePath = Program.PathMappings.MapFDPath(FSCurr.ItemName, MapType.Linear);
                        if (!string.IsNullOrEmpty(NewFeatDef.featurePath))
                        { // An exclusion
                            NewFeatDef.description = FSCurr.Description;
                            NewFeatDef.nameSeed = FSCurr.ItemName;
                            // App
                            Bentley.ContentManagementShuttle.LinearFeatureDefinition LinFeat = new Bentley.ContentManagementShuttle.LinearFeatureDefinition();
                            LinFeat.ApplicationObjectSettingsProviderName = "Linear";
                            LinFeat.AlignmentObjectSettingsCreateTemplateGeometrySpecified = true;
                            LinFeat.AlignmentObjectSettingsCreateTemplateGeometry = true;
                            // Attach both civil aspect master symbology tags
                            List<Bentley.ContentManagementShuttle.TaggedFeatureRef> TaggedFeatRefsToSet = new List<Bentley.ContentManagementShuttle.TaggedFeatureRef>(); // collect all features referenced in this def
                            if (!string.IsNullOrEmpty(LinearSymbName))
                            {
                                TaggedFeatRefsToSet.Add(Bentley.ContentManagementShuttle.Helper.CreateTaggedFeatureSymbologyRef(LinearSymbName, Bentley.ContentManagementShuttle.TagType.Civil));
                            }
                            if (!string.IsNullOrEmpty(ProfileSymbName))
                            {
                                TaggedFeatRefsToSet.Add(Bentley.ContentManagementShuttle.Helper.CreateTaggedFeatureSymbologyRef(ProfileSymbName, Bentley.ContentManagementShuttle.TagType.CivilProfileView));
                            }
                            LinFeat.TaggedFeatureSymbologyRef = TaggedFeatRefsToSet.ToArray();
                            NewFeatDef.ApplicationFeatureDefinitions = new Bentley.ContentManagementShuttle.ApplicationFeatureDefinitions();
                            NewFeatDef.ApplicationFeatureDefinitions.Item = LinFeat;

                            // NamedboundaryDef
                            // Not supported by linear fatdef in master containers
                            NewFeatDefs.Add(NewFeatDef);
                        }
                    }
                }

                // Feature Definitions
                if (FSCurr.GeometryPointNamedSymbology != null)
                {
                    // PointSymb
                    if (!NewFeatDefs.Exists(fd => fd.name.ToLower() == FSCurr.ItemName.ToLower() && (fd.ApplicationFeatureDefinitions.Item is Bentley.ContentManagementShuttle.PointFeatureDefinition)))
                    {
                        // Base
                        NewFeatDef = new Bentley.ContentManagementShuttle.FeatureDefinition();
                        NewFeatDef.name = FSCurr.ItemName;
                        NewFeatDef.featurePath = Program.PathMappings.MapFDPath(FSCurr.ItemName, MapType.Point);
                        if (!string.IsNullOrEmpty(NewFeatDef.featurePath))
                        { // An exclusion
                            NewFeatDef.description = FSCurr.Description;
                            NewFeatDef.nameSeed = FSCurr.ItemName;
                            // App
                            Bentley.ContentManagementShuttle.PointFeatureDefinition PFeatureSymbol = new Bentley.ContentManagementShuttle.PointFeatureDefinition();
                            PFeatureSymbol.ApplicationObjectSettingsProviderName = "Point";
                            List<Bentley.ContentManagementShuttle.TaggedFeatureRef> TaggedFeatRefsToSetPointSymbol = new List<Bentley.ContentManagementShuttle.TaggedFeatureRef>(); // collect all features referenced in this def
                            if (!string.IsNullOrEmpty(PointSymbName))
                            { // First ref must be the point symbology...
                                TaggedFeatRefsToSetPointSymbol.Add(Bentley.ContentManagementShuttle.Helper.CreateTaggedFeatureSymbologyRef(PointSymbName, Bentley.ContentManagementShuttle.TagType.Point));
                            }
                            if (!string.IsNullOrEmpty(PointSymbolName))
                            { // But can also add in the symb of the same name - allows us to reference the base on the same symbology
                                TaggedFeatRefsToSetPointSymbol.Add(Bentley.ContentManagementShuttle.Helper.CreateTaggedFeatureSymbologyRef(PointSymbolName, Bentley.ContentManagementShuttle.TagType.Point));
                            }
                            PFeatureSymbol.TaggedFeatureSymbologyRef = TaggedFeatRefsToSetPointSymbol.ToArray();
                            NewFeatDef.ApplicationFeatureDefinitions = new Bentley.ContentManagementShuttle.ApplicationFeatureDefinitions();
                            NewFeatDef.ApplicationFeatureDefinitions.Item = PFeatureSymbol;

                            // NamedboundaryDef
                            // Would have to have a specialized symbology defined with a specialized ET for PointSymbolSymbols
                            // To allow us to publish a config that does this and the Point (normal) point symbologies with the same name
                            NewFeatDefs.Add(NewFeatDef);
                        }

                    }
                }

                // The line, arc and spiral blocks all make the same Linear definition, so only the
                // first one that applies adds anything.
                if (FSCurr.GeometryLineNamedSymbology != null)
                {
                    // LinearSymb
                    if (!NewFeatDefs.Exists(fd => fd.name.ToLower() == FSCurr.ItemName.ToLower() && (fd.ApplicationFeatureDefinitions.Item is Bentley.ContentManagementShuttle.LinearFeatureDefinition)))
                    {
                        // Base
                        NewFeatDef = new Bentley.ContentManagementShuttle.FeatureDefinition();
                        NewFeatDef.name = FSCurr.ItemName;
                        NewFeatDef.featurePath = Program.PathMappings.MapFDPath(FSCurr.ItemName, MapType.Linear);
                        if (!string.IsNullOrEmpty(NewFeatDef.featurePath))
                        { // An exclusion
                            NewFeatDef.description = FSCurr.Description;
                            NewFeatDef.nameSeed = FSCurr.ItemName;
                            // App
                            Bentley.ContentManagementShuttle.LinearFeatureDefinition LinFeat = new Bentley.ContentManagementShuttle.LinearFeatureDefinition();
                            LinFeat.ApplicationObjectSettingsProviderName = "Linear";
                            LinFeat.AlignmentObjectSettingsCreateTemplateGeometrySpecified = true;
                            LinFeat.AlignmentObjectSettingsCreateTemplateGeometry = true;
                            // Attach both civil aspect master symbology tags
                            List<Bentley.ContentManagementShuttle.TaggedFeatureRef> TaggedFeatRefsToSet = new List<Bentley.ContentManagementShuttle.TaggedFeatureRef>(); // collect all features referenced in this def
                            if (!string.IsNullOrEmpty(LinearSymbName))
                            {
                                TaggedFeatRefsToSet.Add(Bentley.ContentManagementShuttle.Helper.CreateTaggedFeatureSymbologyRef(LinearSymbName, Bentley.ContentManagementShuttle.TagType.Civil));
                            }
                            if (!string.IsNullOrEmpty(ProfileSymbName))
                            {
                                TaggedFeatRefsToSet.Add(Bentley.ContentManagementShuttle.Helper.CreateTaggedFeatureSymbologyRef(ProfileSymbName, Bentley.ContentManagementShuttle.TagType.CivilProfileView));
                            }
                            LinFeat.TaggedFeatureSymbologyRef = TaggedFeatRefsToSet.ToArray();
                            NewFeatDef.ApplicationFeatureDefinitions = new Bentley.ContentManagementShuttle.ApplicationFeatureDefinitions();
                            NewFeatDef.ApplicationFeatureDefinitions.Item = LinFeat;

                            // NamedboundaryDef
                            // Not supported by linear fatdef in master containers
                            NewFeatDefs.Add(NewFeatDef);
                        }
                    }
                }

                if (FSCurr.GeometryArcNamedSymbology != null)
                {
                    // LinearSymb
                    if (!NewFeatDefs.Exists(fd => fd.name.ToLower() == FSCurr.ItemName.ToLower() && (fd.ApplicationFeatureDefinitions.Item is Bentley.ContentManagementShuttle.LinearFeatureDefinition)))
                    {
                        // Base
                        NewFeatDef = new Bentley.ContentManagementShuttle.FeatureDefinition();
                        NewFeatDef.name = FSCurr.ItemName;
                        NewFeatDef.featurePath = Program.PathMappings.MapFDPath(FSCurr.ItemName, MapType.Linear);
                        if (!string.IsNullOrEmpty(NewFeatDef.featurePath))
                        { // An exclusion
                            NewFeatDef.description = FSCurr.Description;
                            NewFeatDef.nameSeed = FSCurr.ItemName;
                            // App
                            Bentley.ContentManagementShuttle.LinearFeatureDefinition LinFeat = new Bentley.ContentManagementShuttle.LinearFeatureDefinition();
                            LinFeat.ApplicationObjectSettingsProviderName = "Linear";
                            LinFeat.AlignmentObjectSettingsCreateTemplateGeometrySpecified = true;
                            LinFeat.AlignmentObjectSettingsCreateTemplateGeometry = true;
                            // Attach both civil aspect master symbology tags
                            List<Bentley.ContentManagementShuttle.TaggedFeatureRef> TaggedFeatRefsToSet = new List<Bentley.ContentManagementShuttle.TaggedFeatureRef>(); // collect all features referenced in this def
                            if (!string.IsNullOrEmpty(LinearSymbName))
                            {
                                TaggedFeatRefsToSet.Add(Bentley.ContentManagementShuttle.Helper.CreateTaggedFeatureSymbologyRef(LinearSymbName, Bentley.ContentManagementShuttle.TagType.Civil));
                            }
                            if (!string.IsNullOrEmpty(ProfileSymbName))
                            {
                                TaggedFeatRefsToSet.Add(Bentley.ContentManagementShuttle.Helper.CreateTaggedFeatureSymbologyRef(ProfileSymbName, Bentley.ContentManagementShuttle.TagType.CivilProfileView));
                            }
                            LinFeat.TaggedFeatureSymbologyRef = TaggedFeatRefsToSet.ToArray();
                            NewFeatDef.ApplicationFeatureDefinitions = new Bentley.ContentManagementShuttle.ApplicationFeatureDefinitions();
                            NewFeatDef.ApplicationFeatureDefinitions.Item = LinFeat;

                            // NamedboundaryDef
                            // Not supported by linear fatdef in master containers
                            NewFeatDefs.Add(NewFeatDef);
                        }
                    }
                }

                if (FSCurr.GeometrySpiralNamedSymbology != null)
                {
                    // LinearSymb
                    if (!NewFeatDefs.Exists(fd => fd.name.ToLower() == FSCurr.ItemName.ToLower() && (fd.ApplicationFeatureDefinitions.Item is Bentley.ContentManagementShuttle.LinearFeatureDefinition)))
                    {
                        // Base
                        NewFeatDef = new Bentley.ContentManagementShuttle.FeatureDefinition();
                        NewFeatDef.name = FSCurr.ItemName;
                        NewFeatDef.featurePath = Program.PathMappings.MapFDPath(FSCurr.ItemName, MapType.Linear);
                        if (!string.IsNullOrEmpty(NewFeatDef.featurePath))
                        { // An exclusion
                            NewFeatDef.description = FSCurr.Description;
                            NewFeatDef.nameSeed = FSCurr.ItemName;
                            // App
                            Bentley.ContentManagementShuttle.LinearFeatureDefinition LinFeat = new Bentley.ContentManagementShuttle.LinearFeatureDefinition();
                            LinFeat.ApplicationObjectSettingsProviderName = "Linear";
                            LinFeat.AlignmentObjectSettingsCreateTemplateGeometrySpecified = true;
                            LinFeat.AlignmentObjectSettingsCreateTemplateGeometry = true;
                            // Attach both civil aspect master symbology tags
                            List<Bentley.ContentManagementShuttle.TaggedFeatureRef> TaggedFeatRefsToSet = new List<Bentley.ContentManagementShuttle.TaggedFeatureRef>(); // collect all features referenced in this def
                            if(!string.IsNullOrEmpty(LinearSymbName))
                            {
                                TaggedFeatRefsToSet.Add(Bentley.ContentManagementShuttle.Helper.CreateTaggedFeatureSymbologyRef(LinearSymbName, Bentley.ContentManagementShuttle.TagType.Civil));
                            }
                            if(!string.IsNullOrEmpty(ProfileSymbName))
                            { 
                                TaggedFeatRefsToSet.Add(Bentley.ContentManagementShuttle.Helper.CreateTaggedFeatureSymbologyRef(ProfileSymbName, Bentley.ContentManagementShuttle.TagType.CivilProfileView));
                            }
                            LinFeat.TaggedFeatureSymbologyRef = TaggedFeatRefsToSet.ToArray();
                            NewFeatDef.ApplicationFeatureDefinitions = new Bentley.ContentManagementShuttle.ApplicationFeatureDefinitions();
                            NewFeatDef.ApplicationFeatureDefinitions.Item = LinFeat;

                            // NamedboundaryDef
                            // Not supported by linear fatdef in master containers
                            NewFeatDefs.Add(NewFeatDef);
                        }

                    }
                }

                // Survey definitions need at least one alpha code or a numeric code.
                if ((FSCurr.SurveyAlphaCodes.Count > 0 || !string.IsNullOrEmpty(FSCurr.SurveyNumericCode)) && !NewFeatDefs.Exists(fd => fd.name.ToLower() == FSCurr.ItemName.ToLower() && (fd.ApplicationFeatureDefinitions.Item is Bentley.ContentManagementShuttle.SurveyFeatureDefinition)))
                {
                    // Only export survey type Feature Styles where at least needed codes are set (one of the two, and that the associate feature symbology exists for export, etc...)

                    bool PlCompanion = false;
                    // Check if PL Companion needed to be specified (special exports called for in FS currently)
                    if (FSCurr.SurveyLineToPrevious || FSCurr.SurveyConnectLine) { PlCompanion = true; }

                    // Base
                    NewFeatDef = new Bentley.ContentManagementShuttle.FeatureDefinition();
                    NewFeatDef.name = FSCurr.ItemName;
                    // Call the path mapper for Surveys
                    NewFeatDef.featurePath = Program.PathMappings.MapFDPath(FSCurr.ItemName, MapType.Survey);
                    if (!string.IsNullOrEmpty(NewFeatDef.featurePath))
                    { // An exclusion
                        NewFeatDef.description = FSCurr.Description;
                        NewFeatDef.nameSeed = FSCurr.ItemName;
                        // App
                        Bentley.ContentManagementShuttle.SurveyFeatureDefinition SurveyFeat = new Bentley.ContentManagementShuttle.SurveyFeatureDefinition();
                        SurveyFeat.ApplicationObjectSettingsProviderName = "Survey";
                        // Map the survey feature type to the terrain model attribute type value
                        int Mapped = (int)FSCurr.SurveyFeatureType;
                        // Types not listed keep their own enum integer value.
                        switch (Mapped)
                        {
                            case (int)SurveyTerrainModelType.SurveyFeature: Mapped = 3; break;
                            case (int)SurveyTerrainModelType.SurveyImage: Mapped = 5; break;
                            case (int)SurveyTerrainModelType.SurveySURVEYPROB: Mapped = 6; break;
                            case (int)SurveyTerrainModelType.SurveyROADWAY: Mapped = 9; break;
                        }
                        SurveyFeat.PROP_TMAttributeType = Mapped;
                        // Only values 0 to 14 are marked as specified, so anything else is left
                        // out of the output.
                        SurveyFeat.PROP_TMAttributeTypeSpecified = (SurveyFeat.PROP_TMAttributeType > -1 && SurveyFeat.PROP_TMAttributeType < 15); // Always "Use Attribute Value" in export

                        SurveyFeat.PROP_ZoneSpecified = false; // Do not export Zone

                        if (FSCurr.SurveyAlphaCodes.Count > 0)
                        {
                            // Codes are joined with commas, so for example "EP" and "EOP" become
                            // "EP,EOP".
                            SurveyFeat.PROP_AlphaCode = string.Join(",", FSCurr.SurveyAlphaCodes); // Roundup alpha codes
                        }

                        // A null or empty numeric code is passed through as it is.
                        SurveyFeat.PROP_NumericCode = FSCurr.SurveyNumericCode; // Will be off if all items did not have codes that translate...

                        // Attach symb refs (point + optional line)
                        List<Bentley.ContentManagementShuttle.TaggedFeatureRef> TaggedFeatRefsToSet = new List<Bentley.ContentManagementShuttle.TaggedFeatureRef>(); // collect all features referenced in this def
                        if(!string.IsNullOrEmpty(PointSymbName))
                        {
                            TaggedFeatRefsToSet.Add(Bentley.ContentManagementShuttle.Helper.CreateTaggedFeatureSymbologyRef(PointSymbName, Bentley.ContentManagementShuttle.TagType.Point));
                        }
                        if(PlCompanion && !string.IsNullOrEmpty(LinearSymbName))
                        {
                            TaggedFeatRefsToSet.Add(Bentley.ContentManagementShuttle.Helper.CreateTaggedFeatureSymbologyRef(LinearSymbName, Bentley.ContentManagementShuttle.TagType.Civil));
                        }
                        SurveyFeat.TaggedFeatureSymbologyRef = TaggedFeatRefsToSet.ToArray();
                        // Done
                        NewFeatDef.ApplicationFeatureDefinitions = new Bentley.ContentManagementShuttle.ApplicationFeatureDefinitions();
                        NewFeatDef.ApplicationFeatureDefinitions.Item = SurveyFeat;

                        // NamedboundaryDef
                        // Not supported by linear fatdef in master containers
                        NewFeatDefs.Add(NewFeatDef);
                    }
                }

            }

            Bentley.ContentManagementShuttle.FeatureDefinitions TopContainer = new Bentley.ContentManagementShuttle.FeatureDefinitions();
            // Definitions keep the order they were added, style by style and block by block.
            TopContainer.FeatureDefinition = NewFeatDefs.ToArray();
            TopParent.Item = TopContainer;

            return TopParent;
        }
    }
}
