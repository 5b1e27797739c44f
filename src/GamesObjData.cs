/*
 * A game of the event: its id, name and banner picture URL.
 */
[System.Serializable]
public class GamesObjData
{
    public int id;
    public string name;
    public string banner_url;
}
