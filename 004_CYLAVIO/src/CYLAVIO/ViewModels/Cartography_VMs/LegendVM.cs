using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CYLAVIO.Models.Carto;
using Teigha.DatabaseServices;

namespace CYLAVIO.ViewModels.Cartography_VMs
{
    public class LegendVM
    {
        public LegendVM()
        {
        }
        public LegendVM(ObjectId blockId, bool test)
        {
        }
        public IEnumerable<BlockEntry> BlockEntries { get; set; }
        public Action Close { get; set; }
        public ObjectId FrameId { get; set; }
        public string Title { get; set; }
        public ObservableCollection<BlockEntry> blockEntryCol { get; set; }
        public ObservableCollection<HatchEntry> hatchEntryCol { get; set; }
        public ObservableCollection<lineEntry> lineEntryCol { get; set; }
    }
}
