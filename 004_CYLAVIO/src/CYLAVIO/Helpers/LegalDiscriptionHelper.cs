/*
 * Turns a polyline into a legal-description string. Starting at vertex 0, it walks every segment
 * in order, closing back to vertex 0, and appends one clause per segment, then a closing clause
 * with the rounded area. Straight segments use the bearing and distance from GetBearing. Bulged
 * segments also use GetDirectionName and GetArcProperties for the sector name, radius and delta
 * angle. The start point is carried between iterations, so each clause begins where the one before
 * ended. GetCurrentDateTimeString stands apart and formats the local clock.
 */
using System;
using System.Linq;
using LanlaZa.DatabaseServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using LanlaZa.ApplicationServices;

namespace CYLAVIO.Helpers
{
    public static class LegalDiscriptionHelper
    {
        public static string GetLegalDiscription(Teigha.DatabaseServices.Polyline pl)
        {
            // Starts with a single space, so the text always begins with one.
            string legalDescription = " ";
            Teigha.Geometry.Point3d startPoint = pl.GetPoint3dAt(0);
    
            #region Legal Description

            // The coordinates go out Y first, then X, each rounded to two decimals.
            legalDescription += string.Format("COMMENCING AT THE CORNER OF THE PARCEL IN SURVEY PLAN A, {0} BY {1}",
                                     Math.Round(startPoint.Y, 2),
                                     Math.Round(startPoint.X, 2));

            //To get line segment bearings, lengths and legal description
            for (int i = 1; i < pl.NumberOfVertices + 1; i = i + 1)
            {

                Teigha.Geometry.Point3d nextPoint;
                string direction = "";

                // With i running from 1 to NumberOfVertices inclusive, every pass but the last
                // ends at vertex i and the last ends at vertex 0, so a 4-vertex polyline yields
                // four clauses, the fourth closing the figure.
                if (i < pl.NumberOfVertices)
                {
                    direction = " THENCE ";
                    nextPoint = pl.GetPoint3dAt(i);
                }
                else
                {
                    direction = " THENCE ";
                    nextPoint = pl.GetPoint3dAt(0);
                }

                double length = Math.Round(startPoint.DistanceTo(nextPoint), 2);
                string lenghtInFe = length.ToString();
                var lineData = GetBearing(startPoint, nextPoint);
                string bearing = lineData.Bearing;
                double bearingAngle = lineData.BearingAngle;

                // The bulge stored at vertex i-1 shapes the segment leaving that vertex; zero
                // means a straight line.
                double bulge = pl.GetBulgeAt(i - 1);
                if (bulge == 0.0)
                {
                    legalDescription = legalDescription + " BEARING " + bearing + " A DISTANCE OF " + lenghtInFe +
                                       " m, " + direction;
                }
                else
                {
                    string directionName = GetDirectionName(bearingAngle);
                    // Equal X values fall to "Westerly".
                    string direction1 = startPoint.X < nextPoint.X ? "Easterly" : "Westerly";
                    double radius;
                    string arcDelta;


                    GetArcProperties(startPoint, nextPoint, bulge, out radius,
                        out arcDelta);
                  
                    string radiusInFe = Math.Round(radius, 2).ToString();
                    // The arc length comes from the polyline's own distances; for the segment back
                    // to vertex 0 the end's distance is smaller, so adding the total length wraps
                    // it to a positive span.
                    double curveLength = pl.GetDistAtPoint(nextPoint) - pl.GetDistAtPoint(startPoint);
                    if (curveLength < 0) curveLength += pl.Length;
                    double lengthAlongCurve = Math.Round(curveLength, 2);

                    legalDescription += string.Format(
                        "{1} ALONG THE ARC OF A CURVE TO THE {0}, CHORD BEARING {3} WITH A RADIUS OF {2} m / A CHORD LENGTH OF {4} m, HAVING A LENGTH ALONG THE CURVE OF {6} m ALONG DELTA ANGLE OF {5},{7}",
                        directionName, direction1, radiusInFe, bearing, lenghtInFe, arcDelta, lengthAlongCurve, direction);
                }
                // Carrying the end point forward makes it the next segment's start.
                startPoint = nextPoint;
            }
            // The rounded area is written twice in the closing clause, once in parentheses.
            double area = Math.Round(pl.Area, 2);
            string feetArea = area.ToString() + " Sq.Meter";
            string metersArea = area.ToString() + " Sq.Meter";
            legalDescription += "THE RESERVING OF A RIGHT-OF-WAY 3.5 METERS WIDE IN PLAN 2387AP/ALL BEARINGS ARE BASED ON UTM GRID NORTH / ALL ROTATIONS ARE COUNTERCLOCKWISE / ALL DELTA ANGLES ARE MAGNITUDES / CONTAINING " +
                    feetArea + " (" +
                    metersArea + ") SAID PARCEL BEING THE RESULTANT PARCEL IN PLAN A / ";
            #endregion

            return legalDescription;
        }

