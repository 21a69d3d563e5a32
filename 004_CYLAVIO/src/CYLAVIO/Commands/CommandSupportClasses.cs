// Small classes that the command files call under other versions' names and nothing in the
// project holds; each is written from its callers in this folder.
using System;
using System.Collections.Generic;
using System.IO;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using CYLAVIO.Models.Carto;
using CYLAVIO.Extensions;

namespace CYLAVIO.Commands
{
    /// <summary>The host release check of the baseline command.</summary>
    internal static class AutocadVersion
    {
        /// <summary>Whether the host is release 2013 (major version 19) or later.</summary>
        internal static bool Is2013(Database db) => Application.Version.Major >= 19;
    }

    /// <summary>The host's id of a drawing, read as a number.</summary>
    internal static class DocumentApplication
    {
        internal struct DocumentId
        {
            private long value;
            public static explicit operator DocumentId(Database db) => new DocumentId { value = db.UnmanagedObject.ToInt64() };
            public static explicit operator long(DocumentId id) => id.value;
        }
    }

    /// <summary>The plug-in's message box with an OK button.</summary>
    internal static class CYLAVIO_DIALOGS
    {
        internal static void CYLAVIO_CADFormOK(string message) => Application.ShowAlertDialog(message);
    }

    /// <summary>The drawing's blocks as the block dialogs list them.</summary>
    internal static class BlocksAndData
    {
        /// <summary>Each named block definition (no layouts, no anonymous blocks) with its thumbnail
        /// file in the folder.</summary>
        internal static List<BlockInfo> GetAllBlockNames(Document doc, string thumbnailsPath)
        {
            var blocks = new List<BlockInfo>();
            using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
            {
                var bt = (BlockTable)tr.GetObject(doc.Database.BlockTableId, OpenMode.ForRead);
                foreach (ObjectId id in bt)
                {
                    var btr = (BlockTableRecord)tr.GetObject(id, OpenMode.ForRead);
                    if (!btr.IsLayout && !btr.IsAnonymous)
                        blocks.Add(new BlockInfo(btr.Name, Path.Combine(thumbnailsPath, btr.Name + ".BMP")));
                }
                tr.Commit();
            }
            return blocks;
        }
    }

    /// <summary>Colour indexes of the buffer commands.</summary>
    internal enum Colour : short { ByLayer = 256 }

    internal static class CurveApproximation
    {
        /// <summary>A closed polyline through the given number of points spread evenly over the
        /// curve's parameter range (a circle or an ellipse).</summary>
        internal static Polyline ApproximateWithPolyline(this Curve curve, int count)
        {
            var pl = new Polyline();
            double step = (curve.EndParam - curve.StartParam) / count;
            for (int i = 0; i < count; i++)
            {
                var p = curve.GetPointAtParameter(curve.StartParam + i * step);
                pl.AddVertexAt(i, new Teigha.Geometry.Point2d(p.X, p.Y), 0, 0, 0);
            }
            pl.Closed = true;
            return pl;
        }
    }
    /// <summary>The active drawing and its parts, as the buffer commands ask for them.</summary>
    internal static class DocumentCmd
    {
        internal static Document GetActiveDocument() => Application.DocumentManager.MdiActiveDocument;
        internal static Database Database(Document doc) => doc.Database;
        internal static LanlaZa.EditorInput.Editor Editor(Document doc) => doc.Editor;
    }

    internal static class LicenseCmd
    {
        /// <summary>Whether the key is a confirmed licence (the check the licensed commands make).</summary>
        internal static bool IsLicensed(CYLAVIO.BRIVOBEX.SCLKEY key) => Singletons.SingletonHolder07814.CheckLicense(key);
    }

    internal static class EditorCmd
    {
        internal static void WriteMessage(LanlaZa.EditorInput.Editor ed, string message) => ed.WriteMessage(message);
        internal static LanlaZa.EditorInput.PromptSelectionResult GetSelection(LanlaZa.EditorInput.Editor ed, LanlaZa.EditorInput.SelectionFilter filter) => ed.GetSelection(filter);
        /// <summary>The keyword chosen from the list (the one at the index by default); null when cancelled.</summary>
        internal static string GetKeywordOfList(LanlaZa.EditorInput.Editor ed, string message, List<string> keywords, int defaultIndex) => CYLAVIO.Extensions.EditorExtension.getKeywordSelection(ed, message, keywords, defaultIndex);
    }

    internal static class TransactionCmd
    {
        internal static Transaction StartTransaction(Database db) => db.TransactionManager.StartTransaction();
        internal static DBObject GetObject(Transaction tr, ObjectId id, OpenMode mode) => tr.GetObject(id, mode);
    }

    internal static class DrawingSubscriptionExpiration
    {
        /// <summary>The days left on the licence key.</summary>
        internal static long getDaysRemainingForLicenseToExpire(Database db) => EntryPoint.LicenseKey.DaysLeft;
    }

    /// <summary>Colour indexes of the layers the buffer commands make.</summary>
    internal enum Colors : short { Green = 3 }

    internal static class QuickLayerController
    {
        internal static void createNewLayer(Database db, string name, bool setCurrent, Colors color) => Drawing.createLayer(name, setCurrent, (short)color);
    }

