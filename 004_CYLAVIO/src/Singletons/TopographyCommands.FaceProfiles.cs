/*
 * Two editor commands that link a picked face to a named triangulated surface and then build a
 * section or profile from it. Both run the same prologue. They get the active document, its
 * database and editor, and stop at the IsLicenseValid gate or on an entity id read from the
 * database. Next they register two xdata applications, set two host system variables and prompt
 * for a Face or Group. The surface name comes from the picked entity's xdata under xDataTinApp and
 * stays empty when there is none. BuildTinFace then asks for a line and passes its endpoints to
 * CrossSectionBuilder, while EditTinFacePolyline picks or creates a polyline and passes its id to
 * CrossSectionBuilder2.
 */
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Runtime;
using LanlaZa.EditorInput;
using System.Collections.Generic; 
using System;
using CYLAVIO.Settings;
using LanlaZa.ApplicationServices;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal partial class TopographyCommands
    {
        /// <summary>
        /// Builds a cross section along a user line only after confirming that the line's start
        /// point lies on a triangle of the surface named by the picked face; any failed prompt or
        /// check ends the command without drawing.
        /// </summary>
        public static void BuildTinFace()
        {

            Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database database = DocumentDatabaseGetter.GetDatabase(document);
            Editor editor = SingletonHolder1052.GetEditor(document);
            // The boolean from IsLicenseValid is turned into 0 or 1 and compared with a stored
            // constant; on a match only a message is written and nothing else runs.
            if ((SingletonHolder07814.IsLicenseValid(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(228960))
            {
                Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
            }
            else
            {
                // GetEntityId reads a value from the database; when it equals the stored constant
                // an error is reported and the command stops before anything is registered or
                // prompted.
                long entityId = SlotHolder114.GetEntityId(database);
                if (entityId == ResourceConstants.ReadInt32(228964))
                {
                    SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
                }
                else
                {
                    // Both xdata applications are registered before any xdata is read, and each
                    // registration is followed by a system variable write.
                    RegAppEnsurer.RegisterApp(CYLAVIO.Settings.XdataApps.xdataXLSECapp);
                    HostSystemVariableWriter.SetSystemVariable(StringTable.ReadInternedString(159831), (object)ResourceConstants.ReadInt32(228968));
                    RegAppEnsurer.RegisterApp(CYLAVIO.Settings.XdataApps.xDataTinApp);
                    HostSystemVariableWriter.SetSystemVariable(StringTable.ReadInternedString(158488), (object)ResourceConstants.ReadInt32(228972));
                    PromptEntityOptions faceOptions = EntityPromptOptionsFactory.CreateEntityOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(175604))));
                    PromptMessageSetter.SetRejectMessage(faceOptions, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(175623))));
                    // Only Face and Group entities are accepted by the pick; the flag passed with
                    // each class comes from a stored constant rather than a literal.
                    AllowedEntityClassAdder.AddAllowedClass(faceOptions, RuntimeTypeResolver.GetTypeFromHandle(typeof(Face).TypeHandle), ResourceConstants.ReadInt32(228976) != 0);
                    AllowedEntityClassAdder.AddAllowedClass(faceOptions, RuntimeTypeResolver.GetTypeFromHandle(typeof(Group).TypeHandle), ResourceConstants.ReadInt32(228980) != 0);
                    PromptEntityResult faceResult = EditorEntityPrompter.GetEntity(editor, faceOptions);
                    // A null result ends the command; otherwise the status comparison, as 0 or 1,
                    // is matched against another stored constant, and the command also ends when
                    // they agree.
                    if (faceResult == null) return;
                    if (((int)PromptResultStatusReader.GetDoubleStatus(faceResult) == ResourceConstants.ReadInt32(228984) ? 1 : 0) == ResourceConstants.ReadInt32(228988)) return;
                    ObjectId faceId = PickedEntityIdGetter.GetObjectId(faceResult);
                    ResultBuffer xdata = XdataReader.ReadXdata(faceId, CYLAVIO.Settings.XdataApps.xDataTinApp);
                    string tinName = "";
                    // The surface name is taken from one indexed typed value of the xdata, split
                    // on a single stored separator character. Without xdata under xDataTinApp,
                    // tinName stays empty and the later lookups run with an empty name.
                    if (ResultBufferInequalityChecker.AreDifferent(xdata, null))
                    {
                        TypedValue[] values = ResultBufferArrayConverter.GetTypedValues(xdata);
                        string firstValue = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(228992)]));
                        string text = firstValue;
                        char[] separators = new char[ResourceConstants.ReadInt32(228996)];
                        separators[ResourceConstants.ReadInt32(229000)] = (char)ResourceConstants.ReadInt32(229004);
                        string[] parts = StringSplitter.Split(text, separators);
                        // The part count is compared unsigned against a stored threshold, so only
                        // a value that splits into more parts than that threshold yields a name;
                        // otherwise tinName remains empty.
                        if ((uint)parts.Length > (uint)ResourceConstants.ReadInt32(229008))
                        {
                            tinName = SingletonHolder06815.FormatMessage(parts[ResourceConstants.ReadInt32(229012)]);
                        }
                    }
                    // The line prompt can return null, which ends the command.
                    Line sectionLine = JiggedLinePrompter.SelectLine();
                    if (ObjectReferenceComparer.AreEqual(sectionLine, null)) return;
                    // A line whose length equals the stored double only produces a message, so no
                    // section is attempted for it.
                    if (LineLengthReader.GetLength(sectionLine) == ResourceConstants.ReadDouble(229016))
                    {
                        Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(132089))));
                    }
                    else
                    {
                        if (ObjectReferenceComparer.AreEqual(sectionLine, null)) return;
                        // The start point is read from the selected line, while the section
                        // endpoints later come from a clone of it.
                        Point3d basePoint = LineStartPointGetter.GetBasePoint(sectionLine);
                        Line lineCopy = DbObjectCloner.Clone(sectionLine) as Line;
                        // Face ids for the named surface are collected and read into TriFace
                        // triangles with a stored double argument. The triangle under the start
                        // point is then searched in plan, since the 2D conversion drops Z.
                        ObjectIdCollection faceIds = TinFaceIdCollector.GetTinFaceIds(tinName);
                        List<TriFace> faces = TriFaceListBuilder.ReadTriFaces(faceIds, ResourceConstants.ReadDouble(229024));
                        TriFace face = TriFaceAtPointFinder.FindFace(faces, Point3dTo2dConverter.ConvertPoint(basePoint));
                        // The triangle search runs before this count check. When the collected
                        // count equals the stored constant, the command returns silently instead
                        // of reporting the error below.
                        if (ObjectIdCollectionCounter.GetCount(faceIds) == ResourceConstants.ReadInt32(229032)) return;
                        if (face == null)
                        {
                            // A start point outside every triangle reports an error, so a section
                            // is only built from a point that lies on the surface.
                            SlotHolder046.ReportError(StringTable.ReadInternedString(192297));
                            return;
                        }
                        // The section runs from the clone's start point to its end point and is
                        // tied to the surface through tinName.
                        CrossSectionBuilder.CreateCrossSection(CurveStartPointReader.GetStartPoint(lineCopy), CurveEndPointReader.GetEndPoint(lineCopy), tinName);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a profile for the surface named by the picked face, either from a polyline the
        /// user picks or from a new open polyline drawn in model space.
        /// </summary>
        public static void EditTinFacePolyline()
        {

            Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database database = DocumentDatabaseGetter.GetDatabase(document);
            Editor editor = SingletonHolder1052.GetEditor(document);
            // Same gate, entity-id check, registrations and face prompt as BuildTinFace, each
            // reading its own stored constants.
            if ((SingletonHolder07814.IsLicenseValid(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(229036))
            {
                Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
            }
            else
            {
                long entityId = SlotHolder114.GetEntityId(database);
                if (entityId == ResourceConstants.ReadInt32(229040))
                {
                    SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
                }
                else
                {
                    RegAppEnsurer.RegisterApp(CYLAVIO.Settings.XdataApps.xdataXLSECapp);
                    HostSystemVariableWriter.SetSystemVariable(StringTable.ReadInternedString(159831), (object)ResourceConstants.ReadInt32(229044));
                    RegAppEnsurer.RegisterApp(CYLAVIO.Settings.XdataApps.xDataTinApp);
                    HostSystemVariableWriter.SetSystemVariable(StringTable.ReadInternedString(158488), (object)ResourceConstants.ReadInt32(229048));
                    PromptEntityOptions faceOptions = EntityPromptOptionsFactory.CreateEntityOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(175604))));
                    PromptMessageSetter.SetRejectMessage(faceOptions, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(175623))));
                    AllowedEntityClassAdder.AddAllowedClass(faceOptions, RuntimeTypeResolver.GetTypeFromHandle(typeof(Face).TypeHandle), ResourceConstants.ReadInt32(229052) != 0);
                    AllowedEntityClassAdder.AddAllowedClass(faceOptions, RuntimeTypeResolver.GetTypeFromHandle(typeof(Group).TypeHandle), ResourceConstants.ReadInt32(229056) != 0);
                    PromptEntityResult faceResult = EditorEntityPrompter.GetEntity(editor, faceOptions);
                    if (faceResult == null) return;
                    if (((int)PromptResultStatusReader.GetDoubleStatus(faceResult) == ResourceConstants.ReadInt32(229060) ? 1 : 0) == ResourceConstants.ReadInt32(229064)) return;
                    ObjectId faceId = PickedEntityIdGetter.GetObjectId(faceResult);
                    ResultBuffer xdata = XdataReader.ReadXdata(faceId, CYLAVIO.Settings.XdataApps.xDataTinApp);
                    string tinName = "";
                    // tinName is derived exactly as in BuildTinFace and stays empty when the face
                    // carries no xdata under xDataTinApp.
                    if (ResultBufferInequalityChecker.AreDifferent(xdata, null))
                    {
                        TypedValue[] values = ResultBufferArrayConverter.GetTypedValues(xdata);
                        string firstValue = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(229068)]));
                        string text = firstValue;
                        char[] separators = new char[ResourceConstants.ReadInt32(229072)];
                        separators[ResourceConstants.ReadInt32(229076)] = (char)ResourceConstants.ReadInt32(229080);
                        string[] parts = StringSplitter.Split(text, separators);
                        if ((uint)parts.Length > (uint)ResourceConstants.ReadInt32(229084))
                        {
                            tinName = SingletonHolder06815.FormatMessage(parts[ResourceConstants.ReadInt32(229088)]);
                        }
                    }
                    // polylineId starts as the null id, so a path that yields no polyline skips
                    // the profile call at the end.
                    ObjectId polylineId = NullObjectIdFactory.GetNullId();
                    PromptEntityOptions polylineOptions = EntityPromptOptionsFactory.CreateEntityOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(126566))));
                    PromptMessageSetter.SetRejectMessage(polylineOptions, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(35417))));
                    AllowedEntityClassAdder.AddAllowedClass(polylineOptions, RuntimeTypeResolver.GetTypeFromHandle(typeof(Polyline).TypeHandle), ResourceConstants.ReadInt32(229092) != 0);
                    // One keyword is added and also made the default, and whether an empty reply
                    // is accepted depends on a stored constant.
                    PromptKeywordAdder.AddKeyword(PromptKeywordsGetter.GetKeywords(polylineOptions), StringTable.ReadInternedString(46070));
                    DefaultKeywordSetter.SetDefault(PromptKeywordsGetter.GetKeywords(polylineOptions), StringTable.ReadInternedString(46070));
                    EntityPromptAllowNoneSetter.SetAllowNone(polylineOptions, ResourceConstants.ReadInt32(229096) != 0);
                    PromptEntityResult polylineResult = EditorEntityPrompter.GetEntity(editor, polylineOptions);
                    // One status value ends the command, a second uses the picked polyline, and
                    // any other status makes AddOpenPolylineToModelSpace draw a new open polyline.
                    if ((int)PromptResultStatusReader.GetDoubleStatus(polylineResult) == ResourceConstants.ReadInt32(229100))
                    {
                        return;
                    }
                    if ((int)PromptResultStatusReader.GetDoubleStatus(polylineResult) == ResourceConstants.ReadInt32(229104))
                    {
                        polylineId = PickedEntityIdGetter.GetObjectId(polylineResult);
                    }
                    else
                    {
                        polylineId = PolylineCommands2.AddOpenPolylineToModelSpace(ResourceConstants.ReadInt32(229108) != 0);
                    }
                    // The profile is created only when a non-null id was obtained, so a drawing
                    // step that returns the null id ends the command without a profile.
                    if (ObjectIdInequalityChecker.Differs(polylineId, NullObjectIdFactory.GetNullId())) CrossSectionBuilder2.CreateProfileByName(polylineId, tinName);
                }
            }
        }
    }
}
