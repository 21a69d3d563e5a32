/*
 * Exports terrain from a drawing to an external converter program that sits beside the running
 * assembly. ExportGeotiff writes the boundary polyline on a layer to a temp DWG and the layer's
 * triangle vertices to a temp points file through WritePointsFile. It then starts the converter
 * with those paths and the line spacing, and shows its standard output in a progress window until
 * it exits. RunProcessWithProgress runs the same converter under a BackgroundWorker, reporting
 * integer output lines as progress and honouring cancellation. BuildOffsetPolylineText and
 * BuildPolylineText turn polyline vertices into delimited X/Y text.
 */
namespace Singletons
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Windows;
    using System.Diagnostics;
    using System.ComponentModel;
    using System.Reflection;

    using Teigha.Geometry;
    using Teigha.DatabaseServices;

    using CYLAVIO;
    using CYLAVIO.ViewModels.Export_VMs;
    using CYLAVIO.Models.Topography;
    using CYLAVIO.Extensions;
    using System.Threading.Tasks;

    internal partial class ContourImporter
    {

        /// <summary>
        /// Blocks the calling thread until the converter exits, and returns nothing, so success or
        /// failure is not passed back to the caller.
        /// </summary>
        public static void ExportGeotiff(Export_Geotiff_VM Input)
        {
            // get export path
            string _Assembly_Path = Assembly.GetExecutingAssembly().Location;
            string _Assembly_Folder_Path = Path.GetDirectoryName(_Assembly_Path);
            string _Geotiff_Folder_Path = Path.GetTempPath();
            string _Raw_Data_Path = Input._Raw_Data_Path;
            // Both temp file names are fixed strings, so each export writes over the files left by
            // the previous one.
            string _File_Path = Path.Combine(_Geotiff_Folder_Path, StringTable.ReadInternedString(138182));
            string _DWG_Path = Path.Combine(_Geotiff_Folder_Path, StringTable.ReadInternedString(138213));

            // check if boundary exists
            using (Polyline _Output_Boundary = Autocad_Misc.Get_Polyline_By_LayerName(Input._Raw_Data_Layer_Name, null))
            {
                // With no boundary polyline on the layer, the method ends silently before any file
                // is written or any process is started.
                if (_Output_Boundary == null)
                {
                    return;
                }

                // The boundary is written while still open, because the using block disposes it
                // right after; the converter later receives this DWG path.
                Autocad_Misc.EXPORT_DWG_FILE_3D(_Output_Boundary, _DWG_Path);
            }

            // get points
            ObjectIdCollection _TriFaces_OBJECTID = CYLAVIO.Helpers.Tin_Helper.getTriangleIds(Input._Raw_Data_Layer_Name);
            List<TriFace> _TriFaces = _TriFaces_OBJECTID.getListOfTRIs(ResourceConstants.ReadDouble(93400));
            List<Point3d> _P3D_Points = _TriFaces.getUniquePoints();

            double _Buffer = Input._Line_Spacing;
            // _File_Path is already absolute, and Path.Combine returns an absolute second argument
            // unchanged, so WritePointsFile writes exactly to _File_Path; its returned path is
            // ignored here.
            WritePointsFile(_P3D_Points, _File_Path);

            string _Converter_Path = Path.Combine(_Assembly_Folder_Path, StringTable.ReadInternedString(138014));

            ProgressScope _Progress = new ProgressScope();
            _Progress.ProgressWindow = new ProgressWindowService();
            using (_Progress.ProgressWindow)
            {
                _Progress.ProgressWindow.SetMessage(SlotHolder076.FormatValue(StringTable.ReadInternedString(138228)));

                // The array size and slot indexes come from resource constants, and each slot must
                // match its placeholder in the format string used for Arguments below.
                object[] _Args = new object[ResourceConstants.ReadInt32(93408)];
                _Args[ResourceConstants.ReadInt32(93412)] = _File_Path;
                _Args[ResourceConstants.ReadInt32(93416)] = _Buffer;
                _Args[ResourceConstants.ReadInt32(93420)] = _DWG_Path;
                _Args[ResourceConstants.ReadInt32(93424)] = _Raw_Data_Path;

                ProcessStartInfo Proc = new ProcessStartInfo()
                {
                    FileName = _Converter_Path,
                    Arguments = string.Format(StringTable.ReadInternedString(138237), _Args),
                    RedirectStandardError = ResourceConstants.ReadInt32(93428) != 0,
                    RedirectStandardOutput = ResourceConstants.ReadInt32(93432) != 0,
                    CreateNoWindow = ResourceConstants.ReadInt32(93436) != 0,
                    UseShellExecute = ResourceConstants.ReadInt32(93440) != 0
                };

                ConverterProcessContext _Context = new ConverterProcessContext();
                _Context.Scope = _Progress;
                _Context.Process = new Process()
                {
                    StartInfo = Proc
                };

                using (_Context.Process)
                {
                    // The handler is attached before Start and BeginOutputReadLine so that no
                    // early output line is lost; BeginOutputReadLine only works when the
                    // RedirectStandardOutput flag above comes out true.
                    _Context.Process.OutputDataReceived += new DataReceivedEventHandler(_Context.Scope.OnOutputDataReceived);
                    _Context.Process.Start();
                    _Context.Process.BeginOutputReadLine();

                    // WatchProcess runs on a thread-pool task that is never awaited, while
                    // WaitForExit holds this thread until the converter ends.
                    Task.Run(new Action(_Context.WatchProcess));

                    _Context.Process.WaitForExit();
                }

                // The window closes only after the process has exited and been disposed by the
                // using block above.
                _Progress.ProgressWindow.Close();
            }
        }

        /// <summary>
        /// Writes one formatted X, Y, Z line per point, replacing any existing file; an empty list
        /// gives an empty file. A relative _Export_Path is placed in the temp folder, and an
        /// absolute one is used as given. The full path is returned.
        /// </summary>
        public static string WritePointsFile(List<Point3d> _Points, string _Export_Path)
        {
            string _Folder_Path = Path.GetTempPath();
            string _File_Path = Path.Combine(_Folder_Path, _Export_Path);

            using (StreamWriter _Writer = new StreamWriter(_File_Path))
            {
                foreach (Point3d _Point in _Points)
                {
                    _Writer.WriteLine(string.Format(StringTable.ReadInternedString(138296), _Point.X, _Point.Y, _Point.Z));
                }
            }

            return _File_Path;
        }

        /// <summary>
        /// Meant to run inside a BackgroundWorker DoWork handler. It returns the expected output
        /// path once the converter exits, a fixed string when cancelled, or null after showing a
        /// message on any exception, so callers must handle all three.
        /// </summary>
        public static string RunProcessWithProgress(string _Input_Path, double _First_Value, double _Second_Value, BackgroundWorker _Worker, DoWorkEventArgs _Work_Args)
        {
            int _Progress = 0;
            try
            {
                string _Temp_Folder_Path = Path.GetTempPath();
                // The output name is the input file name without extension plus a fixed suffix,
                // placed in the temp folder; for example, an input of site.xyz gives temp folder
                // plus "site" plus the suffix.
                string _Output_Path = Path.Combine(_Temp_Folder_Path, string.Concat(Path.GetFileNameWithoutExtension(_Input_Path), StringTable.ReadInternedString(2645)));
                string _Assembly_Path = Assembly.GetExecutingAssembly().Location;
                string _Assembly_Folder_Path = Path.GetDirectoryName(_Assembly_Path);
                string _Converter_Path = Path.Combine(_Assembly_Folder_Path, StringTable.ReadInternedString(138014));
                string _Arguments = string.Format(StringTable.ReadInternedString(138319), _Input_Path, _First_Value, _Second_Value);

                ProcessStartInfo Proc = new ProcessStartInfo(_Converter_Path, _Arguments)
                {
                    RedirectStandardOutput = ResourceConstants.ReadInt32(93444) != 0,
                    CreateNoWindow = ResourceConstants.ReadInt32(93448) != 0,
                    RedirectStandardError = ResourceConstants.ReadInt32(93452) != 0,
                    UseShellExecute = ResourceConstants.ReadInt32(93456) != 0
                };

                Process Cmd = new Process()
                {
                    StartInfo = Proc
                };

                Cmd.Start();

                // Each pass checks for cancellation first and then blocks on one line of standard
                // output, so a cancel request is seen only after the converter prints its next
                // line.
                while ((Cmd.HasExited ? 1 : 0) == ResourceConstants.ReadInt32(93464))
                {
                    if (_Worker.CancellationPending)
                    {
                        Cmd.Kill();
                        // Setting Cancel lets the worker's RunWorkerCompleted handler see that the
                        // run was cancelled and not finished.
                        _Work_Args.Cancel = ResourceConstants.ReadInt32(93460) != 0;
                        return StringTable.ReadInternedString(138368);
                    }

                    string _Output_Line = Cmd.StandardOutput.ReadLine();
                    // Lines that are not plain integers are skipped, and at end of stream ReadLine
                    // gives null, which also fails TryParse. ReportProgress needs
                    // WorkerReportsProgress enabled on the worker.
                    if (int.TryParse(_Output_Line, out _Progress))
                    {
                        _Worker.ReportProgress(_Progress);
                    }
                }

                return _Output_Path;
            }
            catch (Exception _Exception)
            {
                MessageBox.Show(string.Concat(StringTable.ReadInternedString(2888), _Exception.Message));
                return null;
            }
        }

        /// <summary>
        /// Builds an axis-aligned rectangle from two corners and ignores Z. For example, P1 (0,0)
        /// and P2 (10,5) give vertices (0,0), (10,0), (10,5), (0,5). The rectangle is offset by
        /// minus _Thickness, and the result is written as delimited X/Y text.
        /// </summary>
        public static string BuildOffsetPolylineText(Point3d _P1, Point3d _P2, double _Thickness)
        {
            StringBuilder _STL_Builder = new StringBuilder();

            using (Polyline _Polyline = new Polyline())
            {
                _Polyline.AddVertexAt(_Polyline.NumberOfVertices, new Point2d(_P1.X, _P1.Y), ResourceConstants.ReadDouble(93468), ResourceConstants.ReadDouble(93476), ResourceConstants.ReadDouble(93484));
                _Polyline.AddVertexAt(_Polyline.NumberOfVertices, new Point2d(_P2.X, _P1.Y), ResourceConstants.ReadDouble(93492), ResourceConstants.ReadDouble(93500), ResourceConstants.ReadDouble(93508));
                _Polyline.AddVertexAt(_Polyline.NumberOfVertices, new Point2d(_P2.X, _P2.Y), ResourceConstants.ReadDouble(93516), ResourceConstants.ReadDouble(93524), ResourceConstants.ReadDouble(93532));
                _Polyline.AddVertexAt(_Polyline.NumberOfVertices, new Point2d(_P1.X, _P2.Y), ResourceConstants.ReadDouble(93540), ResourceConstants.ReadDouble(93548), ResourceConstants.ReadDouble(93556));
                _Polyline.Closed = ResourceConstants.ReadInt32(93564) != 0;

                // GetOffsetCurves can return several curves, and only the first one is used and
                // cast to Polyline.
                Polyline _Offset = (Polyline)_Polyline.GetOffsetCurves(-_Thickness)[0];

                Point2dCollection _Boundary = _Offset.get2DPointCollection();
                int _First_Index = _Boundary.IndexOf(_Boundary[ResourceConstants.ReadInt32(93568)]);

                for (int _Int = ResourceConstants.ReadInt32(93572); _Int < _Boundary.Count; _Int += ResourceConstants.ReadInt32(93580))
                {
                    _STL_Builder.Append(_Boundary[_Int].X);
                    _STL_Builder.Append(StringTable.ReadInternedString(29358));
                    _STL_Builder.Append(_Boundary[_Int].Y);

                    // This condition decides which vertex entries are followed by the separator
                    // string.
                    if (_Int < _Boundary.Count - ResourceConstants.ReadInt32(93576))
                    {
                        _STL_Builder.Append(StringTable.ReadInternedString(29128));
                    }
                }

                return _STL_Builder.ToString();
            }
        }

        /// <summary>
        /// Writes the same X/Y text format for an existing polyline. GetObject needs an active
        /// transaction, and the entity must be a Polyline, because the as cast gives null for any
        /// other type.
        /// </summary>
        public static string BuildPolylineText(ObjectId _ObjectId)
        {
            Polyline _Polyline = _ObjectId.GetObject(OpenMode.ForRead) as Polyline;
            Point2dCollection _Boundary = _Polyline.get2DPointCollection();
            int _First_Index = _Boundary.IndexOf(_Boundary[ResourceConstants.ReadInt32(93584)]);

            StringBuilder _Builder = new StringBuilder();

            for (int _Int = ResourceConstants.ReadInt32(93588); _Int < _Boundary.Count; _Int += ResourceConstants.ReadInt32(93596))
            {
                _Builder.Append(_Boundary[_Int].X);
                _Builder.Append(StringTable.ReadInternedString(29358));
                _Builder.Append(_Boundary[_Int].Y);

                if (_Int < _Boundary.Count - ResourceConstants.ReadInt32(93592))
                {
                    _Builder.Append(StringTable.ReadInternedString(29128));
                }
            }

            return _Builder.ToString();
        }
    }
}
