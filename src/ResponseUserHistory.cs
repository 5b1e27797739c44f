/*
 * A player's past rounds: the date, the round and the board played.
 */
using System.Collections.Generic;

[System.Serializable]
public class ResponseUserHistory
{
    public List<History> histories = new List<History>();
}

[System.Serializable]
public class History
{
    public string date;
    public Round round = new Round();
    public BoardData board = new BoardData();
}
