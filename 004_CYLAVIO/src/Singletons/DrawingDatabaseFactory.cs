using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DrawingDatabaseFactory
    {
        internal static Database CreateDatabase(bool buildDefaultDrawing, bool noDocument) => new Database(buildDefaultDrawing, noDocument);
    }
}
