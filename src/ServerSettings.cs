/*
 * The server addresses shipped with the app in Resources/Settings.json: the api base, the api
 * version, the reserve base and the socket base.
 */
using UnityEngine;

[System.Serializable]
public class ServerSettings
{
    public string api;
    public string version;
    public string reserve;
    public string socket;

    public static ServerSettings Load()
    {
        ServerSettings settings = null;
        LoadderLocal.Load("Settings", (string json) => settings = JsonUtility.FromJson<ServerSettings>(json));
        return settings;
    }
}
