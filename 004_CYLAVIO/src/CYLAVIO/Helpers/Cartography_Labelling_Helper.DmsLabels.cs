/*
 * Provides the pieces used to draw coordinate grid labels in the active drawing: a closed
 * rectangle outline, a text entity, degree-minute-second conversion and formatting, and the layers
 * and text style that labels use. RefreshLabelLayers stores the new text style id in
 * TextStyleIds.CGRIDLABEL_TS_Id, and CreateLabelText reads that same static, so the refresh must
 * run before labels are created. DecimalToDMS returns integer parts that DmsToDecimal turns back
 * into decimal degrees. FormatDms builds display text whose seconds precision the caller chooses,
 * with a hemisphere suffix chosen from the sign.
 */
using System.IO;
using System.Reflection;
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using IcApp = LanlaZa.ApplicationServices.Application;
using IcDbDoc = LanlaZa.ApplicationServices.Document;
using CYLAVIO.Settings;
using Singletons;

namespace CYLAVIO.Helpers
{
    public partial class Cartography_Labelling_Helper
    {
        /// <summary>
        /// Builds the axis-aligned rectangle spanning two opposite corners given in any order, and
        /// drops Z. For example, corners (5,1) and (2,4) give left 2, right 5, bottom 1 and top 4.
        /// </summary>
        public static Polyline CreateRectanglePolyline(Point3d pt1, Point3d pt2)
        {
            double left = System.Math.Min(pt1.X, pt2.X);
            double right = System.Math.Max(pt1.X, pt2.X);
            double bottom = System.Math.Min(pt1.Y, pt2.Y);
            double top = System.Math.Max(pt1.Y, pt2.Y);
            Polyline pl = new Polyline();
            // Start and end widths of 0 draw a thin outline. The bulge of 0.0 keeps each segment
            // straight.
            pl.AddVertexAt(0, new Point2d(left, bottom), 0.0, 0, 0);
            pl.AddVertexAt(1, new Point2d(right, bottom), 0.0, 0, 0);
            pl.AddVertexAt(2, new Point2d(right, top), 0.0, 0, 0);
            pl.AddVertexAt(3, new Point2d(left, top), 0.0, 0, 0);
            // Closing the polyline draws the fourth edge back to the first vertex, so only four
            // vertices are needed.
            pl.Closed = true;
            return pl;
        }
        /// <summary>
        /// Returns a text entity that is not yet in any database, so the caller must append it to a
        /// block record and a transaction.
        /// </summary>
        private static DBText CreateLabelText(string tx, Point3d pt, double ht, double ang, AttachmentPoint ap)
        {
            DBText text = new DBText();
            text.TextString = tx;
            text.Rotation = ang;
            text.Height = ht;
            text.HorizontalMode = TextHorizontalMode.TextMid;
            text.Position = pt;
            text.AlignmentPoint = pt;
            text.TextStyleId =TextStyleIds.CGRIDLABEL_TS_Id;
            // Justify sets the text's alignment from ap, so it takes effect over the TextMid mode
            // set above.
            text.Justify = ap;
            return text;
        }
        /// <summary>
        /// Round conversion in LANNODEX terms.
        /// </summary>
        /// <param name="deg"></param>
        /// <returns></returns>
        public static double GetRoundedDMS(double deg)
        {
            // Above 5 the value is rounded to a whole number, above 0.5 to two decimals, and
            // otherwise to four: 7.6 gives 8, 1.234 gives 1.23 and 0.123456 gives 0.1235. Zero and
            // negative inputs take the last branch. Math.Round rounds halves to even by default,
            // so 6.5 gives 6.
            if (deg > 5) return System.Math.Round(deg);
            else if (deg > 0.5) return System.Math.Round(deg * 100) / 100;
            else return System.Math.Round(deg * 10000) / 10000;
        }
        /// <summary>
        /// Degree minutes seconds conversion
        /// </summary>
        /// <param name="decimalDegrees"></param>
        /// <returns></returns>
        public static (int dms_deg, int dms_min, int dms_sec) DecimalToDMS(double decimalDegrees)
        {
            // Truncation goes toward zero, so a negative input gives negative parts: -10.5 gives
            // (-10, -30, 0).
            int degrees = (int)System.Math.Truncate(decimalDegrees); // Degrees
            double fracMinutes = (decimalDegrees - degrees) * 60;   // Convert the fractional part to minutes
            int minutes = (int)System.Math.Truncate(fracMinutes);   // Minutes
            // Seconds are rounded, not truncated, so they can reach 60; that is carried into
            // minutes and on into degrees. For example, 10.99999 gives (11, 0, 0).
            int seconds = (int)System.Math.Round((fracMinutes - minutes) * 60);   // Seconds
            // Integer division by 60 gives +1 or -1 here, so a carry keeps the sign of the value.
            if (System.Math.Abs(seconds) == 60) { minutes += seconds / 60; seconds = 0; }
            if (System.Math.Abs(minutes) == 60) { degrees += minutes / 60; minutes = 0; }

            return (degrees, minutes, seconds);
        }
        private static double DmsToDecimal(int degrees, int minutes, int seconds)
        {
            // This reverses DecimalToDMS, where every part carries the same sign: (-10, -30, 0)
            // gives -10.5. Dividing by 60.0 and 3600.0 keeps the division in floating point.
            return degrees + (minutes / 60.0) + (seconds / 3600.0);
        }
        private static string FormatDms(double dec, bool is_lon, int digits)
        {
            // The parts are taken from the absolute value, so the sign appears only through the
            // hemisphere suffix.
            int degrees = (int)System.Math.Truncate(System.Math.Abs(dec)); // Degrees
            double fraction = System.Math.Abs(dec) - degrees;
            int minutes = (int)System.Math.Truncate(fraction * 60);   // Minutes
            double seconds = (fraction * 60 - minutes) * 60;   // Seconds
            // The value is rounded to the same digit count the format string is built with, so the
            // text shows exactly that many decimals. Seconds that round up to 60 are carried into
            // minutes, and 60 minutes into degrees.
            double roundedSeconds = System.Math.Round(seconds, digits);
            // For example, 59.9996 seconds with digits 3 rounds to 60.000, which becomes 0 seconds
            // and one more minute.
            if (roundedSeconds >= 60) { roundedSeconds -= 60; minutes++; }
            if (minutes == 60) { minutes = 0; degrees++; }
            // The seconds format is built by inserting the digit count into a template string, so
            // the text shows exactly digits decimals.
            string secondsText = roundedSeconds.ToString(string.Format(StringTable.ReadInternedString(29429), digits));
            // The suffix depends on is_lon and the sign of dec, and zero counts as non-negative.
            string hemisphere = is_lon
                ? (dec >= 0.0 ? StringTable.ReadInternedString(126914) : StringTable.ReadInternedString(31028))
                : (dec >= 0.0 ? StringTable.ReadInternedString(31025) : StringTable.ReadInternedString(126956));
            return string.Format(StringTable.ReadInternedString(131533), degrees, minutes, secondsText, hemisphere);
        }
        /// <summary>
        /// Makes sure the linetype, layers and text style needed by one label set exist in the
        /// active drawing.
        /// </summary>
        private static void RefreshLabelLayers(int labelSet)
        {
            // Get DWG
            IcDbDoc dwg = IcApp.DocumentManager.MdiActiveDocument;
            Database db = dwg.Database;

            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                // Both tables are opened for read, and the layer table is upgraded only when a
                // layer has to be added.
                LayerTable lt = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForRead);
                LinetypeTable ltt = (LinetypeTable)tr.GetObject(db.LinetypeTableId, OpenMode.ForRead);