    internal static class CommonExtension
    {
        /// <summary>Adds the new entities to the current space.</summary>
        internal static void DrawMany(List<Teigha.DatabaseServices.Entity> entities)
        {
            foreach (var e in entities) CYLAVIO.Modify.Entity.AddToCurrentSpace(e);
        }

        /// <summary>The selected entities, open for read.</summary>
        internal static List<Teigha.DatabaseServices.Entity> GetAllEntities(this LanlaZa.EditorInput.SelectionSet ss)
        {
            var entities = new List<Teigha.DatabaseServices.Entity>();
            foreach (ObjectId id in ss.GetObjectIds()) entities.Add((Teigha.DatabaseServices.Entity)id.GetObject(OpenMode.ForRead));
            return entities;
        }
    }
    /// <summary>The highlight overrule of the cadaster commands: the colour it highlights in.</summary>
    internal class MyHighlightOverrule : Teigha.Runtime.Overrule
    {
        internal int HighlightColor { get; private set; }
        internal void SetHighlightColor(int colorIndex) => HighlightColor = colorIndex;
    }

    /// <summary>Brings a palette into view.</summary>
    internal static class FormFade
    {
        internal static void FadeInt(LanlaZa.Windows.PaletteSet palette, int from) => palette.Visible = true;
    }

    /// <summary>The lot manager's settings: its base folder, kept in a file of the user's
    /// application data.</summary>
    internal class SID_Setting
    {
        public string PastaBase { get; set; } = string.Empty;
    }

    internal static class SID_Setting_Service
    {
        private static string File => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CYLAVIO", "sid.json");

        internal static SID_Setting ObterConfiguracoesSid() =>
            System.IO.File.Exists(File) ? Newtonsoft.Json.JsonConvert.DeserializeObject<SID_Setting>(System.IO.File.ReadAllText(File)) : new SID_Setting();

