using System.Collections.ObjectModel;
using CYLAVIO.Models.Cadaster;

namespace Singletons
{
    internal static class LotCollectionFactory
    {
        internal static ObservableCollection<Lot> CreateCollection() => new ObservableCollection<Lot>();
    }
}
