using System.Collections.Generic;
using System.Windows;
using CYLAVIO.ViewModels.Topography_VMs;

namespace CYLAVIO.Views.Topography_Views
{
    /// <summary>The dialog the command opens; its view model holds what the user chooses.</summary>
    public class CreateTin_View : Window
    {
        public CreateTin_VM vm;

        public CreateTin_View(string defaultName, List<string> names, bool fromFile = false)
        {
            vm = new CreateTin_VM();
            DataContext = vm;
        }
    }
}