        internal static void SalvarConfiguracoes(SID_Setting sid)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(File));
            System.IO.File.WriteAllText(File, Newtonsoft.Json.JsonConvert.SerializeObject(sid));
        }
    }

    internal static class EditorNotification
    {
        /// <summary>A message to the user on the command line.</summary>
        internal static void Notification(this LanlaZa.EditorInput.Editor ed, string message) => ed.WriteMessage("\n" + message);
    }

    /// <summary>The cadaster commands' messages, built from the text they are given.</summary>
    internal static class CommonDialogues
    {
        internal static string EpsgReq(string text) => text;
        internal static string AreaCodeNeded(string code) => code;
    }

    /// <summary>The parcel commands' drawing set-up and parcel data.</summary>
    internal static class Instance
    {
        /// <summary>Makes the cadaster layers when missing.</summary>
        internal static void CreateLayerFolders()
        {
            foreach (string layer in new[] { Settings.Cadaster_Settings.PLOT_BOUNDARY, Settings.Cadaster_Settings.LYR_PLOTNUM, Settings.Cadaster_Settings.LYR_DIM, Settings.Cadaster_Settings.LYR_AREA })
                Drawing.createLayer(layer, false, 7);
        }

        /// <summary>Gives the entity the parcel's extended data: the text and the code.</summary>
        internal static void SetAttOnBlockFromRB(ObjectId id, string text, SD_DataCode code)
        {
            using (Transaction tr = id.Database.TransactionManager.StartTransaction())
            {
                var entity = (Teigha.DatabaseServices.Entity)tr.GetObject(id, OpenMode.ForWrite);
                entity.XData = new ResultBuffer(
                    new TypedValue((int)DxfCode.ExtendedDataRegAppName, Settings.XdataApps.LOT_SD_XDataAppName),
                    new TypedValue((int)DxfCode.ExtendedDataAsciiString, text),
                    new TypedValue((int)DxfCode.ExtendedDataInteger32, (int)code));
                tr.Commit();
            }
        }
    }

    /// <summary>Codes of the parcel extended data.</summary>
    internal enum SD_DataCode { PARCEL_FAIL }

    internal static class BlockNames
    {
        internal const string HtxtSP = nameof(HtxtSP);
    }

    internal static class BlockHelpers
    {
        /// <summary>Asks for an entity of the DXF type; the value of its attribute of the tag as a
        /// buffer, or null when none is picked or it has no such attribute.</summary>
        internal static ResultBuffer GetAttributesFromSelectedEntityWithRB(Document doc, string tag, string dxfType)
        {
            var r = doc.Editor.GetSelection(new LanlaZa.EditorInput.SelectionFilter(new[] { new TypedValue((int)DxfCode.Start, dxfType) }));
            if (r.Status != LanlaZa.EditorInput.PromptStatus.OK) return null;
            using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
                foreach (ObjectId id in r.Value.GetObjectIds())
                    if (tr.GetObject(id, OpenMode.ForRead) is BlockReference br)
                        foreach (ObjectId attId in br.AttributeCollection)
                        {
                            var att = (AttributeReference)tr.GetObject(attId, OpenMode.ForRead);
                            if (att.Tag == tag) return new ResultBuffer(new TypedValue((int)DxfCode.Text, att.TextString));
                        }
            return null;
        }
    }

    internal static class Plot_PARCELS_InsideDrawing
    {
        /// <summary>The drawing's projection and the parcel mark number the user enters (0 when
        /// none is entered).</summary>
        internal static (Models.Projection, int) InsertPM_Dialoge(Document doc)
        {
            var r = doc.Editor.GetInteger(new LanlaZa.EditorInput.PromptIntegerOptions("\nParcel mark number: "));
            return (doc.getCurrentCRSFullData().Item1, r.Status == LanlaZa.EditorInput.PromptStatus.OK ? r.Value : 0);
        }
    }

    /// <summary>Layers and text styles of the drawing tables.</summary>
    internal static class AcMgDatabaseDataExchange
    {
        /// <summary>Makes the table's layer, unless the current layer is to be used.</summary>
        internal static void BuildTableLayer(Database db, string layer, bool useCurrentLayer, bool useCurrentStyle)
        {
            if (!useCurrentLayer) Drawing.createLayer(layer, false, 7);
        }

        /// <summary>A new text style record of the name, font, height and width factor.</summary>
        internal static TextStyleTableRecord GetTextStyle(string name, string fontFile, bool useCurrentLayer, bool useCurrentStyle, double height, double widthFactor) =>
            new TextStyleTableRecord { Name = name, FileName = fontFile, TextSize = height, XScale = widthFactor };

        /// <summary>The id of the working drawing's style of the record's name; the record is added
        /// when the drawing has none.</summary>
        internal static ObjectId AddTextStyle(TextStyleTableRecord style)
        {
            Database db = HostApplicationServices.WorkingDatabase;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var table = (TextStyleTable)tr.GetObject(db.TextStyleTableId, OpenMode.ForRead);
                ObjectId id;
                if (table.Has(style.Name)) id = table[style.Name];
                else
                {
                    table.UpgradeOpen();
                    id = table.Add(style);
                    tr.AddNewlyCreatedDBObject(style, true);
                }
                tr.Commit();
                return id;
            }
        }
    }

    /// <summary>The active drawing, as the raster import command reads it.</summary>
    internal static class entities
    {
        internal static Document mdi_active_document => Application.DocumentManager.MdiActiveDocument;
    }

    /// <summary>The raster import command's captions; each is looked up by its own name.</summary>
    internal static class caduiLang
    {
        internal static string _4080404 => EntryPoint.readLangValue(nameof(_4080404));
        internal static string _14090643 => EntryPoint.readLangValue(nameof(_14090643));
        internal static string _24090643 => EntryPoint.readLangValue(nameof(_24090643));
        internal static string _34090642 => EntryPoint.readLangValue(nameof(_34090642));
        internal static string _34090643 => EntryPoint.readLangValue(nameof(_34090643));
        internal static string _34090644 => EntryPoint.readLangValue(nameof(_34090644));
        internal static string _34090646 => EntryPoint.readLangValue(nameof(_34090646));
        internal static string _34090647 => EntryPoint.readLangValue(nameof(_34090647));
        internal static string _44090642 => EntryPoint.readLangValue(nameof(_44090642));
    }

    internal enum SPDB_License_Exipiry_Date_Error { Valid, Expired }

    internal static class CYLAVIO_SIS_Tools
    {
        /// <summary>Expired when the licence key has no days left.</summary>
        internal static SPDB_License_Exipiry_Date_Error is_valid_SPDB_license_expiry_date(Database db) =>
            EntryPoint.LicenseKey.DaysLeft > 0 ? SPDB_License_Exipiry_Date_Error.Valid : SPDB_License_Exipiry_Date_Error.Expired;
    }

    /// <summary>Files, messages and preferences of the export commands.</summary>
    internal static class Util
    {
        internal static void Msgbox(string message) => System.Windows.Forms.MessageBox.Show(message);

        /// <summary>The file the user names to save to; "" when cancelled.</summary>
        internal static string GetSaveFilePath(string filter, string fileName)
        {
            using (var dialog = new System.Windows.Forms.SaveFileDialog { Filter = filter, FileName = fileName })
                return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? dialog.FileName : "";
        }

        /// <summary>Whether another program holds the file open.</summary>
        internal static bool IsFileLocked(string path)
        {
            try { using (File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) return false; }
            catch (IOException) { return true; }
        }

        /// <summary>The unit the user chose for the cadaster commands.</summary>
        internal static class Prefs
        {
            internal static string mapProj => Settings.Cadaster_Settings.lannodex.unitname;
            internal static double lannodex => Settings.Cadaster_Settings.lannodex.LANNODEX;
        }
    }

    internal static class Sys
    {
        internal static class CmdNames
        {
            /// <summary>The system variable the PDF commands set to 0 while they plot and put back
            /// after: background plotting.</summary>
            internal const string cpdr = "BACKGROUNDPLOT";
        }
    }

    internal static class LandInfo
    {
        /// <summary>The drawing's extended data of the application, kept on its model space; null
        /// when it has none.</summary>
        internal static ResultBuffer getKmzSelection(string appName)
        {
            Database db = HostApplicationServices.WorkingDatabase;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                return tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead).GetXDataForApplication(appName);
            }
        }

        /// <summary>The KMZ file beside the chosen file.</summary>
        internal static string FilePath(string fileName) => Path.ChangeExtension(fileName, ".kmz");
    }

    /// <summary>Defaults of the frontage commands.</summary>
    internal static class BaseConstants
    {
        internal const double DefaultValue_0 = 0.0;
        internal const int IntDefault_Zero = 0;
        /// <summary>The direction an outline runs in by default: anticlockwise.</summary>
        internal const int PolylineDirection_Default = 1;
    }

    internal static class DXDefaults
    {
        /// <summary>The working drawing's default text height.</summary>
        internal static double DefaultFontSize => HostApplicationServices.WorkingDatabase.Textsize;
    }

    internal static class Limits
    {
        /// <summary>The plots a frontage division must give at least: a first and a last.</summary>
        internal const int MaximumLimit = 2;
    }

    internal static class PolylineFilters
    {
        /// <summary>The polyline's vertices.</summary>
        internal static List<Teigha.Geometry.Point3d> GetVertices(ObjectId id)
        {
            var pl = (Polyline)id.getEntity();
            var vertices = new List<Teigha.Geometry.Point3d>();
            for (int i = 0; i < pl.NumberOfVertices; i++) vertices.Add(pl.GetPoint3dAt(i));
            return vertices;
        }
    }

    internal static class PolylineMathFixer
    {
        /// <summary>1 when the outline runs anticlockwise (positive signed area), -1 when clockwise.</summary>
        internal static int GetPolylineDirection(Polyline pl)
        {
            double twiceArea = 0;
            for (int i = 0; i < pl.NumberOfVertices; i++)
            {
                var a = pl.GetPoint2dAt(i);
                var b = pl.GetPoint2dAt((i + 1) % pl.NumberOfVertices);
                twiceArea += a.X * b.Y - b.X * a.Y;
            }
            return twiceArea >= 0 ? 1 : -1;
        }
    }

    internal static class FrontageExtensions
    {
        /// <summary>The index in the sorted list after which the next value jumps by more than
        /// one; -1 when the values run without a gap.</summary>
        internal static int GetGapIndex(this List<int> sorted)
        {
            for (int i = 0; i + 1 < sorted.Count; i++)
                if (sorted[i + 1] - sorted[i] > 1) return i;
            return -1;
        }

        /// <summary>The points along the polyline every width from the start distance, short of
        /// its end.</summary>
        internal static Teigha.Geometry.Point3dCollection GetArcSegmentLengths(this Polyline pl, double width, double startDistance)
        {
            var points = new Teigha.Geometry.Point3dCollection();
            for (double d = startDistance + width; d < pl.Length; d += width) points.Add(pl.GetPointAtDist(d));
            return points;
        }
    }

    /// <summary>The previews the GML export shows, shared so they can be cleared together.</summary>
    internal static class CanvasModelUtility
    {
        private static readonly List<Teigha.GraphicsInterface.Drawable> transients = new List<Teigha.GraphicsInterface.Drawable>();
        internal static List<Teigha.GraphicsInterface.Drawable> getTransientList() => transients;
    }

    internal static class XRecordUtility
    {
        internal static ResultBuffer readXRecord(Document doc, string dictionary, string key) => doc.GetXrecord(dictionary, key);
    }

    internal static class CadasterProject
    {
        /// <summary>The drawing's folder (the working folder for a drawing not yet saved).</summary>
        internal static string ExportsFolder
        {
            get
            {
                string file = HostApplicationServices.WorkingDatabase.Filename;
                return string.IsNullOrEmpty(file) ? Environment.CurrentDirectory : Path.GetDirectoryName(file);
            }
        }
    }

    /// <summary>Colour indexes of the lot highlights.</summary>
    internal static class Demo
    {
        internal const short sgreen = 3;
    }

    /// <summary>The export commands' messages; each caption is its own name.</summary>
    internal static class MessageCodes
    {
        internal static string notActivated => EntryPoint.readLangValue(nameof(notActivated));
        internal static string select_single_entity => EntryPoint.readLangValue(nameof(select_single_entity));
        internal static string entity_select_failed => EntryPoint.readLangValue(nameof(entity_select_failed));
        internal static string no_entity_selected => EntryPoint.readLangValue(nameof(no_entity_selected));
        internal static string select_entities => EntryPoint.readLangValue(nameof(select_entities));
    }

    internal static class FileTypes
    {
        internal const string shpfile = "Shapefile (*.shp)|*.shp";
        internal const string kmlfile = "KMZ (*.kmz)|*.kmz";
    }

    internal static class DocumentSelection
    {
        /// <summary>Asks for one entity; its extended data, or null (with the failure message)
        /// when none is picked or it carries none.</summary>
        internal static ResultBuffer GetSelection(this Document doc, string prompt, string failure)
        {
            var r = doc.Editor.GetEntity("\n" + prompt);
            ResultBuffer data = null;
            if (r.Status == LanlaZa.EditorInput.PromptStatus.OK)
                using (Transaction tr = doc.Database.TransactionManager.StartTransaction())
                    data = tr.GetObject(r.ObjectId, OpenMode.ForRead).XData;
            if (data == null) doc.Editor.WriteMessage("\n" + failure);
            return data;
        }
    }

    internal static class EditorInputHelper
    {
        internal static ResultBuffer GetSelection(Document doc, string prompt, string failure) => doc.GetSelection(prompt, failure);
    }

    /// <summary>The modules a job of the plug-in belongs to.</summary>
    internal enum ATL { CustomerModule }

    /// <summary>Where the cadaster project keeps its root folder: the cadaster settings'
    /// application, as text.</summary>
    internal static class RegAppNames
    {
        internal static string CADASTER => Settings.XdataApps.CADASTER_SETTINGS_APP_NAME;
    }

    internal static class XDataCodes
    {
        internal const DxfCode ROOTDIR = DxfCode.ExtendedDataAsciiString;
    }

    /// <summary>The lot table command's captions; each is its own name.</summary>
    internal static class LangSupport
    {
        internal static class strArray
        {
            internal static string CrsActNoPres => EntryPoint.readLangValue(nameof(CrsActNoPres));
            internal static string CrsTerOr => EntryPoint.readLangValue(nameof(CrsTerOr));
            internal static string LotNC => EntryPoint.readLangValue(nameof(LotNC));
            internal static string SepW => EntryPoint.readLangValue(nameof(SepW));
            internal static string NtS => EntryPoint.readLangValue(nameof(NtS));
            internal static string All => EntryPoint.readLangValue(nameof(All));
            internal static string RefS => EntryPoint.readLangValue(nameof(RefS));
            internal static string LOTa => EntryPoint.readLangValue(nameof(LOTa));
            internal static string NoLots => EntryPoint.readLangValue(nameof(NoLots));
            internal static string FstP => EntryPoint.readLangValue(nameof(FstP));
            internal static string SecP => EntryPoint.readLangValue(nameof(SecP));
            internal static string Fst2pD => EntryPoint.readLangValue(nameof(Fst2pD));
        }
    }

    internal static class LotTable
    {
        /// <summary>The index of the area unit the user chose.</summary>
        internal static int getPlineType() => Properties.Settings.Default.apuIndex;

        /// <summary>The area unit of the table's row at the index (name, square metres); the
        /// chosen cadaster unit when the table has no such row.</summary>
        internal static Models.UnitAPU GetUnitAPU(System.Data.DataTable table, int index) =>
            table != null && index >= 0 && index < table.Rows.Count && table.Columns.Count > 1
                ? new Models.UnitAPU(table.Rows[index][0].ToString(), Convert.ToDouble(table.Rows[index][1]))
                : Settings.Cadaster_Settings.apu;
    }

    internal static class LotExcel
    {
        internal static class PreCreatedStyles
        {
            /// <summary>The table of area units.</summary>
            internal static System.Data.DataTable getStyle() => Singletons.BlockExporter.LoadPointTableLenient();
        }
    }

    internal static class Functions
    {
        /// <summary>A table of the rows (the first the header) filling the box between the two
        /// corners, its first row at the upper one.</summary>
        internal static List<Teigha.DatabaseServices.Entity> createTable(List<List<string>> rows, Teigha.Geometry.Point3d first, Teigha.Geometry.Point3d second)
        {
            int columns = 0;
            foreach (var row in rows) columns = Math.Max(columns, row.Count);
            var table = new Table { Position = new Teigha.Geometry.Point3d(Math.Min(first.X, second.X), Math.Max(first.Y, second.Y), 0) };
            table.SetSize(rows.Count, columns);
            table.SetRowHeight(Math.Abs(first.Y - second.Y) / rows.Count);
            table.SetColumnWidth(Math.Abs(first.X - second.X) / columns);
            for (int r = 0; r < rows.Count; r++)
                for (int c = 0; c < rows[r].Count; c++)
                    table.Cells[r, c].TextString = rows[r][c];
            table.GenerateLayout();
            return new List<Teigha.DatabaseServices.Entity> { table };
        }
    }

    internal static class SecurityManager
    {
        /// <summary>Whether the key is a confirmed licence.</summary>
        internal static bool Validity(CYLAVIO.BRIVOBEX.SCLKEY key) => Singletons.SingletonHolder07814.CheckLicense(key);
    }

    /// <summary>Defaults of the labelling commands.</summary>
    internal static class DefaultValues
    {
        internal const int Zero = 0;
        /// <summary>The label text height the user set.</summary>
        internal static double GridTextSize => Settings.brivobex_userSettings.local.LB_Texthieght;
        /// <summary>The coordinate label's height as a factor of the label height: the user's label factor.</summary>
        internal static double LBLUTM_CoordinatesTextHeight => Settings.brivobex_userSettings.local.LB_Factor;
    }

    internal static class ProjectionTool
    {
        internal static (Models.Projection, Models.UnitLANNODEX) GetProjectionAndUnit(Document doc)
        {
            var (projection, lannodex, _) = doc.getCurrentCRSFullData();
            return (projection, lannodex);
        }

        /// <summary>The grid (a block reference) the user picks; null when none is picked.</summary>
        internal static ObjectId SelectGrid(LanlaZa.EditorInput.Editor ed)
        {
            var options = new LanlaZa.EditorInput.PromptEntityOptions("\nSelect grid: ");
            options.SetRejectMessage("\nOnly a grid.");
            options.AddAllowedClass(typeof(BlockReference), true);
            var r = ed.GetEntity(options);
            return r.Status == LanlaZa.EditorInput.PromptStatus.OK ? r.ObjectId : ObjectId.Null;
        }

        internal static void CheckDataingXData(string appName) => Utils.AssureRegApp(appName);

        /// <summary>The grid's settings from its extended data: each "key:value" text as a pair.</summary>
        internal static Dictionary<string, string> getXdatainDetail(BlockReference br)
        {
            var values = new Dictionary<string, string>();
            ResultBuffer data = br.GetXDataForApplication(Settings.XdataApps.carto_GRID_XDataAppName);
            if (data != null)
                foreach (TypedValue v in data)
                    if (v.TypeCode == (short)DxfCode.ExtendedDataAsciiString && v.Value.ToString().IndexOf(':') > 0)
                    {
                        string text = v.Value.ToString();
                        int i = text.IndexOf(':');
                        values[text.Substring(0, i)] = text.Substring(i + 1);
                    }
            return values;
        }
    }

    /// <summary>Starting values of the polyline labelling settings; its dialog sets them.</summary>
    internal static class LBLUTM_Data
    {
        internal static double dimRad, circleRad, textHeight, TableScale;
    }

    internal static class LBLUTM_PrecisionData
    {
        internal static int CoordinatesPrecision, DimensionPrecision;
    }

    internal static class LBLUTM_CheckData
    {
        internal static bool CreateDimensions, CreateAngularDimensions, ShowArea, ShowPerimeter, bVertex, bLinearDim, bAngularDim, bInsertTable;
    }

    internal static class CommandsCAD
    {
        internal static class Commands
        {
            /// <summary>The name with each character a drawing's symbol names can't hold replaced by '_'.</summary>
            internal static string MakeValidCadName(string name)
            {
                var chars = name.ToCharArray();
                for (int i = 0; i < chars.Length; i++)
                    if ("<>/\\\":;?*|,=`".IndexOf(chars[i]) >= 0) chars[i] = '_';
                return new string(chars);
            }
        }
    }

    /// <summary>Makes sure the drawing has what the parcel plotting writes: the lot
    /// application and the cadaster layers.</summary>
    internal static class CheckUpdateCadasterXData
    {
        internal static void CheckUpdate() => Utils.AssureRegApp(Settings.XdataApps.LOT_SD_XDataAppName);
    }

    internal static class CheckPreviewCadasterLayers
    {
        internal static void CheckPreview() => Instance.CreateLayerFolders();
    }

    internal static class PlotBoundaries
    {
        /// <summary>Adds the plot's boundary to the current space on the layer, with the extended data.</summary>
        internal static void AppendXData(this Polyline boundary, string layer, ResultBuffer data)
        {
            boundary.Layer = layer;
            boundary.XData = data;
            CYLAVIO.Modify.Entity.AddToCurrentSpace(boundary);
        }
    }

    internal static class PlotErrors
    {
        /// <summary>Draws a plot too small to keep on the layer with the extended data, in red so
        /// it stands out.</summary>
        internal static void HandleError(this Models.Cadaster.SP_Polyline plot, string layer, ResultBuffer data)
        {
            Polyline outline = plot.getPolyline(true);
            outline.ColorIndex = 1;
            outline.AppendXData(layer, data);
        }
    }

    internal static class PurgeLayers
    {
        /// <summary>Erases the layers no entity is on (never layer 0 or the current layer).</summary>
        internal static void Purge()
        {
            Database db = HostApplicationServices.WorkingDatabase;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var used = new HashSet<ObjectId> { db.Clayer };
                var bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                foreach (ObjectId btrId in bt)
                    foreach (ObjectId id in (BlockTableRecord)tr.GetObject(btrId, OpenMode.ForRead))
                        used.Add(((Teigha.DatabaseServices.Entity)tr.GetObject(id, OpenMode.ForRead)).LayerId);
                var layers = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForRead);
                foreach (ObjectId id in layers)
                {
                    var layer = (LayerTableRecord)tr.GetObject(id, OpenMode.ForRead);
                    if (layer.Name != "0" && !used.Contains(id)) { layer.UpgradeOpen(); layer.Erase(); }
                }
                tr.Commit();
            }
        }
    }

    internal static class UndoRedo_Commands
    {
        /// <summary>Called when a command stops before it has drawn anything: there is nothing
        /// of it to take back.</summary>
        internal static void cleanUndoPaper() { }
    }

    internal static class Functions_General
    {
        internal static double DEG2RAD(double degrees) => degrees * Math.PI / 180.0;
    }

    /// <summary>Kinds of drawn model the polyline conversion is asked for.</summary>
    internal enum ModelDescription : short { MODEL_POLYDRAW = 1 }
}

