/*
 * Exports a list of triangular faces to a drawing database as one named TIN surface and records it
 * in metadata. The method rejects empty input and makes sure a layer exists whose name joins the
 * prefix and the surface name. It builds xdata holding the application name, the surface name and
 * a fresh UUID, and hands that xdata to the face exporter. It then works out the Z range and
 * bounding vertices from the faces, appends a metadata record, and returns that record with the
 * new object ids.
 */
using System;
using System.Collections.Generic;
using Teigha.Geometry;
using CYLAVIO.Models.Topography;

namespace CYLAVIO.Helpers
{
    public static class TinSurfaceWriter
    {
        public static (TinMetadataHelper.TinMetadata meta, Teigha.DatabaseServices.ObjectIdCollection ids) CreateTinSurface(
    Teigha.DatabaseServices.Database db,
    string surfaceName,
    List<TriFace> faces,
    bool makeLayerFrozen = false,
    bool thawAndUnlock = true,
    string layerPrefix = "TIN_")
        {
            // Null or empty input is rejected before any layer, entity or metadata is created.
            if (faces == null || faces.Count == 0)
                throw new ArgumentException("Cannot export empty surface.");

            // The same UUID goes into the xdata and into the metadata record, which links the
            // drawing entities to their record.
            string uuid = TinMetadataHelper.GenerateUUID();
            string layerName = layerPrefix + surfaceName;

            string layerId = TinLayerManager.EnsureLayer(db, layerName, makeLayerFrozen, thawAndUnlock);

            // Extended data must begin with the registered application name; the surface name and
            // UUID follow as ASCII strings.
            var xdata = new Teigha.DatabaseServices.TypedValue[]
            {
        new Teigha.DatabaseServices.TypedValue((int)Teigha.DatabaseServices.DxfCode.ExtendedDataRegAppName, CYLAVIO.Settings.XdataApps.xDataTinApp),
        new Teigha.DatabaseServices.TypedValue((int)Teigha.DatabaseServices.DxfCode.ExtendedDataAsciiString, surfaceName),
        new Teigha.DatabaseServices.TypedValue((int)Teigha.DatabaseServices.DxfCode.ExtendedDataAsciiString, uuid)
            };
            var resultBuffer = new Teigha.DatabaseServices.ResultBuffer(xdata);

            // The metadata face count comes from these returned ids, not from the input list.
            var ids = TinFaceExporter.AddFaces(faces, layerName, resultBuffer);

            // --- metadata
            double minZ = TinMetadataHelper.ComputeMinZ(faces);
            double maxZ = TinMetadataHelper.ComputeMaxZ(faces);
            var boundingVertices = TinMetadataHelper.ExtractBoundingVertices(faces);
            var fullBbox = TinMetadataHelper.ComputeFullBoundingBox(boundingVertices);

            var meta = new TinMetadataHelper.TinMetadata
            {
                uuid = uuid,
                name = surfaceName,
                layer = layerName,
                type = "TIN",
                geometry = new TinMetadataHelper.GeometryInfo
                {
                    faces = ids.Count,
                    boundingVertices = boundingVertices.Count
                },
                minZ = minZ,
                maxZ = maxZ,
                version = CYLAVIO.Settings.XdataApps.TinSurfaceVersion,
                created = DateTime.UtcNow.ToString("o"),
                lastModified = DateTime.UtcNow.ToString("o")
            };

            // The record is appended only after the faces have been added, so no metadata is
            // written if the export throws.
            TinMetadataHelper.AppendSurface(meta);
            return (meta, ids);
        }
    }
}
