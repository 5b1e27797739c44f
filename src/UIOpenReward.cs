/*
 * The reward box for one game: InitOpenReward shows the closed box, OpenReward plays the
 * treasure animation and, when it completes, shows the item's name, code and picture.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIOpenReward : Page
{
    /// <summary>
    /// The game chosen in InitOpenReward. It is public so other code can read it, but hidden in the
    /// Inspector.
    /// </summary>
    [HideInInspector] public int _gameId;

    [Header("Refference")]
    [SerializeField] private TreasureController treasureController;

    [Header("UI")]
    [SerializeField] private GameObject openButton;
    [SerializeField] private GameObject rewardContent;
    [SerializeField] private Text itemNameText;
    [SerializeField] private Text itemCodeText;
    [SerializeField] private RawImage itemImage;

    public void InitOpenReward(int gameId)
    {
        _gameId = gameId;
        rewardContent.SetActive(false);
        openButton.SetActive(true);
    }

    public void OpenReward(DataItemCodeRedeem itemCode)
    {
        // Hides both the button and any earlier reward, so neither shows while the box opens.
        openButton.SetActive(false);
        rewardContent.SetActive(false);
        // Assigning replaces any earlier callback, so only this item appears when the animation
        // completes; the texts fill in only then.
        treasureController.completedAnimationCallback = () =>
        {
            itemNameText.text = itemCode.item.name;
            itemCodeText.text = itemCode.code;
            // Clears the previous item's picture so it does not show while this one downloads.
            itemImage.texture = null;
            rewardContent.SetActive(true);
            StartCoroutine(LoadImage(itemCode.item.image_url));
        };
        // Called after the callback is set, since the animation it starts ends in that callback.
        treasureController.OpenBox();
    }

    IEnumerator LoadImage(string url)
    {
        var www = new WWW(url);
        yield return www;
        itemImage.texture = www.texture;
    }
}
