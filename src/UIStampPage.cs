/*
 * The stamp card: one slot per booth of the event, showing the stamped sprite where the player
 * has that booth's stamp.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIStampPage : Page
{
    [Header("Content")]
    [SerializeField] private GameObject slotPrefab;
    [SerializeField] private GameObject content;

    [Header("Sprite")]
    [SerializeField] private Sprite stampedSprite;
    [SerializeField] private Sprite emptySprite;

    public void init(List<Booth> booths, List<UserStamp> stamps)
    {
        ShowBooths(content, slotPrefab, booths, stamps, stampedSprite, emptySprite);
    }

    /// <summary>
    /// One cell per booth under content, named after the booth, with the done sprite where the
    /// player has that booth's stamp. The mission page lists its rows the same way.
    /// </summary>
    public static void ShowBooths(GameObject content, GameObject cellPrefab, List<Booth> booths, List<UserStamp> stamps, Sprite doneSprite, Sprite notDoneSprite)
    {
        foreach (Transform child in content.transform)
        {
            Destroy(child.gameObject);
        }
        foreach (Booth booth in booths)
        {
            GameObject cell = Util.AddChild(content, cellPrefab);
            cell.GetComponentInChildren<Text>().text = booth.name;
            bool isDone = stamps.Exists(stamp => stamp.booth_id == booth.id);
            cell.GetComponent<Image>().sprite = isDone ? doneSprite : notDoneSprite;
        }
    }
}
