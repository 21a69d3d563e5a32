/*
 * Binds a table of texture images, each with a name attribute and a TextureHexString child that is
 * kept as raw text.
 */
using System.Collections.Generic;
namespace CYLAVIO.Models.LandXML
{
    using System.Xml;
    [System.Xml.Serialization.XmlRootAttribute(ElementName="TextureImage")]
    public class TextureImage
    {
        
        [System.Xml.Serialization.XmlAttribute(AttributeName="name")]
        public string Name { get; set; }
        
        [System.Xml.Serialization.XmlElement("TextureHexString")]
        public string TextureHexString { get; set; }
    }
}

namespace CYLAVIO.Models.LandXML
{
    [System.Xml.Serialization.XmlRootAttribute(ElementName="TextureImageTable")]
    public class TextureImageTable
    {
        
        /// <summary>
        /// Each TextureImage child element adds one entry, in document order, with no wrapper
        /// element around them.
        /// </summary>
        [System.Xml.Serialization.XmlElement("TextureImage")]
        public List<TextureImage> TextureImage { get; set; }
    }
}
