using System;
using System.Collections.ObjectModel;
using bestfitlib;
using CYLAVIO.Models.Geodetic;
using LanlaZa.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.ViewModels.CRS_VMs
{
    public class CTRANS_New_VM
    {
        public CTRANS_New_VM(ObjectIdCollection ids)
        {
            Ids = ids;
            GeodeticTransformedPoints = new ObservableCollection<DatumPoint>();
        }
        public ObjectIdCollection Ids { get; set; }
        public Action CloseAction { get; set; }
        public ObservableCollection<DatumPoint> GeodeticTransformedPoints { get; set; }
        /// <summary>The Helmert shift, rotation and scale fitted from the listed points.</summary>
        public helmert2D.helmertParam Parameters { get; set; }

        /// <summary>
        /// Fits the Helmert transformation that takes each listed point's source (X, Y) to its
        /// target (X', Y'); it needs two points.
        /// </summary>
        public static void GetMyLatLong(CTRANS_New_VM vm)
        {
            int count = vm.GeodeticTransformedPoints.Count;
            if (count < 2) return;
            double[,] source = new double[count, 3];
            double[,] target = new double[count, 3];
            for (int i = 0; i < count; i++)
            {
                DatumPoint point = vm.GeodeticTransformedPoints[i];
                source[i, 0] = point.SourceX;
                source[i, 1] = point.SourceY;
                target[i, 0] = point.TargetX;
                target[i, 1] = point.TargetY;
            }
            helmert2D.helmertParam parameters = default(helmert2D.helmertParam);
            new helmert2D().Executehelmert2D(source, target, ref parameters);
            vm.Parameters = parameters;
        }

        /// <summary>
        /// Moves the selected entities by the fitted transformation (scaled and turned about the
        /// origin, then shifted), then closes the window.
        /// </summary>
        public void Transform()
        {
            Matrix3d transform = Matrix3d.Displacement(new Vector3d(Parameters.Tx, Parameters.Ty, 0))
                * Matrix3d.Rotation(-Parameters.rotation, Vector3d.ZAxis, Point3d.Origin)
                * Matrix3d.Scaling(Parameters.scale, Point3d.Origin);
            Document document = Application.DocumentManager.MdiActiveDocument;
            using (document.LockDocument())
            using (Transaction transaction = document.Database.TransactionManager.StartTransaction())
            {
                foreach (ObjectId id in Ids)
                {
                    ((Entity)transaction.GetObject(id, OpenMode.ForWrite)).TransformBy(transform);
                }
                transaction.Commit();
            }
            CloseAction();
        }
    }
}
