using CYLAVIO;
using System.Collections.Generic;
using System.Linq;

namespace Singletons
{
    internal partial class CrossSectionBuilder
    {
        /// <summary>
        /// Builds one section for each line in the view model from surveyed points, lays the
        /// sections out at a picked point, and can write a detailed report.
        /// </summary>
        public static void CreateXSectionsFromPoints(CYLAVIO.ViewModels.Topography_VMs.XSEC_From_Points_VM viewModel)
        {
            LanlaZa.ApplicationServices.Document document = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            LanlaZa.EditorInput.Editor editor = document.Editor;
            LanlaZa.EditorInput.PromptPointOptions pointOptions = new LanlaZa.EditorInput.PromptPointOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(33689))));
            LanlaZa.EditorInput.PromptPointResult pointResult = editor.GetPoint(pointOptions);
            // Cancelling the point prompt returns before the progress window opens, so the drawing
            // is left untouched.
            if (((int)pointResult.Status == ResourceConstants.ReadInt32(146592) ? 1 : 0) == ResourceConstants.ReadInt32(146596))
            {
                return;
            }
            Teigha.Geometry.Point3d insertionPoint = pointResult.Value;
            string progressMessage = SlotHolder076.FormatValue(StringTable.ReadInternedString(160643));
            int lineCount = InstanceHolder774.Invoke(viewModel).Count;
            int processed = ResourceConstants.ReadInt32(146600);
            List<CYLAVIO.Models.Topography.XSection> sections = new List<CYLAVIO.Models.Topography.XSection>();
            // The using block disposes the progress window on every exit, including the cancel
            // return.
            using (ProgressWindowService progress = SingletonHolder13015.Invoke())
            {
                ProgressMessageSetter.Invoke(progress, progressMessage);
                foreach (CYLAVIO.Models.Topography.XSECLINE line in InstanceHolder774.Invoke(viewModel))
                {
                    // Cancellation is checked once per line before it is built, so sections
                    // already built are dropped and nothing is drawn or reported.
                    if (SharedHolder029.Invoke(progress))
                    {
                        ProgressWindowCloser.Invoke(progress);
                        SlotHolder046.ReportError(StringTable.ReadInternedString(161699));
                        return;
                    }
                    CYLAVIO.Models.Topography.XSection section = BuildCrossSection(line, SingletonHolder00116.Invoke(viewModel));
                    if (section == null)
                    {
                        // Skipping here also skips the progress counter, so the percentage stays
                        // behind by one step for every line that produces no section.
                        continue;
                    }
                    // The points are sorted before the name is built and before the keep test,
                    // which reads the point count.
                    SingletonHolder02618.Invoke(section).Sort(ElevationSelectors.Instance.CompareElevation);
                    Sentinel0523.Invoke(section, StringFormatter.Invoke(SingletonHolder02214.Invoke(viewModel), InstanceHolder07110.Invoke((long)InstanceHolder1248.Invoke(InstanceHolder05310.Invoke(section), ResourceConstants.ReadInt32(146604)), SingletonHolder03314.Invoke(viewModel)), NameSuffixHolder.Invoke(viewModel)));
                    // When Sentinel204 equals the stored value, a constant alone decides whether
                    // the section is kept. Otherwise the section must have more points than a
                    // stored threshold.
                    bool keepSection = Sentinel204.Invoke(section) == ResourceConstants.ReadDouble(146608)
                        ? ResourceConstants.ReadInt32(146620) != 0
                        : SingletonHolder02618.Invoke(section).Count > ResourceConstants.ReadInt32(146616);
                    if (keepSection)
                    {
                        SingletonHolder544.Invoke(section);
                        CobaltHolder.Invoke(section);
                        ProfileAssigner.Invoke(section, ResourceConstants.ReadDouble(146624), ResourceConstants.ReadInt32(146632));
                        sections.Add(section);
                    }
                    processed += ResourceConstants.ReadInt32(146636);
                    // The division is done in double to avoid integer division. lineCount cannot
                    // be zero here, because an empty list never enters the loop.
                    int percent = (int)((double)processed / (double)lineCount * ResourceConstants.ReadDouble(146640));
                    Sentinel904.Invoke(progress, percent);
                }
                ProgressWindowCloser.Invoke(progress);
            }
            // If every section was skipped or rejected, an error is reported and no profile is
            // drawn.
            if (sections.Count == ResourceConstants.ReadInt32(146648))
            {
                SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(161774)));
            }
            else
            {
                BuildProfile(sections, insertionPoint, StaticHolder033.Invoke(viewModel), StateHolder10.Invoke(viewModel), SingletonHolder0613.Invoke(viewModel), SingletonHolder1272.Invoke(viewModel), SingletonHolder12716.Invoke(viewModel));
                // A report is written only when the report option is on and the check on the
                // report target gives the expected result.
                bool writeReport = !InstanceHolder0497.Invoke(viewModel)
                    ? ResourceConstants.ReadInt32(146672) != 0
                    : (SingletonHolder09412.Invoke(InstanceHolder08814.Invoke(viewModel)) ? 1 : 0) == ResourceConstants.ReadInt32(146668);
                if (writeReport)
                {
                    WriteDetailedReport(InstanceHolder08814.Invoke(viewModel), sections);
                }
            }
        }

        /// <summary>
        /// Same flow as the points version, but it builds from contour lines. Profile drawing is
        /// optional, and it writes an elevation report instead.
        /// </summary>
        public static void UpdateXSectionContours(CYLAVIO.ViewModels.Topography_VMs.XSEC_Cont_VM viewModel, double scaleFactor = 1.0)
        {
            LanlaZa.ApplicationServices.Document document = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            LanlaZa.EditorInput.Editor editor = document.Editor;
            // This runs before the point prompt, so it also happens when the user cancels.
            StaticHolder0845.Invoke(CYLAVIO.Settings.XdataApps.xdataXLSECapp);
            int lineCount = SingletonHolder1311.Invoke(viewModel).Count;
            int processed = ResourceConstants.ReadInt32(146704);
            LanlaZa.EditorInput.PromptPointOptions pointOptions = new LanlaZa.EditorInput.PromptPointOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(33689))));
            LanlaZa.EditorInput.PromptPointResult pointResult = editor.GetPoint(pointOptions);
            if (((int)pointResult.Status == ResourceConstants.ReadInt32(146708) ? 1 : 0) == ResourceConstants.ReadInt32(146712))
            {
                return;
            }
            Teigha.Geometry.Point3d insertionPoint = pointResult.Value;
            // The progress window here has no using block, so each exit path must close it
            // explicitly.
            ProgressWindowService progress = SingletonHolder13015.Invoke();
            string progressMessage = SlotHolder076.FormatValue(StringTable.ReadInternedString(160643));
            ProgressMessageSetter.Invoke(progress, progressMessage);
            List<CYLAVIO.Models.Topography.XSection> sections = new List<CYLAVIO.Models.Topography.XSection>();
            List<CYLAVIO.Models.Topography.ProfileStyle> profileStyles = Sentinel343.Invoke(SingletonHolder10013.Invoke());
            // FirstOrDefault yields null when no style matches, and that null is passed on as is.
            CYLAVIO.Models.Topography.ProfileStyle hiddenStyle = profileStyles.FirstOrDefault(ElevationSelectors.Instance.IsHiddenStyle);
            Sentinel902.Invoke(hiddenStyle, StringTable.ReadInternedString(24620));
            foreach (CYLAVIO.Models.Topography.XSECLINE line in SingletonHolder1311.Invoke(viewModel))
            {
                if (SharedHolder029.Invoke(progress))
                {
                    ProgressWindowCloser.Invoke(progress);
                    editor.WriteMessage(StringTable.ReadInternedString(148211));
                    return;
                }
                CYLAVIO.Models.Topography.XSection section = BuildXSection(line, viewModel.Lines, ResourceConstants.ReadDouble(146716));
                // Sections with too few points are skipped without any message, but they still
                // advance the progress counter.
                if (SingletonHolder02618.Invoke(section).Count > ResourceConstants.ReadInt32(146724))
                {
                    SingletonHolder02618.Invoke(section).Sort(ElevationSelectors.Instance.CompareElevations);
                    Sentinel0523.Invoke(section, StringFormatter.Invoke(Holder1114.Invoke(viewModel), InstanceHolder07110.Invoke((long)InstanceHolder1248.Invoke(InstanceHolder05310.Invoke(section), ResourceConstants.ReadInt32(146728)), SingletonHolder0842.Invoke(viewModel)), OasisMarker.Invoke(viewModel)));
                    SingletonHolder544.Invoke(section);
                    CobaltHolder.Invoke(section);
                    ProfileAssigner.Invoke(section, ResourceConstants.ReadDouble(146732), ResourceConstants.ReadInt32(146740));
                    // The equality test is the reverse of the one in the points version. A
                    // constant decides the result when the value differs from the stored one.
                    bool keepSection = Sentinel204.Invoke(section) != ResourceConstants.ReadDouble(146744)
                        ? ResourceConstants.ReadInt32(146756) != 0
                        : SingletonHolder02618.Invoke(section).Count > ResourceConstants.ReadInt32(146752);
                    if (keepSection)
                    {
                        sections.Add(section);
                    }
                    // The hidden style is applied to every section that passed the point-count
                    // check, whether or not it was kept.
                    SingletonHolder01717.Invoke(section, hiddenStyle);
                }
                processed += ResourceConstants.ReadInt32(146760);
                double percent = (double)processed / (double)lineCount * ResourceConstants.ReadDouble(146764);
                // The message is set again on each pass, before the percentage is updated.
                Umbra.Invoke(progress, progressMessage);
                Sentinel904.Invoke(progress, (int)percent);
            }
            ProgressWindowCloser.Invoke(progress);
            if (sections.Count == ResourceConstants.ReadInt32(146772))
            {
                SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(161774)));
            }
            else
            {
                // Sections are laid out only when the view-model option is set. A report can still
                // be written without them.
                if (SingletonHolder09210.Invoke(viewModel))
                {
                    BuildProfile(sections, insertionPoint, SingletonHolder00113.Invoke(viewModel), InstanceHolder0784.Invoke(viewModel), Holder0403.Invoke(viewModel), Sentinel067.Invoke(viewModel), StaticHolder0464.Invoke(viewModel));
                }
                bool writeReport = !InstanceHolder10516.Invoke(viewModel)
                    ? ResourceConstants.ReadInt32(146780) != 0
                    : (SingletonHolder09412.Invoke(InstanceHolder0163.Invoke(viewModel)) ? 1 : 0) == ResourceConstants.ReadInt32(146776);
                if (writeReport)
                {
                    WriteElevationReportWithOption(InstanceHolder0163.Invoke(viewModel), sections, ResourceConstants.ReadInt32(146784) != 0);
                }
            }
        }
    }
}
