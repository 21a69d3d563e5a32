/*
 * Converts between latitude/longitude and projected grid x/y on an ellipsoid. A point's grid
 * position comes from a radius and an angle measured about an apex that sits originRadius above
 * the false origin. Each public method recomputes its constants from the shared ellipsoid (a and
 * e) and the parameter sextet rather than caching them, so the methods can be called in any order
 * after construction. Numeric constants come from ResourceConstants and console labels from
 * StringTable by id, and several methods print intermediate values as they go.
 */
using System;
using CYLAVIO.Models.Geodetic;

namespace Singletons
{
    internal class TransverseMercatorProjection
    {
        /// <summary>
        /// Supplies a, which multiplies every radius and arc length, and e, which appears in every
        /// eccentricity term; it is set once in the constructor and read by every instance method.
        /// </summary>
        private Ellipsoid ellipsoid;
        /// <summary>
        /// As read by the code, Value1 and Value2 are added to x and y, and Value3 scales the
        /// radii. Value4 is an origin latitude in degrees that sets the cone constant, and Value5
        /// is subtracted from the longitude before the angle is formed.
        /// </summary>
        private DoubleSextet parameters;

        /// <summary>
        /// Stores both arguments without validation. Nothing is derived here, so each method
        /// rebuilds originScale, originT and the other origin values on every call.
        /// </summary>
        public TransverseMercatorProjection(Ellipsoid ellipsoid, DoubleSextet parameters)
        {
            this.ellipsoid = ellipsoid;
            this.parameters = parameters;
        }

        /// <summary>
        /// Read once when the type is initialized. The field is public and not readonly, so
        /// assigning it anywhere changes every method that divides it.
        /// </summary>
        public static double Pi = ResourceConstants.ReadDouble(180836);

        public projXY LatLonToXY(LatLon point)
        {
            // originScale is the cosine of the converted Value4 over sqrt(k - e²·sin²) of the same
            // angle, with k from the table. The same expression is repeated in XYToLatLon,
            // XYToLongitude and GridConvergence, and those copies must stay identical for the
            // inverse to match this forward path.
            double originScale = Math.Cos(ToRadians(parameters.Value4)) / Math.Sqrt(ResourceConstants.ReadDouble(179460) - ellipsoid.e * ellipsoid.e * Math.Sin(ToRadians(parameters.Value4)) * Math.Sin(ToRadians(parameters.Value4)));
            // pointT and originT use the same shape, once for the point latitude and once for
            // Value4. Each is a tangent of a shifted, divided angle over ((c - e·sinφ)/(c' +
            // e·sinφ)) raised to e over a constant. Each is later raised to coneConstant to give a
            // radius.
            double pointT = Math.Tan(ResourceConstants.ReadDouble(179476) - ToRadians(point.lat / ResourceConstants.ReadDouble(179484)))
                / Math.Pow((ResourceConstants.ReadDouble(179492) - ellipsoid.e * Math.Sin(ToRadians(point.lat))) / (ResourceConstants.ReadDouble(179500) + ellipsoid.e * Math.Sin(ToRadians(point.lat))), ellipsoid.e / ResourceConstants.ReadDouble(179508));
            double originT = Math.Tan(ResourceConstants.ReadDouble(179516) - ToRadians(parameters.Value4 / ResourceConstants.ReadDouble(179524)))
                / Math.Pow((ResourceConstants.ReadDouble(179532) - ellipsoid.e * Math.Sin(ToRadians(parameters.Value4))) / (ResourceConstants.ReadDouble(179540) + ellipsoid.e * Math.Sin(ToRadians(parameters.Value4))), ellipsoid.e / ResourceConstants.ReadDouble(179548));
            // This is the sine of the converted Value4 and serves as the power applied to T and
            // the factor on the longitude difference. When Value4 is 0 it is exactly 0, so
            // mappingConstant divides by zero and the coordinates come out non-finite.
            double coneConstant = Math.Sin(ToRadians(parameters.Value4));
            double mappingConstant = originScale / (coneConstant * Math.Pow(originT, coneConstant));
            Console.WriteLine(StringTable.ReadInternedString(172587) + mappingConstant);
            Console.WriteLine(StringTable.ReadInternedString(172592) + originScale);
            // radius and originRadius share the factor a·mappingConstant·Value3, so every distance
            // from the apex scales linearly with a and with Value3. For example, doubling Value3
            // doubles both radii.
            double radius = ellipsoid.a * mappingConstant * Math.Pow(pointT, coneConstant) * parameters.Value3;
            Console.WriteLine(StringTable.ReadInternedString(172599) + radius);
            double originRadius = ellipsoid.a * mappingConstant * Math.Pow(originT, coneConstant) * parameters.Value3;
            Console.WriteLine(StringTable.ReadInternedString(172604) + originRadius);
            // The longitude offset from Value5 is shrunk by coneConstant, so meridians fan out at
            // that fraction of their true angular spacing.
            double theta = coneConstant * ToRadians(point.lon - parameters.Value5);
            double originLatRad = ToRadians(parameters.Value4);
            double latRad = ToRadians(point.lat);
            // The scale factor is only printed. The returned point depends on radius, originRadius
            // and theta alone.
            double scaleFactor = Math.Sqrt(ResourceConstants.ReadDouble(179572) - Math.Pow(ellipsoid.e, ResourceConstants.ReadDouble(179580)) * Math.Pow(Math.Sin(latRad), ResourceConstants.ReadDouble(179588)))
                * radius * Math.Sin(originLatRad) / (ellipsoid.a * Math.Cos(latRad));
            Console.WriteLine(StringTable.ReadInternedString(172611) + scaleFactor);
            Console.WriteLine(StringTable.ReadInternedString(172618) + radius);

            projXY result = new projXY();
            // This is the polar placement. x moves by r·sin θ from Value1, and y is measured down
            // from the apex at Value2 + originRadius by r·cos θ. A point at latitude Value4 and
            // longitude Value5 gives θ = 0 and r = originRadius, so it lands exactly on (Value1,
            // Value2).
            result.x = parameters.Value1 + radius * Math.Sin(theta);
            result.y = parameters.Value2 + originRadius - radius * Math.Cos(theta);
            // Both coordinates are rounded to digit counts from the table. Math.Round with only a
            // digit count rounds midpoints to even and throws ArgumentOutOfRangeException outside
            // 0–15. Only this forward method rounds.
            result.x = Math.Round(result.x, ResourceConstants.ReadInt32(179596));
            result.y = Math.Round(result.y, ResourceConstants.ReadInt32(179600));
            return result;
        }

