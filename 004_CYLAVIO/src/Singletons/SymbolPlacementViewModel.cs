using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;

using CYLAVIO.Models.Carto;
using CYLAVIO.Settings;
using Teigha.DatabaseServices;

namespace Singletons
{
	// viewModel
	internal partial class SymbolPlacementViewModel : INotifyPropertyChanged
	{
		public SymbolPlacementViewModel()
		{
			selectedSymbol = SYM_Settings.currentSymbol;
			scale = SYM_Settings.scale;
			rotation = SYM_Settings.rotation;
			OnScreen = ResourceConstants.ReadInt32(58032) != 0;
			OnVertex = ResourceConstants.ReadInt32(58036) != 0;
			SelectObjects = ResourceConstants.ReadInt32(58040) != 0;
			blockNames = new ObservableCollection<string>();
			List<string> blocks = DrawingBlockNameLister.GetBlocksList().ToList();
			foreach (string block in blocks)
			{
				blockNames.Add(block);
			}
			if (blockNames.Count > ResourceConstants.ReadInt32(58044))
			{
				selBlock = blockNames.FirstOrDefault();
				AsSymbols = ResourceConstants.ReadInt32(58048) != 0;
			}
			else
			{
				selBlock = StringTable.ReadInternedString(106559);
				AsSymbols = ResourceConstants.ReadInt32(58052) != 0;
			}
			BlocksOptionEnable = blockNames.Count > ResourceConstants.ReadInt32(58056);
			if ((BlocksOptionEnable ? 1 : 0) == ResourceConstants.ReadInt32(58060))
			{
				selBlock = StringTable.ReadInternedString(118397);
			}
			updateMessage();
			PlaceOnScreenOptions = new List<string>
			{
				SlotHolder076.FormatValue(StringTable.ReadInternedString(118428)),
				SlotHolder076.FormatValue(StringTable.ReadInternedString(118451))
			};
			PlacePolylineOptions = new List<string>
			{
				SlotHolder076.FormatValue(StringTable.ReadInternedString(118474)),
				SlotHolder076.FormatValue(StringTable.ReadInternedString(118497)),
				SlotHolder076.FormatValue(StringTable.ReadInternedString(118520))
			};
			SelectedPsoIndex = ResourceConstants.ReadInt32(58064);
			SelectedPpoIndex = ResourceConstants.ReadInt32(58068);
		}
		#region property change
		public event PropertyChangedEventHandler PropertyChanged;
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyname = null)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler == null)
			{
				return;
			}
			handler(this, new PropertyChangedEventArgs(propertyname));
		}
