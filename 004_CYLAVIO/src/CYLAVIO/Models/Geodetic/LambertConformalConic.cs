/*
 * Converts between geographic latitude and longitude in degrees and grid coordinates on a Lambert
 * conformal conic projection with one standard parallel. It reads the ellipsoid's semi-major axis
 * a and eccentricity e, and the projection's origin latitude, central meridian, scale factor and
 * false easting and northing. Each projecting and scale method rebuilds the cone constant n =
 * sin(lat0) and the radii it needs from those inputs on every call, so nothing is cached between
 * calls. Project and Unproject work in opposite directions on the same constants.
 * ProjectExponential and ProjectLocalFrame are alternative forward forms. ComputeScaleAt and
 * ComputeGridConvergence both evaluate the point scale expression, the first from a latitude and
 * the second from grid coordinates.
 */
using CYLAVIO.Models.Geodetic;
using Singletons;
using System;
using System.Diagnostics;

namespace CYLAVIO.Models.Geodetic
{
    /// <summary>
    /// All angles passed in or returned are in degrees, and each method converts to radians
    /// internally.
    /// </summary>
    internal class LambertConformalConic
    {
        /// <summary>
        /// Stores the two objects that every method reads; nothing is validated or precomputed
        /// here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LambertConformalConic(Ellipsoid ellipsoid, ProjectionParameters parameters)
        {
            this.ellipsoid = ellipsoid;
            this.parameters = parameters;
        }

        /// <summary>
        /// Used in place of Math.PI by ProjectExponential, Unproject and the scale methods; being
        /// static, it is shared by all instances.
        /// </summary>
        public static double Pi = Math.PI;
        Ellipsoid ellipsoid;
        ProjectionParameters parameters;

        /// <summary>
        /// Forward projection: ρ = a·F·t^n·k0 and θ = n·Δλ, then X = FE + ρ·sinθ and Y = FN + ρ0 −
        /// ρ·cosθ. Example with e = 0, a = 1, k0 = 1 and lat0 = 45°: n = 0.7071, t0 = tan 22.5° =
        /// 0.4142, t0^n = 0.5362 and F = 1.865, so ρ0 = 1.0 = cot 45°. A point at the origin gives
        /// θ = 0 and ρ = ρ0, which lands exactly on (FE, FN).
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public projXY Project(LatLon point)
        {
            // This local n is m0 = cos φ0 / √(1 − e² sin² φ0), not the cone constant.
            double n = Math.Cos(ToRadians(parameters.LatitudeOfOrigin)) / Math.Sqrt(1.0 - ellipsoid.e * ellipsoid.e * Math.Sin(ToRadians(parameters.LatitudeOfOrigin)) * Math.Sin(ToRadians(parameters.LatitudeOfOrigin)));

            // The isometric term t tends to 0 at the north pole, so ρ shrinks to the cone's apex
            // there.
            double isometricPoint = Math.Tan((Math.PI / 4 - ToRadians(point.lat / 2))) / Math.Pow((1 - ellipsoid.e * Math.Sin(ToRadians(point.lat))) / (1 + ellipsoid.e * Math.Sin(ToRadians(point.lat))), ellipsoid.e / 2);

            double isometricOrigin = Math.Tan((Math.PI / 4 - ToRadians(parameters.LatitudeOfOrigin / 2))) / Math.Pow((1 - ellipsoid.e * Math.Sin(ToRadians(parameters.LatitudeOfOrigin))) / (1 + ellipsoid.e * Math.Sin(ToRadians(parameters.LatitudeOfOrigin))), ellipsoid.e / 2);

            // This is the cone constant. An origin on the equator makes it 0, so the next line
            // divides by zero and the resulting doubles become Infinity or NaN instead of
            // throwing.
            double n1 = Math.Sin(ToRadians(parameters.LatitudeOfOrigin));
            double n2 = n / (n1 * Math.Pow(isometricOrigin, n1));
            // Debug.Print runs only in builds with DEBUG defined and never changes the result.
            Debug.Print(StringTable.DiagnosticMessages.GetString(109338) + n2.ToString());
            Debug.Print(StringTable.DiagnosticMessages.GetString(109346) + n.ToString());
            double c = ellipsoid.a * n2 * Math.Pow(isometricPoint, n1) * parameters.ScaleFactor;
            Debug.Print(StringTable.DiagnosticMessages.GetString(109356) + c.ToString());
            // This local e is ρ0, the radius of the origin parallel; it is distinct from
            // ellipsoid.e.
            double e = ellipsoid.a * n2 * Math.Pow(isometricOrigin, n1) * parameters.ScaleFactor;
            Debug.Print(StringTable.DiagnosticMessages.GetString(109364) + e.ToString());
            // Δλ is not wrapped into ±180°, so callers must pass longitudes on the same side of
            // the antimeridian as the central meridian.
            double f = n1 * ToRadians(point.lon - parameters.CentralMeridian);

            double f1 = ToRadians(parameters.LatitudeOfOrigin);
            double f2 = ToRadians(point.lat);
            double R = (Math.Sqrt(1 - Math.Pow(ellipsoid.e, 2) * Math.Pow(Math.Sin(f2), 2)) * c * Math.Sin(f1)) / (ellipsoid.a * Math.Cos(f2));

            Debug.Print(StringTable.DiagnosticMessages.GetString(109374) + R.ToString());
            Debug.Print(StringTable.DiagnosticMessages.GetString(109384) + c.ToString());

            projXY result = new projXY();
            result.X = parameters.FalseEasting + c * Math.Sin(f);
            result.Y = parameters.FalseNorthing + e - c * Math.Cos(f);
            // Math.Round with no mode uses banker's rounding, so a value exactly halfway at the
            // fourth decimal goes to the even third decimal.
            result.X = Math.Round(result.X, 3);
            result.Y = Math.Round(result.Y, 3);
            return result;
        }