        /// <summary>
        /// Forward conversion through isometric latitudes, where each latitude becomes
        /// log(tan(...)·((c - e·sinφ)/(c' + e·sinφ))^(e/k)) and radii become
        /// coneRadius·exp(-coneConstant·ψ). Unlike LatLonToXY, it does not multiply by Value3 and
        /// does not round.
        /// </summary>
        public projXY LatLonToXYAlternate(LatLon point)
        {
            double tangent = Math.Tan(Pi / ResourceConstants.ReadDouble(179612) + ToRadians(point.lat / ResourceConstants.ReadDouble(179620)));
            double lower = ResourceConstants.ReadDouble(179628) - ellipsoid.e * Math.Sin(ToRadians(point.lat));
            double upper = ResourceConstants.ReadDouble(179636) + ellipsoid.e * Math.Sin(ToRadians(point.lat));
            double correction = Math.Pow(lower / upper, ellipsoid.e / ResourceConstants.ReadDouble(179644));
            // If the product inside the logarithm is zero or negative, Math.Log returns negative
            // infinity or NaN, and that value flows through exp into radius.
            double pointIsometric = Math.Log(tangent * correction);

            // tangent, lower, upper and correction are reused for the origin. pointIsometric must
            // be taken before these lines overwrite them.
            tangent = Math.Tan(Pi / ResourceConstants.ReadDouble(179652) + ToRadians(parameters.Value4 / ResourceConstants.ReadDouble(179660)));
            lower = ResourceConstants.ReadDouble(179668) - ellipsoid.e * Math.Sin(ToRadians(parameters.Value4));
            upper = ResourceConstants.ReadDouble(179676) + ellipsoid.e * Math.Sin(ToRadians(parameters.Value4));
            correction = Math.Pow(lower / upper, ellipsoid.e / ResourceConstants.ReadDouble(179684));
            double originIsometric = Math.Log(tangent * correction);

            double coneConstant = Math.Sin(ToRadians(parameters.Value4));
            double deltaLon = ToRadians(point.lon - parameters.Value5);
            // This is a over sqrt(k - e^p·sin^q) of the converted Value4, with k, p and q read
            // from the table.
            double originNormal = ellipsoid.a / Math.Sqrt(ResourceConstants.ReadDouble(179692) - Math.Pow(ellipsoid.e, ResourceConstants.ReadDouble(179700)) * Math.Pow(Math.Sin(ToRadians(parameters.Value4)), ResourceConstants.ReadDouble(179708)));
            // coneRadius folds the origin's normal and isometric latitude into one factor. Both
            // radii below are this factor times an exponential, so at the origin latitude radius
            // equals originRadius.
            double coneRadius = originNormal / Math.Tan(ToRadians(parameters.Value4)) * Math.Exp(originIsometric * Math.Sin(ToRadians(parameters.Value4)));
            Console.WriteLine(StringTable.ReadInternedString(172631) + coneRadius);
            double coneRatio = Math.Tan(ToRadians(parameters.Value4)) * Math.Exp(originIsometric * Math.Sin(ToRadians(parameters.Value4)));
            Console.WriteLine(StringTable.ReadInternedString(172631) + coneRatio);
            double radius = coneRadius * Math.Exp(-coneConstant * pointIsometric);
            double originRadius = coneRadius * Math.Exp(-coneConstant * originIsometric);
            Console.WriteLine(StringTable.ReadInternedString(172636) + originNormal);
            Console.WriteLine(StringTable.ReadInternedString(172641) + originIsometric + StringTable.ReadInternedString(172648) + pointIsometric);
            Console.WriteLine(StringTable.ReadInternedString(172599) + radius);
            Console.WriteLine(StringTable.ReadInternedString(172653) + originRadius);

            projXY result = new projXY();
            // This uses the same placement as LatLonToXY, with the scaled angle computed inline.
            // The result is left unrounded.
            result.x = parameters.Value1 + radius * Math.Sin(coneConstant * deltaLon);
            result.y = parameters.Value2 + originRadius - radius * Math.Cos(coneConstant * deltaLon);
            return result;
        }

