namespace Civil_XIN_Utility {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class SourceBreakline {
        
        private Color sourceBreaklineColorField;
        
        private LineStyle sourceBreaklineLineStyleField;
        
        private Weight sourceBreaklineLineWeightField;
        
        private string sourceBreaklineTransparencyField;
        
        private string sourceBreaklineLevelField;
        
        /// <remarks/>
        public Color SourceBreakline_Color {
            get {
                return this.sourceBreaklineColorField;
            }
            set {
                this.sourceBreaklineColorField = value;
            }
        }
        
        /// <remarks/>
        public LineStyle SourceBreakline_LineStyle {
            get {
                return this.sourceBreaklineLineStyleField;
            }
            set {
                this.sourceBreaklineLineStyleField = value;
            }
        }
        
        /// <remarks/>
        public Weight SourceBreakline_LineWeight {
            get {
                return this.sourceBreaklineLineWeightField;
            }
            set {
                this.sourceBreaklineLineWeightField = value;
            }
        }
        
        /// <remarks/>
        public string SourceBreakline_Transparency {
            get {
                return this.sourceBreaklineTransparencyField;
            }
            set {
                this.sourceBreaklineTransparencyField = value;
            }
        }
        
        /// <remarks/>
        public string SourceBreakline_Level {
            get {
                return this.sourceBreaklineLevelField;
            }
            set {
                this.sourceBreaklineLevelField = value;
            }
        }
        public SourceBreakline() {
            this.sourceBreaklineColorField = new Color();
            this.sourceBreaklineLineStyleField = new LineStyle();
            this.sourceBreaklineLineWeightField = new Weight();
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class SourceBoundary {
        
        private Color sourceBoundaryColorField;
        
        private LineStyle sourceBoundaryLineStyleField;
        
        private Weight sourceBoundaryLineWeightField;
        
        private string sourceBoundaryTransparencyField;
        
        private string sourceBoundaryLevelField;
        
        /// <remarks/>
        public Color SourceBoundary_Color {
            get {
                return this.sourceBoundaryColorField;
            }
            set {
                this.sourceBoundaryColorField = value;
            }
        }
        
        /// <remarks/>
        public LineStyle SourceBoundary_LineStyle {
            get {
                return this.sourceBoundaryLineStyleField;
            }
            set {
                this.sourceBoundaryLineStyleField = value;
            }
        }
        
        /// <remarks/>
        public Weight SourceBoundary_LineWeight {
            get {
                return this.sourceBoundaryLineWeightField;
            }
            set {
                this.sourceBoundaryLineWeightField = value;
            }
        }
        
        /// <remarks/>
        public string SourceBoundary_Transparency {
            get {
                return this.sourceBoundaryTransparencyField;
            }
            set {
                this.sourceBoundaryTransparencyField = value;
            }
        }
        
        /// <remarks/>
        public string SourceBoundary_Level {
            get {
                return this.sourceBoundaryLevelField;
            }
            set {
                this.sourceBoundaryLevelField = value;
            }
        }
        public SourceBoundary() {
            this.sourceBoundaryColorField = new Color();
            this.sourceBoundaryLineStyleField = new LineStyle();
            this.sourceBoundaryLineWeightField = new Weight();
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class SourceContour {
        
        private Color sourceContourColorField;
        
        private LineStyle sourceContourLineStyleField;
        
        private Weight sourceContourLineWeightField;
        
        private string sourceContourTransparencyField;
        
        private string sourceContourLevelField;
        
        /// <remarks/>
        public Color SourceContour_Color {
            get {
                return this.sourceContourColorField;
            }
            set {
                this.sourceContourColorField = value;
            }
        }
        
        /// <remarks/>
        public LineStyle SourceContour_LineStyle {
            get {
                return this.sourceContourLineStyleField;
            }
            set {
                this.sourceContourLineStyleField = value;
            }
        }
        
        /// <remarks/>
        public Weight SourceContour_LineWeight {
            get {
                return this.sourceContourLineWeightField;
            }
            set {
                this.sourceContourLineWeightField = value;
            }
        }
        
        /// <remarks/>
        public string SourceContour_Transparency {
            get {
                return this.sourceContourTransparencyField;
            }
            set {
                this.sourceContourTransparencyField = value;
            }
        }
        
        /// <remarks/>
        public string SourceContour_Level {
            get {
                return this.sourceContourLevelField;
            }
            set {
                this.sourceContourLevelField = value;
            }
        }
        public SourceContour() {
            this.sourceContourColorField = new Color();
            this.sourceContourLineStyleField = new LineStyle();
            this.sourceContourLineWeightField = new Weight();
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class SourceIsland {
        
        private Color sourceIslandColorField;
        
        private LineStyle sourceIslandLineStyleField;
        
        private Weight sourceIslandLineWeightField;
        
        private string sourceIslandTransparencyField;
        
        private string sourceIslandLevelField;
        
        /// <remarks/>
        public Color SourceIsland_Color {
            get {
                return this.sourceIslandColorField;
            }
            set {
                this.sourceIslandColorField = value;
            }
        }
        
        /// <remarks/>
        public LineStyle SourceIsland_LineStyle {
            get {
                return this.sourceIslandLineStyleField;
            }
            set {
                this.sourceIslandLineStyleField = value;
            }
        }
        
        /// <remarks/>
        public Weight SourceIsland_LineWeight {
            get {
                return this.sourceIslandLineWeightField;
            }
            set {
                this.sourceIslandLineWeightField = value;
            }
        }
        
        /// <remarks/>
        public string SourceIsland_Transparency {
            get {
                return this.sourceIslandTransparencyField;
            }
            set {
                this.sourceIslandTransparencyField = value;
            }
        }
        
        /// <remarks/>
        public string SourceIsland_Level {
            get {
                return this.sourceIslandLevelField;
            }
            set {
                this.sourceIslandLevelField = value;
            }
        }
        public SourceIsland() {
            this.sourceIslandColorField = new Color();
            this.sourceIslandLineStyleField = new LineStyle();
            this.sourceIslandLineWeightField = new Weight();
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class SourceHole {
        
        private Color sourceHoleColorField;
        
        private LineStyle sourceHoleLineStyleField;
        
        private Weight sourceHoleLineWeightField;
        
        private string sourceHoleTransparencyField;
        
        private string sourceHoleLevelField;
        
        /// <remarks/>
        public Color SourceHole_Color {
            get {
                return this.sourceHoleColorField;
            }
            set {
                this.sourceHoleColorField = value;
            }
        }
        
        /// <remarks/>
        public LineStyle SourceHole_LineStyle {
            get {
                return this.sourceHoleLineStyleField;
            }
            set {
                this.sourceHoleLineStyleField = value;
            }
        }
        
        /// <remarks/>
        public Weight SourceHole_LineWeight {
            get {
                return this.sourceHoleLineWeightField;
            }
            set {
                this.sourceHoleLineWeightField = value;
            }
        }
        
        /// <remarks/>
        public string SourceHole_Transparency {
            get {
                return this.sourceHoleTransparencyField;
            }
            set {
                this.sourceHoleTransparencyField = value;
            }
        }
        
        /// <remarks/>
        public string SourceHole_Level {
            get {
                return this.sourceHoleLevelField;
            }
            set {
                this.sourceHoleLevelField = value;
            }
        }
        public SourceHole() {
            this.sourceHoleColorField = new Color();
            this.sourceHoleLineStyleField = new LineStyle();
            this.sourceHoleLineWeightField = new Weight();
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class SourceVoid {
        
        private Color sourceVoidColorField;
        
        private LineStyle sourceVoidLineStyleField;
        
        private Weight sourceVoidLineWeightField;
        
        private string sourceVoidTransparencyField;
        
        private string sourceVoidLevelField;
        
        /// <remarks/>
        public Color SourceVoid_Color {
            get {
                return this.sourceVoidColorField;
            }
            set {
                this.sourceVoidColorField = value;
            }
        }
        
        /// <remarks/>
        public LineStyle SourceVoid_LineStyle {
            get {
                return this.sourceVoidLineStyleField;
            }
            set {
                this.sourceVoidLineStyleField = value;
            }
        }
        
        /// <remarks/>
        public Weight SourceVoid_LineWeight {
            get {
                return this.sourceVoidLineWeightField;
            }
            set {
                this.sourceVoidLineWeightField = value;
            }
        }
        
        /// <remarks/>
        public string SourceVoid_Transparency {
            get {
                return this.sourceVoidTransparencyField;
            }
            set {
                this.sourceVoidTransparencyField = value;
            }
        }
        
        /// <remarks/>
        public string SourceVoid_Level {
            get {
                return this.sourceVoidLevelField;
            }
            set {
                this.sourceVoidLevelField = value;
            }
        }
        public SourceVoid() {
            this.sourceVoidColorField = new Color();
            this.sourceVoidLineStyleField = new LineStyle();
            this.sourceVoidLineWeightField = new Weight();
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class SourceSpot {
        
        private Color sourceSpotColorField;
        
        private LineStyle sourceSpotLineStyleField;
        
        private Weight sourceSpotLineWeightField;
        
        private string sourceSpotTransparencyField;
        
        private ActivePoint sourceSpotSpotSymbolField;
        
        private string sourceSpotCellScaleField;
        
        private string sourceSpotWantTextField;
        
        private string sourceSpotLevelField;

        private string sourceSpotSpotTextStyleField;

        private string sourceSpotSpotTextPrefixField;

        private string sourceSpotSpotTextSuffixField;

        /// <remarks/>
        public Color SourceSpot_Color {
            get {
                return this.sourceSpotColorField;
            }
            set {
                this.sourceSpotColorField = value;
            }
        }
        
        /// <remarks/>
        public LineStyle SourceSpot_LineStyle {
            get {
                return this.sourceSpotLineStyleField;
            }
            set {
                this.sourceSpotLineStyleField = value;
            }
        }
        
        /// <remarks/>
        public Weight SourceSpot_LineWeight {
            get {
                return this.sourceSpotLineWeightField;
            }
            set {
                this.sourceSpotLineWeightField = value;
            }
        }
        
        /// <remarks/>
        public string SourceSpot_Transparency {
            get {
                return this.sourceSpotTransparencyField;
            }
            set {
                this.sourceSpotTransparencyField = value;
            }
        }
        
        /// <remarks/>
        public ActivePoint SourceSpot_SpotSymbol {
            get {
                return this.sourceSpotSpotSymbolField;
            }
            set {
                this.sourceSpotSpotSymbolField = value;
            }
        }
        
        /// <remarks/>
        public string SourceSpot_CellScale {
            get {
                return this.sourceSpotCellScaleField;
            }
            set {
                this.sourceSpotCellScaleField = value;
            }
        }
        
        /// <remarks/>
        public string SourceSpot_WantText {
            get {
                return this.sourceSpotWantTextField;
            }
            set {
                this.sourceSpotWantTextField = value;
            }
        }
        
        /// <remarks/>
        public string SourceSpot_Level {
            get {
                return this.sourceSpotLevelField;
            }
            set {
                this.sourceSpotLevelField = value;
            }
        }

        /// <remarks/>
        public string SourceSpot_SpotTextStyle {
            get {
                return this.sourceSpotSpotTextStyleField;
            }
            set {
                this.sourceSpotSpotTextStyleField = value;
            }
        }

        /// <remarks/>
        public string SourceSpot_SpotTextPrefix {
            get {
                return this.sourceSpotSpotTextPrefixField;
            }
            set {
                this.sourceSpotSpotTextPrefixField = value;
            }
        }

        /// <remarks/>
        public string SourceSpot_SpotTextSuffix {
            get {
                return this.sourceSpotSpotTextSuffixField;
            }
            set {
                this.sourceSpotSpotTextSuffixField = value;
            }
        }
        public SourceSpot() {
            this.sourceSpotColorField = new Color();
            this.sourceSpotLineStyleField = new LineStyle();
            this.sourceSpotLineWeightField = new Weight();
            this.sourceSpotSpotSymbolField = new ActivePoint();
        }
    }
}
