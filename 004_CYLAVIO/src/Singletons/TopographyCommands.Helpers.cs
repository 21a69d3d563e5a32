using System.Collections.Generic;
using System.Linq;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal partial class TopographyCommands
    {
        // A named profile of the station and elevation pairs.
        internal static Profile ConvertAndSaveProfile2D(string name, List<RdElev> points)
        {
            Profile profile = new Profile(points.Select(p => new profilePoint(p.Offset, p.Elevation)).ToList());
            profile.setProperties(name);
            return profile;
        }

        // The hidden strings of the given ids, one after the other.
        internal static string LogMessage(params string[] ids) => string.Concat(ids.Select(id => StringTable.ReadInternedString(int.Parse(id))));

        // The hidden string of the id, or that string formatted with the given text.
        internal static string SystemstrReturn(int id) => StringTable.ReadInternedString(id);
        internal static string SystemstrReturn(int id, string text) => string.Format(StringTable.ReadInternedString(id), text);

        // The number of profiles drawn in the drawing: the model-space entities tagged with the
        // profile xdata.
        internal static long CountProfileRecords(Teigha.DatabaseServices.Database db)
        {
            long count = 0;
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var ms = (Teigha.DatabaseServices.BlockTableRecord)tr.GetObject(Teigha.DatabaseServices.SymbolUtilityServices.GetBlockModelSpaceId(db), Teigha.DatabaseServices.OpenMode.ForRead);
                foreach (Teigha.DatabaseServices.ObjectId id in ms)
                    if (tr.GetObject(id, Teigha.DatabaseServices.OpenMode.ForRead).GetXDataForApplication(CYLAVIO.Settings.XdataApps.xdataXLSECapp) != null) count++;
                tr.Commit();
            }
            return count;
        }

        // The block reference the user picks (a drawn profile); null when nothing is picked.
        internal static Teigha.DatabaseServices.ObjectId SelectBlockReference()
        {
            var options = new LanlaZa.EditorInput.PromptEntityOptions("\nSelect a profile: ");
            options.SetRejectMessage("\nNot a block reference.");
            options.AddAllowedClass(typeof(Teigha.DatabaseServices.BlockReference), true);
            var result = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.GetEntity(options);
            return result.Status == LanlaZa.EditorInput.PromptStatus.OK ? result.ObjectId : Teigha.DatabaseServices.ObjectId.Null;
        }

        // The vertices of a 3D polyline, in order.
        internal static Teigha.Geometry.Point3dCollection Polyline3dVertices(Teigha.DatabaseServices.ObjectId id)
        {
            var points = new Teigha.Geometry.Point3dCollection();
            using (var tr = id.Database.TransactionManager.StartTransaction())
            {
                var pl = (Teigha.DatabaseServices.Polyline3d)tr.GetObject(id, Teigha.DatabaseServices.OpenMode.ForRead);
                foreach (Teigha.DatabaseServices.ObjectId vid in pl)
                    points.Add(((Teigha.DatabaseServices.PolylineVertex3d)tr.GetObject(vid, Teigha.DatabaseServices.OpenMode.ForRead)).Position);
                tr.Commit();
            }
            return points;
        }

        // The profile styles of the session's style file.
        internal static List<ProfileStyle> GOProfilStyles(string source) => CYLAVIO.Helpers.Style_Helper.LoadProfileStyles(CYLAVIO.Session.Get_TYPESET_LOC());

        internal static void SetProfilLayStyle(Profile profile, ProfileStyle style) => profile.style = style;

        // The vertical and horizontal factors the profile is drawn with.
        internal static void ChangeProfileHW(Profile profile, double height, double width)
        {
            profile.VX = height;
            profile.HX = width;
        }

        internal static void SetProfileScale(Profile profile, double scale, bool vertical)
        {
            if (vertical) profile.VX = scale; else profile.HX = scale;
        }
    }
}
