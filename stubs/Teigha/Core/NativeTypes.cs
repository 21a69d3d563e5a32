// Stand-in for the CAD host's API (Teigha.Core): the host's native object types, which the
// stand-in has none of. 001's wrappers only cast pointers to them, so they are empty structs.
namespace Teigha.Core
{
    public struct OdDbMText { }
    public struct OdDbMTextFragment { }
    public struct OdDbRay { }
}

namespace Teigha.ComponentModel
{
}
