using System.ComponentModel;

namespace Singletons
{
    internal static class Sentinel032
    {
        internal static PropertyChangedEventArgs Create2(string propertyName) => new PropertyChangedEventArgs(propertyName);
    }
}
