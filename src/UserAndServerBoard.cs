/*
 * The player's board and the server's drawn numbers for the round being played, with the chosen
 * game. The diamond is the eight board indexes that make a BINGO when all are drawn.
 */
using System.Collections.Generic;

public class UserAndServerBoard
{
    public ResponseBoard Board = new ResponseBoard();
    public ResponseDrawedNumbers DrawedNumbers = new ResponseDrawedNumbers();
    public Round Round = new Round();
    public int GameId;
    public string GameName;
    public string UrlImageGame;
    public List<int> DiamondPattern = new List<int> { 2, 6, 8, 10, 14, 16, 18, 22 };

    /// <summary>
    /// Drawing has begun once a number has been drawn.
    /// </summary>
    public bool IsServerStart
    {
        get { return DrawedNumbers != null && DrawedNumbers.data.Count > 0; }
    }

    public bool CheckAnswer(int number)
    {
        return DrawedNumbers != null && DrawedNumbers.data.Contains(number);
    }

    public bool IsDiamond(List<UIBingoItem> items)
    {
        foreach (int index in DiamondPattern)
        {
            if (index >= items.Count || !items[index].isAnswer)
            {
                return false;
            }
        }
        return true;
    }
}
