/*
 * Holds one coordinate reference system as plain public fields, with several accessor methods and
 * properties returning the same fields under different names, so a change to a field shows through
 * every alias at once. Apart from the name fallback, GetSemiMinorAxis and getProjSys are the only
 * members that compute anything: the first derives the minor axis from the major axis and the
 * inverse flattening, and the second picks UTM or the projection method name. The static geodetic
 * flag is shared by every instance.
 */
using System;
using System.Collections.Generic;
using CYLAVIO.Models.Geodetic;

namespace CYLAVIO.Models
{
    /// <summary>
    /// Coordinate reference system as read from its WKT (AssignCRS_VM.LoadDatum, CreateProjection)
    /// and kept serialized in the drawing's xdata. The get... methods and the capitalized
    /// properties read the same values under the names the files use.
    /// </summary>
    public partial class Projection
    {
        // Area is worked out on the projection plane unless this is set.
        public static bool geodetic;

        public string cosmography;
        public string projectedSystem;
        public string baseSystem;
        public string datum;
        public string ellipsoid;
        public string primeMeridian;
        public string projection;
        public string unitName;
        public string transformToWGS84;
        public string wkt;
        public double semiMajorAxis;
        public double flattening;
        public double primeMeridianLongitude;
        public double centerMeridian;
        public double falseEasting;
        public double falseNorthing;
        public double latOfOrigin;
        public double longOfOrigin;
        public double standardParallel1;
        public double standardParallel2;
        public double scaleFactor;
        /// <summary>
        /// Starts at 1, so until something assigns it, LinearUnit, MetersPerUnit and getUnitFactor
        /// report 1 rather than 0.
        /// </summary>
        public double unitValue = 1;

        // WKT pieces as BlockExporter.ParseProjection reads them.
        public string EPSG, EPSG_Name, Authority, AuthorityCode;
        /// <summary>
        /// These keep the WKT pieces as strings, numbers included, so a caller has to parse them
        /// before doing arithmetic.
        /// </summary>
        public string PROJ_SPHEROID, PROJ_SPHEROID_MAJOR_AXIS, PROJ_SPHEROID_MINOR_AXIS, PROJ_UNIT, PROJ_UNIT_VALUE;
        public string PROJ_PRIME_MERIDIAN_OFFSET, PROJ_GEOGCS, PROJ_DATUM, PROJ_DATUM_SPHEROID, PROJ_PROJECTION;
        public string PROJ_PROJCS_UNIT, PROJ_PROJCS_UNIT_VALUE;
        public bool PROJ_PROJECTION_PARAMETERS_Exists;
        /// <summary>
        /// The lists start empty rather than null, so callers can add to or iterate them on a new
        /// instance without a null check.
        /// </summary>
        public List<string> Geotransform = new List<string>();
        public List<string> PROJ_GEOGCS_AXIS = new List<string>();
        public List<string> PROJ_EXTENSION = new List<string>();
        public List<string> PROJ_PROJECTION_PARAMETERS = new List<string>();
        public List<string> PROJ_PROJECTION_EXTENSION = new List<string>();
        public List<string> PROJ_PROJCS_AXIS = new List<string>();
        public List<string> PROJCS_EXTENSION = new List<string>();

        public string Name => getCRSName();
        public string Datum => datum;
        public string TRFName => datum;
        public double FalseEasting => falseEasting;
        public double FalseNorthing => falseNorthing;
        public double ScaleFactor => scaleFactor;
        public double LatOrigin => latOfOrigin;
        /// <summary>
        /// LonOrigin, getLongOrL0 and getCentralMeridian all read centerMeridian; no member here
        /// returns longOfOrigin.
        /// </summary>
        public double LonOrigin => centerMeridian;
        public double LinearUnit => unitValue;
        public double MetersPerUnit => unitValue;

        public double getA() => semiMajorAxis;
        public double getSemiMajorAxis() => semiMajorAxis;
        public double GetSemimajorAxis() => semiMajorAxis;
        // flattening holds the inverse flattening, as the WKT SPHEROID gives it.
        public double getF() => flattening;
        public double getInverseFlattening() => flattening;
        /// <summary>
        /// b = a(1 - 1/f), with f the inverse flattening; for a = 6378137 and f = 298.257223563
        /// this gives about 6356752.314.
        /// </summary>
        public double GetSemiMinorAxis() => semiMajorAxis * (1 - 1 / flattening);
        public double getFalseEasting() => falseEasting;
        public double getFalseNorthing() => falseNorthing;
        public double getUnitFactor() => unitValue;
        public double getScaleFactor() => scaleFactor;
        public double getLatOrJ0() => latOfOrigin;
        public double getLLat0() => latOfOrigin;
        public double getOriginLatitude() => latOfOrigin;
        public double getLongOrL0() => centerMeridian;
        public double getCentralMeridian() => centerMeridian;
        public double getLSP1() => standardParallel1;
        public double getLSP2() => standardParallel2;
        /// <summary>
        /// Prefers the projected system's name and falls back to the base system's; returns null
        /// when neither is set.
        /// </summary>
        public string getCRSName() => projectedSystem ?? baseSystem;
        public string getCRSWkt() => wkt;

        /// <summary>UTM for a UTM zone system, else the WKT projection method name.</summary>
        public string getProjSys()
        {
            // The test is a case-insensitive substring search, so any projected name containing
            // the crsPrefix.UTM text counts. A null projectedSystem skips the test and returns
            // projection as it is, which may itself be null.
            if (projectedSystem != null && projectedSystem.IndexOf(crsPrefix.UTM, StringComparison.OrdinalIgnoreCase) >= 0)
                return crsPrefix.UTM;
            return projection;
        }
    }
}
