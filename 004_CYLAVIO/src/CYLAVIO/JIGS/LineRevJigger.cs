/*
 * Draws a line centred on a picked point: one end follows the cursor and the other is the cursor
 * mirrored through that point, so the line grows both ways. Jig builds a zero-length line on the
 * current layer, stores the picked point as basePoint and lets Drag alternate Sampler and Update.
 * On an accepted drag the document is locked around a transaction and the line is returned; a
 * non-OK drag disposes it and returns null, and any exception also yields null.
 */
using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;

using CYLAVIO.UTILITIES;

namespace CYLAVIO.JIGS
{
    public class LineRevJigger : EntityJig
    {
        public Point3d mEndPoint;
        /// <summary>
        /// Centre of symmetry, set once by the constructor and never changed.
        /// </summary>
        public Point3d basePoint;
        public Point3d nStartPoint;

        public LineRevJigger(Line ent, Point3d sp) : base(ent) 
        {
            this.basePoint = sp;
        }

        /// <summary>
        /// Update reflects the cursor through basePoint: with basePoint (2,3) and cursor (5,7), the
        /// start becomes (-1,-1). The start takes basePoint's Z while the end keeps the cursor's Z.
        /// </summary>
        protected override bool Update()
        {
            (Entity as Line).EndPoint = mEndPoint;
            (Entity as Line).StartPoint = new Point3d(this.basePoint.X - (this.mEndPoint.X - this.basePoint.X), this.basePoint.Y - (this.mEndPoint.Y - this.basePoint.Y),this.basePoint.Z);
            return true;
        }

        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            JigPromptPointOptions jigOpt = new JigPromptPointOptions("\nSpecify Line End Point:");

            // Because Update moves the start to the mirrored end, the rubber band is drawn from
            // there; only on the first sample is it the centre.
            jigOpt.BasePoint = (Entity as Line).StartPoint;
            jigOpt.UserInputControls =
                    UserInputControls.Accept3dCoordinates |
                    UserInputControls.NoNegativeResponseAccepted |
                    UserInputControls.NullResponseAccepted;
            jigOpt.UseBasePoint = true;

            PromptPointResult ppr = prompts.AcquirePoint(jigOpt);

            // Only Cancel aborts; an unmoved cursor returns NoChange and skips the reflection and
            // redraw.
            if (ppr.Status == PromptStatus.Cancel)
                return SamplerStatus.Cancel;
            else if (ppr.Value.Equals(mEndPoint))
                return SamplerStatus.NoChange;
            else
            {
                mEndPoint = ppr.Value;
                return SamplerStatus.OK;
            }
        }

        public static Line Jig()
        {
            try
            {
                var ed = BaseObjs._doc.Editor;
                var db = BaseObjs._db;
                var doc = BaseObjs._doc;
                PromptPointResult ppr =
                    ed.GetPoint(
                        "\nSpecify Line End Point:"
                    );
                if (ppr.Status == PromptStatus.Cancel)
                    return null;

                var pt = ppr.Value;

                Line line = new Line(pt, pt);
                line.LayerId = db.Clayer;

                var jigger = new LineRevJigger(line, pt);
                var acq = ed.Drag(jigger);

                if (acq.Status == PromptStatus.OK)
                {
                    // The document is locked for as long as the transaction holds model space open
                    // for write.
                    using (DocumentLock docLock = doc.LockDocument())
                    {
                        using (Transaction tr = db.TransactionManager.StartTransaction())
                        {
                            BlockTable bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                            BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                            tr.Commit();
                        }
                    }
                }
                else
                {
                    // A rejected drag disposes the line before the null return.
                    line.Dispose();
                    return null;
                }

                return line;
            }
            catch { return null; }

        }
    }
}
