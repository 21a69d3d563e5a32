/*
 * Finds the 3D face entities in the active drawing's current space that belong to a named TIN
 * surface. It reads each face's extended data registered under the TIN application name and
 * compares the surface name stored there. Both methods scan the current space's block table record
 * in one transaction and extract the name by the same rule. getFirstID stops at the first match
 * and returns its id. getTriangleIds collects every match and reports progress through a window
 * that lets the user cancel the scan.
 */
using Teigha.DatabaseServices;
using LanlaZa.ApplicationServices;
using Teigha.Geometry;
using LanlaZa.EditorInput;
using LanlaZa.Runtime;
using CYLAVIO.Models.Topography;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Windows;
using CYLAVIO.Helpers;
using CYLAVIO.Settings;
using CYLAVIO.ProgressBar;

namespace CYLAVIO.Helpers
{
    public partial class Tin_Helper
    {
        /// <summary>
        /// Returns the id of the first face, in block table record order, whose stored surface name
        /// equals tinName, or ObjectId.Null when no face matches.
        /// </summary>
        static public ObjectId getFirstID(String tinName)
        {
            Document doc_ = Globals.AcadApp.Document;
            Database db = doc_.Database;
            ObjectId targetId = ObjectId.Null;

            // Every object is opened for read only, so committing at the end just closes the
            // transaction normally.
            using (var trans = db.TransactionManager.StartTransaction())
            {
                // Get the model's block table record
                var btr = (BlockTableRecord)trans.GetObject(db.CurrentSpaceId, OpenMode.ForRead);

                var TriID_candidates = btr
                    .Cast<ObjectId>();

                // The filter is lazy, so each id is opened here and again inside the loop. The
                // enumeration runs while the transaction is still open, which it needs.
                var TriID_candidates_filtered = TriID_candidates.Where(id =>
                {
                    var ent = trans.GetObject(id, OpenMode.ForRead) as Entity;
                    return ent is Face;
                });

                foreach (var testid in TriID_candidates_filtered)
                {
                    var ent = trans.GetObject(testid, OpenMode.ForRead) as Entity;

                    // Get the XData of the face
                    if (ent is Face)
                    {
                        ResultBuffer rb = ent.GetXDataForApplication(Settings.XdataApps.xDataTinApp);
                        // Faces with no XData under the TIN application name belong to no surface
                        // and are skipped.
                        if (rb != null)
                        {
                            var array = rb.ToArray();

                            var segments = new string[] { };
                            var name = "";
                            if (array.Length == 4)
                            {
                                // A four-item XData buffer keeps the surface name as the second
                                // field of its fourth item, split on character code 5; a shorter
                                // buffer, or a fourth item without that separator, keeps it as the
                                // second item.
                                segments = array[3].Value.ToString().Split(new char[] { (char)05 });
                                name = segments.Length > 1 ? segments[1] : array[1].Value.ToString();
                            } else if (array.Length >= 2)
                            {
                                name = array[1].Value.ToString();
                            }

                            // String equality is ordinal and case-sensitive, so "Ground" does not
                            // match "ground".
                            if (name == tinName)
                            {
                                targetId = testid;
                                // Breaking here keeps only the first match, and later faces of the
                                // same surface are never opened.
                                break;
                            }
                        }
                    }
                }

                trans.Commit();
            }
            return targetId;
        }

        /// <summary>
        /// Collects the ids of all faces whose stored surface name equals tinName, in block table
        /// record order. Returns an empty collection when none match or when the user cancels.
        /// </summary>
        static public ObjectIdCollection getTriangleIds(String tinName)
        {
            ObjectIdCollection filteredTriangles = new ObjectIdCollection();
            Document doc_ = Globals.AcadApp.Document;
            Database db = doc_.Database;
            // The window is shown before the transaction starts and closed in the finally block,
            // so it goes away on success, on cancellation or on an exception.
            ProgressWindowService p = new ProgressWindowService();
            try
            {
                p.Show("Getting Tin Triangles");
                using (var trans = db.TransactionManager.StartTransaction())
                {
                    // Get the model's block table record
                    var btr = (BlockTableRecord)trans.GetObject(db.CurrentSpaceId, OpenMode.ForRead);

                    var TriID_candidates = btr
                        .Cast<ObjectId>();

                    var TriID_candidates_filtered = TriID_candidates.Where(id =>
                    {
                        var ent = trans.GetObject(id, OpenMode.ForRead) as Entity;
                        return ent is Face;
                    }).ToList();
                    int total = TriID_candidates_filtered.Count();
                    for (int i = 0; i < total; i++)
                    {
                        // Cancellation is checked once per face. Returning discards the matches
                        // found so far, and the using block then disposes the transaction without
                        // committing it.
                        if (p.IsCancelled)
                        {
                            doc_.Editor.WriteMessage("\nOperation cancelled.");
                            return new ObjectIdCollection();
                        }
                        ObjectId triId = TriID_candidates_filtered[i];
                        var ent = trans.GetObject(triId, OpenMode.ForRead) as Entity;

                        // Get the XData of the face
                        if (ent is Face)
                        {
                            ResultBuffer rb = ent.GetXDataForApplication(Settings.XdataApps.xDataTinApp);
                            if (rb != null)
                            {
                                var array = rb.ToArray();

                                var segments = new string[] { };
                                var name = "";
                                if (array.Length == 4)
                                {
                                    segments = array[3].Value.ToString().Split(new char[] { (char)05 });
                                    // The name is the second field after splitting on character
                                    // code 5; a fourth item without a separator (such as the
                                    // highest elevation) leaves it as the second item.
                                    name = segments.Length > 1 ? segments[1] : array[1].Value.ToString();
                                } else if (array.Length >= 2)
                                {
                                    name = array[1].Value.ToString();
                                }

                                if (name == tinName)
                                {
                                    filteredTriangles.Add(triId);
                                }
                            }
                        }

                        // The percentage is taken before the current face counts as done. With 200
                        // faces, i = 50 gives 25 and the last face gives 99, so the bar never
                        // shows 100. An empty list skips the loop, so total is never zero here.
                        int progress = (int)(100.0 * i / total);
                        p.UpdateProgress(progress);
                    }

                    trans.Commit();
                }
            }
            finally
            {
                p.Close();
            }
            return filteredTriangles;
        }
    }
}
