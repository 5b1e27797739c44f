/*
 * Which events the app shows; the server's bare object is wrapped under the key AppConfig.
 */
[System.Serializable]
public class ResponseAppConfig
{
    public AppConfig AppConfig = new AppConfig();
}

[System.Serializable]
public class AppConfig
{
    public bool EnableBingo;
    public bool EnableStamper;
}
