using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class ViewportOnSetter
    {
        internal static void SetOn(Viewport viewport, bool on) => viewport.On = on;
    }
}
