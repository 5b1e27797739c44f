/*
 * A Page that lists round rows in two containers, one for all rounds and one for rounds with a
 * created board, and toggles which one is visible. Both create methods skip rounds that already
 * have an end date and parse the start date. They add a prefab child under the matching container
 * through Util.AddChild, fill it with SetContent, track it in the matching list and hide the empty
 * label. Clear destroys both containers' children, empties both lists and shows the label again.
 * LoadDataImage fetches the banner texture by URL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIRoundPage : Page
{
    [Header("Content")]
    [SerializeField] GameObject eventItemPrefab = null;
    [SerializeField] GameObject content = null;
    [SerializeField] GameObject contentCreatedBoard = null;

    [Header("Sprite")]
    public ResourceSprites Sprites;

    [SerializeField] RawImage bannerImage = null;

    [Header("GameObject")]
    [SerializeField] GameObject roundContent = null;
    [SerializeField] GameObject boardContent = null;
    [SerializeField] Button toggleButton = null;
    [SerializeField] Text toggleText = null;
    [SerializeField] public Text emptylb;

    [SerializeField] private List<UIEventItem> items = new List<UIEventItem>();
    [SerializeField] private List<UIEventItem> itemCreatedBoard = new List<UIEventItem>();

    public void Start()
    {
    }

    public void CreateRoundCreatedBoard(Round round)
    {
        if (!string.IsNullOrEmpty(round.endDate))
            return;
        // The exact format takes up to seven fraction digits and a zone marker (K). The null
        // provider uses the current culture, and a start date in another shape throws
        // FormatException.
        DateTime date = DateTime.ParseExact(round.startDate, "yyyy'-'MM'-'dd'T'HH':'mm':'ss.FFFFFFFK", null);
        GameObject newEventItem = Util.AddChild(contentCreatedBoard, eventItemPrefab);
        UIEventItem itemRound = newEventItem.GetComponent<UIEventItem>();
        itemRound.SetContent(round, date);
        itemCreatedBoard.Add(itemRound);
        emptylb.enabled = false;
    }

    public void LoadDataImage()
    {
        StartCoroutine(LoadImage(Credential.BANNER_BINGO));
    }

    IEnumerator LoadImage(string url)
    {
        WWW www = new WWW(url);
        // Waits for the download to finish before its texture is read.
        yield return www;
        JulietLogger.Info("TAG", url);
        bannerImage.texture = www.texture;

    }

    public void CreateRound(Round round)
    {
        if (!string.IsNullOrEmpty(round.endDate))
            return;
        DateTime date = DateTime.ParseExact(round.startDate, "yyyy'-'MM'-'dd'T'HH':'mm':'ss.FFFFFFFK", null);
        GameObject newEventItem = Util.AddChild(content, eventItemPrefab);
        UIEventItem itemRound = newEventItem.GetComponent<UIEventItem>();
        itemRound.SetContent(round, date);
        items.Add(itemRound);

        emptylb.enabled = false;
    }

    public void Clear()
    {
        // Destroy takes effect at the end of the frame, so the children are still present while
        // this loop runs.
        foreach (Transform child in content.transform)
        {
            Destroy(child.gameObject);
        }
        foreach (Transform child in contentCreatedBoard.transform)
        {
            Destroy(child.gameObject);
        }
        emptylb.enabled = true;
        itemCreatedBoard.Clear();
        items.Clear();
    }

    public void OnClickToggleRoundButton()
    {
        // The button is disabled for the duration of the toggle and re-enabled at the end.
        toggleButton.enabled = false;

        // While the round list is visible, the toggle switches to the board list and shows the
        // empty label only when no board rows exist. The other branch does the reverse for the
        // round list.
        if (roundContent.activeInHierarchy)
        {
            toggleText.text = "รอบทั้งหมด";
            roundContent.SetActive(false);
            boardContent.SetActive(true);
            if (itemCreatedBoard.Count == 0)
            {
                emptylb.enabled = true;
            }
            else
            {
                emptylb.enabled = false;
            }
        }
        else
        {
            toggleText.text = "รอบที่เลือกไว้";
            roundContent.SetActive(true);
            boardContent.SetActive(false);
            if (items.Count == 0)
            {
                emptylb.enabled = true;
            }
            else
            {
                emptylb.enabled = false;
            }
        }

        toggleButton.enabled = true;
    }
}
