using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class MarkerType085
    {
        internal static System.Collections.IEnumerator GetEnumerator(AttributeCollection attributes) => attributes.GetEnumerator();
    }
}