        /// <summary>
        /// Forward projection through the isometric latitude ψ: ρ = K·exp(−nψ) with K = N0·cot
        /// φ0·exp(nψ0). Since t = exp(−ψ), this equals N0·cot φ0·(t/t0)^n, which is Project's ρ
        /// without k0. It therefore matches Project only when the scale factor is 1, and it does no
        /// rounding.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public projXY ProjectExponential(LatLon point)
        {
            double tangent = Math.Tan((Pi / 4 + ToRadians(point.lat / 2)));
            double lower = 1 - ellipsoid.e * Math.Sin(ToRadians(point.lat));
            double upper = 1 + ellipsoid.e * Math.Sin(ToRadians(point.lat));
            double ratio = Math.Pow(lower / upper, ellipsoid.e / 2);
            // ψ = ln(tan(π/4 + φ/2)·((1 − e sinφ)/(1 + e sinφ))^(e/2)); the second block repeats
            // this for the origin latitude.
            double lam = Math.Log(tangent * ratio);

            tangent = Math.Tan((Pi / 4 + ToRadians(parameters.LatitudeOfOrigin / 2)));
            lower = 1 - ellipsoid.e * Math.Sin(ToRadians(parameters.LatitudeOfOrigin));
            upper = 1 + ellipsoid.e * Math.Sin(ToRadians(parameters.LatitudeOfOrigin));
            ratio = Math.Pow(lower / upper, ellipsoid.e / 2);
            double lam1 = Math.Log(tangent * ratio);

            double sinLam = Math.Sin(ToRadians(parameters.LatitudeOfOrigin));

            double lamDiff = (ToRadians(point.lon - parameters.CentralMeridian));

            // pc is N0, the prime-vertical radius of curvature at the origin latitude.
            double pc = ellipsoid.a / Math.Sqrt(1.0 - Math.Pow(ellipsoid.e, 2) * Math.Pow(Math.Sin(ToRadians(parameters.LatitudeOfOrigin)), 2));

            double rho1 = (pc / (Math.Tan(ToRadians(parameters.LatitudeOfOrigin))) * Math.Exp(lam1 * Math.Sin(ToRadians(parameters.LatitudeOfOrigin))));
            Debug.Print(StringTable.DiagnosticMessages.GetString(109400) + rho1.ToString());
            Debug.Print(StringTable.DiagnosticMessages.GetString(109400) + ((Math.Tan(ToRadians(parameters.LatitudeOfOrigin))) * Math.Exp(lam1 * Math.Sin(ToRadians(parameters.LatitudeOfOrigin)))).ToString());

            double rho = rho1 * Math.Exp(-sinLam * lam);
            // The exponentials cancel here, so rhoPo is simply N0·cot φ0, the origin's radius.
            double rhoPo = rho1 * Math.Exp(-sinLam * lam1);
            Debug.Print(StringTable.DiagnosticMessages.GetString(109408) + pc.ToString());
            Debug.Print(StringTable.DiagnosticMessages.GetString(109416) + lam1.ToString() + StringTable.DiagnosticMessages.GetString(109426) + lam.ToString());
            Debug.Print(StringTable.DiagnosticMessages.GetString(109356) + rho.ToString());
            Debug.Print(StringTable.DiagnosticMessages.GetString(109434) + rhoPo.ToString());

            projXY result = new projXY();
            // sinLam is the cone constant n, so sinLam·lamDiff is the grid angle θ.
            result.X = parameters.FalseEasting + rho * Math.Sin(sinLam * lamDiff);
            result.Y = parameters.FalseNorthing + rhoPo - (rho * Math.Cos(sinLam * lamDiff));
            return result;
        }

