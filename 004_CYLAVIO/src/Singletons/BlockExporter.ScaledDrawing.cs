/*
 * Scales every entity in the active drawing's model space by one factor about a chosen point. It
 * can also put block references, polylines, lines and points back at their pre-scale height. The
 * scaled entities are then either saved to a new DWG file or kept in the open drawing. In both
 * cases, a record read from the drawing at the start is written back under the same dictionary and
 * record names. All of this runs under one document lock and one transaction, and only the branch
 * that keeps the result in the open drawing commits that transaction. ReadNumericGrid separately
 * turns a comma-separated text file into a four-column array of numbers.
 */
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System;

namespace Singletons
{
    internal partial class BlockExporter
    {
        /// <summary>
        /// The scale applies equally to X, Y and Z about origin, so with restoreElevation false,
        /// heights change too. When it is true, only the four handled entity types get their height
        /// back, and other types keep their scaled Z. An active document is needed, since its
        /// database and lock are used.
        /// </summary>
        public static void ExportScaledDrawing(double scale, Point3d origin, bool restoreElevation, bool exportCopy = false)
        {
            Document doc = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument;

            Editor editor = doc.Editor;
            Teigha.DatabaseServices.Database database = doc.Database;
            ObjectIdCollection ids = new ObjectIdCollection();

            //変換行列作成
            var transform = Matrix3d.Scaling(scale, origin);

            //min max取得用
            String dictName = StringTable.Lookup(23940);
            // dictName and recordName name the dictionary entry and the record that the final step
            // writes to. The read on the next line uses the same two lookups.
            String recordName = StringTable.Lookup(23959);

            // The record is read before the document is locked and before anything is scaled. The
            // returned buffer is later assigned unchanged to the written record's Data.
            ResultBuffer data = DocumentXrecordReader.ReadXRecord(doc, StringTable.Lookup(23940), StringTable.Lookup(23959));

            // The lock is held for every read, change and export save below, since all of them
            // happen inside it.
            using (DocumentLock docLock = doc.LockDocument())
            {
                //トランザクション開始
                using (Teigha.DatabaseServices.Transaction tr = database.TransactionManager.StartTransaction())
                {
                    //モデル空間のエンティティを取得
                    BlockTable blockTable = database.BlockTableId.GetObject(OpenMode.ForRead) as BlockTable;
                    var list = blockTable[BlockTableRecord.ModelSpace].GetObject(OpenMode.ForRead) as BlockTableRecord;

                    // The model space ids are copied into a fixed collection before any entity
                    // changes. The same collection later serves as the clone set for the exported
                    // file.
                    ids = new ObjectIdCollection(Enumerable.Cast<ObjectId>(list).ToArray());
                    
                    //エンティティをひとつづつ処理
                    foreach (ObjectId id in ids)
                    {
                        //取得データをエンティティに変換
                        Entity Oxx = tr.GetObject(id, OpenMode.ForRead) as Entity;

                        // The value 1.0 remains only for entity types the switch does not match,
                        // and no restore case reads it for those types.
                        double z_position = 1.0;

                        //取得した選択物ごとに処理を分岐し点を取得
                        Point3d startPoint;
                        // Only a Line sets startPoint and endPoint. The restore step uses just
                        // their Z values, taken before the transform.
                        startPoint = default(Point3d);
                        Point3d endPoint;
                        endPoint = default(Point3d);

                        switch (Oxx)
                        {
                            case BlockReference br:
                                {
                                    Point3d position = br.Position;
                                    // The height is captured before the transform. Scaling about
                                    // origin scales Z as well.
                                    z_position = position.Z;
                                    break;
                                }
                            case Polyline poly:
                                {
                                    {
                                        // Elevation is the polyline's height along its normal. It
                                        // must be read here, before the transform scales it.
                                        z_position=poly.Elevation;
                                    }
                                    break;
                                }
                            case Line ln:
                                {
                                        startPoint = ln.StartPoint;
                                        endPoint = ln.EndPoint;
                                        break;
                                }
                            case DBPoint pt:
                                {
                                        DBPoint pt_ = Oxx as DBPoint;
                                        Point3d position = pt_.Position;
                                        z_position = position.Z;
                                        break;
                                }
                        }

                        //行列変換処理
                        Oxx.UpgradeOpen();
                        // The entity was opened for read, so it is upgraded to write just above,
                        // because TransformBy needs write access. The matrix scales by scale about
                        // origin. For example, with scale 2 and origin (10,0,0), the point (11,0,0)
                        // moves to (12,0,0).
                        Oxx.TransformBy(transform);

                        //元の高さに戻すか
                        if (restoreElevation == true)
                        {
                            // Each case keeps the scaled X and Y and puts back the height saved
                            // before the transform. For example, with scale 2 about (0,0,0), a
                            // block reference at (3,4,5) moves to (6,8,10) and is then set to
                            // (6,8,5).
                            switch (Oxx)
                            {
                                case Polyline pln:
                                    {
                                        // A polyline's vertices carry no height of their own, so
                                        // restoring Elevation alone brings the whole shape back to
                                        // its old height.
                                        pln.Elevation = z_position;
                                        break;
                                    }
                                case BlockReference bkr:
                                    {
                                        BlockReference blockRef = bkr as BlockReference;

                                        Point3d position = blockRef.Position;
                                        double ax = position.X;
                                        Point3d position2 = blockRef.Position;
                                        bkr.Position = new Point3d(ax, position2.Y, z_position);

                                        break;
                                    }
                                case Line gl:
                                    {
                                        // Each end gets back its own saved Z, so a sloped line
                                        // keeps its original end heights while its plan position
                                        // stays scaled.
                                        gl.StartPoint = new Point3d(gl.StartPoint.X, gl.StartPoint.Y,  startPoint.Z);
                                        gl.EndPoint = new Point3d(gl.EndPoint.X, gl.EndPoint.Y,  endPoint.Z);


                                        break;
                                    }
                                case DBPoint sa:
                                    {
                                        DBPoint pts_ = Oxx as DBPoint;

                                        Point3d position = pts_.Position;
                                        double ax = position.X;
                                        Point3d position2 = pts_.Position;
                                        // The scaled X and Y are kept and only Z is replaced, as
                                        // in the block reference case.
                                        pts_.Position = new Point3d(ax, position2.Y, z_position);
                                        break;
                                    }
                            }//switch
                        }//if
                    }//foreach

                    //エンティティのコピー機能(置くだけ)
                    if (exportCopy == true)
                    {
                        //出力パス確認
                        string file_path_check = SaveFilePathPrompter.GetSavePath(StringTable.Lookup(133776), StringTable.Lookup(133864));
                        // An empty path ends the method here without committing tr. Disposing the
                        // transaction then aborts the scaling done above, and nothing is written.
                        if (file_path_check.Equals(""))
                            return;

                        // The target database is built with a default drawing, so it has a model
                        // space, and without a document. It holds the cloned objects and the
                        // dictionary added below.
                        using (Teigha.DatabaseServices.Database databaseForNew = new Teigha.DatabaseServices.Database(true, true))
                        {
                            //エンティティを新しいファイルへコピー
                            database.WblockCloneObjects(ids, databaseForNew.CurrentSpaceId, new IdMapping(), DuplicateRecordCloning.Replace, false);


                            //エンティティを出力ファイルへ(新たに用意したデータベースをDWGとして保存)
                            using (Teigha.DatabaseServices.Transaction t2 = databaseForNew.TransactionManager.StartTransaction())
                            {
                                // The new database gets the same dictionary and record names as
                                // the source, each created when absent. The copied file therefore
                                // carries the record read at the start.
                                DBDictionary namedObjectsDictionary = (DBDictionary)t2.GetObject(databaseForNew.NamedObjectsDictionaryId, OpenMode.ForWrite);

                                DBDictionary Hoge;
                                if (namedObjectsDictionary.Contains(dictName))
                                {
                                    //辞書(root)の取得
                                    Hoge = (DBDictionary)t2.GetObject(namedObjectsDictionary.GetAt(dictName), OpenMode.ForWrite);
                                }
                                else
                                {
                                    //なければ作る
                                    Hoge = new DBDictionary();
                                    namedObjectsDictionary.UpgradeOpen();
                                    // SetAt adds the new dictionary under the named objects
                                    // dictionary. AddNewlyCreatedDBObject then registers it with
                                    // t2 so that it is stored on commit.
                                    ObjectId dictionaryId = namedObjectsDictionary.SetAt(dictName, Hoge);

                                    t2.AddNewlyCreatedDBObject(Hoge, true);
                                }

                                // Fuga is the record inside Hoge. It is reused when present and
                                // created otherwise, and in both cases its Data is replaced with
                                // the buffer read at the start.
                                Teigha.DatabaseServices.Xrecord Fuga;
                                //MINMAX格納
                                //指定したオブジェクトを返すか新規XRecord を作成
                                //辞書(root)の中から取得
                                if (Hoge.Contains(recordName))
                                {
                                    Fuga = (Teigha.DatabaseServices.Xrecord)tr.GetObject(Hoge.GetAt(recordName), OpenMode.ForWrite);
                                }
                                else
                                {
                                    //XREcordを作成
                                    Fuga = new Teigha.DatabaseServices.Xrecord();
                                    if (Hoge.IsReadEnabled)
                                    {
                                        DBObject Whatever = t2.GetObject(Hoge.ObjectId, OpenMode.ForWrite);
                                    }
                                    ObjectId dictionaryId = Hoge.SetAt(recordName, Fuga);
                                    // The new record must be added to t2 as well as to Hoge, or it
                                    // would not be kept when t2 commits.
                                    t2.AddNewlyCreatedDBObject(Fuga, true);
                                }

                                //MINMAXを取得した値に更新
                                Fuga.Data = data;

                                // Committing t2 before SaveAs is what puts the dictionary and
                                // record into the saved file. In this branch tr on the open
                                // drawing is never committed, so its scaling is abandoned when tr
                                // is disposed.
                                t2.Commit();
                            }
                            //ファイル出力
                            databaseForNew.SaveAs(file_path_check, DwgVersion.Current);
                        }
                    }
                    else
                    {
                        //辞書(root)
                        DBDictionary namedObjectsDictionary = (DBDictionary)tr.GetObject(database.NamedObjectsDictionaryId, OpenMode.ForWrite);

                        // When the result stays in place, the record goes into the open drawing's
                        // own named objects dictionary, which is created when absent.
                        DBDictionary Hoge;
                        //XRECORDのすでに存在するMINMAX格納を取得
                        if (namedObjectsDictionary.Contains(dictName))
                        {
                            Hoge = (DBDictionary)tr.GetObject(namedObjectsDictionary.GetAt(dictName), OpenMode.ForWrite);
                        }
                        else
                        {
                            //なければ作る
                            Hoge = new DBDictionary();
                            namedObjectsDictionary.UpgradeOpen();
                            ObjectId dictionaryId = namedObjectsDictionary.SetAt(dictName, Hoge);

                            tr.AddNewlyCreatedDBObject(Hoge, true);
                        }

                        Teigha.DatabaseServices.Xrecord Fuga;
                        // An existing record is reopened for write so that its Data can be
                        // overwritten. A missing one is created and registered with tr.
                        if (Hoge.Contains(recordName))
                        {
                            Fuga = (Teigha.DatabaseServices.Xrecord)tr.GetObject(Hoge.GetAt(recordName), OpenMode.ForWrite);
                        }
                        else
                        {
                            Fuga = new Teigha.DatabaseServices.Xrecord();
                            if (Hoge.IsReadEnabled)
                            {
                                DBObject Whatever = tr.GetObject(Hoge.ObjectId, OpenMode.ForWrite);
                            }
                            ObjectId dictionaryId = Hoge.SetAt(recordName, Fuga);
                            tr.AddNewlyCreatedDBObject(Fuga, true);
                        }
                        Fuga.Data = data;
                        // This single commit keeps the scaled entities and the record write
                        // together. If anything before it throws, both are abandoned with the
                        // transaction.
                        tr.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// The whole file is read first, so the array has one row per line, blank lines included.
        /// Columns 1 and 2 take the third and fourth comma-separated fields, column 3 is set to 0,
        /// and column 0 is never written, so it stays 0. For example, the line "p,q,1.5,2.5" yields
        /// the row [0, 1.5, 2.5, 0].
        /// </summary>
        public static double[,] ReadNumericGrid(string path)
        {
            System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string>();
            using (StreamReader reader = new StreamReader(path))
                while (!reader.EndOfStream)
                {
                    string text = reader.ReadLine();
                    lines.Add(text);
                }
            // An empty file gives an array with zero rows, and the loop below then does nothing.
            double[,] grid = new double[lines.Count(), 4];
            int row = 0;
            foreach (string line in lines)
            {
                // A blank line keeps its row of zeros.
                if (String.IsNullOrWhiteSpace(line))
                {
                    row = row + 1;
                    continue;
                }
                // Every other line needs at least four fields. Otherwise indexing fields[3] throws.
                string[] fields = line.Split(new Char[] { ',' });
                // Double.Parse uses the current culture and throws on text that is not a number.
                // Fields 0 and 1 are never read.
                double x = Double.Parse(fields[2]);
                double y = Double.Parse(fields[3]);
                double z = 0;
                grid[row, 1] = x;
                grid[row, 2] = y;
                grid[row, 3] = z;
                // row advances once per line in both branches, so each array row matches its
                // line's position in the file.
                row = row + 1;
            }
            return grid;
        }
    }

}
