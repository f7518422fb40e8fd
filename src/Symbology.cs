/*
 * Holds drawing symbology read from XIN XML: each Symbology is one set of level, colour, line,
 * text, cell and symbol settings, held as strings. A DrawingContext groups the line, text,
 * point-cell and point-symbol Symbology for one view. A NamedSymbology parses a "NamedSymbology"
 * node into up to four such contexts (default, plan, profile, cross section) and tags each
 * Symbology with an element-template path and name. NamedSymbologyCollection keeps these unique by
 * Name, finds them by name and sorts them. Level names and template paths come from
 * Program.PathMappings, and text sizes depend on Program.Units, so both must be set up before any
 * XML is parsed.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace Civil_XIN_Utility
{
  /// <summary>
  /// One symbology definition with every value held as text; empty string means "not set" in all
  /// constructors.
  /// </summary>
  public class Symbology
  {
    public string LayerName;
    public string ColorValue;
    /// <summary>
    /// Holds "0" wherever a constructor was given "continuous" in any letter case.
    /// </summary>
    public string LineTypeName;
    public string Weight;
    public string TextStyleName;
    public string TextHeight;
    public string TextWidth;
    public string FontName;
    public string Justification;
    public string CellName;
    /// <summary>
    /// Built by the XML constructor as "x,y,z", e.g. "2,2,1", and only when a cell name is present.
    /// </summary>
    public string CellScale;
    public string CellLayerName;
    public bool DisplayCell;
    public string Symbol;
    public string SymbolLayerName;
    public bool DisplaySymbol;
    /// <summary>
    /// Set only through SetETPathAndName; GetETPath joins it with ElementTemplateName.
    /// </summary>
    public string ElementTemplateParentPath;
    public string ElementTemplateName;

    public Symbology()
    {
      LayerName = "";
      ColorValue = "";
      LineTypeName = "";
      Weight = "";
      TextStyleName = "";
      TextHeight = "";
      TextWidth = "";
      FontName = "";
      Justification = "";
      CellName = "";
      CellScale = "";
      CellLayerName = "";
      DisplayCell = false;
      Symbol = "";
      SymbolLayerName = "";
      DisplaySymbol = false;
      ElementTemplateParentPath = "";
      ElementTemplateName = "";
    }
    /// <summary>
    /// Line-only symbology; the text, cell and symbol fields stay empty. newLineTypeName must not
    /// be null, since ToLower is called on it.
    /// </summary>
    public Symbology(string newLayerName, string newColorValue, string newLineTypeName, string newWeight)
    {
      LayerName = newLayerName;
      ColorValue = newColorValue;
      // "Continuous", "CONTINUOUS" and so on are all stored as "0".
      if (newLineTypeName.ToLower() == "continuous")
        LineTypeName = "0";
      else
        LineTypeName = newLineTypeName;
      Weight = newWeight;
      TextStyleName = "";
      TextHeight = "";
      TextWidth = "";
      FontName = "";
      Justification = "";
      CellName = "";
      CellScale = "";
      CellLayerName = "";
      DisplayCell = false;
      Symbol = "";
      SymbolLayerName = "";
      DisplaySymbol = false;
      ElementTemplateParentPath = "";
      ElementTemplateName = "";
    }
    /// <summary>
    /// Line plus text symbology; note that newTextWidth comes before newTextHeight in the argument
    /// list.
    /// </summary>
    public Symbology(string newLayerName, string newColorValue, string newLineTypeName, string newWeight,
      string newTextStyleName, string newTextWidth, string newTextHeight, string newFontName, string newJustification)
    {
      LayerName = newLayerName;
      ColorValue = newColorValue;
      if (newLineTypeName.ToLower() == "continuous")
        LineTypeName = "0";
      else
        LineTypeName = newLineTypeName;
      Weight = newWeight;
      TextStyleName = newTextStyleName;
      TextHeight = newTextHeight;
      TextWidth = newTextWidth;
      FontName = newFontName;
      Justification = newJustification;
      CellName = "";
      CellScale = "";
      CellLayerName = "";
      DisplayCell = false;
      Symbol = "";
      SymbolLayerName = "";
      DisplaySymbol = false;
      ElementTemplateParentPath = "";
      ElementTemplateName = "";
    }
    /// <summary>
    /// Fills the fields from a XIN symbology node's attributes. Every field is first reset so that
    /// any missing attribute leaves its default, then each attribute present overrides it.
    /// </summary>
    public Symbology(XmlNode XinNode)
    {
      LayerName = "";
      ColorValue = "";
      LineTypeName = "";
      Weight = "";
      TextStyleName = "";
      TextHeight = "";
      TextWidth = "";
      FontName = "";
      Justification = "";
      CellName = "";
      CellScale = "";
      CellLayerName = "";
      DisplayCell = false;
      Symbol = "";
      SymbolLayerName = "";
      DisplaySymbol = false;
      ElementTemplateParentPath = "";
      ElementTemplateName = "";

      // All three level names go through the path mapping, so a renamed level is stored under its
      // new name.
      XmlAttribute ndAttrib = XinNode.Attributes["LayerName"];
      if (ndAttrib != null)
        LayerName = Program.PathMappings.FindNewLevelName(ndAttrib.Value);
      ndAttrib = XinNode.Attributes["CellLayerName"];
      if (ndAttrib != null)
        CellLayerName = Program.PathMappings.FindNewLevelName(ndAttrib.Value);
      ndAttrib = XinNode.Attributes["SymbolLayerName"];
      if (ndAttrib != null)
        SymbolLayerName = Program.PathMappings.FindNewLevelName(ndAttrib.Value);
      // A missing or empty colour becomes "-1", and Weight below follows the same rule.
      ndAttrib = XinNode.Attributes["ColorValue"];
      if (ndAttrib != null)
      {
        ColorValue = ndAttrib.Value;
        if (string.IsNullOrEmpty(ColorValue))
          ColorValue = "-1";
      }
      else
        ColorValue = "-1";
      ndAttrib = XinNode.Attributes["Weight"];
      if (ndAttrib != null)
      {
        Weight = ndAttrib.Value;
        if (string.IsNullOrEmpty(Weight))
          Weight = "-1";
      }
      else
        Weight = "-1";
      // Three outcomes: "continuous" in any case gives "0", an empty value gives "ByLevel", and a
      // missing attribute gives "0".
      ndAttrib = XinNode.Attributes["LineTypeName"];
      if (ndAttrib != null)
      {
        if (ndAttrib.Value.ToLower() == "continuous")
          LineTypeName = "0";
        else
        {
          LineTypeName = ndAttrib.Value;
          if (string.IsNullOrEmpty(LineTypeName))
            LineTypeName = "ByLevel";
        }
      }
      else
        LineTypeName = "0";
      ndAttrib = XinNode.Attributes["TextStyleName"];
      if (ndAttrib != null)
        TextStyleName = ndAttrib.Value;
      // With Imperial units the parsed text sizes are divided by 3.2808399, the number of feet in
      // a metre, e.g. a height of 0.5 is stored as about 0.1524; with any other unit system they
      // are kept as read.
      double unit = 1.0;
      if (Program.Units == UnitSystem.Imperial)
        unit = 3.2808399;
      ndAttrib = XinNode.Attributes["TextHeight"];
      if (ndAttrib != null)
      {
        double textHeight = 0.0;
        // A value that does not parse leaves TextHeight empty rather than zero; TextWidth below
        // behaves the same way.
        if (double.TryParse(ndAttrib.Value, out textHeight))
          TextHeight = (textHeight / unit).ToString();
      }
      ndAttrib = XinNode.Attributes["TextWidth"];
      if (ndAttrib != null)
      {
        double textWidth = 0.0;
        if (double.TryParse(ndAttrib.Value, out textWidth))
          TextWidth = (textWidth / unit).ToString();
      }
      // The font comes from the FontStyleName attribute, not from an attribute named FontName.
      ndAttrib = XinNode.Attributes["FontStyleName"];
      if (ndAttrib != null)
        FontName = ndAttrib.Value;
      ndAttrib = XinNode.Attributes["Justification"];
      if (ndAttrib != null)
        Justification = ndAttrib.Value;
      // The node's Name attribute is taken as the cell name, and the scale below is only built
      // when that name is non-empty.
      ndAttrib = XinNode.Attributes["Name"];
      if (ndAttrib != null)
        CellName = ndAttrib.Value;
      if (!string.IsNullOrEmpty(CellName))
      {
        // Each axis defaults to 1 and is replaced only by a value that parses, so XScale="2" and
        // YScale="abc" with no ZScale give "2,1,1".
        double xs = 1.0;
        double ys = 1.0;
        double zs = 1.0;
        double scale = 0.0;
        ndAttrib = XinNode.Attributes["XScale"];
        if (ndAttrib != null)
        {
          if (double.TryParse(ndAttrib.Value, out scale))
            xs = scale;
        }
        ndAttrib = XinNode.Attributes["YScale"];
        if (ndAttrib != null)
        {
          if (double.TryParse(ndAttrib.Value, out scale))
            ys = scale;
        }
        ndAttrib = XinNode.Attributes["ZScale"];
        if (ndAttrib != null)
        {
          if (double.TryParse(ndAttrib.Value, out scale))
            zs = scale;
        }
        CellScale = xs.ToString() + "," + ys.ToString() + "," + zs.ToString();
      }
      ndAttrib = XinNode.Attributes["Character"];
      if (ndAttrib != null)
        Symbol = ndAttrib.Value;
      // Both display flags are true only for the exact text "1"; "true" or "yes" leaves them
      // false.
      ndAttrib = XinNode.Attributes["DisplayCellBlock"];
      if (ndAttrib != null)
        DisplayCell = (ndAttrib.Value == "1");
      ndAttrib = XinNode.Attributes["DisplaySymbol"];
      if (ndAttrib != null)
        DisplaySymbol = (ndAttrib.Value == "1");
    }
    /// <summary>
    /// Copies field by field. Going through the four-argument constructor maps a stored
    /// "continuous" line type to "0" again, so a clone keeps or normalises that value.
    /// </summary>
    public Symbology Clone()
    {
      Symbology newSym = new Symbology(LayerName, ColorValue, LineTypeName, Weight);
      newSym.TextStyleName = TextStyleName;
      newSym.TextHeight = TextHeight;
      newSym.TextWidth = TextWidth;
      newSym.FontName = FontName;
      newSym.Justification = Justification;
      newSym.CellName = CellName;
      newSym.CellScale = CellScale;
      newSym.CellLayerName = CellLayerName;
      newSym.DisplayCell = DisplayCell;
      newSym.Symbol = Symbol;
      newSym.SymbolLayerName = SymbolLayerName;
      newSym.DisplaySymbol = DisplaySymbol;
      newSym.ElementTemplateParentPath = ElementTemplateParentPath;
      newSym.ElementTemplateName = ElementTemplateName;

      return newSym;
    }
    /// <summary>
    /// Sets the element-template folder and name. The four point-symbol map types add "_Symbols" to
    /// the name, so a symbology named "Curb" gives "Curb" for its cell template and "Curb_Symbols"
    /// for its symbol template, both under their mapped paths.
    /// </summary>
    public void SetETPathAndName(string Path, string Name, MapType SearchMapType)
    {
      string suffix = "";
      if (SearchMapType == MapType.DefaultPointSymbol || SearchMapType == MapType.PlanPointSymbol
           || SearchMapType == MapType.ProfilePointSymbol || SearchMapType == MapType.XSecPointSymbol)
      {
        suffix = "_Symbols";
      }
      ElementTemplateParentPath = Path;
      ElementTemplateName = Name + suffix;
    }
  }
  /// <summary>
  /// Symbology for one view, one slot per kind of geometry; a null slot means the view defines
  /// nothing for that kind.
  /// </summary>
  public class DrawingContext
  {
    public Symbology LineSymbology;
    public Symbology TextSymbology;
    public Symbology PointCellSymbology;
    public Symbology PointSymbolSymbology;

    public DrawingContext()
    {
      LineSymbology = null;
      TextSymbology = null;
      PointCellSymbology = null;
      PointSymbolSymbology = null;
    }

    /// <summary>
    /// Deep copy: each non-null slot is cloned, and null slots stay null.
    /// </summary>
    public DrawingContext Clone()
    {
      DrawingContext newDC = new DrawingContext();
      if (PointCellSymbology != null)
        newDC.PointCellSymbology = PointCellSymbology.Clone();
      if (PointSymbolSymbology != null)
        newDC.PointSymbolSymbology = PointSymbolSymbology.Clone();
      if (LineSymbology != null)
        newDC.LineSymbology = LineSymbology.Clone();
      if (TextSymbology != null)
        newDC.TextSymbology = TextSymbology.Clone();

      return newDC;
    }

  }
  /// <summary>
  /// A named set of drawing contexts; each context is null until the XML defines it.
  /// </summary>
  public class NamedSymbology
  {
    public string Name;
    public string Description;
    public DrawingContext DefaultContext;
    public DrawingContext PlanContext;
    public DrawingContext ProfileContext;
    public DrawingContext XSContext;

    /// <summary>
    /// Builds an empty entry, used by Clone; Description is left null.
    /// </summary>
    public NamedSymbology(string newName)
    {
      Name = newName;
      DefaultContext = null;
      PlanContext = null;
      ProfileContext = null;
      XSContext = null;
    }
    /// <summary>
    /// Parses a "NamedSymbology" node. It throws InvalidDataException for a node of any other name
    /// or one with no ItemName. Name is the ItemName cleaned up for path use and is also passed to
    /// the path mapping for every element template.
    /// </summary>
    public NamedSymbology(XmlNode XinNode)
    {
      if (XinNode.Name != "NamedSymbology")
        throw new InvalidDataException("Invalid NamedSymbology Node");
      XmlAttribute ndAttrib = XinNode.Attributes["ItemName"];
      if (ndAttrib == null)
        throw new InvalidDataException("Invalid Named Symbology Node");
      Name = Program.CleanUpStringForPath(ndAttrib.Value);
      ndAttrib = XinNode.Attributes["Description"];
      if (ndAttrib != null)
        Description = ndAttrib.Value;
      DefaultContext = null;
      PlanContext = null;
      ProfileContext = null;
      XSContext = null;

      // Only children whose names start with Default, Plan, Profile or CrossSection are used; a
      // context is created the first time its prefix is seen and reused for later children with
      // the same prefix.
      foreach (XmlNode nd in XinNode.ChildNodes)
      {
        if ((nd.Name.StartsWith("Default") || nd.Name.StartsWith("Plan") || nd.Name.StartsWith("Profile") || nd.Name.StartsWith("CrossSection")) == false)
          continue;
        if (nd.Name.StartsWith("Default") && DefaultContext == null)
          DefaultContext = new DrawingContext();
        else if (nd.Name.StartsWith("Plan") && PlanContext == null)
          PlanContext = new DrawingContext();
        else if (nd.Name.StartsWith("Profile") && ProfileContext == null)
          ProfileContext = new DrawingContext();
        else if (nd.Name.StartsWith("CrossSection") && XSContext == null)
          XSContext = new DrawingContext();
        // The name suffix picks the kind, e.g. "PlanLineSymbology" fills
        // PlanContext.LineSymbology; children with other suffixes, such as text ones, only leave
        // an empty context behind.
        if (nd.Name.EndsWith("LineSymbology"))
        {
          // Only the first "LineSymbology" grandchild is read, because the loop breaks after it
          // whether or not parsing succeeded.
          foreach (XmlNode nd2 in nd.ChildNodes)
          {
            if (nd2.Name != "LineSymbology")
              continue;
            // Any exception from parsing or mapping is swallowed, leaving that slot as it was
            // before, usually null, so one bad node does not stop the rest of the entry from
            // loading.
            try
            {
              if (nd.Name.StartsWith("Default"))
              {
                DefaultContext.LineSymbology = new Symbology(nd2);
                DefaultContext.LineSymbology.SetETPathAndName(Program.PathMappings.MapETPath(Name, MapType.DefaultLine), Name, MapType.DefaultLine);
              }
              else if (nd.Name.StartsWith("Plan"))
              {
                PlanContext.LineSymbology = new Symbology(nd2);
                PlanContext.LineSymbology.SetETPathAndName(Program.PathMappings.MapETPath(Name, MapType.PlanLine), Name, MapType.PlanLine);
              }
              else if (nd.Name.StartsWith("Profile"))
              {
                ProfileContext.LineSymbology = new Symbology(nd2);
                ProfileContext.LineSymbology.SetETPathAndName(Program.PathMappings.MapETPath(Name, MapType.ProfileLine), Name, MapType.ProfileLine);
              }
              else if (nd.Name.StartsWith("CrossSection"))
              {
                XSContext.LineSymbology = new Symbology(nd2);
                XSContext.LineSymbology.SetETPathAndName(Program.PathMappings.MapETPath(Name, MapType.XSecLine), Name, MapType.XSecLine);
              }
            }
            catch { };
            break;
          }
        }
        else if (nd.Name.EndsWith("PointSymbology"))
        {
          // A single "BasePointSymbology" grandchild feeds two separate Symbology objects, the
          // cell one and the symbol one, which differ only in their element-template path and
          // name.
          foreach (XmlNode nd2 in nd.ChildNodes)
          {
            if (nd2.Name != "BasePointSymbology")
              continue;
            try
            {
              if (nd.Name.StartsWith("Default"))
              {
                DefaultContext.PointCellSymbology = new Symbology(nd2);
                DefaultContext.PointCellSymbology.SetETPathAndName(Program.PathMappings.MapETPath(Name, MapType.DefaultPointCell), Name, MapType.DefaultPointCell);
                DefaultContext.PointSymbolSymbology = new Symbology(nd2);
                DefaultContext.PointSymbolSymbology.SetETPathAndName(Program.PathMappings.MapETPath(Name, MapType.DefaultPointSymbol), Name, MapType.DefaultPointSymbol);
              }
              else if (nd.Name.StartsWith("Plan"))
              {
                PlanContext.PointCellSymbology = new Symbology(nd2);
                PlanContext.PointCellSymbology.SetETPathAndName(Program.PathMappings.MapETPath(Name, MapType.PlanPointCell), Name, MapType.PlanPointCell);
                PlanContext.PointSymbolSymbology = new Symbology(nd2);
                PlanContext.PointSymbolSymbology.SetETPathAndName(Program.PathMappings.MapETPath(Name, MapType.PlanPointSymbol), Name, MapType.PlanPointSymbol);
              }
              else if (nd.Name.StartsWith("Profile"))
              {
                ProfileContext.PointCellSymbology = new Symbology(nd2);
                ProfileContext.PointCellSymbology.SetETPathAndName(Program.PathMappings.MapETPath(Name, MapType.ProfilePointCell), Name, MapType.ProfilePointCell);
                ProfileContext.PointSymbolSymbology = new Symbology(nd2);
                ProfileContext.PointSymbolSymbology.SetETPathAndName(Program.PathMappings.MapETPath(Name, MapType.ProfilePointSymbol), Name, MapType.ProfilePointSymbol);
              }
              else if (nd.Name.StartsWith("CrossSection"))
              {
                XSContext.PointCellSymbology = new Symbology(nd2);
                XSContext.PointCellSymbology.SetETPathAndName(Program.PathMappings.MapETPath(Name, MapType.XSecPointCell), Name, MapType.XSecPointCell);
                XSContext.PointSymbolSymbology = new Symbology(nd2);
                XSContext.PointSymbolSymbology.SetETPathAndName(Program.PathMappings.MapETPath(Name, MapType.XSecPointSymbol), Name, MapType.XSecPointSymbol);
              }
            }
            catch { };
            break;
          }
        }
      }
    }
    /// <summary>
    /// Deep copy built through the name-only constructor; each non-null context is cloned.
    /// </summary>
    public NamedSymbology Clone()
    {
      NamedSymbology newNS = new NamedSymbology(Name);
      newNS.Description = Description;
      if (DefaultContext != null)
        newNS.DefaultContext = DefaultContext.Clone();
      if (PlanContext != null)
        newNS.PlanContext = PlanContext.Clone();
      if (ProfileContext != null)
        newNS.ProfileContext = ProfileContext.Clone();
      if (XSContext != null)
        newNS.XSContext = XSContext.Clone();
      return newNS;
    }
    /// <summary>
    /// Returns the Symbology for a view and geometry kind, or null when that context is missing,
    /// its slot is null, or GeomType is not Point, PointSymbol or Line. Point maps to the cell
    /// symbology and PointSymbol to the symbol symbology.
    /// </summary>
    public Symbology GetSymbology(ContextType Context, GeometryType GeomType)
    {
      if (Context == ContextType.Default && DefaultContext != null)
      {
        if (GeomType == GeometryType.Point)
          return DefaultContext.PointCellSymbology;
        if (GeomType == GeometryType.PointSymbol)
          return DefaultContext.PointSymbolSymbology;
        if (GeomType == GeometryType.Line)
          return DefaultContext.LineSymbology;
      }
      else if (Context == ContextType.Plan && PlanContext != null)
      {
        if (GeomType == GeometryType.Point)
          return PlanContext.PointCellSymbology;
        if (GeomType == GeometryType.PointSymbol)
          return PlanContext.PointSymbolSymbology;
        if (GeomType == GeometryType.Line)
          return PlanContext.LineSymbology;
      }
      else if (Context == ContextType.Profile && ProfileContext != null)
      {
        if (GeomType == GeometryType.Point)
          return ProfileContext.PointCellSymbology;
        if (GeomType == GeometryType.PointSymbol)
          return ProfileContext.PointSymbolSymbology;
        if (GeomType == GeometryType.Line)
          return ProfileContext.LineSymbology;
      }
      else if (Context == ContextType.CrossSection && XSContext != null)
      {
        if (GeomType == GeometryType.Point)
          return XSContext.PointCellSymbology;
        if (GeomType == GeometryType.PointSymbol)
          return XSContext.PointSymbolSymbology;
        if (GeomType == GeometryType.Line)
          return XSContext.LineSymbology;
      }

      return null;
    }
    /// <summary>
    /// Returns the full element-template path for a view and geometry, or "" when there is nothing
    /// to draw.
    /// </summary>
    public string GetETPath(ContextType Context, GeometryType GeomType)
    {
      Symbology theSym = GetSymbology(Context, GeomType);
      if (theSym != null)
      {
        string thePath = "";
        // Path.Combine of parent and name, e.g. "Lines" and "Curb" give "Lines\Curb" on Windows; a
        // null parent falls back to the bare name.
        if (theSym.ElementTemplateParentPath != null)
          thePath = Path.Combine(theSym.ElementTemplateParentPath, theSym.ElementTemplateName);
        else
          thePath = theSym.ElementTemplateName;
        // A point cell path is returned only when the cell is displayed and has a cell name.
        if (GeomType == GeometryType.Point)
        {
          if (theSym.DisplayCell && string.IsNullOrEmpty(theSym.CellName) == false)
            return thePath;
          else
            return "";
        }
        else if (GeomType == GeometryType.PointSymbol)
        {
          // A point symbol path also needs a non-empty parent path, on top of the display flag and
          // a symbol character.
          if (theSym.DisplaySymbol && string.IsNullOrEmpty(theSym.Symbol) == false &&
                string.IsNullOrEmpty(theSym.ElementTemplateParentPath) == false)
            return thePath;
          else
            return "";
        }
        else
          return thePath;
      }
      return "";
    }
    /// <summary>
    /// Tells whether a view has symbology for a geometry kind. Point and PointSymbol both test only
    /// PointCellSymbology, since the XML constructor always sets the two point slots together from
    /// the same node.
    /// </summary>
    public bool IsInitialized(ContextType Context, GeometryType GeomType)
    {
      if (Context == ContextType.Default && DefaultContext != null)
      {
        if ((GeomType == GeometryType.Point || GeomType == GeometryType.PointSymbol) && DefaultContext.PointCellSymbology != null)
          return true;
        if (GeomType == GeometryType.Line && DefaultContext.LineSymbology != null)
          return true;
      }
      else if (Context == ContextType.Plan && PlanContext != null)
      {
        if ((GeomType == GeometryType.Point || GeomType == GeometryType.PointSymbol) && PlanContext.PointCellSymbology != null)
          return true;
        if (GeomType == GeometryType.Line && PlanContext.LineSymbology != null)
          return true;
      }
      else if (Context == ContextType.Profile && ProfileContext != null)
      {
        if ((GeomType == GeometryType.Point || GeomType == GeometryType.PointSymbol) && ProfileContext.PointCellSymbology != null)
          return true;
        if (GeomType == GeometryType.Line && ProfileContext.LineSymbology != null)
          return true;
      }
      else if (Context == ContextType.CrossSection && XSContext != null)
      {
        if ((GeomType == GeometryType.Point || GeomType == GeometryType.PointSymbol) && XSContext.PointCellSymbology != null)
          return true;
        if (GeomType == GeometryType.Line && XSContext.LineSymbology != null)
          return true;
      }
      return false;
    }
  }
  /// <summary>
  /// Collection of named symbologies kept unique by Name through its own Add.
  /// </summary>
  public class NamedSymbologyCollection : System.Collections.ObjectModel.Collection<NamedSymbology>
  {
    /// <summary>
    /// Linear search with an exact, case-sensitive match on Name; returns the first match, or null
    /// if there is none.
    /// </summary>
    public NamedSymbology this[string NamedSymbologyName]
    {
      get
      {
        for (int ctr = 0; ctr < Items.Count; ctr++)
        {
          if (Items[ctr].Name == NamedSymbologyName)
            return Items[ctr];
        }
        return null;
      }
    }
    /// <summary>
    /// Rejects an entry whose Name is already present and returns false, so the first entry added
    /// under a name is the one kept.
    /// </summary>
    public bool Add(NamedSymbology NamedSymbologyToAdd)
    {
      if (Items.Any(ns => ns.Name == NamedSymbologyToAdd.Name) == true)
        return false;
      Items.Add(NamedSymbologyToAdd);
      return true;
    }
    /// <summary>
    /// Bubble sort by Name using string.Compare, which is culture-sensitive. Each pass runs from
    /// the end down to ctr, so after pass ctr the first ctr positions hold the smallest names in
    /// order.
    /// </summary>
    public void Sort()
    {
      for (int ctr = 1; ctr < Items.Count; ctr++)
      {
        for (int ctr2 = Items.Count - 1; ctr2 >= ctr; ctr2--)
        {
          // For ["b","a"], pass 1 compares "b" with "a", finds it greater and moves "b" one place
          // later, giving ["a","b"].
          if (string.Compare(Items[ctr2 - 1].Name, Items[ctr2].Name) > 0)
          {
            // Removing at ctr2-1 shifts the later item down into that slot, and inserting at ctr2
            // puts the earlier one after it, so the two swap. The moved entry is a clone, so code
            // holding a reference to the old object no longer holds the one stored in the
            // collection.
            NamedSymbology t = Items[ctr2 - 1].Clone();
            Items.RemoveAt(ctr2 - 1);
            Items.Insert(ctr2, t);
          }
        }
      }
    }

  }
}
