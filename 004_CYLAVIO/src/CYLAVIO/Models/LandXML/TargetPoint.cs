/*
 * Binds a TargetPoint element: desc and pntRef come from attributes, and the element's own text
 * content goes into Text through XmlText.
 */
using System.Xml;
using System.Xml.Serialization;
namespace CYLAVIO.Models.LandXML
{
    [System.Xml.Serialization.XmlRootAttribute(ElementName="TargetPoint")]
    public class TargetPoint
    {
        
        [System.Xml.Serialization.XmlAttribute(AttributeName="desc")]
        public string Desc { get; set; }
        
        [System.Xml.Serialization.XmlAttribute(AttributeName="pntRef")]
        public string PntRef { get; set; }
        
        [System.Xml.Serialization.XmlText]
        public string Text { get; set; }
    }
}
