using Teigha.DatabaseServices;

namespace CYLAVIO.Helpers
{
    public static class UCS
    {
        /// <summary>A new collection for the ids a view is set to.</summary>
        public static ObjectIdCollection getIDCol() => new ObjectIdCollection();
    }
}
