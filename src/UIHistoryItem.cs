/*
 * Fills one row of the history list with the round's color title, date and 1-based round number,
 * and wires its detail button to open that history on the history page.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIHistoryItem : MonoBehaviour {
    [Header("UI")][SerializeField] private Text title;
    [SerializeField] private Text round;
    [SerializeField] private Text num;
    [SerializeField] private Button detail;


    public void Setup(History history, int i) {
        var count = i + 1;
        try {
            detail.onClick.AddListener(() => {
                JulietLogger.Info("TAG", "CLICK VIEW HISTORY index =" + i);
                UIController.Instance.UIHistoryPage.OnClickDetailBoardButton(history);
            });
        }
        catch (Exception e) {
            Debug.LogException(e, this);
        }


        DateTime date = DateTime.ParseExact(history.date, "yyyy'-'MM'-'dd'T'HH':'mm':'ss.FFFFFFFK", null);
        var day = String.Format("{0:00}", date.Day);
        var hour = String.Format("{0:00}", date.Hour);
        var min = String.Format("{0:00}", date.Minute);

        title.text = Util.GetTitleColor(history.round.color);
        title.color = Util.HexToColor(history.round.color);
        // Day, hour and minute are zero-padded, the month name is looked up by zero-based index
        // and 543 is added to the year, so 2021 shows as 2564.
        round.text = "วันที่ " + day + "/" + Util.DateTH[date.Month - 1] + "/" + (date.Year + 543) + " เวลา " + hour +
                     ":" + min + " น.";
        num.text = "รอบ " + count;
    }
}
