/*
 * Offsets each selected open lightweight polyline, line, circle or arc to both sides at once,
 * producing two new curves per source. The command first checks the licence gate and then prompts
 * for a selection and a distance; the distance is remembered in OffDist as the next default. All
 * new curves are gathered in a list and added to model space in one transaction at the end.
 * Sources are read but left unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Windows;

using Teigha.Runtime;
using LanlaZa.EditorInput;
using LanlaZa.ApplicationServices;

using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Properties;
using CYLAVIO.Helpers;
using System.Web.UI;

namespace CYLAVIO.Commands
{
    //Analysis Tools Commands
    public partial class Analysis_Commands
    {

        [CommandMethod("CYLAVIO", "DOFF_SP", CommandFlags.Modal, HelpURL = "https://docs.vendor.example/cylavio/docs/spcadhelp/analysis/doff/")]
        public static void doubleOffset()
        {
            Document doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            // Two gate values end the command with a message before any prompt is shown, so
            // read-only and Lite users never reach the selection step.
            if (Security.Gate == 159041)//Read Only
            {
                ed.WriteMessage("Feature not allowed.");
                return;
            }
            else if (Security.Gate == 155201)//Lite
            {
                ed.WriteMessage("Feature not available in Lite. Please get Premium for access.");
                return;
            }
            PromptSelectionOptions peo = new PromptSelectionOptions();
            peo.MessageForAdding = "Select Contour";

            TypedValue[] tvsource = new TypedValue[1];
            // The Start code takes a comma-separated list of type names, so the selection accepts
            // any of these four entity types and silently skips everything else.
            tvsource.SetValue(new TypedValue((int)DxfCode.Start, "LWPOLYLINE,CIRCLE,LINE,ARC"), 0);
            SelectionFilter sespFilter_Source = new SelectionFilter(tvsource);

            PromptSelectionResult res;
            res = ed.GetSelection(peo, sespFilter_Source);
            // Cancelling or failing the selection ends the command before the distance prompt
            // appears.
            if ((res.Status == PromptStatus.Cancel || res.Status == PromptStatus.Error) == true) return;
            SelectionSet ss = res.Value;

            // Negative values are allowed, but both signs are offset below, so -2 gives the same
            // pair of curves as 2, only built in the opposite order. Zero is refused because it
            // would only produce copies lying on the source.
            PromptDoubleOptions pio = new PromptDoubleOptions("Enter Perpendicular Offset Distance");
            pio.AllowNegative = true;
            pio.AllowZero = false;
            pio.DefaultValue = OffDist;
            PromptDoubleResult pir = ed.GetDouble(pio);
            if ((pir.Status == PromptStatus.Cancel || pir.Status == PromptStatus.Error) == true) return;
            // Storing the answer makes it the default offered the next time the command runs.
            OffDist = pir.Value;
            // New curves are held here rather than appended at once, so model space is only
            // changed after every source has been processed.
            List<Entity> ents = new List<Entity>();

            // If an exception escapes the loop, the finally block disposes the transaction without
            // committing it, so none of the new curves are added.
            Transaction tr = db.TransactionManager.StartTransaction();
            try
            {
                BlockTable bt = tr.GetObject(db.BlockTableId, OpenMode.ForWrite) as BlockTable;
                // New curves always go into model space, whichever space the source came from.
                BlockTableRecord btr = tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;

                foreach (SelectedObject item in ss)
                {
                    Entity ent = tr.GetObject(item.ObjectId, OpenMode.ForWrite) as Entity;


                    if (ent is Line)
                    {
                        Line line = ent as Line;
                        // Only the first curve returned for each side is used. For a line at
                        // offset 2.5, one copy lies 2.5 units to one side and the other 2.5 units
                        // to the opposite side.
                        DBObjectCollection normals = line.GetOffsetCurves(OffDist);
                        Line norml = (normals[0]) as Line;
                        normals = line.GetOffsetCurves(-OffDist);
                        Line nomrlReverse = (normals[0]) as Line;

                        ents.Add(norml);
                        ents.Add(nomrlReverse);
                    }

                    else if (ent is Polyline)
                    {
                        Polyline polyLine = ent as Polyline;
                        Polyline npour = new Polyline();
                        Polyline npourMt = new Polyline();
                        DBObjectCollection collection = new DBObjectCollection();
                        // Closed polylines are skipped entirely and get no offset on either side.
                        if (polyLine.Closed == true) { continue; }//Do not do for closed

                        try
                        {
                            // Each side sits in its own try block, so if one direction fails, such
                            // as an inward offset that collapses the shape, the curve for the
                            // other side is still kept.
                            collection = (polyLine.GetOffsetCurves(OffDist));
                            if (collection.Count > 0)
                            {
                                npour = (collection[0]) as Polyline;
                                ents.Add(npour);
                            }
                        }
                        catch (Teigha.Runtime.Exception ex)
                        {
                            // The error is shown in a dialog and the loop carries on with the
                            // remaining selected objects.
                            System.Windows.MessageBox.Show(ex.Message);
                        }
                        try
                        {
                            collection = (polyLine.GetOffsetCurves(-OffDist));
                            if (collection.Count > 0)
                            {
                                npourMt = (collection[0]) as Polyline;
                                ents.Add(npourMt);
                            }
                        }
                        catch (Teigha.Runtime.Exception ex) { System.Windows.MessageBox.Show(ex.Message); }
                    }
                    else if (ent is Circle)
                    {
                        Circle polyLine = ent as Circle;
                        DBObjectCollection collection = new DBObjectCollection();
                        try
                        {
                            collection = (polyLine.GetOffsetCurves(OffDist));
                            if (collection.Count > 0)
                            {
                                Circle npour = (collection[0]) as Circle;
                                // The offset circle is given the source's center and normal, so
                                // both copies stay concentric with the source and lie in its
                                // plane.
                                npour.Center = polyLine.Center;
                                npour.Normal = polyLine.Normal;
                                ents.Add(npour);
                            }
                        }
                        catch (Teigha.Runtime.Exception ex)
                        {
                            // Errors from this side of a circle go to the command line, while the
                            // other branches show a dialog.
                            ed.WriteMessage(ex.Message.ToString());
                        }
                        // A fresh collection is used so the second attempt does not reuse the
                        // results of the first.
                        collection = new DBObjectCollection();
                        try
                        {
                            collection = (polyLine.GetOffsetCurves(-OffDist));
                            if (collection.Count > 0)
                            {
                                Circle npourMt = (collection[0]) as Circle;
                                npourMt.Center = polyLine.Center;
                                npourMt.Normal = polyLine.Normal;
                                ents.Add(npourMt);
                            }
                        }
                        catch (Teigha.Runtime.Exception ex)
                        {
                            System.Windows.MessageBox.Show(ex.Message);
                        }
                    }

                    else if (ent is Arc)
                    {
                        Arc polyLine = ent as Arc;

                        DBObjectCollection collection = new DBObjectCollection();
                        try
                        {
                            collection = (polyLine.GetOffsetCurves(OffDist));
                            if (collection.Count > 0)
                            {
                                Arc npour = (collection[0]) as Arc;
                                // As with circles, the arc copy keeps the source's center and
                                // normal, so the two arcs share its center and plane.
                                npour.Center = polyLine.Center;
                                npour.Normal = polyLine.Normal;
                                ents.Add(npour);
                            }
                        }
                        catch (Teigha.Runtime.Exception ex)
                        {
                            System.Windows.MessageBox.Show(ex.Message.ToString());
                        }
                        DBObjectCollection collectionr = new DBObjectCollection();
                        try
                        {
                            // A separate collection keeps the opposite-side result apart from the
                            // first side's curves.
                            collectionr = (polyLine.GetOffsetCurves(-OffDist));
                            if (collectionr.Count > 0)
                            {
                                Arc npourMt = (collectionr[0]) as Arc;
                                npourMt.Center = polyLine.Center;
                                npourMt.Normal = polyLine.Normal;
                                ents.Add(npourMt);
                            }
                        }
                        catch (Teigha.Runtime.Exception ex)
                        {
                            System.Windows.MessageBox.Show(ex.Message);
                        }
                    }
                }

                //Append new Items
                foreach (Entity item in ents)
                {
                    // Each new entity must be appended to the record and registered with the
                    // transaction before the commit, otherwise it would not be kept in the
                    // database.
                    btr.AppendEntity(item);
                    tr.AddNewlyCreatedDBObject(item, true);
                }


                // Committing here writes all the gathered curves in one step.
                tr.Commit();
            }
            finally { if (tr != null) tr.Dispose(); }


        }
    }
}
