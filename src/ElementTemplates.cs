/*
 * Holds element templates in a shape XmlSerializer can write and read back. ETData is the root: it
 * carries the source file name as an attribute and an ElmTemplates wrapper whose one collection
 * lists ECXAttrData entries. Each entry has a name, a parent path and an ElementParams block of
 * optional lists. Each list item becomes an XML element whose values are attributes. The
 * constructors build the wrapper and collection up front, so templates can be added at once.
 * SortElementTemplates reorders the list in place, so it must run before SaveToElementTemplateXML
 * if the file is to come out ordered.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Civil_XIN_Utility {
    
    
    /// <summary>
    /// The element templates extracted from one XIN file, with that file's name.
    /// </summary>
    [System.SerializableAttribute()]
    public class ETData {
        
        /// <summary>
        /// Written as the SourceFileName attribute of the root element. The parameterless
        /// constructor leaves it null, and XmlSerializer then leaves the attribute out.
        /// </summary>
        private string sourceFileNameField;
        
        private ElmTemplates elmTemplatesField;
        
        /// <remarks/>
        [XmlAttribute()]
        public string SourceFileName {
            get {
                return this.sourceFileNameField;
            }
            set {
                this.sourceFileNameField = value;
            }
        }
        
        /// <remarks/>
        public ElmTemplates ElmTemplates {
            get {
                return this.elmTemplatesField;
            }
            set {
                this.elmTemplatesField = value;
            }
        }
        /// <summary>
        /// Parameterless so that XmlSerializer can create the root when reading a file back. It
        /// also builds the wrapper, so a newly built object has an empty, non-null template list
        /// for counting and sorting.
        /// </summary>
        public ETData() {
            this.elmTemplatesField = new ElmTemplates();
        }
        /// <summary>
        /// Chains to the parameterless constructor first, so the template list exists before the
        /// file name is stored.
        /// </summary>
        public ETData(string sourceFileName) : this() {
            this.sourceFileNameField = sourceFileName;
        }
        
        /// <summary>
        /// Counts the entries in the one nested collection. It throws NullReferenceException if
        /// ElmTemplates or its list was set to null through a property.
        /// </summary>
        public int CountElementTemplates() {
            return this.elmTemplatesField.ElementTemplates.Count;
        }
        
        /// <summary>
        /// Orders the templates by parent path, then by name.
        /// </summary>
        public void SortElementTemplates() {
            // Sorts the list in place, comparing ParentPath first and Name only when the paths
            // compare equal. The comparison uses the culture-aware string.Compare, where null
            // sorts before any string. Example: (Symbol\Plan\, MH_Symbols), (Linear\Plan\, EOP)
            // and (Linear\Default\, EOP) come out as Linear\Default\EOP, Linear\Plan\EOP,
            // Symbol\Plan\MH_Symbols. List.Sort is not stable, so two entries with equal path and
            // name may swap.
            this.elmTemplatesField.ElementTemplates.Sort(delegate (ECXAttrData x, ECXAttrData y) {
                int byPath = string.Compare(x.ParentPath, y.ParentPath);
                return byPath != 0 ? byPath : string.Compare(x.Name, y.Name);
            });
        }
        
        /// <summary>
        /// Writes every template to the path as XML, replacing any file there, and returns how many
        /// were written.
        /// </summary>
        public int SaveToElementTemplateXML(string path) {
            // A serializer for the root type writes the whole object graph, including every
            // ElementParams list that is not null.
            XmlSerializer serializer = new XmlSerializer(typeof(ETData));
            // FileMode.Create makes a new file or truncates an existing one before writing. The
            // using block closes the stream even if serialization throws.
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write)) {
                serializer.Serialize(fs, this);
            }
            // The count is read from the same list that was just serialized, so it equals the
            // number of templates in the file.
            return this.CountElementTemplates();
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    public class ElmTemplates {
        
        private ElementTemplateCollection elementTemplatesField;
        
        /// <remarks/>
        public ElementTemplateCollection ElementTemplates {
            get {
                return this.elementTemplatesField;
            }
            set {
                this.elementTemplatesField = value;
            }
        }
        /// <summary>
        /// Builds the collection at once, so the list is never null unless it is replaced through
        /// the property.
        /// </summary>
        public ElmTemplates() {
            this.elementTemplatesField = new ElementTemplateCollection();
        }
    }
    
    /// <summary>
    /// The templates in the order they were added.
    /// </summary>
    public class ElementTemplateCollection : List<ECXAttrData> {
        /// <summary>
        /// Appends to the end, keeping insertion order until SortElementTemplates reorders the
        /// list. Duplicates are not checked and are kept.
        /// </summary>
        public void AddElementTemplate(ECXAttrData elementTemplate) {
            this.Add(elementTemplate);
        }
    }
    
    /// <summary>
    /// One element template: its name, its parent path and the element parameters it sets.
    /// </summary>
    [System.SerializableAttribute()]
    public class ECXAttrData {
        
        private string nameField;
        
        private string parentPathField;
        
        /// <summary>
        /// Written as a Ustn_ElementParams child element.
        /// </summary>
        private ElementParams ustn_ElementParamsField;
        
        /// <remarks/>
        [XmlAttribute()]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttribute()]
        public string ParentPath {
            get {
                return this.parentPathField;
            }
            set {
                this.parentPathField = value;
            }
        }
        
        /// <remarks/>
        public ElementParams Ustn_ElementParams {
            get {
                return this.ustn_ElementParamsField;
            }
            set {
                this.ustn_ElementParamsField = value;
            }
        }
        /// <summary>
        /// Parameterless for XmlSerializer. The ElementParams it creates starts with every list
        /// null, so a template written straight away has an empty parameter element.
        /// </summary>
        public ECXAttrData() {
            this.ustn_ElementParamsField = new ElementParams();
        }
        /// <summary>
        /// Takes only the template name and parent path from the Symbology. The parameter lists
        /// stay null until they are set through Ustn_ElementParams.
        /// </summary>
        public ECXAttrData(Symbology symbology) : this() {
            this.nameField = symbology.ElementTemplateName;
            this.parentPathField = symbology.ElementTemplateParentPath;
        }
    }
    
    /// <summary>
    /// The element parameters of a template. A list left null is not written.
    /// </summary>
    [System.SerializableAttribute()]
    public class ElementParams {
        
        /// <summary>
        /// No constructor is declared, so every list here starts null and must be created before
        /// items are added to it.
        /// </summary>
        private List<Level> levelsField;
        
        private List<Color> colorsField;
        
        private List<LineStyle> lineStylesField;
        
        private List<Weight> weightsField;
        
        private ElementActivePointCollection activePointsField;
        
        private ElementTextStyleOverrideCollection textStyleOverridesField;
        
        private ElementCellNameCollection cellNamesField;
        
        private ElementScaleCollection scalesField;
        
        private ElementTextStyleCollection textStylesField;
        
        /// <remarks/>
        public List<Level> Levels {
            get {
                return this.levelsField;
            }
            set {
                this.levelsField = value;
            }
        }
        
        /// <remarks/>
        public List<Color> Colors {
            get {
                return this.colorsField;
            }
            set {
                this.colorsField = value;
            }
        }
        
        /// <remarks/>
        public List<LineStyle> LineStyles {
            get {
                return this.lineStylesField;
            }
            set {
                this.lineStylesField = value;
            }
        }
        
        /// <remarks/>
        public List<Weight> Weights {
            get {
                return this.weightsField;
            }
            set {
                this.weightsField = value;
            }
        }
        
        /// <remarks/>
        public ElementActivePointCollection ActivePoints {
            get {
                return this.activePointsField;
            }
            set {
                this.activePointsField = value;
            }
        }
        
        /// <remarks/>
        public ElementTextStyleOverrideCollection TextStyleOverrides {
            get {
                return this.textStyleOverridesField;
            }
            set {
                this.textStyleOverridesField = value;
            }
        }
        
        /// <remarks/>
        public ElementCellNameCollection CellNames {
            get {
                return this.cellNamesField;
            }
            set {
                this.cellNamesField = value;
            }
        }
        
        /// <remarks/>
        public ElementScaleCollection Scales {
            get {
                return this.scalesField;
            }
            set {
                this.scalesField = value;
            }
        }
        
        /// <remarks/>
        public ElementTextStyleCollection TextStyles {
            get {
                return this.textStylesField;
            }
            set {
                this.textStylesField = value;
            }
        }
    }
    
    /// <summary>
    /// Named list types, each a plain List of one parameter type with no added members.
    /// </summary>
    public class ElementActivePointCollection : List<ActivePoint> { }
    
    public class ElementTextStyleOverrideCollection : List<TextStyleOverride> { }
    
    public class ElementCellNameCollection : List<CellName> { }
    
    public class ElementScaleCollection : List<Scale> { }
    
    public class ElementTextStyleCollection : List<TextStyle> { }
    
    /// <summary>
    /// An element parameter that is one value.
    /// </summary>
    [System.SerializableAttribute()]
    public abstract class ElementParamValue {
        
        /// <summary>
        /// Shared by Level, Weight, CellName, Scale and TextStyle, which differ only in their
        /// element name. The value is a string attribute, so even numbers are kept as text; for
        /// example, a scale is written as 2,1,1.
        /// </summary>
        private string valueField;
        
        /// <remarks/>
        [XmlAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    /// <remarks/>
    public class Level : ElementParamValue { }
    
    /// <remarks/>
    public class Weight : ElementParamValue { }
    
    /// <remarks/>
    public class CellName : ElementParamValue { }
    
    /// <remarks/>
    public class Scale : ElementParamValue { }
    
    /// <remarks/>
    public class TextStyle : ElementParamValue { }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    public class Color {
        
        private string colorNameField;
        
        private ColorDefinitionType colorTypeField;
        
        /// <remarks/>
        [XmlAttribute()]
        public string ColorName {
            get {
                return this.colorNameField;
            }
            set {
                this.colorNameField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttribute()]
        public ColorDefinitionType ColorType {
            get {
                return this.colorTypeField;
            }
            set {
                this.colorTypeField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    public class LineStyle {
        
        private string styleNameField;
        
        /// <remarks/>
        [XmlAttribute()]
        public string StyleName {
            get {
                return this.styleNameField;
            }
            set {
                this.styleNameField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    public class ActivePoint {
        
        private string typeField;
        
        private string valueField;
        
        /// <remarks/>
        [XmlAttribute()]
        public string Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    public class TextStyleOverride {
        
        /// <summary>
        /// Height, width and font are plain strings. The object holds whatever text it is given, so
        /// any unit conversion must happen before these are set.
        /// </summary>
        private string textHeightField;
        
        private string textWidthField;
        
        private string fontField;
        
        /// <remarks/>
        [XmlAttribute()]
        public string TextHeight {
            get {
                return this.textHeightField;
            }
            set {
                this.textHeightField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttribute()]
        public string TextWidth {
            get {
                return this.textWidthField;
            }
            set {
                this.textWidthField = value;
            }
        }
        
        /// <remarks/>
        [XmlAttribute()]
        public string Font {
            get {
                return this.fontField;
            }
            set {
                this.fontField = value;
            }
        }
    }
}
