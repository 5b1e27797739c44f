/*
 * The sign-in request: EXE ID, password and refresh token, named as the JSON keys.
 */
[System.Serializable]
public class RequestLogin
{
    public string username;
    public string password;
    public string refreshToken;
}
