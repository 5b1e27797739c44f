/*
 * The signed-in player: EXE ID, tokens and the token's expiry as saved text.
 */
public class UserProfile
{
    public string ExeId;
    public string AccessToken;
    public string RefreshToken;
    public string Expire;
}
