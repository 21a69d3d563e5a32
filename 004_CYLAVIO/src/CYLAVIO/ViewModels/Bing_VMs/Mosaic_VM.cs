using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CYLAVIO.ViewModels.Bing_VMs
{
    public class Mosaic_VM
    {
        public Mosaic_VM(List<string> images)
        {
        }
        public ObservableCollection<string> Images { get; set; }
        public Action RequestFinish { get; set; }
    }
}
