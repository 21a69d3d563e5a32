using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Extensions {

    public static partial class PolylineExtension {
        /// <summary>
        /// Projects the point onto the polyline and inserts a vertex there, splitting an arc's
        /// bulge so both pieces stay on the original arc; idx receives the new vertex index only
        /// when a vertex is actually added.
        /// </summary>
        public static Polyline AddVertex(this Polyline pline, Point3d point, ref int idx) {
            point = pline.GetClosestPointTo(point, false);
            var newPar = pline.GetParameterAtPoint(point);
            var par = (int)newPar;
            // A whole-number parameter means the point already sits on a vertex, so nothing is
            // inserted and idx is left unchanged.
            if (newPar == par) return pline;
            var bulge = pline.GetBulgeAt(par);
            var plane = new Plane(Point3d.Origin, pline.Normal);
            if (bulge == 0) {
                pline.AddVertexAt(par + 1, point.Convert2d(plane), 0, 0, 0);
            } else {
                //atan of the bulge is a quarter of the angle spanned by the segment
                double theta = Math.Atan(bulge);
                //fraction part of paramPoint corresponds to segment length (not arc length because arc segment can have different bulge)
                //both new vertices are on arc
                //theta corresponds to par-par+1 segment

                var bulgeParam = newPar - par;
                // The sweep is split in proportion to the parameter fraction, e.g. bulge 1 (theta
                // = pi/4) at fraction 0.25 gives pi/16 before the point and 3pi/16 after it.
                var thetaPar = theta * bulgeParam;
                double theta1 = theta - thetaPar;
                // The new vertex carries the remaining part of the arc, so it must be inserted
                // before the bulge at par is overwritten.
                pline.AddVertexAt(par + 1, point.Convert2d(plane), Math.Tan(theta1), 0, 0);
                pline.SetBulgeAt(par, Math.Tan(thetaPar));
            }
            idx = par + 1;
            return pline;
        }

        /// <summary>
        /// Same as the overload with idx, without reporting where the vertex went.
        /// </summary>
        public static Polyline AddVertex(this Polyline pline, Point3d point) {
            point = pline.GetClosestPointTo(point, false);
            var newPar = pline.GetParameterAtPoint(point);
            var par = (int)newPar;
            if (newPar == par) return pline;
            var bulge = pline.GetBulgeAt(par);
            var plane = new Plane(Point3d.Origin, pline.Normal);
            if (bulge == 0) {
                pline.AddVertexAt(par + 1, point.Convert2d(plane), 0, 0, 0);
            } else {
                //atan of the bulge is a quarter of the angle spanned by the segment
                double theta = Math.Atan(bulge);
                //fraction part of paramPoint corresponds to segment length (not arc length because arc segment can have different bulge)
                //both new vertices are on arc
                //theta corresponds to par-par+1 segment

                var bulgeParam = newPar - par;
                var thetaPar = theta * bulgeParam;
                double theta1 = theta - thetaPar;
                pline.AddVertexAt(par + 1, point.Convert2d(plane), Math.Tan(theta1), 0, 0);
                pline.SetBulgeAt(par, Math.Tan(thetaPar));
            }
            return pline;
        }
        /// <summary>
        /// Returns the index of an existing vertex within 0.0001 of the projected point; otherwise
        /// inserts one and returns its index.
        /// </summary>
        public static int InsertNodeAt(this Polyline pl, Point3d pickedPoint) {
            var nearPoint = pl.GetClosestPointTo(pickedPoint, false);

            //Den aktuellen Punkt auf der Polylinie bestimmen
            double prm1 = pl.GetParameterAtPoint(nearPoint);

            //Den ganzzahlingen Wert des aktuellen Punkts bzw. der vorigen Stelle bestimmen
            int intPrm1 = (int)Math.Floor(prm1);

            //Die nachfolgende Stelle bestimmen
            int intPrm2 = (int)Math.Ceiling(prm1);

            double frac;
            //Alle Punkte abarbeiten

            int insertPos;
            for (int i = 0; i < pl.NumberOfVertices; i++) {
                var node = pl.GetPoint3dAt(i);
                if (node.IsEqualTo(nearPoint, new Tolerance(0.0001, 0.0001))) {
                    return i;
                }
            }

            // Reached only when no vertex matched, so prm1 is expected to have a non-zero fraction
            // and intPrm2 = intPrm1 + 1.
            frac = prm1 - intPrm1;
            insertPos = intPrm2;
            using (Polyline newPoly = new Polyline()) {
                // Punkte vor dem Einfügepunkt übernehmen
                for (int i = 0; i <= intPrm1; i++) {
                    newPoly.AddVertexAt(i, pl.GetPoint2dAt(i), pl.GetBulgeAt(i), 0, 0);
                }
                //Der neue Punkt wird nur zum Teil verwendet - frac zählt
                double bulge = pl.GetBulgeAt(intPrm1);
                // GetBulgeAtFraction works on the absolute bulge, so the sign is restored here to
                // keep the arc direction.
                double arc1 = Math.Sign(bulge) * GetBulgeAtFraction(bulge, frac);
                double arc2 = Math.Sign(bulge) * GetBulgeAtFraction(bulge, 1 - frac);
                newPoly.SetBulgeAt(intPrm1, arc1);
                // Only X and Y of the projected point are used for the new vertex.
                newPoly.AddVertexAt(insertPos, new Point2d(nearPoint.X, nearPoint.Y), arc2, 0, 0);
                for (int i = insertPos; i < pl.NumberOfVertices; i++) {
                    newPoly.AddVertexAt(i + 1, pl.GetPoint2dAt(i), pl.GetBulgeAt(i), 0, 0);
                }

                // The source gains one vertex at its end so it has as many slots as newPoly; the
                // copy loop below then overwrites every point and bulge.
                if (pl.NumberOfVertices < newPoly.NumberOfVertices) pl.AddVertexAt(newPoly.NumberOfVertices - 1, newPoly.GetPoint2dAt(newPoly.NumberOfVertices - 1), 0, 0, 0);

                //Punkte und Krümmung zuordnen
                for (int i = 0; i < newPoly.NumberOfVertices; i++) {
                    pl.SetPointAt(i, newPoly.GetPoint2dAt(i));
                    pl.SetBulgeAt(i, newPoly.GetBulgeAt(i));
                }
            }
            return insertPos;
        }

        /// <summary>
        /// Returns the unsigned bulge of the part of an arc covering the given fraction of its
        /// sweep; near-zero bulges count as straight and give 0.
        /// </summary>
        public static double GetBulgeAtFraction(double bulge, double fraction) {
            if (Math.Abs(bulge) < 0.0000000000001) return 0;
            //bulge is tan of theta/4 where theta is an angle spanned by the segment
            //angle of new point should be the same, but theta will split to two segments
            double theta = Math.Atan(Math.Abs(bulge)) * 4;
            //fraction part of paramPoint corresponds to segment length (not arc length because arc segment can have different bulge)
            //both new vertices are on arc
            //theta corresponds to par-par+1 segment

            var thetaPar = theta * fraction;
            double theta1 = thetaPar;
            // A bulge is tan of a quarter of the sweep, e.g. bulge 1 (sweep pi) at fraction 0.5
            // gives tan(pi/8), about 0.414.
            return Math.Tan(theta1 / 4);
        }
        /// <summary>
        /// Unlike InsertNodeAt, this does not look for an existing vertex first and stores the
        /// picked point itself rather than its projection.
        /// </summary>
        public static int insertNode(this Polyline pl, Point3d p) {
            Point3d prm2 = new Point3d();
            int insertPos;
            prm2 = new Point3d(p.X, p.Y, p.Z);
            prm2 = pl.GetClosestPointTo(prm2, false);
            var prm1 = pl.GetParameterAtPoint(prm2);
            var intPrm1 = (int)Math.Floor(prm1);
            if (prm1 == intPrm1) return intPrm1;
            var intPrm2 = (int)Math.Ceiling(prm1);
            //frac is the fraction of the segment lenght
            double frac = prm1 - intPrm1;
            insertPos = intPrm2;
            using (Polyline bak = new Polyline()) {
                //copy the vertices before the new node
                for (int i = 0; i <= intPrm1; i++) {
                    bak.AddVertexAt(i, pl.GetPoint2dAt(i), pl.GetBulgeAt(i), 0, 0);
                }
                // getBulgeAtLoc returns an unsigned value, so the sign of the original bulge is
                // reapplied to both halves.
                double arc1 = Math.Sign(pl.GetBulgeAt(intPrm1)) * getBulgeAtLoc(pl.GetBulgeAt(intPrm1), frac);
                double arc2 = Math.Sign(pl.GetBulgeAt(intPrm1)) * getBulgeAtLoc(pl.GetBulgeAt(intPrm1), 1 - frac);

                //Insert the new node
                bak.SetBulgeAt(intPrm1, arc1);
                bak.AddVertexAt(insertPos, new Point2d(p.X, p.Y), arc2, 0, 0);
                //copy the rest
                for (int i = insertPos; i < pl.NumberOfVertices; i++) {
                    bak.AddVertexAt(i + 1, pl.GetPoint2dAt(i), pl.GetBulgeAt(i), 0, 0);
                }

                // Grows the source by one vertex so the loop below can rewrite every slot in
                // place.
                if (pl.NumberOfVertices < bak.NumberOfVertices) pl.AddVertexAt(bak.NumberOfVertices - 1, bak.GetPoint2dAt(bak.NumberOfVertices - 1), 0, 0, 0);

                for (int i = 0; i < bak.NumberOfVertices; i++) {
                    pl.SetPointAt(i, bak.GetPoint2dAt(i));
                    pl.SetBulgeAt(i, bak.GetBulgeAt(i));
                }
            }
            return insertPos;
        }

        /// <summary>
        /// Same result as GetBulgeAtFraction without the near-zero shortcut; a zero bulge still
        /// gives tan(0) = 0.
        /// </summary>
        public static double getBulgeAtLoc(double bulge, double div) {
            double r = 0.0;

            double theta = Math.Abs(Math.Atan(Math.Abs(bulge))) * 4;
            double thetaDiv = div * theta;
            r = Math.Tan(thetaDiv / 4);

            return (r);
        }

        /// <summary>
        /// Builds a new polyline from startPt to endPt; the points are expected to lie on the
        /// polyline with startPt before endPt.
        /// </summary>
        public static Polyline GetPolylineSegment(this Polyline poly, Point3d startPt, Point3d endPt) {
            var startParam = poly.GetParameterAtPoint(startPt);
            var endParam = poly.GetParameterAtPoint(endPt);
            var result = new Polyline();
            int startIndex = (int)Math.Floor(startParam);
            // The partial first piece is added only when startPt falls before the last vertex,
            // because a following vertex is needed.
            if (startIndex < poly.NumberOfVertices - 1 && startParam != startIndex) {
                var segStart = poly.GetPoint2dAt(startIndex);
                var segEnd = poly.GetPoint2dAt(startIndex + 1);
                double segBulge = poly.GetBulgeAt(startIndex);
                double startBulge = ComputeArcSweep(segStart, segEnd, startPt, segBulge);
                result.AddVertexAt(0, new Point2d(startPt.X, startPt.Y), startBulge, 0, 0);
            }
            // Copies the whole vertices strictly inside the range, plus any vertex that coincides
            // with a whole-number end parameter.
            for (int i = (int)Math.Ceiling(startParam); i <= Math.Floor(endParam); ++i) {
                result.AddVertexAt(result.NumberOfVertices, poly.GetPoint2dAt(i), poly.GetBulgeAt(i), 0, 0);
            }
            int endIndex = (int)Math.Floor(endParam);
            // The end point is added only when a segment follows it.
            if (endIndex < poly.NumberOfVertices - 1 && endParam != endIndex) {
                var segStart = poly.GetPoint2dAt(endIndex);
                var segEnd = poly.GetPoint2dAt(endIndex + 1);
                double segBulge = poly.GetBulgeAt(endIndex);
                double endBulge = ComputeArcSweep(segStart, segEnd, endPt, segBulge);
                if (endIndex >= startParam && result.NumberOfVertices > 0)
                    result.SetBulgeAt(result.NumberOfVertices - 1, Math.Sign(segBulge) * GetBulgeAtFraction(segBulge, endParam - endIndex));
                result.AddVertexAt(result.NumberOfVertices, new Point2d(endPt.X, endPt.Y), endBulge, 0, 0);
            }
            return result;
        }
    }
}
