/*
 * Holds six double properties in a mutable struct; as a value type, each assignment or argument
 * pass copies all six, so changing a copy leaves the original unchanged.
 */
using Newtonsoft.Json;
using System.Net.Http;
using System.Windows.Forms;
using CYLAVIO.Models;
using System.Data.SqlClient;
using CYLAVIO;
using System.Web;
using OSGeo.OGR;
using OSGeo.GDAL;
using OSGeo.OSR;
using Newtonsoft.Json.Converters;
using System.Dynamic;
using System.Drawing.Imaging;

namespace CYLAVIO.Models.Geodetic
{
    public struct AffineParams
    {
        public double a { get; set; }
        public double b { get; set; }
        public double c { get; set; }
        public double d { get; set; }
        public double e { get; set; }
        public double f { get; set; }
    }
}
