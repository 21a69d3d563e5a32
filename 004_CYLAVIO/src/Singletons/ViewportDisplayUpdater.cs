using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ViewportDisplayUpdater
    {
        internal static void UpdateDisplay(Viewport viewport) => viewport.UpdateDisplay();
    }
}
