namespace Singletons
{
    internal static class SingletonHolder1269
    {
        internal static SharpKml.Dom.Data CreateData() => new SharpKml.Dom.Data();
    }
}
