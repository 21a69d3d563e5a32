/*
 * Holds one alignment from the DWG for a WPF view: its name, length, start chainage, database id
 * and handle. Most setters raise PropertyChanged so that bound controls refresh. The Teigha color
 * in clr is turned into a WPF SolidColorBrush only by setColor, which callers must run after
 * setting clr, because colorBrush is not updated on its own.
 */
using System.ComponentModel;
using System.Windows.Media;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Color = Teigha.Colors.Color;

namespace CYLAVIO.Models.Topography
{
    public class Alignment : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields with the usual casing reversed: field Length backs property length, and
        /// Oid backs oid.
        /// </summary>
        string name;
        double Length;
        double StartChainage;
        ObjectId Oid;
        string Handle;
        Color color;
        SolidColorBrush clrBrush;

        /// <summary>
        /// Leaves Name and handle null, the numbers zero and clr null, so setColor can't run until
        /// clr is assigned.
        /// </summary>
        public Alignment() { }
        public Alignment(string name, double length, ObjectId id)
        {
            Name = name;
            this.length = length;
            this.oid = id;
            // The handle string is taken once here; assigning oid later doesn't refresh it.
            this.handle = id.Handle.ToString();
        }
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged(nameof(Name));
            }
        }
        public double length
        {
            get { return Length; }
            set
            {
                Length = value;
                OnPropertyChanged(nameof(length));
            }
        }
        public double startChainage
        {
            get { return StartChainage; }
            set
            {
                StartChainage = value;
                OnPropertyChanged(nameof(startChainage));
            }
        }
        public ObjectId oid { get { return Oid; } set { Oid = value; OnPropertyChanged(nameof(oid)); } }
        /// <summary>
        /// Unlike Name or oid, handle and colorBrush raise no PropertyChanged, so bound views see
        /// their changes only on another refresh.
        /// </summary>
        public string handle { get => Handle; set => Handle = value; }

        public Color clr
        {
            get { return color; }
            set
            {
                color = value;
                OnPropertyChanged(nameof(clr));
            }
        }
        public SolidColorBrush colorBrush { get => clrBrush; set => clrBrush = value; }
        public ObjectId DWG_Id => oid;

        /// <summary>Tags the alignment's polyline with its name and length (the alignment xdata).</summary>
        public void setXdata() => Singletons.CrossSectionDrawer.SetAlignmentXdata(oid.Handle, oid, Name, length);

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void setColor()
        {
            byte r, g, b;
            // A white color keeps its own RGB whether it is by layer, by ACI or explicit.
            if (clr.Red == 255 && clr.Green == 255 && clr.Blue == 255)
            {
                if (clr.IsByLayer)
                {
                    r = clr.Red;
                    g = clr.Green;
                    b = clr.Blue;
                }
                else if (clr.IsByAci)
                {
                    r = clr.Red;
                    g = clr.Green;
                    b = clr.Blue;
                }
                else
                {
                    r = clr.Red;
                    g = clr.Green;
                    b = clr.Blue;
                }
            }
            else
            {
                short aci = clr.ColorIndex;
                // Otherwise the ACI index is looked up as a packed RGB int, with blue in the low
                // byte and red from bit 16 up; for example, 0xFF8040 gives red 255 and blue 64.
                int rgb = EntityColor.LookUpRgb((byte)aci);
                long blue = rgb & 255;
                long green = (rgb & 65335) >> 8;
                long red = rgb >> 16;

                // Only index 0 uses the looked-up components; any other index takes clr's own Red,
                // Green and Blue.
                if (aci == 0)
                {
                    if ((red <= 255) && (green <= 255) && (blue > 255))
                    {
                        r = (byte)255;
                        g = (byte)255;
                        b = (byte)255;
                    }
                    else
                    {
                        r = (byte)red;
                        g = (byte)green;
                        b = (byte)blue;
                    }
                }
                else
                {
                    r = clr.Red;
                    g = clr.Green;
                    b = clr.Blue;
                }
            }
            colorBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(r, g, b));
        }
    }
}