        /// <summary>
        /// Places the point at its own curvature-style radius a(k - e²)/(k' - e²·sin²φ)^p, and
        /// places the apex offset using the same expression at Value4. The angle is scaled by
        /// coneConstant exactly as in LatLonToXY.
        /// </summary>
        public projXY LatLonToXYMeridian(LatLon point)
        {
            double originRadius = ellipsoid.a * (ResourceConstants.ReadDouble(179740) - ellipsoid.e * ellipsoid.e)
                / Math.Pow(ResourceConstants.ReadDouble(179748) - ellipsoid.e * ellipsoid.e * Math.Sin(ToRadians(parameters.Value4)) * Math.Sin(ToRadians(parameters.Value4)), ResourceConstants.ReadDouble(179756));
            double pointRadius = ellipsoid.a * (ResourceConstants.ReadDouble(179764) - ellipsoid.e * ellipsoid.e)
                / Math.Pow(ResourceConstants.ReadDouble(179772) - ellipsoid.e * ellipsoid.e * Math.Sin(ToRadians(point.lat)) * Math.Sin(ToRadians(point.lat)), ResourceConstants.ReadDouble(179780));
            double coneConstant = Math.Sin(ToRadians(parameters.Value4));
            double theta = coneConstant * ToRadians(point.lon - parameters.Value5);
            // scale and inverseScale feed only the console print. The returned point depends on
            // pointRadius, originRadius and theta.
            double scale = coneConstant * originRadius * Math.Sqrt(ResourceConstants.ReadDouble(179788) - Math.Pow(ellipsoid.e, ResourceConstants.ReadDouble(179796)) * Math.Pow(Math.Sin(parameters.Value4), ResourceConstants.ReadDouble(179804)))
                / (ellipsoid.a * Math.Cos(parameters.Value4));
            double inverseScale = ResourceConstants.ReadDouble(179812) / scale;
            Console.WriteLine(StringTable.ReadInternedString(172631) + inverseScale);

            projXY result = new projXY();
            result.x = parameters.Value1 + pointRadius * Math.Sin(theta);
            result.y = parameters.Value2 + originRadius - pointRadius * Math.Cos(theta);
            return result;
        }

