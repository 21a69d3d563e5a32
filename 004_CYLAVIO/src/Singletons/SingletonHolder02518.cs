using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder02518
    {
        internal static Database CreateDatabase(bool buildDefaultDrawing, bool noDocument) => new Database(buildDefaultDrawing, noDocument);
    }
}
