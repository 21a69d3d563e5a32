/*
 * Host commands that turn drawing content into files: a georeferenced raster image into a KMZ, a
 * polyline-clipped viewport or a set of atlas layouts into PDF, a picked point into a geolocation
 * QR code pasted back into the drawing, and block definitions into PNG previews. The KMZ and QR
 * paths first read the drawing's projection and unit from xdata, then convert drawing coordinates
 * to latitude and longitude. The viewport clip and the atlas export both send layouts through
 * plotLayout, and the atlas export then joins the per-layout PDFs with mergeFiles. Three of the
 * commands stop when EntryPoint.LicenseKey is empty. QrCodeSize is static, so the size entered in
 * one QR run becomes the default offered by the next.
 */
using System;
using Exception = Teigha.Runtime.Exception;
using Teigha.Runtime;
using Teigha.Geometry;
using Teigha.DatabaseServices;
using LanlaZa.EditorInput;
using LanlaZa.ApplicationServices;
using LanlaZa.PlottingServices;
using System.Windows.Forms;
using System.IO;
using CYLAVIO.Models.KML;
using System.IO.Compression;
using System.Xml;
using System.Collections.Generic;
using System.Collections.Specialized;
using iTextSharp.text.pdf;
using System.Data;
using System.Drawing;
using Document = LanlaZa.ApplicationServices.Document;
using Application = LanlaZa.ApplicationServices.Application;
using QRCoder;
using CYLAVIO.Settings;
using CYLAVIO.Models;
using CYLAVIO.Models.Geodetic;
using Singletons;

namespace CYLAVIO.Commands
{
    /// <summary>
    /// Holds the command handlers; the static fields below keep their values across commands for as
    /// long as the assembly stays loaded.
    /// </summary>
    public class UUQ_Commands
    {
        /// <summary>
        /// Height in drawing units that the pasted QR frame is scaled to; each QRC_SP run
        /// overwrites it with the value entered.
        /// </summary>
        public static double QrCodeSize = 120.5;
        /// <summary>
        /// Folder of the running assembly, where the image drawn at the centre of the QR code is
        /// looked up.
        /// </summary>
        public static string QRFilePath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
        /// <summary>
        /// Export the selected raster image to a KMZ file
        /// </summary>
        [CommandMethod("IMKMZ_SP")]
        public static void exportLotToKML()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

            // A null or empty key ends the command before any prompt or file is touched.
            if (string.IsNullOrEmpty(EntryPoint.LicenseKey))
            {
                ed.WriteMessage("\nBrivobex not load.\n");
                return;
            }

            // The projection is stored as xdata under ProjAppName; a null buffer means the drawing
            // has none, and nothing further can be converted.
            ResultBuffer selection = LandInfo.getKmzSelection(CYLAVIO.Settings.XdataApps.ProjAppName);
            if(selection == null)
            {
                Util.Msgbox("No projection is set for this drawing.");
                return;
            }
     
            // Item 1 of the buffer holds the projection; only the text before the first '|'
            // (character 124) is kept, so a stored "A|B" gives "A".
            TypedValue[] filterlist = selection.AsArray();
            string projInfo = filterlist[1].Value.ToString();
            char[] separator = new char[] { (char)124 };
            string[] strlist = projInfo.Split(separator);

            string proj_str = strlist[0];

            Projection srvProj;

            CYLAVIO.Models.UnitLANNODEX lannodex;

            // With more than three items, items 2 and 3 give the unit name and units per metre,
            // each cut at its first '|'; with three or fewer the two values come from the user
            // preferences instead.
            if (filterlist.Length > 3)
            {
                string unitInfo = filterlist[2].Value.ToString();
                char[] separator1 = new char[] { (char)124 };
                strlist = unitInfo.Split(separator1);
                string unitName = strlist[0];

                string lannodexInfo = filterlist[3].Value.ToString();
                char[] separator2 = new char[] { (char)124 };
                strlist = lannodexInfo.Split(separator2);
                double unitsPerMeter = Convert.ToDouble(strlist[0]);
                lannodex = new UnitLANNODEX(unitName, unitsPerMeter);
            }
            else
            {
                lannodex = new UnitLANNODEX(Util.Prefs.mapProj, Util.Prefs.lannodex);
            }
             
            
            // myLoc is the same object as srvProj and is used below for the corner conversions.
            srvProj = BlockExporter.ParseProjection(proj_str);
            Projection myLoc = srvProj;

            // The loop repeats until the first object of the selection has a valid id; cancelling
            // ends the command, and any further selected objects are ignored.
            PromptSelectionOptions selOpts = new PromptSelectionOptions();
            selOpts.AllowDuplicates = false;

            ObjectId entId = ObjectId.Null;
            bool retry = true;
            do
            {
                PromptSelectionResult selRes = ed.GetSelection(selOpts);
                if (selRes.Status == PromptStatus.Cancel)
                    return;
                ObjectId selectedId = selRes.Value.GetObjectIds()[0];

                if (selectedId.IsValid)
                {
                    retry = false;
                    entId = selectedId;
                    break;
                }
                ed.WriteMessage("\nInvalid entities selected\n");
            } while (retry);

           
            RasterImage rasterimage = null;

