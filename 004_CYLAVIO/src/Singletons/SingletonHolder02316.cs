using LanlaZa.ApplicationServices;

namespace Singletons
{
    internal static class SingletonHolder02316
    {
        internal static DocumentLock LockDocument(Document document) => document.LockDocument();
    }
}
