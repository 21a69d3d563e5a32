/*
 * Plain data holder for a grid's row and column counts, per-axis resolution and an X/Y coordinate
 * pair, with no logic of its own.
 */
using System.Dynamic;
using System.Net.WebSockets;
using System.Security.Policy;
using System.Security.Principal;
using System.Xml.Linq;
using OSGeo.OGR;

namespace CYLAVIO.Models.Raster
{
    /// <summary>
    /// Nothing checks the values, and each defaults to zero until a caller sets it.
    /// </summary>
    public class DemDetails
    {
        public int rows { get; set; }
        public int Cols { get; set; }
        public double resX { get; set; }
        public double resY { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
    }
}
