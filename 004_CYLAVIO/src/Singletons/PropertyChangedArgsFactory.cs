using System.ComponentModel;

namespace Singletons
{
    internal static class PropertyChangedArgsFactory
    {
        internal static PropertyChangedEventArgs Create2(string propertyName) => new PropertyChangedEventArgs(propertyName);
    }
}
