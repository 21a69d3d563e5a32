using System;
using CYLAVIO.Models.Carto;
using CYLAVIO.Models.LandXML;
using Teigha.DatabaseServices;

namespace CYLAVIO.Views.Cartography_Views
{
    public class SymbolViewModel
    {
        /// <summary>
        /// Opens on the picked symbol reference: its block, its scale (Size) and its rotation in
        /// degrees (Scale); the two boxes share their captions with the insert dialog's scale and
        /// rotation boxes.
        /// </summary>
        public SymbolViewModel(ObjectId id)
        {
            Id = id;
            using (Transaction tr = id.Database.TransactionManager.StartTransaction())
            {
                var reference = (BlockReference)tr.GetObject(id, OpenMode.ForRead);
                Symbol = new PointSymbol(reference.Name);
                Size = reference.ScaleFactors.X;
                Scale = reference.Rotation * 180 / Math.PI;
                tr.Commit();
            }
        }
        public Action CloseAction { get; set; }
        public bool DialogResult { get; set; }
        public bool Display { get; set; }
        public ObjectId Id { get; set; }
        public double Scale { get; set; }
        public double Size { get; set; }
        public PointSymbol Symbol { get; set; }
    }
}
