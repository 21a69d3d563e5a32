/*
 * Holds one TIN surface for display: its name, elevation range, triangle and point counts, a
 * TinStatistics object and a table of localized label and value pairs that a view binds to. Each
 * constructor fills the statistics from a different source (a face list, a bare elevation range,
 * or a lookup by name) and builds the table from them. SaveChanges reads the statistics again by
 * name, and NotifyChanged copies them into the bound properties and rebuilds the table. Most
 * setters raise PropertyChanged only when the value changes, and a visibility toggle command also
 * writes a shared flag.
 */
using CYLAVIO.Globals;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Input;
using Singletons;



namespace CYLAVIO.Models.Topography
{
	/// <summary>
	/// Views bound to an instance refresh through PropertyChanged; the face list passed to a
	/// constructor is only used for statistics and is not stored in TriFaces.
	/// </summary>
	public class TinDataset : INotifyPropertyChanged
	{

		public TinDataset() 
		{
			// The command field is readonly, so every constructor must create it; a constructor
			// that skipped this would leave ToggleVisibilityCommand null.
			_ToggleVisibilityCommand = new RelayCommand(_ => ToggleVisibility());
		}


		public TinDataset(string s, List<TriFace> _tris)
		{
			this.Name = s;
			// Only the elevation range is copied into minZ and maxZ here, so NumberOfTriangles and
			// NumberOfPoints stay zero until NotifyChanged runs.
			this.stats = new CYLAVIO.Helpers.TinStatistics(_tris);
			this.minZ = this.stats.MinZ;
			this.maxZ = this.stats.MaxZ;

			string s_mean = CYLAVIO.Globals.LOC.LOC.GetString("Tin_Mean");
			string s_max = CYLAVIO.Globals.LOC.LOC.GetString("Tin_MaxZ");
			string s_min = CYLAVIO.Globals.LOC.LOC.GetString("Tin_MinZ");
			string s_tris = CYLAVIO.Globals.LOC.LOC.GetString("Tin_Triangles");
			string s_pts = CYLAVIO.Globals.LOC.LOC.GetString("Tin_Points");
			string s_kurt = CYLAVIO.Globals.LOC.LOC.GetString("Tin_Kurtosis");

			// Five rows in the order max, min, mean, triangles, points; values use the default
			// ToString, so a Z of 1234.567 shows all its digits until setStatisticsData reformats
			// it.
			this.TinStatisticsData = new ObservableCollection<KeyValuePair<string, string>>(new List<KeyValuePair<string, string>>
			{
				new KeyValuePair<string, string>(s_max, this.stats.MaxZ.ToString()),
				new KeyValuePair<string, string>(s_min, this.stats.MinZ.ToString()),
				new KeyValuePair<string, string>(s_mean, this.stats.Mean.ToString()),
				new KeyValuePair<string, string>(s_tris, this.stats.NumberOfTriangles.ToString()),
				new KeyValuePair<string, string>(s_pts, this.stats.NumberOfPoints.ToString())
			});




			_ToggleVisibilityCommand = new RelayCommand(_ => ToggleVisibility());
		}



		public TinDataset(string s, double minz, double maxz)
		{
			this.Name = s;
			// Built from a range alone, so the table below carries only the three elevation rows
			// and no counts.
			this.stats = new CYLAVIO.Helpers.TinStatistics(minz, maxz);
			this.minZ = this.stats.MinZ;
			this.maxZ = this.stats.MaxZ;
			TinStatisticsData = new ObservableCollection<KeyValuePair<string, string>>(new List<KeyValuePair<string, string>>
			{
				new KeyValuePair<string, string>(CYLAVIO.Globals.LOC.LOC.GetString("Tin_MaxZ"), this.stats.MaxZ.ToString()),
				new KeyValuePair<string, string>(CYLAVIO.Globals.LOC.LOC.GetString("Tin_MinZ"), this.stats.MinZ.ToString()),
				new KeyValuePair<string, string>(CYLAVIO.Globals.LOC.LOC.GetString("Tin_Mean"), this.stats.Mean.ToString()),
			});
			_ToggleVisibilityCommand = new RelayCommand(_ => ToggleVisibility());
		}





		public TinDataset(string s)
		{
			this.Name = s;
			// Statistics are looked up by the surface name, the same source ReadStatistics uses.
			this.stats = new CYLAVIO.Helpers.TinStatistics(s);
			this.minZ = this.stats.MinZ;
			this.maxZ = this.stats.MaxZ;
			TinStatisticsData = new ObservableCollection<KeyValuePair<string, string>>(new List<KeyValuePair<string, string>>
			{
				new KeyValuePair<string, string>(CYLAVIO.Globals.LOC.LOC.GetString("Tin_MaxZ"), this.stats.MaxZ.ToString()),
				new KeyValuePair<string, string>(CYLAVIO.Globals.LOC.LOC.GetString("Tin_MinZ"), this.stats.MinZ.ToString()),
				new KeyValuePair<string, string>(CYLAVIO.Globals.LOC.LOC.GetString("Tin_Mean"), this.stats.Mean.ToString()),
			});
			_ToggleVisibilityCommand = new RelayCommand(_ => ToggleVisibility());
		}





