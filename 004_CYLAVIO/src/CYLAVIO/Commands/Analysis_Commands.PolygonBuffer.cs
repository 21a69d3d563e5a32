/*
 * Draws buffer outlines around the polylines, splines, circles and ellipses in the drawing, using
 * a buffer distance the user enters. The command stops early when the product key is zero or a
 * paper layout is active, and it gathers shapes from the whole drawing through a type filter
 * rather than a pick. Each shape becomes a polyline outside the database, read inside a
 * transaction, and is buffered by getBufferPolygon. Results go to the BUFFER layer as polylines
 * or, when more than one object was found and the user chooses PIkaNal, as entities from
 * ConvertToRegion.
 */
using System;
using System.Collections.Generic;
using LanlaZa.Interop;
using LanlaZa.EditorInput;
using LanlaZa.ApplicationServices;
using LanlaZa.GraphicsInterface;

using Teigha.DatabaseServices;
using Teigha.Runtime;
using CYLAVIO.Extensions;

namespace CYLAVIO.Commands
{
    public partial class Analysis_Commands
    {
        [CommandMethod("CYLAVIO", "BFPG_SP", null, CommandFlags.Modal, null, "https://help.example/cylavio/docs/spcadhelp/analysis/bfpg/", "")]
        public static void bufferAlongPolygon()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            // A key of zero is treated as the product not being loaded, so nothing is selected or
            // drawn.
            if (EntryPoint.LicenseKey == 0)
            {
                ed.WriteMessage("\r" + @"* Query point buffer: It is needed to load " + EntryPoint.prodID + ".");
                return;
            }
            else
            {
                // TileMode false means a paper layout is active, so output is only produced in
                // model space.
                if (db.TileMode == false)
                {
                    ed.WriteMessage("\r" + @"* Query point buffer: It can be work only in model view.");
                    return;
                }

                List<Polyline> polylineListVertex = new List<Polyline>();

                // Makes sure the BUFFER layer exists before the results are assigned to it at the
                // end.
                Drawing.createLayer(CYLAVIO.Settings.Layers.BUFFER, false/*turnOn*/, (short)Colour.ByLayer/*colorIndex*/);

                TypedValue[] regExType = new TypedValue[1];
                // DxfCode.Start filters by entity type name, and the comma list matches any of the
                // five types, so SelectAll collects them without the user picking.
                regExType[0] = new TypedValue((int)DxfCode.Start, "POLYLINE,LWPOLYLINE,ELLIPSE,CIRCLE,SPLINE");
                PromptSelectionResult psr = ed.SelectAll(new SelectionFilter(regExType));

                if (psr.Status == PromptStatus.Error) return;

                int numSelected = psr.Value.Count;

                PromptDoubleOptions pdo = new PromptDoubleOptions("\r" + @"* Query point buffer: Distance for point 
            on circle: " + "\r" + @"* Query point buffer: Default <" + bufferPointDistance + ">:");
                pdo.SetDefaultValue(bufferPointDistance);
                pdo.AllowZero = true;
                // Zero and negative distances are accepted and passed unchanged to
                // getBufferPolygon.
                pdo.AllowNegative = true;

                pdo.SetDefaultValue(bufferPointDistance);

                PromptDoubleResult pdr = ed.GetDouble(pdo);
                if (pdr.Status == PromptStatus.Cancel) return;
                // Stored in the static field, so the next run offers this value as its default.
                bufferPointDistance = pdr.Value;

                // With a single object there is nothing to overlap, so the keyword prompt is
                // skipped and the output stays as polylines.
                bool convert = numSelected > 1;

                if (convert)
                {
                    List<String> keywords = new List<string>();
                    keywords.Add("PIkaNal");
                    keywords.Add("Convert");

                    string promptMessage = "\r" + @"* " + "Query point buffer:" + @" Overlapping buffers: " + @"Join or convert to another type?";

                    string promptValue = ed.getKeywordSelection(promptMessage, keywords, mpgKeywordIndex);
                    // A null answer ends the command before anything is read or drawn.
                    if (promptValue == null) return;

                    // Only PIkaNal switches to region output, and Convert keeps plain polylines.
                    convert = promptValue.Equals("PIkaNal");
                }
                else
                    convert = false;

                using (Transaction t = db.TransactionManager.StartTransaction())
                {
                    foreach (SelectedObject acSSObj in psr.Value)
                    {
                        Entity ent = t.GetObject(acSSObj.ObjectId, OpenMode.ForRead) as Entity;
                        if (ent is Polyline)
                        {
                            Polyline objPolyline = ent as Polyline;
                            // Polylines with fewer than three vertices are skipped, and the rest
                            // are cloned so the copies can be used after the transaction ends.
                            if (objPolyline != null && objPolyline.NumberOfVertices >= 3) polylineListVertex.Add(objPolyline.Clone() as Polyline);
                        }
                        if (ent is Teigha.DatabaseServices.Spline)
                        {
                            Teigha.DatabaseServices.Spline objSpline = ent as Teigha.DatabaseServices.Spline;
                            // A converted spline must also reach three vertices to be kept.
                            Polyline objPolyline = objSpline.ToPolyline() as Polyline;
                            if (objPolyline != null && objPolyline.NumberOfVertices >= 3) polylineListVertex.Add(objPolyline);
                        }
                        if (ent is Teigha.DatabaseServices.Circle)
                        {
                            Teigha.DatabaseServices.Circle circ = ent as Teigha.DatabaseServices.Circle;
                            // Circles and ellipses are approximated and added without the
                            // vertex-count check.
                            Polyline pline = circ.ApproximateWithPolyline(10);
                            polylineListVertex.Add(pline);
                        }
                        if (ent is Teigha.DatabaseServices.Ellipse)
                        {
                            Teigha.DatabaseServices.Ellipse ell = ent as Teigha.DatabaseServices.Ellipse;
                            Polyline pline = ell.ApproximateWithPolyline(10);
                            polylineListVertex.Add(pline);
                        }
                    }

                    // The entities were only opened for reading, so committing changes nothing in
                    // the drawing.
                    t.Commit();

                }

                List<Polyline> polylineResult = new List<Polyline>();

                // When no shape qualified, the command ends without drawing.
                if (polylineListVertex.Count == 0) return;

                foreach (Polyline plineVertex in polylineListVertex)
                    polylineResult.Add(plineVertex.getBufferPolygon(bufferPointDistance));

                if (convert)
                {
                    List<Entity> entityList = CYLAVIO.Analysis.Query.ConvertToRegion(polylineResult);

                    foreach (Entity entityRegion in entityList)
                    {
                        // Regions receive the BUFFER layer through ChangeLayer before they are
                        // added to the current space.
                        CYLAVIO.Modify.Entity.ChangeLayer(entityRegion, Settings.Layers.BUFFER, null);
                        CYLAVIO.Modify.Entity.AddToCurrentSpace(entityRegion);
                    }
                }
                else
                {
                    foreach (Polyline plineVertex in polylineResult)
                    {
                        plineVertex.Layer = CYLAVIO.Settings.Layers.BUFFER;
                        // Color ByLayer makes each outline take its color from the BUFFER layer.
                        CYLAVIO.Modify.Extended.EntityColor(plineVertex, Colour.ByLayer);
                        CYLAVIO.Modify.Entity.AddToCurrentSpace(plineVertex);
                    }
                }
            }
        }
    }
}
