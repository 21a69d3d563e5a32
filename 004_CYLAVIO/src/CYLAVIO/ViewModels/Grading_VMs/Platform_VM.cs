/*
 * A view model holding the settings for building a platform surface from a TIN: the triangles and
 * boundary points it is given, elevation figures, cut and fill slopes, a flat Z level, and the
 * output layer and surface file name. The constructor fills every default from the TIN metadata
 * and the triangle count. Most setters raise PropertyChanged only when the value really changes,
 * with doubles compared within AutoCADExtensions.Tolerance. The text form of the flat Z is parsed
 * into its numeric twin on each edit. The OK command calls CloseAction, so a host must assign
 * CloseAction before that command can run.
 */
using CommandHandler = Singletons.RelayCommand;
using CYLAVIO.Enums;
using CYLAVIO.Helpers;
using CYLAVIO.Helpers.TinMetadataHelper;
using CYLAVIO.Models.Cadaster;
using CYLAVIO.Models.Topography;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace CYLAVIO.ViewModels.Grading_VMs
{
    public class Platform_VM : INotifyPropertyChanged
    {
        /// <summary>
        /// Never null after construction, because a null argument is replaced by an empty list.
        /// </summary>
        public readonly List<TriFace> _tris;
        public readonly Teigha.DatabaseServices.ObjectId _plineId;
        /// <summary>
        /// The order matters: elevations must be set before AvgElevation is copied into
        /// FlatZElevation and FlatZElevationText, and Metadata must be set before TinName and
        /// TinSurfaceName are derived from its InputFileName.
        /// </summary>
        public Platform_VM(List<TriFace> trisInsideOrIntersecting, Teigha.Geometry.Point3dCollection pnts, bool is3dPoly, TinMetadata md)
        {
            _tris = trisInsideOrIntersecting ?? new List<TriFace>();

            this.Metadata = md;

            this.TinName = Converters.Pathconverter.Path2SName(md.InputFileName, RoadSearchStringContainer.tinExtension);
            this.Points = pnts;

            // Above 20000 triangles the elevations come from the metadata fields; otherwise all
            // three stay 0. For example, XMine 10 and XMaxe 30 give an average of 20, which then
            // becomes the default flat Z.
            if (_tris.Count > 20000)
            {
                this.MinElevation = md.XMine;
                this.MaxElevation = md.XMaxe;
                this.AvgElevation = (this.MinElevation + this.MaxElevation) / 2;
            }
            else
            {
                // The backing fields already start at 0, so these calls fall inside the tolerance
                // and raise no change events.
                this.MinElevation = 0;
                this.MaxElevation = 0;
                this.AvgElevation = 0;
            }

            this.Is3dPolyline = is3dPoly;
            double d1 = this.AvgElevation;
            this.FlatZElevation = d1;
            // Written in the current culture; the FlatZElevationText setter parses it back, trying
            // the invariant culture first and then the current one.
            this.FlatZElevationText = d1.ToString(CultureInfo.CurrentCulture);
            this.FillSlope = 6.0;
            this.CutSlope = 4.0;
            this._createNewTin = true;
            this.LayerName = RoadSearchStringContainer.cadPlatformDidLayerName;
            // The output surface is a file named "Platform" with the TIN extension, placed in the
            // same directory as the input TIN.
            this.TinSurfaceName = Path.ChangeExtension(Path.Combine(Path.GetDirectoryName(this.Metadata.InputFileName), "Platform"), RoadSearchStringContainer.tinExtension);


            cmdOK = new CommandHandler(commandOK);
            cmdPreview = new CommandHandler(PreviewButtonClick);
            cmdRetake = new CommandHandler(RetakeButtonClick);

        }

        public List<PlatformSurfaceType> PlatFormTypes => _platformTypes;
        private readonly List<PlatformSurfaceType> _platformTypes;

        public TinMetadata Metadata { get; set; }
        public List<TriFace> TriFaces
        {
            get
            {
                return _tris;
            }
        }

        public Teigha.DatabaseServices.ObjectId BoundaryId
        {
            get
            {
                return _plineId;
            }
        }

        private bool _is3dPoly;
        public bool Is3dPolyline
        {
            get
            {
                return _is3dPoly;
            }
            set
            {
                _is3dPoly = value;
                OnPropertyChanged(nameof(Is3dPolyline));
            }
        }

        private PlatformSurfaceType _platformType;
        public PlatformSurfaceType PlatformType
        {
            get => _platformType;
            set
            {
                if (_platformType != value)
                {
                    _platformType = value;
                    OnPropertyChanged(nameof(PlatformType));
                }
            }
        }
        private string _TinName;

        /// <summary>
        /// TinName and the other reference-type setters ignore assignments equal to the current
        /// value, so bindings are not refreshed needlessly.
        /// </summary>
        public string TinName
        {
            get
            {
                return _TinName;
            }

            set
            {
                if (_TinName == value)
                {
                    return;
                }

                _TinName = value;
                OnPropertyChanged("TinName");
            }
        }

        private double zValue;
        public double MinElevation
        {
            get
            {
                return zValue;
            }

            private set
            {
                // Tolerance-based comparison means tiny floating-point differences neither
                // overwrite the stored value nor fire change notifications.
                if (Math.Abs(zValue - value) > AutoCADExtensions.Tolerance)
                {
                    zValue = value;
                    OnPropertyChanged(nameof(MinElevation));
                }
            }
        }

        private double zValue2;
        public double MaxElevation
        {
            get
            {
                return zValue2;
            }
            private set
            {
                if (Math.Abs(zValue2 - value) > AutoCADExtensions.Tolerance)
                {
                    zValue2 = value;
                    OnPropertyChanged(nameof(MaxElevation));
                }
            }
        }

        private double avgElevation;
        public double AvgElevation
        {
            get
            {
                return avgElevation;
            }
            private set
            {
                if (Math.Abs(avgElevation - value) > AutoCADExtensions.Tolerance)
                {
                    avgElevation = value;
                    OnPropertyChanged(nameof(AvgElevation));
                }
            }
        }

        private double normalSlopeToCut;
        public double CutSlope
        {
            get
            {
                return normalSlopeToCut;
            }
            set
            {
                if (Math.Abs(normalSlopeToCut - value) > AutoCADExtensions.Tolerance)
                {
                    normalSlopeToCut = value;
                    OnPropertyChanged(nameof(CutSlope));
                }
            }
        }


        private double normalSlopeToFill;
        public double FillSlope
        {
            get
            {
                return normalSlopeToFill;
            }
            set
            {
                if (Math.Abs(normalSlopeToFill - value) > AutoCADExtensions.Tolerance)
                {
                    normalSlopeToFill = value;
                    OnPropertyChanged(nameof(FillSlope));
                }
            }
        }

        private string flatZElevationText;
        public string FlatZElevationText
        {
            get
            {
                return flatZElevationText;
            }
            // The raw text is always stored, even when it cannot be parsed. FlatZElevation changes
            // only on a successful parse, so invalid input leaves the last good number in place.
            // Its change event fires before the event for the text.
            set
            {
                if (flatZElevationText == value)
                {
                    return;
                }
                flatZElevationText = value;

                if (TryParseFlatZ(value, out double result))
                {
                    FlatZElevation = result;
                }

                OnPropertyChanged(nameof(FlatZElevationText));
            }
        }

        private double flatZElevation;
        public double FlatZElevation
        {
            get
            {
                return flatZElevation;
            }
            set
            {
                if (Math.Abs(flatZElevation - value) > AutoCADExtensions.Tolerance)
                {
                    flatZElevation = value;
                    OnPropertyChanged(nameof(FlatZElevation));
                }
            }
        }

        /// <summary>
        /// Returns true with z = 0 when the text is blank or reads "no input" in any case.
        /// Otherwise it returns the parse result. For example, "  No Input " yields true and 0,
        /// while "abc" yields false.
        /// </summary>
        public bool TryGetFlatZ(out double z)
        {
            z = 0.0;
            return IsEmptyOrNoInput(FlatZElevationText) ? true : TryParseFlatZ(FlatZElevationText, out z);
        }

        /// <summary>
        /// The invariant culture is tried first, so "12.5" is read as 12.5 everywhere. Because
        /// NumberStyles.Float does not allow thousands separators, "12,5" fails the invariant parse
        /// and falls through to the current culture, where a comma decimal separator also yields
        /// 12.5.
        /// </summary>
        private static bool TryParseFlatZ(string input, out double result)
        {
            return double.TryParse(input, NumberStyles.Float | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out result)
                || double.TryParse(input, NumberStyles.Float | NumberStyles.AllowDecimalPoint, CultureInfo.CurrentCulture, out result);
        }

        private static bool IsEmptyOrNoInput(string input)
        {
            // The input is trimmed before the case-insensitive comparison, so padded forms of the
            // placeholder text also count as no input.
            return string.IsNullOrWhiteSpace(input) ? true : string.Equals(input.Trim(), "no input", StringComparison.OrdinalIgnoreCase)
;
        }

        


        private readonly bool _isElevationVarying;
        public bool IsElevationVarying { get 
                                       {
                                           return _isElevationVarying;                                           
                                       } 
        }

        private bool _createNewTin;
        public bool CreateNewSurface
        {
            get
            {
                return _createNewTin;
            }
            set
            {
                if (_createNewTin != value)
                {
                    _createNewTin = value;
                    OnPropertyChanged(nameof(CreateNewSurface));
                }
            }
        }

        private string _layerName;
        public string LayerName
        {
            get { return _layerName; }
            set
            {
                if (_layerName == value)
                {
                    return;
                }

                _layerName = value;
                OnPropertyChanged(nameof(LayerName));
            }
        }

        private string _tinSurfaceName;
        public string TinSurfaceName
        {
            get {
                return _tinSurfaceName;
            }
            set
            {
                if (_tinSurfaceName == value)
                {
                    return;
                }

                _tinSurfaceName = value;
                OnPropertyChanged(nameof(TinSurfaceName));
            }
        }

        private Teigha.Geometry.Point3dCollection _pnts;
        public Teigha.Geometry.Point3dCollection Points
        {
            get
            {
                return _pnts;
            }
            // Unlike the setters above, this one and the drawCL and Polyline setters raise
            // PropertyChanged on every assignment, including unchanged values.
            set
            {
                _pnts = value;
                OnPropertyChanged(nameof(Points));
            }
        }

        private bool _drawCL;
        public bool drawCL
        {
            get
            {
                return _drawCL;
            }
            set
            {
                _drawCL = value;
                OnPropertyChanged(nameof(drawCL));
            }
        }

        private SP_Polyline _spl;
        public SP_Polyline Polyline
        {
            get
            {
                return _spl;
            }
            set
            {
                _spl = value;
                OnPropertyChanged(nameof(Polyline));
            }
        }

        public ICommand cmdOK { get; }
        public ICommand cmdPreview { get; }
        public ICommand cmdRetake { get; }

        private void PreviewButtonClick(object obj) { }
        private void RetakeButtonClick(object obj) { }

        #region Command okHandler
        /// <summary>
        /// Calls CloseAction directly, so it throws if no close action has been assigned.
        /// </summary>
        public void commandOK(object message)
        {
            CloseAction();
        }
        
        #endregion
        #region interface implementation
        public event PropertyChangedEventHandler PropertyChanged;
        public Action CloseAction { get; set; }

        #endregion
        /// <summary>
        /// CallerMemberName fills in the calling property's name when no name is passed, and the
        /// null-conditional invoke skips raising the event when nothing is subscribed.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
