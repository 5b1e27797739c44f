/*
 * The event's games, under data.games.
 */
using System.Collections.Generic;

[System.Serializable]
public class ResponseGameList
{
    public GameListData data = new GameListData();
}

[System.Serializable]
public class GameListData
{
    /// <summary>
    /// Starts as an empty list, so reading games before any reply gives an empty list, not null.
    /// </summary>
    public List<GamesObjData> games = new List<GamesObjData>();
}
