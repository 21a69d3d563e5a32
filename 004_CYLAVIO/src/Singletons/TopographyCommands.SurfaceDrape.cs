/*
 * Drapes user-selected drawing entities onto a triangulated surface and adds elevated copies to
 * model space, optionally erasing the sources. One command method resolves the active document and
 * passes two early checks. It then registers xdata applications and asks for a surface entity, a
 * selection set and a two-way keyword. The picked entity's xdata names a surface table. Curves are
 * sampled against faces crossing them to form 3D polylines, while points, texts and blocks take
 * the elevation of the hole face under their insertion location; all creations and erasures share
 * one transaction committed after the loop.
 */
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Line = Teigha.DatabaseServices.Line;
using Polyline = Teigha.DatabaseServices.Polyline;
using Polyline3d = Teigha.DatabaseServices.Polyline3d;
using CYLAVIO.Models.Topography;


namespace Singletons
{
    internal partial class TopographyCommands
    {
        /// <summary>
        /// Every prompt comes before the transaction opens, so a null or cancelled answer at any
        /// prompt returns without creating or erasing entities. Registrations and system variables
        /// set before the first prompt are already applied by then.
        /// </summary>
        public static void BuildTriangleEntitiesFromSelection()
        {
            Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Database database = DocumentDatabaseGetter.GetDatabase(document);
            Editor ed = SingletonHolder1052.GetEditor(document);

            // The license check result is turned into 0 or 1 and compared with a stored constant;
            // on a match a message is written to the editor and the command ends before anything
            // is registered or prompted.
            if ((SingletonHolder07814.CheckLicense(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(229248))
            {
                Holder020.WriteMessage(ed, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
                return;
            }

            // A second check: when the id read from the database equals a stored constant, an
            // error is reported and the command stops.
            long databaseId = SlotHolder114.GetEntityId(database);
            if (databaseId == ResourceConstants.ReadInt32(229252))
            {
                SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
                return;
            }

            // Both xdata applications are registered before any xdata is read from the picked
            // entity, and each registration is followed by setting a host system variable to a
            // stored value.
            RegAppEnsurer.RegisterApplication(CYLAVIO.Settings.XdataApps.xdataXLSECapp);
            HostSystemVariableWriter.SetVariable(StringTable.ReadInternedString(159831), (object)ResourceConstants.ReadInt32(229256));
            RegAppEnsurer.RegisterApplication(CYLAVIO.Settings.XdataApps.xDataTinApp);
            HostSystemVariableWriter.SetVariable(StringTable.ReadInternedString(158488), (object)ResourceConstants.ReadInt32(229260));

            // The entity prompt gets a prompt text and a rejection message, then its allowed
            // classes are limited to Face and Group; the boolean passed with each class comes from
            // a stored constant.
            PromptEntityOptions selectionPoints = EntityPromptOptionsFactory.CreateOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(175604))));
            PromptMessageSetter.SetMessage(selectionPoints, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(175623))));
            AllowedEntityClassAdder.AddAllowedClass(selectionPoints, RuntimeTypeResolver.GetClass(typeof(Face).TypeHandle), ResourceConstants.ReadInt32(229264) != 0);
            AllowedEntityClassAdder.AddAllowedClass(selectionPoints, RuntimeTypeResolver.GetClass(typeof(Group).TypeHandle), ResourceConstants.ReadInt32(229268) != 0);

            PromptEntityResult entityResult = EditorEntityPrompter.GetEntity(ed, selectionPoints);

            if (entityResult == null) return;
            // The prompt status is compared with one stored status code, and the result of that
            // comparison with a second constant decides whether to return; a null result has
            // already returned.
            if (((int)PromptResultStatusReader.GetDoubleStatus(entityResult) == ResourceConstants.ReadInt32(229272) ? 1 : 0) == ResourceConstants.ReadInt32(229276)) return;

