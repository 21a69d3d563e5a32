/*
 * Appends or overwrites one shape record in a shapefile pair and keeps both file headers in step.
 * WriteRecord opens the main and index streams, finds where the record belongs from the previous
 * index entry, and writes the new index entry. It then serialises currentShape into a byte buffer
 * whose layout depends on shapeType, using the parts field for part data. Next it merges the
 * shape's bounds into the shared extent fields, writes the buffer, and rewrites each file's length
 * and extent in its header before closing both streams. Integers in the record and index headers
 * are byte-reversed; the shape type and all doubles are written in BitConverter's native order.
 */
using System;
using System.IO;

using Singletons;

namespace CYLAVIO.Models.ArcShapeFile
{
  public partial class ShapeFile : ShapeFileBase, IDisposable
  {
    /// <summary>
    /// Escribe un registro en el shapefile (.shp) y su entrada en el índice (.shx), y actualiza las cabeceras de ambos archivos
    /// </summary>
    private void WriteRecord(int recordNumber)
    {
      #region Variables locales

      // These locals start from stored constants, but most are reassigned before use: index is
      // reset by each loop, position is set before the switch, and streamLength is taken from a
      // stream length each time it is read.
      int index = ResourceConstants.ReadInt32(172244);
      int recordOffset = ResourceConstants.ReadInt32(172248);
      int contentLength = ResourceConstants.ReadInt32(172252);
      int position = ResourceConstants.ReadInt32(172256);
      // The initial intBytes buffer is the one the two index reads fill when the record is not the
      // special first case, so its size must cover the count read. Later BitConverter.GetBytes
      // calls replace it with fresh four-byte arrays.
      byte[] intBytes = new byte[ResourceConstants.ReadInt32(172260)];
      byte[] doubleBytes = new byte[ResourceConstants.ReadInt32(172264)];
      long streamLength = ResourceConstants.ReadInt32(172268);
      double? measure;
      double limit;
      double zValue;
      Vertice vertex;

      #endregion Variables locales

      // Both streams are opened before any work and stay open until the closing calls at the end.
      // Every seek, read and write below goes through these shared fields, so nothing else may
      // close or move them during the call.
      OpenStream(shapeFilePath, ref shapeStream);
      OpenStream(indexFilePath, ref indexStream);

      //Calcula el desplazamiento del registro a partir de la entrada anterior del índice
      if (recordNumber == ResourceConstants.ReadInt32(172272))
      {
        // For this one record number, the record offset is a fixed stored value and the index
        // stream is placed directly at a fixed position. The index entry written next lands
        // wherever this seek leaves the stream.
        recordOffset = ResourceConstants.ReadInt32(172276);
        indexStream.Seek(ResourceConstants.ReadInt32(172280), (SeekOrigin)ResourceConstants.ReadInt32(172284));
      }
      else
      {
        // The position of the previous record's index entry is linear in recordNumber, which means
        // every index entry has the same width. The stored base, step and correction together pick
        // out the entry just before the one being written.
        recordOffset = ResourceConstants.ReadInt32(172288) + (recordNumber - ResourceConstants.ReadInt32(172292)) * ResourceConstants.ReadInt32(172296) - ResourceConstants.ReadInt32(172300);
        indexStream.Seek(recordOffset, (SeekOrigin)ResourceConstants.ReadInt32(172304));
        // The first value read from the previous entry is that record's offset. The read also
        // advances the stream, so after the second read the stream sits right after the previous
        // entry, which is where the new entry is written.
        indexStream.Read(intBytes, ResourceConstants.ReadInt32(172308), ResourceConstants.ReadInt32(172312));
        // The value is stored with its bytes in the opposite order to BitConverter's native order.
        // Reversing the bytes before ToInt32 turns it back into a usable int. On a little-endian
        // machine, this means the file holds the value big-endian.
        Array.Reverse(intBytes);
        recordOffset = BitConverter.ToInt32(intBytes, ResourceConstants.ReadInt32(172316));
        // The second value is the previous record's content length. Adding it to the previous
        // offset gives the start of the new record. For example, an offset of 100 and a length of
        // 40 give a recordOffset of 140.
        indexStream.Read(intBytes, ResourceConstants.ReadInt32(172320), ResourceConstants.ReadInt32(172324));
        Array.Reverse(intBytes);
        recordOffset += BitConverter.ToInt32(intBytes, ResourceConstants.ReadInt32(172328));
      }

      // The new entry's offset field receives recordOffset plus a stored adjustment, with its
      // bytes reversed like every other header integer. This write goes to the stream position
      // left by the seek or reads above.
      intBytes = BitConverter.GetBytes(recordOffset + ResourceConstants.ReadInt32(172332));
      Array.Reverse(intBytes);
      indexStream.Write(intBytes, ResourceConstants.ReadInt32(172336), ResourceConstants.ReadInt32(172340));

      // GetContentLength decides the size of everything that follows. The same value sizes the
      // record buffer, fills the index entry's length field and is copied into the record's own
      // header. If it disagrees with the bytes the switch writes, an Array.Copy past the end of
      // the buffer throws.
      contentLength = GetContentLength();
      // The buffer holds contentLength scaled by a stored factor plus a fixed header size. A new
      // byte array is zero-filled, so any field the switch does not write is left as zeros.
      byte[] record = new byte[contentLength * ResourceConstants.ReadInt32(172344) + ResourceConstants.ReadInt32(172348)];
      intBytes = BitConverter.GetBytes(contentLength);
      Array.Reverse(intBytes);
      indexStream.Write(intBytes, ResourceConstants.ReadInt32(172352), ResourceConstants.ReadInt32(172356));
      // The content length bytes have already been reversed for the index, so they go into the
      // record header unchanged. The index entry and the record therefore carry identical length
      // bytes.
      Array.Copy(intBytes, ResourceConstants.ReadInt32(172360), record, ResourceConstants.ReadInt32(172364), ResourceConstants.ReadInt32(172368));

      // The record number is byte-reversed like the other header integers before it is copied into
      // the record header.
      intBytes = BitConverter.GetBytes(recordNumber);
      Array.Reverse(intBytes);
      Array.Copy(intBytes, ResourceConstants.ReadInt32(172372), record, ResourceConstants.ReadInt32(172376), ResourceConstants.ReadInt32(172380));

      // The shape type is copied without Array.Reverse, so unlike the header integers above it
      // keeps BitConverter's native byte order, the same as every coordinate written below.
      intBytes = BitConverter.GetBytes(shapeType);
      Array.Copy(intBytes, ResourceConstants.ReadInt32(172384), record, ResourceConstants.ReadInt32(172388), ResourceConstants.ReadInt32(172392));

      // Content starts at a stored offset past the record header. In every case, the bounding box
      // and counts are written at fixed distances from this starting position.
      position = ResourceConstants.ReadInt32(172396);
      // The int field is cast to the enum only to choose a layout. A value that matches no case
      // falls to default and leaves the content zero-filled.
      eShapeType tipo = (eShapeType)shapeType;
      switch (tipo)
      {
        case eShapeType.Point:
          // A point record holds one vertex, fetched by a stored index. Only its X and Y are
          // written, at position and a stored distance after it.
          doubleBytes = BitConverter.GetBytes(currentShape.GetVertex(ResourceConstants.ReadInt32(172436)).X);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172440), record, position, ResourceConstants.ReadInt32(172444));
          doubleBytes = BitConverter.GetBytes(currentShape.GetVertex(ResourceConstants.ReadInt32(172448)).Y);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172452), record, position + ResourceConstants.ReadInt32(172456), ResourceConstants.ReadInt32(172460));
          break;

        case eShapeType.PointM:
          doubleBytes = BitConverter.GetBytes(currentShape.GetVertex(ResourceConstants.ReadInt32(172464)).X);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172468), record, position, ResourceConstants.ReadInt32(172472));
          doubleBytes = BitConverter.GetBytes(currentShape.GetVertex(ResourceConstants.ReadInt32(172476)).Y);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172480), record, position + ResourceConstants.ReadInt32(172484), ResourceConstants.ReadInt32(172488));
          // M is nullable, so a missing measure is replaced by a stored default double. The slot
          // is always written either way, which keeps the record size fixed.
          measure = currentShape.GetVertex(ResourceConstants.ReadInt32(172492)).M;
          if (measure.HasValue)
          {
            doubleBytes = BitConverter.GetBytes(Convert.ToDouble(currentShape.GetVertex(ResourceConstants.ReadInt32(172496)).M));
          }
          else
          {
            // This fallback double is the value written in place of a missing measure, and every
            // other missing-M branch in this method uses the same approach.
            doubleBytes = BitConverter.GetBytes(Convert.ToDouble(ResourceConstants.ReadDouble(172500)));
          }
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172508), record, position + ResourceConstants.ReadInt32(172512), ResourceConstants.ReadInt32(172516));
          break;

        case eShapeType.PointZ:
          // PointZ writes X, Y and Z, then M with the same null fallback as PointM, each at its
          // own stored distance from position.
          doubleBytes = BitConverter.GetBytes(currentShape.GetVertex(ResourceConstants.ReadInt32(172520)).X);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172524), record, position, ResourceConstants.ReadInt32(172528));
          doubleBytes = BitConverter.GetBytes(currentShape.GetVertex(ResourceConstants.ReadInt32(172532)).Y);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172536), record, position + ResourceConstants.ReadInt32(172540), ResourceConstants.ReadInt32(172544));
          doubleBytes = BitConverter.GetBytes(Convert.ToDouble(currentShape.GetVertex(ResourceConstants.ReadInt32(172548)).Z));
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172552), record, position + ResourceConstants.ReadInt32(172556), ResourceConstants.ReadInt32(172560));
          measure = currentShape.GetVertex(ResourceConstants.ReadInt32(172564)).M;
          if (measure.HasValue)
          {
            doubleBytes = BitConverter.GetBytes(Convert.ToDouble(currentShape.GetVertex(ResourceConstants.ReadInt32(172568)).M));
          }
          else
          {
            doubleBytes = BitConverter.GetBytes(Convert.ToDouble(ResourceConstants.ReadDouble(172572)));
          }
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172580), record, position + ResourceConstants.ReadInt32(172584), ResourceConstants.ReadInt32(172588));
          break;

        case eShapeType.MultiPoint:
          // Multipoint layouts start with the shape's bounding box as four doubles in the order
          // XMin, YMin, XMax, YMax, followed by the vertex count.
          doubleBytes = BitConverter.GetBytes(currentShape.XMin);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172592), record, position, ResourceConstants.ReadInt32(172596));
          doubleBytes = BitConverter.GetBytes(currentShape.YMin);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172600), record, position + ResourceConstants.ReadInt32(172604), ResourceConstants.ReadInt32(172608));
          doubleBytes = BitConverter.GetBytes(currentShape.XMax);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172612), record, position + ResourceConstants.ReadInt32(172616), ResourceConstants.ReadInt32(172620));
          doubleBytes = BitConverter.GetBytes(currentShape.YMax);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172624), record, position + ResourceConstants.ReadInt32(172628), ResourceConstants.ReadInt32(172632));
          intBytes = BitConverter.GetBytes(currentShape.VertexCount);
          Array.Copy(intBytes, ResourceConstants.ReadInt32(172636), record, position + ResourceConstants.ReadInt32(172640), ResourceConstants.ReadInt32(172644));
          // Position then moves past the box and count, so the loop below writes X/Y pairs in
          // vertex order. For example, three vertices fill three consecutive pairs, each step
          // advancing by a stored amount.
          position += ResourceConstants.ReadInt32(172648);
          for (index = ResourceConstants.ReadInt32(172652); index < currentShape.VertexCount; index += ResourceConstants.ReadInt32(172680))
          {
            vertex = currentShape.GetVertex(index);
            doubleBytes = BitConverter.GetBytes(vertex.X);
            Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172656), record, position, ResourceConstants.ReadInt32(172660));
            doubleBytes = BitConverter.GetBytes(vertex.Y);
            Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172664), record, position + ResourceConstants.ReadInt32(172668), ResourceConstants.ReadInt32(172672));
            position += ResourceConstants.ReadInt32(172676);
          }
          break;

        case eShapeType.MultiPointM:
          doubleBytes = BitConverter.GetBytes(currentShape.XMin);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172684), record, position, ResourceConstants.ReadInt32(172688));
          doubleBytes = BitConverter.GetBytes(currentShape.YMin);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172692), record, position + ResourceConstants.ReadInt32(172696), ResourceConstants.ReadInt32(172700));
          doubleBytes = BitConverter.GetBytes(currentShape.XMax);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172704), record, position + ResourceConstants.ReadInt32(172708), ResourceConstants.ReadInt32(172712));
          doubleBytes = BitConverter.GetBytes(currentShape.YMax);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172716), record, position + ResourceConstants.ReadInt32(172720), ResourceConstants.ReadInt32(172724));
          intBytes = BitConverter.GetBytes(currentShape.VertexCount);
          Array.Copy(intBytes, ResourceConstants.ReadInt32(172728), record, position + ResourceConstants.ReadInt32(172732), ResourceConstants.ReadInt32(172736));
          // Here position is set to a stored absolute offset rather than advanced from its current
          // value, so the X/Y array starts at that offset in the record.
          position = ResourceConstants.ReadInt32(172740);
          for (index = ResourceConstants.ReadInt32(172744); index < currentShape.VertexCount; index += ResourceConstants.ReadInt32(172772))
          {
            vertex = currentShape.GetVertex(index);
            doubleBytes = BitConverter.GetBytes(vertex.X);
            Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172748), record, position, ResourceConstants.ReadInt32(172752));
            doubleBytes = BitConverter.GetBytes(vertex.Y);
            Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172756), record, position + ResourceConstants.ReadInt32(172760), ResourceConstants.ReadInt32(172764));
            position += ResourceConstants.ReadInt32(172768);
          }
          // After the X/Y pairs come the shape's M range and then one M per vertex. Any null,
          // whether in the range or a single vertex, is written as the stored default.
          measure = currentShape.MMin;
          if (measure.HasValue)
          {
            doubleBytes = BitConverter.GetBytes(Convert.ToDouble(currentShape.MMin));
          }
          else
          {
            doubleBytes = BitConverter.GetBytes(Convert.ToDouble(ResourceConstants.ReadDouble(172776)));
          }
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172784), record, position, ResourceConstants.ReadInt32(172788));
          measure = currentShape.MMax;
          if (measure.HasValue)
          {
            doubleBytes = BitConverter.GetBytes(Convert.ToDouble(currentShape.MMax));
          }
          else
          {
            doubleBytes = BitConverter.GetBytes(Convert.ToDouble(ResourceConstants.ReadDouble(172792)));
          }
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172800), record, position + ResourceConstants.ReadInt32(172804), ResourceConstants.ReadInt32(172808));
          // Position skips the two range doubles, so each vertex's M lands after them, in the same
          // order as the X/Y pairs.
          position += ResourceConstants.ReadInt32(172812);
          for (index = ResourceConstants.ReadInt32(172816); index < currentShape.VertexCount; index += ResourceConstants.ReadInt32(172840))
          {
            vertex = currentShape.GetVertex(index);
            measure = vertex.M;
            if (measure.HasValue)
            {
              doubleBytes = BitConverter.GetBytes(Convert.ToDouble(vertex.M));
            }
            else
            {
              doubleBytes = BitConverter.GetBytes(Convert.ToDouble(ResourceConstants.ReadDouble(172820)));
            }
            Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172828), record, position, ResourceConstants.ReadInt32(172832));
            position += ResourceConstants.ReadInt32(172836);
          }
          break;

        case eShapeType.MultiPointZ:
          doubleBytes = BitConverter.GetBytes(currentShape.XMin);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172844), record, position, ResourceConstants.ReadInt32(172848));
          doubleBytes = BitConverter.GetBytes(currentShape.YMin);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172852), record, position + ResourceConstants.ReadInt32(172856), ResourceConstants.ReadInt32(172860));
          doubleBytes = BitConverter.GetBytes(currentShape.XMax);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172864), record, position + ResourceConstants.ReadInt32(172868), ResourceConstants.ReadInt32(172872));
          doubleBytes = BitConverter.GetBytes(currentShape.YMax);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172876), record, position + ResourceConstants.ReadInt32(172880), ResourceConstants.ReadInt32(172884));
          intBytes = BitConverter.GetBytes(currentShape.VertexCount);
          Array.Copy(intBytes, ResourceConstants.ReadInt32(172888), record, position + ResourceConstants.ReadInt32(172892), ResourceConstants.ReadInt32(172896));
          // MultiPointZ writes its sections in the order X/Y pairs, Z range, Z per vertex, M
          // range, M per vertex. Each section starts where the previous loop left position.
          position = ResourceConstants.ReadInt32(172900);
          for (index = ResourceConstants.ReadInt32(172904); index < currentShape.VertexCount; index += ResourceConstants.ReadInt32(172932))
          {
            vertex = currentShape.GetVertex(index);
            doubleBytes = BitConverter.GetBytes(vertex.X);
            Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172908), record, position, ResourceConstants.ReadInt32(172912));
            doubleBytes = BitConverter.GetBytes(vertex.Y);
            Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172916), record, position + ResourceConstants.ReadInt32(172920), ResourceConstants.ReadInt32(172924));
            position += ResourceConstants.ReadInt32(172928);
          }
          doubleBytes = BitConverter.GetBytes(Convert.ToDouble(currentShape.ZMin));
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172936), record, position, ResourceConstants.ReadInt32(172940));
          doubleBytes = BitConverter.GetBytes(Convert.ToDouble(currentShape.ZMax));
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172944), record, position + ResourceConstants.ReadInt32(172948), ResourceConstants.ReadInt32(172952));
          position += ResourceConstants.ReadInt32(172956);
          for (index = ResourceConstants.ReadInt32(172960); index < currentShape.VertexCount; index += ResourceConstants.ReadInt32(172976))
          {
            vertex = currentShape.GetVertex(index);
            doubleBytes = BitConverter.GetBytes(Convert.ToDouble(vertex.Z));
            Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172964), record, position, ResourceConstants.ReadInt32(172968));
            position += ResourceConstants.ReadInt32(172972);
          }
          measure = currentShape.MMin;
          if (measure.HasValue)
          {
            doubleBytes = BitConverter.GetBytes(Convert.ToDouble(currentShape.MMin));
          }
          else
          {
            doubleBytes = BitConverter.GetBytes(Convert.ToDouble(ResourceConstants.ReadDouble(172980)));
          }
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(172988), record, position, ResourceConstants.ReadInt32(172992));
          measure = currentShape.MMax;
          if (measure.HasValue)
          {
            doubleBytes = BitConverter.GetBytes(Convert.ToDouble(currentShape.MMax));
          }
          else
          {
            doubleBytes = BitConverter.GetBytes(Convert.ToDouble(ResourceConstants.ReadDouble(172996)));
          }
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173004), record, position + ResourceConstants.ReadInt32(173008), ResourceConstants.ReadInt32(173012));
          position += ResourceConstants.ReadInt32(173016);
          for (index = ResourceConstants.ReadInt32(173020); index < currentShape.VertexCount; index += ResourceConstants.ReadInt32(173044))
          {
            vertex = currentShape.GetVertex(index);
            measure = vertex.M;
            if (measure.HasValue)
            {
              doubleBytes = BitConverter.GetBytes(Convert.ToDouble(vertex.M));
            }
            else
            {
              doubleBytes = BitConverter.GetBytes(Convert.ToDouble(ResourceConstants.ReadDouble(173024)));
            }
            Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173032), record, position, ResourceConstants.ReadInt32(173036));
            position += ResourceConstants.ReadInt32(173040);
          }
          break;

        // Polylines and polygons share one layout: box, part count, vertex count, one start index
        // per part, then X/Y pairs. Only the shape type written earlier tells them apart.
        case eShapeType.PolyLine:
        case eShapeType.Polygon:
          doubleBytes = BitConverter.GetBytes(currentShape.XMin);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173048), record, position, ResourceConstants.ReadInt32(173052));
          doubleBytes = BitConverter.GetBytes(currentShape.YMin);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173056), record, position + ResourceConstants.ReadInt32(173060), ResourceConstants.ReadInt32(173064));
          doubleBytes = BitConverter.GetBytes(currentShape.XMax);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173068), record, position + ResourceConstants.ReadInt32(173072), ResourceConstants.ReadInt32(173076));
          doubleBytes = BitConverter.GetBytes(currentShape.YMax);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173080), record, position + ResourceConstants.ReadInt32(173084), ResourceConstants.ReadInt32(173088));
          // The part count and start indices come from the parts field, not from currentShape.
          // That field must already describe currentShape's vertices, or the counts and indices
          // will not match the pairs written.
          intBytes = BitConverter.GetBytes(Convert.ToInt32(parts.Count));
          Array.Copy(intBytes, ResourceConstants.ReadInt32(173092), record, position + ResourceConstants.ReadInt32(173096), ResourceConstants.ReadInt32(173100));
          intBytes = BitConverter.GetBytes(currentShape.VertexCount);
          Array.Copy(intBytes, ResourceConstants.ReadInt32(173104), record, position + ResourceConstants.ReadInt32(173108), ResourceConstants.ReadInt32(173112));
          position += ResourceConstants.ReadInt32(173116);
          // Each part contributes its Begins value, in list order, as a native-order int. With no
          // parts, this loop writes nothing and the vertices follow the header directly.
          for (index = ResourceConstants.ReadInt32(173120); index < parts.Count; index += ResourceConstants.ReadInt32(173136))
          {
            intBytes = BitConverter.GetBytes(parts[index].Begins);
            Array.Copy(intBytes, ResourceConstants.ReadInt32(173124), record, position, ResourceConstants.ReadInt32(173128));
            position += ResourceConstants.ReadInt32(173132);
          }
          for (index = ResourceConstants.ReadInt32(173140); index < currentShape.VertexCount; index += ResourceConstants.ReadInt32(173168))
          {
            vertex = currentShape.GetVertex(index);
            doubleBytes = BitConverter.GetBytes(vertex.X);
            Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173144), record, position, ResourceConstants.ReadInt32(173148));
            doubleBytes = BitConverter.GetBytes(vertex.Y);
            Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173152), record, position + ResourceConstants.ReadInt32(173156), ResourceConstants.ReadInt32(173160));
            position += ResourceConstants.ReadInt32(173164);
          }
          break;

        // The M variants add an M range and per-vertex M after the X/Y pairs, each with the stored
        // default standing in for null.
        case eShapeType.PolyLineM:
        case eShapeType.PolygonM:
          doubleBytes = BitConverter.GetBytes(currentShape.XMin);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173172), record, position, ResourceConstants.ReadInt32(173176));
          doubleBytes = BitConverter.GetBytes(currentShape.YMin);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173180), record, position + ResourceConstants.ReadInt32(173184), ResourceConstants.ReadInt32(173188));
          doubleBytes = BitConverter.GetBytes(currentShape.XMax);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173192), record, position + ResourceConstants.ReadInt32(173196), ResourceConstants.ReadInt32(173200));
          doubleBytes = BitConverter.GetBytes(currentShape.YMax);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173204), record, position + ResourceConstants.ReadInt32(173208), ResourceConstants.ReadInt32(173212));
          intBytes = BitConverter.GetBytes(Convert.ToInt32(parts.Count));
          Array.Copy(intBytes, ResourceConstants.ReadInt32(173216), record, position + ResourceConstants.ReadInt32(173220), ResourceConstants.ReadInt32(173224));
          intBytes = BitConverter.GetBytes(currentShape.VertexCount);
          Array.Copy(intBytes, ResourceConstants.ReadInt32(173228), record, position + ResourceConstants.ReadInt32(173232), ResourceConstants.ReadInt32(173236));
          position += ResourceConstants.ReadInt32(173240);
          for (index = ResourceConstants.ReadInt32(173244); index < parts.Count; index += ResourceConstants.ReadInt32(173260))
          {
            intBytes = BitConverter.GetBytes(Convert.ToInt32(parts[index].Begins));
            Array.Copy(intBytes, ResourceConstants.ReadInt32(173248), record, position, ResourceConstants.ReadInt32(173252));
            position += ResourceConstants.ReadInt32(173256);
          }
          // When the part count equals a stored value, position is advanced by a further stored
          // amount before the vertex pairs are written.
          if (parts.Count == ResourceConstants.ReadInt32(173264)) position += ResourceConstants.ReadInt32(173268);
          for (index = ResourceConstants.ReadInt32(173272); index < currentShape.VertexCount; index += ResourceConstants.ReadInt32(173300))
          {
            vertex = currentShape.GetVertex(index);
            doubleBytes = BitConverter.GetBytes(vertex.X);
            Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173276), record, position, ResourceConstants.ReadInt32(173280));
            doubleBytes = BitConverter.GetBytes(vertex.Y);
            Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173284), record, position + ResourceConstants.ReadInt32(173288), ResourceConstants.ReadInt32(173292));
            position += ResourceConstants.ReadInt32(173296);
          }
          measure = currentShape.MMin;
          if (measure.HasValue)
          {
            doubleBytes = BitConverter.GetBytes(Convert.ToDouble(currentShape.MMin));
          }
          else
          {
            doubleBytes = BitConverter.GetBytes(Convert.ToDouble(ResourceConstants.ReadDouble(173304)));
          }
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173312), record, position, ResourceConstants.ReadInt32(173316));
          measure = currentShape.MMax;
          if (measure.HasValue)
          {
            doubleBytes = BitConverter.GetBytes(Convert.ToDouble(currentShape.MMax));
          }
          else
          {
            doubleBytes = BitConverter.GetBytes(Convert.ToDouble(ResourceConstants.ReadDouble(173320)));
          }
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173328), record, position + ResourceConstants.ReadInt32(173332), ResourceConstants.ReadInt32(173336));
          position += ResourceConstants.ReadInt32(173340);
          for (index = ResourceConstants.ReadInt32(173344); index < currentShape.VertexCount; index += ResourceConstants.ReadInt32(173368))
          {
            vertex = currentShape.GetVertex(index);
            measure = vertex.M;
            if (measure.HasValue)
            {
              doubleBytes = BitConverter.GetBytes(Convert.ToDouble(vertex.M));
            }
            else
            {
              doubleBytes = BitConverter.GetBytes(Convert.ToDouble(ResourceConstants.ReadDouble(173348)));
            }
            Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173356), record, position, ResourceConstants.ReadInt32(173360));
            position += ResourceConstants.ReadInt32(173364);
          }
          break;

        // The Z variants write X/Y pairs, then the Z range and Z per vertex, then the M range and
        // M per vertex. This is the same ordering as MultiPointZ, but with the part section in
        // front.
        case eShapeType.PolyLineZ:
        case eShapeType.PolygonZ:
          doubleBytes = BitConverter.GetBytes(currentShape.XMin);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173372), record, position, ResourceConstants.ReadInt32(173376));
          doubleBytes = BitConverter.GetBytes(currentShape.YMin);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173380), record, position + ResourceConstants.ReadInt32(173384), ResourceConstants.ReadInt32(173388));
          doubleBytes = BitConverter.GetBytes(currentShape.XMax);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173392), record, position + ResourceConstants.ReadInt32(173396), ResourceConstants.ReadInt32(173400));
          doubleBytes = BitConverter.GetBytes(currentShape.YMax);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173404), record, position + ResourceConstants.ReadInt32(173408), ResourceConstants.ReadInt32(173412));
          intBytes = BitConverter.GetBytes(Convert.ToInt32(parts.Count));
          Array.Copy(intBytes, ResourceConstants.ReadInt32(173416), record, position + ResourceConstants.ReadInt32(173420), ResourceConstants.ReadInt32(173424));
          intBytes = BitConverter.GetBytes(currentShape.VertexCount);
          Array.Copy(intBytes, ResourceConstants.ReadInt32(173428), record, position + ResourceConstants.ReadInt32(173432), ResourceConstants.ReadInt32(173436));
          position += ResourceConstants.ReadInt32(173440);
          for (index = ResourceConstants.ReadInt32(173444); index < parts.Count; index += ResourceConstants.ReadInt32(173460))
          {
            intBytes = BitConverter.GetBytes(Convert.ToInt32(parts[index].Begins));
            Array.Copy(intBytes, ResourceConstants.ReadInt32(173448), record, position, ResourceConstants.ReadInt32(173452));
            position += ResourceConstants.ReadInt32(173456);
          }
          if (parts.Count == ResourceConstants.ReadInt32(173464)) position += ResourceConstants.ReadInt32(173468);
          for (index = ResourceConstants.ReadInt32(173472); index < currentShape.VertexCount; index += ResourceConstants.ReadInt32(173500))
          {
            vertex = currentShape.GetVertex(index);
            doubleBytes = BitConverter.GetBytes(vertex.X);
            Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173476), record, position, ResourceConstants.ReadInt32(173480));
            doubleBytes = BitConverter.GetBytes(vertex.Y);
            Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173484), record, position + ResourceConstants.ReadInt32(173488), ResourceConstants.ReadInt32(173492));
            position += ResourceConstants.ReadInt32(173496);
          }
          doubleBytes = BitConverter.GetBytes(Convert.ToDouble(currentShape.ZMin));
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173504), record, position, ResourceConstants.ReadInt32(173508));
          doubleBytes = BitConverter.GetBytes(Convert.ToDouble(currentShape.ZMax));
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173512), record, position + ResourceConstants.ReadInt32(173516), ResourceConstants.ReadInt32(173520));
          position += ResourceConstants.ReadInt32(173524);
          for (index = ResourceConstants.ReadInt32(173528); index < currentShape.VertexCount; index += ResourceConstants.ReadInt32(173544))
          {
            // Each vertex's Z is converted to double into zValue before its bytes are taken, and
            // it is written in vertex order after the Z range.
            zValue = Convert.ToDouble(currentShape.GetVertex(index).Z);
            doubleBytes = BitConverter.GetBytes(zValue);
            Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173532), record, position, ResourceConstants.ReadInt32(173536));
            position += ResourceConstants.ReadInt32(173540);
          }
          measure = currentShape.MMin;
          if (measure.HasValue)
          {
            doubleBytes = BitConverter.GetBytes(Convert.ToDouble(currentShape.MMin));
          }
          else
          {
            doubleBytes = BitConverter.GetBytes(Convert.ToDouble(ResourceConstants.ReadDouble(173548)));
          }
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173556), record, position, ResourceConstants.ReadInt32(173560));
          measure = currentShape.MMax;
          if (measure.HasValue)
          {
            doubleBytes = BitConverter.GetBytes(Convert.ToDouble(currentShape.MMax));
          }
          else
          {
            doubleBytes = BitConverter.GetBytes(Convert.ToDouble(ResourceConstants.ReadDouble(173564)));
          }
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173572), record, position + ResourceConstants.ReadInt32(173576), ResourceConstants.ReadInt32(173580));
          position += ResourceConstants.ReadInt32(173584);
          for (index = ResourceConstants.ReadInt32(173588); index < currentShape.VertexCount; index += ResourceConstants.ReadInt32(173612))
          {
            vertex = currentShape.GetVertex(index);
            measure = vertex.M;
            if (measure.HasValue)
            {
              doubleBytes = BitConverter.GetBytes(Convert.ToDouble(vertex.M));
            }
            else
            {
              doubleBytes = BitConverter.GetBytes(Convert.ToDouble(ResourceConstants.ReadDouble(173592)));
            }
            Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173600), record, position, ResourceConstants.ReadInt32(173604));
            position += ResourceConstants.ReadInt32(173608);
          }
          break;

        // A multipatch record adds a second per-part array after the start indices: each part's
        // PartType as an int, in the same list order.
        case eShapeType.MultiPatch:
          doubleBytes = BitConverter.GetBytes(currentShape.XMin);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173616), record, position, ResourceConstants.ReadInt32(173620));
          doubleBytes = BitConverter.GetBytes(currentShape.YMin);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173624), record, position + ResourceConstants.ReadInt32(173628), ResourceConstants.ReadInt32(173632));
          doubleBytes = BitConverter.GetBytes(currentShape.XMax);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173636), record, position + ResourceConstants.ReadInt32(173640), ResourceConstants.ReadInt32(173644));
          doubleBytes = BitConverter.GetBytes(currentShape.YMax);
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173648), record, position + ResourceConstants.ReadInt32(173652), ResourceConstants.ReadInt32(173656));
          intBytes = BitConverter.GetBytes(Convert.ToInt32(parts.Count));
          Array.Copy(intBytes, ResourceConstants.ReadInt32(173660), record, position + ResourceConstants.ReadInt32(173664), ResourceConstants.ReadInt32(173668));
          intBytes = BitConverter.GetBytes(currentShape.VertexCount);
          Array.Copy(intBytes, ResourceConstants.ReadInt32(173672), record, position + ResourceConstants.ReadInt32(173676), ResourceConstants.ReadInt32(173680));
          position += ResourceConstants.ReadInt32(173684);
          for (index = ResourceConstants.ReadInt32(173688); index < parts.Count; index += ResourceConstants.ReadInt32(173704))
          {
            intBytes = BitConverter.GetBytes(Convert.ToInt32(parts[index].Begins));
            Array.Copy(intBytes, ResourceConstants.ReadInt32(173692), record, position, ResourceConstants.ReadInt32(173696));
            position += ResourceConstants.ReadInt32(173700);
          }
          // The same conditional extra advance used for polylines applies here, and it sits
          // between the start indices and the part types.
          if (parts.Count == ResourceConstants.ReadInt32(173708)) position += ResourceConstants.ReadInt32(173712);
          for (index = ResourceConstants.ReadInt32(173716); index < parts.Count; index += ResourceConstants.ReadInt32(173732))
          {
            intBytes = BitConverter.GetBytes(Convert.ToInt32(parts[index].PartType));
            Array.Copy(intBytes, ResourceConstants.ReadInt32(173720), record, position, ResourceConstants.ReadInt32(173724));
            position += ResourceConstants.ReadInt32(173728);
          }
          // Vertex X/Y pairs follow the part types, and after them come the Z and M sections in
          // the same layout as the Z polylines.
          for (index = ResourceConstants.ReadInt32(173736); index < currentShape.VertexCount; index += ResourceConstants.ReadInt32(173764))
          {
            vertex = currentShape.GetVertex(index);
            doubleBytes = BitConverter.GetBytes(vertex.X);
            Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173740), record, position, ResourceConstants.ReadInt32(173744));
            doubleBytes = BitConverter.GetBytes(vertex.Y);
            Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173748), record, position + ResourceConstants.ReadInt32(173752), ResourceConstants.ReadInt32(173756));
            position += ResourceConstants.ReadInt32(173760);
          }
          doubleBytes = BitConverter.GetBytes(Convert.ToDouble(currentShape.ZMin));
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173768), record, position, ResourceConstants.ReadInt32(173772));
          doubleBytes = BitConverter.GetBytes(Convert.ToDouble(currentShape.ZMax));
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173776), record, position + ResourceConstants.ReadInt32(173780), ResourceConstants.ReadInt32(173784));
          position += ResourceConstants.ReadInt32(173788);
          for (index = ResourceConstants.ReadInt32(173792); index < currentShape.VertexCount; index += ResourceConstants.ReadInt32(173808))
          {
            zValue = Convert.ToDouble(currentShape.GetVertex(index).Z);
            doubleBytes = BitConverter.GetBytes(zValue);
            Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173796), record, position, ResourceConstants.ReadInt32(173800));
            position += ResourceConstants.ReadInt32(173804);
          }
          measure = currentShape.MMin;
          if (measure.HasValue)
          {
            doubleBytes = BitConverter.GetBytes(Convert.ToDouble(currentShape.MMin));
          }
          else
          {
            doubleBytes = BitConverter.GetBytes(Convert.ToDouble(ResourceConstants.ReadDouble(173812)));
          }
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173820), record, position, ResourceConstants.ReadInt32(173824));
          measure = currentShape.MMax;
          if (measure.HasValue)
          {
            doubleBytes = BitConverter.GetBytes(Convert.ToDouble(currentShape.MMax));
          }
          else
          {
            doubleBytes = BitConverter.GetBytes(Convert.ToDouble(ResourceConstants.ReadDouble(173828)));
          }
          Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173836), record, position + ResourceConstants.ReadInt32(173840), ResourceConstants.ReadInt32(173844));
          position += ResourceConstants.ReadInt32(173848);
          for (index = ResourceConstants.ReadInt32(173852); index < currentShape.VertexCount; index += ResourceConstants.ReadInt32(173876))
          {
            vertex = currentShape.GetVertex(index);
            measure = vertex.M;
            if (measure.HasValue)
            {
              doubleBytes = BitConverter.GetBytes(Convert.ToDouble(vertex.M));
            }
            else
            {
              doubleBytes = BitConverter.GetBytes(Convert.ToDouble(ResourceConstants.ReadDouble(173856)));
            }
            Array.Copy(doubleBytes, ResourceConstants.ReadInt32(173864), record, position, ResourceConstants.ReadInt32(173868));
            position += ResourceConstants.ReadInt32(173872);
          }
          break;

        // Any other type writes no content, so the record carries only its header fields and
        // zeros.
        default:
          break;
      }

      //Actualiza la extensión del shapefile con la del nuevo registro
      if (shapeFileLength == ResourceConstants.ReadInt32(173880))
      {
        // In this branch, the file extent is replaced by this shape's bounds instead of being
        // merged with them. The fields set here are the values written to both headers below.
        xMin = currentShape.XMin;
        xMax = currentShape.XMax;
        yMin = currentShape.YMin;
        yMax = currentShape.YMax;
        zMin = Convert.ToDouble(currentShape.ZMin);
        zMax = Convert.ToDouble(currentShape.ZMax);
        measure = currentShape.MMin;
        if (measure.HasValue)
        {
          // A measure range below the stored limit clears the file's mMin, and a measure that is
          // null leaves mMin unchanged.
          limit = ResourceConstants.ReadDouble(173884);
          if (measure.Value < limit)
          {
            mMin = null;
          }
          else
          {
            mMin = currentShape.MMin;
          }
        }
        measure = currentShape.MMax;
        if (measure.HasValue)
        {
          // The maximum follows the same rule with its own stored limit. A value below it sets
          // mMax to null; otherwise it is taken from the shape.
          limit = ResourceConstants.ReadDouble(173892);
          if (measure.Value < limit)
          {
            mMax = null;
          }
          else
          {
            mMax = currentShape.MMax;
          }
        }
      }
      else
      {
        // The unsigned cast makes any negative shapeType compare as very large, so such a value
        // also takes the merge path. Types at or below the stored bound leave the extent
        // untouched.
        if ((uint)shapeType > (uint)ResourceConstants.ReadInt32(173900))
        {
          // The extent only grows. For example, a file xMin of 5 and a shape XMin of 3 give 3,
          // while a file xMax of 10 and a shape XMax of 8 keep 10.
          xMin = Math.Min(currentShape.XMin, xMin);
          xMax = Math.Max(currentShape.XMax, xMax);
          yMin = Math.Min(currentShape.YMin, yMin);
          yMax = Math.Max(currentShape.YMax, yMax);
          zMin = Math.Min(Convert.ToDouble(currentShape.ZMin), zMin);
          zMax = Math.Max(Convert.ToDouble(currentShape.ZMax), zMax);
          measure = currentShape.MMin;
          if (measure.HasValue)
          {
            // Only a measure strictly above the stored limit takes part in the merge. If the file
            // has no mMin yet, the shape's value becomes it rather than being compared with null.
            limit = ResourceConstants.ReadDouble(173904);
            if (measure.Value > limit)
            {
              mMin = mMin.HasValue ? Math.Min(Convert.ToDouble(currentShape.MMin), mMin.Value) : Convert.ToDouble(currentShape.MMin);
            }
          }
          measure = currentShape.MMax;
          if (measure.HasValue)
          {
            // mMax follows the same rule. With no existing mMax, the shape's MMax is taken as it
            // is; otherwise the larger of the two wins.
            limit = ResourceConstants.ReadDouble(173912);
            if (measure.Value > limit)
            {
              mMax = mMax.HasValue ? Math.Max(Convert.ToDouble(currentShape.MMax), mMax.Value) : Convert.ToDouble(currentShape.MMax);
            }
          }
        }
      }

      //Escribe el registro y actualiza las longitudes de los archivos
      shapeStream.Seek((recordOffset + ResourceConstants.ReadInt32(173920)) * ResourceConstants.ReadInt32(173924), (SeekOrigin)ResourceConstants.ReadInt32(173928));
      // The record goes to recordOffset plus a stored amount, scaled by a stored factor into a
      // byte position. The whole buffer is written, including any zero-filled slots the switch
      // skipped.
      shapeStream.Write(record, ResourceConstants.ReadInt32(173932), record.Length);

      // The length is read after the record is written, so the header counts the new record,
      // including one that extended the file.
      streamLength = shapeStream.Length;
      // The length is divided by a stored unit before it is stored as a reversed int.
      // Convert.ToInt32 throws OverflowException if the quotient does not fit in an int.
      intBytes = BitConverter.GetBytes(Convert.ToInt32(streamLength / ResourceConstants.ReadInt32(173936)));
      Array.Reverse(intBytes);
      // The file-length field sits at a fixed header position, reached with an explicit seek
      // because the stream is still at the end of the record.
      shapeStream.Seek(ResourceConstants.ReadInt32(173940), (SeekOrigin)ResourceConstants.ReadInt32(173944));
      shapeStream.Write(intBytes, ResourceConstants.ReadInt32(173948), ResourceConstants.ReadInt32(173952));

      // The index length is taken after the new entry is written, so it counts that entry too. It
      // is scaled and byte-reversed in the same way as the main file length.
      streamLength = indexStream.Length;
      intBytes = BitConverter.GetBytes(Convert.ToInt32(streamLength / ResourceConstants.ReadInt32(173956)));
      Array.Reverse(intBytes);
      indexStream.Seek(ResourceConstants.ReadInt32(173960), (SeekOrigin)ResourceConstants.ReadInt32(173964));
      indexStream.Write(intBytes, ResourceConstants.ReadInt32(173968), ResourceConstants.ReadInt32(173972));

      //Escribe la extensión en la cabecera de ambos archivos
      shapeStream.Seek(ResourceConstants.ReadInt32(173976), (SeekOrigin)ResourceConstants.ReadInt32(173980));
      // Both headers hold the extent at a stored position. Each write below advances both streams,
      // so the eight doubles land one after another in the same order in each file.
      indexStream.Seek(ResourceConstants.ReadInt32(173984), (SeekOrigin)ResourceConstants.ReadInt32(173988));

      // The extent goes out as xMin, yMin, xMax, yMax, zMin, zMax, mMin, mMax, in native byte
      // order. The same bytes go to both files, so both headers always agree.
      doubleBytes = BitConverter.GetBytes(xMin);
      shapeStream.Write(doubleBytes, ResourceConstants.ReadInt32(173992), ResourceConstants.ReadInt32(173996));
      indexStream.Write(doubleBytes, ResourceConstants.ReadInt32(174000), ResourceConstants.ReadInt32(174004));
      doubleBytes = BitConverter.GetBytes(yMin);
      shapeStream.Write(doubleBytes, ResourceConstants.ReadInt32(174008), ResourceConstants.ReadInt32(174012));
      indexStream.Write(doubleBytes, ResourceConstants.ReadInt32(174016), ResourceConstants.ReadInt32(174020));
      doubleBytes = BitConverter.GetBytes(xMax);
      shapeStream.Write(doubleBytes, ResourceConstants.ReadInt32(174024), ResourceConstants.ReadInt32(174028));
      indexStream.Write(doubleBytes, ResourceConstants.ReadInt32(174032), ResourceConstants.ReadInt32(174036));
      doubleBytes = BitConverter.GetBytes(yMax);
      shapeStream.Write(doubleBytes, ResourceConstants.ReadInt32(174040), ResourceConstants.ReadInt32(174044));
      indexStream.Write(doubleBytes, ResourceConstants.ReadInt32(174048), ResourceConstants.ReadInt32(174052));
      doubleBytes = BitConverter.GetBytes(zMin);
      shapeStream.Write(doubleBytes, ResourceConstants.ReadInt32(174056), ResourceConstants.ReadInt32(174060));
      indexStream.Write(doubleBytes, ResourceConstants.ReadInt32(174064), ResourceConstants.ReadInt32(174068));
      doubleBytes = BitConverter.GetBytes(zMax);
      shapeStream.Write(doubleBytes, ResourceConstants.ReadInt32(174072), ResourceConstants.ReadInt32(174076));
      indexStream.Write(doubleBytes, ResourceConstants.ReadInt32(174080), ResourceConstants.ReadInt32(174084));

      if ((mMin.HasValue ? 1 : 0) == ResourceConstants.ReadInt32(174088))
      {
        doubleBytes = BitConverter.GetBytes(Convert.ToDouble(ResourceConstants.ReadInt32(174092)));
      }
      else
      {
        doubleBytes = BitConverter.GetBytes(Convert.ToDouble(mMin));
      }
      shapeStream.Write(doubleBytes, ResourceConstants.ReadInt32(174096), ResourceConstants.ReadInt32(174100));
      indexStream.Write(doubleBytes, ResourceConstants.ReadInt32(174104), ResourceConstants.ReadInt32(174108));

      // mMax gets the same treatment, so the header always holds two M doubles whether or not the
      // measures are set.
      if ((mMax.HasValue ? 1 : 0) == ResourceConstants.ReadInt32(174112))
      {
        doubleBytes = BitConverter.GetBytes(Convert.ToDouble(ResourceConstants.ReadInt32(174116)));
      }
      else
      {
        doubleBytes = BitConverter.GetBytes(Convert.ToDouble(mMax));
      }
      shapeStream.Write(doubleBytes, ResourceConstants.ReadInt32(174120), ResourceConstants.ReadInt32(174124));
      indexStream.Write(doubleBytes, ResourceConstants.ReadInt32(174128), ResourceConstants.ReadInt32(174132));

      // Both streams are closed only after all header fields are written. The next call reopens
      // them through OpenStream.
      CloseStream(ref shapeStream);
      CloseStream(ref indexStream);
      // After the files are closed, a flag on Vessel is set by comparing a stored integer with
      // zero.
      Vessel.SecondaryToggle = ResourceConstants.ReadInt32(174136) != 0;
    }
  }
}
