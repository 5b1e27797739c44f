/*
 * Shows a past round's board on 25 tiles, numbered column by column as UIGamePlayPage.SetBoard
 * lays them out.
 */
using System.Collections.Generic;
using UnityEngine;

public class HistoryBoardHandler : MonoBehaviour
{
    [SerializeField] private List<TileHandler> tiles = new List<TileHandler>();

    public void SetBoard(History history)
    {
        int row = 0;
        int column = 0;
        foreach (int number in history.board.data)
        {
            tiles[row + column].number.text = number.ToString();
            row += 5;
            if (row == 25)
            {
                column++;
                row = 0;
            }
        }
    }
}
