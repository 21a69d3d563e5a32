using LanlaZa.ApplicationServices;

namespace Singletons
{
    internal static class SingletonHolder0838
    {
        internal static Document GetDocument(DocumentCollection documents) => documents.MdiActiveDocument;
    }
}
