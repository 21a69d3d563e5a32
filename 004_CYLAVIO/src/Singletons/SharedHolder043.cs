using System.Collections.ObjectModel;
using CYLAVIO.Models.Cadaster;

namespace Singletons
{
    internal static class SharedHolder043
    {
        internal static ObservableCollection<Lot> CreateCollection() => new ObservableCollection<Lot>();
    }
}