            // tin data base
            ObjectId tinId = PickedEntityIdGetter.GetObjectId(entityResult);
            // Reads the picked entity's xdata under the TIN application; tinTable stays empty when
            // there is no xdata or when the split below yields too few parts.
            ResultBuffer tinData = XdataReader.Read(tinId, CYLAVIO.Settings.XdataApps.xDataTinApp);
            string tinTable = "";
            if (ResultBufferInequalityChecker.AreDifferent(tinData, null))
            {
                TypedValue[] values = ResultBufferArrayConverter.GetTypedValues(tinData);
                // A stored index picks the typed value that holds a combined key, which is then
                // split on a single separator character; both the index and the character are read
                // from constants.
                string tinKey = SingletonHolder06815.FormatMessage(TypedValueDataReader.GetValue(ref values[ResourceConstants.ReadInt32(229280)]));
                char[] separators = new char[ResourceConstants.ReadInt32(229284)];
                separators[ResourceConstants.ReadInt32(229288)] = (char)ResourceConstants.ReadInt32(229292);
                string[] tinTableAndLayer = StringSplitter.Split(tinKey, separators);

                // The part count is compared as unsigned with a stored threshold, and only when
                // there are more parts than that is the part at another stored index taken as the
                // surface table name.
                if ((uint)tinTableAndLayer.Length > (uint)ResourceConstants.ReadInt32(229296))
                {
                    tinTable = SingletonHolder06815.FormatMessage(tinTableAndLayer[ResourceConstants.ReadInt32(229300)]);
                }
            }

            // Ingrepen Holes
            ObjectIdCollection ingrepenHoles = TinFaceIdCollector.CollectIds(tinTable);

            //selecteren ontwerp lijnen///////////////////////////////////////////////////////////////////////////////////////////////////////////////////
            SelectionSet selectionResult = UserSelectionSetPrompter.SelectEntities(StringTable.ReadInternedString(159850));
            // A null selection ends the command; otherwise the ids are taken from the set, and the
            // loop below processes them in that order.
            if (selectionResult == null) return;
            ObjectId[] selection = SelectionIdExtractor.GetObjectIds(selectionResult);

            bool removeBlocks = ResourceConstants.ReadInt32(229304) != 0;

            List<string> options = SlotHolder074.CreateList();

