/*
 * Business-layer error codes, numbered like the 101 and 102 of the other error enums.
 */
namespace PrivoRo.Utilities.Exceptions
{
    public enum ServiceErrorCodes
    {
        ExceptionInBuisnessLayer = 101,
        ParameterValidationFailed = 102
    }
}
