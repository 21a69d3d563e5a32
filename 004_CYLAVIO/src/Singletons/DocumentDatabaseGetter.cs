using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DocumentDatabaseGetter
    {
        internal static Database GetDatabase(Document document) => document.Database;
    }
}
