using System;
using System.Windows.Media;
using Teigha.DatabaseServices;

namespace CYLAVIO.ViewModels.Cartography_VMs
{
    public class NorthArrowVM
    {
        public NorthArrowVM(bool justSelect = false)
        {
        }
        public NorthArrowVM(double scale, double rotation, string name, bool isToBeModified, ObjectId id)
        {
        }
        public Action CloseAction { get; set; }
        public ImageSource ImageSource { get; set; }
        public bool IsConfirmed { get; set; }
        public double Size { get; set; }
        public string UrlSourcePath { get; set; }
        public System.Windows.Visibility returnImageVisibility { get; set; }
        public double textBox_selNAscale { get; set; }
    }
}