        /// <summary>
        /// Returns a·(a0·φ - a2·sin(k·φ)) for a latitude given in degrees. a0 and a2 are
        /// polynomials in powers of e, with the exponents and coefficients read from the table.
        /// </summary>
        public double MeridianArcLength(double latitude)
        {
            double e2 = Math.Pow(ellipsoid.e, ResourceConstants.ReadDouble(179820));
            double e4 = Math.Pow(ellipsoid.e, ResourceConstants.ReadDouble(179828));
            double e6 = Math.Pow(ellipsoid.e, ResourceConstants.ReadDouble(179836));
            double e8 = Math.Pow(ellipsoid.e, ResourceConstants.ReadDouble(179844));
            double e10 = Math.Pow(ellipsoid.e, ResourceConstants.ReadDouble(179852));
            double a0 = ResourceConstants.ReadDouble(179860) - ResourceConstants.ReadDouble(179868) * e2 - ResourceConstants.ReadDouble(179876) * e4
                - ResourceConstants.ReadDouble(179884) * e8 - ResourceConstants.ReadDouble(179892) * e10;
            double a2 = ResourceConstants.ReadDouble(179900) * (e2 + ResourceConstants.ReadDouble(179908) * e4 + ResourceConstants.ReadDouble(179916) * e6 + ResourceConstants.ReadDouble(179924) * e8);
            // The parameter is converted in place after the coefficients are built, so callers
            // pass degrees.
            latitude = ToRadians(latitude);
            double arcLength = ellipsoid.a * (a0 * latitude - a2 * Math.Sin(ResourceConstants.ReadDouble(179988) * latitude));
            return arcLength;
        }

        /// <summary>
        /// Inverts LatLonToXY. It rebuilds the same origin constants, recovers the point's radius
        /// about the apex, maps the radius back to t through the power 1/coneConstant, and then
        /// solves latitude from t by fixed-point iteration.
        /// </summary>
        public LatLon XYToLatLon(projXY point)
        {
            Console.WriteLine(StringTable.ReadInternedString(172660) + ellipsoid.e);
            double originScale = Math.Cos(ToRadians(parameters.Value4)) / Math.Sqrt(ResourceConstants.ReadDouble(179996) - ellipsoid.e * ellipsoid.e * Math.Sin(ToRadians(parameters.Value4)) * Math.Sin(ToRadians(parameters.Value4)));
            double coneConstant = Math.Sin(ToRadians(parameters.Value4));
            double originT = Math.Tan(Pi / ResourceConstants.ReadDouble(180004) - ToRadians(parameters.Value4 / ResourceConstants.ReadDouble(180012)))
                / Math.Pow((ResourceConstants.ReadDouble(180020) - ellipsoid.e * Math.Sin(ToRadians(parameters.Value4))) / (ResourceConstants.ReadDouble(180028) + ellipsoid.e * Math.Sin(ToRadians(parameters.Value4))), ellipsoid.e / ResourceConstants.ReadDouble(180036));
            double mappingConstant = originScale / (coneConstant * Math.Pow(originT, coneConstant));
            double originRadius = ellipsoid.a * mappingConstant * Math.Pow(originT, coneConstant) * parameters.Value3;
            // coneConstant/|coneConstant| is +1 or -1, so the radius takes the sign of the cone
            // constant. When coneConstant is 0 the ratio is 0/0, which is NaN.
            double radius = coneConstant / Math.Abs(coneConstant) * Math.Sqrt(Math.Pow(point.x - parameters.Value1, ResourceConstants.ReadDouble(180044))
                + Math.Pow(originRadius - (point.y - parameters.Value2), ResourceConstants.ReadDouble(180052)));
            double t = Math.Pow(radius / (ellipsoid.a * mappingConstant * parameters.Value3), ResourceConstants.ReadDouble(180060) / coneConstant);

            // The starting estimate uses t alone, with no eccentricity term. The loop below then
            // corrects it.
            double latitude = Pi / ResourceConstants.ReadDouble(180068) - ResourceConstants.ReadDouble(180076) * Math.Atan(t);
            // Runs exactly six passes with no convergence test. Each pass reads five doubles at
            // id, id+8, …, id+32, so the blocks start 40 apart: 180084, 180124, … 180284. The id
            // 180324 just past the last block is already read by the result constructor, so an
            // extra pass would pick up those values.
            for (int step = 0; step < 6; step++)
            {
                int id = 180084 + step * 40;
                // eSin uses the previous estimate, so each pass feeds its latitude into the next.
                double eSin = ellipsoid.e * Math.Sin(latitude);
                latitude = Pi / ResourceConstants.ReadDouble(id) - ResourceConstants.ReadDouble(id + 8)
                    * Math.Atan(t * Math.Pow((ResourceConstants.ReadDouble(id + 16) - eSin) / (ResourceConstants.ReadDouble(id + 24) + eSin), ellipsoid.e / ResourceConstants.ReadDouble(id + 32)));
            }

            // Single-argument Math.Atan limits theta to the open range between minus and plus a
            // quarter turn. A zero denominator gives ±infinity and therefore an edge angle, or NaN
            // when the numerator is also zero.
            double theta = Math.Atan((point.x - parameters.Value1) / (originRadius - (point.y - parameters.Value2)));
            // Both constructor values are overwritten on the next two lines.
            LatLon result = new LatLon(ResourceConstants.ReadDouble(180324), ResourceConstants.ReadDouble(180332));
            result.lat = ToDegrees(latitude);
            // Dividing by coneConstant undoes the scaling applied in the forward methods, and
            // Value5 restores the central longitude.
            result.lon = ToDegrees(theta / coneConstant) + parameters.Value5;
            return result;
        }

