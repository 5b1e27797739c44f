/*
 * Wraps the list of rounds found under the JSON key data.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class ResponseRound
{
    /// <summary>
    /// The list starts empty rather than null.
    /// </summary>
    public List<Round> data = new List<Round>();

    public ResponseRound()
    {

    }
}
