namespace Singletons
{
    internal static class KmlSerializerXmlGetter
    {
        internal static string GetXml(SharpKml.Base.Serializer serializer) => serializer.Xml;
    }
}
