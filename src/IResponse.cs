/*
 * Splits server outcomes into failure and success callbacks that carry the raw result string.
 * Logout carries nothing.
 */

public interface IResponseFail
{
    void OnLoginFailed(string result = null);
    void OnRequestFailed(string result);
    void OnRedeemItemCodeFailed(string result);
}

public interface IResponseSuccess
{
    void OnLogin(string result);
    void OnLogout();
    void OnValidateLogin(string result = null);
    void OnGetConfig(string result);
}
