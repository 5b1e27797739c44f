/*
 * The mission list: one row per booth of the event, marked done where the player has that
 * booth's stamp.
 */
using System.Collections.Generic;
using UnityEngine;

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
        UIStampPage.ShowBooths(content, rowPrefab, booths, stamps, doneSprite, notDoneSprite);
    }
}
