using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace CYLAVIO.Models.Geodetic
{
    /// <summary>
    /// Seven-parameter datum shift (Helmert) from a frame to WGS84: shifts DX, DY, DZ in metres,
    /// rotations RX, RY, RZ in arc seconds and scale SC in parts per million. A frame known by name
    /// only (WGS84, ETRS89, NZGD2000...) keeps all seven at zero.
    /// </summary>
    public class TRF
    {
        public enum TRFModeller { WGS84, ETRS89_bgWGS84 }
        public enum Location { WGS84, NZGD2000 }

        public string Name;
        public double DX, DY, DZ, RX, RY, RZ, SC;

        public TRF() { }

        public TRF(double dx, double dy, double dz, double rx, double ry, double rz, double sc)
        {
            DX = dx; DY = dy; DZ = dz; RX = rx; RY = ry; RZ = rz; SC = sc;
        }

        public TRF(int modeller) { Name = ((TRFModeller)modeller).ToString(); }

        public TRF(Location location) { Name = location.ToString(); }

        // A name, or a WKT whose TOWGS84 node gives the parameters.
        public TRF(string nameOrWkt)
        {
            TRF t = this;
            InitWithCrsWkt(ref t, nameOrWkt);
        }

        public TRF(Projection projection) : this(projection?.getCRSWkt()) { }

        /// <summary>Reads the TOWGS84[dx,dy,dz,rx,ry,rz,sc] node of a WKT; without one the frame stays at zero.</summary>
        public static void InitWithCrsWkt(ref TRF trf, string wkt)
        {
            if (trf == null) trf = new TRF();
            trf.Name = wkt;
            Match m = Regex.Match(wkt ?? "", @"TOWGS84\s*\[([^\]]*)\]", RegexOptions.IgnoreCase);
            if (!m.Success) return;
            string[] p = m.Groups[1].Value.Split(',');
            double[] v = new double[7];
            for (int i = 0; i < 7 && i < p.Length; i++)
                v[i] = double.Parse(p[i].Trim(), CultureInfo.InvariantCulture);
            trf.DX = v[0]; trf.DY = v[1]; trf.DZ = v[2];
            trf.RX = v[3]; trf.RY = v[4]; trf.RZ = v[5];
            trf.SC = v[6];
        }
    }
}
