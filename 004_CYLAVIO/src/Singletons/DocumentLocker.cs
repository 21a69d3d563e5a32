using LanlaZa.ApplicationServices;

namespace Singletons
{
    internal static class DocumentLocker
    {
        internal static DocumentLock LockDocument(Document document) => document.LockDocument();
    }
}
