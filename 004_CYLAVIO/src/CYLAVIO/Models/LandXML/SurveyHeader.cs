/*
 * Binds a SurveyHeader element for XmlSerializer and reads only its name attribute.
 */
using System.Xml.Serialization;
namespace CYLAVIO.Models.LandXML
{
    [System.Xml.Serialization.XmlRootAttribute(ElementName="SurveyHeader")]
    public class SurveyHeader
    {
        
        [System.Xml.Serialization.XmlAttribute(AttributeName="name")]
        public string Name { get; set; }
    }
}
