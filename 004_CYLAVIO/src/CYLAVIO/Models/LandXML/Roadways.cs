/*
 * Maps LandXML roadway and superelevation elements onto plain objects for XmlSerializer, and every
 * value is kept as the raw text from the document. Roadways holds one nested Roadway, and
 * Superelevation gathers station values, two of which may repeat.
 */
using System.Xml.Serialization;
namespace CYLAVIO.Models.LandXML
{
    [System.Xml.Serialization.XmlRootAttribute(ElementName="Roadways")]
    public class Roadways
    {
        
        /// <summary>
        /// Only one Roadway child is bound here; if the element is absent, the property stays null.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Roadway")]
        public Roadway Roadway { get; set; }
    }
}

namespace CYLAVIO.Models.LandXML
{
    using System.Collections.Generic;
    using System.Xml;
    [System.Xml.Serialization.XmlRootAttribute(ElementName="Superelevation")]
    public class Superelevation
    {
        
        [System.Xml.Serialization.XmlElement("BeginRunoffSta")]
        public string BeginRunoffSta { get; set; }
        
        /// <summary>
        /// Because this is a list, each repeated BeginRunoutSta element adds one string, with no
        /// wrapper element around them.
        /// </summary>
        [System.Xml.Serialization.XmlElement("BeginRunoutSta")]
        public List<string> BeginRunoutSta { get; set; }
        
        [System.Xml.Serialization.XmlElement("EndofRunoutSta")]
        public List<string> EndofRunoutSta { get; set; }
        
        [System.Xml.Serialization.XmlElementAttribute("FullSuperelev")]
        public string FullSuperelev { get; set; }
        
        [System.Xml.Serialization.XmlElement("FullSuperSta")]
        public string FullSuperSta { get; set; }
        
        [System.Xml.Serialization.XmlElement("RunoffSta")]
        public string RunoffSta { get; set; }
        
        [System.Xml.Serialization.XmlElement("StartofRunoutSta")]
        public string StartofRunoutSta { get; set; }
    }
}