		private string _Guid;
		
		/// <summary>
		/// Unlike most setters here, this one raises PropertyChanged even when the value is
		/// unchanged.
		/// </summary>
		public string Guid
		{
			get { return _Guid; }
			set { _Guid = value; OnPropertyChanged(); }
		}

		private string _Name;
		public string Name
		{
			get => _Name;
			set { if (_Name != value) { _Name = value; OnPropertyChanged(); } }
		}


		private string _Description;
		public string Description
		{
			get => _Description;
			set { if (_Description != value) { _Description = value; OnPropertyChanged(); } }
		}



		private double _minZ;
		public double minZ
		{
			get => _minZ;

			set
			{
				// The comparison skips redundant notifications; since NaN never equals itself,
				// assigning NaN raises the event each time.
				if (_minZ != value)
				{
					_minZ = value;
					OnPropertyChanged();
				}
			}
		}



		private double _maxZ;
		public double maxZ
		{
			get => _maxZ;

			set
			{
				if (_maxZ != value)
				{
					_maxZ = value;
					OnPropertyChanged();
				}
			}
		}




		private int _NumberOfTriangles;
		public int NumberOfTriangles
		{
			get => _NumberOfTriangles;

			set
			{
				if (_NumberOfTriangles != value)
				{
					_NumberOfTriangles = value;
					OnPropertyChanged();
				}
			}
		}






		private int _NumberOfPoints;
		public int NumberOfPoints
		{
			get => _NumberOfPoints;

			set
			{
				if (_NumberOfPoints != value)
				{
					_NumberOfPoints = value;
					OnPropertyChanged();
				}
			}
		}








		private int _dIndex;
		public int dIndex
		{
			get => _dIndex;

			set
			{
				if (_dIndex != value)
				{
					_dIndex = value;
					OnPropertyChanged();
				}
			}
		}







		private ObservableCollection<KeyValuePair<string, string>> _TinStatisticsData;
		public ObservableCollection<KeyValuePair<string, string>> TinStatisticsData
		{
			get => _TinStatisticsData;

			set
			{
				// Compared by reference: setStatisticsData always assigns a new collection, so
				// rebuilding the table always notifies even when the rows are identical.
				if (_TinStatisticsData != value)
				{
					_TinStatisticsData = value;
					OnPropertyChanged();
				}
			}
		}






		private bool _Visible;
		public bool Visible
		{
			get => _Visible;

			set
			{
				if (_Visible != value)
				{
					_Visible = value;
					OnPropertyChanged();
				}
			}
		}




		/// <summary>
		/// Reached through ToggleVisibilityCommand, which ignores its parameter.
		/// </summary>
		private void ToggleVisibility()
		{
			// Flip the boolean value
			Visible = Visible == true ? false : true;
			// The shared flag holds the state of whichever dataset was toggled last, not of every
			// dataset.
			Globals.SharedProperties.FormTINStatView = Visible;
		}






		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _LayerName;
		/// <summary>
		/// This, TriFaces, classifier and NumOfClasses raise no PropertyChanged, so a bound view
		/// does not see later changes to them.
		/// </summary>
		public string LayerName
		{
			get => _LayerName;
			set { _LayerName = value; }
		}



		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private System.Collections.Generic.List<TriFace> _TriFaces;
		public System.Collections.Generic.List<TriFace> TriFaces
		{
			get => _TriFaces;
			set { _TriFaces = value; }
		}



		private CYLAVIO.Helpers.TinStatistics _stats;
		public CYLAVIO.Helpers.TinStatistics stats
		{
			get { return _stats; }
			// Raises a change named stats; the Statistics alias sets through here, so listeners
			// see stats, not Statistics.
			set { _stats = value; OnPropertyChanged(); }
		}


		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly ICommand _ToggleVisibilityCommand;
		public ICommand ToggleVisibilityCommand => _ToggleVisibilityCommand;




		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _classifier;
		public int classifier
        {
			get => _classifier;
			set { _classifier = value; }
        }




		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int _NumOfClasses;
		public int NumOfClasses
		{
			get => _NumOfClasses;
			set { _NumOfClasses = value; }
		}




