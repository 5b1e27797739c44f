/*
 * The game's sound holder; nothing calls it.
 */
using UnityEngine;

public class GameSound : MonoBehaviour
{
}
