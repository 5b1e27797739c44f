/*
 * Lists past rounds and shows a selected one in detail. SetContent adds one UIHistoryItem per call
 * after hiding the cover image. OnClickDetailBoardButton shows loading and fetches the game's
 * details by the board's game id. On success it fills the round date label, starts the banner
 * download, reveals the board background and hands the history to the HistoryBoardHandler. close
 * hides both again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIHistoryPage : Page {
    [Header("Refference")] [SerializeField]
    private HistoryBoardHandler historyBoardHandler;

    [SerializeField] private GameObject bgBoard;
    [Header("Prefab")]
    [SerializeField] private GameObject historyItem;
    [SerializeField] private GameObject content;
    [SerializeField] private RawImage coverimg;
    [SerializeField]
    public Text text_empty;

    [SerializeField]
    public Text round_lb;
    public void SetContent(History history, int i) {
        // The cover is hidden and its texture dropped so an old banner is not shown before the
        // next one loads.
        coverimg.gameObject.SetActive(false);
        coverimg.texture = null;
        CreateHistory(history, i);
    }

    public void Clear() {
        foreach (Transform child in content.transform) {
            Destroy(child.gameObject);
        }
    }

    private void CreateHistory(History history, int i) {
        GameObject obj = Util.AddChild(content, historyItem);

        UIHistoryItem histoyItem = obj.GetComponent<UIHistoryItem>();
        histoyItem.Setup(history, i);
    }

    public void OnClickDetailBoardButton(History history) {
        UIController.Instance.EnableLoading();
        Loom.RunAsync(() => {
            Loom.QueueOnMainThread(() => {
                // Loading is turned off only at the end of the success callback, after the board
                // has been filled.
                GameController.Instance.GetGameDetails(history.board.game, (reponse) => {
                    ResponseGameDetails responseGameDetails = JsonUtility.FromJson<ResponseGameDetails>(reponse);
                    var gameDetailsUrl = responseGameDetails.data.banner_url;

                    var date = System.DateTime.ParseExact(history.date,
                        "yyyy'-'MM'-'dd'T'HH':'mm':'ss.FFFFFFFK", null);
                    var day = String.Format("{0:00}", date.Day);
                    var hour = String.Format("{0:00}", date.Hour);
                    var min = String.Format("{0:00}", date.Minute);
                    // Same date formatting as UIHistoryItem: zero-padded parts, month name by
                    // index Month - 1 and year plus 543.
                    var roundDate =  "รอบวันที่ " + day + "/" + Util.DateTH[date.Month - 1] + "/" +
                               (date.Year + 543) + " เวลา " + hour + ":" + min +
                               " น.";
                    round_lb.text = roundDate;
                    StartCoroutine(LoadImage(gameDetailsUrl));
                    bgBoard.gameObject.SetActive(true);
                    
                    historyBoardHandler.gameObject.SetActive(true);
                    historyBoardHandler.SetBoard(history);
                    UIController.Instance.DisableLoading();
                }, null);
            });
        });
    }

    IEnumerator LoadImage(string url) {
        var www = new WWW(url);
        yield return www;
        coverimg.gameObject.SetActive(true);
        coverimg.texture = www.texture;
        www.Dispose();
    }

    public void close() {
        // Hides the board handler and the background that OnClickDetailBoardButton showed; the
        // cover image is left as is.
        historyBoardHandler.gameObject.SetActive(false);
        bgBoard.gameObject.SetActive(false);
    }
}