namespace CYLAVIO.DB
{
    internal static class Functions_DB
    {
        /// <summary>The number of plans (paper space layouts) in the drawing.</summary>
        internal static long Get_Drawing_Plan_Overall_Number(Database db)
        {
            long count = 0;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                foreach (DBDictionaryEntry entry in (DBDictionary)tr.GetObject(db.LayoutDictionaryId, OpenMode.ForRead))
                    if (!((Layout)tr.GetObject(entry.Value, OpenMode.ForRead)).ModelType) count++;
                tr.Commit();
            }
            return count;
        }

        /// <summary>The circle as a closed polyline of two half-circle arcs, on the circle's layer.</summary>
        internal static Polyline Entity_To_PolyLine(Circle circle, short model)
        {
            var pl = new Polyline();
            pl.AddVertexAt(0, new Teigha.Geometry.Point2d(circle.Center.X - circle.Radius, circle.Center.Y), 1, 0, 0);
            pl.AddVertexAt(1, new Teigha.Geometry.Point2d(circle.Center.X + circle.Radius, circle.Center.Y), 1, 0, 0);
            pl.Closed = true;
            pl.Layer = circle.Layer;
            return pl;
        }
    }
}

namespace CYLAVIO
{
    /// <summary>Drawing helpers of the raster import command.</summary>
    internal static class CYLAVIO_Tools
    {
        /// <summary>The drawing's coordinate system record; null when none is assigned.</summary>
        internal static ResultBuffer GetView(Document doc, int index) => doc.GetXrecord(Constants.Dictionary.Name, index == 0 ? Constants.Dictionary.Key : Constants.Dictionary.TargetKey);

