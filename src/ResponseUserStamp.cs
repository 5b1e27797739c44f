/*
 * The booths the player has stamped at, under data.stamps.
 */
using System.Collections.Generic;

[System.Serializable]
public class ResponseUserStamp
{
    public UserStampData data = new UserStampData();
}

[System.Serializable]
public class UserStampData
{
    public List<UserStamp> stamps = new List<UserStamp>();
}

[System.Serializable]
public class UserStamp
{
    public int booth_id;
}
