/*
 * Stores one round's id and status; field names must match the JSON keys.
 */
using UnityEngine;

[System.Serializable]
public class Round
{
	public int id_round;
	public string status;
	public int id;
	public string color;
	public string startDate;
	public string endDate;
	[System.NonSerialized]
	public System.DateTime startDateFormated;
    public Round()
    {

    }
	public Round(int id_round, string status)
	{
		this.id_round = id_round;
		this.status = status;
	}
}
