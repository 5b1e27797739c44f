/*
 * The mission list: one row per booth of the event, marked done where the player has that
 * booth's stamp.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMissionPage : Page
{
    [Header("Content")]
    [SerializeField] private GameObject rowPrefab;
    [SerializeField] private GameObject content;

    [Header("Sprite")]
    [SerializeField] private Sprite doneSprite;
    [SerializeField] private Sprite notDoneSprite;

    public void InitMissionContent(List<Booth> booths, List<UserStamp> stamps)
    {
        foreach (Transform child in content.transform)
        {
            Destroy(child.gameObject);
        }
        foreach (Booth booth in booths)
        {
            GameObject row = Util.AddChild(content, rowPrefab);
            row.GetComponentInChildren<Text>().text = booth.name;
            bool isDone = stamps.Exists(stamp => stamp.booth_id == booth.id);
            row.GetComponent<Image>().sprite = isDone ? doneSprite : notDoneSprite;
        }
    }
}
