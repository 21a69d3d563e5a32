// Stand-in for the outside library SharpKml (namespace SharpKml.Engine), which NuGet doesn't serve
// here: a KML file read with System.Xml into the element tree of SharpKml.Dom. Only the members
// the project calls.
using System.IO;
using System.Xml.Linq;
using SharpKml.Dom;

namespace SharpKml.Engine
{
    public class KmlFile
    {
        private KmlFile(Element root)
        {
            Root = root;
        }

        /// <summary>The top element of the file (a Kml), or null when the root is not one the reader knows.</summary>
        public Element Root { get; }

        public static KmlFile Load(Stream input)
        {
            return new KmlFile(KmlReader.Read(XDocument.Load(input).Root));
        }
    }
}
