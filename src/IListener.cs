/*
 * Callback contract for login, logout, config, round-end and failure outcomes. Failures arrive
 * either as a response message or, through System.Net, as an HTTP status code.
 */
using System.Net;

public interface IListener
{
    void OnLogin(ResponseLogin login);
    void OnValidateLogin();
    void OnLogout();
    void OnGetAppConfig(ResponseAppConfig config);
    void OnEndRound(SocketStatus socketStatus);
    void OnLoginFailed(ResponseMessage res = null);
    void OnRequestFailed(ResponseMessage res);
    void OnReedemItemCodeFailed(ResponseMessage res);
    void OnApiCreateBoardFailed(HttpStatusCode code);
    void OnApiRequestFailed(HttpStatusCode code);
    void OnUserExpire();
}
