/*
 * Shows single polyline segments as coloured transient highlights, keyed by polyline id and
 * segment index. SetSegmentHighlight first drops any highlight for the same pair. It then has
 * CreateHighlight build a detached copy of the segment, records the copy and hands it to the
 * shared transient manager. RemoveHighlight and Dispose take the copies off the display and
 * dispose them, so each pair has at most one entry shown.
 */
using System;
using System.Collections.Generic;
using Teigha.DatabaseServices;
using Teigha.GraphicsSystem;
using Teigha.Geometry;
using Teigha.GraphicsInterface;

namespace CYLAVIO.DoubleClickHandler
{
    public partial class PolylineSegmentHighlighter : IDisposable
    {
        /// <summary>
        /// One displayed highlight: the segment it belongs to and the detached entity drawn for it;
        /// the defaults mark an entry not yet filled in.
        /// </summary>
        private class SegmentHighlight
        {
            public ObjectId PolylineId { get; set; } = ObjectId.Null;
            public int SegmentIndex { get; set; } = -1;
            public int ColorIndex { get; set; } = 0;
            public Drawable Ghost { get; set; } = null;

        }
        
        /// <summary>
        /// Entries currently on screen, looked up by polyline id together with segment index.
        /// </summary>
        private readonly List<SegmentHighlight> highlights = new List<SegmentHighlight>();
        // 使用單一共享的 TransientManager
        private TransientManager sharedTransientMgr = TransientManager.CurrentTransientManager;

        public PolylineSegmentHighlighter()
        {
        }


        // 設置指定polyline線段的高亮. colorIndex: 可以指定和CAD顏色相同的1~255，或使用紅色1，黃色2
        public void SetSegmentHighlight(ObjectId polyId, int segIndex, int colorIndex)
        {
            // An earlier highlight of the same segment is erased before the new one is drawn, so a
            // colour change never leaves two copies on screen.
            RemoveHighlight(polyId, segIndex);

            SegmentHighlight data = CreateHighlight(polyId, segIndex, colorIndex);
            // Nothing is recorded or drawn when no segment could be extracted, for example when
            // the index is beyond the exploded pieces.
            if (data == null)
                return;
            highlights.Add(data);

            // Drawn in highlight mode with an empty viewport collection; the same entity object
            // must later be passed to EraseTransient to take it off the screen.
            sharedTransientMgr.AddTransient(data.Ghost, 
                        TransientDrawingMode.Highlight, 0, new IntegerCollection());
        }

        // Removes the highlight of that polyline segment, if one is shown.
        public void RemoveHighlight(ObjectId polyId, int segIndex)
        {
            SegmentHighlight entry = highlights.Find(h => h.PolylineId == polyId && h.SegmentIndex == segIndex);
            if (entry == null)
                return;
            highlights.Remove(entry);
            if (entry.Ghost != null)
            {
                // The entity is taken off the display first and only then freed.
                sharedTransientMgr.EraseTransient(entry.Ghost, new IntegerCollection());
                entry.Ghost.Dispose();
            }
        }

        public void Dispose()
        {
            // 清除所有暫時顯示的 Ghost 並釋放
            foreach (SegmentHighlight entry in highlights)
            {
                if (entry.Ghost != null)
                {
                    sharedTransientMgr.EraseTransient(entry.Ghost, new IntegerCollection());
                    entry.Ghost.Dispose();
                }
            }
            highlights.Clear();
        }

        // 創建指定線段的高亮
        // colorIndex: 可以指定和CAD顏色相同的1~255，或使用紅色1，黃色2
        private SegmentHighlight CreateHighlight(ObjectId polylineId, int segmentIndex, int colorIndex)
        {
            // 創建一個 Ghost 物件來表示線段
            Entity ghost = null;

            // The polyline is only read; the copy kept from it is not added to the database.
            using (Transaction tr = polylineId.Database.TransactionManager.StartTransaction())
            {
                Polyline polyline = (Polyline)tr.GetObject(polylineId, OpenMode.ForRead);

                // With two or fewer vertices the whole polyline is copied, and segmentIndex is not
                // consulted.
                if (polyline.NumberOfVertices <= 2)
                {
                    ghost = polyline.Clone() as Entity;
                }
                else
                {
                    // 炸開Polyline，只取出指定線段
                    DBObjectCollection exploded = new DBObjectCollection();
                    polyline.Explode(exploded);

                    // Only the piece at position segmentIndex is kept and every other piece is
                    // disposed at once, e.g. an open polyline of 4 vertices explodes into 3
                    // pieces: index 1 keeps the second, index 5 keeps none and ghost stays null.
                    for (int i = 0; i < exploded.Count; i++)
                    {
                        if (i == segmentIndex)
                        {
                            ghost = exploded[i] as Entity;
                            // 保留 ghost 實體（會手動釋放）
                        }
                        else
                        {
                            exploded[i].Dispose();
                        }
                    }
                }

                tr.Commit();
            }


            // The colour is set on the copy only, so the polyline in the drawing keeps its own
            // colour.
            if (ghost != null)
            {
                // 設定 Ghost 線段的顏色
                ghost.ColorIndex = colorIndex;

                // 建立高亮資料記錄
                SegmentHighlight data = new SegmentHighlight();
                data.PolylineId = polylineId;
                data.SegmentIndex = segmentIndex;
                data.ColorIndex = colorIndex;
                data.Ghost = ghost;

                return data;
            }
            return null;
        }
    }
    
}
