/*
 * One selectable round row that decides from the round's start time whether it can be joined yet.
 * SetContent stores the round and its parsed start date and compares that date with the current
 * time. It shows the join section once the start is reached, otherwise the cannot-join section
 * plus a countdown. When the countdown ends, OnTimeEnd switches the row to the join state. The
 * button always forwards the round and the board flag to UIController.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIEventItem : MonoBehaviour
{
    [Header("Refference")]
    public Round round;

    [SerializeField] private CountdownTimer time = null;
    [SerializeField] private ResourceSprites resourceSprites;
    [SerializeField] bool isBoardCreated = false;

    [Header("UI")]
    [SerializeField] Text roundTitle = null;
    [SerializeField] Text roundDetail = null;
    [SerializeField] Text eventTime = null;
    [SerializeField] Image background = null;
    [SerializeField] Button button = null;

    [Header("Group")]
    [SerializeField] GameObject sectionJoin = null;
    [SerializeField] GameObject sectionCantJoin = null;
    [SerializeField] GameObject sectionWaiting = null;

    public void SetContent(Round round, DateTime startDate)
    {
        this.round = round;
        this.round.startDateFormated = startDate;
        var currentTime = Util.GetTime(DateTime.Now);
        var diff = currentTime - this.round.startDateFormated;
        JulietLogger.Info("TAG", diff.TotalSeconds);
        // diff is now minus start: start 10:00 and now 10:05 give 300 seconds, joinable. At
        // exactly the start time, 0 also counts as joinable.
        if (diff.TotalSeconds >= 0)
        {
            JulietLogger.Info("TAG", "JoinAvailable");
            JoinAvailable();
        }
        else
        {
            JulietLogger.Info("TAG", "UNAvailable");
            JoinNotAvailable();
        }

        // Each SetContent call adds one more listener to the button.
        button.onClick.AddListener(() =>
        {
            UIController.Instance.OnClickSelectRoundUWRButton(this.round, isBoardCreated);
        });
    }

    void JoinAvailable()
    {
        sectionJoin.SetActive(true);
        sectionCantJoin.SetActive(false);
        sectionWaiting.SetActive(false);
        button.interactable = true;
        SetContentDetail();
    }

    void JoinAvailableWaiting()
    {
        sectionJoin.SetActive(false);
        sectionCantJoin.SetActive(false);
        sectionWaiting.SetActive(true);
        button.interactable = true;
        SetContentDetail();
    }

    void JoinNotAvailable()
    {
        sectionCantJoin.SetActive(true);
        sectionJoin.SetActive(false);
        sectionWaiting.SetActive(false);

        // Countdown ticks update the time text through SetTimeLeft, and timeout switches the row
        // to joinable.
        time.getTimeCallback += SetTimeLeft;
        time.timeOutCallback += OnTimeEnd;

        time.CountDown(round.startDateFormated);
        button.interactable = true;
        SetContentDetail();
    }

    void SetTimeLeft(string time)
    {
        eventTime.text = time;
    }

    void OnTimeEnd()
    {
        JoinAvailable();
    }

    void SetContentDetail()
    {
        // Day, hour and minute are zero-padded to two digits, so 5 shows as 05.
        var day = string.Format("{0:00}", round.startDateFormated.Day);
        var hour = string.Format("{0:00}", round.startDateFormated.Hour);
        var minute = string.Format("{0:00}", round.startDateFormated.Minute);

        background.sprite = UIController.Instance.UIRoundPage.Sprites.GetSprite(round.color, 0);
        roundTitle.text = Util.GetTitleColor(round.color);
        roundTitle.color = Util.HexToColor(round.color);
        // The month name comes from Util.DateTH at Month minus one, so January reads entry 0, and
        // 543 is added to the Gregorian year.
        roundDetail.text = "รอบวันที่ " + day + " " + Util.DateTH[round.startDateFormated.Month - 1] + " " + (round.startDateFormated.Year + 543) + " เวลา " + hour + ":" + minute + " น.";
    }
}
