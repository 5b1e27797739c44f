/*
 * Singleton game controller that runs the login start-up and closes the socket when the app quits.
 * Init configures the game and initialises the user, then calls LoadUser, which checks
 * Credential.IsAlive. With a live credential, SetAppPermission loads the profile, sets basic auth
 * from its access token and ExeId, and loads UI data. The stored expiry then picks one path: an
 * expired token is refreshed through a login request, otherwise OnValidateLogin runs directly.
 * Without a live credential it goes straight to OnLoginFailed.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class GameController : GameAPI, IBaseGame
{
    private static GameController _instance;

    public static GameController Instance { get { return _instance; } }

    private const string TAG = "GameController";

    public GameSound GameSound;
    public TestMode TestMode;

    private void Awake()
    {
        // The latest Awake wins, so Instance refers to the most recently awakened controller.
        _instance = this;
    }

    private void OnApplicationQuit()
    {
        JulietLogger.Info(TAG, "Application Close");
        // Closes the socket only if it exists and is still alive, so quitting without a connection
        // does not fail here.
        if (SocketIOManager.Instance.ws != null && SocketIOManager.Instance.ws.IsAlive)
        {
            SocketIOManager.Instance.ws.Close();
        }
    }

    #region IBaseGame

    public void Init()
    {
        Config();
        User.InitUser();
        LoadUser(true);
    }

    #endregion

    public void LoadUser(bool isNeedToValidate)
    {
        JulietLogger.Info(TAG, "IsAlive " + Credential.IsAlive);
        // With isNeedToValidate false and a live credential, only permissions are set and no login
        // callback fires.
        if (Credential.IsAlive)
        {
            SetAppPermission();
            if (isNeedToValidate)
            {
                bool isExpire = ValidateToken();
                JulietLogger.Info(TAG, "isExpire " + isExpire);
                UIController.Instance.ToggleProcessState(true);
                UIController.Instance.EnableLoading();

                // The refresh request reuses the stored ExeId as username and carries the stored
                // refresh token to the request overload of ValidateToken.
                if (isExpire)
                {
                    User.tmpExeId = User.Profile.ExeId;
                    JulietLogger.Info("TAG", "User.tmpExeId  " + User.tmpExeId);
                    var req = new RequestLogin()
                    {
                        username = User.tmpExeId,
                        password = "-", // currently always be dash
                        refreshToken = User.Profile.RefreshToken
                    };

                    ValidateToken(req);

                }
                else
                {
                    OnValidateLogin(null);
                }
            }
        }
        else
        {
            OnLoginFailed(null);
        }
    }

    public void SetAppPermission()
    {
        User.LoadProfile();
        JulietLogger.Info(TAG, "Access Token " + (string.IsNullOrEmpty(User.Profile.AccessToken) ? "empty" : "set"));
        JulietLogger.Info(TAG, "ExeId " + User.Profile.ExeId);
        InitializeBasicAuth(User.Profile.AccessToken, User.Profile.ExeId);
        UIController.Instance.LoadInitData();
    }

    private bool ValidateToken()
    {
        // Expiry means the current time is past the stored expiry: expire 12:00 and now 12:01 give
        // diff 60 seconds, so it returns true. Exactly at expiry, diff 0, it returns false.
        var expire = Convert.ToDateTime(User.Profile.Expire);
        var Current = Util.GetTime(DateTime.Now);
        var diff = Current - expire;
        JulietLogger.Info(TAG, "Expire Time " + diff.TotalSeconds);
        if (diff.TotalSeconds > 0)
            return true;
        return false;
    }
}
