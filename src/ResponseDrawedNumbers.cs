/*
 * The numbers drawn so far in a round, under the JSON key data.
 */
using System.Collections.Generic;

[System.Serializable]
public class ResponseDrawedNumbers
{
    public List<int> data = new List<int>();
}
