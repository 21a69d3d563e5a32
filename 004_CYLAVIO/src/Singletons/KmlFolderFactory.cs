namespace Singletons
{
    internal static class KmlFolderFactory
    {
        internal static SharpKml.Dom.Folder CreateFolder() => new SharpKml.Dom.Folder();
    }
}
