using System;
using System.Collections.Generic;
using CYLAVIO.Helpers;

namespace CYLAVIO.ViewModels.Topography_VMs
{
    public class TIN_Settings_VM
    {
        public TIN_Settings_VM()
        {
        }
        public TIN_Settings_VM(bool isTIN, List<string> tinNames)
        {
        }
        public TIN_Settings_VM(Dictionary<string, string> settings, bool isTIN)
        {
        }
        public bool CalculateRemoveTriangles { get; set; }
        public Action CloseRequested { get; set; }
        public bool ColorRampDraw { get; set; }
        public List<List<int>> ColorRamps { get; set; }
        public int ColorType { get; set; }
        public int ContourCount { get; set; }
        public bool CountourDraw { get; set; }
        public double Delta { get; set; }
        public List<int> ElevationColors { get; set; }
        public bool ElevationStyle { get; set; }
        public bool Exit { get; set; }
        public int InputType { get; set; }
        public int GetTinInputType() => InputType;
        public bool IsColorRampStyle { get; set; }
        public bool IsPlainStyle { get; set; }
        public bool IsRedefine { get; set; }
        public bool LandminTin { get; set; }
        public string LayerName { get; set; }
        public bool LinkAllSheets { get; set; }
        public string Name { get; set; }
        public bool NoCrossover { get; set; }
        public int NrSteps { get; set; }
        public int RampIndex { get; set; }
        public int RemoveMode { get; set; }
        public bool RemovePoints { get; set; }
        public bool SMC { get; set; }
        public string SelectedAddSurface { get; set; }
        public string SelectedRemoveHoleBoundary { get; set; }
        public string TinLayer { get; set; }
        public string TinName { get; set; }
        public bool VertGrid { get; set; }
        public double b_tile_size { get; set; }
        public bool exportMode { get; set; }
        public bool findAverageEdgeLength { get; set; }
        public bool findHistogramEdgeLength { get; set; }
        public bool findMedianEdgeLength { get; set; }
        public bool includeOffsetting { get; set; }
        public bool includeRetainingWalls { get; set; }
        public string inputDescription { get; set; }
        public double l_tile_size { get; set; }
        public string label_encoding { get; set; }
        public string label_name { get; set; }
        public string lining_type { get; set; }
        public double maxZ { get; set; }
        public double maxZone { get; set; }
        public double minZ { get; set; }
        public double minZone { get; set; }
        public bool ok_clicked { get; set; }
        public List<int> selColorRamp { get; set; }
        public string surfaceIdentificationKey { get; set; }
        public string surfaceName { get; set; }
        public string tinSurfaceName { get; set; }
        public bool useDelta { get; set; }
        public bool useNrSteps { get; set; }
        public bool userCancelled { get; set; }
    }
}