		public void setStatisticsData()
		{

			string s_mean = CYLAVIO.Globals.LOC.LOC.GetString("Tin_Mean");
			string s_max = CYLAVIO.Globals.LOC.LOC.GetString("Tin_MaxZ");
			string s_min = CYLAVIO.Globals.LOC.LOC.GetString("Tin_MinZ");
			string s_tris = CYLAVIO.Globals.LOC.LOC.GetString("Tin_Triangles");
			string s_pts = CYLAVIO.Globals.LOC.LOC.GetString("Tin_Points");
			string s_kurt = CYLAVIO.Globals.LOC.LOC.GetString("Tin_Kurtosis");

			// Replaces the whole table rather than editing rows; Z values use N2, two decimals
			// with group separators in the current culture, so 1234.567 becomes 1,234.57 under an
			// English culture.
			this.TinStatisticsData = new ObservableCollection<KeyValuePair<string, string>>(new List<KeyValuePair<string, string>>
			{
				new KeyValuePair<string, string>(s_max, this.stats.MaxZ.ToString("N2")),
				new KeyValuePair<string, string>(s_min, this.stats.MinZ.ToString("N2")),
				new KeyValuePair<string, string>(s_mean, this.stats.Mean.ToString("N2")),
				new KeyValuePair<string, string>(s_tris, this.stats.NumberOfTriangles.ToString()),
				new KeyValuePair<string, string>(s_pts, this.stats.NumberOfPoints.ToString()),
			});
		}







		/// <summary>The name the TIN's faces carry in the drawing, by which the TIN commands find it.</summary>
		public string drawingFile => Name;

		/// <summary>
		/// DisplayName, AName, drawingFile, GetSourceFile and GetTinEntityVertices all return Name,
		/// so renaming the dataset also changes the key used to find its faces in the drawing.
		/// </summary>
		public string DisplayName => Name;

		/// <summary>The statistics under the name the manager window uses.</summary>
		public CYLAVIO.Helpers.TinStatistics Statistics
		{
			get => stats;
			set => stats = value;
		}

		/// <summary>Reads again the statistics of the TIN of that name from the drawing.</summary>
		public static CYLAVIO.Helpers.TinStatistics ReadStatistics(string name) => new CYLAVIO.Helpers.TinStatistics(name);

		/// <summary>Shows the statistics read last: the elevation range and the statistics table.</summary>
		public void NotifyChanged()
		{
			// Copies from stats through the guarded setters, so only changed values notify; the
			// table is then rebuilt regardless.
			minZ = stats.MinZ;
			maxZ = stats.MaxZ;
			NumberOfTriangles = stats.NumberOfTriangles;
			NumberOfPoints = stats.NumberOfPoints;
			setStatisticsData();
		}

		public int TinType { get; set; }

		public bool IsBeingRedefined { get; set; }

		public bool NoCrossover { get; set; }

		public List<int> ElevationColors { get; set; }

		public int ColorIndex { get; set; }

		public Teigha.DatabaseServices.Handle Handle { get; set; }

		/// <summary>The key by which the TIN edits find the surface's faces and metadata.</summary>
		public string GetTinEntityVertices() => drawingFile;

		/// <summary>The surface name, from which a clipped or packed copy is named.</summary>
		public string GetSourceFile() => Name;

		/// <summary>The ids of the surface's faces in the drawing.</summary>
		public Teigha.DatabaseServices.ObjectIdCollection Faces => CYLAVIO.Helpers.Tin_Helper.getTriangleIds(drawingFile);

		/// <summary>
		/// Each call queries the drawing again through Tin_Helper, since Faces is computed on every
		/// get and not cached.
		/// </summary>
		public Teigha.DatabaseServices.ObjectIdCollection GetTinFacesObjectIds() => Faces;

		public string AName => Name;

		/// <summary>Reads the statistics again after an edit and shows them.</summary>
		public void SaveChanges()
		{
			// Order matters: NotifyChanged copies from stats, so it must run after the new
			// statistics are read.
			stats = ReadStatistics(Name);
			NotifyChanged();
		}

		/// <summary>New faces with the same three corners, so the copy shares no object with the list.</summary>
		public static List<TriFace> CloneFaces(List<TriFace> faces) => faces.ConvertAll(f => new TriFace(f.Vertex1, f.Vertex2, f.Vertex3));

		/// <summary>
		/// Wraps the polyline in an SP_Polyline; no state of this dataset is read or changed.
		/// </summary>
		public static CYLAVIO.Models.Cadaster.SP_Polyline GetBreaklineFromPolyline(Teigha.DatabaseServices.Polyline pl) => new CYLAVIO.Models.Cadaster.SP_Polyline(pl);

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// CallerMemberName supplies the calling property's name, and the null-conditional call
		/// does nothing when there are no subscribers.
		/// </summary>
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}







}
