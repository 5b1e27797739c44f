/*
 * One game (id, name and banner picture), under the JSON key data.
 */
[System.Serializable]
public class ResponseGameDetails
{
    public GamesObjData data = new GamesObjData();
}
