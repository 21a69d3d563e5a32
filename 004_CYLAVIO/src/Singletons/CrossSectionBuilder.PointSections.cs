/*
 * Builds cross sections from the lines the view model supplies and draws them as a profile. After
 * the user picks an insertion point, each line becomes a section. The section's offset-elevation
 * points are sorted, it is named from the view model's prefix, formatted chainage and suffix, and
 * then filtered; kept sections are updated and collected. A progress window tracks the share of
 * lines handled, and cancelling closes it, reports an error and returns without drawing. Collected
 * sections are drawn at the picked point with the view model's direction, scales, grid and title,
 * and a detailed report may then be written.
 */
using CYLAVIO;
using System.Collections.Generic;
using System.Linq;

namespace Singletons
{
    internal partial class CrossSectionBuilder
    {
        public static void CreateXSectionsFromPoints(CYLAVIO.ViewModels.Topography_VMs.XSEC_From_Points_VM viewModel)
        {
            LanlaZa.ApplicationServices.Document document = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            LanlaZa.EditorInput.Editor editor = document.Editor;
            LanlaZa.EditorInput.PromptPointOptions pointOptions = new LanlaZa.EditorInput.PromptPointOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(33689))));
            LanlaZa.EditorInput.PromptPointResult pointResult = editor.GetPoint(pointOptions);
            // The status is compared with a stored value, and the resulting 0 or 1 is compared
            // with another; when they match, the command ends before any section is built.
            if (((int)pointResult.Status == ResourceConstants.ReadInt32(146592) ? 1 : 0) == ResourceConstants.ReadInt32(146596))
            {
                return;
            }
            Teigha.Geometry.Point3d insertionPoint = pointResult.Value;
            string progressMessage = SlotHolder076.FormatValue(StringTable.ReadInternedString(160643));
            // The line list is read here only to count it, as the divisor for the progress
            // percentage; it is read again for the loop, so the percentage relies on both reads
            // giving the same lines.
            int lineCount = PointSectionLinesReader.Invoke(viewModel).Count;
            int processed = ResourceConstants.ReadInt32(146600);
            List<CYLAVIO.Models.Topography.XSection> sections = new List<CYLAVIO.Models.Topography.XSection>();
            using (ProgressWindowService progress = ProgressWindowServiceFactory.Invoke())
            {
                ProgressMessageSetter.Invoke(progress, progressMessage);
                foreach (CYLAVIO.Models.Topography.XSECLINE line in PointSectionLinesReader.Invoke(viewModel))
                {
                    if (ProgressCancellationChecker.Invoke(progress))
                    {
                        ProgressWindowCloser.Invoke(progress);
                        SlotHolder046.ReportError(StringTable.ReadInternedString(161699));
                        return;
                    }
                    // A null result skips the line without advancing the processed counter, so
                    // skipped lines never move the progress bar.
                    CYLAVIO.Models.Topography.XSection section = BuildCrossSection(line, PointSectionSearchOffsetGetter.Invoke(viewModel));
                    if (section == null)
                    {
                        continue;
                    }
                    // Sorting happens before naming and the keep test, so later steps see the
                    // points in CompareElevation order.
                    SectionOffsetElevationReader.Invoke(section).Sort(ElevationSelectors.Instance.CompareElevation);
                    // The station is rounded, cast to long and formatted with the view model's
                    // digit count; the name is the prefix, then that chainage text, then the
                    // suffix.
                    SectionNameSetter.Invoke(section, string.Concat(PointSectionNamePrefixGetter.Invoke(viewModel), ChainageTextFormatter.Invoke((long)System.Math.Round(SectionStationReader.Invoke(section), ResourceConstants.ReadInt32(146604)), PointSectionChainageDigitsGetter.Invoke(viewModel)), XsecPointsNameSuffixReader.Invoke(viewModel)));
                    // When SectionMinElevationReader equals the stored value, a constant alone decides whether
                    // the section is kept. Otherwise the section must have more points than a
                    // stored threshold.
                    bool keepSection = SectionMinElevationReader.Invoke(section) == ResourceConstants.ReadDouble(146608)
                        ? ResourceConstants.ReadInt32(146620) != 0
                        : SectionOffsetElevationReader.Invoke(section).Count > ResourceConstants.ReadInt32(146616);
                    if (keepSection)
                    {
                        // Only kept sections get these updates in this order and reach the profile
                        // builder.
                        XSectionPropertyUpdater.Invoke(section);
                        CrossSectionCpDistanceSetter.Invoke(section);
                        ProfileAssigner.Invoke(section, ResourceConstants.ReadDouble(146624), ResourceConstants.ReadInt32(146632));
                        sections.Add(section);
                    }
                    processed += ResourceConstants.ReadInt32(146636);
                    // Example: with processed at 3 and lineCount at 12, 3/12 = 0.25 is scaled by
                    // the stored factor and truncated by the int cast.
                    int percent = (int)((double)processed / (double)lineCount * ResourceConstants.ReadDouble(146640));
                    ProgressWindowUpdater.Invoke(progress, percent);
                }
                // Closing here covers the normal finish; the using block still disposes the
                // service, including after a cancel.
                ProgressWindowCloser.Invoke(progress);
            }
            // When no section was kept, an error is reported and nothing is drawn or written.
            if (sections.Count == ResourceConstants.ReadInt32(146648))
            {
                SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(161774)));
            }
            else
            {
                BuildProfile(sections, insertionPoint, PointSectionPlotDirectionReader.Invoke(viewModel), PointSectionVerticalScaleReader.Invoke(viewModel), PointSectionHorizontalScaleGetter.Invoke(viewModel), PointSectionDrawGridReader.Invoke(viewModel), PointSectionProfileTitleReader.Invoke(viewModel));
                // With the report flag off, a stored constant decides; with it on, whether the
                // report path is null or empty is compared with a stored value.
                bool writeReport = !PointSectionReportFlagReader.Invoke(viewModel)
                    ? ResourceConstants.ReadInt32(146672) != 0
                    : (string.IsNullOrEmpty(PointSectionReportPathReader.Invoke(viewModel)) ? 1 : 0) == ResourceConstants.ReadInt32(146668);
                if (writeReport)
                {
                    WriteDetailedReport(PointSectionReportPathReader.Invoke(viewModel), sections);
                }
            }
        }
    }
}
