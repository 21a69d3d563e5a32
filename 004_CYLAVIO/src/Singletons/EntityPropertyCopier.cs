using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EntityPropertyCopier
    {
        // the new polyline takes the layer, colour and other common properties of the source
        internal static void CopyProperties(Entity source, Entity target) => target.SetPropertiesFrom(source);
    }
}
