using System.Collections.ObjectModel;
using CYLAVIO.Models.Cadaster;
using Teigha.Colors;

namespace CYLAVIO.ViewModels.Cadaster_VMs
{
    public class LSM_VM
    {
        public void RefreshTotalMeasures(System.Windows.Media.Brush rowBackground)
        {
            updateMeasures(definedParcelCol.Count);
        }
        public ObservableCollection<Lot> definedParcelCol { get; set; }
        public bool refreshParcels { get; set; }
        public void updateCollections(ObservableCollection<Lot> parcels)
        {
            definedParcelCol = parcels;
        }
        public int ParcelCount { get; private set; }

        public void updateMeasures() => updateMeasures(definedParcelCol.Count);

        public void updateMeasures(int count)
        {
            ParcelCount = count;
        }
    }
}
