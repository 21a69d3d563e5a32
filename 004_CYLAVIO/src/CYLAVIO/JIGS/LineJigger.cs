/*
 * Lets the user draw one line interactively: a first point is picked, then a drag rubber-bands the
 * other end until the user accepts. Each Jig overload builds a zero-length Line on the current
 * layer and passes it to the editor's Drag. Drag calls Sampler to read the cursor into mEndPoint,
 * then Update to copy it onto the line. An accepted drag returns the line, a non-OK drag disposes
 * it and returns null, and any exception also yields null.
 */
using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;

using CYLAVIO.UTILITIES;

namespace CYLAVIO.JIGS
{
    public class LineJigger : EntityJig
    {
        /// <summary>
        /// Last sampled cursor position; Sampler writes it before Update copies it to the line, and
        /// it starts at the origin.
        /// </summary>
        public Point3d mEndPoint;

        public LineJigger(Line ent) : base(ent) { }

        /// <summary>
        /// Returning true tells the jig the entity changed and should be redrawn.
        /// </summary>
        protected override bool Update()
        {
            (Entity as Line).EndPoint = mEndPoint;
            return true;
        }

        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            JigPromptPointOptions jigOpt = new JigPromptPointOptions("\nSpecify Line End Point:");

            // The start point never moves in this jig, so the rubber band always runs from the
            // first picked point.
            jigOpt.BasePoint = (Entity as Line).StartPoint;
            jigOpt.UserInputControls = 
                    UserInputControls.Accept3dCoordinates |
                    UserInputControls.NoNegativeResponseAccepted |
                    UserInputControls.NullResponseAccepted;
            jigOpt.UseBasePoint = true;

            PromptPointResult ppr = prompts.AcquirePoint(jigOpt);

            // Only Cancel aborts the drag; any other result whose point differs from the last one
            // is treated as a move.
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
                PromptPointResult ppr = 
                    ed.GetPoint(
                        "\nSpecify Line End Point:"
                    );              
                if (ppr.Status == PromptStatus.Cancel) 
                    return null;

                var pt = ppr.Value;

                // Start and end share the picked point, so the line has zero length until the
                // first Update sets its end.
                Line line = new Line(pt,pt);
                // The new line takes the database's current layer.
                line.LayerId = db.Clayer;

                var jigger = new LineJigger(line);
                // Drag blocks, alternating Sampler and Update until the user accepts or cancels.
                var acq = ed.Drag(jigger);

                if (acq.Status == PromptStatus.OK)
                {
                    using (Transaction tr = db.TransactionManager.StartTransaction())
                    {
                        BlockTable bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                        BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                        tr.Commit();
                    }
                }
                else
                {
                    // A rejected drag disposes the line here, before the null return.
                    line.Dispose();
                    return null;
                }

                return line;
            }
            catch { return null; }

        }

        /// <summary>
        /// Same flow as Jig() but the caller supplies the start point, so no point prompt is shown
        /// first.
        /// </summary>
        public static Line Jig(Point3d pt)
        {
            try
            {
                var ed = BaseObjs._doc.Editor;

                var db = BaseObjs._db;

                Line line = new Line(pt, pt);
                line.LayerId = db.Clayer;

                var jigger = new LineJigger(line);
                var acq = ed.Drag(jigger);

                if (acq.Status == PromptStatus.OK)
                {   
                    using (Transaction tr = db.TransactionManager.StartTransaction())
                    {
                        BlockTable bt = tr.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                        BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                        tr.Commit();
                    }
                }
                else
                {
                    line.Dispose();
                    return null;
                }

                return line;
            }
            catch { return null; }

        }
    }
}
