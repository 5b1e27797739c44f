/*
 * Wraps a set of game backend calls so that callers get either callbacks or awaited results. Setup
 * runs in order: `Config` builds the request master, the per-game and shared route tables and the
 * low-level client, then `InitializeBasicAuth` sets the auth headers; every request reads those
 * fields. Methods ending in UWR, plus the login and config calls, build a fluent `_juliet` request
 * and hand the raw response string to the caller's callbacks, mostly queued onto the main thread
 * through `Loom`. The async methods await `_api` instead, parse a 200 response into a typed object
 * and otherwise return null after queueing a UI failure notice. The `On...` handlers parse
 * response strings and forward them to the public delegate fields.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using JulietUtil.API;
using UnityEngine;

/// <summary>
/// Acts as the request, success and failure interfaces at once, so its own `On...` methods can be
/// passed as the success and failure callbacks of the requests it sends.
/// </summary>
public class GameAPI : MonoBehaviour, IRequest, IResponseSuccess, IResponseFail
{
    const string TAG = "GameAPI";

    /// <summary>
    /// Selects which route table `Config` builds through `GameCreator`, and so which URLs `ReadUrl`
    /// returns.
    /// </summary>
    public TypeGame TypeGame;
    /// <summary>
    /// Not read by `InitializeBasicAuth`, which checks `GameController.Instance.Mode` instead.
    /// </summary>
    public Mode Mode = Mode.Staging;

    //Routes
    protected Route _route;
    /// <summary>
    /// Second route table, read with `ReadUrlReserve`, for event, news, stamp, game and gacha
    /// endpoints; `_route` serves login, board, round and user endpoints.
    /// </summary>
    protected RouteReserve  _routeReserve;
    
    //Juliet
    protected JulietUtil.Master.Juliet _juliet;  //Juliet(API Master)
    /// <summary>
    /// Low-level client behind the async methods; its responses expose `StatusCode`,
    /// `StatusCodeItemRedeem` and `Data`.
    /// </summary>
    protected API _api;
    
    
    //Callback
    public LoginHandle LoginCallback;
    /// <summary>
    /// Each delegate field is invoked with `?.`, so an unassigned handler is skipped without error.
    /// </summary>
    public ValidateLoginHandle ValidateLoginCallback;
    public LogoutHandle LogoutCallback;
    public AppConfigHandle AppConfigCallback;
    /// <summary>
    /// Receives the parsed error body when a login request fails, or null when the failure carried
    /// no body.
    /// </summary>
    public RequestHandle LoginFailCallback;
    public RequestHandle RequestFailCallback;
    public RequestHandle RedeemItemCodeFailCallback;
    public ApiRequestHandle ApiRequestFailCallback;
    public ApiRequestHandle ApiCreateBoardFailCallback;

    /// <summary>
    /// Config JulietAPI
    /// </summary>
    protected void Config()
    {
        // Must run before any request method or `InitializeBasicAuth`, since all of them
        // dereference `_juliet`, `_route`, `_routeReserve` or `_api`.
        _juliet = new JulietUtil.Master.Juliet(JulietUtil.Master.DebugMode.OFF);
        
        _route = GameCreator.CreateGameAPI(TypeGame);
        _routeReserve = new MainRoutes();
        
        _api = new API();
    }

    /// <summary>
    /// Applies the access token and user id to both transports: the optional headers on
    /// `JulietConfigure` for `_juliet` requests and `_api.InitializeBasicAuth` for the async ones.
    /// </summary>
    protected void InitializeBasicAuth(string accessToken, string exeId)
    {
        // Key and value arrays pair up by index, so both branches keep them the same length: three
        // entries in staging, two otherwise.
        if (GameController.Instance.Mode == Mode.Staging)
        {
            JulietConfigure.Instance.SetOptionalKeyHeader(new[]{"X-Access-Token","X-User","X-Admin"});
            JulietConfigure.Instance.SetOptionalValueHeader(new[]{accessToken,exeId,"<ADMIN_KEY>"});
        }
        else
        {
            JulietConfigure.Instance.SetOptionalKeyHeader(new[]{"X-Access-Token","X-User"});
            JulietConfigure.Instance.SetOptionalValueHeader(new[]{accessToken,exeId});
        }
        JulietLogger.Info("TAG", "exeId init "+exeId);
        _api.InitializeBasicAuth(accessToken, exeId);
        // Runs after both arrays are set so that the rebuilt header includes the new token and id.
        JulietConfigure.Instance.UpdateHeader();
    }
    
    /// <summary>
    /// Sends the username, password and refresh token as a POST to the login route; the reply
    /// reaches `OnLogin`, which parses it for `LoginCallback`, or `OnLoginFailed`.
    /// </summary>
    public void Login(RequestLogin request)
    {
        Loom.QueueOnMainThread(() =>
        {
            _juliet.Request
                .Login()
                .SetURL(_route.ReadUrl(APIPath.Login), MethodType.POST)
                .SetUsername("username", request.username)
                .SetPassword("password", request.password)
                .SetEventAttribute("refreshToken",request.refreshToken)
                .Send(OnLogin, OnLoginFailed);
        });
    }
    
    /// <summary>
    /// Sends the same request as `Login`, but success goes through `OnValidateLogin` and failure
    /// through the generic `OnRequestFailed` rather than the login failure handler.
    /// </summary>
    public void ValidateToken(RequestLogin request)
    {
        Loom.QueueOnMainThread(() =>
        {
            _juliet.Request
                .Login()
                .SetURL( _route.ReadUrl(APIPath.Login), MethodType.POST)
                .SetUsername("username", request.username)
                .SetPassword("password", request.password)
                .SetEventAttribute("refreshToken",request.refreshToken)
                .Send(OnValidateLogin, OnRequestFailed);
        });
    }

    /// <summary>
    /// Identical request and handlers to `ValidateToken`, with the username logged first.
    /// </summary>
    public void ReValidateToken(RequestLogin request)
    {
        JulietLogger.Info("TAG", "REQUEST  "+ request.username);
        Loom.QueueOnMainThread(() =>
        {
            _juliet.Request
                .Login()
                .SetURL(_route.ReadUrl(APIPath.Login), MethodType.POST)
                .SetUsername("username", request.username)
                .SetPassword("password", request.password)
                .SetEventAttribute("refreshToken",request.refreshToken)
                .Send(OnValidateLogin, OnRequestFailed);
        });
    }

    /// <summary>
    /// The route template is filled by `SetURL` with `roundId` then `exeId`; with no
    /// `FailCallback`, failures fall back to `OnRequestFailed`.
    /// </summary>
    public void LoadBoardUWR(int roundId, string exeId,Action<string> SuccessCallback=null, Action<string>FailCallback=null)
    {
        Loom.QueueOnMainThread(() =>
        {
            _juliet.Request
                .Common()
                .SetURL(_route.ReadUrl(APIPath.LoadBoard),MethodType.GET,roundId,exeId)
                .Send(SuccessCallback,FailCallback ?? OnRequestFailed);
        });
    }

    /// <summary>
    /// Returns null on any non-200 status, so callers must check the result before use.
    /// </summary>
    public async Task<ResponseBoard> LoadBoard(int roundId, string exeId)
    {
        // Fills the template's placeholders in order, for example `{0}` with round 5 and `{1}`
        // with exe id "abc".
        var str = string.Format(_route.ReadUrl(APIPath.LoadBoard),roundId,exeId);
        var response = await _api.RequestGet(str,string.Empty);
        
        ResponseBoard responseBoard = null;
        if (response.StatusCode == HttpStatusCode.OK)
        {
            responseBoard = JsonUtility.FromJson<ResponseBoard>(response.Data);
        }
        else
        {
            // Queued to Unity's main thread because the continuation after the await may not be
            // running on it, and UI calls belong there.
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                UIController.Instance.OnApiRequestFailed(response.StatusCode);
            });
        }
        return responseBoard;
    }

    /// <summary>
    /// Sends a PUT with `roundId`, `game` and `exeId` filled into the create-board template in that
    /// order.
    /// </summary>
    public void CreateBoardUWR(int roundId,int game, string exeId,Action<string> SuccessCallback=null, Action<string>FailCallback=null)
    {
        Loom.QueueOnMainThread(() =>
        {
            _juliet.Request
                .Common()
                .SetURL(_route.ReadUrl(APIPath.CreateBoard),MethodType.PUT,roundId,game, exeId)
                .Send(SuccessCallback,FailCallback ?? OnRequestFailed);
        });
    }

    /// <summary>
    /// Same flow as `LoadBoard`, but uses PUT and reports failure through `OnApiCreateBoardFailed`.
    /// </summary>
    public async Task<ResponseBoard> CreateBoard(int roundId,int game, string exeId)
    {
        var str = string.Format(_route.ReadUrl(APIPath.CreateBoard),roundId,game,exeId);
        var response = await _api.RequestPut(str, string.Empty);
        ResponseBoard responseBoard = null;
        if (response.StatusCode == HttpStatusCode.OK)
        {
            responseBoard = JsonUtility.FromJson<ResponseBoard>(response.Data);
        }
        else
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                UIController.Instance.OnApiCreateBoardFailed(response.StatusCode);
            });
        }
        return responseBoard;
    }

    /// <summary>
    /// Sends a PATCH with the same three URL arguments as `CreateBoardUWR`.
    /// </summary>
    public void UpdateBoardUWR(int roundId, int game, string exeId, Action<string> SuccessCallback=null, Action<string>FailCallback=null)
    {
        Loom.QueueOnMainThread(() =>
        {
            _juliet.Request
                .Common()
                .SetURL(_route.ReadUrl(APIPath.UpdateBoard),MethodType.PATCH,roundId, game, exeId)
                .Send(SuccessCallback,FailCallback ?? OnRequestFailed);
        });
    }
    
    /// <summary>
    /// Failure goes to the same UI handler that `CreateBoard` uses, so both board writes surface
    /// the same way.
    /// </summary>
    public async Task<ResponseBoard> UpdateBoard(int roundId, int game, string exeId)
    {
        var str = string.Format(_route.ReadUrl(APIPath.UpdateBoard),roundId,game,exeId);
        var response = await _api.RequestPatch(str,string.Empty);
        ResponseBoard responseBoard = null;
        if (response.StatusCode == HttpStatusCode.OK)
        {
            responseBoard = JsonUtility.FromJson<ResponseBoard>(response.Data);
        }
        else
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                UIController.Instance.OnApiCreateBoardFailed(response.StatusCode);
            });
        }
        return responseBoard;
    }

    /// <summary>
    /// Sends directly on the calling thread rather than through `Loom`, and the route takes no
    /// arguments.
    /// </summary>
    public void LoadRoundUWR(Action<string> SuccessCallback=null, Action<string>FailCallback=null)
    {
        _juliet.Request
        .Common()
        .SetURL(_route.ReadUrl(APIPath.LoadRound),MethodType.GET)
        .Send(SuccessCallback,FailCallback ?? OnRequestFailed);
    }
    
    /// <summary>
    /// The route is used as is, with no formatting, since it takes no parameters.
    /// </summary>
    public async Task<ResponseRound> LoadRound()
    {
        var response = await _api.RequestGet(_route.ReadUrl(APIPath.LoadRound),string.Empty);
        ResponseRound responseRound = null;
        if (response.StatusCode == HttpStatusCode.OK)
        {
            responseRound = JsonUtility.FromJson<ResponseRound>(response.Data);
        }
        else
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                UIController.Instance.OnApiRequestFailed(response.StatusCode);
            });
        }
        return responseRound;
    }

    /// <summary>
    /// Like `LoadRoundUWR`, this sends without queueing through `Loom`; `roundId` fills the URL
    /// template.
    /// </summary>
    public void LoadDrawedNumbersUWR(int roundId,Action<string> SuccessCallback=null, Action<string>FailCallback=null)
    {
        _juliet.Request
        .Common()
        .SetURL(_route.ReadUrl(APIPath.LoadDrawedNumber),MethodType.GET,roundId)
        .Send(SuccessCallback,FailCallback ?? OnRequestFailed);
    }
    
    /// <summary>
    /// Returns the drawn numbers for one round, or null when the status is not 200.
    /// </summary>
    public async Task<ResponseDrawedNumbers> LoadDrawedNumbers(int roundId)
    {
        var str = string.Format(_route.ReadUrl(APIPath.LoadDrawedNumber),roundId);
        var response = await _api.RequestGet(str,string.Empty);
        ResponseDrawedNumbers responseDrawedNumbers = null;
        if (response.StatusCode == HttpStatusCode.OK)
        {
            responseDrawedNumbers = JsonUtility.FromJson<ResponseDrawedNumbers>(response.Data);
        }
        else
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                UIController.Instance.OnApiRequestFailed(response.StatusCode);
            });
        }
        return responseDrawedNumbers;
    }

    /// <summary>
    /// The exe id is the only URL argument.
    /// </summary>
    public void LoadUserHistoryUWR(string exeId,Action<string> SuccessCallback=null, Action<string>FailCallback=null)
    {
        Loom.QueueOnMainThread(() =>
        {
            _juliet.Request
            .Common()
            .SetURL(_route.ReadUrl(APIPath.LoadUserHistory),MethodType.GET,exeId)
            .Send(SuccessCallback,FailCallback ?? OnRequestFailed);
        });
    }
    
    /// <summary>
    /// Returns null on failure; on success `histories` is filled from the whole response body.
    /// </summary>
    public async Task<ResponseUserHistory> LoadUserHistory(string exeId)
    {
        var str = string.Format(_route.ReadUrl(APIPath.LoadUserHistory), exeId);
        var response = await _api.RequestGet(str,string.Empty);
        ResponseUserHistory responseUserHistory = null;
        if (response.StatusCode == HttpStatusCode.OK)
        {
            // `JsonUtility` maps JSON objects onto class fields, so the raw body is nested under a
            // `histories` key; a body `[a,b]` becomes `{ "histories":[a,b]}`.
            var json = "{ \"histories\":" + response.Data + "}";
            responseUserHistory = JsonUtility.FromJson<ResponseUserHistory>(json);
        }
        else
        {   
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                UIController.Instance.OnApiRequestFailed(response.StatusCode);
            });
        }
        return responseUserHistory;
    }

    /// <summary>
    /// Result goes to `OnGetConfig`, which wraps and parses it before calling `AppConfigCallback`.
    /// </summary>
    public void LoadAppConfig()
    {
        Loom.QueueOnMainThread(() =>
        {
            _juliet.Request
            .Common()
            .SetURL(_route.ReadUrl(APIPath.AppConfig),MethodType.GET)
            .Send(OnGetConfig,OnRequestFailed);
        });
    }
    
    /// <summary>
    /// Same pattern as `LoadUserHistoryUWR`, using the stamp route.
    /// </summary>
    public void LoadUserStampUWR(string exeId,Action<string> SuccessCallback=null, Action<string>FailCallback=null)
    {
        Loom.QueueOnMainThread(() =>
        {
            _juliet.Request
            .Common()
            .SetURL(_route.ReadUrl(APIPath.LoadUserStamp),MethodType.GET,exeId)
            .Send(SuccessCallback,FailCallback ?? OnRequestFailed);
        });
    }

    public async Task<ResponseUserStamp> LoadUserStamp(string exeId)
    {
        var str = string.Format(_route.ReadUrl(APIPath.LoadUserStamp),exeId);
        var response = await _api.RequestGet(str,string.Empty);
        ResponseUserStamp responseUserStamp = null;
        if (response.StatusCode == HttpStatusCode.OK)
        {
            // The body is nested under `stamp` for the same reason as in `LoadUserHistory`.
            var json = "{ \"stamp\":" + response.Data + "}";
            responseUserStamp = JsonUtility.FromJson<ResponseUserStamp>(json);
        }
        else
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                UIController.Instance.OnApiRequestFailed(response.StatusCode);
            });
        }
        return responseUserStamp;
    }

    /// <summary>
    /// Sends a GET with `exeId` and `game` both filled into the URL, and defaults its failure
    /// handler to `OnRedeemItemCodeFailed`.
    /// </summary>
    public void RedeemItemCodeUWR(string exeId,int game, Action<string> SuccessCallback=null, Action<string>FailCallback=null)
    {
        Loom.QueueOnMainThread(() =>
        {
            _juliet.Request
            .Common()
            .SetURL(_route.ReadUrl(APIPath.RedeemItemCode), MethodType.GET, exeId,game)
            .Send(SuccessCallback, FailCallback ?? OnRedeemItemCodeFailed);
        });
    }
    
    /// <summary>
    /// Unlike `RedeemItemCodeUWR`, this POSTs: only `exeId` goes into the URL and `game` travels in
    /// the JSON body.
    /// </summary>
    public async Task<ResponseRandomItemCode> RedeemItemCode(string exeId, int game)
    {
        var url = string.Format(_route.ReadUrl(APIPath.RedeemItemCode), exeId);
        // Serialises to a body like `{"gameId":7}` for game 7, assuming `gameId` is a serialisable
        // field.
        var request = new RequestItemCode{ gameId = game };
        var json = JsonUtility.ToJson(request);
        var response = await _api.RequestPost(url, json);
        ResponseRandomItemCode responseRandomItemCode = null;
        if (response.StatusCode == HttpStatusCode.OK)
        {
            // The reply is nested under `itemCode` so that `JsonUtility` can fill that field of
            // the result type.
            var responseData = "{ \"itemCode\":" + response.Data + "}";
            responseRandomItemCode = JsonUtility.FromJson<ResponseRandomItemCode>(responseData);
        }
        else
        {
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                UIController.Instance.OnRedeemItemCodeFailed(response.StatusCode);
            });
        }
        return responseRandomItemCode;
    }

    /// <summary>
    /// Uses the item-code history route with the exe id as its only URL argument.
    /// </summary>
    public void LoadUserUserHistoryItemCodeUWR(string exeId,Action<string> SuccessCallback=null, Action<string>FailCallback=null)
    {
        Loom.QueueOnMainThread(() =>
        {
            _juliet.Request
            .Common()
            .SetURL(_route.ReadUrl(APIPath.LoadUserHistoryItemCode),MethodType.GET,exeId)
            .Send(SuccessCallback,FailCallback ?? OnRequestFailed);
        });
    }
    
    /// <summary>
    /// Local only: sends no request, clears the stored profile, then fires `LogoutCallback` at once
    /// on the calling thread.
    /// </summary>
    public void Logout()
    {
        User.DeleteProfile();
        OnLogout();
    }

    /// <summary>
    /// Opens the signup route in the platform browser rather than calling the API.
    /// </summary>
    public void Signup()
    {
        Application.OpenURL(_route.ReadUrl(APIPath.Signup));
    }
    
    public void ForgotPassword()
    {
        Application.OpenURL(_route.ReadUrl(APIPath.ForgotPassword));
    }

    /// <summary>
    /// Logs the resolved URL before sending so the exact endpoint shows in the log.
    /// </summary>
    public void LoadGetAllEvents(Action<string> SuccessCallback=null, Action<string> FailCallback=null)
    {
        Loom.QueueOnMainThread(() =>
        {
            JulietLogger.Info(TAG,"Start LoadGetAllEvents ");
            JulietLogger.Info(TAG, _routeReserve.ReadUrlReserve(APIPath.GetAllEvents));
            _juliet.Request
            .Common()
            .SetURL(_routeReserve.ReadUrlReserve(APIPath.GetAllEvents),MethodType.GET)
            .Send(SuccessCallback,FailCallback ?? OnRequestFailed);
        });
    }

    /// <summary>
    /// Same pattern as `LoadGetAllEvents`, using the news route.
    /// </summary>
    public void LoadGetAllNews(Action<string> SuccessCallback=null, Action<string> FailCallback=null)
    {
        Loom.QueueOnMainThread(() =>
        {
            JulietLogger.Info(TAG,"Start NewsAll ");
            JulietLogger.Info(TAG, _routeReserve.ReadUrlReserve(APIPath.NewsAll));
            _juliet.Request
                .Common()
                .SetURL(_routeReserve.ReadUrlReserve(APIPath.NewsAll),MethodType.GET)
                .Send(SuccessCallback,FailCallback ?? OnRequestFailed);
        });
    }

    /// <summary>
    /// Builds the query from the stored credential, for example `?exe_id=abc&amp;event_id=3`, and
    /// appends it to the route without escaping the values.
    /// </summary>
    public void GetItemCodeHistory(Action<string> SuccessCallback=null, Action<string> FailCallback=null)
    {
        Loom.QueueOnMainThread(() =>
        {
            string queryParameter = "?exe_id=" + Credential.EXEID + "&event_id=" + Credential.EVENTID;
            JulietLogger.Info(TAG, "Start ItemCodeHistory ");
            JulietLogger.Info(TAG, _routeReserve.ReadUrlReserve(APIPath.ItemCodeHistory)+queryParameter);
            _juliet.Request
                .Common()
                .SetURL(_routeReserve.ReadUrlReserve(APIPath.ItemCodeHistory)+queryParameter,MethodType.GET)
                .Send(SuccessCallback,FailCallback ?? OnRequestFailed);
        });
    }

    /// <summary>
    /// Appends `?event=` plus the current event id, for example `?event=3`.
    /// </summary>
    public void GetAllStamp(Action<string> SuccessCallback=null, Action<string> FailCallback=null)
    {
        Loom.QueueOnMainThread(() =>
        {
            JulietLogger.Info(TAG, "Start GetAllStamps ");
            JulietLogger.Info(TAG,_routeReserve.ReadUrlReserve(APIPath.GetAllStamps)+"?event="+Credential.EVENTID);
            _juliet.Request
                .Common()
                .SetURL(_routeReserve.ReadUrlReserve(APIPath.GetAllStamps)+"?event="+Credential.EVENTID,MethodType.GET)
                .Send(SuccessCallback,FailCallback ?? OnRequestFailed);
        });
    }

    /// <summary>
    /// Appends the event id as a path segment, for example route + "/3".
    /// </summary>
    public void GetEventDetails(int eventID,Action<string> SuccessCallback=null, Action<string> FailCallback=null)
    {
        Loom.QueueOnMainThread(() =>
        {
            JulietLogger.Info(TAG,"Start GetEventDetails ");
            JulietLogger.Info(TAG,_routeReserve.ReadUrlReserve(APIPath.GetEventDetails)+"/"+eventID);
            _juliet.Request
                .Common()
                .SetURL(_routeReserve.ReadUrlReserve(APIPath.GetEventDetails)+"/"+eventID,MethodType.GET)
                .Send(SuccessCallback,FailCallback ?? OnRequestFailed);
        });
    }

    /// <summary>
    /// Reuses the event details route and adds "/booth", for example route + "/3/booth".
    /// </summary>
    public void GetBoothDetails(int eventID,Action<string> successCallback=null, Action<string> failCallback=null)
    {
        Loom.QueueOnMainThread(() =>
        {
            JulietLogger.Info(TAG, "Start GetBoothDetails");
            JulietLogger.Info(TAG,_routeReserve.ReadUrlReserve(APIPath.GetEventDetails)+"/"+eventID+"/booth");
            _juliet.Request
                .Common()
                .SetURL(_routeReserve.ReadUrlReserve(APIPath.GetEventDetails)+"/"+eventID+"/booth",MethodType.GET)
                .Send(successCallback, failCallback ?? OnRequestFailed);
        });
    }

    /// <summary>
    /// Field names become the JSON keys, so renaming them changes what the server receives.
    /// </summary>
    [Serializable]
    public struct GetGachaponFormat
    {
        public int event_id;
        public int game_id;
    }
    
    /// <summary>
    /// The callback parameters are not invoked; the result comes back only through the returned
    /// task, and it is null when the status is not 200.
    /// </summary>
    public async Task<ResponseGachapon> GetItemGachapon(int gameId,ItemCodeRedeem SuccessCallback=null, Action<string> FailCallback=null)
    {
        JulietLogger.Info(TAG, "Start Get Item Gacha ");
        var url = _routeReserve.ReadUrlReserve(APIPath.GetGachaCodeRedeem);
        // With event 3 and game 12 this serialises to `{"event_id":3,"game_id":12}`.
        var data = new GetGachaponFormat{
            event_id = Credential.EVENTID,
            game_id = gameId
        };
        var json = JsonUtility.ToJson(data);
        var response = await _api.RequestPost(url, json);
        ResponseGachapon gachapon = null;
        // Compares the integer `StatusCodeItemRedeem` rather than the `HttpStatusCode` used by the
        // other async methods.
        if (response.StatusCodeItemRedeem == 200)
        {
            gachapon = JsonUtility.FromJson<ResponseGachapon>(response.Data);
        }
        else
        {   
            UnityMainThreadDispatcher.Instance().Enqueue(() =>
            {
                UIController.Instance.OnRedeemItemCodeFailed(response.StatusCodeItemRedeem);
            });
        }
        return gachapon;
    }
    
    /// <summary>
    /// Body sent to the v2 login route: the stored exe id doubles as the username, alongside the
    /// stored refresh token.
    /// </summary>
    [Serializable]
    public struct RefreshTokenFormat
    {
        public string username;
        public string refreshToken;
    }
    
    /// <summary>
    /// Needs `User.Profile` already loaded, since both fields come from it; the return value is
    /// null on any non-200 status.
    /// </summary>
    public async Task<ResponseLogin> RefreshTokenLogin(ResponseLogin SuccessCallback=null, Action<string> FailCallback=null)
    {
        JulietLogger.Info(TAG, "REFRESH TOKEN ");
        var url = _route.ReadUrl(APIPath.LoginV2);
        var data = new RefreshTokenFormat
        {
            username = User.Profile.ExeId,
            refreshToken = User.Profile.RefreshToken
        };
        var json = JsonUtility.ToJson(data);
        // Goes through the dedicated login call with null as its third argument, not the generic
        // POST.
        var response = await _api.RequestLogin(url, json,null);
        ResponseLogin login = null;
        if (response.StatusCodeItemRedeem == 200)
        {
            login = JsonUtility.FromJson<ResponseLogin>(response.Data);
        }
        else
        {
            // Fires the UI's generic failure handler with no message body.
            UnityMainThreadDispatcher.Instance().Enqueue(() => UIController.Instance.OnRequestFailed(null));
        }
        return login;
    }
    
    /// <summary>
    /// Adds no separator before the event id, so the reserve route must already end with one; event
    /// 3 gives route + "3/games".
    /// </summary>
    public void GetAllGames(Action<string> successCallback=null,Action<string> failCallback=null)
    {
        Loom.QueueOnMainThread(() =>
        {
           JulietLogger.Info(TAG,"Start GET ALL GAMES");
            var url = _routeReserve.ReadUrlReserve(APIPath.GetAllGamesByEvent) + Credential.EVENTID + "/games";
           JulietLogger.Info(TAG,url);
            _juliet.Request
                .Common()
                .SetURL(url,MethodType.GET)
                .Send(successCallback,failCallback ?? OnRequestFailed);
        });
    }

    /// <summary>
    /// Appends "/" and the game id to the game details route.
    /// </summary>
    public void GetGameDetails(int gameid,Action<string> successCallback=null, Action<string>failCallback=null)
    {
        Loom.QueueOnMainThread(() =>
        {
            _juliet.Request
                .Common()
                .SetURL(_routeReserve.ReadUrlReserve(APIPath.GetAllGamesDetails) +"/"+ gameid,MethodType.GET)
                .Send(successCallback,failCallback ?? OnRequestFailed);
        });
    }

    #region Accessor(JulietAPI to Game)

    /// <summary>
    /// Parses the raw login reply and hands it to `LoginCallback`.
    /// </summary>
    public void OnLogin(string result)
    {
        var login = JsonUtility.FromJson<ResponseLogin>(result);
        LoginCallback?.Invoke(login);
    }
    
    /// <summary>
    /// A reply with a body is treated as a fresh login and goes to `LoginCallback`; a null reply
    /// fires `ValidateLoginCallback` instead.
    /// </summary>
    public void OnValidateLogin(string result=null)
    {
        if (result!=null)
        {
            var login = JsonUtility.FromJson<ResponseLogin>(result);
            LoginCallback?.Invoke(login);
        }
        else
        {
            ValidateLoginCallback?.Invoke();
        }

    }

    public void OnLogout()
    {
        LogoutCallback?.Invoke();
    }

    /// <summary>
    /// Success on Get Config
    /// </summary>
    /// <param name="result"></param>
    public void OnGetConfig(string result)
    {
        // Wraps the body under `AppConfig` so `JsonUtility` can fill that field of
        // `ResponseAppConfig`.
        var json = "{ \"AppConfig\":" + result + "}";
        var appConfig = JsonUtility.FromJson<ResponseAppConfig>(json);
        AppConfigCallback?.Invoke(appConfig);
    }
    
    /// <summary>
    /// Guards null so a failure without a body still reaches `LoginFailCallback`, with a null
    /// error.
    /// </summary>
    public void OnLoginFailed(string result=null)
    {
        ResponseMessage error = null;
        if (result != null)
        {
            error = JsonUtility.FromJson<ResponseMessage>(result);
        }
        LoginFailCallback?.Invoke(error);
    }
    /// <summary>
    /// Used as the fallback failure callback by most requests in this class; it parses `result`
    /// with no null check.
    /// </summary>
    public void OnRequestFailed(string result=null)
    {
        var error = JsonUtility.FromJson<ResponseMessage>(result);
        RequestFailCallback?.Invoke(error);
    }

    /// <summary>
    /// Default failure handler for `RedeemItemCodeUWR`; parses the body and forwards it to
    /// `RedeemItemCodeFailCallback`.
    /// </summary>
    public void OnRedeemItemCodeFailed(string result=null)
    {
        var error = JsonUtility.FromJson<ResponseMessage>(result);
        RedeemItemCodeFailCallback?.Invoke(error);
    }
    
    #endregion

    /// <summary>
    /// Signature of `LoginCallback`, which both the login and validate paths invoke with the parsed
    /// reply.
    /// </summary>
    public delegate void LoginHandle(ResponseLogin login);
    public delegate void ValidateLoginHandle();
    public delegate void LogoutHandle();
    public delegate void AppConfigHandle(ResponseAppConfig config);
    /// <summary>
    /// Shared by the login, generic and redeem failure callbacks; the argument may be null when a
    /// login failure has no body.
    /// </summary>
    public delegate void RequestHandle(ResponseMessage response);
    
    /// <summary>
    /// Carries only the HTTP status code, with no body.
    /// </summary>
    public delegate void ApiRequestHandle(HttpStatusCode code);
}
