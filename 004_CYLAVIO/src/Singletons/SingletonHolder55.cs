using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder55
    {
        internal static void UpdateDisplay(Viewport viewport) => viewport.UpdateDisplay();
    }
}
