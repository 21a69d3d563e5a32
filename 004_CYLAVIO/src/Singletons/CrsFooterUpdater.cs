using CYLAVIO.Extensions;
using LanlaZa.ApplicationServices;

namespace Singletons
{
    internal static class CrsFooterUpdater
    {
        internal static void Invoke(Document document) => document.updateCRSFooter();
    }
}
