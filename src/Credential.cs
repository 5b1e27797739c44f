/*
 * What the app keeps between starts, in PlayerPrefs: the signed-in profile, the current event and
 * its details, and per player and round the bingo choices (board picked, game picked, reboard
 * used, tiles marked, BINGO sent).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Credential
{
    private const string KEY_EXEID = "EXEID";
    private const string KEY_ACCESS_TOKEN = "ACCESS_TOKEN";
    private const string KEY_REFRESH_TOKEN = "REFRESH_TOKEN";
    private const string KEY_EXPIRE = "EXPIRE";
    private const string KEY_ISALIVE = "ISALIVE";
    private const string KEY_EVENTID = "EVENTID";
    private const string KEY_BANNER_BINGO = "BANNER_BINGO";
    private const string KEY_BANNER_STAMP = "BANNER_STAMP";
    private const string KEY_EVENT_DETAILS = "EVENT_DETAILS";

    public static string EXEID { get { return PlayerPrefs.GetString(KEY_EXEID); } }
    public static string ACCESS_TOKEN { get { return PlayerPrefs.GetString(KEY_ACCESS_TOKEN); } }
    public static string REFRESH_TOKEN { get { return PlayerPrefs.GetString(KEY_REFRESH_TOKEN); } }
    public static string EXPIRE { get { return PlayerPrefs.GetString(KEY_EXPIRE); } }
    public static bool IsAlive { get { return PlayerPrefs.GetInt(KEY_ISALIVE, 0) == 1; } }

    public static int EVENTID { get { return PlayerPrefs.GetInt(KEY_EVENTID, 0); } }
    public static string BANNER_BINGO { get { return PlayerPrefs.GetString(KEY_BANNER_BINGO); } }
    public static string BANNER_STAMP { get { return PlayerPrefs.GetString(KEY_BANNER_STAMP); } }
    public static List<Booth> BOOTHLIST { get { return LoadEventDetails().booths; } }
    public static List<GamesObjData> GAMELIST { get { return LoadEventDetails().games; } }
    public static string MAP_URL { get { return LoadEventDetails().map_url; } }

    /// <summary>
    /// The expiry is now + expires_in, kept as "yyyy-MM-ddTHH:mm:ss" local time, which
    /// Convert.ToDateTime reads back in any culture.
    /// </summary>
    public static void SaveProfile(string exeId, ResponseLogin login)
    {
        string expire = DateTime.Now.AddSeconds(login.expires_in).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
        PlayerPrefs.SetString(KEY_EXEID, exeId);
        PlayerPrefs.SetString(KEY_ACCESS_TOKEN, login.access_token);
        PlayerPrefs.SetString(KEY_REFRESH_TOKEN, login.refresh_token);
        PlayerPrefs.SetString(KEY_EXPIRE, expire);
        PlayerPrefs.Save();
    }

    public static void SaveIsAlive(int isAlive)
    {
        PlayerPrefs.SetInt(KEY_ISALIVE, isAlive);
        PlayerPrefs.Save();
    }

    public static void DeleteProfile()
    {
        PlayerPrefs.DeleteKey(KEY_EXEID);
        PlayerPrefs.DeleteKey(KEY_ACCESS_TOKEN);
        PlayerPrefs.DeleteKey(KEY_REFRESH_TOKEN);
        PlayerPrefs.DeleteKey(KEY_EXPIRE);
        PlayerPrefs.DeleteKey(KEY_ISALIVE);
        PlayerPrefs.Save();
    }

    public static void SaveEvent(ResponseAllEvent allEvent)
    {
        if (allEvent == null || allEvent.data.Count == 0)
        {
            return;
        }
        EventObj first = allEvent.data[0];
        PlayerPrefs.SetInt(KEY_EVENTID, first.id);
        PlayerPrefs.SetString(KEY_BANNER_BINGO, first.banner_bingo);
        PlayerPrefs.SetString(KEY_BANNER_STAMP, first.banner_stamp);
        PlayerPrefs.Save();
    }

    public static void SaveEventDetails(ResponseEventDetails details)
    {
        PlayerPrefs.SetString(KEY_EVENT_DETAILS, JsonUtility.ToJson(details.data));
        PlayerPrefs.Save();
    }

    private static EventDetails LoadEventDetails()
    {
        string json = PlayerPrefs.GetString(KEY_EVENT_DETAILS);
        return string.IsNullOrEmpty(json) ? new EventDetails() : JsonUtility.FromJson<EventDetails>(json);
    }

    #region Bingo per player and round

    private static string RoundKey(string name, int round)
    {
        return EXEID + "_" + name + "_" + round;
    }

    public static int GetBingoHasRandom(int round)
    {
        return PlayerPrefs.GetInt(RoundKey("HAS_RANDOM", round), 0);
    }

    public static void SaveBingoHasRandom(int round, int value)
    {
        PlayerPrefs.SetInt(RoundKey("HAS_RANDOM", round), value);
        PlayerPrefs.Save();
    }

    public static int GetBingoHasSelectBoard(int round)
    {
        return PlayerPrefs.GetInt(RoundKey("HAS_SELECT_BOARD", round), 0);
    }

    public static void SaveBingoHasSelectBoard(int round, int value)
    {
        PlayerPrefs.SetInt(RoundKey("HAS_SELECT_BOARD", round), value);
        PlayerPrefs.Save();
    }

    public static int GetBingoHasSelectedGame(int round)
    {
        return PlayerPrefs.GetInt(RoundKey("HAS_SELECTED_GAME", round), 0);
    }

    public static void SaveBingoHasSelectedGame(int round, int value)
    {
        PlayerPrefs.SetInt(RoundKey("HAS_SELECTED_GAME", round), value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A marked tile, kept per board: hasRandom tells the first board from the one after a reboard.
    /// </summary>
    public static int GetItemSelectBingo(int round, int number, int hasRandom)
    {
        return PlayerPrefs.GetInt(RoundKey("ITEM_" + hasRandom + "_" + number, round), 0);
    }

    public static void SaveItemSelectBingo(int round, int number, int hasRandom, int value)
    {
        PlayerPrefs.SetInt(RoundKey("ITEM_" + hasRandom + "_" + number, round), value);
        PlayerPrefs.Save();
    }

    public static bool IsSendBingoData(int round)
    {
        return PlayerPrefs.GetInt(RoundKey("SEND_BINGO", round), 0) == 1;
    }

    public static void SetIsSendBingoData(int round, bool isSend)
    {
        PlayerPrefs.SetInt(RoundKey("SEND_BINGO", round), isSend ? 1 : 0);
        PlayerPrefs.Save();
    }

    #endregion
}
