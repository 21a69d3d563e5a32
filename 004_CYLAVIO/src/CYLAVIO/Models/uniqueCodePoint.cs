using CYLAVIO.Models.Carto;
using CYLAVIO.ViewModels.Cartography_VMs;

namespace CYLAVIO.Models
{
    /// <summary>One distinct point code with the symbol drawn for it and whether it is drawn.</summary>
    public class uniqueCodePoint
    {
        public string code { get; set; }
        public bool IsEnabled { get; set; }
        public PointSymbol ps { get; set; }
        public Updater updater { get; set; }

        public uniqueCodePoint(string code, bool isEnabled)
        {
            this.code = code;
            IsEnabled = isEnabled;
        }

        /// <summary>The rotation typed for the code's symbols (CSVPointView binds it), in degrees.</summary>
        public double angle { get; set; }
    }
}
