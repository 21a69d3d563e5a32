/*
 * Reads block definitions from a drawing file and pairs each one with an image path in a folder.
 * It also converts WPF bitmaps to drawing images and places block references in the current
 * drawing, either at one object's position or at the points of a picked line or polyline. Each
 * database method follows the same order: start a transaction, open the block table and, where
 * needed, model space, create or read records, then commit and dispose. FindBlockId and
 * InsertBlockReference resolve the block definition through GetOrImportBlock. Inserting along a
 * polyline also tags each reference with xdata under the carto symbol application name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CYLAVIO.Settings;
using System.Windows.Media.Imaging;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using LanlaZa.EditorInput;
using LanlaZa.ApplicationServices;
using CYLAVIO.Models.Carto;

namespace Singletons
{
internal partial class SymbolPlacer
             {
                   /// <summary>
                   /// Reads the drawing into its own database. The empty catch swallows read
                   /// failures, so a bad file is enumerated as whatever the fresh database holds.
                   /// Each block table record passes a layout or anonymous check, and its image
                   /// path is the folder combined with the block name plus a suffix string. Whether
                   /// the entry is added depends on File.Exists compared with a stored flag. The
                   /// enumerator is disposed before commit, then the transaction, and last the
                   /// database in the outer finally.
                   /// </summary>
                   public static List<BlockImageData> LoadBlockImages(string drawingPath,string imageFolder){List<BlockImageData>a=BlockImageListFactory.CreateImageList();Document b=SingletonHolder0838.GetDocument(SingletonHolder0802.GetApplication());Database c=DrawingDatabaseFactory.CreateDatabase(ResourceConstants.ReadInt32(
 75088
)!=0,ResourceConstants.ReadInt32(
 75092
)!=0);try{try{DwgImporter.ReadDwgFile(c,drawingPath,(
 FileOpenMode
)ResourceConstants.ReadInt32(
 75096
),
 ResourceConstants.ReadInt32(
 75100
) !=0 ,"");}catch{}Transaction d=TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(c));try{SymbolTableEnumerator e=SymbolTableEnumeratorGetter.GetEnumerator((
 SymbolTable
)TransactionObjectOpener.GetObject(d,BlockTableIdGetter.GetBlockTableId(c),(
 OpenMode
)ResourceConstants.ReadInt32(
 75104
)));try{while(NonGenericEnumeratorAdvancer.MoveNext(e)){ObjectId f=SymbolTableEnumeratorReader.GetCurrent(e);BlockTableRecord g=(
 BlockTableRecord
)TransactionObjectOpener.GetObject(d,f,(
 OpenMode
)ResourceConstants.ReadInt32(
 75108
));if((byte)(
 LayoutBlockChecker.IsLayout(g)? ResourceConstants.ReadInt32(75116):(AnonymousBlockChecker.IsAnonymous(g)? 1:0)==ResourceConstants.ReadInt32(75112)?1:0)!=0){try{if((
 File.Exists(
 InstanceHolder0039.CombinePath(
 imageFolder,
 SingletonHolder11812.CreateString(
 SymbolRecordNameGetter.GetName(g),
 StringTable.ReadInternedString(
 28268
))))?1:0)==ResourceConstants.ReadInt32(
 75120
)){}else{BlockImageListAppender.Add(a,
 BlockImageDataFactory.CreateBlockImageData(SymbolRecordNameGetter.GetName(g),
 InstanceHolder0039.CombinePath(
 imageFolder,
 SingletonHolder11812.CreateString(
 SymbolRecordNameGetter.GetName(g),
 StringTable.ReadInternedString(
 28268
)))));}}catch(
 System.Exception k
){
 // A failure on one record is written to the editor as the exception message, a separator and the
 // block name, and the loop goes on to the next record.
 Holder020.WriteMessage(
 SingletonHolder1052.GetEditor(b),
 string.Concat(
 ExceptionMessageReader.GetExceptionMessage(k),
 StringTable.ReadInternedString(
 23821),
 SymbolRecordNameGetter.GetName(g)
)
);}}}}finally{if(e!=null)
 ResourceDisposeInvoker.Dispose2(e);}TransactionCommitter.Commit(d);}
 finally{if(d!=null)
 ResourceDisposeInvoker.Dispose2(d);}
 
}
finally{if(c!=null)
 ResourceDisposeInvoker.Dispose2(c);}
 // The list can be empty when no record qualifies or the drawing could not be read.
 return a;}
 
 /// <summary>
 /// Encodes the source as a single BMP frame into a memory stream, flushes it, and builds the
 /// returned image from that same stream.
 /// </summary>
 public static System.Drawing.Image ConvertBitmapSourceToImage(



 BitmapSource source



){
 MemoryStream a=InMemoryStreamCreator.CreateMemoryStream(
);
BmpBitmapEncoder b=BmpEncoderFactory.CreateEncoder(
);
EncoderFrameAdder.Add(
BitmapEncoderFramesReader.GetFrames(b),
BitmapFrameFactory.CreateFrame(
source
)
);BitmapEncoderSaver.Save(b,a);MemoryStreamFlusher.Flush(a);return StreamBitmapLoader.CreateBitmap(a);}public static ObjectId FindBlockId(
string libraryPath,
string blockName
){
 // Works on the working database. The message GetOrImportBlock returns through d is not passed on,
 // so callers see only the returned id.
 Document a=SingletonHolder0838.GetDocument(
 SingletonHolder0802.GetApplication(
));Database b=WorkingDatabaseGetter.GetDatabase(
);ObjectId c=
 NullObjectIdFactory.GetNullId(
);
 string d;c=GetOrImportBlock(b,libraryPath,blockName,
 out d
);return c;}public static void InsertBlockAlongPolyline(




 string blockName,



 double scale,
double rotation
){
 // Prompts for one entity, limited to the Polyline class, with custom prompt and reject messages.
 // The prompt result status decides whether anything is placed.
 Document a=SingletonHolder0838.GetDocument(
 SingletonHolder0802.GetApplication(
));Database b=
 DocumentDatabaseGetter.GetDatabase(a);Editor c=
 SingletonHolder1052.GetEditor(a);PromptEntityOptions d=
 EntityPromptOptionsFactory.CreateEntityOptions(
 SingletonHolder11812.CreateString(
 StringTable.ReadInternedString(
 23821),
 SlotHolder076.FormatValue(
 StringTable.ReadInternedString(
 128972))));
 PromptMessageSetter.SetRejectMessage(
d,
SingletonHolder11812.CreateString(
 StringTable.ReadInternedString(
 23821),
 SlotHolder076.FormatValue(
 StringTable.ReadInternedString(
 128989))));
 AllowedEntityClassAdder.AddAllowedClass(d,
 RuntimeTypeResolver.GetTypeFromHandle(typeof(
 Polyline
).TypeHandle),
 ResourceConstants.ReadInt32(
 75124
) !=0 );
 EntityPromptOptionSetter.SetAllowNone(d,
 ResourceConstants.ReadInt32(
 75128
) !=0 );
 PromptEntityResult e=
 EditorEntityPrompter.GetEntity(c,d);if(((int)
 PromptResultStatusReader.GetDoubleStatus(e)==ResourceConstants.ReadInt32(
 75132
)? 1:0)==ResourceConstants.ReadInt32(
 75136
)){}else{ObjectId f=
 PickedEntityIdGetter.GetObjectId(e);double g=
 ResourceConstants.ReadDouble(
 75140
);g=
 CurveLengthReader.GetCurveLength(f);
 // The transaction opens the block table and model space, and every reference made in the loop is
 // committed together at the end.
 Transaction i=
 TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(b));try{
 BlockTable j=
 TransactionObjectOpener.GetObject(i,BlockTableIdGetter.GetBlockTableId(b),(
 OpenMode
)ResourceConstants.ReadInt32(
 75148
)) as BlockTable;
 BlockTableRecord k=
 TransactionObjectOpener.GetObject(i,
ModelSpaceIdGetter.GetModelSpaceId(
b),(
 OpenMode
)ResourceConstants.ReadInt32(
 75152
)) as BlockTableRecord;if((
 SymbolTableNameChecker.Has(
 j,
 blockName
)
? 1:0)==ResourceConstants.ReadInt32(
 75156
)){
 // Returning here exits through the finally, so the transaction is disposed without a commit and
 // nothing is added.
 Holder020.WriteMessage(
 c,
 string.Concat(
 StringTable.ReadInternedString(
 23821),
 SlotHolder076.FormatValue(
 StringTable.ReadInternedString(
 129489)),
 blockName
)
);return;}





 Entity l=
 TransactionObjectOpener.GetObject(i,f,(
 OpenMode
)ResourceConstants.ReadInt32(
 75160
)) as Entity;
 // A Line adds its start and end points. A Polyline adds vertices from a stored start index,
 // stepping by a stored increment. Any other entity adds no points, so the loop places nothing
 // while the transaction still commits.
 List<Point3d>m=Point3dListFactory.CreatePointList(
);if((
 object
)l is Line){





 Line r=
 l as Line;
 Point3dListAdder.AddPoint(m,
 CurveStartPointReader.GetStartPoint(
 r));
 Point3dListAdder.AddPoint(m,
 CurveEndPointReader.GetEndPoint(
 r));}else if((
 object
)l is Polyline){





 Polyline t=
 l as Polyline;int u=
 PolylineVertexCounter.GetNumberOfVertices(
 t)-
 ResourceConstants.ReadInt32(
 75164
);int v=
 ResourceConstants.ReadInt32(
75168
);for(;v<
 PolylineVertexCounter.GetNumberOfVertices(
 t);v+=
 ResourceConstants.ReadInt32(
 75172
)){Point3d x=
 PolylinePoint3dAtIndexGetter.GetPoint3dAt(
 t,v);
 Point3dListAdder.AddPoint(m,x);}}foreach(Point3d z in
 m)

 {
 BlockReference aa=
 BlockReferenceCreator.CreateBlockReference(z,
 SymbolTableRecordIdGetter.GetBlockRecordId(
 j,
 blockName
)
);
 // The rotation argument is multiplied by one stored constant and divided by another before it is
 // set on the reference.
 BlockRotationSetter.SetRotation(aa,rotation*
 ResourceConstants.ReadDouble(
 75176
)/
 ResourceConstants.ReadDouble(
 75184
));
 BlockScaleFactorsSetter.SetScaleFactors(aa,new Scale3d(scale));ObjectId hc=
 BlockRecordEntityAppender.AppendEntity(k,aa);ResultBuffer au;ResultBuffer bb=


 ResultBufferFactory.CreateResultBuffer();
 // The xdata holds the application name, then one string built by joining the array: block name,
 // scale text and the reference's rotation, set between copies of a repeated string. The slot for
 // each comes from stored indices.
 ResultBufferValueAdder.Add(bb,new
 TypedValue(ResourceConstants.ReadInt32(
75192),
 (object)
 XdataApps
.
 carto_SYM_XDataAppName

));ResultBuffer he=



 bb;int hf=
 ResourceConstants.ReadInt32(
 75196
);string[]hg=new 
 string
[ResourceConstants.ReadInt32(
 75200
)];
 hg[ResourceConstants.ReadInt32(
 75204
)]=blockName;
 hg[ResourceConstants.ReadInt32(
 75208
)]=
 StringTable.ReadInternedString(
 29128);
 hg[ResourceConstants.ReadInt32(
 75212
)]=
 DoubleBoxer.ToText(
 ref scale);
 hg[ResourceConstants.ReadInt32(
 75216
)]=
 StringTable.ReadInternedString(
 29128);
 // The rotation is read back from the reference, so the xdata records the converted value and not
 // the raw argument.
 string[]hn=hg;int ho=
 ResourceConstants.ReadInt32(
 75220
);double bf=
 BlockRotationGetter.GetRotation(aa);hn[ho]=
 DoubleBoxer.ToText(
 ref bf);hg[ResourceConstants.ReadInt32(
 75224
)]=
 StringTable.ReadInternedString(
 29128);
 ResultBufferValueAdder.Add(he,new
 TypedValue(hf,(object)
 string.Concat(hg)
));

 au=


 bb;
 // Xdata is attached before the reference is added to the transaction, so each reference goes in
 // with its tag already set.
 DbObjectXDataSetter.SetXData(
aa,
au);EntityAdder.AddToTransaction
(i,aa,ResourceConstants.ReadInt32(
 75228
)!=0);}
 TransactionCommitter.Commit(
 i);}
 finally{if(i!=null)
 ResourceDisposeInvoker.Dispose2(i);}}
 
}public static ObjectId InsertBlockReference(



 ObjectId objectId,




 string libraryPath,
string blockName,
double scale,
double rotation,
ResultBuffer xdata
){



// The result stays the null id unless a reference is created.
ObjectId a=
NullObjectIdFactory.GetNullId();
Database b=WorkingDatabaseGetter.GetDatabase();
Document c=
SingletonHolder0838.GetDocument(
SingletonHolder0802.GetApplication(
));
Editor d=
SingletonHolder1052.GetEditor(
c);
// The position is read from the passed object before objectId is overwritten with the block
// definition id below, so this order must stay.
Point3d e=
PointFactory.GetPosition(
objectId);
string f;objectId=
GetOrImportBlock(b,libraryPath,blockName,
out f
);if((
ObjectIdIsNull.Evaluate(
ref objectId)?1:0)==ResourceConstants.ReadInt32(
75232
)){Transaction h=
TransactionStarter.StartTransaction(TransactionManagerAccess.GetTransactionManager(
b));try{
// Both tables are opened through the erased-aware opener, with a stored open mode and a stored
// flag.
BlockTable i=(BlockTable)
TransactionErasedObjectOpener.GetObject(h,
BlockTableIdGetter.GetBlockTableId(
b),(
OpenMode
)ResourceConstants.ReadInt32(
75236),
ResourceConstants.ReadInt32(
75240)!=0);
BlockTableRecord j=(BlockTableRecord)
TransactionErasedObjectOpener.GetObject(h,
ModelSpaceIdGetter.GetModelSpaceId(
b),(
OpenMode
)ResourceConstants.ReadInt32(
75244),ResourceConstants.ReadInt32(75248)!=0);BlockReference k=
BlockReferenceCreator.CreateBlockReference(e,objectId);
// Scale is uniform on all three axes, while rotation is set exactly as passed, with no conversion.
BlockScaleFactorsSetter.SetScaleFactors(k,
new
 Scale3d(scale,scale,scale)


);
BlockRotationSetter.SetRotation(k,rotation);
ObjectId z=
BlockRecordEntityAppender.AppendEntity(
j,k);
// The caller's ResultBuffer is attached after the reference is added to the transaction.
EntityAdder.AddToTransaction(h,k,
ResourceConstants.ReadInt32(
75252)!=0);DbObjectXDataSetter.SetXData(k,xdata);
a=
DbObjectIdReader.GetObjectId(k);
TransactionCommitter.Commit(h);}

finally{if(h!=null){ResourceDisposeInvoker.Dispose2(h
);}}}else{
 // When the block could not be resolved, the editor shows a prefix followed by the message
 // GetOrImportBlock returned, and the null id is returned.
 Holder020.WriteMessage(d,
SingletonHolder11812.CreateString(
NewLineProvider.GetMessagePrefix(
),f));}return a;}}}