        /// <summary>
        /// Multiplies by one table constant and divides by another. ToDegrees has the same shape,
        /// and the forward and inverse paths round-trip only if the two pairs are reciprocal.
        /// </summary>
        public static double ToRadians(double degrees)
        {
            return degrees * ResourceConstants.ReadDouble(180340) / ResourceConstants.ReadDouble(180348);
        }

        public static double ToDegrees(double radians)
        {
            return ResourceConstants.ReadDouble(180356) * radians / ResourceConstants.ReadDouble(180364);
        }

        /// <summary>
        /// Returns a scale-factor value, not a longitude. It repeats the inverse latitude solution
        /// of XYToLatLon with four passes, recomputes the point's radius from that latitude, and
        /// returns sqrt(k - e^p·sin^q φ)·r·sin φ0/(a·cos φ).
        /// </summary>
        public double XYToLongitude(projXY point)
        {
            double originScale = Math.Cos(ToRadians(parameters.Value4)) / Math.Sqrt(ResourceConstants.ReadDouble(180372) - ellipsoid.e * ellipsoid.e * Math.Sin(ToRadians(parameters.Value4)) * Math.Sin(ToRadians(parameters.Value4)));
            double coneConstant = Math.Sin(ToRadians(parameters.Value4));
            double originT = Math.Tan(Pi / ResourceConstants.ReadDouble(180380) - ToRadians(parameters.Value4 / ResourceConstants.ReadDouble(180388)))
                / Math.Pow((ResourceConstants.ReadDouble(180396) - ellipsoid.e * Math.Sin(ToRadians(parameters.Value4))) / (ResourceConstants.ReadDouble(180404) + ellipsoid.e * Math.Sin(ToRadians(parameters.Value4))), ellipsoid.e / ResourceConstants.ReadDouble(180412));
            double mappingConstant = originScale / (coneConstant * Math.Pow(originT, coneConstant));
            double originRadius = ellipsoid.a * mappingConstant * Math.Pow(originT, coneConstant) * parameters.Value3;
            double radius = coneConstant / Math.Abs(coneConstant) * Math.Sqrt(Math.Pow(point.x - parameters.Value1, ResourceConstants.ReadDouble(180420))
                + Math.Pow(originRadius - (point.y - parameters.Value2), ResourceConstants.ReadDouble(180428)));
            double t = Math.Pow(radius / (ellipsoid.a * mappingConstant * parameters.Value3), ResourceConstants.ReadDouble(180436) / coneConstant);

            double latitude = Pi / ResourceConstants.ReadDouble(180444) - ResourceConstants.ReadDouble(180452) * Math.Atan(t);
            // Four passes read the blocks at 180460, 180500, 180540 and 180580. The next id,
            // 180620, is used by pointT below.
            for (int step = 0; step < 4; step++)
            {
                int id = 180460 + step * 40;
                double eSin = ellipsoid.e * Math.Sin(latitude);
                latitude = Pi / ResourceConstants.ReadDouble(id) - ResourceConstants.ReadDouble(id + 8)
                    * Math.Atan(t * Math.Pow((ResourceConstants.ReadDouble(id + 16) - eSin) / (ResourceConstants.ReadDouble(id + 24) + eSin), ellipsoid.e / ResourceConstants.ReadDouble(id + 32)));
            }

            // latitude is already in converted units here, so it is divided directly without
            // ToRadians, unlike in LatLonToXY.
            double pointT = Math.Tan(Pi / ResourceConstants.ReadDouble(180620) - latitude / ResourceConstants.ReadDouble(180628))
                / Math.Pow((ResourceConstants.ReadDouble(180636) - ellipsoid.e * Math.Sin(latitude)) / (ResourceConstants.ReadDouble(180644) + ellipsoid.e * Math.Sin(latitude)), ellipsoid.e / ResourceConstants.ReadDouble(180652));
            double pointRadius = ellipsoid.a * mappingConstant * Math.Pow(pointT, coneConstant) * parameters.Value3;
            double originLatRad = ToRadians(parameters.Value4);
            double latRad = latitude;
            Console.WriteLine(StringTable.ReadInternedString(172667) + pointRadius);
            double scaleFactor = Math.Sqrt(ResourceConstants.ReadDouble(180660) - Math.Pow(ellipsoid.e, ResourceConstants.ReadDouble(180668)) * Math.Pow(Math.Sin(latRad), ResourceConstants.ReadDouble(180676)))
                * pointRadius * Math.Sin(originLatRad) / (ellipsoid.a * Math.Cos(latRad));
            return scaleFactor;
        }

