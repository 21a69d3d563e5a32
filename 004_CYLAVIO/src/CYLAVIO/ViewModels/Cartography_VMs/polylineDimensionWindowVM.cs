/*
 * Holds the polyline dimension and table settings for a dialog. The settings are copied in from
 * the static LBLUTM_ fields on Cartography_Labeling_Commands when an instance is built, and
 * written back only when the OK command runs. After writing them back, the command closes the
 * window through CloseAction and records this instance as the last used settings. Every property
 * setter raises PropertyChanged with its own name.
 */
using CYLAVIO.Commands;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System;
using System.Windows;
using System.Windows.Input;

namespace CYLAVIO.ViewModels.Cartography_VMs
{
    /// <summary>
    /// Each field is exposed through a property of the same meaning, except that _textHeight and
    /// _textHeightNumber back two different properties.
    /// </summary>
    public class PolylineDimensionTable_VM
    { 
        private int _coordinatesPrecision;
        private int _dimensionPrecision;
        private double _textHeight;
        private bool _InsertTable;
        private bool _linearDim;
        private bool _angularDim;
        private bool _VertexCoords;
        private bool _createDimensions;
        private bool _createAngularDimensions;
        private bool _ShowArea;
        private bool _ShowPerimeter;

        private double _dimRad;
        private double _circleRad;
        private double _textHeightNumber;
        private double _tableScale;

        private ICommand _cmdOK;

        /// <summary>
        /// Copies the current static settings, so each new instance starts from whatever the last
        /// OK command saved. The static cache below also runs this when it is first used.
        /// </summary>
        public PolylineDimensionTable_VM()
        {
            dimRad = Commands.Cartography_Labeling_Commands.LBLUTM_dimRad;
            circleRad = Commands.Cartography_Labeling_Commands.LBLUTM_circleRad;
            textHeight = Commands.Cartography_Labeling_Commands.LBLUTM_dimRad;
            TableScale = Commands.Cartography_Labeling_Commands.LBLUTM_TableScale;

            CoordinatesPrecision = Commands.Cartography_Labeling_Commands.LBLUTM_CoordinatesPrecision;
            DimensionPrecision = Commands.Cartography_Labeling_Commands.LBLUTM_DimensionPrecision;
            // This replaces the value assigned from LBLUTM_dimRad a few lines above. As a result,
            // textHeight starts at the stored LBLUTM_textHeight.
            textHeight = Commands.Cartography_Labeling_Commands.LBLUTM_textHeight;

            CreateDimensions = Commands.Cartography_Labeling_Commands.LBLUTM_CreateDimensions;
            CreateAngularDimensions = Commands.Cartography_Labeling_Commands.LBLUTM_CreateAngularDimensions;

            ShowArea = Commands.Cartography_Labeling_Commands.LBLUTM_ShowArea;
            ShowPerimeter = Commands.Cartography_Labeling_Commands.LBLUTM_ShowPerimeter;

            bVertex = Commands.Cartography_Labeling_Commands.LBLUTM_bVertex;
            bLinearDim = Commands.Cartography_Labeling_Commands.LBLUTM_bLinearDim;
            bAngularDim = Commands.Cartography_Labeling_Commands.LBLUTM_bAngularDim;
            bInsertTable = Commands.Cartography_Labeling_Commands.LBLUTM_bInsertTable;
        }

        /// <summary>
        /// Like every setter here, this stores the value unconditionally and notifies even when it
        /// is unchanged. No range check is made on the precision.
        /// </summary>
        public int CoordinatesPrecision
        {
            get => _coordinatesPrecision;
            set
            {
                _coordinatesPrecision = value;
                OnPropertyChanged(nameof(CoordinatesPrecision));
            }
        }

        public int DimensionPrecision
        {
            get => _dimensionPrecision;
            set
            {
                _dimensionPrecision = value;
                OnPropertyChanged(nameof(DimensionPrecision));
            }
        }

        /// <summary>
        /// This property is separate from textHeight. Neither the constructor nor commandOK reads
        /// or writes it, so its value is not saved to the static settings.
        /// </summary>
        public double TextHeight
        {
            get => _textHeight;
            set
            {
                _textHeight = value;
                OnPropertyChanged(nameof(TextHeight));
            }
        }

        public bool bInsertTable
        {
            get => _InsertTable;
            set
            {
                _InsertTable = value;
                OnPropertyChanged(nameof(bInsertTable));
            }
        }
        public bool bLinearDim
        {
            get => _linearDim;
            set
            {
                _linearDim = value;
                OnPropertyChanged(nameof(bLinearDim));
            }
        }
        public bool bAngularDim
        {
            get => _angularDim;
            set
            {
                _angularDim = value;
                OnPropertyChanged(nameof(bAngularDim));
            }
        }

