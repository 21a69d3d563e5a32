#region Using Directives

using System;
using System.Globalization;
using System.Linq;

#endregion // Using Directives


namespace CYLAVIO.Models.Geodetic
{
    /// <summary>
    /// TOWGS84 - transformation from local datum to WGS84 geodetic system.
    /// </summary>
    public struct TOWGS84
    {
        /// <summary>
        /// Initializes a new instance of the TOWGS84 structure.
        /// </summary>
        /// <param name="dx">X axis shift in meters.</param>
        /// <param name="dy">Y axis shift in meters.</param>
        /// <param name="dz">Z axis shift in meters.</param>
        /// <param name="rx">X axis rotation in seconds.</param>
        /// <param name="ry">Y axis rotation in seconds.</param>
        /// <param name="rz">Z axis rotation in seconds.</param>
        /// <param name="sc">Scale correction in ppm.</param>
        public TOWGS84(double dx, double dy, double dz, double rx, double ry, double rz, double sc)
        {
            // A struct constructor must assign every field before it returns, so all seven are set
            // here.
            DX = dx; DY = dy; DZ = dz;
            RX = rx; RY = ry; RZ = rz;
            SC = sc;
        }

        /// <summary>
        /// Initializes a new instance of the TOWGS84 structure
        /// from comma-separated string.
        /// </summary>
        /// <param name="s">string formatted as "dx,dy,dz,rx,ry,rz,sc".</param>
        public TOWGS84(string s)
        {
            string text = s;
            char[] separators = new char[] { ',' };
            // Splitting on commas first means a value can never carry a comma, so each number must
            // use a decimal separator other than comma. Null input throws here.
            string[] parts = text.Split(separators);
            // Parsing uses the invariant culture, so a value like "-87.5" reads as intended
            // whatever the current culture. Surrounding spaces are accepted; an empty
            // field throws FormatException.
            DX = double.Parse(parts[0], CultureInfo.InvariantCulture);
            DY = double.Parse(parts[1], CultureInfo.InvariantCulture);
            DZ = double.Parse(parts[2], CultureInfo.InvariantCulture);
            RX = double.Parse(parts[3], CultureInfo.InvariantCulture);
            RY = double.Parse(parts[4], CultureInfo.InvariantCulture);
            RZ = double.Parse(parts[5], CultureInfo.InvariantCulture);
            // Exactly seven fields are read: fewer throws IndexOutOfRangeException, and any extra
            // fields are ignored. For example, "-87,-98,-121,0,0,0,0" gives DX=-87, DY=-98,
            // DZ=-121 and no rotation or scale.
            SC = double.Parse(parts[6], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// DX is the X axis shift in meters.
        /// </summary>
        public double DX;

        /// <summary>
        /// DY is the Y axis shift in meters.
        /// </summary>
        public double DY;

        /// <summary>
        /// DZ is the Z axis shift in meters.
        /// </summary>
        public double DZ;

        /// <summary>
        /// RX is the X axis rotation in seconds.
        /// </summary>
        public double RX;

        /// <summary>
        /// RY is the Y axis rotation in seconds.
        /// </summary>
        public double RY;

        /// <summary>
        /// RZ is the Z axis rotation in seconds.
        /// </summary>
        public double RZ;

        /// <summary>
        /// SC is the scale correction in ppm.
        /// </summary>
        public double SC;
    }
}
