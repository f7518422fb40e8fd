/*
 * Declares the enumerations shared across the utility: map categories, display contexts, geometry
 * kinds, color sources, unit systems and survey terrain model types.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Drawing;

namespace Civil_XIN_Utility
{
    // ******************************  ENUMS  *******************************************

    public enum MapType
    {
        /// <summary>
        /// None is the first member, so default(MapType) and any unset MapType field read as None.
        /// </summary>
        None,
        DefaultPointCell,
        DefaultPointSymbol,
        DefaultLine,
        PlanPointCell,
        PlanPointSymbol,
        PlanLine,
        ProfilePointCell,
        ProfilePointSymbol,
        ProfileLine,
        XSecPointCell,
        XSecPointSymbol,
        XSecLine,
        Point,
        PointSymbol,
        Linear,
        Profile,
        Alignment,
        Surface,
        Survey
    }

    public enum ContextType
    {
        Default,
        Plan,
        Profile,
        CrossSection
    }

    public enum GeometryType
    {
        Point,
        PointSymbol,
        Line
    }

    public enum ColorDefinitionType
    {
        ByLevel,
        FromParent,
        ColorTable,
        RGB
    }

    public enum UnitSystem
    {
        Imperial,
        Metric
    }

    public enum SurveyTerrainModelType
    {
        /// <summary>
        /// None is pinned to 99, so the default value 0 of this enum is Random, not None; an
        /// uninitialized field reads as Random.
        /// </summary>
        None = 99,

        Random = 0,
        Breakline = 1,
        Contour = 2,
        Interior = 3,
        Exterior = 4,
        SurveyFeature = 5,
        SurveyImage = 6,
        SurveySURVEYPROB = 7,
        SurveyROADWAY = 8
    }
}
