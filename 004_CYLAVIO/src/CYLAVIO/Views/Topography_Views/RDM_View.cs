using System.Collections.Generic;
using System.Windows;
using CYLAVIO.Models.Topography;

namespace CYLAVIO.Views.Topography_Views
{
    /// <summary>The dialog the command opens; its view model holds what the user chooses.</summary>
    public class RDM_View : Window
    {
        public RDM_View(List<Alignment> alignments)
        {
        }
    }
}
