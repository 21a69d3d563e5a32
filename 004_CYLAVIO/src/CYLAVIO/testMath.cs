/*
 * Prompts for two Line entities in the active drawing, then opens both in one transaction and
 * writes three things to the command line: whether their XY directions are parallel, the point
 * that Geometry.IntersectionPoint computes from each line's start point and direction, and whether
 * that point lies on the first line's segment. If either prompt ends with any status other than
 * OK, the method returns before the transaction starts.
 */
using System.Windows.Forms;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using AcadApp = LanlaZa.ApplicationServices.Application;

namespace CYLAVIO
{
    public partial class Drawing
    {
        public class testMath
        {
            public static void IntersectSelectedLines()
            {
                Document document = AcadApp.DocumentManager.MdiActiveDocument;
                Database db = document.Database;
                Editor editor = document.Editor;

                // Select first line
                PromptEntityOptions peo1 = new PromptEntityOptions("Select first line: ");
                peo1.SetRejectMessage("Please select a line only.");
                // The true flag allows exact Line objects only, so entities of derived classes are
                // rejected with the message above.
                peo1.AddAllowedClass(typeof(Line), true);

                PromptEntityResult res1 = editor.GetEntity(peo1);
                // Cancelling the first pick ends the command without asking for the second line.
                if (res1.Status != PromptStatus.OK) return;
                ObjectId lineId1 = res1.ObjectId;

                // Select second line
                PromptEntityOptions peo2 = new PromptEntityOptions("Select second line: ");
                peo2.SetRejectMessage("Please select a line only.");
                peo2.AddAllowedClass(typeof(Line), true);

                PromptEntityResult res2 = editor.GetEntity(peo2);
                if (res2.Status != PromptStatus.OK) return;
                ObjectId lineId2 = res2.ObjectId;

                // Open lines
                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    Line line1 = (Line)trans.GetObject(lineId1, OpenMode.ForRead);
                    Line line2 = (Line)trans.GetObject(lineId2, OpenMode.ForRead);

                    // Direction vectors
                    Vector2d v1 = new Vector2d(line1.Delta.X, line1.Delta.Y);
                    Vector2d v2 = new Vector2d(line2.Delta.X, line2.Delta.Y);

                    // Check parallel
                    bool isParallel = v1.IsParallelTo(v2);

                    editor.WriteMessage("\nParallel check: {0}", isParallel);

                    // Get points for intersection calculation
                    Point2d l1p1 = new Point2d(line1.StartPoint.X, line1.StartPoint.Y);

                    Point2d l2p1 = new Point2d(line2.StartPoint.X, line2.StartPoint.Y);

                    Point2d l1p2 = new Point2d(line1.EndPoint.X, line1.EndPoint.Y);

                    Point2d l2p2 = new Point2d(line2.EndPoint.X, line2.EndPoint.Y);

                    // Intersection
                    Point2d intersection = Geometry.IntersectionPoint(l1p1, v1, l2p1, v2);

                    // Only the first line's segment is tested here; the second line's segment is
                    // never checked.
                    if (Geometry.IsPointOnSegment(intersection, l1p1, l1p2))
                    {
                        editor.WriteMessage("\nIntersection: ON POINT");
                    }
                    else
                    {
                        editor.WriteMessage("\nIntersection: (Not equal to end point)");
                    }

                    editor.WriteMessage("\nIntersection: ({0}, {1})", intersection.X, intersection.Y);
                    // Both lines were opened ForRead, so committing changes nothing in the
                    // database.
                    trans.Commit();
                }
            }
        }
    }
}