                // Load the dashed linetype when missing
                string dashed = StringTable.ReadInternedString(131566);
                if (!ltt.Has(dashed))
                {
                    // The linetype file is looked up in the folder of an assembly loaded by name.
                    string linFile = Path.Combine(
                        Path.GetDirectoryName(Assembly.Load(StringTable.ReadInternedString(131579)).Location),
                        StringTable.ReadInternedString(131594));
                    db.LoadLineTypeFile(dashed, linFile);
                }

                // Adds a layer only when none has that name, so existing layers keep their own
                // colour and linetype. A linetype name that is not in the table falls back to
                // Continuous.
                void EnsureLayer(string name, short clr, string ltype = "ByLayer")
                {
                    if (!lt.Has(name))
                    {
                        lt.UpgradeOpen();
                        LayerTableRecord ltr = new LayerTableRecord();
                        ltr.Name = name;
                        ltr.Color = Color.FromColorIndex(ColorMethod.ByAci, clr);
                        ltr.LinetypeObjectId = ltt.Has(ltype) ? ltt[ltype] : db.ContinuousLinetype;
                        lt.Add(ltr);
                        // Registering the record with the transaction lets it be committed or
                        // discarded together with the other changes.
                        tr.AddNewlyCreatedDBObject(ltr, true);
                    }
                }