            StringListAdder.AddItem(options, SlotHolder076.FormatValue(StringTable.ReadInternedString(159937)));
            StringListAdder.AddItem(options, SlotHolder076.FormatValue(StringTable.ReadInternedString(159950)));
            string prompt = SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(159961)));
            // LastResultIndex preselects the keyword chosen on the previous run and is updated
            // from the answer, so the next run offers the same default; removeBlocks is true only
            // when the answer equals the first keyword.
            string response = KeywordChoicePrompter.GetKeyword(ed, prompt, options, LastResultIndex);
            if (response == null) return;
            removeBlocks = TextEqualityTester.AreEqual(response, SlotHolder076.FormatValue(StringTable.ReadInternedString(159937)));
            LastResultIndex = KeywordIndexFinder.IndexOf(options, response);

            //start transaction//////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
            Transaction transaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database));
            try
            {
                //Open model
                BlockTable blockTable = (BlockTable)TransactionObjectOpener.GetObject(transaction, BlockTableIdGetter.GetBlockTableId(database), (OpenMode)ResourceConstants.ReadInt32(229308));
                BlockTableRecord model = (BlockTableRecord)TransactionObjectOpener.GetObject(transaction, ModelSpaceIdGetter.GetModelSpaceId(database), (OpenMode)ResourceConstants.ReadInt32(229312));

                // loop through all selected entities
                foreach (ObjectId objectId in selection)
                {
                    // Each selected entity is opened in the same transaction; an entity of a type
                    // matched by neither branch below gets no copy but still reaches the erase
                    // step.
                    Entity entity = (Entity)TransactionObjectOpener.GetObject(transaction, objectId, (OpenMode)ResourceConstants.ReadInt32(229320));

                    // regular due to terrain sections
                    if (entity is Polyline || entity is Spline || entity is Line || entity is Circle || entity is Ellipse)
                    {
                        // poly starts as an empty polyline and is replaced by a clone or a
                        // conversion for each curve type; a spline whose planarity check result
                        // equals the stored constant is skipped entirely, so it is neither draped
                        // nor erased.
                        Polyline poly = EmptyPolylineFactory.CreatePolyline();

                        if (entity is Polyline)
                        {
                            poly = DbObjectCloner.Clone(entity) as Polyline;
                        }
                        else if (entity is Line) poly = EntityPolylineConverter.ToPolyline(entity); else if (entity is Spline)
                        {
                            Spline spl = (Spline)entity;
                            if ((SplinePlanarityChecker.Check(spl) ? 1 : 0) == ResourceConstants.ReadInt32(229328))
                            {
                                continue;
                            }
                            else
                                poly = EntityPolylineConverter.ToPolyline(entity);
                        }
                        else if (entity is Circle)
                        {
                            Circle cir = (Circle)entity;
                            // The circle is segmented into a polyline using a stored integer
                            // setting, so the draped result follows straight segments rather than
                            // the true arc.
                            poly = CircleSegmentedPolylineConverter.ToPolyline(cir, ResourceConstants.ReadInt32(229332));

                        }
                        else if (entity is Ellipse)
                        {
                            Ellipse elp = (Ellipse)entity;
                            poly = EntityPolylineConverter.ToPolyline(elp);
                        }

                        Point3dCollection intersections = new Point3dCollection();
                        // Faces are looked up from the surface table along the polyline's path and
                        // turned into TriFace objects using a stored numeric value.
                        ObjectIdCollection ids = TinFacesAlongPolylineFinder.GetCrossingIds(poly, tinTable);
                        List<TriFace> faces = TriFaceListBuilder.GetTriFaces(ids, ResourceConstants.ReadDouble(229336));

                        // The profile name is a stored prefix, the surface table name and a stored
                        // suffix joined together; the profile is built over the polyline and
                        // projected onto the faces found above.
                        LPROFILE profile = LongProfileFactory.CreateProfile(string.Concat(StringTable.ReadInternedString(144839), tinTable, StringTable.ReadInternedString(30767)), poly);
                        bool projected = LongProfileTinSampler.Project(profile, faces);

                        // get line
                        intersections = LongProfilePointsGetter.GetPoints(profile);

                        // skip lines which have no intersection
                        if ((intersections.Count > ResourceConstants.ReadInt32(229344) ? 1 : 0) == ResourceConstants.ReadInt32(229348))
                        {
                            continue;
                        }

                        // to 3d
                        Polyline3d p3d = PointsToPolyline3dConverter.CreatePolyline3d(intersections);

                        // The 3D polyline follows the profile points in the order they are
                        // returned; it is coloured with a stored index, appended to model space
                        // and then added to the transaction as a new object.
                        EntityColorIndexSetter.SetColorIndex(p3d, ResourceConstants.ReadInt32(229352));

                        // add
                        ObjectId newId = BlockRecordEntityAppender.AppendEntity(model, p3d);

                        // Send to database
                        EntityAdder.AddToTransaction(transaction, p3d, ResourceConstants.ReadInt32(229356) != 0);
                    }
                    else if (entity is DBText || entity is BlockReference || entity is DBPoint)
                    {
                        Point2d location = default(Point2d);
                        // Hole faces come from the ids collected once before the loop from the
                        // surface table, and are converted here with a stored numeric value for
                        // each point, text or block.
                        List<TriFace> holeFaces = TriFaceListBuilder.GetTriFaces(ingrepenHoles, ResourceConstants.ReadDouble(229364));

                        if (entity is DBPoint)
                        {
                            DBPoint point = entity as DBPoint;
                            // Only the X and Y of the source point select the face, and the face's
                            // elevation at that location becomes Z: a point at (10, 20, 0) over a
                            // face giving 5.3 there yields a new point at (10, 20, 5.3), while the
                            // source point is left unmoved.
                            Point3d position = DBPointPositionReader.GetPosition(point);
                            location = new Point2d(Point3dPlanarCoordinateReader.GetX(ref position), Point3dYReader.GetY(ref position));
                            TriFace face = TriFaceAtPointFinder.FindFace(holeFaces, location);
                            // Points, texts and blocks are placed on the hole faces collected from
                            // the surface table, not on the faces found along the curves; when no
                            // face lies under the location, this entity is skipped and left in
                            // the drawing.
                            if (face == null) continue;
                            double elevation = TriFaceElevationInterpolator.GetElevation(face, location);
                            position = DBPointPositionReader.GetPosition(point);
                            Point3d elevated = new Point3d(Point3dPlanarCoordinateReader.GetX(ref position), Point3dYReader.GetY(ref position), elevation);
                            DBPoint newPoint = DbPointFactory.CreatePoint(elevated);
                            EntityColorIndexSetter.SetColorIndex(newPoint, ResourceConstants.ReadInt32(229372));
                            BlockRecordEntityAppender.AppendEntity(model, newPoint);
                            EntityAdder.AddToTransaction(transaction, newPoint, ResourceConstants.ReadInt32(229376) != 0);
                        }
                        else if (entity is DBText)
                        {
                            // The text is cloned and its position read, but the elevated point is
                            // written through the alignment point setter, so the copy's alignment
                            // point, not its position, receives the draped coordinates.
                            DBText text = DbObjectCloner.Clone(entity) as DBText;
                            Point3d position = DbTextPositionGetter.GetPosition(text);
                            location = new Point2d(Point3dPlanarCoordinateReader.GetX(ref position), Point3dYReader.GetY(ref position));
                            TriFace face = TriFaceAtPointFinder.FindFace(holeFaces, location);
                            if (face == null) continue;
                            double elevation = TriFaceElevationInterpolator.GetElevation(face, location);
                            position = DbTextPositionGetter.GetPosition(text);
                            Point3d elevated = new Point3d(Point3dPlanarCoordinateReader.GetX(ref position), Point3dYReader.GetY(ref position), elevation);
                            TextAlignmentPointSetter.SetAlignmentPoint(text, elevated);
                            EntityColorIndexSetter.SetColorIndex(text, ResourceConstants.ReadInt32(229380));
                            BlockRecordEntityAppender.AppendEntity(model, text);
                            EntityAdder.AddToTransaction(transaction, text, ResourceConstants.ReadInt32(229384) != 0);
                        }
                        else if (entity is BlockReference)
                        {
                            // The block reference is cloned, and the clone's position is replaced
                            // by the same X and Y with the face elevation as Z before it is added
                            // as a new entity.
                            BlockReference block = DbObjectCloner.Clone(entity) as BlockReference;
                            Point3d position = BlockPositionGetter.GetPosition(block);
                            location = new Point2d(Point3dPlanarCoordinateReader.GetX(ref position), Point3dYReader.GetY(ref position));
                            TriFace face = TriFaceAtPointFinder.FindFace(holeFaces, location);
                            if (face == null) continue;
                            double elevation = TriFaceElevationInterpolator.GetElevation(face, location);
                            position = BlockPositionGetter.GetPosition(block);
                            Point3d elevated = new Point3d(Point3dPlanarCoordinateReader.GetX(ref position), Point3dYReader.GetY(ref position), elevation);
                            BlockPositionSetter.SetPosition(block, elevated);
                            EntityColorIndexSetter.SetColorIndex(block, ResourceConstants.ReadInt32(229388));
                            BlockRecordEntityAppender.AppendEntity(model, block);
                            EntityAdder.AddToTransaction(transaction, block, ResourceConstants.ReadInt32(229392) != 0);
                        }
                    }

                    // Erasing reaches every entity not skipped by a continue above. Sources
                    // skipped for a missing face, too few intersections or the planarity check
                    // stay in the drawing, while unsupported types are erased with no copy. The
                    // entity is upgraded before the erase because it was opened earlier with a
                    // mode read from a constant.
                    if (removeBlocks)
                    {
                        DbObjectModificationAccess.UpgradeOpen(entity);
                        DbObjectEraser.Erase(entity);
                    }
                }
                // The commit runs only after all selected entities are processed; an exception in
                // the loop skips it, and the transaction is then disposed without being committed.
                TransactionCommitter.Commit(transaction);
            }
            finally
            {
                // Disposal runs in every case, whether the commit happened or an exception left
                // the loop early.
                if (transaction != null) ResourceDisposeInvoker.Dispose2(transaction);
            }
        }
    }
}
