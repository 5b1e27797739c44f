/*
 * Pings the live bingo socket every few seconds while isLoop is set. When a ping fails it stops
 * and asks UIController to reload the draws and reconnect.
 */
using System.Collections;
using UnityEngine;

public class Loopping : MonoBehaviour
{
    private static Loopping _instance;
    private const float PING_TIME = 3;

    public bool isLoop;

    public static Loopping Instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;
    }

    public void StartPing()
    {
        StopAllCoroutines();
        isLoop = true;
        StartCoroutine(Ping());
    }

    IEnumerator Ping()
    {
        while (isLoop)
        {
            yield return new WaitForSeconds(PING_TIME);
            if (!isLoop)
            {
                yield break;
            }
            if (!SocketIOManager.Instance.ws.Ping())
            {
                isLoop = false;
                UIController.Instance.OnRefreshConectionGameBoard();
            }
        }
    }
}
