/*
 * Deserializes a LandXML file into the LandXML model through a reader that reports every element's
 * namespace as empty, so documents match the serializer's types regardless of their declared
 * namespace.
 */
using System.Xml;

namespace CYLAVIO.Models.LandXML
{
    public class Loader
    {
        public Loader()
        {

        }

        public LandXML Load(string fileName)
        {
            var s = new System.Xml.Serialization.XmlSerializer(typeof(LandXML));
            var fs = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
            try
            {
                using (var reader = new NamespaceIgnorantXmlTextReader(fs))
                {
                    return (LandXML)s.Deserialize(reader);
                }
            }
            finally
            {
                // The using block disposes the reader first; closing the stream here also covers
                // the case where creating the reader throws.
                fs?.Close();
            }
        }
        
    }
    public class NamespaceIgnorantXmlTextReader : XmlTextReader
    {
        public NamespaceIgnorantXmlTextReader(System.IO.Stream reader) : base(reader)
        {
            // A null resolver stops external DTDs and entities from being fetched while reading.
            XmlResolver = null;
        }

        public override string NamespaceURI
        {
            get
            {
                return string.Empty;
            }
        }
    }

}
