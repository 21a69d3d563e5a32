/*
 * Holds the settings a WPF view binds to when section lines are drawn along a chosen alignment,
 * and raises PropertyChanged for every property change. The constructor fills the defaults from
 * ResourceConstants and name pieces from StringTable, lists the alignment names and selects the
 * first one. Selecting an alignment name recomputes the polyline id, its length, the start
 * chainage and the layer and group names built from that name. Setting the interval, corridor
 * width or side widths can change the OK and Preview flags. The command closes the view through
 * CloseAction and then passes this object to CrossSectionDrawer.DrawSectionLines.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using wpf = global::System.Windows.Media;
using Teigha.Colors;
using CYLAVIO.Models.Topography;
namespace Singletons
{
	internal class AlignmentViewModel : INotifyPropertyChanged
	{
		/// <summary>
		/// Replaced by the constructor's argument. Start-chainage lookups search it for the first
		/// alignment whose Name matches, so a duplicated name always resolves to the earlier entry.
		/// </summary>
		public List<Alignment> Alignments = new List<Alignment>();
		private string _xlnGroup;
		private double _th;
		private string _xlineLayer;
		private string _xlineTextLayer;
		private ObservableCollection<string> _alNames;
		private wpf.SolidColorBrush _colorBrush;
		private wpf.SolidColorBrush _colorTextBrush;
		/// <summary>
		/// Kept next to its brush: the brush is for WPF display, and this CAD colour value is the
		/// one handed on with the view model.
		/// </summary>
		private Teigha.Colors.Color _acColor;
		private Teigha.Colors.Color _acTextColor;
		private string _selAlignementName;
		private ICommand _clickXlnCommand;
		private bool _okEnable;
		private bool _previewEnable;
		private double _lengthOfAlignment1;
		private double _startChainage;
		private double _interval;
		private double _corridorWidth;
		private double _leftWidth;
		private double _rightWidth;
		/// <summary>
		/// Set by the selAlignementName setter from CrossSectionDrawer.GetPolylineId, and read back
		/// through getPolygonId.
		/// </summary>
		private Teigha.DatabaseServices.ObjectId _polygonId;
		private bool _bFix;
		private bool _bVariable;
		private bool _annotate;

		public AlignmentViewModel(List<Alignment> alignments)
		{
			// Interval and CorrdorWidth go through their setters, which may change the OK and
			// Preview flags. OkEnable is assigned right after, so its resource value replaces
			// whatever those setters left in it.
			Interval = ResourceConstants.ReadDouble(51484);
			CorrdorWidth = ResourceConstants.ReadDouble(51492);
			OkEnable = ResourceConstants.ReadInt32(51500) != 0;
			Alignments = alignments;
			AL_Names = new ObservableCollection<string>();
			foreach ( Alignment alignment in alignments )
			{
				AL_Names.Add(alignment.Name);
			}
			// alignments must hold at least one entry, because First throws on an empty
			// collection. Assigning through the property runs the whole setter, so the polyline
			// id, length, start chainage, layer names and group are all computed here.
			selAlignementName = AL_Names.First();
			// These three lines repeat what the selAlignementName setter has just stored. This
			// time they go through the public setters, so each one raises its notification again.
			xlineLayer = StringTable.ReadInternedString(100023) + selAlignementName;
			xlineTextLayer = StringTable.ReadInternedString(100036) + selAlignementName;
			xlnGroup = selAlignementName + StringTable.ReadInternedString(100086);
			annotate = ResourceConstants.ReadInt32(51504) != 0;
			// LeftWidth and RightWidth are set after OkEnable, so a width below its threshold can
			// still switch OK and Preview off during construction.
			LeftWidth = ResourceConstants.ReadDouble(51508);
			RightWidth = ResourceConstants.ReadDouble(51516);
			bFix = ResourceConstants.ReadInt32(51524) != 0;
			bVariable = ResourceConstants.ReadInt32(51528) != 0;
			// Repeats the lookup the setter already did, so startChainage is reassigned the value
			// it already holds.
			startChainage = Alignments.Where((Alignment align) => align.Name == _selAlignementName).FirstOrDefault().startChainage;
			Teigha.Colors.Color conColor;
			// The colour method and the index both come from resource integers. The brush is
			// converted from this same colour, so the displayed brush and acColor describe one
			// colour.
			conColor = Teigha.Colors.Color.FromColorIndex((ColorMethod)ResourceConstants.ReadInt32(51532), (short)ResourceConstants.ReadInt32(51536));
			colorBrush = TeighaColorConverter.ToSolidColorBrush(conColor);
			acColor = conColor;
			// The text colour is built the same way as the line colour, from its own pair of
			// resource integers.
			Teigha.Colors.Color conColor2 = Teigha.Colors.Color.FromColorIndex((ColorMethod)ResourceConstants.ReadInt32(51540), (short)ResourceConstants.ReadInt32(51544));
			colorTextBrush = TeighaColorConverter.ToSolidColorBrush(conColor2);
			acTextColor = conColor2;
			TH = ResourceConstants.ReadDouble(51548);
		}

		public string xlnGroup
		{
			get
			{
				return this._xlnGroup;
			}
			set
			{
				this._xlnGroup = value;
				this.RaisePropertyChanged(
				StringTable.ReadInternedString(99866));
			}
		}

		public double TH
		{
			get
			{
				return this._th;
			}
			set
			{
				this._th = value;
				this.RaisePropertyChanged(
				StringTable.ReadInternedString(96820));
			}
		}

		public string xlineLayer
		{
			get
			{
				return this._xlineLayer;
			}
			set
			{
				this._xlineLayer = value;
				this.RaisePropertyChanged(
				StringTable.ReadInternedString(99883));
			}
		}

		public string xlineTextLayer
		{
			get
			{
				return this._xlineTextLayer;
			}
			set
			{
				this._xlineTextLayer = value;
				this.RaisePropertyChanged(
				StringTable.ReadInternedString(99904));
			}
		}

		public ObservableCollection<string> AL_Names
		{
			get
			{
				return this._alNames;
			}
			set
			{
				this._alNames = value;
				this.RaisePropertyChanged(
				StringTable.ReadInternedString(95367));
			}
		}
		public wpf.SolidColorBrush colorBrush
		{
			get
			{
				return this._colorBrush;
			}
			set
			{
				this._colorBrush = value;
				this.RaisePropertyChanged(
				StringTable.ReadInternedString(99935));
			}
		}

		public wpf.SolidColorBrush colorTextBrush
		{
			get
			{
				return this._colorTextBrush;
			}
			set
			{
				this._colorTextBrush = value;
				this.RaisePropertyChanged(
				StringTable.ReadInternedString(99956));
			}
		}

		public Teigha.Colors.Color acColor
		{
			get
			{
				return this._acColor;
			}
			set
			{
				this._acColor = value;
				this.RaisePropertyChanged(
				StringTable.ReadInternedString(99985));
			}
		}

		public Teigha.Colors.Color acTextColor
		{
			get
			{
				return this._acTextColor;
			}
			set
			{
				this._acTextColor = value;
				this.RaisePropertyChanged(
				StringTable.ReadInternedString(100000));
			}
		}

		public string selAlignementName
		{
			get
			{
				return this._selAlignementName;
			}
			set
			{
				this._selAlignementName = value;
				this.RaisePropertyChanged(
				StringTable.ReadInternedString(95428));
				// Order matters here: the polyline id must be fetched from the name before its
				// length is measured from that id.
				this._polygonId = CrossSectionDrawer.GetPolylineId(
				_selAlignementName);
				this.RaisePropertyChanged(
				StringTable.ReadInternedString(95463));
				// This goes through the lengthOfAlignment1 setter, so its notification fires once
				// there and once more on the next line.
				this.lengthOfAlignment1 = CrossSectionDrawer.GetPolylineLength(
				_polygonId);
				this.RaisePropertyChanged(
				StringTable.ReadInternedString(93761));
				// The remaining values are written straight to their backing fields, so each one
				// is followed by a manual raise.
				this._startChainage = Alignments.Where((Alignment align) => align.Name == _selAlignementName).FirstOrDefault().startChainage;
				this.RaisePropertyChanged(
				StringTable.ReadInternedString(95488));
				this._xlineLayer = StringTable.ReadInternedString(100023) + _selAlignementName;
				this.RaisePropertyChanged(
				StringTable.ReadInternedString(99883));
				this._xlineTextLayer = StringTable.ReadInternedString(100036) + selAlignementName;
				this.RaisePropertyChanged(
				StringTable.ReadInternedString(100057));
				this._xlnGroup = selAlignementName + StringTable.ReadInternedString(100086);
				this.RaisePropertyChanged(
				StringTable.ReadInternedString(99866));
			}
		}

		public ICommand ClickXLNCommand
		{
			get
			{
				ICommand result;
				// The command is built once on first read and cached, so every binding gets the
				// same RelayCommand, which calls OnClickXln.
				if ((result = this._clickXlnCommand) == null)
				{
					result = (this._clickXlnCommand = new RelayCommand(new Action<object>(this.OnClickXln)));
				}
				return result;
			}
		}

		/// <summary>
		/// Must be assigned by the view before the command runs, because OnClickXln invokes it
		/// without a null check.
		/// </summary>
		public Action CloseAction { get; set; }

		public bool OkEnable
		{
			get
			{
				return this._okEnable;
			}
			set
			{
				this._okEnable = value;
				this.RaisePropertyChanged(
				StringTable.ReadInternedString(94977));
			}
		}

		public bool PreviewEnable
		{
			get
			{
				return this._previewEnable;
			}
			set
			{
				this._previewEnable = value;
				this.RaisePropertyChanged(
				StringTable.ReadInternedString(100103));
			}
		}

		public double lengthOfAlignment1
		{
			get
			{
				return this._lengthOfAlignment1;
			}
			set
			{
				this._lengthOfAlignment1 = value;
				this.RaisePropertyChanged(
				StringTable.ReadInternedString(93761));
			}
		}

		public double startChainage
		{
			get
			{
				return this._startChainage;
			}
			set
			{
				this._startChainage = value;
				this.RaisePropertyChanged(
				StringTable.ReadInternedString(95488));
			}
		}

		public double Interval
		{
			get
			{
				return this._interval;
			}
			set
			{
				this._interval = value;
				this.RaisePropertyChanged(
				StringTable.ReadInternedString(96868));
				// The test "interval greater than threshold" is turned into 1 or 0 and compared
				// with a resource integer. Only on a match are the OK and Preview flags
				// overwritten from resource values. Otherwise they keep their earlier state, and
				// nothing here switches them back.
				if ((!(this._interval <= ResourceConstants.ReadDouble(51412)) ? 1 : 0) == ResourceConstants.ReadInt32(51420))
				{
					this._okEnable = ResourceConstants.ReadInt32(51424) != 0;
					this.RaisePropertyChanged(
					StringTable.ReadInternedString(94977));
					this._previewEnable = ResourceConstants.ReadInt32(51428) != 0;
					this.RaisePropertyChanged(
					StringTable.ReadInternedString(100103));
				}
			}
		}

		public double CorrdorWidth
		{
			get
			{
				return this._corridorWidth;
			}
			set
			{
				this._corridorWidth = value;
				this.RaisePropertyChanged(
				StringTable.ReadInternedString(100130));
				// Same pattern as Interval, with its own threshold, comparison integer and flag
				// values.
				if ((!(this._corridorWidth <= ResourceConstants.ReadDouble(51432)) ? 1 : 0) == ResourceConstants.ReadInt32(51440))
				{
					this._okEnable = ResourceConstants.ReadInt32(51444) != 0;
					this.RaisePropertyChanged(
					StringTable.ReadInternedString(94977));
					this._previewEnable = ResourceConstants.ReadInt32(51448) != 0;
					this.RaisePropertyChanged(
					StringTable.ReadInternedString(100103));
				}
			}
		}

		public double LeftWidth
		{
			get
			{
				return this._leftWidth;
			}
			set
			{
				this._leftWidth = value;
				this.RaisePropertyChanged(
				StringTable.ReadInternedString(100155));
				// A plain less-than test is used here. A width below the threshold sets both flags
				// from resources, while a width at or above it leaves them unchanged.
				if (this._leftWidth < ResourceConstants.ReadDouble(51452))
				{
					this._okEnable = ResourceConstants.ReadInt32(51460) != 0;
					this.RaisePropertyChanged(
					StringTable.ReadInternedString(94977));
					this._previewEnable = ResourceConstants.ReadInt32(51464) != 0;
					this.RaisePropertyChanged(
					StringTable.ReadInternedString(100103));
				}
			}
		}

		public double RightWidth
		{
			get
			{
				return this._rightWidth;
			}
			set
			{
				this._rightWidth = value;
				this.RaisePropertyChanged(
				StringTable.ReadInternedString(100174));
				// Same rule as LeftWidth, with the right side's own threshold and flag values.
				if (this._rightWidth < ResourceConstants.ReadDouble(51468))
				{
					this._okEnable = ResourceConstants.ReadInt32(51476) != 0;
					this.RaisePropertyChanged(
					StringTable.ReadInternedString(94977));
					this._previewEnable = ResourceConstants.ReadInt32(51480) != 0;
					this.RaisePropertyChanged(
					StringTable.ReadInternedString(100103));
				}
			}
		}

		/// <summary>
		/// Setting this stores a new id and raises its notification, but it does not recompute
		/// lengthOfAlignment1; only the selAlignementName setter does that.
		/// </summary>
		public Teigha.DatabaseServices.ObjectId getPolygonId
		{
			get
			{
				return this._polygonId;
			}
			set
			{
				this._polygonId = value;
				this.RaisePropertyChanged(
				StringTable.ReadInternedString(95463));
			}
		}

		public bool bFix
		{
			get
			{
				return this._bFix;
			}
			set
			{
				this._bFix = value;
				this.RaisePropertyChanged(
				StringTable.ReadInternedString(100195));
			}
		}

		public bool bVariable
		{
			get
			{
				return this._bVariable;
			}
			set
			{
				this._bVariable = value;
				this.RaisePropertyChanged(
				StringTable.ReadInternedString(100204));
			}
		}

		public bool annotate
		{
			get
			{
				return this._annotate;
			}
			set
			{
				this._annotate = value;
				this.RaisePropertyChanged(
				StringTable.ReadInternedString(100223));
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
		{
			// The handler is copied to a local so the null check and the call see the same
			// delegate even if a subscriber detaches in between. Every call in this class passes
			// an explicit name, so the CallerMemberName default is never used here.
			PropertyChangedEventHandler propertyChangedEventHandler = this.PropertyChanged;
			if (propertyChangedEventHandler != null)
			{
				PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
				propertyChangedEventHandler(this, e);
			}
		}

		public void OnClickXln(object parameter)
		{
			// The view is closed before drawing starts, and DrawSectionLines then reads all its
			// settings from this object.
			CloseAction();
			CrossSectionDrawer.DrawSectionLines(this);
		}
	}
}