        /// <summary>
        /// Returns the same scale expression as LatLonToXY's scaleFactor, evaluated at point.lat;
        /// point.lon is never read. The prints in between split pointT into its tangent factor, its
        /// eccentricity factor and its cone power.
        /// </summary>
        public double GridConvergence(LatLon point)
        {
            double originScale = Math.Cos(ToRadians(parameters.Value4)) / Math.Sqrt(ResourceConstants.ReadDouble(180684) - ellipsoid.e * ellipsoid.e * Math.Sin(ToRadians(parameters.Value4)) * Math.Sin(ToRadians(parameters.Value4)));
            double coneConstant = Math.Sin(ToRadians(parameters.Value4));
            double originT = Math.Tan(Pi / ResourceConstants.ReadDouble(180692) - ToRadians(parameters.Value4 / ResourceConstants.ReadDouble(180700)))
                / Math.Pow((ResourceConstants.ReadDouble(180708) - ellipsoid.e * Math.Sin(ToRadians(parameters.Value4))) / (ResourceConstants.ReadDouble(180716) + ellipsoid.e * Math.Sin(ToRadians(parameters.Value4))), ellipsoid.e / ResourceConstants.ReadDouble(180724));
            double mappingConstant = originScale / (coneConstant * Math.Pow(originT, coneConstant));
            double latRad = ToRadians(point.lat);
            double pointT = Math.Tan(Pi / ResourceConstants.ReadDouble(180732) - latRad / ResourceConstants.ReadDouble(180740))
                / Math.Pow((ResourceConstants.ReadDouble(180748) - ellipsoid.e * Math.Sin(latRad)) / (ResourceConstants.ReadDouble(180756) + ellipsoid.e * Math.Sin(latRad)), ellipsoid.e / ResourceConstants.ReadDouble(180764));
            double radius = ellipsoid.a * mappingConstant * Math.Pow(pointT, coneConstant) * parameters.Value3;
            double originLatRad = ToRadians(parameters.Value4);
            Console.WriteLine(StringTable.ReadInternedString(172667) + radius);
            Console.WriteLine(StringTable.ReadInternedString(172680) + originScale);
            Console.WriteLine(StringTable.ReadInternedString(172685) + coneConstant);
            Console.WriteLine(StringTable.ReadInternedString(172587) + mappingConstant);

            double value = Math.Tan(Pi / ResourceConstants.ReadDouble(180772) - latRad / ResourceConstants.ReadDouble(180780));
            Console.WriteLine(StringTable.ReadInternedString(172690) + value);
            value = Math.Pow((ResourceConstants.ReadDouble(180788) - ellipsoid.e * Math.Sin(latRad)) / (ResourceConstants.ReadDouble(180796) + ellipsoid.e * Math.Sin(latRad)), ellipsoid.e / ResourceConstants.ReadDouble(180804));
            Console.WriteLine(StringTable.ReadInternedString(172697) + value);
            value = Math.Pow(pointT, coneConstant);
            Console.WriteLine(StringTable.ReadInternedString(172704) + value);
            Console.WriteLine(StringTable.ReadInternedString(172711) + originT);
            Console.WriteLine(StringTable.ReadInternedString(172599) + radius);

            // cos φ is in the denominator, so latitudes approaching a pole in converted units make
            // the result grow without bound.
            double result = Math.Sqrt(ResourceConstants.ReadDouble(180812) - Math.Pow(ellipsoid.e, ResourceConstants.ReadDouble(180820)) * Math.Pow(Math.Sin(latRad), ResourceConstants.ReadDouble(180828)))
                * radius * Math.Sin(originLatRad) / (ellipsoid.a * Math.Cos(latRad));
            return result;
        }
    }
}
