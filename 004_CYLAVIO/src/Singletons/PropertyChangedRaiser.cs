using System.ComponentModel;

namespace Singletons
{
    internal static class PropertyChangedRaiser
    {
        internal static void Raise(PropertyChangedEventHandler handler, object sender, PropertyChangedEventArgs e) => handler.Invoke(sender, e);
    }
}
