/*
 * Runs an interactive command that builds a polyline from a picked start point along a chain of
 * picked polylines, then cuts it at an end point and writes the result to model space. It first
 * checks a license flag and a database value. It then switches the UCS to identity so prompted
 * points are in world coordinates, and puts the saved UCS back before each return after that.
 * Inside a preview transaction it joins the picked polylines with PolylineBuilder.JoinPolylines
 * and shows each joined result. It loops over further picks and three keywords that end the loop,
 * drop the last chain member or reverse it. The final preview's vertices and an end point from a
 * line jig then go to a second transaction, which trims the path and commits only the result
 * polyline.
 */
#pragma warning disable CA1416, CA1422, CA1062
using System;
using System.Collections.Generic;
using System.Linq;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Polyline = Teigha.DatabaseServices.Polyline;

namespace Singletons
{
    internal partial class PolylineCommands
    {
        /// <summary>
        /// Reads the document, its database and its editor once, and passes them to every later
        /// call, so all prompts and transactions work on the same drawing.
        /// </summary>
        public void RunPolylineCommand()
        {
            LanlaZa.ApplicationServices.Document document = SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());
            Teigha.DatabaseServices.Database database = DocumentDatabaseGetter.GetDatabase(document);
            LanlaZa.EditorInput.Editor editor = SingletonHolder1052.GetEditor(document);

