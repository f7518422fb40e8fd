// Stand-in for the outside content-management library that src/XinData.cs and
// src/Civil_XIN_Utility.cs import: no registry serves the real one. It holds only the members
// the program calls, and writes feature symbology and feature definition content as XML with
// System.Xml.Serialization.
using System;
using System.IO;
using System.Xml.Serialization;

namespace Bentley.ContentManagementShuttle
{
    public enum ContentType { Attribute, FeatureSymbologies, FeatureDefinitions }

    public enum FeatureType { Point, Line, ProfileLine }

    public enum ETType
    {
        Generic, CivilPlan, CivilPlanGraphics, CivilProfile, CivilCrossSection, CivilDirectionalGeometry,
        SpiralGeometry, ProfileLineMask, ProfileViewOverride, ProfileProjection
    }

    public enum TagType { Civil, CivilProfileView, Mesh, Point }

    /// <summary>
    /// The root of one content file: a version and either feature symbologies or feature definitions.
    /// </summary>
    [XmlRoot("ContentManagement")]
    public class ContentManagement
    {
        [XmlAttribute]
        public string version;

        [XmlElement("FeatureSymbologies", typeof(FeatureSymbologies))]
        [XmlElement("FeatureDefinitions", typeof(FeatureDefinitions))]
        public object Item;
    }

    /// <summary>
    /// A reference to an element template by its path, with the content, feature and template types it is used for.
    /// </summary>
    public class FeatureRef
    {
        [XmlAttribute]
        public string path;
        [XmlAttribute]
        public ContentType contentType;
        [XmlAttribute]
        public FeatureType featureType;
        [XmlAttribute]
        public ETType etType;
    }

    /// <summary>
    /// A reference to a feature symbology by its full name, tagged with the aspect it serves.
    /// </summary>
    public class TaggedFeatureRef
    {
        [XmlAttribute]
        public string name;
        [XmlAttribute]
        public TagType tag;
    }

    public class FeatureSymbologies
    {
        [XmlElement("FeatureSymbology")]
        public FeatureSymbology[] FeatureSymbology;
    }

    public class FeatureSymbology
    {
        [XmlAttribute]
        public string name;
        [XmlAttribute]
        public string featurePath;

        [XmlElement("PointFeatureSymbology", typeof(PointFeatureSymbology))]
        [XmlElement("LinearFeatureSymbology", typeof(LinearFeatureSymbology))]
        [XmlElement("ProfileFeatureSymbology", typeof(ProfileFeatureSymbology))]
        [XmlElement("SurfaceFeatureSymbology", typeof(SurfaceFeatureSymbology))]
        public object Item;
    }

    /// <summary>
    /// The element templates that one kind of feature symbology draws with.
    /// </summary>
    public abstract class ElementTemplateSymbology
    {
        [XmlElement("ElementTemplateRef")]
        public FeatureRef[] ElementTemplateRef;
    }

    public class PointFeatureSymbology : ElementTemplateSymbology { }

    public class LinearFeatureSymbology : ElementTemplateSymbology { }

    public class ProfileFeatureSymbology : ElementTemplateSymbology { }

    public class SurfaceFeatureSymbology : ElementTemplateSymbology { }

    public class FeatureDefinitions
    {
        [XmlElement("FeatureDefinition")]
        public FeatureDefinition[] FeatureDefinition;
    }

    public class FeatureDefinition
    {
        [XmlAttribute]
        public string name;
        [XmlAttribute]
        public string featurePath;
        [XmlAttribute]
        public string description;
        [XmlAttribute]
        public string nameSeed;

        public ApplicationFeatureDefinitions ApplicationFeatureDefinitions;
    }

    public class ApplicationFeatureDefinitions
    {
        [XmlElement("MeshFeatureDefinition", typeof(MeshFeatureDefinition))]
        [XmlElement("LinearFeatureDefinition", typeof(LinearFeatureDefinition))]
        [XmlElement("PointFeatureDefinition", typeof(PointFeatureDefinition))]
        [XmlElement("SurveyFeatureDefinition", typeof(SurveyFeatureDefinition))]
        public object Item;
    }

    /// <summary>
    /// The settings provider and tagged feature symbologies that every kind of feature definition holds.
    /// </summary>
    public abstract class ApplicationFeatureDefinition
    {
        [XmlAttribute]
        public string ApplicationObjectSettingsProviderName;

        [XmlElement("TaggedFeatureSymbologyRef")]
        public TaggedFeatureRef[] TaggedFeatureSymbologyRef;
    }

    // Each value below is written only when its ...Specified flag is set.
    public class MeshFeatureDefinition : ApplicationFeatureDefinition
    {
        public int MeshObjectSettingsVolumeOption;
        [XmlIgnore]
        public bool MeshObjectSettingsVolumeOptionSpecified;
        public double MeshObjectSettingsCutFactor;
        [XmlIgnore]
        public bool MeshObjectSettingsCutFactorSpecified;
        public double MeshObjectSettingsFillFactor;
        [XmlIgnore]
        public bool MeshObjectSettingsFillFactorSpecified;
        public int MeshObjectSettingsSplitMaterial;
        [XmlIgnore]
        public bool MeshObjectSettingsSplitMaterialSpecified;
    }

    public class LinearFeatureDefinition : ApplicationFeatureDefinition
    {
        public bool AlignmentObjectSettingsCreateTemplateGeometry;
        [XmlIgnore]
        public bool AlignmentObjectSettingsCreateTemplateGeometrySpecified;
    }

    public class PointFeatureDefinition : ApplicationFeatureDefinition { }

    public class SurveyFeatureDefinition : ApplicationFeatureDefinition
    {
        public int PROP_TMAttributeType;
        [XmlIgnore]
        public bool PROP_TMAttributeTypeSpecified;
        public int PROP_Zone;
        [XmlIgnore]
        public bool PROP_ZoneSpecified;
        public string PROP_AlphaCode;
        public string PROP_NumericCode;
    }

    public static class Helper
    {
        /// <summary>
        /// The version of the content schema this stand-in writes.
        /// </summary>
        public const string SchemaVersion = "1.0";

        public static FeatureRef CreateElementTemplateRef(string path, ContentType contentType, FeatureType featureType, ETType etType)
        {
            return new FeatureRef() { path = path, contentType = contentType, featureType = featureType, etType = etType };
        }

        public static TaggedFeatureRef CreateTaggedFeatureSymbologyRef(string name, TagType tag)
        {
            return new TaggedFeatureRef() { name = name, tag = tag };
        }

        /// <summary>
        /// Writes the content to the path as XML, replacing any file there. The content's item must
        /// be of the content type asked for.
        /// </summary>
        public static void SaveORContent(ContentManagement content, ContentType contentType, string path)
        {
            if (content == null)
                throw new ArgumentNullException("content", "No content to save");
            Type expected = contentType == ContentType.FeatureSymbologies ? typeof(FeatureSymbologies)
                          : contentType == ContentType.FeatureDefinitions ? typeof(FeatureDefinitions) : null;
            if (content.Item == null || content.Item.GetType() != expected)
                throw new ArgumentException("The content does not hold " + contentType.ToString());

            XmlSerializer serializer = new XmlSerializer(typeof(ContentManagement));
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                serializer.Serialize(fs, content);
            }
        }
    }
}
