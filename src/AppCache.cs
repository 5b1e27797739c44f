/*
 * Counts down 60 seconds each frame. On expiry it logs, restarts the countdown and asks
 * GameController to reload the app configuration.
 */
using UnityEngine;

public class AppCache : MonoBehaviour {

    private static AppCache _instance;
    private const float CACHE_TIME = 60;
    public float cacheTime;
    private const string TAG = "AppCache";

    public static AppCache Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        _instance = this;
    }

    private void Start()
    {
        SetDefault();
    }

    void SetDefault() {
        this.cacheTime = CACHE_TIME;    
    }

    private void Update()
    {
        this.cacheTime -= Time.deltaTime;
        if (this.cacheTime <= 0)
        {
            this.CheckAppConfig();
        }
    }

    public void CheckAppConfig() {
        // Calling this directly also restarts the 60 s window, because SetDefault runs before the
        // reload.
        JulietLogger.Info(TAG, "CheckAppConfig");
        this.SetDefault();
        GameController.Instance.LoadAppConfig();
    }
}