        public bool bVertex
        {
            get => _VertexCoords;
            set
            {
                _VertexCoords = value;
                OnPropertyChanged(nameof(bVertex));
            }
        }

        public bool CreateDimensions
        {
            get => _createDimensions;
            set
            {
                _createDimensions = value;
                OnPropertyChanged(nameof(CreateDimensions));
            }
        }
        public bool CreateAngularDimensions
        {
            get => _createAngularDimensions;
            set
            {
                _createAngularDimensions = value;
                OnPropertyChanged(nameof(CreateAngularDimensions));
            }
        }
        public bool ShowArea
        {
            get => _ShowArea;
            set
            {
                _ShowArea = value;
                OnPropertyChanged(nameof(ShowArea));
            }
        }
        public bool ShowPerimeter
        {
            get => _ShowPerimeter;
            set
            {
                _ShowPerimeter = value;
                OnPropertyChanged(nameof(ShowPerimeter));
            }
        }

        /// <summary>
        /// This property is loaded from and saved to LBLUTM_dimRad.
        /// </summary>
        public double dimRad {
            get
            {
               return _dimRad;
            }
            set
            {
               _dimRad = value;
               OnPropertyChanged(nameof(dimRad));
            }
        }
        public double circleRad
        {
            get
            {
                return _circleRad;
            }
            set
            {
                _circleRad = value;
                OnPropertyChanged(nameof(circleRad));
            }
        }
        /// <summary>
        /// This property is loaded from and saved to LBLUTM_textHeight.
        /// </summary>
        public double textHeight
        {
            get
            {
                return _textHeightNumber;
            }
            set
            {
                _textHeightNumber = value;
                OnPropertyChanged(nameof(textHeight));
            }

        }
        public double TableScale
        {
            get
            {
                return _tableScale;
            }
            set
            {
                _tableScale = value;
                OnPropertyChanged(nameof(TableScale));
            }
        }

        /// <summary>
        /// The command is created on first access and reused afterwards, so bindings always get the
        /// same instance.
        /// </summary>
        public ICommand cmdOK =>
            _cmdOK ?? (_cmdOK = new Singletons.RelayCommand(commandOK));

        /// <summary>
        /// Copies every loaded setting back to its static field, so later instances and other users
        /// of those fields see the dialog's values.
        /// </summary>
        public void commandOK(object message)
        {
            Commands.Cartography_Labeling_Commands.LBLUTM_dimRad = dimRad;
            Commands.Cartography_Labeling_Commands.LBLUTM_circleRad = circleRad;
            Commands.Cartography_Labeling_Commands.LBLUTM_textHeight = textHeight;
            Commands.Cartography_Labeling_Commands.LBLUTM_TableScale = TableScale;
            Commands.Cartography_Labeling_Commands.LBLUTM_CoordinatesPrecision = CoordinatesPrecision;
            Commands.Cartography_Labeling_Commands.LBLUTM_DimensionPrecision = DimensionPrecision;
            Commands.Cartography_Labeling_Commands.LBLUTM_textHeight = textHeight;
            Commands.Cartography_Labeling_Commands.LBLUTM_CreateDimensions = CreateDimensions;
            Commands.Cartography_Labeling_Commands.LBLUTM_CreateAngularDimensions = CreateAngularDimensions;
            Commands.Cartography_Labeling_Commands.LBLUTM_ShowArea = ShowArea;
            Commands.Cartography_Labeling_Commands.LBLUTM_ShowPerimeter = ShowPerimeter;

            Commands.Cartography_Labeling_Commands.LBLUTM_bVertex = bVertex;
            Commands.Cartography_Labeling_Commands.LBLUTM_bLinearDim = bLinearDim;
            Commands.Cartography_Labeling_Commands.LBLUTM_bAngularDim = bAngularDim;
            Commands.Cartography_Labeling_Commands.LBLUTM_bInsertTable = bInsertTable;

            // CloseAction must be assigned before this command runs, or invoking it throws. In
            // that case the cache below is not updated.
            CloseAction();
            // The cache stores a reference to this instance, not a copy. Later edits to this
            // object are therefore visible through LastUsedSettings.
            PolylineDimensionSettingsCache.LastUsedSettings = this;
        }

        public event PropertyChangedEventHandler PropertyChanged ;
        /// <summary>
        /// The view sets this to close its window; commandOK invokes it.
        /// </summary>
        public Action CloseAction { get; set; }

        /// <summary>
        /// The default argument lets a caller omit the name, but every setter passes it explicitly
        /// with nameof.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
    /// <summary>
    /// The initializer builds an instance from the static settings when the cache is first used.
    /// commandOK then replaces it with each instance whose OK command completes.
    /// </summary>
    public static class PolylineDimensionSettingsCache
    {
        public static PolylineDimensionTable_VM LastUsedSettings { get; set; } = new PolylineDimensionTable_VM();
    }
}
