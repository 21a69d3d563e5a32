/*
 * Reads TIN triangles and TIN names from the model space of the database returned by
 * Drawing_Helper.getBlankDB. getTriFacesNoPM and getTriFaces walk model space and keep Face
 * entities whose interface xdata names the requested TIN. Each kept face is turned into a TriFace,
 * and its face and edge styles are copied from a pipe-delimited xdata string. getTriFaces also
 * drives a ProgressMeter and lets the UI repaint during the scan. getTinInfo reads the name and
 * slope bounds of one object, and getTinNamesFromTriangles either uses a style lookup or scans
 * polyface meshes for distinct TIN names; every method opens and disposes its own transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using Teigha.Colors;

using Application = LanlaZa.ApplicationServices.Application;
using Document = LanlaZa.ApplicationServices.Document;

using CYLAVIO.Settings;

using CYLAVIO.Models.Topography;

namespace CYLAVIO.Helpers
{
    public partial class Tin_Helper
    {

        #region TIN tools 

        /// <summary>
        /// Get TriFace's with no pointmarkers
        /// </summary>
        /// <param name="tinName"></param>
        public static List<TriFace> getTriFacesNoPM(string tinName)
        {
            List<TriFace> triangles = new List<TriFace>();
            Database blankDb = Drawing_Helper.getBlankDB();
            var adoc = Application.DocumentManager.MdiActiveDocument;
            Transaction trans = Autodesk_Helper.startTrans(Autodesk_Helper.mgdDB(blankDb));
            try
            {
                // Obtain a lock on the block table
                BlockTable bt = (BlockTable)Autodesk_Helper.lockForRead(trans, blankDb.BlockTableId);

                // Obtain a lock on the model block table record
                BlockTableRecord blkRec = (BlockTableRecord)Autodesk_Helper.lockForRead(trans, bt[(System.String)BlockTableRecord.ModelSpace]);

                IEnumerable<ObjectId> objs = blkRec.Cast<ObjectId>();

                // Only the count of this filtered list is used, as the divisor of the progress
                // percentage; the loop below walks every entry of model space, not just these ids.
                List<ObjectId> objIds = objs.Where(MeshPredicateCache.Instance.IsNameMissing).ToList();

                string message = "TConnect: Convert TIN Faces into TConnect TIN...";
                int objCount = objIds.Count;
                int convertIDs = 0;

                // convertIDs grows for every object visited, faces or not, so progress tracks the
                // whole model space walk.
                foreach (ObjectId id in blkRec)
                {
                    Entity obj = (Entity)Autodesk_Helper.getObject(trans, id);
                    if (obj is Face)
                    {
                        using (Face face = obj as Face)
                        {
                            // Find Tin Name
                            var (tinEntName, lowerBoundSlope, upperBoundSlope) = Interface_Reference_Helper.GetInterfaceRefXdata(id, trans);
                            // Faces belonging to other TINs are skipped, but they still count
                            // toward progress.
                            if (Autodesk_Helper.CompareStrings(tinEntName, tinName))
                            {

                                TriFace tri = Autodesk_Helper.PFaceMeshToTriFace(face);
                                Autodesk_Helper.csDropEnt(tri, face.ObjectId);

                                // Retrieve Styles

                                ResultBuffer styles = Autodesk_Helper.GetResultBuffer(face, XdataApps.xDataTinApp);

                                // The style string is read from the second value of the buffer, so
                                // a buffer with fewer than two values leaves the TriFace with
                                // whatever styles the conversion gave it.
                                IEnumerable<TypedValue> values = styles.AsArray();
                                if (values.Count() > 1)
                                {
                                    string val = values.ElementAt(1).Value.ToString();
                                    // The string must split into at least nine fields: field 5 is
                                    // the face style and fields 6 to 8 are the three edge styles,
                                    // in order. For example "a|b|c|d|e|F|E1|E2|E3" gives
                                    // face1Style "F" and edge styles E1, E2, E3; eight or fewer
                                    // fields add no styles.
                                    string[] vals = val.Split("|".ToCharArray());
                                    if (vals.Length > 8)
                                    {
                                        tri.face1Style = vals[5].Trim();
                                        tri.edgeStyles.Add(vals[6].Trim());
                                        tri.edgeStyles.Add(vals[7].Trim());
                                        tri.edgeStyles.Add(vals[8].Trim());
                                    }
                                }

                                triangles.Add(tri);

                            }
                        }
                    }
                    convertIDs += 1;
                    // The percentage is visited objects over the filtered count times 100, e.g. 50
                    // visited of 200 gives 25. With doubles, a zero count gives Infinity rather
                    // than an exception.
                    double process = ((double)convertIDs / (double)objCount) * 100;
                    Autodesk_Helper.ShowProgress(message, process);
                } //Get Faces
            
                // The transaction only reads, so committing just ends it; the finally block
                // disposes it even when the scan throws.
                trans.Commit();
            }
            finally
            {
                trans.Dispose();
            }
            return triangles;
        }

        /// <summary>
        /// Get TriFace's
        /// </summary>
        /// <param name="tinName"></param>
        public static List<TriFace> getTriFaces(string tinName)
        {
            List<TriFace> triangles = new List<TriFace>();
            Database blankDb = Drawing_Helper.getBlankDB();
            var adoc = Application.DocumentManager.MdiActiveDocument;
            Transaction trans = Autodesk_Helper.startTrans(Autodesk_Helper.mgdDB(blankDb));
            try
            {
                // Obtain a lock on the block table
                BlockTable bt = (BlockTable)Autodesk_Helper.lockForRead(trans, blankDb.BlockTableId);

                // Obtain a lock on the model block table record
                BlockTableRecord blkRec = (BlockTableRecord)Autodesk_Helper.lockForRead(trans, bt[(System.String)BlockTableRecord.ModelSpace]);

                IEnumerable<ObjectId> objs = blkRec.Cast<ObjectId>();

                // Unlike getTriFacesNoPM, this count uses the IsNameUnset predicate and also sets
                // the meter's limit.
                List<ObjectId> objIds = objs.Where(MeshPredicateCache.Instance.IsNameUnset).ToList();


                ProgressMeter pm = new ProgressMeter();
                string message = "TConnect: Convert TIN Faces into TConnect TIN...";
                int objCount = objIds.Count;
                int convertIDs = 0;

                pm.Start("TConnect: Convert TIN Faces into TConnect TIN...");
                // The meter is advanced once per model space entry in the loop, while its limit is
                // the filtered count.
                pm.SetLimit(objIds.Count);

                // Matching, conversion and style parsing follow the same steps as getTriFacesNoPM.
                foreach (ObjectId id in blkRec)
                {
                    Entity obj = (Entity)Autodesk_Helper.getObject(trans, id);
                    if (obj is Face)
                    {
                        using (Face face = obj as Face)
                        {
                            // Find Tin Name
                            var (tinEntName, lowerBoundSlope, upperBoundSlope) = Interface_Reference_Helper.GetInterfaceRefXdata(id, trans);
                            if (Autodesk_Helper.CompareStrings(tinEntName, tinName))
                            {

                                TriFace tri = Autodesk_Helper.PFaceMeshToTriFace(face);
                                Autodesk_Helper.csDropEnt(tri, face.ObjectId);

                                // Retrieve Styles

                                ResultBuffer styles = Autodesk_Helper.GetResultBuffer(face, XdataApps.xDataTinApp);

                                IEnumerable<TypedValue> values = styles.AsArray();
                                if (values.Count() > 1)
                                {
                                    string val = values.ElementAt(1).Value.ToString();
                                    string[] vals = val.Split("|".ToCharArray());
                                    if (vals.Length > 8)
                                    {
                                        tri.face1Style = vals[5].Trim();
                                        tri.edgeStyles.Add(vals[6].Trim());
                                        tri.edgeStyles.Add(vals[7].Trim());
                                        tri.edgeStyles.Add(vals[8].Trim());
                                    }
                                }

                                triangles.Add(tri);
                            }
                        }
                    }
                    convertIDs += 1;
                    double process = ((double)convertIDs / (double)objCount) * 100;
                    Autodesk_Helper.ShowProgress(message, process);
                    // DoEvents lets pending window messages run and UpdateScreen redraws, so the
                    // host stays responsive during a long scan.
                    pm.MeterProgress();
                    System.Windows.Forms.Application.DoEvents();
                    Application.UpdateScreen();
                } //Get Faces
                // The meter is stopped before the commit; if an exception escapes the loop, only
                // the finally block runs and the meter is not stopped.
                pm.Stop();
                trans.Commit();
            }
            finally
            {
                trans.Dispose();
            }
            return triangles;
        }
    
        
        public static (string tinName, double lowerSlope, double upperSlope) getTinInfo(ObjectId tinId)
        {
            string tinName = "";
            // These starting values are replaced by the tuple read inside the try block; if that
            // read throws, the exception propagates and nothing is returned.
            double lowerSlope = 20;
            double upperSlope = 33;
            Database blankDb = Drawing_Helper.getBlankDB();
            ResultBuffer interfaceXdata = Interface_Reference_Helper.GetInterfaceRefXdata(tinId, XdataApps.xDataTinApp);

            // The xdata is read through a transaction on the managed form of the blank database,
            // and the tuple returned by that read is what the method returns.
            Transaction trans = Autodesk_Helper.startTrans(Autodesk_Helper.mgdDB(blankDb));

            try
            {
                (tinName, lowerSlope, upperSlope) = Interface_Reference_Helper.GetInterfaceRefXdata(tinId, trans);

                trans.Commit();
            }
            finally
            {
                trans.Dispose();
            }
            return (tinName, lowerSlope, upperSlope);
        } //GetTinInfo
        
        /// <summary>
        /// Find TIN Names from TIN Triangles
        /// </summary>
        /// <returns></returns>
        public static List<(string tinName, double lowerSlope, double upperSlope)> getTinNamesFromTriangles()
        {
            // tinNames_Slopes is the result; tinNames only serves the duplicate check in the scan
            // loop.
            List<(string tinName, double lowerSlope, double upperSlope)> tinNames_Slopes = new List<(string tinName, double lowerSlope, double upperSlope)>();
            List<string> tinNames = new List<string>();
            List<ObjectId> existIds = null;

            Database blankDb = Drawing_Helper.getBlankDB();
            // When this lookup succeeds, the method returns the info of the found TINs straight
            // away and no faces are scanned.
            if (Drawing_Helper.TryFindTinExistingByStyle(blankDb, out (List<string> NamesExist, List<ObjectId> NameIds) nmTpl))
            {
                // getTinInfo opens a separate transaction for each found id, so the list follows
                // the order of NameIds.
                foreach (ObjectId tinId in nmTpl.NameIds)
                    tinNames_Slopes.Add(getTinInfo(tinId));
                return tinNames_Slopes;
            }

            // Only the polyface mesh ids collected here are checked; the block table and model
            // space record opened below are not used by the loop.
            ObjectIdCollection pfaces = Autodesk_Helper.GetPFaces(blankDb);

            Transaction trans = Autodesk_Helper.startTrans(Autodesk_Helper.mgdDB(blankDb));
            try
            {
                // Obtain a lock on the block table
                BlockTable bt = (BlockTable)Autodesk_Helper.lockForRead(trans, blankDb.BlockTableId);

                // Obtain a lock on the model block table record
                BlockTableRecord blkRec = (BlockTableRecord)Autodesk_Helper.lockForRead(trans, bt[(System.String)BlockTableRecord.ModelSpace]);

                foreach (ObjectId pfaceMId in pfaces)
                {
                    var (tinName, lowerSlope, upperSlope) = Interface_Reference_Helper.GetInterfaceRefXdata(pfaceMId, trans);

                    // A name is kept once, must not be blank, and must have at least four
                    // characters; the slopes of its first mesh win. For example, meshes named
                    // "T1", "Ground", "Ground" yield a single ("Ground", …) entry, since "T1" is
                    // too short.
                    if (tinNames.Contains(tinName) == false && (!string.IsNullOrWhiteSpace(tinName) && tinName.Length >= 4))
                    {
                        tinNames.Add(tinName);
                        tinNames_Slopes.Add((tinName, lowerSlope, upperSlope));
                    }

                   
                }

                // Commit ends the read-only transaction; if the scan fails, the finally block
                // still disposes it and the exception reaches the caller.
                trans.Commit();
            }
            finally
            {
                trans.Dispose();
            }
            return tinNames_Slopes;
        } //GetTinNamesFromTriangles

        #endregion //TIN Tools
    }
}
