using Cad_App;
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;




namespace CYLAVIO.Models.Topography
{

    public partial class XSection : IDisposable


    {
        public void evaluateOffElevPairsFromTinNew(IEnumerable<ElementTriangle> triang)
        {

    

            double xsec_length = this.polyLinexSec.Length;
            this.setXsecLength(xsec_length);

            List<Point3d> pts_on_alignment = new List<Point3d>();
            Polyline new_polyline=new Polyline();
            Point3d start = new Point3d();
            Point3d end = new Point3d();

           

            try
            {
                // Create polyline from section line ponits in original order to
                // maintain CCW orientation

                // re-orient the new polyline in the same direction as the xsexction
                // we ned this for bankside eveluation uing the side method

                new_polyline.AddVertexAt(0, new Point2d(this.polyLinexSec.StartPoint.X, this.polyLinexSec.StartPoint.Y), 0, 0, 0);
                // This two-vertex polyline runs in the same direction as the section line so that
                // side tests on the intersections match the section's orientation.
                new_polyline.AddVertexAt(1, new Point2d(this.polyLinexSec.EndPoint.X, this.polyLinexSec.EndPoint.Y), 0, 0, 0);


                // Scan all triangles and find intersections with all sides of triangle



                // iterate the triangles in this collection and find the 
                // points on the alignment
                foreach (ElementTriangle tri in triang)
                {

                    // Each triangle can add several intersection points, and duplicates across
                    // shared edges are not removed at this stage.
                    List<Point3d> pts = getLineAlignmentIntersectionPoints(tri, new_polyline);

                    pts_on_alignment.AddRange(pts);

                  

                }

                start = new Point3d(this.polyLinexSec.StartPoint.X, this.polyLinexSec.StartPoint.Y, 0);
                end = new Point3d(this.polyLinexSec.EndPoint.X, this.polyLinexSec.EndPoint.Y, 0);

    

                using (Line line = new Line(start, end))
                {

                    double line_position_acc = 0;
             
                    foreach (var p in pts_on_alignment)
                    {

                

                        double triangle_elev = this.getTriangleForPoint(triang, new Point2d(p.X, p.Y));

                        // Only intersections whose triangle yields a usable elevation become
                        // pairs; the other marker values are dropped here.
                        if (triangle_elev != Constants.ELEV_UNDEFINED && triangle_elev != Constants.ELEV_INVALID && triangle_elev != Constants.ELEV_NODATA)
                        {

                            Point3d pt_on_line = line.GetClosestPointTo(p, false);

                            try
                            {
                                line_position_acc = line.StartPoint.DistanceTo(pt_on_line);
                            }
                            catch (Teigha.Runtime.Exception)
                            {
                                // A point whose distance cannot be measured is skipped rather than
                                // stopping the whole scan.
                                continue;
                            }

                            // Offsets are measured back from the end of the section line, so the
                            // start gets the full length. For example, with a length of 100, a
                            // point 30 from the start gets offset 70.
                            offElv offset_elev = new offElv(xsec_length - line_position_acc, triangle_elev);
                            offset_elev.setXY(p.X, p.Y);
                            // Collect all points that are inside the triangle
                            this.alluvium_ant_xsecs.Add(offset_elev);

                        }
                    }

                    // add the end point of the section line
                    line_position_acc = line.EndParam;
                    // For a Line the end parameter equals its length, so the end point gets offset
                    // length minus EndParam, which is 0.
                    Point3d pt_at = line.GetPointAtParameter(line.EndParam);
                    double elev_at = this.getTriangleForPoint(triang, new Point2d(pt_at.X, pt_at.Y));

                    if (elev_at != Constants.ELEV_UNDEFINED && elev_at != Constants.ELEV_INVALID && elev_at != Constants.ELEV_NODATA)
                    {
                        offElv end_point = new offElv(xsec_length - line_position_acc, elev_at);
                        end_point.setXY(pt_at.X, pt_at.Y);
                        this.alluvium_ant_xsecs.Add(end_point);
                    }

                    // add the mid point of the section line
                    line_position_acc = line.EndParam / 2;
                    // The midpoint is taken at half the end parameter, so its offset is half the
                    // length.
                    pt_at = line.GetPointAtParameter(line_position_acc);
                    elev_at = this.getTriangleForPoint(triang, new Point2d(pt_at.X, pt_at.Y));

                    if (elev_at != Constants.ELEV_UNDEFINED && elev_at != Constants.ELEV_INVALID && elev_at != Constants.ELEV_NODATA)
                    {
                        offElv mid_point = new offElv(xsec_length - line_position_acc, elev_at);
                        mid_point.setXY(pt_at.X, pt_at.Y);
                        this.alluvium_ant_xsecs.Add(mid_point);
                    }

                    // add the start point of the section line
                    line_position_acc = 0;
                    pt_at = line.GetPointAtParameter(line_position_acc);
                    elev_at = this.getTriangleForPoint(triang, new Point2d(pt_at.X, pt_at.Y));

                    if (elev_at != Constants.ELEV_UNDEFINED && elev_at != Constants.ELEV_INVALID && elev_at != Constants.ELEV_NODATA)
                    {
                        offElv start_point = new offElv(xsec_length - line_position_acc, elev_at);
                        start_point.setXY(pt_at.X, pt_at.Y);
                        this.alluvium_ant_xsecs.Add(start_point);
                    }

                    // With too few pairs this returns early, so the pairs stay unsorted and the
                    // bank values below are not updated. The finally block still disposes the
                    // polyline.
                    if (this.alluvium_ant_xsecs.Count < Constants.MIN_AREAS_TO_SPLIT)
                        return;

                    // lets fixhole so that the topline is copied closer to the start so that bank full analysis
                    // makes more sense.
                    this.addFixholePoints();
                }

                if (this.alluvium_ant_xsecs.Count > 0)
                {
                    // Sorting by elevation first means the grouping below keeps, for each
                    // offset and elevation, the pair that came first in collection order. Pairs
                    // sharing both offset and elevation collapse to one.
                    this.alluvium_ant_xsecs = this.alluvium_ant_xsecs.OrderBy(o => o.elev).ToList();

                    this.alluvium_ant_xsecs = this.alluvium_ant_xsecs
       
        .GroupBy(obj => new { obj.offset, obj.elev })  // Group by offset and elevation
        .Select(group => group.First())  // Select the first item in each group
        .ToList();
                }

                if (this.alluvium_ant_xsecs.Count > 0)
                {
                    // now the bank height. This is how we handle it for single line xsections
                    this.bankfull_height_ant = this.alluvium_ant_xsecs.Max(o => o.elev) - this.alluvium_ant_xsecs.Min(o => o.elev);
                    // Width spans the extreme offsets. For example, offsets 12 to 87 give a width
                    // of 75.
                    this.bankfull_width_ant = this.alluvium_ant_xsecs.Max(o => o.offset) - this.alluvium_ant_xsecs.Min(o => o.offset);

                    this.setBankOffsetAtBaseOfBank_ant(this.alluvium_ant_xsecs.Min(o => o.offset));
                    this.setBankOffset_ant(this.alluvium_ant_xsecs.Max(o => o.offset));

                    // set the chanel shape
                    this.setBankElevationAtBaseOfBank_ant(Math.Round(this.bankfull_height_ant, 2) - 0.0001);
                }


              
            }
            finally
            {
                // Dispose of unmanaged resources.
                if (new_polyline != null) new_polyline.Dispose();
            }
        }


