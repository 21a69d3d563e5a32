using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using LanlaZa.EditorInput;
using LanlaZa.ApplicationServices;
using System.Windows.Forms;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Models.Topography;

namespace CYLAVIO.Helpers
{
    public static partial class TinImportHelper
    {
        /// <summary>
        /// Builds a TIN from the DEM raster held by the view model and draws it.
        /// </summary>

        public static void CreateTinFromTiffPoints(ViewModels.PG_VMs.IDEM_PG_VM vm)
        {
            // Delete existing TIN regardless
            UtilityHelpers.DeleteObjectsWithXData(Settings.XdataApps.xDataTinApp);

            // Dem_Z is passed between the X and Y origin values, so the argument order of
            // get_tif_TriFaces must be kept as written.
            double z_elevation = vm.Dem_Z; // Elevation used in TIFF processing (getting points from cells)
            var tfs = Models.Topography.TinGeometryHelper.get_tif_TriFaces(vm.upper_left_X, z_elevation, vm.upper_left_Y, vm.RasterDataSetGrid);
            // Create the elevation legend
            var elevationLegend = Settings.TopographyViewLegends.createElevationLegend();

            // The view model's filePath serves as both the layer name and the TIN name, so it must
            // be a valid layer name.
            string layer = vm.filePath;
            Database database = HostApplicationServices.WorkingDatabase;
            Editor editor = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor;
            Document doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            LayerHelpers.CreateLayerIfNeeded(
                database: database,
                name: layer,
                isOn: Settings.TerrainColors.ColorAssess_IsOn,
                isFrozen: Settings.TerrainColors.ColorAssess_IsFrozen);

            string tinName = vm.filePath;

            // Get the point
            var tinPoints = Models.Topography.TinGeometryHelper.getPoints(tfs);
            double minZ = Models.Topography.TinGeometryHelper.getMinZElevation(tfs);
            double maxZ = Models.Topography.TinGeometryHelper.getMaxZElevation(tfs);
            TinMetadataHelper.TinMetadata meta = new TinMetadataHelper.TinMetadata();
            meta.XDataAppId = Settings.XdataApps.xDataTinApp;
            meta.TinName = tinName;
            meta.Layer = layer;
            meta.MinZ = minZ;             // Optional: set min/max if already computed
            meta.MaxZ = maxZ;
            meta.FaceCount = tfs.Count();
            meta.VertexCount = (int) tinPoints.Count();
            meta.DelaunayAlgorithm = (int) TinGeometryHelper.detectDelaunayAlgorithm(tinPoints);
            meta.ConformanceMode = (int) TinGeometryHelper.analyzeTopologyMode(tinPoints);
            meta.Is25DCompatible = Settings.Utilities.IntBoolCoverter.IntBoolConvert(1);
            meta.Expected3DBehavior = (int) Models.Topography.TinGeometryHelper.classify3DExpectation(tinPoints);
            meta.ProvenanceOrigin = (int) Settings.TIN_dem.Dem.ProvenanceOrigin.DemImport; // 1 = Import, 0 = CSV
            meta.AnnotationStyle = 0; // None

            // This is the same object as meta, not a copy; later edits to either affect both.
            TinMetadataHelper.TinMetadata meta_demImport = meta;

            // Convert to XDataConverter.TinMetadata
            CYLAVIO.Models.Topography.XDataConverter.TinMetadata xDataMetadata =
            Settings.TIN_dem.Dem.ConvertToXdataMetadata(meta_demImport);

            // The application name must come first; the file path and the encoded metadata follow
            // in that order, so readers of this XData must expect the path at the second entry and
            // the metadata at the third.
            Teigha.DatabaseServices.TypedValue[] taggedValues = new Teigha.DatabaseServices.TypedValue[]
            {
                // The first value must be the registered application name
                new Teigha.DatabaseServices.TypedValue((int)Teigha.DatabaseServices.DxfCode.ExtendedDataRegAppName, Settings.XdataApps.xDataTinApp),

                new Teigha.DatabaseServices.TypedValue((int)Teigha.DatabaseServices.DxfCode.ExtendedDataAsciiString, vm.filePath),
                new Teigha.DatabaseServices.TypedValue((int)Teigha.DatabaseServices.DxfCode.ExtendedDataAsciiString, XDataConverter.SerializeToEncodedXml(xDataMetadata))
            };

            Teigha.DatabaseServices.ResultBuffer rb = new Teigha.DatabaseServices.ResultBuffer(taggedValues);

            Teigha.DatabaseServices.ObjectIdCollection tinCollection = TinHelpers.createTinSurface(
                tfs,
                layer,
                rb,
                false,
                0);

            // Save RasterDataSetGrid to the database
            vm.saveRasterToDatabase();

            // Zoom to the spot
            ViewModels.PG_VMs.TM_PG_VM.zoomToTIN(tinCollection);
        }

