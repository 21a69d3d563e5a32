using CYLAVIO;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Holder1334
    {
        internal static Drawing.NorthArrowProp ReadProperties(ObjectId id) => Drawing.GetNorthArrowProp(id);
    }
}
