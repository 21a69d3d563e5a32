/*
 * Builds a ground-surface profile along a polyline outline from TIN triangles, then draws it at a
 * picked point or exports its points. All three entry points share one pipeline: apply text
 * styles, ensure the xdata application is registered, collect triangle faces, let LPROFILE
 * evaluate offset/elevation pairs along the outline, wrap the result in a Profile with datum,
 * scales, name and label pairs, and pick the style whose name is SurfaceProfile. They differ in
 * where the faces come from. The first looks faces up by TIN name along the polyline. The other
 * two read every face of a TinDataset by its GUID and keep only those shared with the outline. The
 * view-model variant takes its datum, scales and name from the VM and may skip the point prompt.
 */
using System.Linq;
using System.Windows.Forms;

using Teigha.DatabaseServices;
using _Geometry = Teigha.Geometry;
using LanlaZa.EditorInput;

using CYLAVIO.Helpers;
using CYLAVIO.Extensions;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels.Topography_VMs;

namespace Singletons
{
    internal partial class CrossSectionBuilder2
    {
        /// <summary>
        /// Create profile along the outline from the TIN with the given name
        /// </summary>
        /// <param name="outlineId"></param>
        /// <param name="tinName"></param>
        public static void CreateProfileByName(ObjectId outlineId, string tinName)
        {
            var doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            var ed = doc.Editor;
            ApplyTextStyles();

            CYLAVIO.Utils.AssureRegApp(XdataApps.xdataXLSECapp);

            var outline = outlineId.getEntity() as Teigha.DatabaseServices.Polyline;

            // The prompt text is the fixed English sentence followed by the translated interned
            // string.
            var pso = new PromptPointOptions("\nSpecify slope line start point." + CYLAVIO.Utils.LanguagesTranslation(StringTable.ReadInternedString(33689)));

            var pmtRslt = ed.GetPoint(pso);
            // A cancelled or failed pick ends the command before any TIN lookup or profile work is
            // done.
            if (pmtRslt.Status != PromptStatus.OK) return;

            var pt = pmtRslt.Value;

            // Here the face lookup is done by the finder against the named TIN and the polyline,
            // so no separate outline filtering step follows.
            var tinIds = TinFacesAlongPolylineFinder.GetFaceIdsAlongPolyline(outline, tinName);
            var lprofile = new LPROFILE(StringTable.ReadInternedString(47457) + tinName + StringTable.ReadInternedString(30767), outline);
            var triFaceSets = TriFaceListBuilder.ToTriFaces(tinIds, ResourceConstants.ReadDouble(108724));
            // This fills RLPairs on the LPROFILE; the count check below relies on it having run
            // first.
            lprofile.evaluateOffElevPairsFromTin(triFaceSets);

            // An empty pair list means the outline produced no sampled elevations, so the user
            // gets a translated message and nothing is drawn.
            if (lprofile.RLPairs.Count == 0)
            {
                MessageBox.Show(CYLAVIO.Utils.LanguagesTranslation(StringTable.ReadInternedString(150692)));
                return;
            }

            // The second constructor argument is the datum; scales, name and label pairs are set
            // on the instance afterwards.
            var profile = new Profile(lprofile, ResourceConstants.ReadDouble(108740));
            profile.VX = ResourceConstants.ReadDouble(108748);
            profile.name = StringTable.ReadInternedString(144839) + tinName + StringTable.ReadInternedString(30767);
            profile.HX = ResourceConstants.ReadDouble(108756);
            profile.setLabelPairs(ResourceConstants.ReadDouble(108764), ResourceConstants.ReadInt32(108772));

            // Get profile styles
            var profileStyles = ProfileStyleLoader.GetProfileStyles(TypesetLocationGetter.GetStyleSource());
            // FirstOrDefault leaves normalStyle null when no loaded style carries the
            // SurfaceProfile name, and that null is assigned to profile.style.
            var normalStyle = profileStyles.Where(ps => ps.Name == SPH_Profile.XSECProfileType.SurfaceProfile).FirstOrDefault();

            profile.style = normalStyle;

            DrawProfile(profile, pt);
        }

