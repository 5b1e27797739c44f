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
        foreach (Transform child in content.transform)
        {
            Destroy(child.gameObject);
        }
        foreach (Booth booth in booths)
        {
            GameObject slot = Util.AddChild(content, slotPrefab);
            slot.GetComponentInChildren<Text>().text = booth.name;
            bool isStamped = stamps.Exists(stamp => stamp.booth_id == booth.id);
            slot.GetComponent<Image>().sprite = isStamped ? stampedSprite : emptySprite;
        }
    }
}
