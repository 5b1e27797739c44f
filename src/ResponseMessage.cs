/*
 * A failed request as the request library reports it: the status and the server's message.
 */
[System.Serializable]
public class ResponseMessage
{
    public Juliet.StatusCode Status;
    public string Message;
}
