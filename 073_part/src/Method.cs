/// <summary>
/// Lists four HTTP verbs: POST, GET, PUT and DELETE.
/// </summary>
public enum Method
{
    POST,
    GET,
    PUT,
    DELETE
}
