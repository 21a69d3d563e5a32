namespace Singletons
{
    internal static class DrawingNameMismatchChecker
    {
        // the manager's drawing differs from the active one
        internal static bool CheckValues(string current, string active) => current != active;
    }
}
