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
        /// Builds TriFace objects for the faces of tinName. It returns true only when cancelled,
        /// and the result is only meaningful together with tfs.
        /// </summary>
        static public Boolean getTriFaces(String tinName, out List<TriFace> tfs, BackgroundWorker worker, string functionName, int index)
        {
            tfs = new List<TriFace>();
            Document doc_ = Globals.AcadApp.Document;
            Database db = doc_.Database;
            Boolean cancelled = false;
            // The document lock is needed because this runs on a BackgroundWorker thread, outside
            // the command context.
            using (DocumentLock l = doc_.LockDocument())
            using (var trans = db.TransactionManager.StartTransaction())
            {
                // Get the model's block table record
                var bt = (BlockTable)trans.GetObject(db.BlockTableId, OpenMode.ForRead);
                var btr = (BlockTableRecord)trans.GetObject(db.CurrentSpaceId, OpenMode.ForRead);

                var TriID_candidates = btr
                    .Cast<ObjectId>();

                var TriID_candidates_filtered = TriID_candidates.Where(id =>
                {
                    var ent = trans.GetObject(id, OpenMode.ForRead) as Entity;
                    return ent is Face;
                }).ToList();
                int total = TriID_candidates_filtered.Count();
                int progressInc = 1;
                // This walks every entity in the current space, not only the filtered faces, so
                // progressInc can pass total and the reported percentage can go above
                // MaxProgressBar.
                using (BlockTableRecordEnumerator it = btr.GetEnumerator())
                while (it.MoveNext())
                {
                    ObjectId triId = it.Current;
                    if (worker.CancellationPending)
                    {
                        // Cancelling returns true before Commit, so the transaction is disposed
                        // uncommitted and tfs keeps only the faces found so far.
                        return true;
                    }

                    var ent = trans.GetObject(triId, OpenMode.ForRead) as Entity;
                    // Get the XData of the triface
                    if (ent is Face)
                    {
                        Face face = ent as Face;
                        try
                        {
                            // tfCheckData decides the match here, so the name rule used by the
                            // other two lookups does not apply on this path.
                            var (tin, min, max) = tfCheckData(triId, trans);

                            if (tin == tinName)
                            {
                                var tf = new TriFace(face);
                                tf.Id = tf.GetID();
                                ResultBuffer rb = ent.GetXDataForApplication(Settings.XdataApps.xDataTinApp);
                                var array = rb.ToArray();

                                if (array.Length > 3)
                                {
                                    var segments = array[3].Value.ToString().Split(new char[] { (char)05 });
                                    if (segments.Length > 1)
                                    {
                                        tf.Iso = Double.Parse(segments[1]);
                                    }
                                }
                                tfs.Add(tf);
                            }
                        }
                        finally
                        {
                            // The face was opened through the transaction and is disposed here
                            // whether or not TriFace construction or parsing throws.
                            face.Dispose();
                        }
                    }
                    // The second value is progressInc over the face count scaled to
                    // MaxProgressBar: with 50 faces and a maximum of 100, the tenth step reports
                    // 20.
                    worker.ReportProgress((progressInc* Settings.Constants.MaxProgressBar), new ProgressUpdate { index = index,                                                                                                                                                              progresspercent = ((int)((progressInc/(double)total)* Settings.Constants.MaxProgressBar))});
                    progressInc++;
                }
                trans.Commit();
            }
            return cancelled;
        }

        /// <summary>
        /// Runs getTriFaces on a BackgroundWorker with a stacked progress display and awaits its
        /// completion.
        /// </summary>
        static public async Task<List<TriFace>> GetTriFacesAsync(String tinName)
        {
            Document doc_ = Globals.AcadApp.Document;

            int index = -1;
            var progressService = new ProgressStack(doc_, "Creating Tin triangle objects.");
            var progress = new Progress<ProgressModel>();
            var progressWindow = new ProgressWindow(progress);
            Task task = progressService.ShowAsync(progressWindow, progress);
            var tfs = new List<TriFace>();
            bool completed = false;
            System.ComponentModel.BackgroundWorker worker = new ProgressBar.PBarRun(doc_.Name).worker;
            worker.WorkerReportsProgress = true;

            worker.DoWork += delegate (object s, DoWorkEventArgs args)
            {
                // tfs is assigned through the out parameter on the worker thread and read by the
                // awaiting caller once completed is set.
                args.Result = getTriFaces(tinName, out tfs, worker, "GetTriFacesAsync", index);
            };

            worker.ProgressChanged += delegate (object s, ProgressChangedEventArgs args)
            {
                // Only a real index from the worker replaces the local one, and -1 counts as "not
                // yet assigned".
                if (((ProgressUpdate)args.UserState).index != -1)
                {
                    index = ((ProgressUpdate)args.UserState).index;
                }
                progressService.Report(index,
                    new ProgressModel { name = ((ProgressUpdate)args.UserState).functionName, percentage = ((ProgressUpdate)args.UserState).progresspercent });

            };

            worker.RunWorkerAsync();

            // The completion handler is attached after RunWorkerAsync, so it relies on the worker
            // not finishing before this line runs.
            worker.RunWorkerCompleted += delegate (object s, RunWorkerCompletedEventArgs args)
            {
                progressService.Kill(index);
                completed = true;
            };

            // Polling every 100 ms keeps the calling context responsive until the completion
            // handler sets completed.
            while (!completed)
            {
                await Task.Delay(100);
            }

            return tfs;
        }
    }
}
