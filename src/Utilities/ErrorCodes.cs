/*
 * Enums of error and result codes. The same numbers, such as 101 and 102, stand for different
 * things in different enums, so a code has meaning only together with its enum.
 */
namespace PrivoRo.Utilities
{
    public enum ErrorCodes
    {
        InternalServerError = 101,
        InvalideRequest = 102,
        AccountNotVerified = 103,
        AccountDeactivere = 104,
        InvalideCredential = 106
    }

    public enum ErrorCode
    {
        SystemGeneralError = 101,
        LogicalError = 102
    }

    public enum ServiceErrorType
    {
        InputValidation = 102
    }

    public enum Result
    {
        Failure = 0,
        Success = 1
    }

    public enum ServiceResponse
    {
        Failure = 0
    }
}
