using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class StaticHolder1005
    {
        internal static void SetOn(Viewport viewport, bool on) => viewport.On = on;
    }
}
