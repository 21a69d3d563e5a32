using System.Collections.Generic;
using System.Windows;
using CYLAVIO.Models.Topography;
using CYLAVIO.ViewModels.Topography_VMs;

namespace CYLAVIO.Views.Topography_Views
{
    /// <summary>The dialog the command opens; its view model holds what the user chooses.</summary>
    public class AV_AboveBelow_View : Window
    {
        public AV_AboveBelow_VM vm;

        public AV_AboveBelow_View(List<TinDataset> terrainDatasets)
        {
            vm = new AV_AboveBelow_VM();
            DataContext = vm;
        }
    }
}
