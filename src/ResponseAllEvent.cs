/*
 * The events with their bingo and stamp banners, under the JSON key data.
 */
using System.Collections.Generic;

[System.Serializable]
public class ResponseAllEvent
{
    public List<EventObj> data = new List<EventObj>();
}

[System.Serializable]
public class EventObj
{
    public int id;
    public string name;
    public string banner_bingo;
    public string banner_stamp;
}