        public void setLabelPairs(double interval)
        {
            // Initialize the LabelPairs list
            LabelPairs = new List<LabelPair>();
            LabelPairs.Clear();

            // A zero or negative step would never reach the loop bounds, so the label list is left
            // empty.
            if (interval <= 0)
                return;

            // Compute bounds
            double maxElev = alluvium_ant_xsecs.Max(o => o.elev);


            // Loop through the range with the specified interval
            for (double start = 0; start <= maxElev; start += interval)
            {
                double offset = getOffsetForElevationNew(start);
                LabelPairs.Add(new LabelPair(start,offset));
            }

            double min_elev = alluvium_ant_xsecs.Min(o => o.elev);
            double lowest_label = Math.Floor(min_elev);

            double new_offset;



            // Negative labels run down to floor(min_elev). For example, a minimum of -1.3 and an
            // interval of 0.5 give -0.5, -1.0, -1.5 and -2.0. When min_elev is 0 or above, this
            // loop adds nothing.
            for (double start = -interval; start >= lowest_label; start -= interval)
            {
                double offset = getOffsetForElevationNew(start);
                LabelPairs.Add(new LabelPair(start, offset));
            }




            // add the bankfull elev and width
            double width = getOffsetForElevationNew(maxElev);
            // The top and lowest elevations are appended even when they equal an interval label,
            // so a value can appear twice.
            LabelPairs.Add(new LabelPair(maxElev, width));

            // add the lowest elevation
            new_offset = min_elev;
            width = getOffsetForElevationNew(new_offset);
            LabelPairs.Add(new LabelPair(new_offset, width));



        }



    }

}
