using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder07412
    {
        internal static double GetWidth(Viewport viewport) => viewport.Width;
    }
}
