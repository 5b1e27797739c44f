/*
 * One event's details: its map picture, booths and games, under the JSON key data.
 */
using System.Collections.Generic;

[System.Serializable]
public class ResponseEventDetails
{
    public EventDetails data = new EventDetails();
}

[System.Serializable]
public class EventDetails
{
    public int id;
    public string name;
    public string map_url;
    public List<Booth> booths = new List<Booth>();
    public List<GamesObjData> games = new List<GamesObjData>();
}

[System.Serializable]
public class Booth
{
    public int id;
    public string name;
}