            string entName = "";
            string fileName = "";

            Extents3d gisextents;


            // The image path and extents are read here, before any dialog is shown, and are used
            // after the transaction ends.
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                // The cast requires the selected entity to be a raster image; any other entity
                // throws InvalidCastException here.
                rasterimage = (RasterImage)trans.GetObject(entId, OpenMode.ForRead);
                entName = rasterimage.Path;

                // Whatever USERS1 holds, both branches echo the image id, read the same geometric
                // extents and echo again.
                if (Application.GetSystemVariable("USERS1").ToString() == "1")
                {
                    ed.WriteMessage("\nselected img=" + rasterimage.ObjectId + "\n");
                    gisextents = rasterimage.GeometricExtents;
                    ed.WriteMessage("\nselected img=" + rasterimage.ObjectId + " extents read.\n");
                }
                else
                {
                    ed.WriteMessage("\nselected img=" + rasterimage.ObjectId + "\n");
                    gisextents = rasterimage.GeometricExtents;
                    ed.WriteMessage("\nselected img=" + rasterimage.ObjectId + " extents read.\n");
                }
                fileName = rasterimage.Path;
            }

            // Cancelling the save dialog ends the command before any file is copied or written.
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Title = "Save File";
            sfd.Filter = "KMZ Files (*.kmz)|*.kmz";
            sfd.DefaultExt = "kmz";
            if (sfd.ShowDialog() != DialogResult.OK) return;

            string path = sfd.FileName;

            // Path.Combine returns its second argument unchanged when that argument is rooted, so
            // an absolute image path makes destPath equal srcPath and the copy is skipped; a
            // relative one copies the image beside the KMZ, overwriting a file of that name.
            string srcPath = fileName;
            string destPath = Path.Combine(Path.GetDirectoryName(path), entName);

            if(!string.Equals(srcPath, destPath, StringComparison.OrdinalIgnoreCase))
            {
                File.Copy(srcPath, destPath, true);
            }
                                  
        
            // The lower-left corner of the extents is converted into the value named north and the
            // upper-right into the one named south; setExtents receives them in that order.
            Point3d left_bottom = gisextents.MinPoint;
            projXY xy = new projXY(left_bottom.X, left_bottom.Y);
            LatLon north = myLoc.projGetLoc(xy, lannodex);

            Point3d right_top = gisextents.MaxPoint;
            xy = new projXY(right_top.X, right_top.Y);
            LatLon south = myLoc.projGetLoc(xy, lannodex);

            // The KML is written to the temp folder under the chosen file's base name, so
            // "site.kmz" gives %TEMP%\site.kml.
            string kmlPath = Path.Combine(Environment.ExpandEnvironmentVariables("%TEMP%"), String.Concat(Path.GetFileNameWithoutExtension(sfd.FileName), ".kml"));
            KMLWriter kmlWriter = new KMLWriter(kmlPath);
            // The overlay names the image by file name only, so a KML viewer resolves it against
            // the image entry stored beside it in the archive.
            KmlImage kmlImage = new KmlImage(kmlPath, Path.GetFileName(srcPath));
            kmlImage.setExtents(north, south);
            kmlWriter.Append(kmlImage);

            string kmzFile = LandInfo.FilePath(sfd.FileName);
            // An archive left from an earlier export is replaced, so its entries do not pile up
            // beside the new ones.
            File.Delete(kmzFile);
            // Update mode on a path that no longer exists creates a new archive.
            using (ZipArchive archive = ZipFile.Open(kmzFile,ZipArchiveMode.Update))
            {
                // The archive ends up with three entries: the temp KML under its own name, the
                // image, and doc.kml, which holds the same XML reloaded from the temp file under
                // the name KMZ readers conventionally open first.
                archive.CreateEntryFromFile(kmlPath, Path.GetFileName(kmlPath), CompressionLevel.Fastest);

                ZipArchiveEntry entry = archive.CreateEntryFromFile(destPath, Path.GetFileName(destPath), CompressionLevel.Fastest);

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(kmlPath);

                string myContent = xmlDoc.InnerXml;

                var updatedEntry = archive.CreateEntry("doc.kml", CompressionLevel.Fastest);
           
                // Disposing the writer flushes the XML into the doc.kml entry before the archive
                // itself is disposed and written out.
                using (StreamWriter writer = new StreamWriter(updatedEntry.Open()))
                    writer.Write(myContent);

            }

            // The viewer path is looked up before the question is asked; on OK it is started with
            // the KMZ path in quotes, so spaces in the path survive, and a failure to start is
            // reported in a message box instead of escaping the command.
            string viewerPath = BlockAttributeExporter.FindFirstExistingPath();
            String message = CYLAVIO.Models.Helpers.strings.msgKmlOpenFile;
            DialogResult dr = MessageBox.Show(message, CYLAVIO.Models.Helpers.strings.kmlSaveSuccess, MessageBoxButtons.OKCancel, MessageBoxIcon.Information);

