/*
 * Writes survey points to a PointZ shapefile, one shape per point, with its name, coordinates and
 * description stored as string fields. It then builds the file's projection text from the given
 * WKT in three replacement passes: a unit definition built from the given unit, then easting and
 * northing offsets scaled by the projection's scale factor over the unit value.
 */
using System;
using System.Collections.Generic;
using LanlaZa.Globalization;
using LanlaZa.DatabaseServices;
using LanlaZa.EditorInput;
using LanlaZa.Runtime;
using CYLAVIO.Build_Manager;
using CYLAVIO.Core_Tools.Projections;
using CYLAVIO.MacroTools.Macro_Constants;
using CYLAVIO.Macro_Tools;
using CYLAVIO.Services;
using CYLAVIO.Models;
using CYLAVIO.Models.ArcShapeFile;
using CYLAVIO.Models.KML;
using CYLAVIO.Models.PointGroup;
using LanlaZa.ApplicationServices;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using Application = LanlaZa.ApplicationServices.Application;
using Region = Teigha.DatabaseServices.Region;
using TypedValue = LanlaZa.DatabaseServices.TypedValue;

namespace Singletons
{
    internal partial class BlockAttributeExporter
    {
        public static void ExportCogoPoints(string kmlFilename, List<CogoPoint> points, string projWkt, UnitLANNODEX unitLANNODEX)
        {
            var doc = Application.DocumentManager.MdiActiveDocument;
            var db = doc.Database;
            var editor = doc.Editor;
            using (var sf = new CYLAVIO.Models.ArcShapeFile.ShapeFile())
            {
                sf.create(kmlFilename, eShapeType.PointZ);
                sf.Fields.Add("NAME", eFieldType.STRING);
                sf.Fields.Add("EASTING", eFieldType.STRING);
                sf.Fields.Add("NORTHING", eFieldType.STRING);
                sf.Fields.Add("ELEVATION", eFieldType.STRING);
                sf.Fields.Add("DESC", eFieldType.STRING);
                sf.edit();
                // Z writing is switched on so that each vertex keeps its elevation in the PointZ
                // record.
                sf.WriteZ = true;

                foreach (var p in points)
                {
                    sf.Vertices.Add(p.Easting, p.Northing, p.Elevation);
                    // Field indexes 0 to 4 follow the order in which the fields were added above,
                    // so both lists must change together.
                    sf.Fields[0].Value = p.Name;
                    sf.Fields[1].Value = p.Easting;
                    sf.Fields[2].Value = p.Northing;
                    sf.Fields[3].Value = p.Elevation;
                    sf.Fields[4].Value = p.Description;
                    // The vertex and field values set above are written as one record per point.
                    sf.writeShape();
                }

                var proj = BlockExporter.ParseProjection(projWkt);
                string unitSearch = St.KmlDxfWriter_ConvertToDxf_UnitSearch;
                string unitReplace = St.KmlDxfWriter_ConvertToDxf_UnitPrefix + unitLANNODEX + St.KmlDxfWriter_ConvertToDxf_UnitSeparator + unitLANNODEX.GetUnitLANNODEXValue() + St.KmlDxfWriter_ConvertToDxf_UnitSuffix;
                string wkt = projWkt.Replace(unitSearch, unitReplace);

                // The false easting is multiplied by scale factor over unit value and rounded to 3
                // decimals, e.g. 0.9996 / 1 * 500000 gives 499800.
                var eastDiff = $"{St.KmlDxfWriter_ConvertToDxf_Test}{Math.Round(proj.ScaleFactor / unitLANNODEX.GetUnitLANNODEXValue() * proj.FalseEasting, 3)}: ";
                wkt = wkt.Replace(St.KmlDxfWriter_ConvertToDxf_EastingSearch, eastDiff);
                var northDiff = $"{St.KmlDxfWriter_ConvertToDxf_Test628}{Math.Round(proj.ScaleFactor / unitLANNODEX.GetUnitLANNODEXValue() * proj.FalseNorthing, 3)}: ";
                wkt = wkt.Replace(St.KmlDxfWriter_ConvertToDxf_NorthingSearch, northDiff);

                // The projection is assigned after every shape is written and before the using
                // block disposes the shapefile.
                sf.Projection = wkt;
            }
        }
    }
}
