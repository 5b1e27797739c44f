/*
 * Holds the login reply's tokens and expiry, filled from JSON by field name.
 */
using UnityEngine;
[System.Serializable]
public class ResponseLogin
{
    public string access_token;
    public string refresh_token;
    public int expires_in;
    public ResponseLogin()
    {
    }
}
