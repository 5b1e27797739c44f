/*
 * Home screen that shows or hides the Bingo and Stamper event entries. Once news arrives, it
 * passes the news to the child slideshow and downloads both event banners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIHomePage : Page {
    public GameObject BingoEventObj;
    public GameObject StamperEventObj;
    public RectTransform contentRect;
    public GameObject newsPref;
    [SerializeField] private RawImage bannerBingo;
    [SerializeField] private RawImage bannerStamper;
    // Start is called before the first frame update
    void Start() {
    }

    /// <summary>
    /// Each flag maps directly to one event object's active state.
    /// </summary>
    public void ToggleEvent(bool isBingoActive, bool isStamperActive) {
        BingoEventObj.SetActive(isBingoActive);
        StamperEventObj.SetActive(isStamperActive);
    }
    public void CreateNews(NewsObjs response) {
        JulietLogger.Info("TAG", "CreateNews ");
        GetComponentInChildren<SlideshowTypeA>().SetContent(response);

        // The two banners load in separate coroutines, so either can finish first; each only
        // assigns the resulting texture.
        StartCoroutine(LoadImage(Credential.BANNER_BINGO));
        StartCoroutine(LoadImageStamp(Credential.BANNER_STAMP));
    }

    IEnumerator LoadImage(String url) {
        var www = new WWW(url);
        yield return www;
        bannerBingo.texture = www.texture;
    }
    IEnumerator LoadImageStamp(String url) {
        var www = new WWW(url);
        yield return www;
        bannerStamper.texture = www.texture;
    }
}
