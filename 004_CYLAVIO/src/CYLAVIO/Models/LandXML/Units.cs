/*
 * Binds a Units element that may hold a Metric child, an Imperial child or both; any absent one
 * stays null.
 */
using System.Xml.Serialization;
namespace CYLAVIO.Models.LandXML
{
    [System.Xml.Serialization.XmlRootAttribute(ElementName="Units")]
    public class Units
    {
        
        [System.Xml.Serialization.XmlElement("Metric")]
        public Metric Metric { get; set; }
        
        [System.Xml.Serialization.XmlElement("Imperial")]
        public Imperial Imperial { get; set; }
    }
}