#endregion
		private bool _res;
		public bool Res
		{
			get => _res;
			set
			{
				_res = value;
				OnPropertyChanged();
			}
		}
		// Place On Screen index property
		private int _selectedPsoIndex;
		public int SelectedPsoIndex
		{
			get => _selectedPsoIndex;
			set
			{
				_selectedPsoIndex = value;
				OnPropertyChanged();
			}
		}
		// Place On Screen options property
		private List<string> _placeOnScreenOptions;
		public List<string> PlaceOnScreenOptions
		{
			get => _placeOnScreenOptions;
			set
			{
				_placeOnScreenOptions = value;
				OnPropertyChanged();
			}
		}
		//Place along Polyline index
		private int _selectedPpoIndex;
		public int SelectedPpoIndex
		{
			get => _selectedPpoIndex;
			set
			{
				_selectedPpoIndex = value;
				OnPropertyChanged();
			}
		}
		// Place along Polyline options property
		private List<string> _placePolylineOptions;
		public List<string> PlacePolylineOptions
		{
			get => _placePolylineOptions;
			set
			{
				_placePolylineOptions = value;
				OnPropertyChanged();
			}
		}

		private string _onScreenOption;
		public string OnScreenOption
		{
			get => _onScreenOption;
			set
			{
				_onScreenOption = value;
				OnPropertyChanged();
			}
		}

		//Along Polyline Option property
		private string _alongPolyOption;
		public string AlongPolyOption
		{
			get => _alongPolyOption;
			set
			{
				_alongPolyOption = value;
				OnPropertyChanged();
			}
		}

		// Blocks selection options enabled if any of blocks in the design file present
		private bool _blocksOptionEnable;
		public bool BlocksOptionEnable
		{
			get => _blocksOptionEnable;
			set
			{
				_blocksOptionEnable = value;
				OnPropertyChanged();
			}
		}

		// OK button enablement property 
		private bool _okEnable;
		public bool OkEnable
		{
			get => _okEnable;
			set
			{
				_okEnable = value;
				OnPropertyChanged();
			}
		}

		//Block list property
		private ObservableCollection<string> _blockNames;
		public ObservableCollection<string> blockNames
		{
			get => _blockNames;
			set
			{
				_blockNames = value;
				OnPropertyChanged();
			}
		}

		//AsBlocks property
		private bool _asBlocks;
		public bool AsBlocks
		{
			get => _asBlocks;
			set
			{
				_asBlocks = value;
				OnPropertyChanged();
			}
		}

		//AsSymbols property
		private bool _asSymbols;
		public bool AsSymbols
		{
			get => _asSymbols;
			set
			{
				_asSymbols = value;
				OnPropertyChanged();
			}
		}

		//selBlock property
		private string _selBlock;
		public string selBlock
		{
			get => _selBlock;
			set
			{
				_selBlock = value;
				OnPropertyChanged();
			}
		}

		//selectedSymbol property
		private PointSymbol _selectedSymbol;
		public PointSymbol selectedSymbol
		{
			get => _selectedSymbol;
			set
			{
				_selectedSymbol = value;
				OnPropertyChanged();
				updateMessage();
			}
		}

		//rotation property
		private double _rotation;
		public double rotation
		{
			get => _rotation;
			set
			{
				_rotation = value;
				OnPropertyChanged();
			}
		}

		//lengthMessage property
		private string _lengthMessage;
		public string lengthMessage
		{
			get => _lengthMessage;
			set
			{
				if (_length == ResourceConstants.ReadDouble(57960)) { _lengthMessage = StringTable.ReadInternedString(117981); }
				else { _lengthMessage = StringTable.ReadInternedString(118022) + Math.Round(_length, ResourceConstants.ReadInt32(57968)).ToString() + StringTable.ReadInternedString(118037); }
				OnPropertyChanged();
			}
		}

		//length property
		private double _length;
		public double length
		{
			get => _length;
			set
			{
				_length = value;
				OnPropertyChanged();
				if (_length == ResourceConstants.ReadDouble(57972)) { _lengthMessage = StringTable.ReadInternedString(117981); }
				else { _lengthMessage = StringTable.ReadInternedString(118022) + Math.Round(_length, ResourceConstants.ReadInt32(57980)).ToString() + StringTable.ReadInternedString(118037); }
				OnPropertyChanged(nameof(lengthMessage));
			}
		}

		//scale property
		private double _scale;
		public double scale
		{
			get => _scale;
			set
			{
				_scale = value;
				OnPropertyChanged();
				updateMessage();
			}
		}

		//interval property
		private double _interval;
		public double interval
		{
			get => _interval;
			set
			{
				_interval = value;
				OnPropertyChanged();
			}
		}

		//onScreen property
		private bool _onScreen;
		public bool OnScreen
		{
			get => _onScreen;
			set
			{
				_onScreen = value;
				OnPropertyChanged();
			}
		}

		//onVertex property
		private bool _onVertex;
		public bool OnVertex
		{
			get => _onVertex;
			set
			{
				_onVertex = value;
				OnPropertyChanged();
			}
		}

		//selectObjects property
		private bool _selectObjects;
		public bool SelectObjects
		{
			get => _selectObjects;
			set
			{
				_selectObjects = value;
				OnPropertyChanged();
			}
		}

		//onScreenFixAngle property
		private bool _onScreenFixAngle;
		public bool OnScreenFixAngle
		{
			get => _onScreenFixAngle;
			set
			{
				_onScreenFixAngle = value;
				OnPropertyChanged();
			}
		}

		//onScreenRotate property
		private bool _onScreenRotate;
		public bool OnScreenRotate
		{
			get => _onScreenRotate;
			set
			{
				_onScreenRotate = value;
				OnPropertyChanged();
			}
		}

		//alongPolyline property
		private bool _alongPolyline;
		public bool AlongPolyline
		{
			get => _alongPolyline;
			set
			{
				_alongPolyline = value;
				OnPropertyChanged();
			}
		}

		//rotateAlongPolyline property
		private bool _rotateAlongPolyline;
		public bool RotateAlongPolyline
		{
			get => _rotateAlongPolyline;
			set
			{
				_rotateAlongPolyline = value;
				OnPropertyChanged();
			}
		}

		//FixAlongPolyline property
		private bool _fixAlongPolyline;
		public bool FixAlongPolyline
		{
			get => _fixAlongPolyline;
			set
			{
				_fixAlongPolyline = value;
				OnPropertyChanged();
			}
		}

		//Multiple

		private bool _multiple;
		public bool multiple
		{
			get => _multiple;
			set
			{
				_multiple = value;
				OnPropertyChanged();
			}
		}

        //Polyline id
        private ObjectId _polylineId;
        public ObjectId PolylineId
        {
            get => _polylineId;
            set
            {
                _polylineId = value;
                OnPropertyChanged();
            }
        }
		#region Command property and event
		private ICommand _cmdOK;
		public ICommand cmdOK
		{
			get
			{
				return _cmdOK ?? (_cmdOK = new RelayCommand(new Action<object>(this.ExecuteOk)));
			}
		}

		//Close settings form command
		public Action CloseAction { get; set; }

		//------------------------------------------------
		//If OK button clicked run this function
		public void ExecuteOk(object p)
		{
			//First Check the input data is correct
			if (Res)
			{
				if (selectedSymbol.symbolName == StringTable.ReadInternedString(118333))
				{
					SlotHolder046.ReportError(StringTable.ReadInternedString(118338));
					return;
				}
			}
			//Save last settings
			SYM_Settings.currentSymbol = selectedSymbol;
			var sym = (PointSymbol)p;
			var block = sym.symbolName;
			SYM_Settings.currentSymbol = sym;
			SYM_Settings.rotation = rotation;
			SYM_Settings.scale = scale;
			//Block Name in file
			block = AsBlocks ? selBlock : sym.symbolName;
			BlockLayerSettingSetter.SetBlockLayer(SymbolBlockLayerReader.GetBlockLayer(this));
			//Run command
			//Symbols on screen
			if (OnScreen)
			{
				OnScreenRotate = SelectedPsoIndex == ResourceConstants.ReadInt32(57984);
				SymbolPlacer.InsertScaledBlock(Paths.symbolsDwgFilePath, block, scale, rotation, OnScreenRotate);
				//Symbols on Vertex
			}
			else if (OnVertex)
			{
				SymbolPlacer.PlaceSymbolsAtSelection(Paths.symbolsDwgFilePath, block, scale, rotation);
				//Point symbols along Polyline
			}
			else if (AlongPolyline)
			{
				if ((AsBlocks ? 1 : 0) == ResourceConstants.ReadInt32(57988))
				{
					ObjectId blId = SymbolPlacer.FindBlockId(Paths.symbolsDwgFilePath, block);
				}
				FixAlongPolyline = SelectedPpoIndex == ResourceConstants.ReadInt32(57992);
				if (FixAlongPolyline)
				{
					SymbolPlacer.InsertBlockAlongPolyline(block, scale, rotation);
				}
				else
				{
					SymbolPlacer.InsertBlocksAlongEntity(block, scale, RotateAlongPolyline, rotation);
				}
			}
		}
        public void Reset(){}
		#endregion
	}
}
