using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class SingletonHolder1337
    {
        internal static void SetDirection(ViewTableRecord view, Vector3d direction) => view.ViewDirection = direction;
    }
}
