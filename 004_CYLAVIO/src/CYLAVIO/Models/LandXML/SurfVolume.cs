/*
 * Binds a surface volume result and its container for XmlSerializer. SurfVolume reads the compared
 * surfaces and the cut, fill and total volumes from attributes, and SurfVolumes adds the
 * calculation method and one nested SurfVolume.
 */
using System.Xml.Serialization;
namespace CYLAVIO.Models.LandXML
{
    /// <summary>
    /// This namespace applies only when SurfVolume is the document root; as a child of SurfVolumes,
    /// its element is read through the XmlElement on that property.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.landxml.org/schema/LandXML-1.1", ElementName="SurfVolume")]
    public class SurfVolume
    {
        
        [System.Xml.Serialization.XmlAttribute(AttributeName="desc")]
        public string Desc { get; set; }
        
        [System.Xml.Serialization.XmlAttribute(AttributeName="name")]
        public string Name { get; set; }
        
        [System.Xml.Serialization.XmlAttribute(AttributeName="surfBase")]
        public string SurfBase { get; set; }
        
        [System.Xml.Serialization.XmlAttribute(AttributeName="surfCompare")]
        public string SurfCompare { get; set; }
        
        /// <summary>
        /// Volumes stay strings, so callers must parse them and handle a missing attribute, which
        /// leaves null.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute(AttributeName="volCut")]
        public string VolCut { get; set; }
        
        [System.Xml.Serialization.XmlAttribute(AttributeName="volFill")]
        public string VolFill { get; set; }
        
        [System.Xml.Serialization.XmlAttribute(AttributeName="volTotal")]
        public string VolTotal { get; set; }
    }
}

namespace CYLAVIO.Models.LandXML
{
    [System.Xml.Serialization.XmlRootAttribute(ElementName="SurfVolumes")]
    public class SurfVolumes
    {
        
        [System.Xml.Serialization.XmlAttribute(AttributeName="surfVolCalcMethod")]
        public string SurfVolCalcMethod { get; set; }
        
        [System.Xml.Serialization.XmlElement("SurfVolume")]
        public SurfVolume SurfVolume { get; set; }
    }
}
