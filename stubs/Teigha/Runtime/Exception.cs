// Stand-in for the CAD host's API (Teigha.Runtime): the host's exception and its error codes.
namespace Teigha.Runtime
{
    public enum ErrorStatus
    {
        NotImplementedYet,
        NotApplicable,
        InvalidInput,
        WrongObjectType,
        CannotScaleNonUniformly,
        NotInvertible,
        UnknownException
    }

    public class Exception : System.Exception
    {
        public Exception(ErrorStatus errorStatus) : base(errorStatus.ToString()) { ErrorStatus = errorStatus; }
        public Exception(ErrorStatus errorStatus, string message) : base(message) { ErrorStatus = errorStatus; }

        public ErrorStatus ErrorStatus { get; }
    }
}