        internal static void ZoomExtens() => Application.DocumentManager.MdiActiveDocument.Editor.ZoomExtents();

        internal static void ClearSelection() => Application.DocumentManager.MdiActiveDocument.Editor.SetImpliedSelection(new ObjectId[0]);

        /// <summary>The text followed by its description.</summary>
        internal static string addLocalizedDescText(string text, string description) => string.IsNullOrEmpty(description) ? text : text + " " + description;

        /// <summary>The vertices of the first polyline, then those of the second (reversed when
        /// asked), as model points.</summary>
        internal static List<Models.ModelPoint> SP_Get_PolylineCoordinates(Polyline first, Polyline second, bool reverseSecond)
        {
            var points = new List<Models.ModelPoint>();
            for (int i = 0; i < first.NumberOfVertices; i++)
            {
                var p = first.GetPoint3dAt(i);
                points.Add(new Models.ModelPoint(p.X, p.Y, p.Z));
            }
            for (int k = 0; k < second.NumberOfVertices; k++)
            {
                var p = second.GetPoint3dAt(reverseSecond ? second.NumberOfVertices - 1 - k : k);
                points.Add(new Models.ModelPoint(p.X, p.Y, p.Z));
            }
            return points;
        }
    }
}

namespace SplitPolyline
{
    /// <summary>Drags the part of a polyline from a start point to the cursor; the part's
    /// vertices and bulges are kept in the lists given.</summary>
    internal class TracePolylineJig : LanlaZa.EditorInput.EntityJig
    {
        private readonly Polyline source;
        private readonly Teigha.Geometry.Point3d start;
        private Teigha.Geometry.Point3d end;
        private readonly List<Teigha.Geometry.Point2d> points;
        private readonly List<double> bulges;

