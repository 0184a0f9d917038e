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
}
