using CYLAVIO;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class NorthArrowPropertiesReader
    {
        internal static Drawing.NorthArrowProp ReadProperties(ObjectId id) => Drawing.GetNorthArrowProp(id);
    }
}
