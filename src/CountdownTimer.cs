/*
 * Counts down to the DateTime given to CountDown. Every frame it sends the remaining hours,
 * minutes and seconds as text to getTimeCallback, until time runs out.
 */
using UnityEngine;
using System;

public class CountdownTimer : MonoBehaviour{

    [Header("Status")]
    [SerializeField]
    private DateTime timeStarted;

    [SerializeField]
    private bool isCount;

    public System.Action<string> getTimeCallback;

    public System.Action timeOutCallback;

    public void CountDown(DateTime timeStarted) {
        this.isCount = true;
        this.timeStarted = timeStarted;
    }

    private void Update()
    {
        if (this.isCount) {
            this.getTimeCallback(this.GetTime);
        }
    }

    public string GetTime
    {
        get
        {
            // Once the span reaches zero, counting stops, timeOutCallback fires once and a fixed
            // zero label is returned. For example, 1 h 5 m 7 s left formats as 01, 05 and 07, and
            // the hours count whole days too (25 h left shows 25).
            TimeSpan timeSpan = this.timeStarted - Util.GetTime(DateTime.Now);
            if (timeSpan.TotalSeconds <= 0)
            {
                this.isCount = false;
                this.timeOutCallback();
                return "0 ชม. 0 นาที";
            }
            return (((int)timeSpan.TotalHours).ToString("00") + " ชม. " + timeSpan.Minutes.ToString("00") + " นาที " + timeSpan.Seconds.ToString("00") + " วินาที");
        }
    }
}
