/*
 * Represents a profile as a list of points with a radial distance and a height, filled empty, from
 * a given list, or from the RLPairs of an LPROFILE. The setProperties overloads sort the points
 * and derive length and height statistics. setLabelPairs then fills LabelPairs from the points,
 * from heights interpolated at a fixed step up to length, or both, shifting each distance by
 * startRD. getIntDistPairs and getSlopePairs build per-segment labels at segment midpoints, and
 * interpolatePoints resamples the point list at a fixed step through getInterpolatedValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CYLAVIO.Models.Topography
{
    public partial class Profile
    {
        public List<profilePoint> prfpoints;
        /// <summary>
        /// Stays null until setLabelPairs runs, so getLabelPairs returns null before that call.
        /// </summary>
        public List<LabelPair> LabelPairs;

        /// <summary>
        /// Set by setProperties: the largest radial distance in two overloads, but the span from
        /// smallest to largest in the name overload.
        /// </summary>
        public double length { get; set; }
        public double zRange { get; set; }
        public double minZ { get; set; }
        public double maxZ { get; set; }
        public double VX { get; set; }
        public double HX { get; set; }
        public String name { get; set; }

        public double startRD { get; set; }
        public ProfileStyle style { get; set; }

        // Empty constructor
        public Profile()
        {
            prfpoints = new List<profilePoint>();
        }
        // Constructor with list of profilepoints
        public Profile(List<profilePoint> _prfPoints)
        {
            prfpoints = new List<profilePoint>();
            // Keeps the caller's list object itself, so adding to it through either reference
            // changes both until a sort replaces prfpoints with a new list.
            prfpoints = _prfPoints;
        }

        // Constructor with LProfile.
        public Profile(LPROFILE lpf)
        {
            prfpoints = new List<profilePoint>();
            foreach (RdElev re in lpf.RLPairs)
            {
                // Only offset and elevation are kept here, while the overload taking vx also
                // passes each pair's x and y.
                prfpoints.Add(new profilePoint(re.Offset, re.Elevation));
            }
        }

        public Profile (LPROFILE lpf, double vx)
        {
            prfpoints = new List<profilePoint>();
            foreach (RdElev re in lpf.RLPairs)
            {
                prfpoints.Add(new profilePoint(re.Offset, re.Elevation, re.x, re.y));
            }
            this.VX = vx;
        }

        /// <summary>
        /// Index 0 labels the points, 1 labels interpolated heights every interval plus the end, 2
        /// does both, and any other index leaves an empty list. Uses length, so setProperties must
        /// run first.
        /// </summary>
        public void setLabelPairs (double interval, int index)
        {
            this.LabelPairs = new List<LabelPair>();
            LabelPairs.Clear();

            if (index == 0)
            {
                foreach(profilePoint pp in prfpoints)
                {
                    double y = pp.Height;
                    // Adding startRD turns the point's relative distance into the chainage shown
                    // on the label.
                    LabelPairs.Add (new LabelPair (pp.RadialDistance + this.startRD, y));
                }
            }
            else if (index == 1)
            {
                // With length 25 and interval 10 this samples 0, 10 and 20, and the line after the
                // loop adds 25. With length 20 the end value 20 is labelled twice.
                for (double x = 0.0; x <= length; x += interval)
                {
                    double y = InterpolateElevation(x);
                    LabelPairs.Add(new LabelPair(x + this.startRD, y));
                }
                // Add last point, possibly without interval match. 
                double lastY = InterpolateElevation(this.length);
                LabelPairs.Add(new LabelPair(this.length + this.startRD, lastY));
                return;
            }
            else if (index == 2)
            {
                foreach (profilePoint pp in prfpoints)
                {
                    double y = pp.Height;
                    LabelPairs.Add(new LabelPair(pp.RadialDistance + this.startRD, y));
                }

                for (double x = 0.0; x <= length; x += interval)
                {
                    double y = InterpolateElevation(x);
                    LabelPairs.Add(new LabelPair(x + this.startRD, y));
                }
                double lastY = InterpolateElevation(this.length);
                LabelPairs.Add(new LabelPair(this.length + this.startRD, lastY));
                return;
            }
        }


 
        /// <summary>
        /// Returns the list built by the last setLabelPairs call.
        /// </summary>
        public List<LabelPair> getLabelPairs(double interval)
        {
            return LabelPairs;
       }

        public List<LabelPair> getIntDistPairs ()
        {
            var pairs = new List<LabelPair>();

            // First throws on an empty point list, and a single point gives an empty result.
            double lastRd = prfpoints.First().RadialDistance;
            

            // Gives one label per interval between consecutive points. With distances 0, 5, 10,
            // 15 it gives (2.5, 5), (7.5, 5) and (12.5, 5), and the label sits at the midpoint.
            for (int i = 1; i < prfpoints.Count; i++)
            {
                double currentRd = prfpoints[i].RadialDistance;
                double currentDist = currentRd - lastRd;
                double xr = (lastRd + currentRd) / 2;
                pairs.Add(new LabelPair(xr, currentDist));
                lastRd = currentRd;
            }
            return pairs;
        }

        // Get slope pairs - horizontal distance and resulting slope in %.
        public List<LabelPair> getSlopePairs()
        {
            var pairs = new List<LabelPair>();

            double lastZ = prfpoints.First().Height;
            double lastRd = prfpoints.First().RadialDistance;


            // Takes each pair of consecutive points. With points at 0, 10, 20 and heights 100,
            // 100, 102 it gives 0% labelled at x = 5 and 20% labelled at x = 15.
            for (int i = 1; i < prfpoints.Count; i++)
            {
                double currentRd = prfpoints[i].RadialDistance;
                double currentZ = prfpoints[i].Height;
                double dZ = currentZ - lastZ;
                double dRd = currentRd - lastRd;

                // Two points at the same distance make dRd zero, which yields an infinite or NaN
                // slope rather than an exception.
                double slope = (dZ / dRd * 100);
                double xr = (lastRd + currentRd) / 2;
                pairs.Add(new LabelPair(xr, slope));
                
                lastRd = currentRd;
                lastZ = currentZ;
            }
            return pairs;
        }

        public double InterpolateElevation (double targetRD)
        {
            // Sorts a copy on every call, so the result does not depend on whether setProperties
            // has sorted prfpoints.
            List<profilePoint> points = prfpoints.OrderBy(p => p.RadialDistance).ToList();

            profilePoint before = null;
            profilePoint after = null;

            
            // Leaves before as the last point at or below the target and after as the first point
            // at or above it. An exact match sets both to the same point.
            foreach (var point in points)
            {
                if (point.RadialDistance <= targetRD)
                {
                    before = point;
                }
                
                if (point.RadialDistance >= targetRD)
                {
                    after = point;
                    break;
                }
            }

            // A target below the first point returns the first height, and one beyond the last
            // point returns the last height, so there is no extrapolation. An empty list makes
            // First throw here.
            if (before == null)
                return points.First().Height;
            else if (after == null)
                return points.Last().Height;
            // With points (0, 100) and (10, 110) and a target of 4, factor is 0.4 and the result
            // is 104. On an exact match the division is 0/0, and the next check sets factor to 1
            // so that point's height comes back.
            double factor = (targetRD - before.RadialDistance) / (after.RadialDistance - before.RadialDistance);
            if (double.IsInfinity(factor) || double.IsNaN(factor))
                factor = 1;
            return before.Height + factor * (after.Height - before.Height);
        }

        public void setProperties()
        {
            // The sort is needed because InterpolateElevation, getInterpolatedValue,
            // getIntDistPairs and getSlopePairs walk points in order.
            prfpoints = prfpoints.OrderBy(p => p.RadialDistance).ToList();
            length = prfpoints.Max(p => p.RadialDistance);
            // Only maxZ and zRange are rounded up. Heights 100.2 to 103.5 give maxZ 104, minZ
            // 100.2 and zRange ceil(3.3) = 4.
            maxZ = Math.Ceiling(prfpoints.Max(p => p.Height));
            minZ = prfpoints.Min(p => p.Height);
            zRange = Math.Ceiling(prfpoints.Max(p => p.Height) - prfpoints.Min(p => p.Height));


        }
        public void setProperties (double startCh)
        {
            prfpoints = prfpoints.OrderBy(p => p.RadialDistance).ToList();
            startRD = startCh;
            length = prfpoints.Max(p => p.RadialDistance);
            maxZ = Math.Ceiling(prfpoints.Max(p => p.Height));
            minZ = prfpoints.Min(p => p.Height);
            zRange = Math.Ceiling(prfpoints.Max(p => p.Height) - prfpoints.Min(p => p.Height));
        }

        /// <summary>
        /// Unlike the other overloads, this one neither sorts the points nor sets startRD.
        /// </summary>
        public void setProperties(String name)
        {
            this.length = prfpoints.Max(p => p.RadialDistance) - prfpoints.Min(p => p.RadialDistance);
            maxZ = Math.Ceiling(prfpoints.Max(p => p.Height));
            minZ = prfpoints.Min(p => p.Height);
            zRange = Math.Ceiling(prfpoints.Max(p => p.Height) - prfpoints.Min(p => p.Height));

            this.name = name;
        }

        public void interpolatePoints (double intv, bool add)
        {
            this.prfpoints = prfpoints.OrderBy(p => p.RadialDistance).ToList();
            List<profilePoint> newPoints = new List<profilePoint>();

            double minRD = prfpoints.Min(p => p.RadialDistance);
            double maxRD = prfpoints.Max(p => p.RadialDistance);

            double currentRD = minRD;

            // With minRD 0, maxRD 25 and intv 10, the points are 0, 10 and 20, and 25 is not
            // added. Repeated addition of a fractional intv can also drift past maxRD and lose the
            // last step.
            while (currentRD <= maxRD)
            {
                double z = getInterpolatedValue(prfpoints, currentRD);
                newPoints.Add(new profilePoint(currentRD, z));
                currentRD += intv;
            }
            prfpoints = new List<profilePoint>();
            prfpoints.AddRange(newPoints);
        }

        public void interpolatePoints(double intv)
        {
            this.prfpoints = this.prfpoints.OrderBy(p => p.RadialDistance).ToList();
            List<profilePoint> newPoints = new List<profilePoint>();

            double minRD = prfpoints.Min(p => p.RadialDistance);
            double maxRD = prfpoints.Max(p => p.RadialDistance);

            double currentRD = minRD;

            while (currentRD <= maxRD)
            {
                double z = getInterpolatedValue(prfpoints, currentRD);
                newPoints.Add(new profilePoint(currentRD, z));
                currentRD += intv;
            }

            // Replaces the original points, so only the resampled points remain. With minRD 0,
            // maxRD 10 and intv 5, the points are at 0, 5 and 10.
            prfpoints = new List<profilePoint>();
            prfpoints.AddRange(newPoints);
        }

   

        public double getInterpolatedValue (List<profilePoint> prfPoints, double rd)
        {
            double theZ = 0.0;
            // Reads the instance's prfpoints and relies on it being sorted, which both
            // interpolatePoints overloads ensure. A point exactly at rd counts as pBefore.
            profilePoint pBefore = prfpoints.Where(p => p.RadialDistance <= rd).LastOrDefault();
            profilePoint pAfter = prfpoints.Where(p => p.RadialDistance > rd).FirstOrDefault();

            // Past the last point this returns the last height, and before the first point it
            // returns the first height.
            if (pAfter == null && pBefore != null) return pBefore.Height;
            if (pBefore == null && pAfter != null) return pAfter.Height;

            // Passes rd together with the distances and heights of the two bracketing points to
            // TriFace_Extensions.GetZ.
            theZ = CYLAVIO.Extensions.TriFace_Extensions.GetZ(rd, pBefore.RadialDistance, pAfter.RadialDistance, pBefore.Height, pAfter.Height);


            return theZ;



        }

        // The table rows the chainage and elevation labels are drawn in (the style's label indexes
        // DrawProfile reads).
        public void PROFILELABEL_ORDER_SET(int chainageRow, int elevationRow)
        {
            style.RDLabelIndex = chainageRow;
            style.ElevationLabelIndex = elevationRow;
        }
    }
}
