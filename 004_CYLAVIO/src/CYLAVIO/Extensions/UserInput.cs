/*
 * Static helpers that ask the user for input in the active drawing's editor or through Windows
 * Forms dialogs, and return the reply as an object id, selection set, number, file path or face
 * edge. Each method fetches the active document itself, so the calls share no state and can be
 * made in any order. On cancel or failure most methods return a neutral value instead of throwing:
 * ObjectId.Null, null, an empty string or 0. SelectEdgeFromFaceUsingPickedPoint goes further: it
 * checks the picked face against an expected parcel name and then picks the face edge whose line
 * passes nearest the pick point.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Models.Cadaster;
using CYLAVIO.Settings;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CYLAVIO.Extensions {
 
    public class UserInput {
        /// <summary>
        /// Prompts for a face, checks that its parcel name equals name, builds the face's four
        /// edges and returns the edge whose extended line lies closest to the picked point. It
        /// returns null on cancel, on a name mismatch, when the object does not open as a Face, or
        /// when no edge line lies within 1000 units of the pick.
        /// </summary>
        public static SP_Line SelectEdgeFromFaceUsingPickedPoint(string name) {
            Document doc = LanlaZa.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Editor editor = doc.Editor;
            var opts = new PromptEntityOptions("\nSelect a point on the face edge to extract:");
            opts.SetRejectMessage("Only faces are allowed.");
            opts.AddAllowedClass(typeof(Face), true); // true = exact class only
            var res = editor.GetEntity(opts);
            if (res.Status == PromptStatus.Cancel) { editor.WriteMessage("\nCancelled."); return null; }

            // Only the name part of the tuple is used. A mismatch shows an alert and returns null
            // before any transaction is opened.
            var (faceName, _, _) = res.ObjectId.GetParcelNameAndPosition();
            if (faceName != name) {
                LanlaZa.ApplicationServices.Core.Application.ShowAlertDialog("Error in parcel id: " + Convert.ToString(name) + " does not match the selected face.");
                return null;
            }
            using (var tr = doc.Database.TransactionManager.StartTransaction()) {
                var face = tr.GetObject(res.ObjectId, OpenMode.ForRead) as Face;                
                if (face == null) { doc.Editor.WriteMessage("\nNot a face."); return null; }
                Point3d[] vertices= new Point3d[4];
                // Corners are read in index order 0 to 3, and the edge numbering below depends on
                // this order.
                for(short i=0;i<4;i++) {
                    vertices[i] = face.GetVertexAt(i);
                }

                var tFaceLineEdges = new SP_Line[4];
                // Edge i joins vertex i to vertex (i+1)%4, so edge 3 closes the loop from vertex 3
                // back to vertex 0. If two corners coincide, that edge has zero length and the
                // Length check below skips it.
                for (int i = 0; i < 4; i++)
                {
                    var line1 = vertices[i];
                    var line2 = vertices[(i+1)%4];
                    tFaceLineEdges[i] = new SP_Line(line1, line2);
                }
                var pickedPointProjection = res.PickedPoint;
                SP_Line correctLine =null;
                // Starting at 1000.0 means an edge is chosen only when the pick lies within 1000
                // drawing units of its line. Otherwise correctLine stays null.
                var minDist = 1000.0;
                foreach (var l in tFaceLineEdges)
                {
                    if (l == null) continue;
                    // Both ends are dropped to Z=0, so distances are measured against the edge's
                    // plan projection. The picked point keeps its own Z, which adds the same
                    // vertical offset to every edge's distance and so does not change which edge
                    // wins.
                    var pL1 = new Point3d(l.StartPoint.X, l.StartPoint.Y, 0);
                    var pL2 = new Point3d(l.EndPoint.X, l.EndPoint.Y, 0);
                    // This temporary Line exists only to call GetClosestPointTo. It is never added
                    // to the database and is disposed in the finally block.
                    var pLine = new Teigha.DatabaseServices.Line(pL1, pL2);
                    try
                    {
                        if (pLine.Length > 0)
                        {
                            // Passing true extends the line, so the nearest point may fall beyond
                            // the edge's ends. For example, an edge from (0,0) to (10,0) with a
                            // pick at (15,3) gives a distance of 3, not the distance to the
                            // endpoint (10,0).
                            var lineProject = pLine.GetClosestPointTo(pickedPointProjection, true);
                            var dist = lineProject.DistanceTo(pickedPointProjection);
                            // The strict less-than keeps the first of two equally close edges, in
                            // edge order.
                            if (dist < minDist)
                            {
                                minDist = dist;
                                correctLine = l;
                            }
                        }
                    }
                    finally
                    {
                        pLine?.Dispose();
                    }
                }
                // The transaction only read the face, and it is committed before the chosen edge
                // is returned.
                tr.Commit();
                return correctLine;
            }
        }       
        /// <summary>
        /// Returns the id of a picked Face or Group. A non-empty message replaces the default
        /// prompt. A null result or a cancel gives ObjectId.Null, and any other status returns
        /// res.ObjectId as it is.
        /// </summary>
        public static ObjectId getTinID(string message = "") {
            var doc = LanlaZa.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            var ed = doc.Editor;
            // These lines only write progress text and the xdata application name to the console.
            // They do not affect the result.
            Console.WriteLine("Tin selection, step {0}", 1);
            Console.WriteLine(CYLAVIO.Settings.XdataApps.xDataTinApp);
            Console.WriteLine("Tin selection, step {0}", 2);

            var message1 = message != "" ? message : "Pick Face from Terrain Model or Group of faces from Terrain Model";
            var opts = new PromptEntityOptions("\n" + message1);
            opts.SetRejectMessage("\nOnly Face is allowed");
            opts.AddAllowedClass(typeof(Face), true);           
            opts.AddAllowedClass(typeof(Group), true);
            var res = ed.GetEntity(opts);
            if (res == null) return ObjectId.Null;
            if (res.Status == PromptStatus.Cancel) return ObjectId.Null;
            return res.ObjectId;            
        }

        /// <summary>
        /// Reads the xdata stored under xDataTinApp on the picked Face or Group, splits the text of
        /// its first value on ';' and returns the second field. For example, "A;T12;x" gives "T12".
        /// It returns "" on cancel, when no xdata is present, or when the text has no ';'.
        /// </summary>
        public static string getTinFromUser(string message) {
            var doc = LanlaZa.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            var ed = doc.Editor;
            var opts2 = new PromptEntityOptions("\n" + message);
            opts2.SetRejectMessage("\nOnly Face is allowed");
            opts2.AddAllowedClass(typeof(Face), true);
            opts2.AddAllowedClass(typeof(Group), true);
            var s = ed.GetEntity(opts2);
            if (s.Status == PromptStatus.Cancel) return "";
            var objectId = s.ObjectId;
            var bindings = objectId.getXdata(CYLAVIO.Settings.XdataApps.xDataTinApp);
            var TinID = "";
            if (bindings != null) {
                var values = bindings.AsArray();
                // Only the first xdata value is read, and any later values are ignored.
                string value = Convert.ToString(values[0].Value);
                string[] options = value.Split(new char[] { ';' });
                if (options.Length > 1) {
                    TinID = Convert.ToString(options[1]);
                }

            }
            return TinID;
        }

        /// <summary>
        /// Offers defaultValue as the prompt's default. The prompt itself accepts negative and zero
        /// values, and the minimum is enforced afterwards by clamping. For example, with min 0.5,
        /// entering 0.2 or -3 returns 0.5, while entering 4 returns 4.
        /// </summary>
        public static double getDoubleFromUser(string message,double defaultValue,double min) {
            var doc = LanlaZa.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            var ed = doc.Editor;
            double result=0.0;
            var opts2 = new PromptDoubleOptions("\n" + message);
            opts2.DefaultValue = defaultValue;
            opts2.UseDefaultValue = true;
            opts2.AllowArbitraryInput = true;
            opts2.AllowNegative = true;
            opts2.AllowNone= true;
            opts2.AllowZero= true;
            var d =  ed.GetDouble(opts2);
            if(d.Status != PromptStatus.OK)
            {
                return 0.0;
            }
            // Values below min are raised to min; a cancelled reply returns 0.0 even when
            // min is greater than zero.
            result = d.Value < min ? min : d.Value;
            return result;
        }
        public static int getIntegerFromUser(string message, int defaultValue, int min)
        {
            var doc = LanlaZa.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            var ed = doc.Editor;
            int result = 0;
            var opts2 = new PromptIntegerOptions("\n" + message);
            opts2.DefaultValue = defaultValue;
            opts2.UseDefaultValue = true;
            opts2.AllowArbitraryInput = true;
            opts2.AllowNegative = true;
            opts2.AllowNone = true;
            opts2.AllowZero = true;
            var d = ed.GetInteger(opts2);
            // Cancel and keyword input return 0, so callers cannot tell them from
            // an entered 0.
            if (d.Status != PromptStatus.OK)
            {
                return 0;
            }
            // Unlike getDoubleFromUser, a value below min becomes 0, not min. For example, with
            // min 1, entering -2 returns 0 and entering 5 returns 5.
            result = d.Value < min ? 0 : d.Value;
            return result;
        }

        /// <summary>
        /// Shows an open-file dialog restricted to one extension and returns the chosen path, or ""
        /// unless the user confirms. Because CheckFileExists and CheckPathExists are false, a typed
        /// name that does not exist on disk is still returned.
        /// </summary>
        public static string getFiletoOpenFromUser(string ext,string title="Select the file")
        {
            System.Windows.Forms.OpenFileDialog res; string filename = "";
            var dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.InitialDirectory = "";
            dlg.Title = title;
            dlg.CheckFileExists = false;
            dlg.CheckPathExists = false;
            dlg.DefaultExt = ext;
            // For ext "dxf" the filter string becomes "dxf(*.dxf)|*.dxf", which is a label
            // followed by its pattern.
            dlg.Filter = ext + "(*." + ext + ")|*." + ext;
            dlg.FilterIndex = 1;
            dlg.RestoreDirectory = false;
            res = dlg;

            if (res.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                filename = res.FileName;
            }
            else filename = "";
            return filename;
        }
        /// <summary>
        /// Shows a save-file dialog with the same single-extension filter and returns the chosen
        /// path, or "" unless the user confirms.
        /// </summary>
        public static string getFiletoSaveFromUser(string ext, string title = "Select the file")
        {
            System.Windows.Forms.SaveFileDialog res; string filename = "";
            var dlg = new System.Windows.Forms.SaveFileDialog();
            dlg.InitialDirectory = "";
            dlg.Title = title;
            dlg.DefaultExt = ext;
            dlg.Filter = ext + "(*." + ext + ")|*." + ext;
            dlg.FilterIndex = 1;
            dlg.RestoreDirectory = false;
            res = dlg;

            if (res.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                filename = res.FileName;
            }
            else filename = "";
            return filename;
        }
        /// <summary>
        /// Uses the same save-file dialog setup as getFiletoSaveFromUser and returns the chosen
        /// path, or "" unless the user confirms.
        /// </summary>
        public static string getFileFromUser(string ext, string message, string title = "Select the file")
        {
            System.Windows.Forms.SaveFileDialog res; string filename = "";
            var dlg = new System.Windows.Forms.SaveFileDialog();
            dlg.InitialDirectory = "";
            dlg.Title = title;
            dlg.DefaultExt = ext;
            dlg.Filter = ext + "(*." + ext + ")|*." + ext;
            dlg.FilterIndex = 1;
            dlg.RestoreDirectory = false;
            res = dlg;

            if (res.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                filename = res.FileName;
            }
            else filename = "";
            return filename;
        }
        /// <summary>
        /// Returns the selected folder path, or "" unless the dialog is confirmed. The New Folder
        /// button is hidden, and the using block disposes the dialog.
        /// </summary>
        public static string getFolderFromUser(string title="Select the Folder")
        {
            string filename = "";
            using (var dlg = new System.Windows.Forms.FolderBrowserDialog())
            {
                dlg.Description = "Select the folder";
                dlg.ShowNewFolderButton = false;
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    filename = dlg.SelectedPath;
                }
            }

           
            return filename;
        }
        /// <summary>
        /// Builds one label and pattern pair per extension and joins them with '|'. For example,
        /// ["csv","txt"] gives "csv(*.csv)|*.csv|txt(*.txt)|*.txt". The list needs at least one
        /// entry, because exts[0] is read and an empty list throws ArgumentOutOfRangeException.
        /// </summary>
        public static string getFileFromUser(List<string> exts, string title = "Select the file")
        {
            string filename = "";
            var dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.InitialDirectory = "";
            dlg.Title = title;
            dlg.DefaultExt = exts[0];
            dlg.Filter = string.Join("|", exts.Select(c => c + "(*." + c + ")|*." + c));
            dlg.FilterIndex = 0;
            dlg.RestoreDirectory = false;

            var res = dlg.ShowDialog();
            if (res == System.Windows.Forms.DialogResult.OK)
            {
                filename = dlg.FileName;
            }
            else
            {
                filename = "";
            }

            return filename;
        }
        /// <summary>
        /// Shows an open-file dialog limited to *.csv and returns the chosen path, or "" unless the
        /// user confirms.
        /// </summary>
        public static string getCSVFileFromUser(string title = "Select CSV File")
        {
            System.Windows.Forms.OpenFileDialog res; string filename = "";
            var dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.InitialDirectory = "";
            dlg.Title = title;
            dlg.DefaultExt = "csv";
            dlg.Filter = "CSV files (*.csv)|*.csv";
            dlg.FilterIndex = 1;
            dlg.RestoreDirectory = false;
            res = dlg;

            if (res.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                filename = res.FileName;
            }
            else filename = "";
            return filename;
        }
        /// <summary>
        /// Selects every entity in the drawing whose layer matches layers, without prompting the
        /// user. The layer filter value may be a wildcard pattern or a comma-separated list.
        /// Returns null when the status is not OK, which includes the case where nothing matches.
        /// </summary>
        public static SelectionSet getSelectionSetFromModel(string layers) {
            Document doc = LanlaZa.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Editor editor = doc.Editor;

            string layerFilter = layers;
            TypedValue[] filterList = new TypedValue[1];
            filterList[0] = new TypedValue((int)DxfCode.LayerName, layerFilter);
            SelectionFilter filter = new SelectionFilter(filterList);

            PromptSelectionResult psr = editor.SelectAll(filter);
            // The empty branch means the set is returned only on OK, and every other status
            // returns null.
            if (psr.Status == PromptStatus.OK) {
            }
            else return null;
            return psr.Value;
        }
        public static SelectionSet getSelectionSetFromModel(string[] layers,string filterString) {
            Document doc = LanlaZa.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Editor editor = doc.Editor;

            // The layer names are joined with commas into one filter value. For example, {"A","B"}
            // gives "A,B", which matches entities on either layer.
            var layer = $"{string.Join(",", layers)}";
            TypedValue[] filterList = new TypedValue[2];
            // filterString is passed unchanged as an operator entry that comes before the layer
            // test. Its text decides how the two entries combine.
            filterList[0] = new TypedValue((int)DxfCode.Operator, filterString);
            filterList[1] = new TypedValue((int)DxfCode.LayerName, layer);
            SelectionFilter filter = new SelectionFilter(filterList);
            
            PromptSelectionResult psr = editor.SelectAll(filter);
            if (psr.Status == PromptStatus.OK) {
            }
            else return null;
            return psr.Value;
        }
        /// <summary>
        /// Lets the user pick entities interactively, filtered only by the operator entry built
        /// from filterString. Returns null unless the selection status is OK.
        /// </summary>
        public static SelectionSet getSelectionSetFromUser(string filterString) {
            Document doc = LanlaZa.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Editor editor = doc.Editor;
            
            TypedValue[] filterList = new TypedValue[1];
            filterList[0] = new TypedValue((int)DxfCode.Operator, filterString);
            
            SelectionFilter filter = new SelectionFilter(filterList);

            PromptSelectionResult psr = editor.GetSelection(filter);
            if (psr.Status == PromptStatus.OK) {
            }
            else return null;
            return psr.Value;
        }
        /// <summary>
        /// Selects, without prompting, all entities whose block name matches blockName, with
        /// filterString as a leading operator entry. Returns null unless the status is OK.
        /// </summary>
        public static SelectionSet getSelectionSetBlocksFromModel(string blockName,string filterString) {
            Document doc = LanlaZa.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Editor editor = doc.Editor;

            TypedValue[] filterList = new TypedValue[2];
            filterList[0] = new TypedValue((int)DxfCode.Operator, filterString);
            filterList[1] = new TypedValue((int)DxfCode.BlockName, blockName);
            SelectionFilter filter = new SelectionFilter(filterList);

            PromptSelectionResult psr = editor.SelectAll(filter);
            if (psr.Status == PromptStatus.OK) {
            }
            else return null;
            return psr.Value;
        }
        /// <summary>
        /// Accepts only a Polyline, of exactly that class. The display is regenerated after the
        /// prompt. A non-OK status returns ObjectId.Null, and a Teigha.Runtime.Exception thrown
        /// during the prompt is caught, which also leaves ObjectId.Null.
        /// </summary>
        public static ObjectId getPolylineFromUser(string message) {
            Document doc = LanlaZa.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Editor editor = doc.Editor;
            var polylineObjectId = ObjectId.Null;
            try {
                var opts = new PromptEntityOptions("\n" + message);
                opts.SetRejectMessage("\nPolyline is not allowed.");
                opts.AddAllowedClass(typeof(Polyline), true);
                opts.AllowNone = true;
                var res = editor.GetEntity(opts);
                editor.Regen();
                if (res.Status != PromptStatus.OK) {
                    
                    return polylineObjectId;
                }
                polylineObjectId = res.ObjectId;
            }
            catch (Teigha.Runtime.Exception) {

            }
            return polylineObjectId;
        }
        /// <summary>
        /// Accepts only a Face, of exactly that class. AllowNone lets the user press Enter without
        /// picking, and that case, like any other non-OK status, returns ObjectId.Null.
        /// </summary>
        public static ObjectId get3DFaceFromUser(string message) {
            Document doc = LanlaZa.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Editor editor = doc.Editor;
            var face = ObjectId.Null;
            var opts = new PromptEntityOptions("\n" + message);
            opts.SetRejectMessage("Face is not allowed.");
            opts.AddAllowedClass(typeof(Face), true);
            opts.AllowNone = true;
            var res = editor.GetEntity(opts);
            if (res.Status != PromptStatus.OK) return face;
            face = res.ObjectId;
            return face;
        }

        /// <summary>
        /// Selects every entity in the drawing with no filter and without prompting. Returns null
        /// unless the status is OK.
        /// </summary>
        public static SelectionSet getSelectAll() {
            Document doc = LanlaZa.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Editor editor = doc.Editor;
            var psr = editor.SelectAll();

            if (psr.Status == PromptStatus.OK) {
            }
            else return null;
            return psr.Value;
        }
    }
}
