/*
 * Implements two buffer commands, each first checking the license and the drawing's subscription
 * days before any prompt. The point command collects POINT and INSERT positions, asks for a
 * distance and a mode keyword, and turns the positions into circles or their union on the buffer
 * layer. The line command selects lightweight polylines and hands their object ids to a dialog
 * window. The distance and keyword index are fields of the partial class, so their values carry
 * over between runs of the point command.
 */
using System;
using System.Collections.Generic;
using LanlaZa.EditorInput;
using CYLAVIO;
using CYLAVIO.Views.Analysis_Views;
using Singletons;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using LanlaZa.ApplicationServices;

namespace CYLAVIO.Commands
{
    /// <summary>
    /// Main class for all Analysis_Commands
    /// </summary>
    public partial class Analysis_Commands
    {
        //=================BFP====================
        /// <summary>
        /// Buffer Point
        /// </summary>
        [CommandMethod("CYLAVIO", "BFP_SP", null, CommandFlags.Modal, null, "https://docs.example/cylavio/docs/spcadhelp/analysis/bfp/", "")]
        public void bufferMain()
        {
            Document doc = DocumentCmd.GetActiveDocument();
            Database db = DocumentCmd.Database(doc);
            Editor ed = DocumentCmd.Editor(doc);
            // A missing license only writes a message to the command line and ends the command
            // before any prompt.
            if (LicenseCmd.IsLicensed(EntryPoint.LicenseKey) == false)
            {
                EditorCmd.WriteMessage(ed, MessageHandler.CYLAVIO_NOT_REGISTERED_MESSAGE);
                return;
            }
            long daysRemaining = DrawingSubscriptionExpiration.getDaysRemainingForLicenseToExpire(db);
            // Only a value of exactly zero stops the command here; any other remaining count lets
            // it continue.
            if (daysRemaining == 0)
            {
                Application.ShowAlertDialog(MessageHandler.SUBSCRIPTION_EXPIRED_MESSAGE);
                return;
            }

            // The filter admits only points and block references, which the loop below relies on
            // when it treats every non-point as a block reference.
            TypedValue[] filterlist =
            {
                new TypedValue((int)DxfCode.Start, "POINT,INSERT")
            };

            PromptSelectionResult ssPrompt = EditorCmd.GetSelection(ed, SelectionFilter.CreateFilter(filterlist));

            DBObjectCollection mPointCollection = new DBObjectCollection();
            if (ssPrompt.Status != PromptStatus.OK) return;

            SelectionSet ss = ssPrompt.Value;

            PromptDoubleOptions pdo = new PromptDoubleOptions(MessageHandler.BUFFER_DISTANCE_MESSAGE);
            // The shared field supplies the default, and it is overwritten below with the entered
            // value, so the next run offers the distance used last.
            pdo.DefaultValue = bufferPointDistance;
            // Negative and zero distances are accepted and passed unchanged to
            // CreateCirclesOrUnion.
            pdo.AllowNegative = true;
            pdo.AllowZero = true;
            pdo.DefaultValue = bufferPointDistance;

            PromptDoubleResult distance = DocumentCmd.Editor(doc).GetDouble(pdo);
            if (distance.Status != PromptStatus.OK) return;
            bufferPointDistance = distance.Value;
            bool allowInside = false;

            //------------------------
            List<string> kList = new List<string>();
            kList.Add(MessageHandler.INSIDE_BUFFER_KEYWORD);
            kList.Add(MessageHandler.MULTIPLE_BUFFER_KEYWORD);

            // The stored keyword index is passed along with the list; a null result is treated as
            // a cancelled prompt.
            string mpgKeyword = EditorCmd.GetKeywordOfList(ed, MessageHandler.ADD_BUFFER_MODE_MESSAGE, kList,mpgKeywordIndex);
            if (mpgKeyword == null)
            {
                return;
            }
            // Inside mode is on only when the inside keyword is chosen; picking the multiple
            // keyword leaves it false.
            allowInside = mpgKeyword.Equals(MessageHandler.INSIDE_BUFFER_KEYWORD);

            //------------------------
            QuickLayerController.createNewLayer(db, CYLAVIO.Settings.Layers.BUFFER, false, Colors.Green);

            List<Point3d> pointCollection = new List<Point3d>();
            //----
            using (Transaction tr = TransactionCmd.StartTransaction(DocumentCmd.Database(doc)))
            {
                foreach (SelectedObject item in ss)
                {
                    Entity entity = (Entity)TransactionCmd.GetObject(tr, item.ObjectId, OpenMode.ForWrite);

                    if (entity is DBPoint)
                    {
                        DBPoint point = entity as DBPoint;
                        // Elevation is dropped, so a point at (5, 3, 12) is stored as (5, 3, 0).
                        pointCollection.Add(new Point3d(point.Position.X, point.Position.Y, 0.0));
                    }
                    else
                    {
                        // The selection filter guarantees that anything that is not a point is a
                        // block reference, so its insertion point is used.
                        BlockReference blockReference = entity as BlockReference;
                        pointCollection.Add(new Point3d(blockReference.Position.X, blockReference.Position.Y, 0.0));
                    }
                }

                // The positions are plain Point3d values, so the transaction can end before the
                // new geometry is created.
                tr.Commit();

            }

            // The distance, mode and flattened positions decide whether separate circles or a
            // merged shape come back; DrawMany then adds them to the drawing.
            List<Entity> newEntities = SectionDrawing.CreateCirclesOrUnion(bufferPointDistance,allowInside, pointCollection);
            CommonExtension.DrawMany(newEntities);
        }



        //bufferline===
        [CommandMethod("CYLAVIO", "BFL_SP", null, CommandFlags.Modal, null, "https://docs.example/cylavio/docs/spcadhelp/analysis/bfl/", "")]
        public void buffLineMain()
        {
            Document doc = DocumentCmd.GetActiveDocument();
            Editor ed = DocumentCmd.Editor(doc);
            Database db = DocumentCmd.Database(doc);
            if (LicenseCmd.IsLicensed(EntryPoint.LicenseKey) == false)
            {
                EditorCmd.WriteMessage(ed, MessageHandler.CYLAVIO_NOT_REGISTERED_MESSAGE);
                return;
            }
            long daysRemaining = DrawingSubscriptionExpiration.getDaysRemainingForLicenseToExpire(db);
            if (daysRemaining == 0)
            {
                Application.ShowAlertDialog(MessageHandler.SUBSCRIPTION_EXPIRED_MESSAGE);
                return;
            }

            QuickLayerController.createNewLayer(DocumentCmd.Database(doc), Settings.Layers.BUFFER, false, Colors.Green);

            // Only lightweight polylines can be picked for a line buffer.
            TypedValue[] tv = new TypedValue[] { new TypedValue((int)DxfCode.Start, "LWPOLYLINE") };

            PromptSelectionResult ssPrompt = EditorCmd.GetSelection(ed,SelectionFilter.CreateFilter(tv));

            // Only the Cancel status ends the command at this point.
            if (ssPrompt.Status == PromptStatus.Cancel)
            {
                return;

            }



            SelectionSet ss = ssPrompt.Value;
            List<Entity> selectedEntityList = ss.GetAllEntities();
            ObjectId[] selectedObjecIdArray  = ss.GetObjectIds();

            // The dialog receives the selected polyline ids and does its work from them; its
            // return value is not checked here.
            BufferLine_View bufferLineView = new BufferLine_View(selectedObjecIdArray);
            bool? status = bufferLineView.ShowDialog();
        }
    }
}
