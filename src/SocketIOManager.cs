/*
 * Holds the live bingo socket of one round. Its messages arrive on the socket's thread and reach
 * the main thread through Loom: a drawn number joins the board's drawn numbers, the end of the
 * round and a close by the server go to EndRoundCallback.
 */
using System;
using UnityEngine;
using WebSocketSharp;

public class SocketIOManager : MonoBehaviour
{
    private static SocketIOManager _instance;
    private const string TAG = "SocketIOManager";

    public WebSocket ws;
    public Action<SocketStatus> EndRoundCallback;

    public static SocketIOManager Instance
    {
        get { return _instance; }
    }

    [Serializable]
    private class SocketMessage
    {
        public WebSocketAction action;
        public int number;
        public string exeId;
        public int roundId;
    }

    private void Awake()
    {
        _instance = this;
    }

    public bool ConnectSocket(int roundId)
    {
        string url = ServerSettings.Load().socket + "rounds/" + roundId + "?exeId=" + User.Profile.ExeId;
        if (ws != null && ws.IsAlive && ws.Url.ToString() == url)
        {
            return true;
        }

        WebSocket socket = new WebSocket(url);
        socket.OnMessage += (sender, e) => OnMessage(e.Data);
        socket.OnClose += (sender, e) =>
        {
            // A close that this app asked for carries no status; any other came from the server.
            if (e.Code != (ushort)CloseStatusCode.NoStatus && ws == socket)
            {
                Loom.QueueOnMainThread(() => EndRoundCallback?.Invoke(SocketStatus.CloseByServer));
            }
        };
        ws = socket;
        ws.Connect();
        JulietLogger.Info(TAG, "Connect " + url + " " + ws.IsAlive);
        return ws.IsAlive;
    }

    public bool CheckConnection(int roundId)
    {
        return ws != null && ws.IsAlive && ws.Url.AbsolutePath.EndsWith("/rounds/" + roundId);
    }

    public void Ws_Bingo(string exeId, int roundId)
    {
        var message = new SocketMessage { action = WebSocketAction.Bingo, exeId = exeId, roundId = roundId };
        ws.Send(JsonUtility.ToJson(message));
    }

    private void OnMessage(string data)
    {
        JulietLogger.Info(TAG, data);
        var message = JsonUtility.FromJson<SocketMessage>(data);
        Loom.QueueOnMainThread(() =>
        {
            switch (message.action)
            {
                case WebSocketAction.Number:
                    User.UserAndServerBoard.DrawedNumbers.data.Add(message.number);
                    break;
                case WebSocketAction.EndRound:
                    EndRoundCallback?.Invoke(SocketStatus.EndRound);
                    break;
            }
        });
    }
}
