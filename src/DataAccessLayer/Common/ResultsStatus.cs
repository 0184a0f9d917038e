/*
 * An enum of result statuses whose only member, CustomError, has the value 0.
 */
namespace PrivoRo.DataAccessLayer.Common
{
    public enum ResultsStatus
    {
        CustomError = 0
    }
}
