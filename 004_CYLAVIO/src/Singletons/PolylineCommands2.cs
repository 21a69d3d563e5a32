/*
 * Lets the user draw a polyline with a jig in the active document and either hands the result back
 * or appends it to model space, and also lists text style and layer names from the working
 * database. Every drawing method follows the same sequence: it reads the current editor, runs
 * repeated editor.Drag calls on a jig until the drag status ends the loop, and turns the jig's
 * points or entity into a Teigha Polyline. Status codes, open modes, vertex widths, bulges and
 * loop limits all come from ResourceConstants, so the exact branches depend on those stored
 * values. Database writes happen inside a transaction that is disposed in a finally block or a
 * using block, so nothing is kept unless Commit is reached.
 */
#pragma warning disable CS8600
#pragma warning disable CS8602
#pragma warning disable CS8604
#pragma warning disable CS8618
#pragma warning disable CS8625
namespace Singletons {
    /// <summary>
    /// Holds only static helpers; the public constructor keeps no state, so calls never share data
    /// except through the active document and database.
    /// </summary>
    internal class PolylineCommands2 {
        public PolylineCommands2(){}
        /// <summary>
        /// Returns the polyline built by a PlineJig, or null when the user does not accept the drag
        /// or when a Teigha exception is thrown while the entity is fetched.
        /// </summary>
        public static Teigha.DatabaseServices.Polyline DrawPolylineInteractive(){
            LanlaZa.ApplicationServices.Document document = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            LanlaZa.EditorInput.Editor editor = document.Editor;
            Teigha.DatabaseServices.Database database = document.Database;
            Teigha.DatabaseServices.Polyline polyline = null;
            // Builds a new matrix from the 16 values of the current UCS, so the jig receives its
            // own matrix rather than the editor's property.
            Teigha.Geometry.Matrix3d ucs = new Teigha.Geometry.Matrix3d(editor.CurrentUserCoordinateSystem.ToArray());
            // Passes an extra flag read from a constant; DrawPolylineOnLayer builds its jig
            // without this argument.
            CYLAVIO.JIGS.PlineJig jig = new CYLAVIO.JIGS.PlineJig(ucs, ResourceConstants.ReadInt32(23260) != 0);
            bool isKeyword = false;
            bool isAccepted = false;
            // Each pass runs one drag; keyword input and acceptance are worked out from the
            // returned status before the loop decides whether to drag again.
            do {
                LanlaZa.EditorInput.PromptResult dragResult = editor.Drag(jig);
                // A status that matches the keyword constant hands control to jig.KeyWord so the
                // jig can react to the typed option before the next drag.
                isKeyword = (int)dragResult.Status == ResourceConstants.ReadInt32(23272);
                if (isKeyword) jig.KeyWord();
                // Compares the status with one constant, turns the match into 1 or 0, and compares
                // that with a second constant, so the flag is set on a match or on a mismatch
                // depending on the second value.
                isAccepted = ((int)dragResult.Status == ResourceConstants.ReadInt32(23276) ? 1 : 0) == ResourceConstants.ReadInt32(23280);
                if (isAccepted) {
                    // Only calls Undo when the jig holds more points than a stored threshold; this
                    // leaves a minimum number of points in m_pts.
                    if (jig.m_pts.Count > ResourceConstants.ReadInt32(23284)) jig.Undo();
                }
            }while(isKeyword ? (isAccepted ? 1 : 0) == ResourceConstants.ReadInt32(23288) : ResourceConstants.ReadInt32(23292) != 0);
            // When acceptance is false the method skips all database work and returns the null it
            // started with.
            if (isAccepted) {
                // Locks the document for the database work; the using block releases the lock even
                // when an exception is thrown.
                LanlaZa.ApplicationServices.DocumentLock documentLock = document.LockDocument();
                try {
                    using (documentLock) {
                        // The jig's entity is cast to Polyline, so GetEntity has to return that
                        // type or the cast throws.
                        polyline = (Teigha.DatabaseServices.Polyline)jig.GetEntity();
                        // The transaction opens the block table and model space and then commits;
                        // the polyline returned below is the jig's entity from the line above.
                        Teigha.DatabaseServices.Transaction transaction = database.TransactionManager.StartTransaction();
                        using (transaction) {
                            Teigha.DatabaseServices.BlockTable blockTable = (Teigha.DatabaseServices.BlockTable)transaction.GetObject(database.BlockTableId, (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(23296));
                            Teigha.DatabaseServices.BlockTableRecord modelSpace = transaction.GetObject(blockTable[Teigha.DatabaseServices.BlockTableRecord.ModelSpace], (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(23300)) as Teigha.DatabaseServices.BlockTableRecord;
                            transaction.Commit();
                        }
                    }
                } catch(Teigha.Runtime.Exception) {
                    // Only Teigha runtime exceptions are caught here; any other exception type
                    // still reaches the caller.
                    return null;
                }
            }
            // Null when the drag ended without acceptance, otherwise the jig's polyline.
            return polyline;
        }
        /// <summary>
        /// Draws with a PlineJig, appends the result to model space on layerName with a stored
        /// colour index and optional xData, and returns its ObjectId; it returns a default ObjectId
        /// when the drag is not accepted.
        /// </summary>
        public static Teigha.DatabaseServices.ObjectId DrawPolylineOnLayer(string layerName, Teigha.DatabaseServices.ResultBuffer xData = null){
            LanlaZa.ApplicationServices.Document document = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            LanlaZa.EditorInput.Editor editor = document.Editor;
            Teigha.DatabaseServices.Database database = document.Database;
            Teigha.DatabaseServices.Polyline polyline;
            // Stays a default ObjectId unless the commit below is reached, so callers can treat a
            // default id as nothing drawn.
            Teigha.DatabaseServices.ObjectId polylineId = new Teigha.DatabaseServices.ObjectId();
            Teigha.Geometry.Matrix3d ucs = new Teigha.Geometry.Matrix3d(editor.CurrentUserCoordinateSystem.ToArray());
            // Unlike the other PlineJig callers, this jig gets only the UCS matrix.
            CYLAVIO.JIGS.PlineJig jig = new CYLAVIO.JIGS.PlineJig(ucs);
            bool isKeyword = false;
            bool isAccepted = false;
            do {
                LanlaZa.EditorInput.PromptResult dragResult = editor.Drag(jig);
                isKeyword = (int)dragResult.Status == ResourceConstants.ReadInt32(23312);
                if (isKeyword) jig.KeyWord();
                isAccepted = (int)dragResult.Status == ResourceConstants.ReadInt32(23316);
                // Undo here runs on every accepted status with no point-count check, unlike
                // DrawPolylineInteractive.
                if (isAccepted) jig.Undo();
            }while(isKeyword ? (isAccepted ? 1 : 0) == ResourceConstants.ReadInt32(23320) : ResourceConstants.ReadInt32(23324) != 0);
            // No catch surrounds this block, so a database exception here reaches the caller and
            // the transaction is disposed without commit.
            if (isAccepted) {
                LanlaZa.ApplicationServices.DocumentLock documentLock = document.LockDocument();
                using (documentLock) {
                    // The entity comes from the jig itself, so the polyline the user saw while
                    // dragging is the one that is stored.
                    polyline = (Teigha.DatabaseServices.Polyline)jig.GetEntity();
                    Teigha.DatabaseServices.Transaction transaction = database.TransactionManager.StartTransaction();
                    using (transaction) {
                        Teigha.DatabaseServices.BlockTable blockTable = (Teigha.DatabaseServices.BlockTable)transaction.GetObject(database.BlockTableId, (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(23328));
                        Teigha.DatabaseServices.BlockTableRecord modelSpace = transaction.GetObject(blockTable[Teigha.DatabaseServices.BlockTableRecord.ModelSpace], (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(23332)) as Teigha.DatabaseServices.BlockTableRecord;
                        // Appending to the model space record has to come before
                        // AddNewlyCreatedDBObject, and both happen before the properties are set,
                        // so the entity already belongs to the database when Layer is assigned.
                        Teigha.DatabaseServices.ObjectId appendedId = modelSpace.AppendEntity(polyline);
                        // Registers the new polyline with the transaction so that Commit writes it
                        // and a dispose without commit discards it.
                        transaction.AddNewlyCreatedDBObject(polyline, ResourceConstants.ReadInt32(23336) != 0);
                        // layerName must name a layer that already exists in this database, or the
                        // assignment throws inside the transaction.
                        polyline.Layer = layerName;
                        // The colour index is a stored constant rather than a parameter, so every
                        // polyline from this method gets the same colour.
                        polyline.ColorIndex = ResourceConstants.ReadInt32(23340);
                        // xData is attached only when the caller passes one; otherwise the
                        // polyline keeps no extended data.
                        if (xData != null) polyline.XData = xData;
                        transaction.Commit();
                        // Read after Commit, when the polyline already has its database id.
                        polylineId = polyline.ObjectId;
                    }
                }
            }
            // A default ObjectId means the user did not accept the drag.
            return polylineId;
        }
        /// <summary>
        /// Does the same as DrawPolylineOnLayer, except that the PlineJig also gets a constant
        /// flag, as in DrawPolylineInteractive.
        /// </summary>
        public static Teigha.DatabaseServices.ObjectId DrawPolylineOnLayerAlt(string layerName, Teigha.DatabaseServices.ResultBuffer xData = null){
            LanlaZa.ApplicationServices.Document document = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            LanlaZa.EditorInput.Editor editor = document.Editor;
            Teigha.DatabaseServices.Database database = document.Database;
            Teigha.DatabaseServices.Polyline polyline;
            Teigha.DatabaseServices.ObjectId polylineId = new Teigha.DatabaseServices.ObjectId();
            Teigha.Geometry.Matrix3d ucs = new Teigha.Geometry.Matrix3d(editor.CurrentUserCoordinateSystem.ToArray());
            // This flag comes from its own constant entry, so it can differ from the one in
            // DrawPolylineInteractive.
            CYLAVIO.JIGS.PlineJig jig = new CYLAVIO.JIGS.PlineJig(ucs, ResourceConstants.ReadInt32(23344) != 0);
            bool isKeyword = false;
            bool isAccepted = false;
            do {
                LanlaZa.EditorInput.PromptResult dragResult = editor.Drag(jig);
                isKeyword = (int)dragResult.Status == ResourceConstants.ReadInt32(23356);
                if (isKeyword) jig.KeyWord();
                isAccepted = (int)dragResult.Status == ResourceConstants.ReadInt32(23360);
                // As in DrawPolylineOnLayer, Undo runs on every accepted status with no
                // point-count check.
                if (isAccepted) jig.Undo();
            }while(isKeyword ? (isAccepted ? 1 : 0) == ResourceConstants.ReadInt32(23364) : ResourceConstants.ReadInt32(23368) != 0);
            if (isAccepted) {
                LanlaZa.ApplicationServices.DocumentLock documentLock = document.LockDocument();
                using (documentLock) {
                    polyline = (Teigha.DatabaseServices.Polyline)jig.GetEntity();
                    Teigha.DatabaseServices.Transaction transaction = database.TransactionManager.StartTransaction();
                    using (transaction) {
                        Teigha.DatabaseServices.BlockTable blockTable = (Teigha.DatabaseServices.BlockTable)transaction.GetObject(database.BlockTableId, (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(23372));
                        Teigha.DatabaseServices.BlockTableRecord modelSpace = transaction.GetObject(blockTable[Teigha.DatabaseServices.BlockTableRecord.ModelSpace], (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(23376)) as Teigha.DatabaseServices.BlockTableRecord;
                        Teigha.DatabaseServices.ObjectId appendedId = modelSpace.AppendEntity(polyline);
                        transaction.AddNewlyCreatedDBObject(polyline, ResourceConstants.ReadInt32(23380) != 0);
                        polyline.Layer = layerName;
                        polyline.ColorIndex = ResourceConstants.ReadInt32(23384);
                        if (xData != null) polyline.XData = xData;
                        transaction.Commit();
                        polylineId = polyline.ObjectId;
                    }
                }
            }
            return polylineId;
        }
        /// <summary>
        /// Asks for a start point, drags a PolylineDrawJig to collect more points, and if enough
        /// points were gathered, stores a flat polyline in model space and returns its id; a
        /// default ObjectId means nothing was stored.
        /// </summary>
        public static Teigha.DatabaseServices.ObjectId AddPolylineToModelSpace(){
            LanlaZa.ApplicationServices.Document document = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            LanlaZa.EditorInput.Editor editor = document.Editor;
            Teigha.DatabaseServices.Database database = document.Database;
            // The prompt text comes from StringTable and is shared with the two other start-point
            // prompts below.
            LanlaZa.EditorInput.PromptPointOptions pointOptions = new LanlaZa.EditorInput.PromptPointOptions(StringTable.ReadInternedString(29573));
            LanlaZa.EditorInput.PromptPointResult pointResult = editor.GetPoint(pointOptions);
            // The status is compared the same two-step way as in DrawPolylineInteractive; the
            // method leaves before any transaction is started.
            if (((int)pointResult.Status == ResourceConstants.ReadInt32(23388) ? 1 : 0) == ResourceConstants.ReadInt32(23392)) {
                return new Teigha.DatabaseServices.ObjectId();
            }
            Teigha.DatabaseServices.ObjectId polylineId = new Teigha.DatabaseServices.ObjectId();
            // The transaction starts before the drag loop, so it stays open while the user picks
            // points; every exit, including the early return in the loop, passes through the
            // finally block that disposes it.
            Teigha.DatabaseServices.Transaction transaction = database.TransactionManager.StartTransaction();
            try {
                // The jig is seeded with the picked start point as a world-space Point3d.
                CYLAVIO.JIGS.PolylineDrawJig jig = new CYLAVIO.JIGS.PolylineDrawJig(pointResult.Value);
                while (true) {
                    LanlaZa.EditorInput.PromptResult dragResult = editor.Drag(jig);
                    // This status leaves the method at once with a default id, and the transaction
                    // is disposed with nothing written.
                    if ((int)dragResult.Status == ResourceConstants.ReadInt32(23396)) return new Teigha.DatabaseServices.ObjectId();
                    // Each drag with the add-point status stores another point; any other status
                    // that is not the exit status closes off the input and ends the loop.
                    if ((int)dragResult.Status == ResourceConstants.ReadInt32(23400)) {
                        jig.AddPoint();
                    } else {
                        // Ends the loop with a call to AddClosePoly; its return value is not used
                        // here, and a later call decides the Closed flag.
                        jig.AddClosePoly();
                        break;
                    }
                }
                // Below the stored minimum count the method commits nothing and returns the
                // default id.
                if (jig.WorldCoords().Count > ResourceConstants.ReadInt32(23408)) {
                    Teigha.DatabaseServices.Polyline polyline = new Teigha.DatabaseServices.Polyline();
                    System.Collections.Generic.List<Teigha.Geometry.Point3d> worldPoints = jig.WorldCoords();
                    // The start index and step both come from constants, and each vertex is
                    // inserted at the same index its point has in the list.
                    for(int index = ResourceConstants.ReadInt32(23412); index < worldPoints.Count; index += ResourceConstants.ReadInt32(23440)){
                        Teigha.Geometry.Point3d point = worldPoints[index];
                        // Keeps only X and Y, so world points (0,0,5), (10,0,5) and (10,10,5)
                        // become vertices (0,0), (10,0) and (10,10) at elevation 0; bulge and
                        // widths are stored constants.
                        polyline.AddVertexAt(index, new Teigha.Geometry.Point2d(point.X, point.Y), ResourceConstants.ReadDouble(23416), ResourceConstants.ReadDouble(23424), ResourceConstants.ReadDouble(23432));
                    }
                    // Sets Closed only when this second call to AddClosePoly returns true;
                    // otherwise the polyline keeps its default Closed value.
                    if (jig.AddClosePoly()) polyline.Closed = ResourceConstants.ReadInt32(23444) != 0;
                    // Both tables are opened with stored open modes; appending to model space
                    // needs the record opened for write.
                    Teigha.DatabaseServices.BlockTable blockTable = (Teigha.DatabaseServices.BlockTable)transaction.GetObject(database.BlockTableId, (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(23448));
                    Teigha.DatabaseServices.BlockTableRecord modelSpace = (Teigha.DatabaseServices.BlockTableRecord)transaction.GetObject(blockTable[Teigha.DatabaseServices.BlockTableRecord.ModelSpace], (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(23452));
                    // Appending and then registering with the transaction lets Commit store the
                    // polyline, which gives it its ObjectId.
                    Teigha.DatabaseServices.ObjectId appendedId = modelSpace.AppendEntity(polyline);
                    transaction.AddNewlyCreatedDBObject(polyline, ResourceConstants.ReadInt32(23456) != 0);
                    // The id is taken before Commit; it is already assigned once AppendEntity has
                    // run.
                    polylineId = polyline.ObjectId;
                    transaction.Commit();
                }
                // Returns the new id, or the default id if the count check failed.
                return polylineId;
            } finally {
                // Disposing a transaction without Commit discards its changes, which is what
                // happens on the early return and on the short-point path.
                if (transaction != null) transaction.Dispose();
            }
        }
        /// <summary>
        /// Does the same as AddPolylineToModelSpace with a PolylineDrawJigOpen, but returns the
        /// Polyline without adding it to any database, or null when the start point or the drag is
        /// cancelled.
        /// </summary>
        public static Teigha.DatabaseServices.Polyline CreateOpenPolyline(bool flag){
            LanlaZa.ApplicationServices.Document document = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            LanlaZa.EditorInput.Editor editor = document.Editor;
            Teigha.DatabaseServices.Database database = document.Database;
            LanlaZa.EditorInput.PromptPointOptions pointOptions = new LanlaZa.EditorInput.PromptPointOptions(StringTable.ReadInternedString(29573));
            LanlaZa.EditorInput.PromptPointResult pointResult = editor.GetPoint(pointOptions);
            if (((int)pointResult.Status == ResourceConstants.ReadInt32(23460) ? 1 : 0) == ResourceConstants.ReadInt32(23464)) {
                return null;
            }
            // The polyline is created up front, so too few points give back an empty Polyline
            // rather than null.
            Teigha.DatabaseServices.Polyline polyline = new Teigha.DatabaseServices.Polyline();
            CYLAVIO.JIGS.PolylineDrawJigOpen jig = new CYLAVIO.JIGS.PolylineDrawJigOpen(pointResult.Value);
            while (true) {
                LanlaZa.EditorInput.PromptResult dragResult = editor.Drag(jig);
                // This status returns null, which is different from the empty polyline returned
                // when too few points were collected.
                if ((int)dragResult.Status == ResourceConstants.ReadInt32(23468)) return null;
                if ((int)dragResult.Status == ResourceConstants.ReadInt32(23472)) {
                    jig.AddPoint();
                } else {
                    // The loop ends on any status that is neither the cancel nor the add-point
                    // code.
                    jig.AddClosePoly();
                    break;
                }
            }
            // Points are copied only above the stored count, and the same X/Y flattening as in
            // AddPolylineToModelSpace is applied.
            if (jig.WorldCoords().Count > ResourceConstants.ReadInt32(23480)) {
                System.Collections.Generic.List<Teigha.Geometry.Point3d> worldPoints = jig.WorldCoords();
                for(int index = ResourceConstants.ReadInt32(23484); index < worldPoints.Count; index += ResourceConstants.ReadInt32(23512)){
                    Teigha.Geometry.Point3d point = worldPoints[index];
                    // Bulge and widths come from their own constant entries, so they can differ
                    // from the values in AddPolylineToModelSpace.
                    polyline.AddVertexAt(index, new Teigha.Geometry.Point2d(point.X, point.Y), ResourceConstants.ReadDouble(23488), ResourceConstants.ReadDouble(23496), ResourceConstants.ReadDouble(23504));
                }
                if (jig.AddClosePoly()) {
                    polyline.Closed = ResourceConstants.ReadInt32(23516) != 0;
                }
            }
            // The caller owns this polyline; it has no ObjectId until the caller appends it to a
            // database.
            return polyline;
        }
        /// <summary>
        /// Uses a PolylineDrawJigOpen like CreateOpenPolyline, but appends the result to model
        /// space in a transaction and returns its id, or a default ObjectId when nothing was
        /// stored.
        /// </summary>
        public static Teigha.DatabaseServices.ObjectId AddOpenPolylineToModelSpace(bool flag){
            LanlaZa.ApplicationServices.Document document = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
            LanlaZa.EditorInput.Editor editor = document.Editor;
            Teigha.DatabaseServices.Database database = document.Database;
            LanlaZa.EditorInput.PromptPointOptions pointOptions = new LanlaZa.EditorInput.PromptPointOptions(StringTable.ReadInternedString(29573));
            LanlaZa.EditorInput.PromptPointResult pointResult = editor.GetPoint(pointOptions);
            if (((int)pointResult.Status == ResourceConstants.ReadInt32(23520) ? 1 : 0) == ResourceConstants.ReadInt32(23524)) {
                return new Teigha.DatabaseServices.ObjectId();
            }
            Teigha.DatabaseServices.ObjectId polylineId = new Teigha.DatabaseServices.ObjectId();
            // The polyline is created outside the transaction and becomes part of the database
            // only if the count check passes.
            Teigha.DatabaseServices.Polyline polyline = new Teigha.DatabaseServices.Polyline();
            Teigha.DatabaseServices.Transaction transaction = database.TransactionManager.StartTransaction();
            try {
                CYLAVIO.JIGS.PolylineDrawJigOpen jig = new CYLAVIO.JIGS.PolylineDrawJigOpen(pointResult.Value);
                while (true) {
                    // This loop has no separate cancel branch, so any status other than the
                    // add-point code ends the input and still goes on to the count check.
                    LanlaZa.EditorInput.PromptResult dragResult = editor.Drag(jig);
                    if ((int)dragResult.Status == ResourceConstants.ReadInt32(23528)) {
                        jig.AddPoint();
                    } else {
                        jig.AddClosePoly();
                        break;
                    }
                }
                // Too few points leave the polyline unused and return the default id, and the
                // transaction is disposed without commit.
                if (jig.WorldCoords().Count > ResourceConstants.ReadInt32(23540)) {
                    System.Collections.Generic.List<Teigha.Geometry.Point3d> worldPoints = jig.WorldCoords();
                    for(int index = ResourceConstants.ReadInt32(23544); index < worldPoints.Count; index += ResourceConstants.ReadInt32(23572)){
                        Teigha.Geometry.Point3d point = worldPoints[index];
                        polyline.AddVertexAt(index, new Teigha.Geometry.Point2d(point.X, point.Y), ResourceConstants.ReadDouble(23548), ResourceConstants.ReadDouble(23556), ResourceConstants.ReadDouble(23564));
                    }
                    if (jig.AddClosePoly()) {
                        polyline.Closed = ResourceConstants.ReadInt32(23576) != 0;
                    }
                    Teigha.DatabaseServices.BlockTable blockTable = (Teigha.DatabaseServices.BlockTable)transaction.GetObject(database.BlockTableId, (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(23580));
                    Teigha.DatabaseServices.BlockTableRecord modelSpace = (Teigha.DatabaseServices.BlockTableRecord)transaction.GetObject(blockTable[Teigha.DatabaseServices.BlockTableRecord.ModelSpace], (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(23584));
                    Teigha.DatabaseServices.ObjectId appendedId = modelSpace.AppendEntity(polyline);
                    transaction.AddNewlyCreatedDBObject(polyline, ResourceConstants.ReadInt32(23588) != 0);
                    polylineId = polyline.ObjectId;
                    // Commit stores the appended polyline; until then the finally block would
                    // discard it.
                    transaction.Commit();
                }
                return polylineId;
            } finally {
                // Disposing the transaction also closes the block table and model space opened
                // through it.
                if (transaction != null) transaction.Dispose();
            }
        }
        /// <summary>
        /// Collects the names of the text styles in the working database, leaving out one name read
        /// from StringTable, in the order the table enumerator gives them.
        /// </summary>
        public static System.Collections.Generic.List<string> GetTextStyleNames(){
            // Uses HostApplicationServices.WorkingDatabase rather than the active document, so no
            // document lock is taken for this read.
            Teigha.DatabaseServices.Database database = Teigha.DatabaseServices.HostApplicationServices.WorkingDatabase;
            System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
            Teigha.DatabaseServices.Transaction transaction = database.TransactionManager.StartTransaction();
            try {
                Teigha.DatabaseServices.SymbolTable table = (Teigha.DatabaseServices.SymbolTable)transaction.GetObject(database.TextStyleTableId, (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(23592));
                // The symbol table enumerator yields ObjectIds, and each record is opened through
                // the same transaction to read its name.
                Teigha.DatabaseServices.SymbolTableEnumerator enumerator = table.GetEnumerator();
                try {
                    while (enumerator.MoveNext()) {
                        Teigha.DatabaseServices.ObjectId recordId = enumerator.Current;
                        Teigha.DatabaseServices.TextStyleTableRecord record = (Teigha.DatabaseServices.TextStyleTableRecord)transaction.GetObject(recordId, (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(23596));
                        // Skips the single style whose name equals the StringTable entry; every
                        // other name is added, so an empty table gives an empty list.
                        if (record.Name != StringTable.ReadInternedString(29626)) names.Add(record.Name);
                    }
                } finally {
                    // The enumerator is disposed in its own finally block, so it is released even
                    // when opening a record throws.
                    if (enumerator != null) {
                        enumerator.Dispose();
                    }
                }
                // The commit only ends the read; nothing was changed.
                transaction.Commit();
            } finally {
                if (transaction != null) transaction.Dispose();
            }
            return names;
        }
        /// <summary>
        /// Collects the name of every layer in the working database, with no filter, in the table's
        /// enumeration order.
        /// </summary>
        public static System.Collections.Generic.List<string> GetLayerNames(){
            Teigha.DatabaseServices.Database database = Teigha.DatabaseServices.HostApplicationServices.WorkingDatabase;
            System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
            Teigha.DatabaseServices.Transaction transaction = database.TransactionManager.StartTransaction();
            try {
                Teigha.DatabaseServices.SymbolTable table = (Teigha.DatabaseServices.SymbolTable)transaction.GetObject(database.LayerTableId, (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(23600));
                Teigha.DatabaseServices.SymbolTableEnumerator enumerator = table.GetEnumerator();
                try {
                    while (enumerator.MoveNext()) {
                        Teigha.DatabaseServices.ObjectId recordId = enumerator.Current;
                        // Each record is opened with a stored open mode just to read its Name.
                        Teigha.DatabaseServices.LayerTableRecord record = (Teigha.DatabaseServices.LayerTableRecord)transaction.GetObject(recordId, (Teigha.DatabaseServices.OpenMode)ResourceConstants.ReadInt32(23604));
                        names.Add(record.Name);
                    }
                } finally {
                    if (enumerator != null) enumerator.Dispose();
                }
                // The commit ends the read-only transaction before the finally block disposes it.
                transaction.Commit();
            } finally {
                if (transaction != null) transaction.Dispose();
            }
            // The list always contains every layer found, including any that a filter in
            // GetTextStyleNames would have left out.
            return names;
        }
    }
}
