/*
 * Holds references to a tile's number Text and background Image for other code to set.
 */
using UnityEngine;
using UnityEngine.UI;

public class TileHandler : MonoBehaviour {

	public Text number;
	public Image bg;
}