        /// <summary>
        /// This overload writes the same metadata as CreateTinFromTiffPoints but takes the TIN name
        /// and layer separately, and it returns the created ids instead of zooming to them.
        /// </summary>
        public static ObjectIdCollection createTinSurface(
            List<Models.Topography.TriFace> tfs,
            string tinName,
            string layer
        )
        {
            Database database = HostApplicationServices.WorkingDatabase;
            LayerHelpers.CreateLayerIfNeeded(
                database: database,
                name: layer,
                isOn: Settings.TerrainColors.ColorAssess_IsOn,
                isFrozen: Settings.TerrainColors.ColorAssess_IsFrozen);

            // Every object tagged with the TIN application is removed before the new surface is
            // drawn, so only one such TIN exists in the drawing at a time.
            UtilityHelpers.DeleteObjectsWithXData(Settings.XdataApps.xDataTinApp);
            Teigha.DatabaseServices.ObjectIdCollection tinCollection;
            string filePath = tinName;
            // Get the point
            var tinPoints = Models.Topography.TinGeometryHelper.getPoints(tfs);
            double minZ = Models.Topography.TinGeometryHelper.getMinZElevation(tfs);
            double maxZ = Models.Topography.TinGeometryHelper.getMaxZElevation(tfs);            
            TinMetadataHelper.TinMetadata meta = new TinMetadataHelper.TinMetadata();
            meta.XDataAppId = Settings.XdataApps.xDataTinApp;
            meta.TinName = tinName;
            meta.Layer = layer;
            meta.MinZ = minZ;             // Optional: set min/max if already computed
            meta.MaxZ = maxZ;
            meta.FaceCount = tfs.Count();
            // The vertex count is taken from getPoints, so it reflects that method's result rather
            // than three times the face count.
            meta.VertexCount = (int) tinPoints.Count();
            meta.DelaunayAlgorithm = (int) TinGeometryHelper.detectDelaunayAlgorithm(tinPoints);
            meta.ConformanceMode = (int) TinGeometryHelper.analyzeTopologyMode(tinPoints);
            meta.Is25DCompatible = Settings.Utilities.IntBoolCoverter.IntBoolConvert(1);
            meta.Expected3DBehavior = (int) Models.Topography.TinGeometryHelper.classify3DExpectation(tinPoints);
            // Provenance is always recorded as a DEM import here, even when the faces came from
            // another source.
            meta.ProvenanceOrigin = (int)Settings.TIN_dem.Dem.ProvenanceOrigin.DemImport; // 1 = Import, 0 = CSV
            meta.AnnotationStyle = 0; // None

            TinMetadataHelper.TinMetadata meta_demImport = meta;

            // Convert to XDataConverter.TinMetadata
            CYLAVIO.Models.Topography.XDataConverter.TinMetadata xDataMetadata =
            Settings.TIN_dem.Dem.ConvertToXdataMetadata(meta_demImport);

            TypedValue[] tvs = new TypedValue[]
                {
                new TypedValue(
                (int) DxfCode.ExtendedDataRegAppName,
                Settings.XdataApps.xDataTinApp),

                new TypedValue(
                (int) DxfCode.ExtendedDataAsciiString,
                filePath),

                new TypedValue(
                (int) DxfCode.ExtendedDataAsciiString,
                XDataConverter.SerializeToEncodedXml(xDataMetadata))
                };

            ResultBuffer rb = new ResultBuffer(tvs);

            tinCollection = TinHelpers.createTinSurface(
                tfs,
                layer,
                rb,
                false,  // Delete current TIN
                0); // Rebuild TIN

            return tinCollection;
        }
    }
}
