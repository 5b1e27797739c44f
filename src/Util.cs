/*
 * Small helpers: Thai month abbreviations, the device time, the app version, adding a prefab
 * under a parent, and the round colours with their Thai titles.
 */
using System;
using UnityEngine;

public static class Util
{
    public static readonly string[] DateTH =
    {
        "ม.ค.", "ก.พ.", "มี.ค.", "เม.ย.", "พ.ค.", "มิ.ย.",
        "ก.ค.", "ส.ค.", "ก.ย.", "ต.ค.", "พ.ย.", "ธ.ค."
    };

    // Round colours and their titles; the index of a colour picks its board sprite.
    public static readonly string[] RoundColors = { "#E53935", "#1E88E5", "#43A047", "#FDD835" };
    private static readonly string[] RoundTitles = { "รอบสีแดง", "รอบสีน้ำเงิน", "รอบสีเขียว", "รอบสีเหลือง" };

    public static DateTime GetTime(DateTime time)
    {
        return time.Kind == DateTimeKind.Utc ? time.ToLocalTime() : time;
    }

    public static string GetVersion()
    {
        return Application.version;
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        return UnityEngine.Object.Instantiate(prefab, parent.transform);
    }

    public static Color HexToColor(string hex)
    {
        Color color;
        ColorUtility.TryParseHtmlString(hex, out color);
        return color;
    }

    public static string GetTitleColor(string hex)
    {
        int index = FindColor(hex);
        return index < 0 ? string.Empty : RoundTitles[index];
    }

    /// <summary>
    /// The colour's place in the table, or 0 (the first board) for a colour not in it.
    /// </summary>
    public static int GetColorIndex(string hex)
    {
        return Math.Max(FindColor(hex), 0);
    }

    private static int FindColor(string hex)
    {
        for (int i = 0; i < RoundColors.Length; i++)
        {
            if (string.Equals(RoundColors[i], hex, StringComparison.OrdinalIgnoreCase))
            {
                return i;
            }
        }
        return -1;
    }
}
