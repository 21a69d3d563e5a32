/*
 * Lays out fan lines that run from stations on a dam axis polyline to a shoreline polyline, picks
 * three fans, and outputs their lengths. GetAllpoints and GetPoints place stations every dist
 * along the axis. The three Get...FanParallel methods cast rays from every station in parallel,
 * cut each ray at its first shoreline hit with ExtendToPolyline, and grow the chosen ray into a
 * 21-line fan with GenerateFanLines. WriteCsv and CreateTable then set the three fan lists side by
 * side; CreateTable appends its table to model space of the active drawing through the GetObjectId
 * extension. Helpers give the mean, standard deviation and share-within-tolerance of line lengths.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CYLAVIO.Models.Hydro;
using CYLAVIO.Extensions;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using IcApp = LanlaZa.ApplicationServices.Application;

namespace CYLAVIO.Helpers
{
    public static class FetchLines_Helper
    {
        /// <summary>
        /// Rows are keyed by station number rather than list order: each row looks up, in all three
        /// lists, the line whose position equals cal, and fan1.Count only sets how many rows are
        /// written.
        /// </summary>
        public static void WriteCsv(string filepath,List<FanLine> fan1, List<FanLine> fan2, List<FanLine> fan3)
        {
            using (StreamWriter sw = new StreamWriter(filepath))
            {
                int cal = 20000;
                // Integer division makes z 952, so the rows read 20000, 19048, 18096 and so on;
                // after 21 rows cal has reached 20000 - 21 * 952 = 8.
                int z = 20000 / 21;
                sw.WriteLine("No,F1,F2,F3");
                sw.WriteLine(",,,");
                for (int i = 0; i < fan1.Count; i++)
                {
                    double s1 = Math.Round(fan1.Find(x => x.position == cal).Length, 2);
                    double s2 = Math.Round(fan2.Find(x => x.position == cal).Length, 2);
                    double s3 = Math.Round(fan3.Find(x => x.position == cal).Length, 2);

                    if (cal==20000)
                    {
                        sw.WriteLine($"{cal},{s1},{s2},{s3}");
                    }
                    else
                    {
                        sw.WriteLine($"{cal},{s1},{s2},{s3}");
                    }
                    cal = cal - z;
                }
                // The closing row divides each fan's summed length by a fixed count, 21, 19 and
                // 15, not by the list sizes, and its trailing comma gives the row a fifth, empty
                // field.
                sw.WriteLine($",{Math.Round(fan1.Sum(x => x.Length) / 21, 2)},{Math.Round(fan2.Sum(x => x.Length) / 19, 2)},{Math.Round(fan3.Sum(x => x.Length) / 15, 2)},");
            }
        }
        
        /// <summary>
        /// Row 0 holds the title, row 1 the headers, rows 2 to fan1.Count + 1 one station each, and
        /// the last row the averages, which is why NumRows is fan1.Count + 3.
        /// </summary>
        public static void CreateTable(Point3d p,List<FanLine> fan1, List<FanLine> fan2, List<FanLine> fan3)
        {
            var doc = IcApp.DocumentManager.MdiActiveDocument;
            var acCurDb = doc.Database;
            var ed = doc.Editor;
            
            // 创建一个表格对象并将其添加到块表记录和事务中. Create a table object and add it to 
            // the block table record and transaction
            double TextScale = 500.0;
            Table acTable = new Table();
            // The table takes the database's current table style, so fonts and borders follow
            // whatever style the drawing has set.
            acTable.TableStyle = acCurDb.Tablestyle;

            // Set the number of columns and rows.
            acTable.NumRows = fan1.Count + 3;
            acTable.NumColumns = 4;

            // Set the row height and column width.
            acTable.SetRowHeight(1.0 * TextScale);
            // With TextScale 500, rows are 500 high, columns 1000 wide and cell text 50 high.
            acTable.SetColumnWidth(2.0 * TextScale);
            acTable.Position = p;

            acTable.Columns[0].Width = 2.0 * TextScale;
            acTable.Columns[1].Width = 2.0 * TextScale;
            acTable.Columns[2].Width = 2.0 * TextScale;
            acTable.Columns[3].Width = 2.0 * TextScale;

            acTable.Cells[0, 0].TextHeight = 0.1 * TextScale;
            acTable.Cells[0, 0].TextString = "Fetch Lines";
            acTable.Cells[0, 0].Alignment = CellAlignment.MiddleCenter;

            acTable.Cells[1, 0].TextHeight = 0.1 * TextScale;
            acTable.Cells[1, 0].TextString = $"No";
            acTable.Cells[1, 0].Alignment = CellAlignment.MiddleCenter;
            acTable.Cells[1, 1].TextHeight = 0.1 * TextScale;
            acTable.Cells[1, 1].TextString = $"Fan 1";
            acTable.Cells[1, 1].Alignment = CellAlignment.MiddleCenter;
            acTable.Cells[1, 2].TextHeight = 0.1 * TextScale;
            acTable.Cells[1, 2].TextString = $"Fan 2";
            acTable.Cells[1, 2].Alignment = CellAlignment.MiddleCenter;
            acTable.Cells[1, 3].TextHeight = 0.1 * TextScale;
            acTable.Cells[1, 3].TextString = $"Fan 3";
            acTable.Cells[1, 3].Alignment = CellAlignment.MiddleCenter;

            // Same station stepping as WriteCsv: 20000, then 952 less per row.
            var cal = 20000;
            var z = 20000 / 21;
            // row advances with i, so after the loop it equals fan1.Count + 2, the row kept for
            // averages.
            int row = 2;
            for (int i = 2; i < fan1.Count + 2; i += 1)
            {
                var fan1min = fan1.Find(x => x.position == cal).Length;
                var fan2min = fan2.Find(x => x.position == cal).Length;
                var fan3min = fan3.Find(x => x.position == cal).Length;

                if (cal == 20000)
                {
                    acTable.Cells[i, 0].TextHeight = 0.1 * TextScale;
                    acTable.Cells[i, 0].TextString = $"{cal}";
                    acTable.Cells[i, 0].Alignment = CellAlignment.MiddleCenter;
                    acTable.Cells[i, 1].TextHeight = 0.1 * TextScale;
                    acTable.Cells[i, 1].TextString = $"{Math.Round(fan1min,2)}";
                    acTable.Cells[i, 1].Alignment = CellAlignment.MiddleCenter;
                    acTable.Cells[i, 2].TextHeight = 0.1 * TextScale;
                    acTable.Cells[i, 2].TextString = $"{Math.Round(fan2min, 2)}";
                    acTable.Cells[i, 2].Alignment = CellAlignment.MiddleCenter;
                    acTable.Cells[i, 3].TextHeight = 0.1 * TextScale;
                    acTable.Cells[i, 3].TextString = $"{Math.Round(fan3min ,2)}";
                    acTable.Cells[i, 3].Alignment = CellAlignment.MiddleCenter;
                }
                else
                {
                    acTable.Cells[i, 0].TextHeight = 0.1 * TextScale;
                    acTable.Cells[i, 0].TextString = $"{cal}";
                    acTable.Cells[i, 0].Alignment = CellAlignment.MiddleCenter;
                    acTable.Cells[i, 1].TextHeight = 0.1 * TextScale;
                    acTable.Cells[i, 1].TextString = $"{Math.Round(fan1min, 2)}";
                    acTable.Cells[i, 1].Alignment = CellAlignment.MiddleCenter;
                    acTable.Cells[i, 2].TextHeight = 0.1 * TextScale;
                    acTable.Cells[i, 2].TextString = $"{Math.Round(fan2min, 2) }";
                    acTable.Cells[i, 2].Alignment = CellAlignment.MiddleCenter;
                    acTable.Cells[i, 3].TextHeight = 0.1 * TextScale;
                    acTable.Cells[i, 3].TextString = $"{Math.Round(fan3min, 2) }";
                    acTable.Cells[i, 3].Alignment = CellAlignment.MiddleCenter;
                }
                cal = cal - z;
                row += 1;
            }
            acTable.Cells[row, 0].TextHeight = 0.1 * TextScale;
            acTable.Cells[row, 0].TextString = $"Avg";
            acTable.Cells[row, 0].Alignment = CellAlignment.MiddleCenter;
            acTable.Cells[row, 1].TextHeight = 0.1 * TextScale;
            acTable.Cells[row, 1].TextString = $"{Math.Round(fan1.Sum(x=>x.Length)/21,2)}";
            acTable.Cells[row, 1].Alignment = CellAlignment.MiddleCenter;
            acTable.Cells[row, 2].TextHeight = 0.1 * TextScale;
            acTable.Cells[row, 2].TextString = $"{Math.Round(fan2.Sum(x=>x.Length) /19,2)}";
            acTable.Cells[row, 2].Alignment = CellAlignment.MiddleCenter;
            acTable.Cells[row, 3].TextHeight = 0.1 * TextScale;
            acTable.Cells[row, 3].TextString = $"{Math.Round(fan3.Sum(x=>x.Length)/15,2)}";
            acTable.Cells[row, 3].Alignment = CellAlignment.MiddleCenter;

            // Layout is generated before the table goes into the database; GetObjectId then
            // appends and commits it in its own transaction, so the table is in model space when
            // this method returns.
            acTable.GenerateLayout();
            // Add the new object to the model space and save it to the database
            ObjectId tableId = acTable.GetObjectId();
        }
        /// <summary>
        /// Extension that takes an entity not yet in a database, appends it to model space of the
        /// active document inside a transaction of its own, and returns the ObjectId it receives
        /// there.
        /// </summary>
        public static ObjectId GetObjectId(this Entity ent)
        {
            var acDoc = IcApp.DocumentManager.MdiActiveDocument;
            var acCurDb = acDoc.Database;

            var ed = acDoc.Editor;
            // Start a transaction
            using (Transaction acTrans = acCurDb.TransactionManager.StartTransaction())
            {

                // Open the Block table for read
                BlockTable acBlkTbl;
                acBlkTbl = acTrans.GetObject(acCurDb.BlockTableId,
                                                OpenMode.ForRead) as BlockTable;


                // Open the Block table record Model space for write
                BlockTableRecord acBlkTblRec;
                // Model space must be opened for write, since AppendEntity changes the record.
                acBlkTblRec = acTrans.GetObject(acBlkTbl[BlockTableRecord.ModelSpace],
                                                OpenMode.ForWrite) as BlockTableRecord;

                ObjectId acObjId = acBlkTblRec.AppendEntity(ent);// 追加新实体:Append the new entity
                // Registering the entity with the transaction is what lets the commit keep it as a
                // new object.
                acTrans.AddNewlyCreatedDBObject(ent, true);
                ObjectId rid = ent.ObjectId;

                // Save the new object to the database
                acTrans.Commit();
                return rid;
            }

        }
        /// <summary>
        /// Makes 20 rays from fl.P1: 10 turned one way and 10 the other by multiples of eachDeg
        /// from fl's direction, each as long as fl before extension, then cut at pl. Callers add fl
        /// itself, which gives the 21-line fans used elsewhere.
        /// </summary>
        public static List<FanLine> GenerateFanLines(FanLine fl, Polyline pl)
        {

            var eachLength = 667.0;
            // 667 * 30 / 300 gives an angular step of 66.7.
            var eachDeg = eachLength * 30.0 / 300.0;// 障礙物長度 (直徑) 除 300 公尺. 再乘30度.

            // Integer division makes n 10 rays per side.
            var n = 21 / 2;

            var result = new List<FanLine>();
            var point = fl.P1;
            using (Line line = new Line(fl.P1, fl.P2))
            {
                var degre = line.getAngleDeg();
                for (int i = 0; i < n; i += 1)
                {
                    degre += eachDeg;
                    double dx = line.Length * Math.Cos(degre);
                    double dy = line.Length * Math.Sin(degre);

                    var p2 = point + new Vector3d(dx, dy, 0);

                    var l = new FanLine(point, p2, false);
                    l = ExtendToPolyline(l, pl);


                    // Signed offsets label each ray: 667, 1334, up to 6670 on this side; the
                    // second loop gives -667 down to -6670.
                    l.position = eachLength * (i + 1);
                    result.Add(l);
                }

                // The angle is reset so the second side starts again from fl's direction and not
                // from where the first loop stopped.
                degre = line.getAngleDeg();
                for (int i = 0; i < n; i += 1)
                {
                    degre -= eachDeg;
                    double dx = line.Length * Math.Cos(degre);
                    double dy = line.Length * Math.Sin(degre);

                    var p2 = point + new Vector3d(dx, dy, 0);

                    var l = new FanLine(point, p2, false);
                    l = ExtendToPolyline(l, pl);

                    l.position = -eachLength * (i + 1);
                    result.Add(l);
                }
            }
            return result;
        }
        /// <summary>
        /// Returns the segment from fl.P1 to the nearest shoreline hit lying ahead of P1 toward P2.
        /// With no such hit, or if the FanLine constructor throws a Teigha exception, it returns
        /// new FanLine() as is. Only the two points go into the result; reverse is always false and
        /// no other field of fl is carried over.
        /// </summary>
        public static FanLine ExtendToPolyline(FanLine fl, Polyline pl)
        {
            var reverse = false;

            FanLine result = new FanLine();
            var inter = new Point3dCollection();
            using (Line lineB = new Line(fl.P1, fl.P2))
            {
                // Intersect.ExtendThis lets this line be extended to find hits.
                // The caller only supplies a direction, so P2 does not need to reach the shore.
                lineB.IntersectWith(pl, Intersect.ExtendThis, inter, new IntPtr(0), new IntPtr(0));
                inter = inter.RemoveDuplicatesNew(Tolerance.Global);
                // The extended line also meets the shore behind P1; only hits toward P2 are kept.
                foreach (Point3d p in inter.Cast<Point3d>().ToList())
                    if ((p - lineB.StartPoint).DotProduct(lineB.Delta) <= 0) inter.Remove(p);

                // A hit exactly at P1 has a dot product of 0 and is removed above, so a ray that
                // starts on the shoreline ends at its next crossing.
                if (inter.Count > 0)
                {

                    // Of the hits left, the one closest to the start is the first crossing along
                    // the ray; with hits 40 and 120 units ahead, the result is 40 long.
                    var point = inter.getNearestPoint(lineB.StartPoint);
                    try
                    {
                        result = new FanLine(lineB.StartPoint, point, reverse);
                    }
                    catch (Teigha.Runtime.Exception)
                    {
                    }

                }
            }

            return result;
        }
        /// <summary>
        /// Returns the percentage of lines whose length lies within avg / 15 of avg, bounds
        /// included. For avg 150 the band is 140 to 160, and 3 lines in it out of 4 gives 75. An
        /// empty list gives 0.0 / 0, which is NaN.
        /// </summary>
        public static double calculatePercentile(double avg, List<FanLine> lines)

        {
            var numofpoint = 0.0;
            foreach (var l in lines)
            {
                var difference = l.Length;
                // 規範可以容許通過的最大誤差
                if (Math.Abs(difference - avg) <= avg / 15)
                {
                    numofpoint += 1;
                }
            }
            var percentile = numofpoint / lines.Count * 100;
            return percentile;
        }
        /// <summary>
        /// Population standard deviation in one pass, as the square root of the mean of squares
        /// minus the square of the mean. For lengths 2 and 4: 20 / 2 = 10, mean 3, 10 - 9 = 1,
        /// result 1. An empty list gives NaN.
        /// </summary>
        public static double CaluclateStandardDeviation(List<FanLine> lines)
        {
            var sum = 0.0;
            var avg = 0.0;
            foreach (var l in lines)
            {
                var d = l.Length;
                avg += d;
                sum = sum + d * d;
            }
            int number = lines.Count();
            double val = Math.Sqrt((sum / number) - ((avg / number) * (avg / number)));
            return val;
        }
        /// <summary>
        /// Stations sit at dist, 2 * dist, up to floor(Length / dist) * dist, with none at the
        /// start; length 1050 and dist 100 give 10 stations, 100 to 1000. Item2 holds, in the same
        /// order, one point per station 10 units beside the axis.
        /// </summary>
        public static Tuple<List<Point3d>, List<Point3d>> GetAllpoints(Polyline damline, double dist)
        {
            var result = new List<Point3d>();
            var result2 = new List<Point3d>();

            for (int count = (int)Math.Floor(damline.Length / dist), i = 1; i <= count; i++)
            {
                var pt = damline.GetPointAtDist(i * dist);
                result.Add(pt);

                // bpt and apt are whole-number stations one unit apart at pt's station. They give
                // a short local chord of the axis around pt.
                var s = (int)Math.Floor(damline.GetDistAtPoint(pt));
                // Near the end the one-unit chord could run past the polyline: for length 1000.5
                // and station 1000, s + 1 = 1001 exceeds the length, so s drops to 999 and the
                // chord spans 999 to 1000.
                if (s + 1 > damline.Length) s -= 1;
                var bpt = damline.GetPointAtDist(s);
                var apt = damline.GetPointAtDist(s + 1);
                var t = new Line(bpt, apt);

                // a is pt's distance along the chord; taking the same distance along the chord
                // offset by 10 puts pt2 beside pt, square to the local axis direction.
                double a = t.GetDistAtPoint(t.GetClosestPointTo(pt, false));
                var offset = t.GetOffsetCurves(10.0)[0] as Line;
                var pt2 = offset.GetPointAtDist(a);
                result2.Add(pt2);
            }

            return Tuple.Create(result, result2);
        }
        /// <summary>
        /// Same stations as the first list of GetAllpoints, without the offset points.
        /// </summary>
        public static List<Point3d> GetPoints(Polyline damline, double dist)
        {
            var result = new List<Point3d>();

            for (int count = (int)Math.Floor(damline.Length / dist), i = 1; i <= count; i++)
            {
                var pt = damline.GetPointAtDist(i * dist);
                result.Add(pt);
            }

            return result;
        }

        /// <summary>
        /// An empty list gives 0.0 / 0, which is NaN.
        /// </summary>
        public static double GetAverage(List<FanLine> lines)
        {
            var avg = 0.0;
            foreach (var l in lines)
            {
                avg += l.Length;
            }
            var avg2 = avg / lines.Count;
            return avg2;
        }

        /// <summary>
        /// At every station it casts a ray from the axis point through its offset point, cuts it at
        /// the shoreline, and builds a fan around it, 21 lines each. It returns the station fan
        /// with the largest total length. With no stations, because the axis is shorter than dist,
        /// Max throws on the empty list.
        /// </summary>
        public static List<FanLine> GetBestPerpendicularParallel(Polyline pl, Polyline damline, double dist)
        {
            var result = new List<FanLine>();
            var lines = new ConcurrentBag<List<FanLine>>();
            var max = (int)Math.Floor(damline.Length / dist);
            var diss = new ConcurrentBag<double>();
            var allPoints = GetAllpoints(damline, dist);
            // The initial count matches the number of station pairs, since both come from
            // floor(Length / dist), and each body signals once; Parallel.ForEach itself already
            // blocks until every body has run.
            var cdEvent = new CountdownEvent(max);
            Parallel.ForEach(Enumerable.Zip(allPoints.Item1, allPoints.Item2, Tuple.Create), item =>
            {
                var pt = item.Item1;
                var pt2 = item.Item2;

                var fl = new FanLine(pt, pt2, false);
                fl = ExtendToPolyline(fl, pl);

                var fanli2 = GenerateFanLines(fl, pl);

                fanli2.Add(fl);
                lines.Add(fanli2);
                diss.Add(fanli2.Sum(x => x.Length));

                cdEvent.Signal();
                
            });

            cdEvent.Wait();

            List<List<FanLine>> newLines = new List<List<FanLine>>();
            
            List<Double> newNumbers = new List<Double>();

            foreach (var i in lines)
            {
                newLines.Add(i);
            }

            foreach(var a in newLines)
            {
                newNumbers.Add(a.Sum(x => x.Length));
            }

            // The winning index is looked up in a list of sums taken from newLines, then used
            // on newLines itself, so both follow one enumeration.
            var index = newNumbers.IndexOf(newNumbers.Max());
            // IndexOf returns the first of equal maxima, and a ConcurrentBag has no fixed order,
            // so when totals tie the winning station can differ between runs.
            result = newLines.ElementAt(index);
            return result;
        }
        /// <summary>
        /// The angular step is deg1 * 30 / 390 and the ray count is (int)(390 / step); deg1 13
        /// gives a step of 1 and 390 rays. Each station casts rays of length 150, cuts them at the
        /// shoreline and drops any of 90 or less. The longest ray across all stations becomes the
        /// centre of a fan, so the result has 21 lines, or none if no ray passed.
        /// </summary>
        public static List<FanLine> GetSecondFanParallel(Polyline pl, Polyline damline, double dist, double deg1)
        {
            var result1 = new List<FanLine>();

            var eachDeg = deg1 * 30.0 / 390.0;
            var numOfFan = (int)(390.0 / eachDeg);
            
            var max = (int)Math.Floor(damline.Length / dist);
            var lines = new ConcurrentBag<FanLine>();
            var diss = new ConcurrentBag<double>();
            var points = GetPoints(damline, dist);
            var cdEvent = new CountdownEvent(max);
            Parallel.ForEach(
                points, pt =>
                {
                    for (int i = 0; i < numOfFan; i++)
                    {
                        // The direction comes straight from the cosine and sine of eachDeg * i, so
                        // the sweep is measured from the x axis and not from the dam axis.
                        var p2 = pt + new Vector3d(150 * Math.Cos(eachDeg * i), 150 * Math.Sin(eachDeg * i), 0);

                        var fls = new FanLine(pt, p2, true);
                        fls = ExtendToPolyline(fls, pl);
                        if (fls.Length <= 90) continue;

                        lines.Add(fls);
                        diss.Add(fls.Length);
                    }

                    cdEvent.Signal();
                });

            cdEvent.Wait();

            List<FanLine> newLines = new List<FanLine>();
            List<Double> newNumbers = new List<Double>();

            foreach (var a in lines)
            {
                newLines.Add(a);
            }

            foreach(var a in newLines)
            {
                newNumbers.Add(a.Length);
            }

            // Guards Max and ElementAt, which need at least one ray to have passed the length
            // filter.
            if (newNumbers.Count > 0)
            {
                var index = newNumbers.IndexOf(newNumbers.Max());
                var result2 = newLines.ElementAt(index);
                result1 = GenerateFanLines(result2, pl);
                result1.Add(result2);
            }
            return result1;
        }

        /// <summary>
        /// Same ray sweep as GetSecondFanParallel with step deg2 * 30 / 390, but every ray longer
        /// than 8 becomes a full fan wrapped in Fan. Of the fans whose percentile exceeds the given
        /// limit, the one with the highest AvgDensity is returned.
        /// </summary>
        public static List<FanLine> GetThirdFanParallel(Polyline pl, Polyline damline, double dist, double deg2, double percentile)
        {
            var result1 = new List<FanLine>();

            var eachDeg = deg2 * 30.0 / 390.0;
            var numOfFan = (int)(390 / eachDeg);
            var points = GetPoints(damline, dist);

            var max = (int)Math.Floor(damline.Length / dist);
            var cdEvent = new CountdownEvent(max);
            var fans = new ConcurrentBag<Fan>();
            Parallel.ForEach(points, pt =>
            {
                for (int i = 0; i < numOfFan; i++)
                {
                    var p2 = pt + new Vector3d(150 * Math.Cos(eachDeg * i), 150 * Math.Sin(eachDeg * i), 0);

                    var fl = new FanLine(pt, p2, true);
                    fl = ExtendToPolyline(fl, pl);
                    if (fl.Length <= 8) continue;

                    var tempLines = GenerateFanLines(fl, pl);
                    tempLines.Add(fl);
                    var result = new Fan(tempLines);
                    fans.Add(result);
                }

                cdEvent.Signal();
            });

            cdEvent.Wait();

            // The descending sort below replaces this order, but LINQ sorts are stable, so fans
            // tied on AvgDensity keep ascending percentile order and the lowest percentile among
            // them comes first.
            var longGs = fans.OrderBy(x => x.AvgDensity).ThenBy(x => x.percentile).ToList();

            var newFans = longGs.FindAll(x => x.percentile > percentile).ToList();
            newFans = newFans.OrderByDescending(x => x.AvgDensity).ToList();
            // When no fan passes the percentile filter, the empty list made at the start is
            // returned.
            result1 = newFans.FirstOrDefault()?.value ?? result1;
            return result1;
        }
    }
}
