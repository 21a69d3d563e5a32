using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class DrawingSavedChecker
    {
        // A drawing is ready once it has been saved to a file.
        internal static bool CheckDrawing(Database database) => !string.IsNullOrEmpty(database.Filename);
    }
}
