using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class ViewDirectionSetter
    {
        internal static void SetDirection(ViewTableRecord view, Vector3d direction) => view.ViewDirection = direction;
    }
}
