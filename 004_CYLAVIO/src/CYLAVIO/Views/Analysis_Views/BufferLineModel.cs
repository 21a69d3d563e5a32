using System;
using Singletons;
using CYLAVIO.Extensions;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;

namespace CYLAVIO.Views.Analysis_Views
{
    public class BufferLineModel
    {
        public BufferLineModel(ObjectId[] ids)
        {
            Ids = ids;
        }
        public ObjectId[] Ids { get; set; }
        public Action CloseAction { get; set; }
        public string SelectedOption { get; set; }
        public double Distance { get; set; }
        public bool Round { get; set; }

        /// <summary>
        /// OK: each picked polyline gets its buffer band on the buffer layer. The option chosen
        /// (the window's three, in order) is getBufferLine's flag: both sides, or one side and the
        /// polyline itself.
        /// </summary>
        public void DrawBuffers()
        {
            string[] options = { StringTable.ReadInternedString(71066), StringTable.ReadInternedString(71075), StringTable.ReadInternedString(71086) };
            int flag = Array.IndexOf(options, SelectedOption) + 1;
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            foreach (ObjectId id in Ids)
            {
                Polyline buffer;
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    buffer = ((Polyline)tr.GetObject(id, OpenMode.ForRead)).getBufferLine(Distance, flag, Round);
                    tr.Commit();
                }
                if (buffer == null) continue;
                buffer.Layer = Settings.Layers.BUFFER;
                CYLAVIO.Modify.Entity.AddToCurrentSpace(buffer);
            }
            CloseAction?.Invoke();
        }
    }
}
