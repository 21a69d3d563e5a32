/*
 * Pairs a point symbol with a code string; RelayCommand fills it from its command parameter and
 * its stored code.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting;
using CYLAVIO.Models.Carto;
using CYLAVIO.ViewModels.Cartography_VMs;

namespace CYLAVIO.ViewModels.Cartography_VMs
{
    public class psMessage
    {
        public PointSymbol PointSymbol { get; set; }
        public string code { get; set; }
        public psMessage()
        {

        }
    } 
}
