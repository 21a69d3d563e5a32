/*
 * Binds a symbol table that holds one Symbol. Its name and type come from attributes, and
 * SymbolHexString comes from a child element's text.
 */
using System.Xml.Serialization;
namespace CYLAVIO.Models.LandXML
{
    [System.Xml.Serialization.XmlRootAttribute(ElementName="Symbol")]
    public class Symbol
    {
        
        [System.Xml.Serialization.XmlAttribute(AttributeName="name")]
        public string Name { get; set; }
        
        /// <summary>
        /// This stays the undecoded string from the document, and nothing here converts it.
        /// </summary>
        [System.Xml.Serialization.XmlElement("SymbolHexString")]
        public string SymbolHexString { get; set; }
        
        [System.Xml.Serialization.XmlAttribute(AttributeName="type")]
        public string Type { get; set; }
    }
}

namespace CYLAVIO.Models.LandXML
{
    [System.Xml.Serialization.XmlRootAttribute(ElementName="SymbolTable")]
    public class SymbolTable
    {
        
        [System.Xml.Serialization.XmlElement("Symbol")]
        public Symbol Symbol { get; set; }
    }
}