        /// <summary>
        /// Create profile along the outline from the selected TIN
        /// </summary>
        /// <param name="outlineId"></param>
        /// <param name="selectedTinSurface"></param>
        public static void CreateProfileFromTin(ObjectId outlineId, TinDataset selectedTinSurface)
        {
            var doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            var ed = doc.Editor;
            ApplyTextStyles();

            CYLAVIO.Utils.AssureRegApp(XdataApps.xdataXLSECapp);

            var outline = outlineId.getEntity() as Teigha.DatabaseServices.Polyline;

            var pso = new PromptPointOptions("\nSpecify slope line start point." + CYLAVIO.Utils.LanguagesTranslation(StringTable.ReadInternedString(33689)));

            var pmtRslt = ed.GetPoint(pso);
            if (pmtRslt.Status != PromptStatus.OK) return;

            var pt = pmtRslt.Value;
            // Every face id of the chosen dataset is fetched through its GUID, and the outline is
            // used only afterwards to narrow the set.
            var allTines = TinTriangleIdLookup.GetFaceIds(TinDatasetGuidReader.GetGuid(selectedTinSurface));
            var triFaceSets = TriFaceListBuilder.ToTriFaces(allTines, ResourceConstants.ReadDouble(108784));
            // Only triangles shared with the outline polyline are passed on to the profile
            // evaluation.
            var insideFaces = PolylineTinFaceFinder.GetCommonTriangles(outline, triFaceSets);

            // The null-conditional means a null dataset contributes an empty name part here.
            var lprofile = new LPROFILE(StringTable.ReadInternedString(47457) + selectedTinSurface?.Name + StringTable.ReadInternedString(30767), outline);
            lprofile.evaluateOffElevPairsFromTin(insideFaces);

            if (lprofile.RLPairs.Count == 0)
            {
                MessageBox.Show(CYLAVIO.Utils.LanguagesTranslation(StringTable.ReadInternedString(150692)));
                return;
            }

            var profile = new Profile(lprofile, ResourceConstants.ReadDouble(108800));
            profile.VX = ResourceConstants.ReadDouble(108808);
            profile.name = StringTable.ReadInternedString(144839) + selectedTinSurface.DisplayName + StringTable.ReadInternedString(30767);
            profile.HX = ResourceConstants.ReadDouble(108816);
            profile.setLabelPairs(ResourceConstants.ReadDouble(108824), ResourceConstants.ReadInt32(108832));

            // Get profile styles
            var profileStyles = ProfileStyleLoader.GetProfileStyles(TypesetLocationGetter.GetStyleSource());
            var normalStyle = profileStyles.Where(ps => ps.Name == SPH_Profile.XSECProfileType.SurfaceProfile).FirstOrDefault();

            profile.style = normalStyle;

            DrawProfile(profile, pt);
        }

        /// <summary>
        /// Create profile from the settings of the profile window
        /// </summary>
        /// <param name="VM"></param>
        /// <param name="offsetDist"></param>
        public static void CreateProfileFromTinVM(Profile_From_Tin_VM VM, double offsetDist = 1d)
        {
            var doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            var ed = doc.Editor;
            ApplyTextStyles();

            CYLAVIO.Utils.AssureRegApp(XdataApps.xdataXLSECapp);

            var outline = VM.OutlineId.getEntity() as Teigha.DatabaseServices.Polyline;
            var allTines = TinTriangleIdLookup.GetFaceIds(TinDatasetGuidReader.GetGuid(VM.SelectedTin));
            // The VM path builds the face set before asking for a point, so the following check
            // can stop the command without prompting.
            var triFaceSets = TriFaceListBuilder.ToTriFaces(allTines, ResourceConstants.ReadDouble(108836));
            var insideFaces = PolylineTinFaceFinder.GetCommonTriangles(outline, triFaceSets);

            // When the outline crosses no triangles the method returns silently, with no message,
            // unlike the empty-pairs case below.
            if (insideFaces.Count == 0) return;

            // The origin default stays unused unless IsPickPoint is set, because DrawProfile runs
            // only under that same flag.
            var pt = default(_Geometry.Point3d);
            if (VM.IsPickPoint)
            {
                var pso = new PromptPointOptions("\nSpecify slope line start point." + CYLAVIO.Utils.LanguagesTranslation(StringTable.ReadInternedString(33689)));

                var pmtRslt = ed.GetPoint(pso);
                if (pmtRslt.Status != PromptStatus.OK) return;

                pt = pmtRslt.Value;
            }

            var lprofile = new LPROFILE(VM.ProfileName, outline);
            // Only this variant checks the boolean result of the evaluation and stops when it
            // reports false.
            if (!lprofile.evaluateOffElevPairsFromTin(insideFaces)) return;

            if (lprofile.RLPairs.Count == 0)
            {
                MessageBox.Show(CYLAVIO.Utils.LanguagesTranslation(StringTable.ReadInternedString(150692)));
                return;
            }

            // Datum, horizontal scale, vertical scale and name come from the VM rather than from
            // resource constants.
            var profile = new Profile(lprofile, VM.Datum);
            profile.HX = VM.HorizontalScale;
            profile.VX = VM.VerticalScale;
            profile.name = StringTable.ReadInternedString(150713) + VM.ProfileName;

            // Get profile styles
            var profileStyles = ProfileStyleLoader.GetProfileStyles(TypesetLocationGetter.GetStyleSource());
            var normalStyle = profileStyles.Where(ps => ps.Name == SPH_Profile.XSECProfileType.SurfaceProfile).FirstOrDefault();

            profile.style = normalStyle;
            profile.setLabelPairs(ResourceConstants.ReadDouble(108868), ResourceConstants.ReadInt32(108876));

            // Export happens before drawing and does not depend on IsPickPoint. With both flags
            // off, the profile is built but neither exported nor drawn.
            if (VM.IsExportPoints) ExportProfilePoints(profile, VM.ExportPath);
            if (VM.IsPickPoint) DrawProfile(profile, pt);
        }
    }
}
