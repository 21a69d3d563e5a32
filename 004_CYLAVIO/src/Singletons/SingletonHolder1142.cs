namespace Singletons
{
    internal static class SingletonHolder1142
    {
        internal static SharpKml.Dom.Folder CreateFolder() => new SharpKml.Dom.Folder();
    }
}