        /// <summary>
        /// Returns the quadrant letter plus a degrees-minutes-seconds string, and the raw azimuth
        /// in degrees clockwise from +Y, in the range 0 to 360.
        /// </summary>
        public static (string Bearing, double BearingAngle) GetBearing(Teigha.Geometry.Point3d startPoint, Teigha.Geometry.Point3d endPoint)
        {
            var dX = endPoint.X - startPoint.X;
            var dY = endPoint.Y - startPoint.Y;

            //since bearings start from north, x and y are swapped in atan2

            var _bearing = System.Math.Atan2(dX, dY) * (180 / Math.PI);
            // Atan2 gives -180 to 180; adding 360 to negatives maps the result into 0 to 360, so
            // dX=-1, dY=1 gives -45, stored as 315.
            if (_bearing < 0) _bearing += 360;

            string Direction;
            double angle;

            // Each quarter gets a letter and an angle folded into 0 to 90: dX=1, dY=-1 gives 135,
            // so the letter is "E" with 180-135 = 45, printed "E45°0′0″".
            if (_bearing >= 0 && _bearing < 90)
            {
                Direction = "N";
                angle = _bearing;
            }
            else if (_bearing >= 90 && _bearing < 180)
            {
                Direction = "E";
                angle = 180 - _bearing;
            }
            else if (_bearing >= 180 && _bearing < 270)
            {
                Direction = "S";
                angle = _bearing - 180;
            }
            else
            {
                Direction = "W";
                angle = 360 - _bearing;
            }

            int degree = (int)Math.Floor(angle);
            double reminder = (angle - degree) * 60;
            int minutes = (int)Math.Floor(reminder);

            double sec = (reminder - minutes) * 60;
            int floorSec = (int)Math.Round(sec);
            // Rounding the seconds can reach 60, which carries into minutes and then degrees:
            // 10.99999° gives 10°, 59 minutes and 59.964 seconds, which rounds to 60 and ends as
            // 11°0′0″.
            if (floorSec == 60)
            {
                floorSec = 0;
                minutes += 1;
            }
            if (minutes == 60)
            {
                minutes = 0;
                degree += 1;
            }
            string dms = string.Format("{0}°{1}′{2}″", degree, minutes, floorSec);
            return (Direction + dms, _bearing);
        }






        /// <summary>
        /// Splits the circle into eight 45° sectors centred on the compass points; 337.5 and above,
        /// and anything outside 0 to 360, falls back to NORTH.
        /// </summary>
        public static string GetDirectionName(double bearingAngle)
        {
            if (bearingAngle >= 0 && bearingAngle < 22.5)
                return "NORTH";
            else if (bearingAngle >= 22.5 && bearingAngle < 67.5)
                return "NORTHEAST";
            else if (bearingAngle >= 67.5 && bearingAngle < 112.5)
                return "EAST";
            else if (bearingAngle >= 112.5 && bearingAngle < 157.5)
                return "SOUTHEAST";
            else if (bearingAngle >= 157.5 && bearingAngle < 202.5)
                return "SOUTH";
            else if (bearingAngle >= 202.5 && bearingAngle < 247.5)
                return "SOUTHWEST";
            else if (bearingAngle >= 247.5 && bearingAngle < 292.5)
                return "WEST";
            else if (bearingAngle >= 292.5 && bearingAngle < 337.5)
                return "NORTHWEST";
            else
                return "NORTH";
        }

        /// <summary>
        /// Derives the radius and central angle from the chord and the bulge, which is the tangent
        /// of a quarter of the arc's angle.
        /// </summary>
        public static void GetArcProperties(Teigha.Geometry.Point3d startPoint, Point3d endPoint, double bulge,
        out double radius, out string angleDMS)
        {

            //Calculate radius: https://math.stackexchange.com/a/2100052
            var d = startPoint.DistanceTo(endPoint);
            // Only the bulge's magnitude counts, so both turning directions give the same result;
            // bulge 1 gives delta = π, a half circle.
            var delta = 4 * Math.Atan(Math.Abs(bulge));
            // The radius is half the chord over the sine of half the angle: chord 10 with bulge 1
            // gives 10 / (2·1) = 5.
            radius = d / (2 * Math.Sin(delta / 2));

            //angle in Degree Minute Second
            double angle = delta * (180 / Math.PI);
            int degree = (int)Math.Floor(angle);
            double reminder = (angle - degree) * 60;
            int minutes = (int)Math.Floor(reminder);

            // Seconds are rounded here and carried into minutes and degrees the same way
            // GetBearing does it.
            double sec = Math.Round((reminder - minutes) * 60);
            if (sec == 60)
            {
                sec = 0;
                minutes += 1;
            }
            if (minutes == 60)
            {
                minutes = 0;
                degree += 1;
            }
            angleDMS = string.Format("{0}°{1}′{2}″", degree, minutes, sec);
        }

        /// <summary>
        /// Formats the local time as two-digit day, month and year separated by dots, then 24-hour
        /// time and a trailing space.
        /// </summary>
        public static string GetCurrentDateTimeString()
        {
            DateTime theDate = DateTime.Now;
            return theDate.ToString("dd.MM.yy HH:mm ");
        }
    }
}
