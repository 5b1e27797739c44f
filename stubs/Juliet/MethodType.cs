/*
 * Stands in for the request library's HTTP method names used with SetURL.
 */
public enum MethodType
{
    GET,
    POST,
    PUT,
    PATCH,
    DELETE
}
