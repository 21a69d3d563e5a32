// Stand-in for the OSR spatial-reference part of the OSGeo C# bindings (namespace OSGeo.OSR),
// which NuGet doesn't serve here. Written from the project's callers, which only pass a layer's
// spatial reference on to a new layer; GDAL's own C library holds it.
using System;

namespace OSGeo.OSR
{
    public class SpatialReference
    {
        internal readonly IntPtr Handle;

        internal SpatialReference(IntPtr handle) { Handle = handle; }
    }
}