        /// <summary>
        /// Forward projection that gets the point's radius by subtracting the meridian arc from the
        /// origin radius instead of using t. At the origin latitude kb2 equals n1, so the origin
        /// maps to (FE, FN); away from it the result differs from Project. The scale factor is not
        /// applied.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public projXY ProjectLocalFrame(LatLon point)
        {
            // The grid radius of the origin parallel, N0·cot(lat0), is taken here. The point's
            // grid radius on the next line subtracts the meridian arc from the origin to the
            // point.
            double n1 = ellipsoid.a / Math.Sqrt(1.0 - ellipsoid.e * ellipsoid.e * Math.Sin(ToRadians(parameters.LatitudeOfOrigin)) * Math.Sin(ToRadians(parameters.LatitudeOfOrigin))) / Math.Tan(ToRadians(parameters.LatitudeOfOrigin));
            // Moving north lengthens the arc and shortens the radius, which is the direction
            // toward the apex.
            double kb2 = n1 - (MeridianArcLength(point.lat) - MeridianArcLength(parameters.LatitudeOfOrigin));
            double n2 = Math.Sin(ToRadians(parameters.LatitudeOfOrigin));
            // n3 is the grid angle θ = sin(lat0)·Δλ.
            double n3 = n2 * ToRadians(point.lon - parameters.CentralMeridian);
            double pr = n2 * n1 * Math.Sqrt(1.0 - Math.Pow(ellipsoid.e, 2) * Math.Pow(Math.Sin(parameters.LatitudeOfOrigin), 2)) / (ellipsoid.a * Math.Cos(parameters.LatitudeOfOrigin));
            Debug.Print(StringTable.DiagnosticMessages.GetString(109400) + (1d / pr).ToString());

            projXY result = new projXY();
            result.X = parameters.FalseEasting + kb2 * Math.Sin(n3);
            result.Y = parameters.FalseNorthing + n1 - (kb2 * Math.Cos(n3));
            return result;
        }

