/*
 * Reads and writes point and coordinate data for the exporter. ReadDatumPoints and
 * TryReadDatumPoints both turn text lines into DatumPoint objects but handle failure differently.
 * WriteDoubles and ReadDoubles are a matched pair for a raw binary file of doubles. ToLatLonList
 * projects points in bulk, and ReadImageLatLon uses ReadGpsCoordinate to pull a position from an
 * image's property items, with -999 marking a value that could not be read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using CYLAVIO;
using CYLAVIO.Models.Geodetic;
using CYLAVIO.Models;
using System.Drawing;
using System.Drawing.Imaging;
using Microsoft.VisualBasic.FileIO;

namespace Singletons
{
    internal partial class BlockExporter
    {

        /// <summary>
        /// Returns null, not a partial list, if any line has one field or fails to parse. A line
        /// with two to four fields throws on indexing, which is caught and logged and also yields
        /// null.
        /// </summary>
        public static List<DatumPoint> ReadDatumPoints(string path)
        {
            List<DatumPoint> lspd = new List<DatumPoint>();

            try
            {
                using (StreamReader sr = FileSystem.OpenTextFileReader(path))
                {
                    // Fields are split on the one character made from code point 95.
                    string delimiter = char.ConvertFromUtf32(95);
                    string Line;
                    while ((Line = sr.ReadLine()) != null)
                    {

                        string sLine = Line;
                        List<string> data = sLine.Split(delimiter.ToCharArray()).ToList();
                        if (data.Count <= 1)
                        {
                            return null;
                        }

                        int ID;
                        double N;
                        double E;
                        double ZeroMeasure;
                        double Z;
                        if (int.TryParse(data[0], out ID) && double.TryParse(data[1], out N) && double.TryParse(data[2], out E) && double.TryParse(data[3], out ZeroMeasure) && double.TryParse(data[4], out Z)) { }

                        else { return null; }
                        DatumPoint pnt = new DatumPoint(ID, N, E, ZeroMeasure, Z);
                        // Only this reader sets loaded; TryReadDatumPoints leaves it unset.
                        pnt.loaded = true ;
                        lspd.Add(pnt);
                    }
                }

                return lspd;


            }
            catch (Exception e)
            {
                Logger.Log(e.Message);
            }
            return null;

        }



        /// <summary>
        /// Unlike ReadDatumPoints, nothing is caught here, so an error opening the file propagates
        /// to the caller. matchDPTs is replaced before parsing, so on a false result it holds the
        /// points parsed before the bad line.
        /// </summary>
        public static bool TryReadDatumPoints(string path, ref List<DatumPoint> matchDPTs)
        {

            var lines = new List<string>();
            matchDPTs = new List<DatumPoint>();
            using (StreamReader sr = FileSystem.OpenTextFileReader(path))
            {
                while (!sr.EndOfStream)
                {
                    var line = sr.ReadLine();
                    lines.Add(line);
                }
            }
            foreach (string line in lines)
            {
                string sLine = line;
                string delimiter = char.ConvertFromUtf32(95);


                List<string> data2 = sLine.Split(delimiter.ToCharArray()).ToList<string>();
                int ID;
                double N;
                double E;
                double ZeroMeasure;
                double z;
                // The Count check guards the indexing, so a short line gives false rather than an
                // exception. Fields past the fifth are ignored.
                if (data2.Count >= 5 && int.TryParse(data2[0], out ID) && double.TryParse(data2[1], out N) && double.TryParse(data2[2], out E) && double.TryParse(data2[3], out ZeroMeasure) && double.TryParse(data2[4], out z)) { { DatumPoint p = new DatumPoint(ID, N, E, ZeroMeasure, z); matchDPTs.Add(p); } }
                else { return false; }
            }
            return true;
        }


        /// <summary>
        /// FileMode.Create truncates any existing file. Each value takes 8 bytes, which is the
        /// layout ReadDoubles expects.
        /// </summary>
        public static void WriteDoubles(List<double> plist, string path)
        {
            using (BinaryWriter writer = new BinaryWriter(File.Open(path, FileMode.Create)))
            {
                foreach (double num in plist)
                {
                    writer.Write(num);
                }
            }
        }



        public static List <double> ReadDoubles (string path)
        {
            List<double> plist = new List<double>();
            using (BinaryReader reader = new BinaryReader(File.Open(path, FileMode.Open)))
            {
                long length = reader.BaseStream.Length;
                // Trailing bytes that do not fill a whole double are ignored, so a 20-byte file
                // gives 2 values.
                int cnt = (int)(length / 8); 
                for (int i = 0; i < cnt; i++)
                {
                    plist.Add (reader.ReadDouble());
                }
            }
            return plist;
        }


        /// <summary>
        /// Returns one LatLon per input point, in the same order.
        /// </summary>
        public static List<LatLon> ToLatLonList(List<projXY> points, Projection prj, UnitLANNODEX msr)
        {
            List<LatLon> LatLons = new List<LatLon>();
            foreach (projXY pnt in points)
            {
                LatLon loc = pnt.projectPoint(prj, msr);

                LatLons.Add(loc);

            }
            return LatLons;
        }


        public static LatLon ReadImageLatLon (string img)
        { 

            // (-999, -999) is returned when neither coordinate can be read. If only one fails,
            // that field still ends up as -999.
            LatLon point = new LatLon(-999, -999);
            using (Image w2 = Image.FromFile(img))
            {
                double LatValueDeg = ReadGpsCoordinate(w2,2,1);
                double LonValueDeg = ReadGpsCoordinate(w2,4,3);
                if (LatValueDeg == (double) -999 && LonValueDeg == -999)
                {
                    return point; 
                }
                point.lat = LatValueDeg;
                point.lon = LonValueDeg;
                return point;
            }

        }
     /// <summary>
     /// The coordinate item holds three rationals, degrees, minutes and seconds, each as a 4-byte
     /// numerator and a 4-byte denominator. For example, 40/1, 30/1 and 0/1 gives 40 + 0.5 + 0 =
     /// 40.5.
     /// </summary>
     public   static double ReadGpsCoordinate(Image image, int IDCoordinate, int IDCoordinateRef)
        {
            try
            {
                PropertyItem CoordItem = image.GetPropertyItem(IDCoordinate);
                PropertyItem RefItem = image.GetPropertyItem(IDCoordinateRef);
              UInt32 degreeValue = BitConverter.ToUInt32(CoordItem.Value, 0);
              UInt32 degreeDenom = BitConverter.ToUInt32(CoordItem.Value, 4);
                UInt32 minutesValue = BitConverter.ToUInt32(CoordItem.Value, 8);
                UInt32 minutesDenom = BitConverter.ToUInt32(CoordItem.Value, 12);
                UInt32 secondsValue = BitConverter.ToUInt32(CoordItem.Value, 16);
                UInt32 secondsDenom = BitConverter.ToUInt32(CoordItem.Value, 20);
                // Division is done in double, so a zero denominator gives infinity or NaN rather
                // than an exception.
                double degreeVal = (double)degreeValue/ (double)degreeDenom;
                double minutesVal = ((double)minutesValue / (double)minutesDenom)/60;
                double secondsVal = ((double)secondsValue / (double)secondsDenom)/3600;
                double tempVal = degreeVal + minutesVal + secondsVal;
                char StartCharacter = (char)RefItem.Value[0];
                // Only the first byte of the reference item is checked. 'S' or 'W' makes the value
                // negative.
                if (StartCharacter == 'S' || StartCharacter =='W')
                {
                    tempVal = tempVal * (-1);
                }

                return tempVal;
            }
            catch
            {
                // Any exception lands here, such as a missing property or a value array that is
                // too short, and gives the -999 marker.
                return (double) -999;
            }
        }


    }
}
