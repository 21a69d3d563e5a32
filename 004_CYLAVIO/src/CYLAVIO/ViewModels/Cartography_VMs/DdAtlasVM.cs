using System;
using System.Collections.Generic;
using Teigha.Colors;
using Teigha.DatabaseServices;

namespace CYLAVIO.ViewModels.Cartography_VMs
{
    public class DdAtlasVM
    {
        public bool CIsValid { get; set; }
        public List<int> Exsheets { get; set; }
        public bool HasErrors { get; set; }
        public double IndexMapHeight { get; set; }
        public double IndexMapWidth { get; set; }
        public bool IsValid { get; set; }
        public NorthArrowVM NorthArrowProps { get; set; }
        public double QRCode_width { get; set; }
        public ScaleBarVM ScalebarProps { get; set; }
        public ObjectId SingleSnapPoint { get; set; }
        public bool boundarySelected { get; set; }
        public int firstSheet { get; set; }
        public bool getIndexMapLocation { get; set; }
        public Action getModelExtents { get; set; }
        public Teigha.Colors.Color labelColor { get; set; }
        public System.Drawing.Color labelColorValue { get; set; }
        public List<string> layoutNames { get; set; }
        public double locateIndexMap_X { get; set; }
        public double locateIndexMap_Y { get; set; }
        public bool locateMapIndex { get; set; }
        public double locateQRCode_X { get; set; }
        public double locateQRCode_Y { get; set; }
        public bool locateScale { get; set; }
        public double locateScalebar_X { get; set; }
        public double locateScalebar_Y { get; set; }
        public double locateSheetNumber_X { get; set; }
        public double locateSheetNumber_Y { get; set; }
        public double mapBottom { get; set; }
        public double mapEasting { get; set; }
        public double mapLeft { get; set; }
        public double mapNorthing { get; set; }
        public bool mapNumber { get; set; }
        public double mapRight { get; set; }
        public double mapScale { get; set; }
        public int mapSheets { get; set; }
        public double mapTop { get; set; }
        public double pageHeight { get; set; }
        public double pageWidth { get; set; }
        public string Name { get; set; }
        public string previewName { get; set; }
        /// <summary>A new viewport choice clears the earlier validation result.</summary>
        public void resetRun()
        {
            HasErrors = false;
            IsValid = CIsValid;
        }
        public string selectedLayout { get; set; }
        public System.Drawing.Color sheetsColor { get; set; }
        public int sheetsInArea { get; set; }
        public bool showGrid { get; set; }
        public bool showLegend { get; set; }
        public bool showMapIndex { get; set; }
        public bool showMapNumber { get; set; }
        public bool showScale { get; set; }
        public double texScale { get; set; }
        public System.Drawing.Color ticksColor { get; set; }
        public int totalSheets { get; set; }
        public double viewLeft { get; set; }
        public double viewTop { get; set; }
        public double viewportCenter_X { get; set; }
        public double viewportCenter_Y { get; set; }
        /// <summary>The viewport picked gives the page the sheet grid is drawn on.</summary>
        public double viewportHeight { get => pageHeight; set => pageHeight = value; }
        public ObjectId viewportId { get; set; }
        public string viewportScale { get; set; }
        public double viewportWidth { get => pageWidth; set => pageWidth = value; }
        public string vp_Layout { get; set; }
        public double xGridNumberMarginSpace { get; set; }
        public double yGridNumberMarginSpace { get; set; }
    }
}
