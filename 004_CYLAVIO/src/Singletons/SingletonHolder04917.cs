namespace Singletons
{
    internal static class SingletonHolder04917
    {
        internal static string GetXml(SharpKml.Base.Serializer serializer) => serializer.Xml;
    }
}
