using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class XrecordDataSetter
    {
        internal static void SetData(Xrecord xrecord, ResultBuffer data) => xrecord.Data = data;
    }
}
