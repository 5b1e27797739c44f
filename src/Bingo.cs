/*
 * Wraps one bingo number in a value type, so each assignment makes an independent copy.
 */
using UnityEngine;

public struct Bingo
{
    private int number;

    public Bingo(int number)
    {
        this.number = number;
    }

    public int Number { get => number; set => number = value; }
}
