using System;
using CYLAVIO.Models.Carto;

namespace CYLAVIO.ViewModels.Import_VMs
{
    public class Import_SHP_VM
    {
        public Import_SHP_VM(string filePath, bool convert)
        {
        }
        public bool AttributeDisplay0 { get; set; }
        public string Attribute_Code { get; set; }
        public bool Attribute_Codes { get; set; }
        public string BlockIdSelection { get; set; }
        public string Block_Name { get; set; }
        public Action CloseAction { get; set; }
        public string ColorFieldName { get; set; }
        public string ColorSelection { get; set; }
        public bool Convert_CRS { get; set; }
        public bool CreditPointVisibility { get; set; }
        public int Current_Layer_Color { get; set; }
        public string Current_Layer_Name { get; set; }
        public string Elevation_Attribute_Code { get; set; }
        public bool HasLabelRotation { get; set; }
        public double HatchAngle { get; set; }
        public string HeightFieldName { get; set; }
        public double HeightRangeHW { get; set; }
        public double HeightRangeLW { get; set; }
        public string IdFieldName { get; set; }
        public string IdValue { get; set; }
        public bool IsColorByField { get; set; }
        public bool IsLabelById { get; set; }
        public bool IsLabelByIdField { get; set; }
        public bool IsLongOrLat { get; set; }
        public bool IsReserve { get; set; }
        public bool IsRotationFieldSelect { get; set; }
        public bool IsUseBlockPlacement { get; set; }
        public bool IsUseHeightField { get; set; }
        public string Job_Name { get; set; }
        public bool Known_Elevation { get; set; }
        public string LabelColumn { get; set; }
        public string LabelColumnIndex { get; set; }
        public string LabelFont { get; set; }
        public string LabelLayer { get; set; }
        public string LabelRotationColumn { get; set; }
        public bool LabelSizeFromColumn { get; set; }
        public double LabelTextHeight { get; set; }
        public string LayerColor { get; set; }
        public bool LayerFromColumn { get; set; }
        public string LayerName { get; set; }
        public string LayerNameColumnIndex { get; set; }
        public bool Layer_Name { get; set; }
        public string Object_Type { get; set; }
        public string Object_Type_Attribute { get; set; }
        public bool Object_Type_Fixed { get; set; }
        public bool ParcelNumber { get; set; }
        public string ParcelNumber_Attribute { get; set; }
        public string PointSymbolString { get; set; }
        public string PropId { get; set; }
        public double RealHeightScaleFactor { get; set; }
        public string SelectedLineType { get; set; }
        public string SelectedRotationField { get; set; }
        public string SelectedShape { get; set; }
        public string ShapeType { get; set; }
        public bool ShowLabels { get; set; }
        public bool ShpcodeDisplay0 { get; set; }
        public string Source_CRS { get; set; }
        public string Source_Geoid { get; set; }
        public string Source_Object_ID { get; set; }
        public string Source_Object_ID_Type { get; set; }
        public double SphereDiameter { get; set; }
        public string Target_CRS { get; set; }
        public string Target_Geoid { get; set; }
        public double TextOffset { get; set; }
        public bool TransDisplay0 { get; set; }
        public bool UseFixedLayer { get; set; }
        public bool UseLayerName { get; set; }
        public bool UseNameColumn { get; set; }
        public bool fromFileExcel { get; set; }
        public bool importAttributes { get; set; }
        public bool importGroundLevel { get; set; }
        public bool importLevelRLs { get; set; }
        public bool layerFromField { get; set; }
        public string modelSpaceName { get; set; }
        public PointSymbol pointSymbol { get; set; }
        public string selectedComponentGuid { get; set; }
        public int selectedDrawingColor { get; set; }
        public string selectedDxfDescriptionField { get; set; }
        public string selectedDxfGroundLevelField { get; set; }
        public string selectedDxfLevelRLField { get; set; }
        public string selectedDxfNameField { get; set; }
        public string selectedEasementLayerField { get; set; }
        public string selectedExcelImportField { get; set; }
        public string selectedExcelMatchField { get; set; }
        public string selectedFileExcel { get; set; }
        public string selectedLotNumberField { get; set; }
        public string selectedPlanNumberField { get; set; }
        public string selectedSeqNumberField { get; set; }
        public string selectedSheet { get; set; }
        public bool setColor { get; set; }
        public bool setPointSymbology { get; set; }
        public int? startRow { get; set; }
    }
}