                // This layer is ensured for every label set. The checks below are separate if
                // statements, so a labelSet that matches none of the constants gets only this
                // layer.
                EnsureLayer(StringTable.ReadInternedString(130417), (short)ResourceConstants.ReadInt32(79960), StringTable.ReadInternedString(129439));
                if (labelSet == ResourceConstants.ReadInt32(79964))
                {
                    EnsureLayer(StringTable.ReadInternedString(130452), (short)ResourceConstants.ReadInt32(79968), dashed);
                    EnsureLayer(StringTable.ReadInternedString(130574), (short)ResourceConstants.ReadInt32(79972), StringTable.ReadInternedString(129439));
                    EnsureLayer(StringTable.ReadInternedString(130526), (short)ResourceConstants.ReadInt32(79976), StringTable.ReadInternedString(129439));
                    EnsureLayer(StringTable.ReadInternedString(130489), (short)ResourceConstants.ReadInt32(79980), StringTable.ReadInternedString(129439));
                }
                if (labelSet == ResourceConstants.ReadInt32(79984))
                {
                    EnsureLayer(StringTable.ReadInternedString(130710), (short)ResourceConstants.ReadInt32(79988), dashed);
                    EnsureLayer(StringTable.ReadInternedString(130784), (short)ResourceConstants.ReadInt32(79992), StringTable.ReadInternedString(129439));
                    EnsureLayer(StringTable.ReadInternedString(130815), (short)ResourceConstants.ReadInt32(79996), StringTable.ReadInternedString(129439));
                    EnsureLayer(StringTable.ReadInternedString(130747), (short)ResourceConstants.ReadInt32(80000), StringTable.ReadInternedString(129439));
                }
                if (labelSet == ResourceConstants.ReadInt32(80004))
                {
                    EnsureLayer(StringTable.ReadInternedString(130605), (short)ResourceConstants.ReadInt32(80008), dashed);
                    EnsureLayer(StringTable.ReadInternedString(130679), (short)ResourceConstants.ReadInt32(80012), StringTable.ReadInternedString(129439));
                    EnsureLayer(StringTable.ReadInternedString(130642), (short)ResourceConstants.ReadInt32(80016), StringTable.ReadInternedString(129439));
                }
                // Without Commit, disposing the transaction would discard the loaded linetype and
                // any new layers.
                tr.Commit();
            }

            //Create Textstyle
            TextStyleIds.CGRIDLABEL_TS_Id =
                TextStyles.tsCGRID.Create(
                    StringTable.ReadInternedString(72096),
                    ResourceConstants.ReadInt32(80020) != 0,
                    ResourceConstants.ReadInt32(80024) != 0,
                    ResourceConstants.ReadDouble(80028),
                    ResourceConstants.ReadDouble(80036)).Id;
        }
    }
}
