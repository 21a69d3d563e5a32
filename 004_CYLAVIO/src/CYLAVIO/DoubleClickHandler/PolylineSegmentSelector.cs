/*
 * Asks the user to pick a polyline and works out which segment was clicked. SelectSegment resets
 * both results and prompts for an entity. On success it stores the picked id and the index from
 * GetSegmentIndex. On cancel or any other non-OK status it returns false and leaves the reset
 * values in place.
 */
using System;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.DoubleClickHandler
{
    public class PolylineSegmentSelector
    {
        private Document dwg;
        private Editor ed;
        private Database db;

        public ObjectId SelectedPolyLine { get; private set; } = ObjectId.Null;
        public int SelectedSegment { get; private set; } = -1;
        public bool SelectSegment(Document dwg)
        {
            this.dwg = dwg;
            this.ed = dwg.Editor;
            this.db = dwg.Database;

            SelectedPolyLine = ObjectId.Null;
            SelectedSegment = -1;

            // 要求用戶選擇一個Polyline
            PromptEntityOptions peo = new PromptEntityOptions("\n選擇Polyline線段: "
                                                                            + "\nESC to Cancel.");
            peo.SetRejectMessage("必須選擇Polyline實體");
            // Passing true admits only the Polyline class itself, not classes derived from it.
            peo.AddAllowedClass(typeof(Polyline), true);

            PromptEntityResult per = this.ed.GetEntity(peo);

            if (per.Status != PromptStatus.OK)
                return false;

            SelectedPolyLine = per.ObjectId;

            // 獲取線段編號
            SelectedSegment = GetSegmentIndex(per.ObjectId, per.PickedPoint);
            return true;
        }

        private int GetSegmentIndex(ObjectId polylineId, Point3d pickedPoint)
        {
            int segIndex = -1;

            using (Transaction tr = polylineId.Database.TransactionManager.StartTransaction())
            {
                Polyline polyline = (Polyline)tr.GetObject(polylineId, OpenMode.ForRead);

                // 獲取被選取的線段編號
                Point3d pointOnCurve = polyline.GetClosestPointTo(pickedPoint, false);
                // The pick is snapped onto the curve and its parameter floored; on a polyline the
                // parameter counts vertices, so 2.4 lies between vertices 2 and 3 and gives
                // segment 2.
                segIndex = (int)Math.Floor(polyline.GetParameterAtPoint(pointOnCurve));

                tr.Commit();
            }

            return segIndex;
        }
    }
}
