using System.Collections.Generic;
using System.Windows;
using CYLAVIO.Models.Topography;
using CYLAVIO.ViewModels.Topography_VMs;

namespace CYLAVIO.Views.Topography_Views
{
    /// <summary>The dialog the command opens; its view model holds what the user chooses.</summary>
    public class Profile_From_Contours_View : Window
    {
        public Profile_From_Contours_VM vm;

        public Profile_From_Contours_View(List<Alignment> alignments)
        {
            vm = new Profile_From_Contours_VM();
            DataContext = vm;
        }
    }
}
