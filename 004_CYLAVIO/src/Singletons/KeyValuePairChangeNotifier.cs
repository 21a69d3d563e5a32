using CYLAVIO.Models;

namespace Singletons
{
    internal static class KeyValuePairChangeNotifier
    {
        // needs KeyValuePairModel.OnPropertyChanged reachable from here (it is protected)
        internal static void Raise(KeyValuePairModel model, string propertyName) => model.OnPropertyChanged(propertyName);
    }
}
