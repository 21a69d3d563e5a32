/*
 * Rebuilds every cross-section drawn for a profile after that profile's settings change. Sections
 * are found by xdata holding the profile's id. For each one, the stored elevations, chainages and
 * layer filter are read back from its xdata, and a new section is built and styled from the view
 * model. The new section is drawn at the old insertion point, and then the old entity is erased.
 * Progress goes to both a progress meter and a status-bar percentage, and when the view model asks
 * for labels the rebuilt sections feed an elevation report.
 */
using System.Collections.Generic;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Runtime;
using IcPoint3d = Teigha.Geometry.Point3d;
using CYLAVIO.ViewModels.Topography_VMs;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;

// Create a Topographic Cross-Section

namespace Singletons
{
	internal partial class CrossSectionBuilder
	{
		/// <summary>
		/// If no section carries the profile's id, the loop is skipped and the meter only starts
		/// and stops, but the report step below still runs on an empty list.
		/// </summary>
		public static void UpdateProfileSections(Profile_Modify_VM profileVm)
		{
			Document doc = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
			Database db = DocumentDatabaseGetter.GetDatabase(doc);
			Editor ed = SingletonHolder1052.GetEditor(doc);
			// The search runs once, before any erasure, so erasing entities in the loop does not
			// change this list.
			List<ObjectId> sectionIds = FindReferencesByXdataValue(ModifiedProfileKeyGetter.GetProfileId(profileVm));
			List<XSection> sections = new List<XSection>();
			string progressText = SlotHolder076.FormatValue(StringTable.ReadInternedString(160643));
			int total = sectionIds.Count;
			// Both the starting count and the per-section step come from resource constants.
			int processed = ResourceConstants.ReadInt32(142808);
			ProgressMeter meter = new ProgressMeter();
			meter.Start(SlotHolder076.FormatValue(StringTable.ReadInternedString(132028)));
			// The limit equals the section count, so one MeterProgress call per section fills the
			// meter.
			meter.SetLimit(sectionIds.Count);
			foreach (ObjectId sectionId in sectionIds)
			{

				IcPoint3d insertionPoint = BlockInsertionPointReader.GetInsertionPoint(sectionId);
				ResultBuffer xdata = XdataReader.Read(sectionId, XdataApps.xdataXLSECapp);
				TypedValue[] values = ResultBufferArrayConverter.GetTypedValues(xdata);
				// These defaults are always overwritten, because both branches below assign all
				// four values and the layer filter.
				double startElevation = ResourceConstants.ReadDouble(142812);
				double endElevation = ResourceConstants.ReadDouble(142820);
				double startChainage = ResourceConstants.ReadDouble(142828);
				double endChainage = ResourceConstants.ReadDouble(142836);
				string layerFilter = "";
				// Two xdata layouts are handled. When the chosen field's text contains the marker
				// string, each value is packed with other text and recovered by splitting on one
				// separator character and taking one part. Otherwise each field holds the bare
				// value and is parsed directly.
				if (TextContainmentChecker.Check(SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(142844)])), StringTable.ReadInternedString(29128)))
				{
					string fieldText = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(142864)]));
					// Each separator array is rebuilt from constants, and only the single element
					// set on the next line is filled.
					char[] separators = new char[ResourceConstants.ReadInt32(142868)];
					separators[ResourceConstants.ReadInt32(142872)] = (char)ResourceConstants.ReadInt32(142876);
					string[] parts = StringSplitter.Split(fieldText, separators);
					startElevation = DoubleTextParser.ParseDouble(parts[ResourceConstants.ReadInt32(142880)]);
					fieldText = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(142884)]));
					separators = new char[ResourceConstants.ReadInt32(142888)];
					separators[ResourceConstants.ReadInt32(142892)] = (char)ResourceConstants.ReadInt32(142896);
					parts = StringSplitter.Split(fieldText, separators);
					endElevation = DoubleTextParser.ParseDouble(parts[ResourceConstants.ReadInt32(142900)]);
					fieldText = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(142904)]));
					separators = new char[ResourceConstants.ReadInt32(142908)];
					separators[ResourceConstants.ReadInt32(142912)] = (char)ResourceConstants.ReadInt32(142916);
					parts = StringSplitter.Split(fieldText, separators);
					startChainage = DoubleTextParser.ParseDouble(parts[ResourceConstants.ReadInt32(142920)]);
					fieldText = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(142924)]));
					separators = new char[ResourceConstants.ReadInt32(142928)];
					separators[ResourceConstants.ReadInt32(142932)] = (char)ResourceConstants.ReadInt32(142936);
					parts = StringSplitter.Split(fieldText, separators);
					endChainage = DoubleTextParser.ParseDouble(parts[ResourceConstants.ReadInt32(142940)]);
					fieldText = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(142944)]));
					separators = new char[ResourceConstants.ReadInt32(142948)];
					separators[ResourceConstants.ReadInt32(142952)] = (char)ResourceConstants.ReadInt32(142956);
					parts = StringSplitter.Split(fieldText, separators);
					// The layer filter is kept as text, not parsed.
					layerFilter = parts[ResourceConstants.ReadInt32(142960)];
				}
				else
				{
					startElevation = DoubleTextParser.ParseDouble(SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(142964)])));
					endElevation = DoubleTextParser.ParseDouble(SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(142968)])));
					startChainage = DoubleTextParser.ParseDouble(SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(142972)])));
					endChainage = DoubleTextParser.ParseDouble(SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(142976)])));
					layerFilter = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(142980)]));
				}


				// The section is built from the stored end elevation, both chainages and the layer
				// filter, plus the view model's style, vertical scale and profile id.
				XSection section = CreateXSection(sectionId, insertionPoint, ProfileModifyStyleReader.GetStyle(profileVm), layerFilter, ProfileVerticalScaleReader.GetVerticalScale(ProfileModifyStyleReader.GetStyle(profileVm)), endElevation, startChainage, ModifiedProfileKeyGetter.GetProfileId(profileVm), endChainage);
				// The end chainage is also used as the section's horizontal scale value.
				XSectionHorizontalScaleSetter.SetHorizontalScale(section, endChainage);
				double scale = ProfileModifyVScaleReader.GetScale(profileVm);



				IcPoint3d drawPoint = insertionPoint;
				ProfileAssigner.Assign(section, ProfileHLabelIntervalReader.GetSetting(ProfileModifyStyleReader.GetStyle(profileVm)),
							ProfileModifyLabelIndexReader.GetOption(profileVm));
				SectionStyleAssigner.ApplyStyle(section,
					ProfileModifyStyleReader.GetStyle(profileVm));
				// The scale is written onto whatever style the section holds after ApplyStyle, so
				// the view model's scale is the value left on it.
				ProfileVerticalScaleSetter.SetValue(SectionStyleGetter.GetStyle(section),
					scale);
				// The layer filter also becomes the section's name.
				SectionNameSetter.SetSectionName(section,
					layerFilter);
				XSectionOffsetSetter.SetStartChainage(section,
					startChainage);
				// The section is drawn at the old insertion point, so the rebuilt section takes
				// the place of the one erased below.
				DrawCrossSection(section, drawPoint, scale,
					sectionLabel: ModifiedProfileKeyGetter.GetProfileId(profileVm));
				sections.Add(section);
				// The old entity is erased only after its replacement has been drawn.
				ObjectIdEraser.EraseObject(sectionId);

				processed += ResourceConstants.ReadInt32(142984);
				// The total is never zero here, because the loop only runs when ids were found.
				double percent = (double)processed / total * ResourceConstants.ReadDouble(142988);
				StatusBarProgressReporter.ReportProgress(progressText, percent);

				meter.MeterProgress();
				// UI events are pumped and the screen is updated after each section, so the meter
				// and status text repaint during long runs.
				PendingUiEventsProcessor.DoEvents();
				WinFormsEventPump.UpdateScreen();
			}
			meter.Stop();
			if (VmDrawLabelsReader.Read(profileVm))
			{
				// The report receives the rebuilt sections in the order their ids were found.
				WriteElevationReport(VmLabelTextReader.Read(profileVm), sections);
			}
		}
	}
}
