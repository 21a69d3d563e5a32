/*
 * A drag-preview jig: it draws a three-vertex polyline over a given line (start, end, start). On
 * each cursor sample it measures the cursor's signed perpendicular distance from that line and
 * moves the middle vertex to the line's end point, shifted sideways by that distance. Sampler
 * stores the shifted point and the distance, Update then writes the point into the polyline, and
 * GetOffset returns the last distance afterwards. Dispose disposes the line passed to the
 * constructor, so the jig takes ownership of it.
 */
using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    /// <summary>
    /// Line Parallel to User Input
    /// </summary>
    internal class LineOffsetJig : LanlaZa.EditorInput.EntityJig, IDisposable
    {
        private Point3d currentPnt;
        private Point3d savePoint;
        private Line cline;
        private Plane pln;
        private double distToLine;

        /// <summary>
        /// Vertices 0 and 2 both sit at the line's start, and only vertex 1 moves later, so the
        /// preview is a two-segment path from the start out to the moving point and back. Only the
        /// X and Y of the line's points are kept.
        /// </summary>
        public LineOffsetJig(Line L, Matrix3d wcs) : base(new Polyline())
        {
            Point3d plnOrigin = new Point3d(218, 144, 2);
            Vector3d plnVector = new Vector3d(0.0, 0.0, 1.0);
            plnVector = plnVector.TransformBy(wcs);
            pln = new Plane(plnOrigin, plnVector);

            cline = L;

            Polyline poly = this.Entity as Polyline;
            poly.SetDatabaseDefaults();
            poly.Normal = plnVector;

            poly.AddVertexAt(0, new Point2d(L.StartPoint.X, L.StartPoint.Y), bulge: 0, startWidth: 1, endWidth: 1);
            poly.AddVertexAt(1, new Point2d(L.EndPoint.X, L.EndPoint.Y), bulge: 0, startWidth: 1, endWidth: 1);
            poly.AddVertexAt(2, new Point2d(L.StartPoint.X, L.StartPoint.Y), bulge: 0, startWidth: 1, endWidth: 1);
        }

        protected override LanlaZa.EditorInput.SamplerStatus Sampler(LanlaZa.EditorInput.JigPrompts prompts)
        {
            /* 1 - Set default position to apply click to
             */
            LanlaZa.EditorInput.JigPromptPointOptions opt = new LanlaZa.EditorInput.JigPromptPointOptions();

            opt.UserInputControls = (LanlaZa.EditorInput.UserInputControls.GovernedByOrthoMode | LanlaZa.EditorInput.UserInputControls.Accept3dCoordinates | LanlaZa.EditorInput.UserInputControls.NoZeroResponseAccepted | LanlaZa.EditorInput.UserInputControls.DoNotUpdateCurrentValue);
            opt.UseBasePoint = true;
            opt.BasePoint = savePoint;

            opt.Message = "\nPause of Move on this Prompt for .5 Seconds To Use Plan and Project";

            LanlaZa.EditorInput.PromptPointResult res = prompts.AcquirePoint(opt);
            currentPnt = res.Value;

            // This comparison runs before the status check, so a repeated point reports NoChange
            // and skips the recomputation.
            if (savePoint == res.Value)
            {
                return LanlaZa.EditorInput.SamplerStatus.NoChange;
            }
            else if (res.Status == LanlaZa.EditorInput.PromptStatus.OK)
            {
                currentPnt = res.Value;

                // A separate copy is measured and then disposed in the finally block, which leaves
                // cline itself untouched.
                Line newLIne = new Line(cline.StartPoint, cline.EndPoint);
                try
                {
                    distToLine = ComputeOffset(res.Value, newLIne);
                    currentPnt = ComputeOffsetPoint(res.Value, newLIne, distToLine);
                }
                finally
                {
                    newLIne?.Dispose();
                }

                return LanlaZa.EditorInput.SamplerStatus.OK;
            } else
            return LanlaZa.EditorInput.SamplerStatus.Cancel;
        }

        protected override bool Update()
        {
            Polyline poly = this.Entity as Polyline;
            // Reads currentPnt as Sampler set it, and the Z value is dropped.
            poly.SetPointAt(1, new Point2d(currentPnt.X, currentPnt.Y));
            poly.Closed = false;

            return true;
        }


        public Entity GetEntity()
        {
            return this.Entity;
        }

        /// <summary>
        /// Writes the line as a*x + b*y + c = 0, divides by the length of (a, b), then negates the
        /// result. Example: start (0,0), end (10,0) and point (3,4) give a=0, b=-10, c=0, so the
        /// value is -40/10 = -4, returned as 4. Points to the left of the start-to-end direction
        /// therefore come out positive. A zero-length line divides by zero.
        /// </summary>
        public double ComputeOffset(Point3d point, Line lineEntity)
        {
            // Signed distance of the point from the line in the XY plane.
            double rc = 0;
            double coefX, coefY, coefC, px, py;

            Point3d lineStartPoint = lineEntity.StartPoint;
            Point3d lineEndPoint = lineEntity.EndPoint;

            coefX = lineEndPoint.Y - lineStartPoint.Y;
            coefY = -(lineEndPoint.X - lineStartPoint.X);
            coefC = lineEndPoint.X * lineStartPoint.Y - lineEndPoint.Y * lineStartPoint.X;

            px = point.X;
            py = point.Y;

            rc = (coefX * px + coefY * py + coefC) / Math.Sqrt(coefX * coefX + coefY * coefY);
            rc = -rc;
            return rc;
        }

        /// <summary>
        /// Takes the line's direction, scales its unit vector by distance, rotates it a quarter
        /// turn about the line normal, then moves the end point by it. In the example above, (1,0)
        /// times 4 rotated becomes (0,4), so the end (10,0) moves to (10,4), level with the cursor.
        /// </summary>
        public Point3d ComputeOffsetPoint(Point3d point, Line lineEntity, double distance)
        {
            // Get the vector from one end point to the other.
            Point3d rc = new Point3d(); // default;
            Vector3d currentLineNormalVector = lineEntity.GetFirstDerivative(0.0);
            currentLineNormalVector = currentLineNormalVector.GetNormal().MultiplyBy(distance);
            currentLineNormalVector = currentLineNormalVector.TransformBy(Matrix3d.Rotation(Math.PI / 2, lineEntity.Normal, Point3d.Origin));

            rc = lineEntity.EndPoint.TransformBy(Matrix3d.Displacement(currentLineNormalVector));

            return rc;

        }

        public double GetOffset()
        {
            return distToLine;
        }

        public void Dispose()
        {
            cline.Dispose();
        }

    }

}
