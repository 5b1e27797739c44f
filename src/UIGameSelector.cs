/*
 * Swaps toggleImage between the selected and unSelect sprites and keeps a reference to a Game.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameSelector : MonoBehaviour {
    [Header("UI")]
    public Image toggleImage;

    public Sprite selected;
    public Sprite unSelect;
    public Game game;

    public void Toggle(bool isActive) {
        if (isActive) {
            toggleImage.sprite = selected;
        }
        else {
            toggleImage.sprite = unSelect;
        }
    }
}
