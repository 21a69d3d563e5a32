/*
 * Extension methods that read unit factors from a DataTable, turn projected coordinates into
 * geodetic ones and back across datum frames, compute elevation and grid scale factors, and
 * rewrite a CRS WKT into an xdata buffer. Several conversions choose a path by comparing the
 * projection's system string to crsPrefix values or table strings. They then build the matching
 * projector from the Projection's false origin, origins, scale factor or standard parallels, and
 * move the point through Cartesian coordinates and a TRF transform. Factors read by getLANNODEX
 * are what projectPoint and getUpdatedWKT use to rescale coordinates and false origins.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using Singletons;
using Teigha.DatabaseServices;

namespace CYLAVIO.Models.Geodetic           
{

    public static class CRS_Extensions
    {

        #region Unit extensions
        public static UnitLANNODEX getLANNODEX(this System.Data.DataTable table, string unit)
        {
            // Single quotes are doubled so the filter stays well formed: a unit ab'c becomes
            // 'ab''c'. A null unit gives the filter unitType = ''.
            string searchExpression = "unitType = '" + unit?.Replace("'", "''") + "'";
            DataRow[] dr = table.Select(searchExpression);
            double lannodex = Convert.ToDouble(dr[0]["factorB"]);
            UnitLANNODEX res = new UnitLANNODEX();
            res = new UnitLANNODEX(unit, lannodex);
            return res;
        }
        /// <summary>
        /// Same lookup rule as getLANNODEX: the first matching row wins and no match throws.
        /// </summary>
        public static UnitAPU getAPU(this System.Data.DataTable table, string unit)
        {
            string searchExpression = "unitType = '" + unit?.Replace("'", "''") + "'";
            DataRow[] dr = table.Select(searchExpression);
            double apu = Convert.ToDouble(dr[0]["factorB"]);
            UnitAPU res = new UnitAPU();
            res = new UnitAPU(unit, apu);
            return res;
        }

        /// <summary>
        /// Reads by row position instead of filtering. The direct casts need unitType to hold a
        /// string and factorB a boxed double; any other stored type or DBNull throws
        /// InvalidCastException, and an idx outside 0 to Rows.Count - 1 throws too.
        /// </summary>
        public static UnitAPU getAPU(this System.Data.DataTable table, int idx)
        {
            DataRow dr = table.Rows[idx];
                string unit = (string)dr["unitType"];
            double apu = (double)dr["factorB"];
            UnitAPU v = new UnitAPU();
            v = new UnitAPU(unit, apu);
            return v;
        }
        #endregion

        #region Projection Extensions
        /// <summary>
        /// Inverse-projects input from the source projection, lifts the result to Cartesian
        /// coordinates on the source ellipsoid, moves it into another frame, and reads it back as
        /// latitude/longitude on a fixed ellipsoid. If the system string matches none of UTM,
        /// TRANSVERSE or LAMBERT, output stays LatLon(0, 0, 0).
        /// </summary>
        public static LatLon projectPoint(this projXY input, Projection sPrj, UnitLANNODEX lannodex)
        {
            LatLon output = new LatLon(0, 0, 0);
            double a = sPrj.getA();
            double f = sPrj.getF();
            // e holds a * (1 - 1 / f). For example, a = 6378137 and f = 298.257223563 give e ≈
            // 6356752.31.
            double e = a * (1 - 1 / f);
            Ellipsoid sEllipsoid = new Ellipsoid(a, e);
            // Each branch converts back to geodetic on this ellipsoid, built from two table
            // constants, so output is never on the source ellipsoid.
            Ellipsoid iEllipsoid = new Ellipsoid(ResourceConstants.ReadDouble(178740), ResourceConstants.ReadDouble(178748));
            // Input is scaled by the unit's metres-per-unit before any projection math. For
            // example, X = 1000 with lannodex 0.3048 becomes 304.8.
            input = new projXY(input.X * lannodex.LANNODEX, input.Y * lannodex.LANNODEX);
            string projSys = sPrj.getProjSys();
            if (projSys == crsPrefix.UTM)
            {
                projectUTM utm = sEllipsoid.getProjection();
                // backwardProject takes the projection's own units, so the metres are divided back.
                LatLon oLL = utm.backwardProject(new projXY(input.X / sPrj.getUnitFactor(), input.Y / sPrj.getUnitFactor()), sPrj);
                // ToCartesian turns oLL on the source ellipsoid into the Cartesian form that
                // CartesianPoint.Transform works on.
                CartesianPoint sXyz = TransverseMercatorConverter.ToCartesian(oLL, sEllipsoid);
                string cCrsWkt = sPrj.getCRSWkt();
                TRF oTrf = new TRF();
                // oTrf comes from the source CRS WKT and iTrf from a fixed table WKT. This branch
                // uses the two-frame Transform overload, while the other two branches use the
                // overload that takes one frame plus a flag.
                TRF.InitWithCrsWkt(ref oTrf, cCrsWkt);
                TRF iTrf = new TRF();
                TRF.InitWithCrsWkt(ref iTrf, StringTable.ReadInternedString(24190));
                CartesianPoint iXyz = CartesianPoint.Transform(sXyz, oTrf, iTrf);
                output = TransverseMercatorConverter.ToGeodetic(iXyz, iEllipsoid);
            }
            else if (projSys == crsPrefix.TRANSVERSE)
            {
                // The suffix is cut from the end of the system string, with its length taken from
                // the table. Only an exact match with the table string selects the transverse
                // Mercator projector; anything else goes to ProjectionConverter with two standard
                // parallels.
                string cSuffix = projSys.Substring(projSys.Length - ResourceConstants.ReadInt32(178776), ResourceConstants.ReadInt32(178780));
                bool isTM = cSuffix == StringTable.ReadInternedString(133063);
                LatLon oLL;
                if (isTM)
                {
                    DoubleSextet p1 = new DoubleSextet();
                    // False easting and northing are multiplied by the unit factor so they match
                    // the already scaled input. The DoubleSextet slots are 1 easting, 2 northing,
                    // 3 scale factor, 4 longitude origin and 5 latitude origin, the same layout
                    // the other methods use.
                    p1.Value1 = sPrj.getFalseEasting() * sPrj.getUnitFactor();
                    p1.Value2 = sPrj.getFalseNorthing() * sPrj.getUnitFactor();
                    p1.Value5 = sPrj.getLatOrJ0();
                    p1.Value4 = sPrj.getLongOrL0();
                    p1.Value3 = sPrj.getScaleFactor();
                    TransverseMercatorProjection prj = new TransverseMercatorProjection(sEllipsoid, p1);
                    oLL = prj.XYToLatLon(input);
                }
                else
                {
                    Measurements p1 = new Measurements();
                    p1.First = sPrj.getFalseEasting() * sPrj.getUnitFactor();
                    p1.Second = sPrj.getFalseNorthing() * sPrj.getUnitFactor();
                    p1.Sixth = sPrj.getLatOrJ0();
                    p1.Fifth = sPrj.getLongOrL0();
                    p1.Third = sPrj.getLSP1();
                    p1.Fourth = sPrj.getLSP2();
                    ProjectionConverter prj = new ProjectionConverter(sEllipsoid, p1);
                    oLL = prj.ToLatLon(input);
                }
                CartesianPoint sXyz = TransverseMercatorConverter.ToCartesian(oLL, sEllipsoid);
                TRF oTrf = new TRF();
                string cCrsWkt = sPrj.getCRSWkt();
                TRF.InitWithCrsWkt(ref oTrf, cCrsWkt);
                bool eswn;
                // A match of the CRS name against the table string selects one of two table flags.
                // The flag is handed to the one-frame Transform overload.
                if (sPrj.getCRSName() == StringTable.ReadInternedString(172557))
                {
                    eswn = ResourceConstants.ReadInt32(178784) != 0;
                }
                else
                {
                    eswn = ResourceConstants.ReadInt32(178788) != 0;
                }
                CartesianPoint iXyz = CartesianPoint.Transform(sXyz, oTrf, eswn);
                output = TransverseMercatorConverter.ToGeodetic(iXyz, iEllipsoid);
            }
            else if (projSys == crsPrefix.LAMBERT)
            {
                // The longitude origin and latitude origin are each scaled by a ratio of two table
                // constants before the inverse call. The returned cLat and cLon are scaled by
                // another pair of constants afterwards.
                var (cLat, cLon) = LambertConicInverseProjector.Inverse(input.X, input.Y, sPrj.getFalseEasting(), sPrj.getFalseNorthing(),
                    sEllipsoid.a, sEllipsoid.e,
                    ResourceConstants.ReadDouble(178792) * sPrj.getLongOrL0() / ResourceConstants.ReadDouble(178800),
                    ResourceConstants.ReadDouble(178808) * sPrj.getLLat0() / ResourceConstants.ReadDouble(178816));
                LatLon oLL = new LatLon(cLat * ResourceConstants.ReadDouble(178824) / ResourceConstants.ReadDouble(178832),
                    cLon * ResourceConstants.ReadDouble(178840) / ResourceConstants.ReadDouble(178848));
                CartesianPoint sXyz = TransverseMercatorConverter.ToCartesian(oLL, sEllipsoid);
                TRF oTrf = new TRF();
                TRF.InitWithCrsWkt(ref oTrf, sPrj.getCRSWkt());
                bool eswn;
                if (sPrj.getCRSName() == StringTable.ReadInternedString(172557))
                {
                    eswn = ResourceConstants.ReadInt32(178856) != 0;
                }
                else
                {
                    eswn = ResourceConstants.ReadInt32(178860) != 0;
                }
                CartesianPoint iXyz = CartesianPoint.Transform(sXyz, oTrf, eswn);
                output = TransverseMercatorConverter.ToGeodetic(iXyz, iEllipsoid);
            }

            return output;
        }
        /// <summary>
        /// Returns a TRF together with a flag read from the table.
        /// </summary>
        public static (TRF, bool) isToWgs84(this Projection sPrj, Projection tPrj) {
            string cCrsWkt = sPrj.getCRSWkt();
            bool transform;
            TRF res = new TRF();
            // res is first built from the source WKT. When the source CRS name matches the table
            // string, res is rebuilt from the target WKT, so the returned TRF then describes the
            // target CRS and a different table flag applies.
            TRF.InitWithCrsWkt(ref res, cCrsWkt);
            if (sPrj.getCRSName() == StringTable.ReadInternedString(172557))
            {
                cCrsWkt = tPrj.getCRSWkt();
                TRF.InitWithCrsWkt(ref res, cCrsWkt);
                transform = ResourceConstants.ReadInt32(178868) != 0;
            }
            else
            {
                transform = ResourceConstants.ReadInt32(178872) != 0;
            }
            return (res, transform);
        }
        public static double getElevationScaleFactor(this Projection sPrj, projXY pxy) {
            double res = 1;
            double a = sPrj.getA();
            double f = sPrj.getF();
            double e = a * (1 - 1 / f);
            // cK combines a and e with two table constants. res = cK / (cK + R2), so an R2 of zero
            // gives exactly 1, and with a positive cK a larger R2 gives a smaller factor.
            double cK = (ResourceConstants.ReadDouble(178900) * a + e) / ResourceConstants.ReadDouble(178908);
            res = cK / (cK + pxy.getR2());
            return res;
        }
        /// <summary>
        /// Returns 1 when the system matches none of UTM, TRANSVERSE or STEREO. Unlike
        /// projectPoint, the false origin is passed without the unit factor, so pxy must be in the
        /// same units as the stored false easting and northing. The ellipsoid here comes from a and
        /// f through the three-argument constructor.
        /// </summary>
        public static double getGridScaleFactor(this Projection sPrj, projXY pxy) { 
            double res = 1;
            double pA = sPrj.getA();
            double pF = sPrj.getF();
            Ellipsoid pEll = new Ellipsoid(pA, pF, false);
            LatLon projLL;

            string projSys = sPrj.getProjSys();
            if (projSys == crsPrefix.UTM) {
                projectUTM utm = pEll.getProjection();
                // The point is first inverse-projected so that the UTM scale factor can be
                // evaluated at its latitude/longitude.
                projLL = utm.backwardProject(pxy, sPrj);
                res = utm.getGridScaleFactor(projLL);
            } else if (projSys == crsPrefix.TRANSVERSE) {
                string cSuffix = projSys.Substring(projSys.Length - ResourceConstants.ReadInt32(178928), ResourceConstants.ReadInt32(178932));
                bool isTM = cSuffix == StringTable.ReadInternedString(133063);
                if (isTM)
                {
                    DoubleSextet p1 = new DoubleSextet();
                    p1.Value1 = sPrj.getFalseEasting();
                    p1.Value2 = sPrj.getFalseNorthing();
                    p1.Value5 = sPrj.getLatOrJ0();
                    p1.Value4 = sPrj.getLongOrL0();
                    p1.Value3 = sPrj.getScaleFactor();
                    TransverseMercatorProjection prj = new TransverseMercatorProjection(pEll, p1);
                    // The TM path returns whatever XYToLongitude yields for pxy as the grid
                    // factor.
                    res = prj.XYToLongitude(pxy);
                }
                else
                {
                    Measurements p1 = new Measurements();
                    p1.First = sPrj.getFalseEasting();
                    p1.Second = sPrj.getFalseNorthing();
                    p1.Sixth = sPrj.getLatOrJ0();
                    p1.Fifth = sPrj.getLongOrL0();
                    ProjectionConverter prj = new ProjectionConverter(pEll, p1);
                    // This Measurements setup leaves the standard parallel slots Third and Fourth
                    // unset.
                    res = prj.ComputeScaleFactor(pxy);
                }
            } else if (projSys == crsPrefix.STEREO) {
                StereoProj  prj = new StereoProj(pEll, sPrj.getLongOrL0(), sPrj.getLatOrJ0()); 
                res = prj.getGridScaleFactor(pxy,sPrj);
            }
            return res;
        }

        #endregion

        #region Edit Point support functions
        #region Projection to LatLon

        /// <summary>
        /// Takes sLL on ellipsoid sE to Cartesian coordinates and transforms it from the sTrf frame
        /// to the frame built from the target WKT. It then reads the point as geodetic on the
        /// target ellipsoid and projects it by the target system string. A system matching no
        /// branch returns a default projXY.
        /// </summary>
        public static projXY convertLatLonToProj(this LatLon sLL, Ellipsoid sE, TRF sTrf, Projection tPrj, UnitLANNODEX tLANNODEX)
        {
            projXY res = new projXY();
            double a = tPrj.getA();
            double f = tPrj.getF();
            Ellipsoid tE1 = new Ellipsoid(a, f, false);
            TRF wToP = sTrf;
            TRF pToW = new TRF();
            TRF.InitWithCrsWkt(ref pToW, tPrj.getCRSWkt());
            CartesianPoint sXyz = TransverseMercatorConverter.ToCartesian(sLL, sE);
            CartesianPoint tXyz = CartesianPoint.Transform(sXyz, wToP, pToW);
            LatLon b84 = TransverseMercatorConverter.ToGeodetic(tXyz, tE1);
            string projSys = tPrj.getProjSys();
            if (projSys == crsPrefix.TRANSVERSE)
            {
                // TRANSVERSE uses projectUTM's forward projection, constructed directly on tE1
                // instead of through getProjection.
                res = new projectUTM(tE1).ForwardProject(b84, tPrj);
            }
            else if (projSys == crsPrefix.UTM)
            {
                projectUTM utm = tE1.getProjection();
                res = utm.ForwardProject(b84, tPrj);
            }
            else if (projSys == StringTable.ReadInternedString(133345))
            {
                StereoProj test = new StereoProj(tE1, tPrj.getLatOrJ0(), tPrj.getLongOrL0());
                res = test.forwardProject(b84, tPrj);
            }
            else if (projSys == crsPrefix.LAMBERT)
            {
                // Latitude, longitude and both projection origins are each scaled by ratios of
                // table constants before the forward call, the same way the inverse call in
                // projectPoint scales its origins.
                var (cX, cY) = LambertConicForwardProjector.Forward(
                    ResourceConstants.ReadDouble(178948) * b84.lat / ResourceConstants.ReadDouble(178956),
                    ResourceConstants.ReadDouble(178964) * b84.lon / ResourceConstants.ReadDouble(178972),
                    tPrj.getFalseEasting(), tPrj.getFalseNorthing(), tE1.a, tE1.e,
                    ResourceConstants.ReadDouble(178980) * tPrj.getLongOrL0() / ResourceConstants.ReadDouble(178988),
                    ResourceConstants.ReadDouble(178996) * tPrj.getLLat0() / ResourceConstants.ReadDouble(179004));
                res = new projXY(cX, cY);
            }
            return res;
        }
        /// <summary>
        /// Dispatches on the value that TextUpperCaseConverter.Apply derives from the projection system.
        /// Returns a default projXY when neither string matches.
        /// </summary>
        public static projXY LatLonToLambert(this LatLon tLL, Projection tPrj, Ellipsoid tE)
        {
            projXY result = new projXY();
            // TextUpperCaseConverter.Apply is run again for each comparison. The false origin is
            // passed as stored, with no unit factor applied.
            if (TextUpperCaseConverter.Apply(tPrj.getProjSys()) == StringTable.ReadInternedString(133063))
            {
                DoubleSextet p2 = new DoubleSextet();
                p2.Value1 = tPrj.getFalseEasting();
                p2.Value2 = tPrj.getFalseNorthing();
                p2.Value5 = tPrj.getLatOrJ0();
                p2.Value4 = tPrj.getLongOrL0();
                p2.Value3 = tPrj.getScaleFactor();
                TransverseMercatorProjection prj = new TransverseMercatorProjection(tE, p2);
                result = prj.LatLonToXY(tLL);
            }
            else if (TextUpperCaseConverter.Apply(tPrj.getProjSys()) == StringTable.ReadInternedString(133714))
            {
                // LSP1 and LSP2 fill Third and Fourth, and Fifth and Sixth hold the longitude and
                // latitude origins, the same Measurements layout as in projectPoint and
                // LambertToLatLon.
                Measurements p2 = new Measurements();
                p2.First = tPrj.getFalseEasting();
                p2.Second = tPrj.getFalseNorthing();
                p2.Sixth = tPrj.getLatOrJ0();
                p2.Fifth = tPrj.getLongOrL0();
                p2.Third = tPrj.getLSP1();
                p2.Fourth = tPrj.getLSP2();
                ProjectionConverter prj = new ProjectionConverter(tE, p2);
                result = prj.ToProjected(tLL);
            }

            return result;
        }

        /// <summary>
        /// The inverse of LatLonToLambert, with the same parameter packing and the same two table
        /// strings deciding the branch. A system matching neither string yields LatLon(0, 0).
        /// </summary>
        public static LatLon LambertToLatLon(this projXY xy, Projection tPrj, Ellipsoid tE)
        {
            LatLon zResult = new LatLon(0, 0);
            if (TextUpperCaseConverter.Apply(tPrj.getProjSys()) == StringTable.ReadInternedString(133063))
            {
                DoubleSextet p2 = new DoubleSextet();
                p2.Value1 = tPrj.getFalseEasting();
                p2.Value2 = tPrj.getFalseNorthing();
                p2.Value5 = tPrj.getLatOrJ0();
                p2.Value4 = tPrj.getLongOrL0();
                p2.Value3 = tPrj.getScaleFactor();
                TransverseMercatorProjection prj = new TransverseMercatorProjection(tE, p2);
                zResult = prj.XYToLatLon(xy);
            }
            else if (TextUpperCaseConverter.Apply(tPrj.getProjSys()) == StringTable.ReadInternedString(133714))
            {
                Measurements p2 = new Measurements();
                p2.First = tPrj.getFalseEasting();
                p2.Second = tPrj.getFalseNorthing();
                p2.Sixth = tPrj.getLatOrJ0();
                p2.Fifth = tPrj.getLongOrL0();
                p2.Third = tPrj.getLSP1();
                p2.Fourth = tPrj.getLSP2();
                ProjectionConverter prj = new ProjectionConverter(tE, p2);
                zResult = prj.ToLatLon(xy);
            }

            return zResult;
        }
        #endregion
        /// <summary>
        /// Builds CRS xdata in this order: a 1001 application-name entry from CSYS plus country,
        /// then 1000 string entries for the code, the name and the rewritten WKT, then two entries
        /// whose group codes come from the table and which hold the unit name and its factor. The
        /// WKT rewrite swaps the unit clause and then the false easting and northing clauses.
        /// </summary>
        public static ResultBuffer getUpdatedWKT(string country, string name, int code, string wkt, UnitLANNODEX lannodex) {
            ResultBuffer rs = null;
            ResultBuffer xData = new ResultBuffer();
            xData.Add(new TypedValue(1001, crsPrefix.CSYS + country));
            xData.Add(new TypedValue(1000, crsPrefix.CODE + code));
            xData.Add(new TypedValue(1000, crsPrefix.NAME + name));
            // prj is parsed from the given WKT, so f1 and f2 below use the original unit factor
            // and false origin even after the unit clause is replaced.
            Projection prj = BlockExporter.ParseProjection(wkt);
            string toUnit ="";
            string newWkt = wkt;
            string pattern = StringTable.ReadInternedString(132413);
            // Reading matches at the first table index throws ArgumentOutOfRangeException if the
            // pattern finds fewer matches than that index; the second read is the one behind a
            // Count check.
            MatchCollection matches = Regex.Matches(wkt, pattern);
           
            // When a match equals the table string, every match of the pattern is replaced with
            // the new unit clause, not only that one. If neither check succeeds, newWkt stays
            // the given WKT and only its false origin is rewritten below.
            if (matches[ResourceConstants.ReadInt32(179040)].Value == StringTable.ReadInternedString(132726))
            {
                string unitLannodex = lannodex.ToString();
                toUnit = StringTable.ReadInternedString(127483) + unitLannodex + StringTable.ReadInternedString(127496) + lannodex.LANNODEX;
                newWkt = Regex.Replace(wkt, pattern, toUnit);
            }

            // Both replacements run Regex.Replace on the given wkt, not on newWkt, each time
            // replacing every match of the pattern.
            if (matches.Count > ResourceConstants.ReadInt32(179048)) {
                if (matches[ResourceConstants.ReadInt32(179052)].Value == StringTable.ReadInternedString(132726))
                {
                    string unitLannodex = lannodex.ToString();
                    toUnit = StringTable.ReadInternedString(127483) + unitLannodex + StringTable.ReadInternedString(127496) + lannodex.LANNODEX;
                    newWkt = Regex.Replace(wkt, pattern, toUnit);
                }
            }

            // Whether the false northing is below a table threshold decides which regex locates
            // the easting clause.
            if (!(prj.getFalseNorthing() < ResourceConstants.ReadDouble(179060)))
                pattern = StringTable.ReadInternedString(127506);
            else
                pattern = StringTable.ReadInternedString(132739);

            // Converts the false origin from the projection's unit into the chosen unit. For
            // example, unit factor 1, lannodex 0.3048 and false easting 500000 give about 1640419.95,
            // which is then rounded to the table's digit count.
            double f1 = prj.getUnitFactor() / lannodex.LANNODEX * prj.getFalseEasting();
            double f2 = prj.getUnitFactor() / lannodex.LANNODEX * prj.getFalseNorthing();
            // The value is rounded to a table digit count and concatenated with default number
            // formatting between two table strings; the northing clause below is built the same
            // way.
            string buf = StringTable.ReadInternedString(127613) + Math.Round(f1, ResourceConstants.ReadInt32(179068)) + StringTable.ReadInternedString(127666);
            newWkt = Regex.Replace(newWkt, pattern, buf);

            // The same threshold test chooses the northing pattern, so one sign case always uses
            // one matching pair of easting and northing regexes.
            pattern = prj.getFalseNorthing() < ResourceConstants.ReadDouble(179072)
                ? StringTable.ReadInternedString(132848)
                : StringTable.ReadInternedString(127669);

            buf = StringTable.ReadInternedString(127778) + Math.Round(f2, ResourceConstants.ReadInt32(179080)) + StringTable.ReadInternedString(127666);
            newWkt = Regex.Replace(newWkt, pattern, buf);
             // Group code 1000 holds a string in xdata, so the rewritten WKT is stored as text
             // prefixed by crsPrefix.WKT.
             xData.Add(new TypedValue(1000, crsPrefix.WKT + newWkt));
             // These two entries take their group codes from the table; one stores the unit's
             // ToString text and the other its numeric factor, each prefixed by a table string.
             xData.Add(new TypedValue(ResourceConstants.ReadInt32(179088), StringTable.ReadInternedString(132968) + lannodex.ToString()));
             xData.Add(new TypedValue(ResourceConstants.ReadInt32(179092), StringTable.ReadInternedString(132979) + lannodex.LANNODEX));
            rs =  xData;

          
            return rs;
        }
        
        #endregion

    }
}
