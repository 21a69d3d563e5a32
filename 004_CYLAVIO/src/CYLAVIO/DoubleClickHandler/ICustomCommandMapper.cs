/*
 * Declares one method that returns a command string for a given drawing object id.
 */
using System.Windows.Forms;

using Teigha.Geometry;
using Db = Teigha.DatabaseServices;

namespace CYLAVIO.DoubleClickHandler
{
    public interface ICustomCommandMapper
    {
        string GetMappedCustomCommand(Db.ObjectId entId);
    }
}
