using CYLAVIO;
using System.Collections.Generic;
using System.Linq;

namespace Singletons
{
    internal partial class CrossSectionBuilder
    {
        /// <summary>
        /// Same flow as the points version, but it builds from contour lines. Profile drawing is
        /// optional, and it writes an elevation report instead.
        /// </summary>
        public static void UpdateXSectionContours(CYLAVIO.ViewModels.Topography_VMs.XSEC_Cont_VM viewModel, double scaleFactor = 1.0)
        {
            LanlaZa.ApplicationServices.Document document = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            LanlaZa.EditorInput.Editor editor = document.Editor;
            // This runs before the point prompt, so it also happens when the user cancels.
            RegAppEnsurer.Invoke(CYLAVIO.Settings.XdataApps.xdataXLSECapp);
            int lineCount = ContourSectionLinesReader.Invoke(viewModel).Count;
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
            ProgressWindowService progress = ProgressWindowServiceFactory.Invoke();
            string progressMessage = SlotHolder076.FormatValue(StringTable.ReadInternedString(160643));
            ProgressMessageSetter.Invoke(progress, progressMessage);
            List<CYLAVIO.Models.Topography.XSection> sections = new List<CYLAVIO.Models.Topography.XSection>();
            List<CYLAVIO.Models.Topography.ProfileStyle> profileStyles = ProfileStyleLoader.Invoke(TypesetLocationGetter.Invoke());
            // FirstOrDefault yields null when no style matches, and that null is passed on as is.
            CYLAVIO.Models.Topography.ProfileStyle hiddenStyle = profileStyles.FirstOrDefault(ElevationSelectors.Instance.IsHiddenStyle);
            ProfileChainageFormatSetter.Invoke(hiddenStyle, StringTable.ReadInternedString(24620));
            foreach (CYLAVIO.Models.Topography.XSECLINE line in ContourSectionLinesReader.Invoke(viewModel))
            {
                if (ProgressCancellationChecker.Invoke(progress))
                {
                    ProgressWindowCloser.Invoke(progress);
                    editor.WriteMessage(StringTable.ReadInternedString(148211));
                    return;
                }
                CYLAVIO.Models.Topography.XSection section = BuildXSection(line, viewModel.Lines, ResourceConstants.ReadDouble(146716));
                // Sections with too few points are skipped without any message, but they still
                // advance the progress counter.
                if (SectionOffsetElevationReader.Invoke(section).Count > ResourceConstants.ReadInt32(146724))
                {
                    SectionOffsetElevationReader.Invoke(section).Sort(ElevationSelectors.Instance.CompareElevations);
                    SectionNameSetter.Invoke(section, string.Concat(ContourSectionPrefixReader.Invoke(viewModel), ChainageTextFormatter.Invoke((long)System.Math.Round(SectionStationReader.Invoke(section), ResourceConstants.ReadInt32(146728)), ContourSectionChainageDigitsGetter.Invoke(viewModel)), ContourSectionSuffixReader.Invoke(viewModel)));
                    XSectionPropertyUpdater.Invoke(section);
                    CrossSectionCpDistanceSetter.Invoke(section);
                    ProfileAssigner.Invoke(section, ResourceConstants.ReadDouble(146732), ResourceConstants.ReadInt32(146740));
                    // The equality test is the reverse of the one in the points version. A
                    // constant decides the result when the value differs from the stored one.
                    bool keepSection = SectionMinElevationReader.Invoke(section) != ResourceConstants.ReadDouble(146744)
                        ? ResourceConstants.ReadInt32(146756) != 0
                        : SectionOffsetElevationReader.Invoke(section).Count > ResourceConstants.ReadInt32(146752);
                    if (keepSection)
                    {
                        sections.Add(section);
                    }
                    // The hidden style is applied to every section that passed the point-count
                    // check, whether or not it was kept.
                    SectionStyleAssigner.Invoke(section, hiddenStyle);
                }
                processed += ResourceConstants.ReadInt32(146760);
                double percent = (double)processed / (double)lineCount * ResourceConstants.ReadDouble(146764);
                // The message is set again on each pass, before the percentage is updated.
                ProgressWindowMessageSetter.Invoke(progress, progressMessage);
                ProgressWindowUpdater.Invoke(progress, (int)percent);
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
                    BuildProfile(sections, insertionPoint, ContourSectionPlotDirectionGetter.Invoke(viewModel), ContourSectionVScaleReader.Invoke(viewModel), ContourSectionHScaleReader.Invoke(viewModel), SectionContourGridOptionReader.Invoke(viewModel), ContourSectionTextStyleReader.Invoke(viewModel));
                }
                bool writeReport = !ContourSectionReportFlagReader.Invoke(viewModel)
                    ? ResourceConstants.ReadInt32(146780) != 0
                    : (string.IsNullOrEmpty(ContourSectionReportPathReader.Invoke(viewModel)) ? 1 : 0) == ResourceConstants.ReadInt32(146776);
                if (writeReport)
                {
                    WriteElevationReportWithOption(ContourSectionReportPathReader.Invoke(viewModel), sections, ResourceConstants.ReadInt32(146784) != 0);
                }
            }
        }
    }
}
