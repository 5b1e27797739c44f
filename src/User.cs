/*
 * The player in memory: the profile, the EXE ID typed at sign-in, the game status and the board of
 * the round being played. LoadProfile reads the saved profile; DeleteProfile forgets it.
 */
public static class User
{
    public static UserProfile Profile = new UserProfile();
    public static string tmpExeId;
    public static GameStatus GameStatus = new GameStatus();
    public static UserAndServerBoard UserAndServerBoard = new UserAndServerBoard();

    public static void InitUser()
    {
        Profile = new UserProfile();
        GameStatus = new GameStatus();
        UserAndServerBoard = new UserAndServerBoard();
    }

    public static void LoadProfile()
    {
        Profile.ExeId = Credential.EXEID;
        Profile.AccessToken = Credential.ACCESS_TOKEN;
        Profile.RefreshToken = Credential.REFRESH_TOKEN;
        Profile.Expire = Credential.EXPIRE;
    }

    public static void DeleteProfile()
    {
        Credential.DeleteProfile();
        Profile = new UserProfile();
    }
}