            if (dr == DialogResult.OK)
            {
                try
                {
                    System.Diagnostics.Process.Start(viewerPath, "\"" + sfd.FileName + "\"");
                }
                catch (System.Exception ex)
                {
                    DialogResult dialog = MessageBox.Show("Unable to open the file - " + ex.Message, CYLAVIO.Models.Helpers.strings.sngOpenFile, MessageBoxButtons.OK, MessageBoxIcon.None);
                }
            }
        }

        /// <summary>
        /// Clip a layout viewport to a selected polyline
        /// </summary>
        [CommandMethod("CPDR_SP")]
        public async void clip1()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
            Database db = doc.Database;

            if (string.IsNullOrEmpty(EntryPoint.LicenseKey))
            {
                ed.WriteMessage("\nBrivobex not load.\n");
                return;
            }

            // TILEMODE 1 means the model tab is active; the clip needs a paper layout, so the
            // command stops with a message.
            long val = Convert.ToInt64(Application.GetSystemVariable("TILEMODE"));
            if (val == 1)
            {
                Util.Msgbox(CYLAVIO.Models.Helpers.strings.cpdrError);
                return;
            }

            // SAV_Layout is the layout restored after the plot and on cancel, so it must exist
            // before the command goes on.
            LayoutManager.Current.CurrentLayout = "SAV_Layout";

            // The second argument of AddAllowedClass is a non-exact match, so classes derived from
            // Polyline are accepted as well.
            PromptEntityOptions peo = new PromptEntityOptions(CYLAVIO.Models.Helpers.strings.sngSelPoly);
            peo.SetRejectMessage("\nOnly polylines can be selected.");
            peo.AddAllowedClass(typeof(Polyline), false);

            PromptEntityResult peRes = ed.GetEntity(peo);
            if (peRes.Status != PromptStatus.OK) return;

            ObjectId polyOID = peRes.ObjectId;

            string pdfPath = "";

            // The id returned here is read as a Layout below; the layout switched to and deleted
            // later is addressed by the name CPDR_Layout.
            ObjectId idLayout = SectionDrawing.CreateLayoutViewport();

            // Lock Document
            using (DocumentLock docLock = doc.LockDocument())
            {
                using (Transaction myT = db.TransactionManager.StartTransaction())
                {
                    BlockTable bt = (BlockTable)myT.GetObject(db.BlockTableId, OpenMode.ForRead);

                    // Although named ms, this is the paper-space block, and the clip boundary is
                    // added to it.
                    BlockTableRecord ms = (BlockTableRecord)myT.GetObject(bt[BlockTableRecord.PaperSpace], OpenMode.ForWrite);

                    Polyline polyClip = (Polyline)myT.GetObject(polyOID, OpenMode.ForRead);
                    // An open polyline cannot bound a clip; returning here leaves the transaction
                    // uncommitted.
                    if (!polyClip.Closed)
                    {
                        ed.WriteMessage(CYLAVIO.Models.Helpers.strings.msgExCPDR15);
                        return;
                    }

                    Layout testLayout = myT.GetObject(idLayout, OpenMode.ForRead) as Layout;
                    // A clone becomes the clip boundary, so the polyline the user picked is never
                    // changed.
                    Polyline polyLay = polyClip.Clone() as Polyline;

                    ObjectId polyLayId = ms.AppendEntity(polyLay);

                    myT.AddNewlyCreatedDBObject(polyLay, true);

                    // Index 0 of GetViewports is the layout's own paper-space viewport; index 1 is
                    // the first floating viewport, the one resized and clipped here.
                    ObjectIdCollection vpIds = testLayout.GetViewports();

                    Viewport vpOld = myT.GetObject(vpIds[1], OpenMode.ForRead) as Viewport;
                    Viewport vport = null;

                    testLayout = myT.GetObject(idLayout, OpenMode.ForRead) as Layout;
                    vpIds = testLayout.GetViewports();

                    Viewport vpNew = myT.GetObject(vpIds[1], OpenMode.ForWrite) as Viewport;
                    vport = vpNew;

                    // The product maps display coordinates to world: plane-to-world for the view
                    // direction, a shift to the view target, then a rotation by the negated twist;
                    // the inverse takes world points into the viewport's display plane.
                    double sf0 = vport.Width / vport.Height;
                    Matrix3d ucsMat = Matrix3d.PlaneToWorld(vport.ViewDirection);
                    ucsMat = Matrix3d.Displacement(vport.ViewTarget - Point3d.Origin) * ucsMat;
                    ucsMat = Matrix3d.Rotation(-vport.TwistAngle, vport.ViewDirection, vport.ViewTarget) * ucsMat;
                    ucsMat = ucsMat.Inverse();

                    // The boundary's extents are taken in display coordinates, so a box from
                    // (10,20) to (110,70) gives width 100, height 50 and centre (60,45).
                    Extents3d extents = polyLay.GeometricExtents;
                    extents.TransformBy(ucsMat);

                    double width = extents.MaxPoint.X - extents.MinPoint.X;
                    double height = extents.MaxPoint.Y - extents.MinPoint.Y;
                    Point2d viewCenter = new Point2d((extents.MaxPoint.X + extents.MinPoint.X) * 0.5, (extents.MaxPoint.Y + extents.MinPoint.Y) * 0.5);

                    // Setting ViewHeight equal to the paper height makes one display unit show as
                    // one paper unit inside the resized viewport.
                    vport.Height = height;
                    vport.Width = width;
                    vport.CenterPoint = new Point3d(viewCenter.X, viewCenter.Y, 0.0);
                    vport.ViewHeight = height;
                    vport.ViewCenter = viewCenter;

                    // A viewport read from the database already has an id, so this branch only
                    // adds one that was never stored.
                    if (vport.ObjectId == ObjectId.Null)
                    {
                        ObjectId vpId = ms.AppendEntity(vport);
                        myT.AddNewlyCreatedDBObject(vport, true);
                    }

                    // The clone's id is the non-rectangular boundary; the clip is switched on and
                    // the viewport turned on so it displays.
                    vport.NonRectClipEntityId = polyLayId;
                    vport.NonRectClipOn = true;
                    vport.On = true;

                    // The cpdr variable is cleared here; PlotPdf sets it to 1 while it plots and
                    // restores the saved value afterwards.
                    Application.SetSystemVariable(Sys.CmdNames.cpdr, 0);
                    Application.SetSystemVariable("CLAYOUT", "CPDR_Layout");
                    doc.Editor.Regen();
                    ed.UpdateScreen();

                    pdfPath = Util.GetSaveFilePath("PDF Files (*.pdf)|*.pdf", "export.pdf");
                    // An empty path means the save dialog was cancelled. The saved layout is
                    // restored first, as the current layout cannot be deleted, and the temporary
                    // layout is removed before returning.
                    if (pdfPath == "")
                    {
                        Application.SetSystemVariable("CLAYOUT", "SAV_Layout");
                        LayoutManager.Current.DeleteLayout("CPDR_Layout");
                        return;
                    }

                    // An existing target is deleted unless another program holds it, in which case
                    // the command ends without committing.
                    if (File.Exists(pdfPath))
                    {
                        if (Util.IsFileLocked(pdfPath))
                        {
                            Util.Msgbox("The file is in use by another program.");
                            return;
                        }
                        File.Delete(pdfPath);
                        ed.WriteMessage("\nFile: " + pdfPath);
                    }
                    else
                    {
                        ed.WriteMessage("\nFile: " + pdfPath);
                    }

                    // The clip is committed before plotting, so the plot engine sees the clipped
                    // viewport when it reads the layout.
                    myT.Commit();
                }
                // The clipped layout is plotted to the chosen file before it is deleted.
                using (Transaction plotT = db.TransactionManager.StartTransaction())
                {
                    plotLayout(doc, (Layout)plotT.GetObject(idLayout, OpenMode.ForRead), pdfPath);
                    plotT.Commit();
                }
                Application.SetSystemVariable("CLAYOUT", "SAV_Layout");
                LayoutManager.Current.DeleteLayout("CPDR_Layout");
            }
        }

        /// <summary>
        /// Send a command string to the active document
        /// </summary>
        public static System.Threading.Tasks.Task ExportLayout(string s)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;

            // SendStringToExecute only queues the string; it runs after the current command
            // returns, so the completed task does not mean the string has run.
            doc.SendStringToExecute(s, true, false, false);

            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Plots each paper layout whose atlas xdata names atlasName, in tab order, to its own temp
        /// PDF, then merges those into the chosen file and deletes the temp PDFs.
        /// </summary>
        public static void PlotPdf(string atlasName, bool isDdAtlas)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = HostApplicationServices.WorkingDatabase;

            // The current cpdr value is saved so the finally block can put it back on success or
            // failure.
            short varVal = (short)Application.GetSystemVariable(Sys.CmdNames.cpdr);

            SaveFileDialog sfllh = new SaveFileDialog();
            sfllh.Title = "Save File";
            sfllh.AddExtension = true;
            sfllh.CheckFileExists = false;
            sfllh.Filter = "PDF Files (*.pdf)|*.pdf";
            sfllh.FilterIndex = 1;
            sfllh.RestoreDirectory = true;
            // The suggested name comes from the drawing file, so "C:\x\plan.dwg" offers
            // "plan.pdf".
            sfllh.FileName = Path.GetFileName(Path.ChangeExtension(db.Filename, "pdf"));
            sfllh.DefaultExt = "pdf";

            String fp = "";
            // Cancelling returns before cpdr is changed, so nothing needs restoring.
            if (DialogResult.OK == sfllh.ShowDialog())
            {
                fp = sfllh.FileName;
            }
            else
            {
                return;
            }

            PlotInfoValidator piv;

            try
            {
                piv = new PlotInfoValidator();
                piv.MediaMatchingPolicy = LanlaZa.PlottingServices.MatchingPolicy.MatchEnabled;

                Application.SetSystemVariable(Sys.CmdNames.cpdr, 1);
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {

                    System.Collections.Generic.List<Teigha.DatabaseServices.Layout> layouts = new System.Collections.Generic.List<Teigha.DatabaseServices.Layout>();

                    ObjectId layoutDictId = db.LayoutDictionaryId;
                    DBDictionary layoutDict = (DBDictionary)layoutDictId.GetObject(OpenMode.ForRead);

                    int result = 0;
                    using (DbDictionaryEnumerator iterator = layoutDict.GetEnumerator())
                    {
                        while (iterator.MoveNext())
                        {
                            Teigha.DatabaseServices.DBDictionaryEntry entry = iterator.Current;


                            // Every paper layout is read: the model tab holds no atlas page.
                            if (!String.Equals(entry.Key, "Model"))
                            {
                                Teigha.DatabaseServices.Layout layout = (Teigha.DatabaseServices.Layout)tr.GetObject(entry.Value, OpenMode.ForRead);


                                // isDdAtlas chooses which xdata application marks a layout as an
                                // atlas page; layouts without that xdata are skipped.
                                ResultBuffer rb = isDdAtlas ? layout.GetXDataForApplication(XdataApps.AlignAtlasAppName) : layout.GetXDataForApplication(XdataApps.AtlasAppName);

                                if (rb != null)
                                {

                                    TypedValue[] name = rb.AsArray();

                                    // Item 1 of the xdata is the atlas name, compared ordinally
                                    // and case-sensitively with atlasName.
                                    if (String.Equals(name[1].Value.ToString(), atlasName))
                                    {
                                        bool exists = Int32.TryParse(entry.Key, out result);
                                        layouts.Add(layout);
                                    }
                                }
                            }
                        }
                    }

                    // Sorting by TabOrder makes the merged pages follow the tab order, so tabs 3,
                    // 1, 2 come out as pages 1, 2, 3.
                    layouts.Sort((layout1, layout2) => layout1.TabOrder.CompareTo(layout2.TabOrder));


                    string personalNumberBinder = "";

                    System.Collections.Generic.List<string> pdfFiles = new System.Collections.Generic.List<string>();


                    foreach (Teigha.DatabaseServices.Layout layout in layouts)                  
                    {
                        // Each layout is plotted to tempLegendPath under its layout name with a
                        // .pdf extension.
                        personalNumberBinder = Path.Combine(CYLAVIO.Settings.Paths.tempLegendPath, layout.LayoutName + ".pdf"); 

                        // A layout is plotted only while no other plot is running, but its path is
                        // listed in either case.
                        if (PlotFactory.ProcessPlotState == ProcessPlotState.NotPlotting)
                        {
                              plotLayout(doc, layout, personalNumberBinder);
                        }
                        pdfFiles.Add(personalNumberBinder);
                    }


                    // With no matching layout no merge runs, so no output file is written.
                    if (pdfFiles.Count > 0) {
                        mergeFiles(fp, pdfFiles);
                    }

                    foreach (string pdf in pdfFiles)
                    {
                        if (File.Exists(pdf))
                            File.Delete(pdf);
                    }
                    tr.Commit();
                }
            }
            catch (System.Exception e1)
            {
                Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;
                ed.WriteMessage("\n{0} \n{1}", e1.Message, e1.StackTrace);
            }
            finally
            {
                Application.SetSystemVariable(Sys.CmdNames.cpdr, varVal);
            }
        }

        /// <summary>
        /// The plot steps: the layout plotted to the file on the PDF device at full-bleed A4.
        /// </summary>
        internal static void plotLayout(Document doc, Teigha.DatabaseServices.Layout layout, string personalNumberBinder)
        {
            PlotEngine previewEngine = PlotFactory.CreatePublishEngine();

            PlotInfo pi = new PlotInfo();
            pi.Layout = layout.ObjectId;

            // The plotted layout stays current after this call; clip1 switches CLAYOUT back
            // itself.
            LayoutManager.Current.CurrentLayout = layout.LayoutName;

            // The settings are a copy of the layout's own; they are handed to the plot only
            // through OverrideSettings, so the stored layout keeps its page setup.
            PlotSettings ps = new PlotSettings(layout.ModelType);
            ps.CopyFrom(layout);

            PlotSettingsValidator acPSV = PlotSettingsValidator.Current;

            // Device and media lists are refreshed before the device is named, so the PDF device
            // and its A4 full-bleed media can be found.
            PlotConfigManager.RefreshList(RefreshCode.All);

            acPSV.SetPlotType(ps, Teigha.DatabaseServices.PlotType.Layout);
            acPSV.SetUseStandardScale(ps, true);
            acPSV.SetStdScaleType(ps, Teigha.DatabaseServices.StdScaleType.StdScale1To1);
            acPSV.SetPlotCentered(ps, true);

            acPSV.SetPlotConfigurationName(ps, "DWG To PDF.pc3", "ISO_full_bleed_A4_(297.00_x_210.00_MM)");

            acPSV.SetPlotViewName(ps, CYLAVIO.Settings.Resources.PDF_VIEW_NAME);

            // Lists are refreshed again after the device changes, so the media and view names
            // match the new device.
            acPSV.RefreshLists(ps);     

            pi.OverrideSettings = ps;


            PlotInfoValidator piv1 = new PlotInfoValidator()
            {
              MediaMatchingPolicy = LanlaZa.PlottingServices.MatchingPolicy.MatchEnabled
            };

            // Validation must happen before ValidatedConfig is read below, since it fills in that
            // configuration.
            piv1.Validate(pi);

            try
            {
                PlotEngine engine = PlotFactory.CreatePublishEngine();

                // The engine calls run in a fixed nesting: plot, document, page, graphics, then
                // their ends in reverse order. BeginDocument asks for one copy, sent to the file
                // at personalNumberBinder.
                engine.BeginPlot(null, null);

                PlotConfig config = pi.ValidatedConfig;
                config.IsPlotToFile = true;

                engine.BeginDocument(pi, doc.Name, null, 1, true, personalNumberBinder);

                PlotPageInfo ppi = new PlotPageInfo();

                // The true argument marks this as the last page, as each call plots a single page.
                engine.BeginPage(ppi, pi, true, null);

                engine.BeginGenerateGraphics(null);
                engine.EndGenerateGraphics(null);

                engine.EndPage(null);
                engine.EndDocument(null);

                engine.EndPlot(null);

                engine.Dispose();
                engine = null;
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Concatenates the pages of every listed PDF, in list order, into pdfFile, creating or
        /// truncating that file.
        /// </summary>
        private static void mergeFiles(string pdfFile, List<string> files)
        {
            iTextSharp.text.Document document = new iTextSharp.text.Document();
            PdfCopy writer = null;

            try
            {
                writer = new PdfCopy(document, new FileStream(pdfFile, FileMode.Create));
            }
            catch(NullReferenceException)
            {

            }           

            document.Open();

            foreach (string file in files)
            {
                PdfReader reader = new PdfReader(file);

                // Named destinations are resolved inside each reader before its pages are copied.
                reader.ConsolidateNamedDestinations();

                
                // iText numbers pages from 1 up to NumberOfPages inclusive, so inputs with 2 and 3
                // pages give a 5-page result in that order.
                for (int i = 1; i <= reader.NumberOfPages; i += 1)
                {
                    PdfImportedPage page = writer.GetImportedPage(reader, i);
                    writer.AddPage(page);
                }

                reader.Close();
            }

            if (writer != null) writer.Close();
            document.Close();
        }

        /// <summary>
        /// Returns the canonical media names offered by a plot device, worked out from a throwaway
        /// copy of the current space's layout settings so the layout itself is not changed.
        /// </summary>
        public static List<string> getPaperSizes(string currentDevice)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;

            List<string> list = new List<string>();

            try
            {

                using (Transaction trans = db.TransactionManager.StartTransaction())
                {
                    BlockTableRecord btr = (BlockTableRecord)trans.GetObject(db.CurrentSpaceId, OpenMode.ForRead);

                    Layout layout = (Layout)trans.GetObject(btr.LayoutId, OpenMode.ForRead);

                    PlotSettings ps = new PlotSettings(layout.ModelType);
                    ps.CopyFrom(layout);
                    using (ps)
                    {
                        PlotSettingsValidator psv = PlotSettingsValidator.Current;

                        // A null media name lets the validator choose one; RefreshLists must run
                        // before the media list is read, or the list would not match the new
                        // device.
                        psv.SetPlotConfigurationName(ps, currentDevice, null);
                        psv.RefreshLists(ps);        
                        StringCollection mediaList = psv.GetCanonicalMediaNameList(ps);
                        for (int i = 0; i < mediaList.Count; i++)
                        {
                            list.Add(mediaList[i]);
                        }                
                    }
                    trans.Commit();
                }
                return list;
            }
            catch (Teigha.Runtime.Exception ex)
            {
                Util.Msgbox(ex.Message);
                return list;
            }
        }
        #region QRCODE
        /// <summary>
        /// Picks a point, converts it to latitude and longitude with the drawing's projection,
        /// encodes a geo: QR code, pastes it through the clipboard at the point and scales the
        /// pasted OLE frame to QrCodeSize.
        /// </summary>
        [CommandMethod("QRC_SP")]
        public void PlaceQrCode()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

            if (string.IsNullOrEmpty(EntryPoint.LicenseKey))
            {
                ed.WriteMessage("\nBrivobex not load.\n");
                return;
            }

            DataTable table = BlockExporter.LoadLookupTable();

            CYLAVIO.Models.Projection srvProj;

            CYLAVIO.Models.UnitLANNODEX lannodex;

            ResultBuffer selection = LandInfo.getKmzSelection(CYLAVIO.Settings.XdataApps.ProjAppName);

            if (selection == null)
            {
                Util.Msgbox("No projection is set for this drawing.");
                // When no projection is set, RunAcsCommand is called after the message, before the
                // command ends.
                RasterImportCommands.RunAcsCommand();
                return;
            }

            TypedValue[] filterlist = selection.AsArray();

            string projInfo = filterlist[1].Value.ToString();
            char[] separator = new char[] { (char)124 };
            string[] signns = projInfo.Split(separator);
            string proj_str = signns[0];

            srvProj = BlockExporter.ParseProjection(proj_str);

            // The unit is resolved as in IMKMZ_SP: xdata items 2 and 3 when there are more than
            // three items, the preferences otherwise.
            if (filterlist.Length > 3)
            {
                string unitInfo = filterlist[2].Value.ToString();
                char[] separator1 = new char[] { (char)124 };
                signns = unitInfo.Split(separator1);
                string unitName = signns[0];

                string lannodexInfo = filterlist[3].Value.ToString();
                char[] separator2 = new char[] { (char)124 };
                signns = lannodexInfo.Split(separator2);
                double unitsPerMeter = Convert.ToDouble(signns[0]);
                lannodex = new UnitLANNODEX(unitName, unitsPerMeter);
            }
            else
            {
                lannodex = new UnitLANNODEX(Util.Prefs.mapProj, Util.Prefs.lannodex);
            }

            PromptPointOptions ppo = new PromptPointOptions(CYLAVIO.Models.Helpers.strings.msgSpecialPoint);
            PromptPointResult ppr = ed.GetPoint(ppo);

            if (ppr.Status == PromptStatus.Cancel)
            {
                return;
            }
            else
            {
                Point3d p3d = ppr.Value;

                var startXY = new CYLAVIO.Models.Geodetic.projXY(p3d.X, p3d.Y);

                // The picked drawing point is converted with the stored projection and unit into
                // latitude and longitude for the payload.
                var clicked_pos = srvProj.projGetLoc(startXY, lannodex);

                // GEO encoding formats the payload as a geo: URI built from the latitude and
                // longitude strings.
                QRCoder.PayloadGenerator.Geolocation Geolocation = new QRCoder.PayloadGenerator.Geolocation(clicked_pos.lat.ToString(), clicked_pos.lon.ToString(), QRCoder.PayloadGenerator.Geolocation.GeolocationEncoding.GEO);

                string payload = Geolocation.ToString();
                QRCodeGenerator qrGenerator = new QRCodeGenerator();
                // Error correction level Q is used without forced UTF-8 or BOM and with the
                // default ECI mode; -1 lets QRCoder pick the smallest version that holds the
                // payload.
                QRCodeData qrCodeData = qrGenerator.CreateQrCode(payload, QRCodeGenerator.ECCLevel.Q, false, false, QRCodeGenerator.EciMode.Default, -1);
                QRCode qrCode = new QRCode(qrCodeData);
                
                // Zero and negative sizes are refused, and the previous QrCodeSize is offered as
                // the default.
                PromptDoubleOptions doubleOption = new PromptDoubleOptions(CYLAVIO.Models.Helpers.strings.msgQRCode);
                doubleOption.DefaultValue = QrCodeSize;
                doubleOption.AllowNone = true;
                doubleOption.AllowZero = false;
                doubleOption.AllowNegative = false;
                

                PromptDoubleResult doubleResult = ed.GetDouble(doubleOption);

                // Only cancel ends the command; any other status stores the returned value, which
                // the next run then offers as its default.
                if (doubleResult.Status == PromptStatus.Cancel)
                {
                    return;
                }
                else
                {
                    QrCodeSize = doubleResult.Value;
                    
                }

                string qrfilepath = Path.Combine(QRFilePath, CYLAVIO.Models.Helpers.strings.pngQRCode);
                
                // The image is rendered at 5 pixels per module, black on white, with the centre
                // image file drawn over it and the quiet zone kept.
                Bitmap bitmap = new Bitmap(
                    qrCode.GetGraphic(5, Color.Black, Color.White, (Bitmap)System.Drawing.Image.FromFile(qrfilepath), 150, 15, true, null));


                try
                {
                    // The clipboard image is made from a GDI bitmap handle; the bitmap is disposed
                    // in the finally block whether or not the clipboard call succeeds.
                    Clipboard.SetImage(System.Drawing.Image.FromHbitmap(bitmap.GetHbitmap()));

                    ed.WriteMessage(CYLAVIO.Models.Helpers.strings.msgQrInsertion + string.Concat(p3d.X.ToString(), ", ", p3d.Y.ToString()));

                }
                finally
                {
                    if (bitmap != null)
                    {
                        bitmap.Dispose();
                    }
                }

                // The host pastes the clipboard's image at the picked point as an OLE object once
                // this command is done; the newest entity of model space is noted first, so that the
                // scan below does not take an older entity for the pasted frame.
                ObjectId lastBeforePaste = ObjectId.Null;
                using (Transaction before = db.TransactionManager.StartTransaction())
                {
                    foreach (ObjectId idObj in (BlockTableRecord)before.GetObject(SymbolUtilityServices.GetBlockModelSpaceId(db), OpenMode.ForRead))
                    {
                        if (idObj.IsErased == false)
                            lastBeforePaste = idObj;
                    }
                }
                // Coordinates are written with the invariant culture, so the decimal point is
                // always '.' and a comma separates only X from Y, as in "1234.5,678.25"; the
                // trailing space ends the point input.
                insertQrCodeOle(string.Concat("_PASTECLIP ", p3d.X.ToString(System.Globalization.CultureInfo.InvariantCulture), ",", p3d.Y.ToString(System.Globalization.CultureInfo.InvariantCulture), " ")).Wait();


                // The active document is read again so the scan below works on the database
                // current after the queued paste.
                Document acDoc = Application.DocumentManager.MdiActiveDocument;
                Database acCurDb = acDoc.Database;
                // Start a transaction
                using (Transaction trans = acCurDb.TransactionManager.StartTransaction())
                {
                    // Open the block table and  model space
                    BlockTable blockTable;
                    blockTable = (BlockTable)trans.GetObject(acCurDb.BlockTableId, OpenMode.ForRead);

                    BlockTableRecord blockTableRecordModelSpace;

                    blockTableRecordModelSpace = (BlockTableRecord)
                        trans.GetObject(blockTable[BlockTableRecord.ModelSpace], OpenMode.ForRead);

                    ObjectId idCopiedObject = ObjectId.Null;

                    // The loop keeps the last non-erased entity in model space, taken to be the
                    // OLE frame just pasted when it is newer than the one noted before the paste.
                    foreach (ObjectId idObj in blockTableRecordModelSpace)
                    {
                        if (idObj.IsErased == false)
                        {
                            idCopiedObject = idObj;
                        }
                    }

                    // The same entity as before the paste (or an empty model space) means nothing
                    // was pasted yet, so an older frame is not scaled or moved.
                    if (idCopiedObject == lastBeforePaste)
                        return;

                    DBObject readObj = trans.GetObject(idCopiedObject, OpenMode.ForRead);

                    Ole2Frame ole = readObj as Ole2Frame;
                    if (ole == null)
                        return;

                    // The frame's height is measured from its geometric extents to get the scale
                    // factor.
                    Teigha.Geometry.Point3d pt = ole.Location;

                    Extents3d extents = ole.GeometricExtents;

                    double ySize =
                        extents.MaxPoint.Y - extents.MinPoint.Y;

                    double xSize =
                        extents.MaxPoint.X - extents.MinPoint.X;

                    // The frame was opened for read, so it is upgraded to write before the two
                    // transforms.
                    ole.UpgradeOpen();

                    // Scaling about the frame's Location keeps that point fixed, and the move then
                    // puts it on the picked point; a frame 60 units tall with a size of 120.5 is
                    // scaled by about 2.008.
                    ole.TransformBy(Teigha.Geometry.Matrix3d.Scaling(QrCodeSize / ySize, pt));

                    ole.TransformBy(Teigha.Geometry.Matrix3d.Displacement(p3d - pt));

                    trans.Commit();
                }
            }
        }

        /// <summary>
        /// Queues the string for the host; the returned task is already complete once the string is
        /// queued, and the queued input runs only after the current command ends.
        /// </summary>
        public async System.Threading.Tasks.Task insertQrCodeOle(string s)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;

            doc.SendStringToExecute(s, true, false, false);
        }
        #endregion

        /// <summary>
        /// Saves a 64 by 64 preview, on white, of every block definition that is neither a layout
        /// block nor named with a leading '*', as a PNG in the temp folder named after the block.
        /// </summary>
        [CommandMethod("DOTNET_TEST", "_ExBlkPreview", "ExBlkPreview", CommandFlags.Modal)]
        public static void ExTest1()
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                BlockTable bt = trans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                foreach (ObjectId id in bt)
                {
                    BlockTableRecord btr = trans.GetObject(id, OpenMode.ForRead) as BlockTableRecord;
                    if (!btr.IsLayout && !btr.Name.StartsWith("*"))
                    {
                        // GetBlockImage returns a GDI bitmap handle; FromHbitmap turns it into a
                        // Bitmap that is disposed once saved.
                        IntPtr HBmp = LanlaZa.Internal.Utils.GetBlockImage(btr.ObjectId, 64, 64, Teigha.Colors.Color.FromColor(Color.White));
                        using (Bitmap b = System.Drawing.Image.FromHbitmap(HBmp))
                        {
                            string fileName = Path.Combine(Path.GetTempPath(), btr.Name + ".png");
                            // An existing PNG of the same name is deleted first, so the file is
                            // written fresh on each run.
                            if (File.Exists(fileName))
                                File.Delete(fileName);
                            b.Save(fileName);
                        }
                    }
                }
                ed.WriteMessage(CYLAVIO.Models.Helpers.strings.msgExBlkPrev);
            }
        }
    }
}
