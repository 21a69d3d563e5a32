namespace CYLAVIO.Helpers
{
    public partial class Style_Helper
    {
        public Style_Helper()
        {
        }
    }
}
