using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CYLAVIO.Settings;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;

namespace CYLAVIO.Models.PointGroup
{
    /// <summary>The extremes of a point group's coordinates (all zero for a group without points).</summary>
    public class PgStats
    {
        public double Min_X, Min_Y, Min_Z, Max_X, Max_Y, Max_Z;

        public PgStats(PointGroup pg)
        {
            List<CogoPoint> pts = pg.points;
            if (pts == null || pts.Count == 0)
                return;
            Min_X = pts.Min(p => p.Easting);
            Min_Y = pts.Min(p => p.Northing);
            Min_Z = pts.Min(p => p.Elevation);
            Max_X = pts.Max(p => p.Easting);
            Max_Y = pts.Max(p => p.Northing);
            Max_Z = pts.Max(p => p.Elevation);
        }
    }

    public static class PgStatistics
    {
        public static PgStats getPointGroupStatistics(PointGroup pg) => new PgStats(pg);

        /// <summary>The group's name and number of points.</summary>
        public static ObservableCollection<KeyValuePair<string, string>> getBasicStatisctics(PointGroup pg) =>
            new ObservableCollection<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("Point Group", pg.DisplayName),
                new KeyValuePair<string, string>("Points", pg.points.Count.ToString())
            };

        /// <summary>
        /// Shows or hides, as the group's Visible says, the group's point blocks in the active
        /// drawing (those whose point-group entry holds the group's id).
        /// </summary>
        public static void TogglePointGroup(PointGroup pg)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            List<ObjectId> ids = CYLAVIO.Helpers.PointGroupHelper.GetObjectidCollection(pg);
            using (doc.LockDocument())
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                foreach (ObjectId id in ids)
                    ((BlockReference)tr.GetObject(id, OpenMode.ForWrite)).Visible = pg.Visible;
                tr.Commit();
            }
        }
    }

    /// <summary>Numbers rounded to the user's coordinate precision.</summary>
    public static class TextFormatting
    {
        public static double getProjectPrecision(double value) => Math.Round(value, brivobex_userSettings.local.XY_Precision);
    }

    public static class Functions
    {
        /// <summary>The format showing a number with the user's coordinate precision ("F3" for 3 places).</summary>
        public static string getNumberFormat() => "F" + brivobex_userSettings.local.XY_Precision;
    }
}

namespace CYLAVIO.Models.PointGroup.PgSetting
{
    /// <summary>Whether point groups with points are shown when their statistics are read.</summary>
    public static class PgSetting
    {
        public static bool ElevationContour = true;
    }
}
