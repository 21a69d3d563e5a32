/*
 * Reads records from an opened ShapeFile by moving its Position cursor forward from 100 until it
 * reaches Length, and returns the results as lists. ImportPolyLines builds a shpPolyLine from each
 * record's vertices and applies label, colour and layer settings from the import view model.
 * ReadLabelPoints and ReadPoints read one coordinate pair per step, and ReadLabelPoints pairs each
 * pair with an attribute value. Each method sizes a ProgressMeter to Length and pumps UI events on
 * every step. Position is set before any reads from Vertices, Columns or the coordinate getters.
 */
using OSGeo.OGR;
using CYLAVIO.Models.ArcShapeFile;
using CYLAVIO.Models.SHP;
using CYLAVIO.ViewModels.Import_VMs;
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using Exception = System.Exception;

namespace Singletons
{
    internal partial class ShapeImporter
    {
        public static List<shpPolyLine> ImportPolyLines(ShapeFile shapefile, Import_SHP_VM shpImport_VM)
        {
            var polyLines = new List<shpPolyLine>();
            // An empty string means no label-size column was chosen, and the later checks test for
            // that.
            string labelColumnIndex = "";
            if (shpImport_VM.LabelSizeFromColumn) labelColumnIndex = shpImport_VM.LabelColumnIndex;
            string rotationColumn = shpImport_VM.HasLabelRotation ? shpImport_VM.LabelRotationColumn : "";
            string LayerName = shpImport_VM.LayerName;
            ProgressMeter pm = new ProgressMeter();
            pm.SetLimit(shapefile.Length);
            pm.Start("Loading");
            // The step size comes from ResourceConstants and is not a literal, so how far the
            // cursor moves per record depends on that stored value.
            for (int startIndex = 100; startIndex < shapefile.Length; startIndex += ResourceConstants.ReadInt32(100316))
            {
                // Move to the current shape record
                shapefile.Position = startIndex;
                // When LayerName is null, no polyline is built, but the meter and event pump below
                // still advance.
                if (LayerName != null)
                {
                    Point3dCollection pointsCollection = new Point3dCollection();

                    // Loop through read points of number of points
                    foreach (Vertice point in shapefile.Vertices)
                    {
                        pointsCollection.Add(new Point3d(point.Easting, point.Northing, 0));
                    }
                    shpPolyLine polyLine = new shpPolyLine(pointsCollection, LayerName);

                    if (labelColumnIndex != "")
                    {
                        // TryParse leaves labelSize at 0 when the value is null or unparsable, so
                        // "abc" becomes a size of 0.
                        double.TryParse(shapefile.Columns[labelColumnIndex].Value?.ToString(), out double labelSize);
                        polyLine.LabelSize = labelSize;
                    }
                    if (rotationColumn != "")
                    {
                        // A null cell gives the string "0", so the rotation is never null when
                        // rotation is enabled.
                        polyLine.LabelRotationString = shapefile.Columns[rotationColumn].Value != null ? shapefile.Columns[rotationColumn].Value.ToString() : "0";
                    }
                    // An empty or null colour on the view model falls back to a value from the
                    // string table.
                    polyLine.LayerColor = !string.IsNullOrEmpty(shpImport_VM.LayerColor) ? shpImport_VM.LayerColor : StringTable.ReadInternedString(1827);
                    polyLine.HasLabelRotation = shpImport_VM.HasLabelRotation;
                    polyLine.LabelFont = shpImport_VM.LabelFont;
                    if (shpImport_VM.UseLayerName)
                    {
                        polyLine.Layer = LayerName;
                    }
                    else
                    {
                        // Each record's own column supplies its layer name, and a null cell falls
                        // back to a string-table value.
                        polyLine.Layer = shapefile.Columns[shpImport_VM.LayerNameColumnIndex].Value != null ? shapefile.Columns[shpImport_VM.LayerNameColumnIndex].Value.ToString() : StringTable.ReadInternedString(145506);
                    }
                    polyLines.Add(polyLine);
                }
                pm.MeterProgress();
                // DoEvents keeps the window responsive during long imports, but it also lets UI
                // handlers run between records.
                System.Windows.Forms.Application.DoEvents();
            }
            pm.Stop();
            return polyLines;
        }

        /// <summary>
        /// Pairs each point with its value from AttribColumn. A null value there becomes an
        /// empty string.
        /// </summary>
        public static List<(DBPoint, string)> ReadLabelPoints(ShapeFile shapefile, string AttribColumn = "'")
        {
            List<(DBPoint, string)> dbPoints = new List<(DBPoint, string)>();
            ProgressMeter pm = new ProgressMeter();
            pm.SetLimit(shapefile.Length);
            pm.Start("Geometry Import");
            int startIndex = 100; // first shape record
            Point3d CenterPoint;

            // The cursor moves by 56 each pass. With a Length of 212, it reads at 100 and 156 and
            // then stops, because 212 is not below 212.
            while (startIndex < shapefile.Length)
            {

                // Move to the current shape record
                shapefile.Position = startIndex;

                CenterPoint = new Point3d(shapefile.GetEasting(), shapefile.GetNorthing(), 0);

                DBPoint dbPoint = new DBPoint(CenterPoint);
                string AttribValue = shapefile.Columns[AttribColumn].Value?.ToString() ?? "";

                dbPoints.Add((dbPoint, AttribValue));
                pm.MeterProgress();
                System.Windows.Forms.Application.DoEvents();

                startIndex = startIndex + 56;
            }
            pm.Stop();
            return dbPoints;
        }

        /// <summary>
        /// Walks the file the same way as ReadLabelPoints but keeps only the coordinates, so
        /// AttribColumn is not read here.
        /// </summary>
        public static List<Point3d> ReadPoints(ShapeFile shapefile, string AttribColumn = "'")
        {            
            List<Point3d> points = new List<Point3d>();
            ProgressMeter pm = new ProgressMeter();
            pm.SetLimit(shapefile.Length);
            pm.Start("Geometry Import");
            int startIndex = 100; // first shape record
            Point3d CenterPoint;
            while (startIndex < shapefile.Length)
            {
                // Move to the current shape record
                shapefile.Position = startIndex;
                CenterPoint = new Point3d(shapefile.GetEasting(), shapefile.GetNorthing(), 0);

                points.Add(CenterPoint);
                pm.MeterProgress();
                System.Windows.Forms.Application.DoEvents();
                // This must match the step in ReadLabelPoints so that both methods visit the same
                // positions.
                startIndex += 56;
            }
            pm.Stop();
            return points;
        }
    }
}