        internal TracePolylineJig(Polyline source, Teigha.Geometry.Point3d start, List<Teigha.Geometry.Point2d> points, List<double> bulges) : base(new Polyline())
        {
            this.source = source;
            this.start = this.end = start;
            this.points = points;
            this.bulges = bulges;
        }

        /// <summary>The part traced so far.</summary>
        internal Polyline TracePolyline => (Polyline)Entity;

        protected override LanlaZa.EditorInput.SamplerStatus Sampler(LanlaZa.EditorInput.JigPrompts prompts)
        {
            var r = prompts.AcquirePoint(new LanlaZa.EditorInput.JigPromptPointOptions("\nSelect endpoint:") { BasePoint = start, UseBasePoint = true });
            if (r.Status != LanlaZa.EditorInput.PromptStatus.OK) return LanlaZa.EditorInput.SamplerStatus.Cancel;
            if (r.Value.IsEqualTo(end)) return LanlaZa.EditorInput.SamplerStatus.NoChange;
            end = r.Value;
            return LanlaZa.EditorInput.SamplerStatus.OK;
        }

        protected override bool Update()
        {
            var traced = (Polyline)Entity;
            traced.Reset(false, 0);
            points.Clear();
            bulges.Clear();
            using (Polyline part = source.getPartOfPolyline(start, end))
                for (int i = 0; i < part.NumberOfVertices; i++)
                {
                    traced.AddVertexAt(i, part.GetPoint2dAt(i), part.GetBulgeAt(i), 0, 0);
                    points.Add(part.GetPoint2dAt(i));
                    bulges.Add(part.GetBulgeAt(i));
                }
            return true;
        }
    }
}

