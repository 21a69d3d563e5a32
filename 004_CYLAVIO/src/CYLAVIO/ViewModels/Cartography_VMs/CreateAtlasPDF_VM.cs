using System;
using System.Collections.Generic;

namespace CYLAVIO.ViewModels.Cartography_VMs
{
    public class CreateAtlasPDF_VM
    {
        public CreateAtlasPDF_VM(List<(string, bool)> atlasNames)
        {
        }
        public Action CloseAction { get; set; }
    }
}
