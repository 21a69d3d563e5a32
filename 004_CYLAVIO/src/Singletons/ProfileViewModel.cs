/*
 * Holds the settings for building cross-section profiles and exposes them to a bound dialog
 * through property-change notifications. The constructor fills the properties from a Teigha
 * ResultBuffer in one of two stored layouts, and also takes a block id and insertion point and
 * sets VX to 500. Every property setter stores its field and then raises PropertyChanged with that
 * property's name. The OK command, created on first access, passes the whole object to
 * CrossSectionBuilder and picks the export call by ApplyToAll.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Input;
using System;


namespace Singletons
{
	internal class ProfileViewModel : INotifyPropertyChanged
	{
		/// <summary>
		/// Stays null until cmdOK is first read, so later reads of cmdOK return the same
		/// RelayCommand.
		/// </summary>
		private ICommand okCommand;

		private double labelInterval;
		private double cpDistance;
		private ObjectId blockObjectId;
		private Point3d insertionPoint;
		private double vx;
		private string csvPath;
		private double dataInterval;
		private double datumZ;
		private bool applyToAll;
		private bool showGrid;
		private int gridInterval;
		private bool writeCsvFile;
		private bool tabulateData;
		private string titleName;
		private string alignmentName;
		private string chainage;

        /// <summary>
        /// Properties are assigned through their setters, so each one raises PropertyChanged. The
        /// buffer needs at least 9 entries in the suffixed layout and 7 in the plain one, or
        /// indexing throws. A number that does not parse makes Convert throw FormatException, and
        /// the parse follows the current culture.
        /// </summary>
        public ProfileViewModel(ResultBuffer buffer, Point3d insertionPointValue, ObjectId blockIdValue)
        {
            blockId = blockIdValue;
            insPt = insertionPointValue;
            // VX never comes from the buffer, so each new instance starts at 500.
            VX = 500;
            TypedValue[] values = buffer.AsArray();

            // The stored settings come in two layouts, told apart by whether entry 5 is empty.
            // When it is not, entries 2 to 10 each hold "value:suffix" text and only the part
            // before the first colon is used (before the last one for the path in entry 3);
            // entries 0 and 1 are not read here.
            if (values[5].Value.ToString() != "")
            {
                string text = values[3].Value.ToString();
                // The path keeps everything before the last colon, so a drive letter such as
                // the "C:" in "C:\data.csv" survives this layout.
                string[] array = text.Split(new char[] { ':' });
                csvFilePath = text.LastIndexOf(':') >= 0 ? text.Substring(0, text.LastIndexOf(':')) : array[0];
                string s = values[2].Value.ToString();
                string[] array2 = s.Split(new char[] { ':' });
                LabelInterval = Convert.ToDouble(array2[0]);
                string s2 = values[4].Value.ToString();
                string[] array3 = s2.Split(new char[] { ':' });
                cpDist = Convert.ToDouble(array3[0]);
                string s3 = values[5].Value.ToString();
                string[] array4 = s3.Split(new char[] { ':' });
                GridInterval = Convert.ToInt32(array4[0]);
                string s4 = values[6].Value.ToString();
                string[] array5 = s4.Split(new char[] { ':' });
                // The comparison is exact and case-sensitive, so "y:..." or "Yes:..." gives false.
                ShowGrid = (array5[0] == "Y");
                string s5 = values[7].Value.ToString();
                string[] array6 = s5.Split(new char[] { ':' });
                WriteCsvfile = (array6[0] == "Y");
                string s6 = values[8].Value.ToString();
                string[] array7 = s6.Split(new char[] { ':' });
                DatumZ = Convert.ToDouble(array7[0]);

                // Title and alignment are read only when there are at least 11 entries; otherwise
                // they stay null.
                if (values.Length > 10)
                {
                    string s7 = values[9].Value.ToString();
                    string[] array8 = s7.Split(new char[] { ':' });
                    TitleName = array8[0];
                    string s8 = values[10].Value.ToString();
                    string[] array9 = s8.Split(new char[] { ':' });
                    AlignmentName = array9[0];
                }
                // Returning here keeps the plain-layout reads below from overwriting the values
                // just parsed.
                return;
            }
            // In the plain layout, entries 0 to 6 hold bare values in this order: path, label
            // interval, cp distance, grid interval, grid flag, CSV flag, datum Z. A grid interval
            // such as "2.5" fails Convert.ToInt32 and throws.
            csvFilePath = values[0].Value.ToString();
            LabelInterval = Convert.ToDouble(values[1].Value.ToString());
            cpDist = Convert.ToDouble(values[2].Value.ToString());
            GridInterval = Convert.ToInt32(values[3].Value.ToString());
            ShowGrid = (values[4].Value.ToString() == "Y");
            WriteCsvfile = (values[5].Value.ToString() == "Y");
            DatumZ = Convert.ToDouble(values[6].Value.ToString());
            // At least 9 entries are needed to read entries 7 and 8; otherwise TitleName and
            // AlignmentName stay null.
            if (values.Length > 8)
            {
                TitleName = values[7].Value.ToString();
                AlignmentName = values[8].Value.ToString();
            }
        }

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// CallerMemberName fills in the calling property's name. The handler is copied to a local
		/// first, so an unsubscribe between the null check and the call cannot leave a null
		/// delegate to invoke.
		/// </summary>
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChangedEventHandler propertyChangedEventHandler = PropertyChanged;
			if (propertyChangedEventHandler != null)
			{
				propertyChangedEventHandler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		public ICommand cmdOK
		{
			get
			{
				return okCommand ?? (okCommand = new RelayCommand(new Action<object>(HandleOk)));
			}
		}

		public Action CloseAction { get; set; }

		/// <summary>
		/// The parameter is ignored. The builder receives this instance and reads every setting
		/// from it, so all properties must be set before the command runs.
		/// </summary>
		public void HandleOk(object parameter)
        {
            Debug.WriteLine(ShowGrid);
            // True selects ExportAllCrossSections, and false or the default selects
            // ExportCrossSections.
            if (ApplyToAll == true)
                CrossSectionBuilder.ExportAllCrossSections(this);
            else
                CrossSectionBuilder.ExportCrossSections(this);
        }

		public double LabelInterval
		{
			get
			{
				return labelInterval;
			}
			set
			{
				labelInterval = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Comes from entry 4 in the suffixed layout and entry 2 in the plain one.
		/// </summary>
		public double cpDist
		{
			get
			{
				return cpDistance;
			}
			set
			{
				cpDistance = value;
				OnPropertyChanged();
			}
		}

		public ObjectId blockId
		{
			get
			{
				return blockObjectId;
			}
			set
			{
				blockObjectId = value;
				OnPropertyChanged();
			}
		}

		public Point3d insPt
		{
			get
			{
				return insertionPoint;
			}
			set
			{
				insertionPoint = value;
				OnPropertyChanged();
			}
		}

		public double VX
		{
			get
			{
				return vx;
			}
			set
			{
				vx = value;
				OnPropertyChanged();
			}
		}

		public string csvFilePath
		{
			get
			{
				return csvPath;
			}
			set
			{
				csvPath = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// The constructor does not set DataInterval, TabulateData or Chainage, so they keep 0,
		/// false and null until something assigns them.
		/// </summary>
		public double DataInterval
		{
			get
			{
				return dataInterval;
			}
			set
			{
				dataInterval = value;
				OnPropertyChanged();
			}
		}

		public double DatumZ
		{
			get
			{
				return datumZ;
			}
			set
			{
				datumZ = value;
				OnPropertyChanged();
			}
		}

		public bool ApplyToAll
		{
			get
			{
				return applyToAll;
			}
			set
			{
				applyToAll = value;
				OnPropertyChanged();
			}
		}

		public bool ShowGrid
		{
			get
			{
				return showGrid;
			}
			set
			{
				showGrid = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Stored as an int, so the buffer text must be a whole number.
		/// </summary>
		public int GridInterval
		{
			get
			{
				return gridInterval;
			}
			set
			{
				gridInterval = value;
				OnPropertyChanged();
			}
		}

		public bool WriteCsvfile
		{
			get
			{
				return writeCsvFile;
			}
			set
			{
				writeCsvFile = value;
				OnPropertyChanged();
			}
		}

		public bool TabulateData
		{
			get
			{
				return tabulateData;
			}
			set
			{
				tabulateData = value;
				OnPropertyChanged();
			}
		}

		public string TitleName
		{
			get
			{
				return titleName;
			}
			set
			{
				titleName = value;
				OnPropertyChanged();
			}
		}

		public string AlignmentName
		{
			get
			{
				return alignmentName;
			}
			set
			{
				alignmentName = value;
				OnPropertyChanged();
			}
		}

		public string Chainage
		{
			get
			{
				return chainage;
			}
			set
			{
				chainage = value;
				OnPropertyChanged();
			}
		}
	}
}
