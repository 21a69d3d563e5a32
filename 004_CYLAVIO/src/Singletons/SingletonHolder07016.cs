using System;
using Teigha.Colors;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder07016
    {
        internal static int Convert(Entity entity) => entity.ColorIndex;
        internal static short GetColorIndex(Color color) => color.ColorIndex;
    }
}
