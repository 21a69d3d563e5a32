using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class AttributeEnumeratorGetter
    {
        internal static System.Collections.IEnumerator GetEnumerator(AttributeCollection attributes) => attributes.GetEnumerator();
    }
}