        /// <summary>
        /// Returns the distance along the meridian from the equator to a latitude given in degrees,
        /// in the units of a; southern latitudes give negative values. With e = 0 only n1 = 1
        /// survives, so 90° returns a·π/2.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public double MeridianArcLength(double latitude)
        {
            double pch = Math.Pow(ellipsoid.e, 2);
            double pch1 = Math.Pow(ellipsoid.e, 4);
            double pch2 = Math.Pow(ellipsoid.e, 6);
            double pch3 = Math.Pow(ellipsoid.e, 8);
            double pch4 = Math.Pow(ellipsoid.e, 10);

            // The series in φ, sin 2φ, sin 4φ and sin 6φ, with terms up to e¹⁰ in the coefficient
            // of φ.
            double n1 = 1 - (pch / 4) - (3 * pch1 / 64) - (5 * pch2 / 256) - (175 * pch3 / 16384) - (441 * pch4 / 65536);
            // n2 to n4 carry fewer terms, ending at e⁸.
            double n2 = (3d / 8) * (pch + (pch1 / 4) + (15 * (pch2) / 128) + (35 * (pch3) / 512));
            double n3 = (15d / 256) * (pch1 + (3 * pch2 / 4) + (35 * pch3 / 64));
            double n4 = (35d / 3072) * (pch2 + (5 * pch3 / 4));

            // The parameter is overwritten with its radian value; only the final expression uses
            // it.
            latitude = ToRadians(latitude);
            return (ellipsoid.a) * (n1 * latitude - n2 * Math.Sin(2d * latitude) + n3 * Math.Sin(4d * latitude) - n4 * Math.Sin(6d * latitude));
        }

