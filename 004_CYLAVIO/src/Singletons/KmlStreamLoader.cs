using System.IO;
using SharpKml.Engine;

namespace Singletons
{
    internal static class KmlStreamLoader
    {
        internal static KmlFile Load(MemoryStream stream) => KmlFile.Load(stream);
    }
}
