/*
 * Ties drawing geometry to the document's scenario projection. GeoDistance asks for a line, looks
 * up the projection's scale factor at both ends, and reports the plan length divided by one factor
 * combined from those two, rounded and labelled with the document's unit name.
 * WriteCoordinateReport takes a base path, measures the image beside it and derives four corner
 * coordinates from configuration values. It converts those corners to projected coordinates,
 * writes a transform file next to the image and then places the image using that file. Each
 * routine stops early after a message when a required input cannot be obtained.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;

using CYLAVIO.Models;
using CYLAVIO.Models.Geodetic;

using System;
using System.Collections.Generic;
using System.Drawing;

using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;

namespace Singletons
{
    partial class RasterImportCommands
    {
        [CommandMethod("CYLAVIO", "GEODIST_SP", null, CommandFlags.Modal, null, "https://help.docs.example/cylavio/docs/spcadhelp/coordinate-systems/geodist_sp/", "Geo Distance")]
        public void GeoDistance()
        {
            Document acDoc = Application.DocumentManager.MdiActiveDocument;
            Teigha.DatabaseServices.Database acCurDb = acDoc.Database;
            Editor acDocEd = acDoc.Editor;

            // The check result becomes 0 or 1 and is compared with a stored integer; on a match
            // the command prints a message and ends before reading the drawing.
            if ((SingletonHolder07814.Check(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(215248))
            {
                Holder020.WriteMessage(acDocEd, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
                return;
            }

            (Projection scenProj, UnitLANNODEX paging, string pagingUnit) = DocumentCrsDataReader.GetScenarioProjection(acDoc);
            // Without a scenario projection there are no scale factors to look up, so an error is
            // reported and the command ends.
            if (scenProj == null)
            {
                SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(23966)));
                return;
            }

            Line baseLine = GetCoordinates();
            // A cancelled pick gives no line and ends the command.
            if (ObjectReferenceComparer.AreEqual(baseLine, null))
                return;

            Point3d startPoint = baseLine.StartPoint;
            Point3d endPoint = baseLine.EndPoint;

            // Each end is passed to the lookup with its Z value, so the two factors can differ
            // along a long line.
            double distStart = GridScaleFactorCalculator.GetScaleFactor(scenProj, ProjectedPointFactory.CreatePoint(startPoint.X, startPoint.Y, startPoint.Z));
            double distEnd = GridScaleFactorCalculator.GetScaleFactor(scenProj, ProjectedPointFactory.CreatePoint(endPoint.X, endPoint.Y, endPoint.Z));
            // The two factors are summed and divided by a stored constant to give one factor for
            // the whole line.
            double groundDistance = (distStart + distEnd) / ResourceConstants.ReadDouble(215252);

            double lineDistance;
            Point2d start2D = Point3dTo2dConverter.ToPoint2d(baseLine.StartPoint);
            // Both ends are reduced to 2D, so height difference is ignored; for example, a
            // 100-unit line with a combined factor of 1.0002 gives about 99.98, and a factor below
            // one lengthens the result.
            lineDistance = start2D.GetDistanceTo(Point3dTo2dConverter.ToPoint2d(baseLine.EndPoint)) / groundDistance;

            // Rounding only affects the printed value; the unit name comes from the unit that was
            // returned with the projection.
            double roundedDistance = Math.Round(lineDistance, ResourceConstants.ReadInt32(215272));
            Holder020.WriteMessage(acDocEd, string.Concat(new string[]
            {
                StringTable.ReadInternedString(182536),
                roundedDistance.ToString(),
                StringTable.ReadInternedString(33017),
                MeasureUnitNameReader.GetUnitName(ref paging),
                StringTable.ReadInternedString(30298)
            }));
        }

        /// <summary>
        /// basePath works as a stem: the image path and ddPath are built by appending to it, and
        /// the world file takes its directory and file name.
        /// </summary>
        public static void WriteCoordinateReport(string basePath, string imageExtension, Projection scenProj, UnitLANNODEX paging)
        {
            Document acDoc = Application.DocumentManager.MdiActiveDocument;
            Editor acDocEd = acDoc.Editor;
            // These stored sizes are only starting values; an image that opens replaces them with
            // its pixel width and height.
            int lCol = ResourceConstants.ReadInt32(215320);
            int lRow = ResourceConstants.ReadInt32(215324);
            string imagePath = SingletonHolder11812.CreateString(basePath, imageExtension);
            string ddPath = SingletonHolder11812.CreateString(basePath, StringTable.ReadInternedString(183693));

            try
            {
                Size imageSize = new Bitmap(imagePath).Size;
                lCol = imageSize.Width;
                lRow = imageSize.Height;
            }
            catch (System.Exception ex)
            {
                // If the image cannot be opened, nothing is reported, written or placed, and the
                // exception text goes only to the debug log.
                SlotHolder046.ReportError(StringTable.ReadInternedString(183710));
                DebugMessageLogger.LogException(SingletonHolder06815.FormatMessage(ExceptionMessageReader.GetExceptionMessage(ex)));
                return;
            }

            string ddName = GetDDName(ddPath);

            // The first slice uses fixed stored bounds, and the second starts a stored count back
            // from the end of the first slice's result.
            ddName = SubstringExtractor.Slice(ddName, ResourceConstants.ReadInt32(215328), ResourceConstants.ReadInt32(215332));
            ddName = SubstringExtractor.Slice(ddName, ddName.Length - ResourceConstants.ReadInt32(215336), ResourceConstants.ReadInt32(215340));

            List<string> values = ReadConfigValues(ddName);
            // The four lookups below use fixed keys, so a key missing from this dictionary throws
            // KeyNotFoundException before any file is written.
            Dictionary<string, (double, double)> llaCor = ComputeSpotCorners(values, lCol, lRow);

            Holder020.WriteMessage(acDocEd, string.Format(StringTable.ReadInternedString(183753), llaCor[StringTable.ReadInternedString(183792)].Item1, llaCor[StringTable.ReadInternedString(183792)].Item2));
            Holder020.WriteMessage(acDocEd, string.Format(StringTable.ReadInternedString(183807), llaCor[StringTable.ReadInternedString(183848)].Item1, llaCor[StringTable.ReadInternedString(183848)].Item2));
            Holder020.WriteMessage(acDocEd, string.Format(StringTable.ReadInternedString(183865), llaCor[StringTable.ReadInternedString(183910)].Item1, llaCor[StringTable.ReadInternedString(183910)].Item2));
            Holder020.WriteMessage(acDocEd, string.Format(StringTable.ReadInternedString(183931), llaCor[StringTable.ReadInternedString(183976)].Item1, llaCor[StringTable.ReadInternedString(183976)].Item2));

            // Each tuple's first item becomes the LatLon's first argument and its second item the
            // second argument, in the same order as the messages above.
            LatLon ulPoint = new LatLon(llaCor[StringTable.ReadInternedString(183792)].Item1, llaCor[StringTable.ReadInternedString(183792)].Item2);
            LatLon corner2Pt = new LatLon(llaCor[StringTable.ReadInternedString(183848)].Item1, llaCor[StringTable.ReadInternedString(183848)].Item2);
            LatLon lrCorner = new LatLon(llaCor[StringTable.ReadInternedString(183910)].Item1, llaCor[StringTable.ReadInternedString(183910)].Item2);
            LatLon lrPoint = new LatLon(llaCor[StringTable.ReadInternedString(183976)].Item1, llaCor[StringTable.ReadInternedString(183976)].Item2);

            // One transform, set up from the projection's CRS WKT, is reused for all four
            // conversions, and each result is in the document's unit.
            TRF trf = default;
            TrfWktInitializer.Initialize(ref trf, ProjectionDatumCrsReader.GetCrsWkt(scenProj));
            projXY pUL = BlockExporter.ConvertLatLonToProjXYFromTrf(trf, scenProj, ulPoint, paging);
            projXY pC2 = BlockExporter.ConvertLatLonToProjXYFromTrf(trf, scenProj, corner2Pt, paging);
            projXY pLR = BlockExporter.ConvertLatLonToProjXYFromTrf(trf, scenProj, lrCorner, paging);
            projXY pLL = BlockExporter.ConvertLatLonToProjXYFromTrf(trf, scenProj, lrPoint, paging);

            // The projected corners and the pixel size go only to the debug log, not to the
            // editor.
            DebugMessageLogger.LogException(string.Format(StringTable.ReadInternedString(183999), ProjectedPointEastingGetter.GetX(pUL), ProjectedPointNorthingGetter.GetY(pUL)));
            DebugMessageLogger.LogException(string.Format(StringTable.ReadInternedString(184036), ProjectedPointEastingGetter.GetX(pC2), ProjectedPointNorthingGetter.GetY(pC2)));
            DebugMessageLogger.LogException(string.Format(StringTable.ReadInternedString(184075), ProjectedPointEastingGetter.GetX(pLR), ProjectedPointNorthingGetter.GetY(pLR)));
            DebugMessageLogger.LogException(string.Format(StringTable.ReadInternedString(183931), ProjectedPointEastingGetter.GetX(pLL), ProjectedPointNorthingGetter.GetY(pLL)));
            DebugMessageLogger.LogException(string.Format(StringTable.ReadInternedString(184118), lRow));
            DebugMessageLogger.LogException(string.Format(StringTable.ReadInternedString(184141), lCol));

            string worldFilePath = InstanceHolder0039.Combine(StateHolder99.GetDirectory(basePath), SingletonHolder11812.CreateString(System.IO.Path.GetFileNameWithoutExtension(basePath), StringTable.ReadInternedString(70509)));

            // The transform is built from the pixel size and three projected corners, which fix
            // the origin and the row and column directions.
            JpegTileSet.WriteTransform(lCol, lRow,
                Tuple.Create(ProjectedPointEastingGetter.GetX(pUL), ProjectedPointNorthingGetter.GetY(pUL)),
                Tuple.Create(ProjectedPointEastingGetter.GetX(pC2), ProjectedPointNorthingGetter.GetY(pC2)),
                Tuple.Create(ProjectedPointEastingGetter.GetX(pLR), ProjectedPointNorthingGetter.GetY(pLR)),
                paging, worldFilePath);

            // Placement is given the world file written just above, so this call must stay after
            // WriteTransform.
            ShapeImporter.PlaceGeoReferencedRaster(imagePath, worldFilePath, NullObjectIdFactory.GetTargetId(), null);
        }
    }
}
