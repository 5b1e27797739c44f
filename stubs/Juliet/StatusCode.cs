/*
 * Stands in for the request library's status codes carried by ResponseMessage.Status.
 */
namespace Juliet
{
    public enum StatusCode
    {
        NETWORK_FAIL = 0,
        BAD_REQUEST = 400,
        UNAUTHORIZED = 401,
        INTERNAL_ERROR = 500
    }
}