namespace CYLAVIO.Analysis
{
    internal static class Query
    {
        /// <summary>A region for each closed polyline.</summary>
        internal static List<Entity> ConvertToRegion(List<Polyline> polylines)
        {
            var curves = new DBObjectCollection();
            foreach (Polyline pl in polylines) curves.Add(pl);
            var regions = new List<Entity>();
            foreach (DBObject region in Region.CreateFromCurves(curves)) regions.Add((Entity)region);
            return regions;
        }
    }
}

namespace CYLAVIO.Modify
{
    internal static class Entity
    {
        /// <summary>Puts the entity on the layer, and gives it the colour when one is given.</summary>
        internal static void ChangeLayer(Teigha.DatabaseServices.Entity entity, string layer, short? colorIndex)
        {
            entity.Layer = layer;
            if (colorIndex.HasValue) entity.ColorIndex = colorIndex.Value;
        }

        /// <summary>Adds the new entity to the drawing's current space.</summary>
        internal static void AddToCurrentSpace(Teigha.DatabaseServices.Entity entity)
        {
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                space.AppendEntity(entity);
                tr.AddNewlyCreatedDBObject(entity, true);
                tr.Commit();
            }
        }
    }

    internal static class Extended
    {
        internal static void EntityColor(Teigha.DatabaseServices.Entity entity, CYLAVIO.Commands.Colour colour) => entity.ColorIndex = (short)colour;
    }
}

