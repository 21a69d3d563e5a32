using System.Collections.Generic;
using System.Windows;
using CYLAVIO.ViewModels.Topography_VMs;

namespace CYLAVIO.Views.Topography_Views
{
    /// <summary>The dialog the command opens; its view model holds what the user chooses.</summary>
    public class XSEC_From_Points_View : Window
    {
        public XSEC_From_Points_VM vm;

        public XSEC_From_Points_View(List<string> csvFiles)
        {
            vm = new XSEC_From_Points_VM();
            DataContext = vm;
        }
    }
}
