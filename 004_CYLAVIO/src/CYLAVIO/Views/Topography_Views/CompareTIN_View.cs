using System.Collections.Generic;
using System.Windows;
using CYLAVIO.Models.Topography;
using CYLAVIO.ViewModels.Topography_VMs;

namespace CYLAVIO.Views.Topography_Views
{
    /// <summary>The dialog the command opens; its view model holds what the user chooses.</summary>
    public class CompareTIN_View : Window
    {
        public CompareTIN_VM vm;

        public CompareTIN_View(List<TinDataset> tinDatasets)
        {
            vm = new CompareTIN_VM();
            DataContext = vm;
        }
    }
}
