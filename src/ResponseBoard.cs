/*
 * A player's board in a round: 25 numbers listed column by column and the chosen game, under the
 * JSON key data.
 */
using System.Collections.Generic;

[System.Serializable]
public class ResponseBoard
{
    public BoardData data = new BoardData();
}

[System.Serializable]
public class BoardData
{
    /// <summary>
    /// The list starts empty rather than null; it stays empty until a board is made.
    /// </summary>
    public List<int> data = new List<int>();
    public int game;
}
