using System.Windows;
using CYLAVIO.ViewModels.Topography_VMs;

namespace CYLAVIO.Views.Topography_Views
{
    /// <summary>The dialog the command opens; its view model holds what the user chooses.</summary>
    public class Label_Contours_View : Window
    {
        public Label_Contours_VM vm;

        public Label_Contours_View(bool relabel = false)
        {
            vm = new Label_Contours_VM();
            DataContext = vm;
        }
    }
}
