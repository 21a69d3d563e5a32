using System.Windows.Forms;
using CYLAVIO.Models.PointGroup;
using CYLAVIO.ViewModels;

namespace CYLAVIO.Helpers
{
    public static partial class PointGroupHelper
    {
    }
}
