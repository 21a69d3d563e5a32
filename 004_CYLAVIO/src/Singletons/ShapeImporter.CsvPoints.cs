/*
 * Imports points from a CSV table into the active drawing and zooms to them. Each row's X, Y and
 * optional Z cells are parsed, and rows that fail are dropped. Optional point ID and code strings
 * are attached, and latitude/longitude values can be converted into the drawing's current
 * projection. The points then go to LineRenderer.CreateCSV, whose returned extents drive the zoom.
 * A helper builds attribute definitions at a given point.
 */
using System.Collections.Generic;
using CYLAVIO.ViewModels.Import_VMs;
using LanlaZa.ApplicationServices;
using CYLAVIO.Extensions;
using CYLAVIO.Helpers;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using LanlaZa.EditorInput;
using System.Data;
using Ogr = OSGeo.OGR.Ogr;
using OgrDataSource = OSGeo.OGR.DataSource;
using OgrLayer = OSGeo.OGR.Layer;
using OgrFeature = OSGeo.OGR.Feature;
using OgrFeatureDefn = OSGeo.OGR.FeatureDefn;
using OgrFieldDefn = OSGeo.OGR.FieldDefn;
using OgrGeometry = OSGeo.OGR.Geometry;
using OgrFieldType = OSGeo.OGR.FieldType;

using CYLAVIO.Models;
using CYLAVIO.Models.SHP;
using CYLAVIO.Models.Geodetic;
using CYLAVIO.Settings;


namespace Singletons
{
    internal partial class ShapeImporter
    {
        /// <summary>
        /// Holds the minimum and maximum coordinate on each of the three axes.
        /// </summary>
        public struct ExtentBounds
        {
            public double MinX;
            public double MinY;
            public double MinZ;
            public double MaxX;
            public double MaxY;
            public double MaxZ;
        }
        
        public static void ImportCsvPoints(ImportCSV_VM importCSV)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            (var projection, var UnitLANNODEX, _) = doc.getCurrentCRSFullData();
            // The layer is added only on request; its two settings come from stored resource
            // values.
            if (importCSV.CreateLayerPoints)
            {
                db.AddLayer(Layers.LYR_CsvPoints, ResourceConstants.ReadInt32(102360) != 0, (short)ResourceConstants.ReadInt32(102364));
            }
            DataTable dt = importCSV.cSVFile;
            List<topoPoint> topoPoints = new List<topoPoint>();
            foreach (DataRow row in dt.Rows)
            {
                // Only z gets an initial value, so rows imported without a Z column keep this
                // stored default.
                double x, y, z = ResourceConstants.ReadDouble(102384);
                var Xvalid = double.TryParse(row[importCSV.cmbX_Coordinate].ToString(), out x);
                var Yvalid = double.TryParse(row[importCSV.cmbY_Coordinate].ToString(), out y);
                var Zvalid = ResourceConstants.ReadInt32(102392) != 0;
                // With a Z column mapped, an unparsable Z drops the row; otherwise Z validity
                // comes from a stored setting.
                if (importCSV.doZ_Coordinate)

                    Zvalid = double.TryParse(row[importCSV.cmbZ_Coordinate].ToString(), out z);
                else
                    Zvalid = ResourceConstants.ReadInt32(102396) != 0;

                // Rows failing any check are skipped without notice.
                if (Xvalid && Yvalid && Zvalid)
                {
                    // Create your point using the parsed numeric values
                    topoPoint topoPoint = new topoPoint(x, y, z);
                    // Unmapped ID or code columns give an empty string.
                    topoPoint.PID = ((importCSV.chkImport_HasPointID)) ? row[importCSV.cmbPointID].ToString() : "";
                    topoPoint.code = ((importCSV.chkImport_HasCode)) ? row[importCSV.cmbCode].ToString() : "";
                    topoPoints.Add(topoPoint);
                }
            }
            if (importCSV.chkGeodetic_Coordinate)
            {
                foreach (topoPoint topoPoint in topoPoints)
                {
                    // The Y column is read as latitude and X as longitude.
                    LatLon SP_pos = new LatLon(topoPoint.y, topoPoint.x);
                    Ellipsoid elipsoid = new Ellipsoid(ResourceConstants.ReadDouble(102400), ResourceConstants.ReadDouble(102408));
                    projXY result = SP_pos.convertLatLonToProj(elipsoid, new TRF(StringTable.ReadInternedString(24190)), projection, UnitLANNODEX);

                    // The projected result is divided by the unit factor, e.g. 5000 with a factor
                    // of 1000 gives 5.
                    topoPoint.x = result.x / (int)UnitLANNODEX.LANNODEX;
                    topoPoint.y = result.y / (int)UnitLANNODEX.LANNODEX;
                }
            }

            // Points are drawn on the CSV layer, and the extents they cover come back for the
            // zoom.
            Extents3d extents = LineRenderer.CreateCSV(topoPoints, importCSV, Layers.LYR_CsvPoints);
            ExtentsZoomer.ZoomToExtents(extents, ResourceConstants.ReadDouble(102416));
        }

        public static AttributeDefinition CreateAttributeDefinition(Point3d position, string text, string tag, int alignment, double height)
        {
            AttributeDefinition attDef = new AttributeDefinition();
            attDef.Position = position;
            attDef.Invisible = ResourceConstants.ReadInt32(102424) != 0;
            attDef.TextString = text;
            attDef.Tag = tag;
            attDef.Prompt = StringTable.ReadInternedString(146073);
            attDef.Height = height;
            attDef.Justify = (AttachmentPoint)ResourceConstants.ReadInt32(102428);
            // The integer is cast directly, so callers must pass a valid TextHorizontalMode value.
            attDef.HorizontalMode = (TextHorizontalMode)alignment;
            // Position and alignment point are kept equal.
            attDef.AlignmentPoint = position;
            return attDef;
        }
    }
}