        /// <summary>
        /// Inverse of Project. It rebuilds F, n, t0 and ρ0, measures the point's distance ρ' from
        /// the cone's apex, and recovers t' = (ρ'/(a·F·k0))^(1/n). It then solves for latitude by
        /// fixed-point iteration and gets longitude from θ/n.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LatLon Unproject(projXY point)
        {
            Debug.Print(StringTable.DiagnosticMessages.GetString(109444) + ellipsoid.e.ToString());
            double conv = Math.Cos(ToRadians(parameters.LatitudeOfOrigin)) / Math.Sqrt(1.0 - (ellipsoid.e * ellipsoid.e) * (Math.Sin(ToRadians(parameters.LatitudeOfOrigin)) * Math.Sin(ToRadians(parameters.LatitudeOfOrigin))));
            double cony = Math.Sin(ToRadians(parameters.LatitudeOfOrigin));
            double conz = Math.Tan(Pi / 4 - ToRadians(parameters.LatitudeOfOrigin / 2)) / Math.Pow((1 - ellipsoid.e * Math.Sin(ToRadians(parameters.LatitudeOfOrigin))) / (1 + ellipsoid.e * Math.Sin(ToRadians(parameters.LatitudeOfOrigin))), ellipsoid.e / 2);
            // con is F, the same constant that Project calls n2.
            double con = conv / (cony * Math.Pow(conz, cony));
            // pc is ρ0. The apex lies ρ0 grid units north of the false origin, so dy is subtracted
            // from it below.
            double pc = ellipsoid.a * con * Math.Pow(conz, cony) * parameters.ScaleFactor;
            // The factor cony/|cony| is +1 for a northern origin and −1 for a southern one, which
            // gives ρ' the same sign as n.
            double rhoParts = cony / (Math.Abs(cony)) * Math.Sqrt((Math.Pow(point.X - parameters.FalseEasting, 2) + (Math.Pow(pc - (point.Y - parameters.FalseNorthing), 2))));
            double pch_1 = Math.Pow(rhoParts / (ellipsoid.a * con * parameters.ScaleFactor), 1d / cony);

            // The start value is the spherical latitude from t'. Six fixed-point steps follow,
            // with no convergence test, each reapplying the eccentricity correction using the
            // previous estimate.
            double n3 = Pi / 2 - 2 * Math.Atan(pch_1);
            n3 = Pi / 2 - 2 * Math.Atan(pch_1 * Math.Pow((1 - ellipsoid.e * Math.Sin(n3)) / (1 + ellipsoid.e * Math.Sin(n3)), ellipsoid.e / 2));
            n3 = Pi / 2 - 2 * Math.Atan(pch_1 * Math.Pow((1 - ellipsoid.e * Math.Sin(n3)) / (1 + ellipsoid.e * Math.Sin(n3)), ellipsoid.e / 2));
            n3 = Pi / 2 - 2 * Math.Atan(pch_1 * Math.Pow((1 - ellipsoid.e * Math.Sin(n3)) / (1 + ellipsoid.e * Math.Sin(n3)), ellipsoid.e / 2));
            n3 = Pi / 2 - 2 * Math.Atan(pch_1 * Math.Pow((1 - ellipsoid.e * Math.Sin(n3)) / (1 + ellipsoid.e * Math.Sin(n3)), ellipsoid.e / 2));
            n3 = Pi / 2 - 2 * Math.Atan(pch_1 * Math.Pow((1 - ellipsoid.e * Math.Sin(n3)) / (1 + ellipsoid.e * Math.Sin(n3)), ellipsoid.e / 2));
            n3 = Pi / 2 - 2 * Math.Atan(pch_1 * Math.Pow((1 - ellipsoid.e * Math.Sin(n3)) / (1 + ellipsoid.e * Math.Sin(n3)), ellipsoid.e / 2));

            // θ = atan(dx / (ρ0 − dy)) is the angle of the point around the apex from the central
            // meridian.
            double dTlam = Math.Atan((point.X - parameters.FalseEasting) / (pc - (point.Y - parameters.FalseNorthing)));
            LatLon result = new LatLon(0, 0);
            result.lat = ToDegrees(n3);
            // Dividing by the cone constant turns θ back into the longitude difference.
            result.lon = ToDegrees(dTlam / cony) + parameters.CentralMeridian;
            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static double ToRadians(double degrees)
        {
            // For example, 180 becomes π.
            return degrees * Math.PI / 180d;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static double ToDegrees(double radians)
        {
            return 180d * radians / Math.PI;
        }

        /// <summary>
        /// Returns the point scale expression at a grid point. It inverts the point to latitude
        /// using four iteration steps, two fewer than Unproject, rebuilds ρ from that latitude, and
        /// applies √(1 − e² sin²φ)·ρ·n/(a·cosφ). The result depends only on the point's distance
        /// from the apex, not on its angle.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public double ComputeGridConvergence(projXY point)
        {
            double conv = 1 * Math.Cos(ToRadians(parameters.LatitudeOfOrigin)) / Math.Sqrt(1.0 - (ellipsoid.e * ellipsoid.e) * (Math.Sin(ToRadians(parameters.LatitudeOfOrigin)) * Math.Sin(ToRadians(parameters.LatitudeOfOrigin))));
            double cony = Math.Sin(ToRadians(parameters.LatitudeOfOrigin));
            double conz = Math.Tan(Pi / 4 - ToRadians(parameters.LatitudeOfOrigin / 2)) / Math.Pow((1 - ellipsoid.e * Math.Sin(ToRadians(parameters.LatitudeOfOrigin))) / (1 + ellipsoid.e * Math.Sin(ToRadians(parameters.LatitudeOfOrigin))), ellipsoid.e / 2);
            double con = conv / (cony * Math.Pow(conz, cony));

            double pc = ellipsoid.a * con * Math.Pow(conz, cony) * parameters.ScaleFactor;
            double parts = cony / (Math.Abs(cony)) * Math.Sqrt(Math.Pow(point.X - parameters.FalseEasting, 2) + (Math.Pow(pc - (point.Y - parameters.FalseNorthing), 2)));
            double rho = Math.Pow(parts / (ellipsoid.a * con * parameters.ScaleFactor), 1d / cony);

            double lam = Pi / 2 - 2 * Math.Atan(rho);
            lam = Pi / 2 - 2 * Math.Atan(rho * Math.Pow((1 - ellipsoid.e * Math.Sin(lam)) / (1 + ellipsoid.e * Math.Sin(lam)), ellipsoid.e / 2));
            lam = Pi / 2 - 2 * Math.Atan(rho * Math.Pow((1 - ellipsoid.e * Math.Sin(lam)) / (1 + ellipsoid.e * Math.Sin(lam)), ellipsoid.e / 2));
            lam = Pi / 2 - 2 * Math.Atan(rho * Math.Pow((1 - ellipsoid.e * Math.Sin(lam)) / (1 + ellipsoid.e * Math.Sin(lam)), ellipsoid.e / 2));
            lam = Pi / 2 - 2 * Math.Atan(rho * Math.Pow((1 - ellipsoid.e * Math.Sin(lam)) / (1 + ellipsoid.e * Math.Sin(lam)), ellipsoid.e / 2));

            // kan is t at the recovered latitude, and Capp is ρ recomputed from it.
            double kan = Math.Tan(Pi / 4 - lam / 2) / Math.Pow((1 - ellipsoid.e * Math.Sin(lam)) / (1 + ellipsoid.e * Math.Sin(lam)), ellipsoid.e / 2);

            double Capp = ellipsoid.a * con * Math.Pow(kan, cony) * parameters.ScaleFactor;

            double pfhi1 = ToRadians(parameters.LatitudeOfOrigin);
            double pfhi0 = lam;
            Debug.Print(StringTable.DiagnosticMessages.GetString(109454) + Capp.ToString());
            return (Math.Sqrt(1 - (ellipsoid.e * ellipsoid.e) * (Math.Sin(pfhi0) * Math.Sin(pfhi0))) * Capp * Math.Sin(pfhi1)) / (ellipsoid.a * Math.Cos(pfhi0));
        }

        /// <summary>
        /// Returns the point scale factor k = √(1 − e² sin²φ)·ρ·n/(a·cosφ) at a latitude; longitude
        /// does not affect it. At φ = lat0, ρ = a·m0·k0/n, and m0 = cosφ0/√(1 − e² sin²φ0), so
        /// every other term cancels and k equals the configured scale factor.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public double ComputeScaleAt(LatLon point)
        {
            double conv = 1 * Math.Cos(ToRadians(parameters.LatitudeOfOrigin)) / Math.Sqrt(1.0 - (ellipsoid.e * ellipsoid.e) * (Math.Sin(ToRadians(parameters.LatitudeOfOrigin)) * Math.Sin(ToRadians(parameters.LatitudeOfOrigin))));
            double cony = Math.Sin(ToRadians(parameters.LatitudeOfOrigin));
            double conz = Math.Tan(Pi / 4 - ToRadians(parameters.LatitudeOfOrigin / 2)) / Math.Pow((1 - ellipsoid.e * Math.Sin(ToRadians(parameters.LatitudeOfOrigin))) / (1 + ellipsoid.e * Math.Sin(ToRadians(parameters.LatitudeOfOrigin))), ellipsoid.e / 2);
            double con = conv / (cony * Math.Pow(conz, cony));

            double lat = ToRadians(point.lat);
            double pfhi0 = Math.Tan(Pi / 4 - lat / 2) / Math.Pow((1 - ellipsoid.e * Math.Sin(lat)) / (1 + ellipsoid.e * Math.Sin(lat)), ellipsoid.e / 2);

            double Capp = ellipsoid.a * con * Math.Pow(pfhi0, cony) * parameters.ScaleFactor;
            double pfhi1 = ToRadians(parameters.LatitudeOfOrigin);

            Debug.Print(StringTable.DiagnosticMessages.GetString(109454) + Capp.ToString());
            Debug.Print(StringTable.DiagnosticMessages.GetString(109470) + conv.ToString());
            Debug.Print(StringTable.DiagnosticMessages.GetString(109478) + cony.ToString());
            Debug.Print(StringTable.DiagnosticMessages.GetString(109338) + con.ToString());
            Debug.Print(StringTable.DiagnosticMessages.GetString(109486) + Math.Tan(Pi / 4 - lat / 2).ToString());
            Debug.Print(StringTable.DiagnosticMessages.GetString(109496) + (Math.Pow((1 - ellipsoid.e * Math.Sin(lat)) / (1 + ellipsoid.e * Math.Sin(lat)), ellipsoid.e / 2)).ToString());
            Debug.Print(StringTable.DiagnosticMessages.GetString(109506) + Math.Pow(pfhi0, cony).ToString());
            Debug.Print(StringTable.DiagnosticMessages.GetString(109516) + conz.ToString());
            Debug.Print(StringTable.DiagnosticMessages.GetString(109356) + Capp.ToString());

            // cos(lat) is in the denominator, so the value grows without bound toward the south
            // pole, where t and ρ become very large.
            return (Math.Sqrt(1 - (ellipsoid.e * ellipsoid.e) * Math.Pow(Math.Sin(lat), 2)) * Capp * Math.Sin(pfhi1)) / (ellipsoid.a * Math.Cos(lat));
        }
    }
}
