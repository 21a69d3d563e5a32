using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class CurveLengthReader
    {
        // The length of the curve behind the id, read in its own transaction.
        internal static double GetCurveLength(ObjectId id)
        {
            using (Transaction transaction = id.Database.TransactionManager.StartTransaction())
            {
                var curve = (Curve)transaction.GetObject(id, OpenMode.ForRead);
                return curve.GetDistanceAtParameter(curve.EndParam);
            }
        }
    }
}