            // The flag read from CYLAVIO.EntryPoint.LicenseKey is compared with a stored constant.
            // On a match a message is written and the command ends before the UCS is changed, so
            // there is nothing to restore.
            if ((SingletonHolder07814.ReadFlag(CYLAVIO.EntryPoint.LicenseKey) ? 1 : 0) == ResourceConstants.ReadInt32(217064))
            {
                Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(23907))));
                return;
            }
            // A value read from the database is compared with a stored constant, and a match
            // reports an error and ends the command. This check also runs before the UCS change.
            if (SlotHolder114.GetEntityId(database) == ResourceConstants.ReadInt32(217068))
            {
                SlotHolder046.ReportError(SlotHolder076.FormatValue(StringTable.ReadInternedString(159045)));
                return;
            }
            // The current UCS is kept here because the next line replaces it. Every later exit
            // path needs this value to put the user's UCS back.
            Teigha.Geometry.Matrix3d savedUcs = CurrentUcsMatrixGetter.GetCurrentUcs(editor);
            EditorUcsSetter.SetCurrentUcs(editor, IdentityMatrixProvider.GetMatrix());
            LanlaZa.EditorInput.PromptPointOptions pointOptions = PromptPointOptionsFactory.CreatePointOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(185783))));
            LanlaZa.EditorInput.PromptPointResult pointResult = EditorPointPrompter.GetPoint(editor, pointOptions);
            // The point prompt's status is tested against stored constants. On the exit branch the
            // saved UCS is restored first, since the identity UCS is already in force.
            if (((int)PromptResultStatusReader.GetDoubleStatus(pointResult) == ResourceConstants.ReadInt32(217072) ? 1 : 0) == ResourceConstants.ReadInt32(217076)) { EditorUcsSetter.SetCurrentUcs(editor, savedUcs); return; }
            Teigha.Geometry.Point3d startPoint = PromptPointValueGetter.GetValue(pointResult);
            Teigha.Geometry.Point3d endPoint = default(Teigha.Geometry.Point3d);
            LanlaZa.EditorInput.PromptEntityOptions entityOptions = EntityPromptOptionsFactory.CreateEntityOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(35398))));
            PromptMessageSetter.SetMessage(entityOptions, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(35417))));
            // Only the Polyline class is accepted for the first pick. The flag passed alongside it
            // comes from a stored constant.
            AllowedEntityClassAdder.AddAllowedClass(entityOptions, RuntimeTypeResolver.GetTypeFromHandle(typeof(Teigha.DatabaseServices.Polyline).TypeHandle), ResourceConstants.ReadInt32(217080) != 0);
            EntityPromptOptionSetter.SetAllowNone(entityOptions, ResourceConstants.ReadInt32(217084) != 0);
            LanlaZa.EditorInput.PromptEntityResult entityResult = EditorEntityPrompter.GetEntity(editor, entityOptions);
            if (((int)PromptResultStatusReader.GetDoubleStatus(entityResult) == ResourceConstants.ReadInt32(217088) ? 1 : 0) == ResourceConstants.ReadInt32(217092)) { EditorUcsSetter.SetCurrentUcs(editor, savedUcs); return; }
            Teigha.DatabaseServices.ObjectId boundaryId = PickedEntityIdGetter.GetObjectId(entityResult);

            // selectedPolylines records each polyline picked, chainPolylines is the list that the
            // keywords edit and every rebuild joins, and vertices receives the final preview's
            // points after the loop.
            List<Polyline> selectedPolylines = PolylineListFactory.CreateList();
            List<Teigha.Geometry.Point2d> vertices = PointListFactory.CreateList();
            List<Polyline> chainPolylines = PolylineListFactory.CreateList();

            // Everything shown while picking lives in this transaction. Commit is never called on
            // it; only the second transaction below commits.
            using (Teigha.DatabaseServices.Transaction previewTransaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database)))
            {
                Teigha.DatabaseServices.BlockTable blockTable = TransactionObjectOpener.GetObject(previewTransaction, BlockTableIdGetter.GetBlockTableId(database), (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(217096)) as Teigha.DatabaseServices.BlockTable;
                Teigha.DatabaseServices.BlockTableRecord modelSpace = TransactionObjectOpener.GetObject(previewTransaction, SymbolTableRecordIdGetter.GetBlockRecordId(blockTable, Teigha.DatabaseServices.BlockTableRecord.ModelSpace), (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(217100)) as Teigha.DatabaseServices.BlockTableRecord;
                // The first pick is opened by the id from the entity prompt, and the same object
                // goes into both lists so the first rebuild has a chain to start from.
                Teigha.DatabaseServices.Polyline joinedPolyline = TransactionObjectOpener.GetObject(previewTransaction, boundaryId, (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(217104)) as Teigha.DatabaseServices.Polyline;
                PolylineListAppender.AddItem(selectedPolylines, joinedPolyline);
                PolylineListAppender.AddItem(chainPolylines, joinedPolyline);
                // The join runs from startPoint to the picked polyline's vertex at its count minus
                // a stored constant. The variable then holds the new joined polyline, so the
                // picked one is reachable only through the lists.
                joinedPolyline = PolylineBuilder.JoinPolylines(selectedPolylines, startPoint, PolylinePoint3dAtIndexGetter.GetPoint3dAt(joinedPolyline, PolylineVertexCounter.GetVertexCount(joinedPolyline) - ResourceConstants.ReadInt32(217108)));
                // The joined polyline is appended to model space and registered with the preview
                // transaction. UpdateScreen then shows it while the user keeps picking.
                BlockRecordEntityAppender.AppendEntity(modelSpace, joinedPolyline);
                EntityAdder.AddToTransaction(previewTransaction, joinedPolyline, ResourceConstants.ReadInt32(217112) != 0);
                DrawingRegenerator.UpdateScreen(editor);

                // keepSelecting drives the do-while below. It starts from a stored constant and is
                // changed only when the first keyword is returned.
                bool keepSelecting = ResourceConstants.ReadInt32(217116) != 0;

                // These options are built once for the loop: Polyline only, three keywords, and
                // the first keyword as the default.
                entityOptions = EntityPromptOptionsFactory.CreateEntityOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(46051))));
                PromptMessageSetter.SetMessage(entityOptions, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(35417))));
                AllowedEntityClassAdder.AddAllowedClass(entityOptions, RuntimeTypeResolver.GetTypeFromHandle(typeof(Teigha.DatabaseServices.Polyline).TypeHandle), ResourceConstants.ReadInt32(217120) != 0);
                PromptKeywordAdder.AddKeyword(PromptKeywordsGetter.GetKeywords(entityOptions), StringTable.ReadInternedString(125307));
                PromptKeywordAdder.AddKeyword(PromptKeywordsGetter.GetKeywords(entityOptions), StringTable.ReadInternedString(185802));
                PromptKeywordAdder.AddKeyword(PromptKeywordsGetter.GetKeywords(entityOptions), StringTable.ReadInternedString(185811));
                DefaultKeywordSetter.SetDefault(PromptKeywordsGetter.GetKeywords(entityOptions), StringTable.ReadInternedString(125307));
                EntityPromptAllowNoneSetter.SetAllowNone(entityOptions, ResourceConstants.ReadInt32(217124) != 0);
                EntityPromptOptionSetter.SetAllowNone(entityOptions, ResourceConstants.ReadInt32(217128) != 0);
                // The body runs at least once. A continue jumps straight to the while test, which
                // skips the redraw at the end of the body.
                do
                {
                    LanlaZa.EditorInput.PromptEntityResult selectResult = EditorEntityPrompter.GetEntity(editor, entityOptions);

                    // A status matching a stored constant ends the whole command: the UCS is
                    // restored and the return leaves the using block without a Commit.
                    if ((int)PromptResultStatusReader.GetDoubleStatus(selectResult) == ResourceConstants.ReadInt32(217132)) { EditorUcsSetter.SetCurrentUcs(editor, savedUcs); return; }
                    // This test is not joined to the keyword tests that follow. A result of the
                    // first keyword therefore also reaches the else branch below, where the
                    // keepSelecting value just set decides whether anything is picked.
                    if (TextEqualityTester.AreEqual(PromptStringResultGetter.GetStringResult(selectResult), StringTable.ReadInternedString(125307))) keepSelecting = ResourceConstants.ReadInt32(217136) != 0;
                    // Second keyword: the last chain member is dropped and the join is rebuilt
                    // from the members that remain.
                    if (TextEqualityTester.AreEqual(PromptStringResultGetter.GetStringResult(selectResult), StringTable.ReadInternedString(185802)))
                    {
                        try
                        {
                            Teigha.DatabaseServices.ObjectId joinedId = DbObjectIdReader.GetObjectId(joinedPolyline);
                            // The current preview's id is tested against a stored constant to
                            // decide whether it is erased before the rebuild.
                            if ((ObjectIdIsNull.IsNull(ref joinedId) ? 1 : 0) == ResourceConstants.ReadInt32(217140))
                            {
                                DbObjectEraser.Erase(joinedPolyline);
                                DrawingRegenerator.UpdateScreen(editor);
                            }
                            // The keywords are cut back to the first one only, so the second and
                            // third cannot be chosen again until a pick in the else branch adds
                            // them back. This allows one drop per pick.
                            KeywordClearer.Clear(PromptKeywordsGetter.GetKeywords(entityOptions));
                            PromptKeywordAdder.AddKeyword(PromptKeywordsGetter.GetKeywords(entityOptions), StringTable.ReadInternedString(125307));
                            // If this empties the chain, the Last calls on the next line throw
                            // InvalidOperationException, and the catch below prints a message with
                            // the keywords already cut back.
                            PolylineListRemover.RemoveItem(chainPolylines, chainPolylines.Last());
                            // The rebuild ends at the new last member's vertex at its count minus
                            // a stored constant.
                            joinedPolyline = PolylineBuilder.JoinPolylines(chainPolylines, startPoint, PolylinePoint3dAtIndexGetter.GetPoint3dAt(chainPolylines.Last(), PolylineVertexCounter.GetVertexCount(chainPolylines.Last()) - ResourceConstants.ReadInt32(217144)));
                            BlockRecordEntityAppender.AppendEntity(modelSpace, joinedPolyline);
                            EntityAdder.AddToTransaction(previewTransaction, joinedPolyline, ResourceConstants.ReadInt32(217148) != 0);
                            DrawingRegenerator.UpdateScreen(editor);
                            continue;
                        }
                        catch
                        {
                            // Any exception from the steps above lands here. The message is
                            // printed and the loop goes on with whatever the try block had already
                            // changed.
                            Holder020.WriteMessage(editor, SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(185818))));
                            continue;
                        }
                    }
                    // Third keyword: the last chain member is swapped for a reversed copy, so the
                    // chain continues from the other end of that polyline.
                    if (TextEqualityTester.AreEqual(PromptStringResultGetter.GetStringResult(selectResult), StringTable.ReadInternedString(185811)))
                    {
                        Teigha.DatabaseServices.ObjectId joinedId = DbObjectIdReader.GetObjectId(joinedPolyline);
                        if ((ObjectIdIsNull.IsNull(ref joinedId) ? 1 : 0) == ResourceConstants.ReadInt32(217152))
                        {
                            DbObjectEraser.Erase(joinedPolyline);
                            DrawingRegenerator.UpdateScreen(editor);
                        }
                        // Clone gives a copy that is not in the database. Reversing the copy
                        // leaves the polyline in the drawing as it was.
                        var reversedPolyline = DbObjectCloner.CloneObject(chainPolylines.Last()) as Polyline;
                        CurveDirectionReverser.ReverseCurve(reversedPolyline);
                        // The last member is replaced by its reversed copy, so the rebuild ends at
                        // what was its first vertex. For example, a member running A to B to C
                        // becomes C to B to A, and the join now ends at A.
                        PolylineListRemover.RemoveItem(chainPolylines, chainPolylines.Last());
                        PolylineListAppender.AddItem(chainPolylines, reversedPolyline);
                        joinedPolyline = PolylineBuilder.JoinPolylines(chainPolylines, startPoint, PolylinePoint3dAtIndexGetter.GetPoint3dAt(chainPolylines.Last(), PolylineVertexCounter.GetVertexCount(chainPolylines.Last()) - ResourceConstants.ReadInt32(217156)));
                        BlockRecordEntityAppender.AppendEntity(modelSpace, joinedPolyline);
                        EntityAdder.AddToTransaction(previewTransaction, joinedPolyline, ResourceConstants.ReadInt32(217160) != 0);
                        DrawingRegenerator.UpdateScreen(editor);
                    }
                    else
                    {
                        // When the first keyword has set keepSelecting to false, no pick is
                        // handled here, only the redraw below runs, and the loop then ends.
                        if (keepSelecting)
                        {
                            // The full keyword set and default are put back here, which makes
                            // dropping and reversing available again after each new pick.
                            KeywordClearer.Clear(PromptKeywordsGetter.GetKeywords(entityOptions));
                            PromptKeywordAdder.AddKeyword(PromptKeywordsGetter.GetKeywords(entityOptions), StringTable.ReadInternedString(125307));
                            PromptKeywordAdder.AddKeyword(PromptKeywordsGetter.GetKeywords(entityOptions), StringTable.ReadInternedString(185802));
                            PromptKeywordAdder.AddKeyword(PromptKeywordsGetter.GetKeywords(entityOptions), StringTable.ReadInternedString(185811));
                            DefaultKeywordSetter.SetDefault(PromptKeywordsGetter.GetKeywords(entityOptions), StringTable.ReadInternedString(125307));
                            EntityPromptAllowNoneSetter.SetAllowNone(entityOptions, ResourceConstants.ReadInt32(217164) != 0);
                            // The newly picked polyline is opened by the id from this prompt's
                            // result, with an open mode taken from a stored constant.
                            Teigha.DatabaseServices.Polyline pickedPolyline = TransactionObjectOpener.GetObject(previewTransaction, PickedEntityIdGetter.GetObjectId(selectResult), (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(217168)) as Teigha.DatabaseServices.Polyline;
                            PolylineListAppender.AddItem(selectedPolylines, pickedPolyline);
                            PolylineListAppender.AddItem(chainPolylines, pickedPolyline);
                            // The join runs over chainPolylines, not selectedPolylines, and ends
                            // at the new pick's vertex at its count minus a stored constant.
                            joinedPolyline = PolylineBuilder.JoinPolylines(chainPolylines, startPoint, PolylinePoint3dAtIndexGetter.GetPoint3dAt(pickedPolyline, PolylineVertexCounter.GetVertexCount(pickedPolyline) - ResourceConstants.ReadInt32(217172)));
                            BlockRecordEntityAppender.AppendEntity(modelSpace, joinedPolyline);
                            EntityAdder.AddToTransaction(previewTransaction, joinedPolyline, ResourceConstants.ReadInt32(217176) != 0);
                            DrawingRegenerator.UpdateScreen(editor);
                        }
                        // The current joined polyline is redrawn on each pass through this branch.
                        EntityRedrawer.Draw(joinedPolyline);
                    }
                } while (keepSelecting);

                // The final preview's vertices are copied as 2D points, with start and step taken
                // from stored constants. Later steps work only from these points and not from the
                // preview entity.
                for (int vertexIndex = ResourceConstants.ReadInt32(217180); vertexIndex < PolylineVertexCounter.GetVertexCount(joinedPolyline); vertexIndex += ResourceConstants.ReadInt32(217184))
                {
                    Point2dListAdder.AddPoint(vertices, PolylinePoint2dAtIndexGetter.GetPoint2dAt(joinedPolyline, vertexIndex));
                }
                DrawingRegenerator.UpdateScreen(editor);

                pointOptions = PromptPointOptionsFactory.CreatePointOptions(SingletonHolder11812.CreateString(StringTable.ReadInternedString(23821), SlotHolder076.FormatValue(StringTable.ReadInternedString(185837))));
                PromptKeywordAdder.AddKeyword(PromptKeywordsGetter.GetKeywords(pointOptions), StringTable.ReadInternedString(86493));
                DefaultKeywordSetter.SetDefault(PromptKeywordsGetter.GetKeywords(pointOptions), StringTable.ReadInternedString(86493));
                // The base point for the end-line jig is the final preview's vertex at its count
                // minus a stored constant.
                Teigha.Geometry.Point3d lastPoint = PolylinePoint3dAtIndexGetter.GetPoint3dAt(joinedPolyline, PolylineVertexCounter.GetVertexCount(joinedPolyline) - ResourceConstants.ReadInt32(217188));
                Teigha.DatabaseServices.Line endLine = BasePointLineJigger.GetLine(lastPoint);
                // A null line from the jig means no end was given. The UCS is restored and the
                // command returns, still without committing the preview transaction.
                if (ObjectReferenceComparer.AreEqual(endLine, null)) { EditorUcsSetter.SetCurrentUcs(editor, savedUcs); return; }
                // The jig line's end point becomes the point where the path is cut and ended.
                endPoint = CurveEndPointReader.GetEndPoint(endLine);
            }

            // A second transaction opens the block table and model space again, because the
            // preview transaction has ended.
            using (Teigha.DatabaseServices.Transaction resultTransaction = TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(database)))
            {
                Teigha.DatabaseServices.BlockTable resultBlockTable = TransactionObjectOpener.GetObject(resultTransaction, BlockTableIdGetter.GetBlockTableId(database), (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(217192)) as Teigha.DatabaseServices.BlockTable;
                Teigha.DatabaseServices.BlockTableRecord resultModelSpace = TransactionObjectOpener.GetObject(resultTransaction, SymbolTableRecordIdGetter.GetBlockRecordId(resultBlockTable, Teigha.DatabaseServices.BlockTableRecord.ModelSpace), (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(217196)) as Teigha.DatabaseServices.BlockTableRecord;
                // pathPolyline is never added to the database. It rebuilds the preview geometry
                // from vertices so that a parameter can be looked up along it, with bulge and
                // widths taken from stored constants.
                Teigha.DatabaseServices.Polyline pathPolyline = EmptyPolylineFactory.CreatePolyline();
                int vertexNumber = ResourceConstants.ReadInt32(217200);
                foreach (Teigha.Geometry.Point2d vertex in vertices)
                {
                    PolylineVertexAtIndexAdder.AddVertexAt(pathPolyline, vertexNumber, vertex, ResourceConstants.ReadDouble(217204), ResourceConstants.ReadDouble(217212), ResourceConstants.ReadDouble(217220));
                    vertexNumber += ResourceConstants.ReadInt32(217228);
                }
                // The output is built as a separate polyline, with its own vertex counter reset
                // from a stored constant.
                Teigha.DatabaseServices.Polyline resultPolyline = EmptyPolylineFactory.CreatePolyline();
                vertexNumber = ResourceConstants.ReadInt32(217232);
                try
                {
                    // First throws InvalidOperationException on an empty vertex list. The catch
                    // below takes only Teigha.Runtime.Exception, so that case would leave the
                    // method.
                    Teigha.Geometry.Point2d firstVertex = vertices.First();
                    // If the path starts where endPoint is, the path is treated as closed, and the
                    // cut index comes from the vertex count. Otherwise the parameter of endPoint
                    // along the path is rounded down to a vertex index. For example, a point at
                    // parameter 3.6 or 3.4 gives 3.
                    int lastIndex = !Point2dEqualityChecker.IsEqualTo(ref firstVertex, Point3dTo2dConverter.ToPoint2d(endPoint)) ? Convert.ToInt32(Math.Floor(CurveParameterAtPointReader.GetParameterAtPoint(pathPolyline, endPoint))) : PathVertexCounter.GetCount(vertices) - ResourceConstants.ReadInt32(217236);
                    // The loop runs while index is not greater than lastIndex and copies path
                    // vertices up to the cut index. index is also the insert position in
                    // resultPolyline, while vertexNumber counts separately and places the end
                    // point.
                    for (int index = ResourceConstants.ReadInt32(217240); (index > lastIndex ? 1 : 0) == ResourceConstants.ReadInt32(217276); index += ResourceConstants.ReadInt32(217272))
                    {
                        PolylineVertexAtIndexAdder.AddVertexAt(resultPolyline, index, PolylinePoint2dAtIndexGetter.GetPoint2dAt(pathPolyline, index), ResourceConstants.ReadDouble(217244), ResourceConstants.ReadDouble(217252), ResourceConstants.ReadDouble(217260));
                        vertexNumber += ResourceConstants.ReadInt32(217268);
                    }
                    // The end point is appended after the copied vertices, so the result stops
                    // exactly at the jigged point partway along the cut segment.
                    PolylineVertexAtIndexAdder.AddVertexAt(resultPolyline, vertexNumber, Point3dTo2dConverter.ToPoint2d(endPoint), ResourceConstants.ReadDouble(217280), ResourceConstants.ReadDouble(217288), ResourceConstants.ReadDouble(217296));
                }
                catch (Teigha.Runtime.Exception)
                {
                    // This runs when a Teigha call above throws, for example when endPoint is not
                    // on the path and the parameter lookup fails. Every path vertex is copied, and
                    // endPoint is then appended after them, which extends the path to that point.
                    for (int index = ResourceConstants.ReadInt32(217304); index < PolylineVertexCounter.GetVertexCount(pathPolyline); index += ResourceConstants.ReadInt32(217336))
                    {
                        PolylineVertexAtIndexAdder.AddVertexAt(resultPolyline, index, PolylinePoint2dAtIndexGetter.GetPoint2dAt(pathPolyline, index), ResourceConstants.ReadDouble(217308), ResourceConstants.ReadDouble(217316), ResourceConstants.ReadDouble(217324));
                        vertexNumber += ResourceConstants.ReadInt32(217332);
                    }
                    PolylineVertexAtIndexAdder.AddVertexAt(resultPolyline, vertexNumber, Point3dTo2dConverter.ToPoint2d(endPoint), ResourceConstants.ReadDouble(217340), ResourceConstants.ReadDouble(217348), ResourceConstants.ReadDouble(217356));
                }

                // The result is appended to model space and registered with this transaction. The
                // Commit after it is the only commit in the command.
                BlockRecordEntityAppender.AppendEntity(resultModelSpace, resultPolyline);
                EntityAdder.AddToTransaction(resultTransaction, resultPolyline, ResourceConstants.ReadInt32(217364) != 0);
                TransactionCommitter.Commit(resultTransaction);
            }
            // The UCS is set back here on this path. Earlier returns after the UCS change set it
            // back before returning.
            EditorUcsSetter.SetCurrentUcs(editor, savedUcs);
        }
    }
}
