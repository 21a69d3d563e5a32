using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class TextStyleTableIdGetter
    {
        internal static ObjectId GetTextStyleTableId(Database database) => database.TextStyleTableId;
    }
}