namespace CYLAVIO.Settings
{
    /// <summary>How the table and background commands run.</summary>
    internal static class Values
    {
        internal static bool UseCurrentLayer = false;
        internal static bool UseCurrentStyle = false;
        internal static bool UseProgressBar = true;
        internal static bool AllowCancel = true;
    }

    internal static class Fonts
    {
        /// <summary>The font file of the working drawing's current text style.</summary>
        internal static string FontNormal
        {
            get
            {
                Database db = HostApplicationServices.WorkingDatabase;
                using (Transaction tr = db.TransactionManager.StartTransaction())
                    return ((TextStyleTableRecord)tr.GetObject(db.Textstyle, OpenMode.ForRead)).FileName;
            }
        }
    }

    internal static class ProductInfo
    {
        /// <summary>Where the product is bought.</summary>
        internal static string Site => URLs.buyURL;
    }

    internal static class Resources
    {
        /// <summary>The named view the PDF pages plot.</summary>
        internal static string PDF_VIEW_NAME => nameof(PDF_VIEW_NAME);
    }

}

namespace CYLAVIO.Models.Helpers
{
    /// <summary>The export commands' messages; each caption is its own name.</summary>
    internal static class strings
    {
        internal static string cpdrError => nameof(cpdrError);
        internal static string kmlSaveSuccess => nameof(kmlSaveSuccess);
        internal static string msgExBlkPrev => nameof(msgExBlkPrev);
        internal static string msgExCPDR15 => nameof(msgExCPDR15);
        internal static string msgKmlOpenFile => nameof(msgKmlOpenFile);
        internal static string msgQRCode => nameof(msgQRCode);
        internal static string msgQrInsertion => nameof(msgQrInsertion);
        internal static string msgSpecialPoint => nameof(msgSpecialPoint);
        internal static string pngQRCode => nameof(pngQRCode);
        internal static string sngOpenFile => nameof(sngOpenFile);
        internal static string sngSelPoly => nameof(sngSelPoly);
    }
}

namespace CYLAVIO.UI
{
    internal static class Utilities
    {
        /// <summary>The number of entities in the drawing's model space.</summary>
        internal static long CountEntities(Database db)
        {
            long count = 0;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var bt = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
                foreach (ObjectId id in (BlockTableRecord)tr.GetObject(bt[BlockTableRecord.ModelSpace], OpenMode.ForRead)) count++;
                tr.Commit();
            }
            return count;
        }

        /// <summary>The text style of the name in the working drawing, made with the font file
        /// when missing.</summary>
        internal static TextStyleTableRecord addTextStyle(string name, string fontFile, bool bold, bool italic, double obliquingAngle, double widthFactor)
        {
            Database db = HostApplicationServices.WorkingDatabase;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                var table = (TextStyleTable)tr.GetObject(db.TextStyleTableId, OpenMode.ForRead);
                TextStyleTableRecord style;
                if (table.Has(name)) style = (TextStyleTableRecord)tr.GetObject(table[name], OpenMode.ForRead);
                else
                {
                    style = new TextStyleTableRecord { Name = name, FileName = fontFile, ObliquingAngle = obliquingAngle, XScale = widthFactor };
                    table.UpgradeOpen();
                    table.Add(style);
                    tr.AddNewlyCreatedDBObject(style, true);
                }
                tr.Commit();
                return style;
            }
        }
    }
}

namespace CYLAVIO.Models.Raster
{
    /// <summary>A plan position of the raster test commands.</summary>
    internal class Point
    {
        internal Point(double x, double y) { X = x; Y = y; }
        internal double X { get; }
        internal double Y { get; }
    }

    /// <summary>A position with the value measured there.</summary>
    internal class PointWithValue
    {
        internal PointWithValue(Point point, double value) { Point = point; Value = value; }
        internal Point Point { get; }
        internal double Value { get; }
    }

    /// <summary>Inverse distance weighting: the value at a position is the mean of the samples'
    /// values, each weighted by one over its squared distance (a sample at the position gives its
    /// own value).</summary>
    internal class IDWInterpolator
    {
        private readonly List<PointWithValue> samples;

        internal IDWInterpolator(List<PointWithValue> samples) { this.samples = samples; }

        internal double InterpolateValue(Point at)
        {
            double sum = 0, weights = 0;
            foreach (PointWithValue s in samples)
            {
                double d2 = (s.Point.X - at.X) * (s.Point.X - at.X) + (s.Point.Y - at.Y) * (s.Point.Y - at.Y);
                if (d2 == 0) return s.Value;
                sum += s.Value / d2;
                weights += 1 / d2;
            }
            return sum / weights;
        }
    }
}

namespace CYLAVIO.Globals
{
    internal static class Consts
    {
        /// <summary>The width of a character at width factor 1, taken as the working drawing's
        /// default text height.</summary>
        internal static double scaleFactor => HostApplicationServices.WorkingDatabase.Textsize;
    }
}
