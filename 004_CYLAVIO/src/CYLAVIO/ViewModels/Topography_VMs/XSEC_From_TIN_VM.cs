/*
 * Carries the settings for cutting and plotting cross sections from TIN surfaces: the section
 * lines, the surface ids, the station label parts, plot direction, scales, grid, text style and
 * report options, all read by the cross-section export.
 */
using System;
using System.Collections.Generic;
using CYLAVIO.Enums;
using CYLAVIO.Models.Topography;
using Teigha.DatabaseServices;

namespace CYLAVIO.ViewModels.Topography_VMs
{
    public class XSEC_From_TIN_VM
    {
        // No control of the window sets the scales, so the sections are drawn at true scale.
        public XSEC_From_TIN_VM(List<string> alignments, List<string> tins)
        {
            HorizontalScale = VerticalScale = 1.0;
        }
        public XSEC_From_TIN_VM(List<string> alignments, List<TinDataset> tins)
        {
            HorizontalScale = VerticalScale = 1.0;
        }
        public string Align { get; set; }
        public string CSVposPath { get; set; }
        public Action CloseAction { get; set; }
        public bool DrawGrid { get; set; }
        public bool ExportCSV { get; set; }
        public double HorizontalScale { get; set; }
        public PlotDirection PlotDirection { get; set; }
        public string ReportFilePath { get; set; }
        /// <summary>
        /// Format code passed to Gen.FormatStation along with the station rounded to a whole
        /// number.
        /// </summary>
        public int StationFormat { get; set; }
        public string StationPrefix { get; set; }
        public string StationSuffix { get; set; }
        /// <summary>
        /// Passed as the available flag when each section builds its offset points.
        /// </summary>
        public bool TXTNameOffset { get; set; }
        public string TextStyle { get; set; }
        public double VerticalScale { get; set; }
        public List<ObjectId> _TINIds { get; set; }
        public List<XSECLINE> _XSECLINEs { get; set; }
        /// <summary>
        /// The elevation report is written only when this is true and ReportFilePath is not empty.
        /// </summary>
        public bool isNormalExtents { get; set; }
        public string l_TN_Style { get; set; }
    }
}
