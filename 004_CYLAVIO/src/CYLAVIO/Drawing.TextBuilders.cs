/*
 * Builds chainage labels and single-line drawing text. The getRdString overloads split a distance
 * in metres into whole kilometres and a metre remainder, then format it as a "km+" string picked
 * by a format key. Any key they do not list gives an empty string. The getText overloads each
 * create a new DBText that has not been added to any database and hand it back to the caller. Four
 * of them set a layer and a white true colour, two of those also take a text style, and one
 * instead places the text through the active editor's UCS.
 */
using System;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Colors;
using LanlaZa.ApplicationServices;

namespace CYLAVIO
{
    public partial class Drawing
    {
        /// <summary>
        /// Formats a whole-metre distance. Integer division gives the kilometre part and % gives
        /// the remainder, and both carry the sign of rd.
        /// </summary>
        public static string getRdString(long rd, string format)
        {
            string strKm = "";
            string strM = "";
            long mm;
            string strRd = "";
            switch(format)
            {
                // The kilometre string is unused here. A positive value of 1000 m or more exceeds
                // its remainder, so it is printed whole: 12045 gives "12045.00". Below 1000 m only
                // the remainder is printed, so 45 gives "045".
                case "#0km+#":
                    strKm = (rd / 1000).ToString();
                    mm = rd % 1000;
                    strM = "";
                    if (rd > mm)
                        strRd = rd.ToString("000.00#");
                    else
                        strRd = mm.ToString("000.#");
                    break;
                // Metres are always padded to three digits, so 12045 gives "12km+045" and 12345
                // gives "12km+345".
                case "#0km+000.###":
                    strKm = (rd / 1000).ToString();
                    mm = rd % 1000;
                    strM = mm.ToString("000");
                    strRd = String.Format("{0}km+{1}", strKm, strM);
                    break;
                case "#0km+000.###;#;#":
                    strKm = (rd / 1000).ToString();
                    mm = rd % 1000;
                    // Metres below 100 are zero-padded to three digits, so 12045 gives "12km+045".
                    if (mm < 100)
                        strM = mm.ToString("000");
                    else
                        strM = mm.ToString();
                    strRd = String.Format("{0}km+{1}", strKm, strM);
                    break;
                // Signed variant. For -500, integer division gives a kilometre part of 0, which
                // would lose the sign, so "-0" is forced. The remainder -500 is under 100, so its
                // absolute value is padded, giving "-0km+500". For -1500 the result is "-1km+500".
                case "#0km+000.###;#;-#":
                    strKm = (rd / 1000).ToString();
                    mm = rd % 1000;
                    if (rd < 0 && rd > -1000)
                        strKm = "-0";
                    if (mm < 100)
                        strM = Math.Abs(mm).ToString("000");
                    else if (mm >= 1000 || mm < 0)
                        strM = "0" + mm.ToString();
                    else
                        strM = mm.ToString();
                    strRd = String.Format("{0}km+{1}", strKm, strM);
                    break;
            }
            return strRd;
        }
        /// <summary>
        /// Uses the same format keys for a fractional distance. Math.Truncate rounds the kilometre
        /// part toward zero, like the long overload. The cast to long drops the fraction before %,
        /// so 12045.7 gives 12 km and a 45 m remainder, and the "km+" formats show no decimals.
        /// </summary>
        public static string getRdString(double rd, string format)
        {
            string strKm = "";
            string strM = "";
            long mm;
            string strRd = "";
            switch(format)
            {
                case "#0km+#":
                    strKm = Math.Truncate(rd / 1000).ToString();
                    mm = (long)rd % 1000;
                    strM = "";
                    // rd is compared with its truncated remainder, so any value with a fraction
                    // takes the first branch: 45.5 gives "045.50", while 45.0 gives "045".
                    if (Math.Abs(rd) > mm)
                        strRd = rd.ToString("000.00#");
                    else
                        strRd = mm.ToString("000.#");
                    break;
                case "#0km+000.###":
                    strKm = Math.Truncate(rd / 1000).ToString();
                    mm = (long)rd % 1000;
                    strM = mm.ToString("000");
                    strRd = String.Format("{0}km+{1}", strKm, strM);
                    break;
                case "#0km+000.###;#;#":
                    strKm = Math.Truncate(rd / 1000).ToString();
                    mm = (long)rd % 1000;
                    if (mm < 100)
                        strM = mm.ToString("000");
                    else
                        strM = mm.ToString();
                    strRd = String.Format("{0}km+{1}", strKm, strM);
                    break;
                case "#0km+000.###;#;-#":
                    strKm = Math.Truncate(rd / 1000).ToString();
                    mm = (long)rd % 1000;
                    if (rd < 0 && rd > -1000)
                        strKm = "-0";
                    if (mm < 100)
                        strM = Math.Abs(mm).ToString("000");
                    else if (mm >= 1000 || mm < 0)
                        strM = "0" + mm.ToString();
                    else
                        strM = mm.ToString();
                    strRd = String.Format("{0}km+{1}", strKm, strM);
                    break;
            }
            return strRd;
        }

