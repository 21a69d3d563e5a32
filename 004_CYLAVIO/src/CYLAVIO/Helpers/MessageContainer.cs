namespace CYLAVIO.Helpers
{
    // The messages the 3D polyline offset writes to the command line. The project ships no
    // resource file behind them, so each message is its own name.
    public static class MessageContainer
    {
        public static string General => nameof(General);
        public static string OperationCancel => nameof(OperationCancel);
        public static string OperationSuccess => nameof(OperationSuccess);
    }
}