        /// <summary>
        ///  创建文字
        /// </summary>
        /// <param name="rotation">角度</param>
        public static DBText getText( string layer,Point3d tp, Point2d ip, double rotation, double height, string text )
        {
            DBText txt = new DBText();
            txt.TextString = text;
            txt.Height = height;
            txt.HorizontalMode = TextHorizontalMode.TextLeft;
            txt.VerticalMode = TextVerticalMode.TextBase;

            //插入点
            txt.AlignmentPoint = new Point3d( ip.X, ip.Y, 0 );

            txt.Position = new Point3d( ip.X, ip.Y, 0 );
            txt.Justify = AttachmentPoint.BaseLeft;

            txt.Rotation = rotation;
            // Position was set from ip and is now overwritten by tp. With base-left justification
            // the text therefore sits at tp, while AlignmentPoint keeps ip.
            txt.Position = tp;
            txt.Layer = layer;
            // RGB 255,255,255 gives the entity its own true colour instead of ByLayer, so the
            // layer's colour does not show.
            txt.Color = Color.FromRgb((byte)255, (byte)255, (byte)255);
            return txt;
        }
        /// <summary>
        ///  创建文字
        /// </summary>
        /// <param name="rotation">角度</param>
        public static DBText getText( string layer,Point3d tp, Point2d ip, double rotation, double height, string text,ObjectId tsId )
        {
            DBText txt = new DBText();
            txt.TextString = text;
            txt.Height = height;
            txt.HorizontalMode = TextHorizontalMode.TextLeft;
            txt.VerticalMode = TextVerticalMode.TextBase;

            //插入点
            txt.AlignmentPoint = new Point3d( ip.X, ip.Y, 0 );

            txt.Position = new Point3d( ip.X, ip.Y, 0 );
            txt.Justify = AttachmentPoint.BaseLeft;

            txt.Rotation = rotation;
            txt.Position = tp;
            txt.Layer = layer;
            txt.Color = Color.FromRgb((byte)255, (byte)255, (byte)255);
            // The only difference from the overload above is that the caller's text style id is
            // assigned last.
            txt.TextStyleId = tsId;
            return txt;
        }
        /// <summary>
        /// 返回添加文字信息
        /// </summary>
        public static DBText getText(Point2d ip, double height, string text)
        {
            DBText txt = new DBText();
            txt.TextString = text;
            txt.Height = height;
            // Needs an open active document. The current UCS matrix maps the given point from user
            // coordinates to world coordinates. No layer or colour is set in this overload.
            Matrix3d mx = Application.DocumentManager.MdiActiveDocument.Editor.CurrentUserCoordinateSystem;
            txt.Justify = AttachmentPoint.BaseLeft;

            // txtClone is a second reference to the same DBText, not a copy, so setting its
            // Position moves the returned text.
            DBText txtClone = txt;
            Point3d pty = new Point3d(ip.X, ip.Y, 0);
            txtClone.Position = pty.TransformBy(mx);
            txt.Rotation = 0;
            return txt;
        }
        /// <summary>
        /// Works like the first overload but takes a justification from the caller. ip is written
        /// to both Position and AlignmentPoint, then Position is replaced by tp, so ip survives
        /// only as the alignment point.
        /// </summary>
        public static DBText getText( string layer,Point3d tp, Point2d ip, double rotation, double height, string text, AttachmentPoint att )
        {
            DBText txt = new DBText();
            txt.TextString = text;
            txt.Height = height;
            txt.Justify = att;
            txt.Position = new Point3d( ip.X, ip.Y, 0 );
            txt.AlignmentPoint = new Point3d( ip.X, ip.Y, 0 );
            txt.Rotation = rotation;

            txt.Rotation = rotation;
            txt.Position = tp;
            txt.Layer = layer;

            txt.Color = Color.FromRgb((byte)255, (byte)255, (byte)255);

            return txt;
        }

        /// <summary>
        /// Same as the overload above, plus a text style id that is assigned after the other
        /// properties.
        /// </summary>
        public static DBText getText( string layer,Point3d tp, Point2d ip, double rotation, double height, string text, AttachmentPoint att, ObjectId tsId )
        {
            DBText txt = new DBText();
            txt.TextString = text;
            txt.Height = height;
            txt.Justify = att;
            txt.Position = new Point3d( ip.X, ip.Y, 0 );
            txt.AlignmentPoint = new Point3d( ip.X, ip.Y, 0 );
            txt.Rotation = rotation;

            txt.Rotation = rotation;
            txt.Position = tp;
            txt.Layer = layer;

            txt.Color = Color.FromRgb((byte)255, (byte)255, (byte)255);

            txt.TextStyleId = tsId;
            return txt;
        }
    }
}
