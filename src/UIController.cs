/*
 * Serves as the central page and flow controller for an event app with bingo rounds, stamps, news,
 * item-code history and a reward opener. Awake finds each page component among the children and
 * subscribes the failure and success handlers to GameController and SocketIOManager callbacks,
 * then starts GameController. Most handlers pass their body to Loom.RunAsync and then
 * Loom.QueueOnMainThread. They call a GameController request, parse the JSON reply with
 * JsonUtility, store results in the static User.UserAndServerBoard or in Credential flags, and
 * finish with SwitchPage. The isProcessing flag serves as a re-entry guard: several handlers
 * refuse to start while it is set, and the completion, failure and disconnect paths clear it.
 * Bingo play runs from round list to round selection, then game selection, then StartGameUWR or
 * StartGame, which connect the socket and render the board.
 */
using Juliet;
using System;
using System.Collections;
using System.Net;
using UnityEngine;

/// <summary>
/// SwitchPage, OpenPage, popup, EnableLoading, DisableLoading, Pages, CurrentPage and IsChildPage
/// are used here without being declared, so they come from the PageController base chain.
/// </summary>
public class UIController : PageController, IListener
{
    // singleton
    private static UIController _instance;

    private const string TAG = "UIController";

    /// <summary>
    /// The page fields are public, but Awake overwrites each of them (except TutorialDialog) with
    /// GetComponentInChildren, so inspector values for these fields are replaced. A page found on
    /// no active child leaves its field null.
    /// </summary>
    public UILoginPage UILoginPage;
    public UIHomePage UIHomePage;
    public UIGamePage UIGamePage;
    public UIRoundPage UIRoundPage;
    public UIGamePlayPage UIGamePlayPage;
    public UIHistoryPage UIHistoryPage;
    public UINewsPage UINewsPage;
    public UIMenuPage UIMenuPage;
    public UIItemCodeHistoryPage UIItemCodeHistoryPage;
    public UIStampPage UIStampPage;
    public UIMapPage UIMapPage;
    public UIMissionPage UIMissionPage;
    public UISelectGameRewardPage UISelectGameRewardPage;
    public UIOpenReward UIOpenReward;
    /// <summary>
    /// TutorialDialog is not looked up in Awake, so it must be assigned in the inspector before
    /// OnClickDialogTotorial runs.
    /// </summary>
    public DialogToggle TutorialDialog;

    /// <summary>
    /// Serves as the re-entry guard that handlers check before starting a request. It is written
    /// both through ToggleProcessState and directly in several failure and start paths.
    /// </summary>
    public bool isProcessing;

    private Swipe sw = new Swipe();

    public static UIController Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// The order matters. _instance is set first, then the callback subscriptions, and only then
    /// GameController.Instance.Init(), so any callback raised during Init already reaches these
    /// handlers. GameController.Instance and SocketIOManager.Instance must already exist here,
    /// because both are dereferenced.
    /// </summary>
    private void Awake()
    {

        JulietLogger.Info(TAG, "UIController Init!");
        _instance = this;

        UILoginPage = GetComponentInChildren<UILoginPage>();
        UIHomePage = GetComponentInChildren<UIHomePage>();
        UIGamePage = GetComponentInChildren<UIGamePage>();
        UIRoundPage = GetComponentInChildren<UIRoundPage>();
        UIGamePlayPage = GetComponentInChildren<UIGamePlayPage>();
        UIHistoryPage = GetComponentInChildren<UIHistoryPage>();
        UINewsPage = GetComponentInChildren<UINewsPage>();
        UIMenuPage = GetComponentInChildren<UIMenuPage>();
        UIItemCodeHistoryPage = GetComponentInChildren<UIItemCodeHistoryPage>();
        UIStampPage = GetComponentInChildren<UIStampPage>();
        UIMapPage = GetComponentInChildren<UIMapPage>();
        UIMissionPage = GetComponentInChildren<UIMissionPage>();
        UISelectGameRewardPage = GetComponentInChildren<UISelectGameRewardPage>();
        UIOpenReward = GetComponentInChildren<UIOpenReward>();

        GameController.Instance.LoginCallback += OnLogin;
        GameController.Instance.LogoutCallback += OnLogout;
        GameController.Instance.ValidateLoginCallback += OnValidateLogin;
        GameController.Instance.AppConfigCallback += OnGetAppConfig;
        GameController.Instance.LoginFailCallback += OnLoginFailed;
        GameController.Instance.RequestFailCallback += OnRequestFailed;
        // This subscribes the ResponseMessage overload spelled OnReedemItemCodeFailed, not either
        // OnRedeemItemCodeFailed overload.
        GameController.Instance.RedeemItemCodeFailCallback += OnReedemItemCodeFailed;
        GameController.Instance.ApiRequestFailCallback += OnApiRequestFailed;
        GameController.Instance.ApiCreateBoardFailCallback += OnApiCreateBoardFailed;
        // EndRound events from the socket go to OnEndRound, which runs directly in the callback
        // without any Loom scheduling.
        SocketIOManager.Instance.EndRoundCallback += OnEndRound;

        GameController.Instance.Init();
        // Clears the guard so that the first user action after start-up is never blocked.
        ToggleProcessState(false);
    }

    /// <summary>
    /// Handles a successful login. It saves the profile, marks the session alive, applies
    /// permissions and config, fills the menu profile, and then moves to the home page with the
    /// guard cleared and loading hidden.
    /// </summary>
    public void OnLogin(ResponseLogin login)
    {
        JulietLogger.Info(TAG, "OnLogin");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                // User.tmpExeId is the username that OnClickLoginButton stored just before calling
                // GameController.Login, so the profile is saved under that id.
                Credential.SaveProfile(User.tmpExeId, login);
                Credential.SaveIsAlive(1);

                GameController.Instance.SetAppPermission();
                AppCache.Instance.CheckAppConfig();

                // User.Profile.ExeId is read after SaveProfile has run in the same step.
                UIMenuPage.SetUserProfile(User.Profile.ExeId);

                SwitchPage(UIHomePage, UIMenuPage.OnPageSwitchCallback, Content.EnableLogo, true);
                DisableLoading();

                ToggleProcessState(false);
            });
        });
    }

    /// <summary>
    /// Uses OpenPage, so unlike the SwitchPage calls it passes no menu callback and no content
    /// mode.
    /// </summary>
    public void GoHome()
    {
        OpenPage(UIHomePage);
    }

    /// <summary>
    /// Handles a login validated from a stored session. It does not save a profile the way OnLogin
    /// does, and it also starts the LoadInitData chain of events, news and event details before
    /// showing the home page.
    /// </summary>
    public void OnValidateLogin()
    {
        JulietLogger.Info(TAG, "OnValidateLogin");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {

                UIMenuPage.SetUserProfile(User.Profile.ExeId);
                // LoadInitData schedules its own requests through Loom, so the home page switch
                // below does not wait for them to finish.
                Instance.LoadInitData();
                SwitchPage(UIHomePage, UIMenuPage.OnPageSwitchCallback, Content.EnableLogo, true);
                DisableLoading();

                ToggleProcessState(false);
            });
        });
    }

    /// <summary>
    /// Handles a completed logout by hiding loading, clearing the guard (set by
    /// OnClickSignoutButton), and opening the login page through BackToLoginView.
    /// </summary>
    public void OnLogout()
    {
        JulietLogger.Info(TAG, "OnLogout");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                DisableLoading();
                ToggleProcessState(false);
                BackToLoginView();
            });
        });
    }

    /// <summary>
    /// Works as the dismiss action of the Unauthorized alerts in OnApiRequestFailed and
    /// OnApiCreateBoardFailed. Unlike SwitchUILoginPage, it deletes the stored profile first and
    /// switches with a null menu callback.
    /// </summary>
    public void OnUserExpire()
    {
        JulietLogger.Info(TAG, "OnUserExpire");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                User.DeleteProfile();
                SwitchPage(UILoginPage, null, Content.Disable, true);
                DisableLoading();

                ToggleProcessState(false);
            });
        });
    }

    /// <summary>
    /// Passes the same two AppConfig flags to both the home page and the menu page, so both stay in
    /// step. res and res.AppConfig must be non-null.
    /// </summary>
    public void OnGetAppConfig(ResponseAppConfig res)
    {
        JulietLogger.Info(TAG, "OnGetAppConfig");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                UIHomePage.ToggleEvent(res.AppConfig.EnableBingo, res.AppConfig.EnableStamper);
                UIMenuPage.ToggleEvent(res.AppConfig.EnableBingo, res.AppConfig.EnableStamper);
            });
        });
    }

    /// <summary>
    /// Maps an HTTP status to an alert and to the action taken when the alert is dismissed, after
    /// clearing the guard and loading.
    /// </summary>
    public void OnApiRequestFailed(HttpStatusCode code)
    {
        JulietLogger.Info(TAG, "OnApiRequestFailed");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                isProcessing = false;

                DisableLoading();

                // Unauthorized dismisses to OnUserExpire, which deletes the profile.
                // RequestTimeout and InternalServerError dismiss to SwitchUILoginPage, which keeps
                // the profile. Any other code, such as NotFound, falls to the default and
                // dismisses to OnCloseDialogWithNoMoreAction, which leaves the current page in
                // place.
                switch (code)
                {
                    case HttpStatusCode.Unauthorized:
                        popup.Alert(PopupStatus.Single, "ไอดีหมดอายุการใช้งาน กรุณาเข้าสู่ระบบใหม่อีกครั้ง", OnUserExpire);
                        break;
                    case HttpStatusCode.RequestTimeout:
                        popup.Alert(PopupStatus.Single, "เกิดปัญหากับการเชื่อมต่อ", SwitchUILoginPage);
                        break;
                    case HttpStatusCode.InternalServerError:
                        popup.Alert(PopupStatus.Single, "เกิดปัญหาในการเชื่อมต่อ", SwitchUILoginPage);
                        break;
                    default:
                        popup.Alert(PopupStatus.Single, "เกิดข้อผิดพลาดขึ้น ลองใหม่อีกครั้ง", OnCloseDialogWithNoMoreAction);
                        break;
                }
            });
        });
    }

    /// <summary>
    /// Every branch ends on the login page. A null res switches there at once without an alert, and
    /// a non-null res first shows an alert chosen by its Status.
    /// </summary>
    public void OnLoginFailed(ResponseMessage res = null)
    {
        JulietLogger.Info(TAG, "OnLoginFailed");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                if (res == null)
                {
                    SwitchUILoginPage();
                }
                else
                {
                    switch (res.Status)
                    {
                        case StatusCode.BAD_REQUEST:
                            popup.Alert(PopupStatus.Single, "ไม่พบไอดีสำหรับใช้งาน", SwitchUILoginPage);
                            break;
                        case StatusCode.UNAUTHORIZED:
                            popup.Alert(PopupStatus.Single, "Username หรือ Password ผิด", SwitchUILoginPage);
                            break;
                        case StatusCode.INTERNAL_ERROR:
                            popup.Alert(PopupStatus.Single, "เกิดปัญหาในการเชื่อมต่อ", SwitchUILoginPage);
                            break;
                        default:
                            popup.Alert(PopupStatus.Single, "เกิดข้อผิดพลาดขึ้น ลองใหม่อีกครั้ง", SwitchUILoginPage);
                            break;
                    }
                }

                // These run after the alert has been raised, whichever branch ran, so loading and
                // the guard are cleared even though the page switch waits for the alert to be
                // dismissed.
                DisableLoading();
                ToggleProcessState(false);
            });
        });
    }

    /// <summary>
    /// Reads res.Status directly, so it is meant for callers that pass a response. UNAUTHORIZED and
    /// NETWORK_FAIL dismiss to the login page, and every other status only closes the dialog.
    /// </summary>
    public void OnRequestFailed(ResponseMessage res = null)
    {
        JulietLogger.Info(TAG, "OnRequestFailed");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                isProcessing = false;
                DisableLoading();

                switch (res.Status)
                {
                    case StatusCode.UNAUTHORIZED:
                        popup.Alert(PopupStatus.Single, "ไอดีหมดอายุการใช้งาน กรุณาเข้าสู่ระบบใหม่อีกครั้ง", SwitchUILoginPage);
                        break;
                    case StatusCode.NETWORK_FAIL:
                        popup.Alert(PopupStatus.Single, "เกิดปัญหากับการเชื่อมต่อ", SwitchUILoginPage);
                        break;
                    default:
                        popup.Alert(PopupStatus.Single, "เกิดข้อผิดพลาดขึ้น ลองใหม่อีกครั้ง", OnCloseDialogWithNoMoreAction);
                        break;
                }
            });
        });
    }

    /// <summary>
    /// Handles redeem failures identified by an integer code. 4402 and 4403 each get their own
    /// alert, and all other codes get a generic one. Every branch dismisses to
    /// OnClickToRetryButton, which returns to the home page.
    /// </summary>
    public void OnRedeemItemCodeFailed(int code)
    {
        JulietLogger.Info(TAG, "OnReedemItemCodeFailed");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                isProcessing = false;
                DisableLoading();

                switch (code)
                {
                    case 4402:
                        popup.Alert(PopupStatus.Single, "วันนี้คุณรับ ไอเทมไปแล้ว!", OnClickToRetryButton);
                        break;
                    case 4403:
                        popup.Alert(PopupStatus.Single, "ITEM CODE หมด", OnClickToRetryButton);
                        break;
                    default:
                        popup.Alert(PopupStatus.Single, "เกิดข้อผิดพลาดขึ้น ลองใหม่อีกครั้ง", OnClickToRetryButton);
                        break;
                }
            });
        });
    }

    /// <summary>
    /// Handles redeem failures identified by an HTTP status. Only Unauthorized has a dismiss
    /// action, which leads to the login page. The NoContent and default alerts pass no callback, so
    /// closing them leaves the page as it is.
    /// </summary>
    public void OnRedeemItemCodeFailed(HttpStatusCode code)
    {
        JulietLogger.Info(TAG, "OnReedemItemCodeFailed");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                isProcessing = false;
                DisableLoading();

                switch (code)
                {
                    case HttpStatusCode.Unauthorized:
                        popup.Alert(PopupStatus.Single, "ไอดีหมดอายุการใช้งาน กรุณาเข้าสู่ระบบใหม่อีกครั้ง", SwitchUILoginPage);
                        break;
                    case HttpStatusCode.NoContent:
                        popup.Alert(PopupStatus.Single, "ITEM CODE หมด");
                        break;
                    default:
                        popup.Alert(PopupStatus.Single, "เกิดข้อผิดพลาดขึ้น ลองใหม่อีกครั้ง");
                        break;
                }
            });
        });
    }

    /// <summary>
    /// This is the redeem-failure overload that Awake subscribes. It uses the same status mapping
    /// as OnRequestFailed: UNAUTHORIZED and NETWORK_FAIL lead to login, and anything else only
    /// closes the dialog.
    /// </summary>
    public void OnReedemItemCodeFailed(ResponseMessage res = null)
    {
        JulietLogger.Info(TAG, "OnReedemItemCodeFailed");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                isProcessing = false;
                DisableLoading();

                switch (res.Status)
                {
                    case StatusCode.UNAUTHORIZED:
                        popup.Alert(PopupStatus.Single, "ไอดีหมดอายุการใช้งาน กรุณาเข้าสู่ระบบใหม่อีกครั้ง", SwitchUILoginPage);
                        break;
                    case StatusCode.NETWORK_FAIL:
                        popup.Alert(PopupStatus.Single, "เกิดปัญหากับการเชื่อมต่อ", SwitchUILoginPage);
                        break;
                    default:
                        popup.Alert(PopupStatus.Single, "เกิดข้อผิดพลาดขึ้น ลองใหม่อีกครั้ง", OnCloseDialogWithNoMoreAction);
                        break;
                }
            });
        });
    }

    /// <summary>
    /// Maps board-creation HTTP failures. Unauthorized expires the user. NoContent gets its own
    /// alert, BadRequest and InternalServerError share one, and all three have no follow-up action.
    /// Every other code shows an alert that closes through OnCloseCreateBoardFail.
    /// </summary>
    public void OnApiCreateBoardFailed(HttpStatusCode code)
    {
        JulietLogger.Info(TAG, "OnApiCreateBoardFailed");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                isProcessing = false;

                DisableLoading();

                switch (code)
                {
                    case HttpStatusCode.Unauthorized:
                        popup.Alert(PopupStatus.Single, "ไอดีหมดอายุการใช้งาน กรุณาเข้าสู่ระบบใหม่อีกครั้ง", OnUserExpire);
                        break;
                    case HttpStatusCode.NoContent:
                        popup.Alert(PopupStatus.Single, "ไม่พบข้อมูล");
                        break;
                    case HttpStatusCode.BadRequest:
                    case HttpStatusCode.InternalServerError:
                        popup.Alert(PopupStatus.Single, "เกิดปัญหาในการเชื่อมต่อ");
                        break;
                    default:
                        popup.Alert(PopupStatus.Single, "กิจกรรมสิ้นสุดแล้ว", OnCloseCreateBoardFail);
                        break;
                }
            });
        });
    }

    /// <summary>
    /// Serves as an alert dismiss callback in the failure handlers. Unlike OnUserExpire, it keeps
    /// the stored profile and passes the menu's page-switch callback.
    /// </summary>
    private void SwitchUILoginPage()
    {
        JulietLogger.Info(TAG, "SwitchUILoginPage");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                SwitchPage(UILoginPage, UIMenuPage.OnPageSwitchCallback, Content.Disable, true);
            });
        });
    }

    /// <summary>
    /// This is the single setter for isProcessing. It does nothing besides assign the value.
    /// </summary>
    public void ToggleProcessState(bool state)
    {
        isProcessing = state;
    }

    /// <summary>
    /// Hides loading and leaves the current page in place. It is used when an error alert needs no
    /// navigation afterwards.
    /// </summary>
    public void OnCloseDialogWithNoMoreAction()
    {
        JulietLogger.Info(TAG, "OnCloseDialogWithNoMoreAction");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                DisableLoading();
            });
        });
    }

    /// <summary>
    /// Has the same effect as OnCloseDialogWithNoMoreAction but does not log.
    /// </summary>
    public void OnCloseCreateBoardFail()
    {
        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                DisableLoading();

            });
        });
    }

    /// <summary>
    /// Dismiss action of the end-of-round and disconnect alerts. It tears down live play by
    /// stopping the ping loop and closing the socket, returns to the round page, and refreshes the
    /// list.
    /// </summary>
    public void OnCloseEndRound()
    {
        JulietLogger.Info(TAG, "OnCloseEndRound");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                DisableLoading();
                // Resetting socketStatus to None re-arms OnEndRound, which only reacts while the
                // status is None.
                User.GameStatus.socketStatus = SocketStatus.None;
                SocketIOManager.Instance.ws.Close();
                Loopping.Instance.isLoop = false;
                // OnRefreshRound schedules its own work through Loom, so the page switch on the
                // next line runs in this step and the round list is rebuilt after it.
                OnRefreshRound();
                SwitchPage(UIRoundPage, UIMenuPage.OnPageSwitchCallback, Content.Disable, true);
            });
        });
    }

    /// <summary>
    /// Hides loading and switches straight to the login page, passing the menu callback.
    /// </summary>
    private void OnCloseSignoutDialog()
    {
        JulietLogger.Info(TAG, "OnCloseSignoutDialog");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                DisableLoading();
                SwitchPage(UILoginPage, UIMenuPage.OnPageSwitchCallback, Content.Disable, true);
            });
        });
    }

    /// <summary>
    /// Confirm action of the sign-out alert. The return to the login page is left to OnLogout,
    /// which Awake subscribed to LogoutCallback.
    /// </summary>
    private void OnConfirmSignout()
    {
        JulietLogger.Info(TAG, "OnConfirmSignout");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                DisableLoading();
                GameController.Instance.Logout();
            });
        });
    }

    /// <summary>
    /// Connects the socket for the current round, then renders the game through Begin. When the
    /// chosen GameId differs from the game recorded on the board, UpdateBoardUWR is called first
    /// and its reply replaces the board. For example, choosing game 3 while the board says game 1
    /// updates the board, and choosing game 1 goes straight to Begin. A failed connection shows the
    /// disconnect alert instead.
    /// </summary>
    public void StartGameUWR()
    {
        JulietLogger.Info(TAG, "StartGameUWR");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                bool alreadyConnect = SocketIOManager.Instance.ConnectSocket(User.UserAndServerBoard.Round.id);

                if (alreadyConnect)
                {
                    if (User.UserAndServerBoard.GameId != User.UserAndServerBoard.Board.data.game)
                    {
                        GameController.Instance.UpdateBoardUWR(User.UserAndServerBoard.Round.id, User.UserAndServerBoard.GameId, User.Profile.ExeId,
                    (resultBoard) =>
                    {
                        ResponseBoard responseBoard = JsonUtility.FromJson<ResponseBoard>(resultBoard);
                        User.UserAndServerBoard.Board = responseBoard;
                        // Begin reads User.UserAndServerBoard.Board, so the updated board must be
                        // stored before this call.
                        Begin();
                    },
                        null);

                    }
                    else
                    {
                        Begin();
                    }
                } else
                {
                    SocketServerDisconnect();
                }
            });
        });
    }

    /// <summary>
    /// Renders the stored board and drawn numbers, then checks IsDiamond against the items the page
    /// holds after that rendering. On a match it opens the dialog and alert. Otherwise it clears
    /// the page content. Unlike Rebegin, it never sends Ws_Bingo. It ends by starting the ping
    /// loop, switching to the game-play page, hiding loading and clearing the guard.
    /// </summary>
    private void Begin()
    {
        UIGamePlayPage.SetBoard(User.UserAndServerBoard.Board.data.data);
        UIGamePlayPage.SetDrawNumber(User.UserAndServerBoard.DrawedNumbers.data);

        print("BEGIN STATN1");
        if (User.UserAndServerBoard.IsDiamond(UIGamePlayPage.GetBingoItems()))
        {
            UIGamePlayPage.DialogToggle(true);
            UIGamePlayPage.ShinyEffect(false);
            popup.Alert(PopupStatus.Single, "คุณ BINGO แล้ว", null);
        }
        else
        {
            UIGamePlayPage.ClearContent();
        }

        UIGamePlayPage.ActiveReboardButton(false);
        Loopping.Instance.StartPing();

        SwitchPage(UIGamePlayPage, UIMenuPage.OnPageSwitchCallback, Content.EnableBack, true);
        DisableLoading();
        ToggleProcessState(false);
    }

    /// <summary>
    /// Awaited-task counterpart of StartGameUWR. When the chosen game differs from the board's
    /// game, it awaits UpdateBoard, and a null reply returns without touching the UI. Otherwise it
    /// connects the socket and queues ShowGamePlayPage on the main thread.
    /// </summary>
    private void StartGame()
    {
        Loom.RunAsync(async () =>
        {
            if (User.UserAndServerBoard.GameId != User.UserAndServerBoard.Board.data.game)
            {
                ResponseBoard responseBoard = await GameController.Instance.UpdateBoard(User.UserAndServerBoard.Round.id, User.UserAndServerBoard.GameId, User.Profile.ExeId);
                if (responseBoard == null) return;
            }

            SocketIOManager.Instance.ConnectSocket(User.UserAndServerBoard.Round.id);
            Loom.QueueOnMainThread(ShowGamePlayPage);
        });
        // This runs as soon as the work is handed to Loom.RunAsync, so the guard is cleared before
        // the board update and the socket connect take place.
        isProcessing = false;
    }
    /*
    * ============ Events =============
    */
    public void OnClickHomeButton()
    {
        // Shows and hides loading within the same queued step around the switch to home with the
        // logo.
        JulietLogger.Info(TAG, "OnClickHomeButton");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                EnableLoading();
                SwitchPage(UIHomePage, UIMenuPage.OnPageSwitchCallback, Content.EnableLogo, true);
                DisableLoading();
            });
        });
    }

    /// <summary>
    /// Dismiss action of the redeem-failure alerts. It returns to the home page with
    /// Content.Disable rather than with the logo.
    /// </summary>
    public void OnClickToRetryButton()
    {
        JulietLogger.Info(TAG, "OnClickToRetryButton");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                EnableLoading();
                SwitchPage(UIHomePage, UIMenuPage.OnPageSwitchCallback, Content.Disable, true);
                DisableLoading();
            });
        });
    }

    /// <summary>
    /// Validates input synchronously before anything is scheduled. An empty or null username or
    /// password shows an alert and returns without setting the guard. The isProcessing check runs
    /// inside the queued step, so of two quick clicks only the first step to run sends a login.
    /// </summary>
    public void OnClickLoginButton()
    {
        JulietLogger.Info(TAG, "OnClickLoginButton");

        RequestLogin login = UILoginPage.GetData();
        if (string.IsNullOrEmpty(login.username))
        {
            popup.Alert(PopupStatus.Single, "กรุณากรอก EXE ID");
            return;
        }

        if (string.IsNullOrEmpty(login.password))
        {
            popup.Alert(PopupStatus.Single, "กรุณากรอกรหัสผ่าน");
            return;
        }

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                if (isProcessing) return;

                ToggleProcessState(true);
                EnableLoading();

                // Stores the username so that OnLogin can save the profile under it when the login
                // succeeds.
                User.tmpExeId = login.username;
                GameController.Instance.Login(login);
            });
        });
    }

    /// <summary>
    /// Forwards to GameController.Signup on the main thread and does not touch loading or the
    /// guard.
    /// </summary>
    public void OnClickSignupButton()
    {
        JulietLogger.Info(TAG, "OnClickSignupButton");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                GameController.Instance.Signup();
            });
        });
    }

    /// <summary>
    /// Forwards to GameController.ForgotPassword on the main thread and does not touch loading or
    /// the guard.
    /// </summary>
    public void OnClickForgotPasswordButton()
    {
        JulietLogger.Info(TAG, "OnClickForgotPasswordButton");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                GameController.Instance.ForgotPassword();
            });
        });
    }

    /// <summary>
    /// Sets the guard, closes the side menu and asks for confirmation with a two-button alert.
    /// OnConfirmSignout runs only if the user confirms, and OnLogout later clears the guard.
    /// </summary>
    public void OnClickSignoutButton()
    {
        JulietLogger.Info(TAG, "OnClickSignoutButton");
        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                ToggleProcessState(true);
                UIMenuPage.Swipe();
                popup.Alert(PopupStatus.Multiple, "ยืนยันการออกจากระบบ?", OnConfirmSignout);
            });
        });
    }

    /// <summary>
    /// Goes home with the menu callback and the logo, passing false as the last SwitchPage
    /// argument, where most calls pass true.
    /// </summary>
    public void OnClickToMainHome()
    {
        JulietLogger.Info(TAG, "OnClickToMainHome");
        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                SwitchPage(UIHomePage, UIMenuPage.OnPageSwitchCallback, Content.EnableLogo, false);
            });
        });
    }

    /// <summary>
    /// Goes home without the menu page-switch callback.
    /// </summary>
    public void OnClickBackFromHistory()
    {
        JulietLogger.Info(TAG, "OnClickBackFromHistory");
        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                SwitchPage(UIHomePage, null, Content.EnableLogo, false);
            });
        });
    }

    /// <summary>
    /// Runs synchronously, without Loom. It switches to the round page with no menu callback, and
    /// it also serves as the dismiss action of the tile-click connection alert.
    /// </summary>
    public void OnBackToRound()
    {
        JulietLogger.Info(TAG, "OnBackToRound");
        SwitchPage(UIRoundPage, null, Content.Disable, true);
    }

    /// <summary>
    /// Only asks for confirmation. Leaving the game happens in ExitGameConfirm.
    /// </summary>
    public void OnBackToRound2()
    {
        popup.Alert(PopupStatus.Multiple, "ยืนยันการออกจากเกมหรือไม่?", ExitGameConfirm);
    }

    /// <summary>
    /// Leaves live play: closes the socket, stops the ping loop and returns to the round page. The
    /// close is wrapped so that an exception is only logged, and the loop stop and page switch
    /// still happen.
    /// </summary>
    public void ExitGameConfirm()
    {
        JulietLogger.Info(TAG, "OnBackToRound2");
        try
        {
            SocketIOManager.Instance.ws.Close();
        }
        catch (Exception ex)
        {
            JulietLogger.Info(TAG, ex.ToString());
        }
        Loopping.Instance.isLoop = false;
        SwitchPage(UIRoundPage, null, Content.Disable, true);

    }

    /// <summary>
    /// Builds the round list. It is guarded by isProcessing, loads all rounds, clears the page,
    /// then issues one board request per round. The page switch and guard reset sit in the rounds
    /// callback right after the board requests are issued, so they do not wait for the per-round
    /// board callbacks.
    /// </summary>
    public void OnClickBingoEventUWRButton()
    {
        JulietLogger.Info(TAG, "OnClickBingoEventUWRButton");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                if (isProcessing) return;

                ToggleProcessState(true);
                EnableLoading();
                UIRoundPage.LoadDataImage();
                GameController.Instance.LoadRoundUWR((result) =>
                {
                    ResponseRound responseRound = JsonUtility.FromJson<ResponseRound>(result);
                    UIRoundPage.Clear();

                    // foreach gives each iteration its own round variable, so each board callback
                    // adds the round it was issued for.
                    foreach (Round round in responseRound.data)
                    {
                        GameController.Instance.LoadBoardUWR(round.id, User.Profile.ExeId, (resultBoard) =>
                        {
                            ResponseBoard responseBoard = JsonUtility.FromJson<ResponseBoard>(resultBoard);
                            // A round whose board already has entries gets
                            // CreateRoundCreatedBoard, and CreateRound is then called for every
                            // round regardless.
                            if (responseBoard.data.data.Count > 0)
                            {
                                UIRoundPage.CreateRoundCreatedBoard(round);
                            }
                            UIRoundPage.CreateRound(round);
                        }, null);

                    }

                    SwitchPage(UIRoundPage, UIMenuPage.OnPageSwitchCallback, Content.EnableBack, true);
                    DisableLoading();
                    ToggleProcessState(false);
                }, null);

            });
        });
    }
    /// <summary>
    /// Performs the same round-list rebuild as OnClickBingoEventUWRButton, but without the
    /// isProcessing check, the image load or a page switch. OnCloseEndRound uses it to refresh the
    /// list it has just switched to.
    /// </summary>
    public void OnRefreshRound()
    {
        JulietLogger.Info(TAG, "OnRefreshRound");
        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                ToggleProcessState(true);
                EnableLoading();
                GameController.Instance.LoadRoundUWR((result) =>
                {
                    ResponseRound responseRound = JsonUtility.FromJson<ResponseRound>(result);
                    UIRoundPage.Clear();

                    foreach (Round round in responseRound.data)
                    {
                        GameController.Instance.LoadBoardUWR(round.id, User.Profile.ExeId, (resultBoard) =>
                        {
                            ResponseBoard responseBoard = JsonUtility.FromJson<ResponseBoard>(resultBoard);
                            if (responseBoard.data.data.Count > 0)
                            {
                                UIRoundPage.CreateRoundCreatedBoard(round);
                            }
                            UIRoundPage.CreateRound(round);
                        }, null);

                    }
                    DisableLoading();
                    ToggleProcessState(false);
                }, null);

            });
        });
    }

    /// <summary>
    /// Awaited-task version of the round list. A null round reply stops silently. Clear is queued
    /// before any entries, and boards are awaited one by one, so entries are queued in round order.
    /// A null board reply counts as no board, and each round gets exactly one of
    /// CreateRoundCreatedBoard or CreateRound. It neither shows loading nor switches pages.
    /// </summary>
    public void OnClickBingoEventButton()
    {
        JulietLogger.Info(TAG, "OnClickBingoEventButton");

        Loom.RunAsync(async () =>
        {
            ResponseRound responseRound = await GameController.Instance.LoadRound();
            if (responseRound == null)
            {
                return;
            }

            Loom.QueueOnMainThread(UIRoundPage.Clear);

            foreach (Round round in responseRound.data)
            {
                bool isBoardCreated = false;
                ResponseBoard responseBoard = await GameController.Instance.LoadBoard(round.id, User.Profile.ExeId);
                if (responseBoard != null)
                {
                    isBoardCreated = responseBoard.data.data.Count > 0;
                }

                Loom.QueueOnMainThread(() =>
                {
                    if (isBoardCreated)
                    {
                        UIRoundPage.CreateRoundCreatedBoard(round);
                    }
                    else
                    {
                        UIRoundPage.CreateRound(round);
                    }
                });
            }
        });
    }

    /// <summary>
    /// Loads the round's board and then its drawn numbers, and may refuse entry. It then stores a
    /// fresh UserAndServerBoard for the round and either starts play at once or shows the game
    /// list.
    /// </summary>
    public void OnClickSelectRoundUWRButton(Round round, bool isBoardCreated)
    {
        JulietLogger.Info(TAG, "OnClickSelectRoundUWRButton");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                ToggleProcessState(true);
                EnableLoading();

                GameController.Instance.LoadBoardUWR(round.id, User.Profile.ExeId, (result) =>
                {
                    ResponseBoard responseBoard = JsonUtility.FromJson<ResponseBoard>(result);

                    GameController.Instance.LoadDrawedNumbersUWR(round.id, (resultNumbers) =>
                    {
                        ResponseDrawedNumbers responseDrawedNumbers = JsonUtility.FromJson<ResponseDrawedNumbers>(resultNumbers);
                        JulietLogger.Info("TAG", "LoadBoardUWR" + resultNumbers);

                        int hasBoard = Credential.GetBingoHasSelectBoard(round.id);
                        JulietLogger.Info("TAG", "hasBoard" + hasBoard);
                        // The round is blocked when 7 or more numbers have been drawn and no
                        // board-selection flag was saved for it. For example, 7 drawn with flag 0
                        // shows an alert and stops, 6 drawn with flag 0 continues, and 10 drawn
                        // with flag 1 continues. OnClickSelectGame saves the flag as 1.
                        if (responseDrawedNumbers.data.Count >= 7 && hasBoard == 0)
                        {
                            Instance.popup.Alert(PopupStatus.Single, "กิจกรรมได้เริ่มแล้ว ไม่สามารถเล่นได้", null);
                            ToggleProcessState(false);
                            DisableLoading();
                            return;

                        }
                        else
                        {
                            UserAndServerBoard userBoard = new UserAndServerBoard
                            {
                                Board = responseBoard,
                                DrawedNumbers = responseDrawedNumbers
                            };
                            User.UserAndServerBoard = userBoard;
                            User.UserAndServerBoard.Round = round;
                            // GameId is taken from the board's own game, so StartGameUWR sees them
                            // equal and skips UpdateBoardUWR unless a different game is chosen
                            // later.
                            User.UserAndServerBoard.GameId = userBoard.Board.data.game;
                            User.UserAndServerBoard.UrlImageGame = userBoard.UrlImageGame;

                            // A board with entries in a round where IsServerStart is true starts
                            // play at once. Otherwise a saved selected-game flag of 1 also starts
                            // play, and only when neither holds is the game list shown with
                            // loading and the guard cleared.
                            if (userBoard.Board.data.data.Count > 0)
                            {
                                if (User.UserAndServerBoard.IsServerStart)
                                {
                                    StartGameUWR();
                                    return;
                                }
                            }


                            int hasSelectedGame = Credential.GetBingoHasSelectedGame(User.UserAndServerBoard.Round.id);
                            if (hasSelectedGame == 1)
                            {
                                StartGameUWR();
                                return;
                            }
                            else
                            {
                                SwitchPage(UIGamePage, UIMenuPage.OnPageSwitchCallback, Content.EnableBack, true);
                                UIGamePage.LoadGameList(false);
                                DisableLoading();
                                ToggleProcessState(false);
                            }

                        }
                    }, null);
                }, null);
            });
        });
    }

    /// <summary>
    /// Awaited-task counterpart of OnClickSelectRoundUWRButton. The guard check and set happen
    /// synchronously before scheduling. A null board or drawn-numbers reply hides loading and
    /// returns early. This version has no drawn-count block.
    /// </summary>
    public void OnClickSelectRoundButton(Round round, bool isBoardCreated)
    {
        JulietLogger.Info(TAG, "OnClickSelectRoundButton");

        if (isProcessing) return;
        isProcessing = true;

        EnableLoading();
        Loom.RunAsync(async () =>
        {
            ResponseBoard responseBoard = await GameController.Instance.LoadBoard(round.id, User.Profile.ExeId);
            if (responseBoard == null)
            {
                DisableLoading();
                return;
            }

            ResponseDrawedNumbers responseDrawedNumbers = await GameController.Instance.LoadDrawedNumbers(round.id);
            if (responseDrawedNumbers == null)
            {
                DisableLoading();
                return;
            }

            UserAndServerBoard userBoard = new UserAndServerBoard
            {
                Board = responseBoard,
                DrawedNumbers = responseDrawedNumbers
            };
            User.UserAndServerBoard = userBoard;
            User.UserAndServerBoard.Round = round;
            User.UserAndServerBoard.GameId = userBoard.Board.data.game;
            User.UserAndServerBoard.UrlImageGame = userBoard.UrlImageGame;

            Loom.QueueOnMainThread(() =>
            {
                if (userBoard.Board.data.data.Count > 0)
                {
                    if (User.UserAndServerBoard.IsServerStart)
                    {

                        // StartGame clears the guard itself, which is why this branch returns
                        // before the reset below.
                        StartGame();
                        return;
                    }
                }
                isProcessing = false;


                int hasSelectedGame = Credential.GetBingoHasSelectedGame(User.UserAndServerBoard.Round.id);
                if (hasSelectedGame == 1)
                {
                    StartGame();
                }
                else
                {
                    SwitchPage(UIGamePage, UIMenuPage.OnPageSwitchCallback, Content.EnableBack, true);
                    UIGamePage.LoadGameList(false);
                }

            });
        });
    }

    /// <summary>
    /// Records the chosen game id, name and image URL on the current board state and then starts
    /// play. Re-selection is refused when the server has started and the board already has entries.
    /// </summary>
    public void OnClickSelectGame(int gameId,string urlgame, string gamename)
    {
        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                if (User.UserAndServerBoard.IsServerStart && User.UserAndServerBoard.Board.data.data.Count > 0)
                {
                    Instance.popup.Alert(PopupStatus.Single, "กิจกรรมได้เริ่มแล้ว ไม่สามารถเลือกเกมใหม่ได้", null);
                    return;

                }
                ToggleProcessState(true);
                User.UserAndServerBoard.GameId = gameId;
                User.UserAndServerBoard.GameName = gamename;
                User.UserAndServerBoard.UrlImageGame = urlgame;
                JulietLogger.Info(TAG, "OnClickStartGameUWRButton");
                EnableLoading();
                // With no board yet, a board is created and the drawn numbers are loaded. Only the
                // new board is copied into User.UserAndServerBoard, and the drawn numbers already
                // stored at round selection stay in use.
                if (User.UserAndServerBoard.Board.data.data.Count == 0)
                {
                    GameController.Instance.CreateBoardUWR(User.UserAndServerBoard.Round.id, User.UserAndServerBoard.GameId, User.Profile.ExeId, (result) =>
                    {
                        ResponseBoard responseBoard = JsonUtility.FromJson<ResponseBoard>(result);

                        GameController.Instance.LoadDrawedNumbersUWR(User.UserAndServerBoard.Round.id, (resultNumbers) =>
                        {
                            ResponseDrawedNumbers responseDrawedNumbers = JsonUtility.FromJson<ResponseDrawedNumbers>(resultNumbers);
                            UserAndServerBoard userBoard = new UserAndServerBoard
                            {
                                Board = responseBoard,
                                DrawedNumbers = responseDrawedNumbers
                            };
                            User.UserAndServerBoard.Board = userBoard.Board;
                            // Saving both flags as 1 means a later OnClickSelectRoundUWRButton for
                            // this round bypasses the drawn-count block and goes straight to
                            // StartGameUWR instead of the game list.
                            Credential.SaveBingoHasSelectBoard(User.UserAndServerBoard.Round.id, 1);
                            Credential.SaveBingoHasSelectedGame(User.UserAndServerBoard.Round.id, 1);
                            StartGameUWR();
                        }, null);

                    }, null);
                }
                else
                {
                    Credential.SaveBingoHasSelectedGame(User.UserAndServerBoard.Round.id, 1);
                    Credential.SaveBingoHasSelectBoard(User.UserAndServerBoard.Round.id, 1);
                    StartGameUWR();
                }
            });
        });
    }

    /// <summary>
    /// Reloads the drawn numbers for the current round and restarts the connection through Regame
    /// without changing pages. The ping loop is stopped synchronously before anything is scheduled,
    /// and Rebegin starts it again.
    /// </summary>
    public void OnRefreshConectionGameBoard()
    {
        Loopping.Instance.isLoop = false;

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                ToggleProcessState(true);
                JulietLogger.Info(TAG, "OnRefreshConectionGameBoard");
                EnableLoading();
                int roundId = User.UserAndServerBoard.Round.id;
                 GameController.Instance.LoadDrawedNumbersUWR(roundId, (resultNumbers) =>
                 {
                     ResponseDrawedNumbers responseDrawedNumbers = JsonUtility.FromJson<ResponseDrawedNumbers>(resultNumbers);
                     User.UserAndServerBoard.DrawedNumbers = responseDrawedNumbers;
                       Regame();
                 }, null);
            });
        });
    }

    /// <summary>
    /// Same decision as StartGameUWR, but it closes the socket before reconnecting and finishes in
    /// Rebegin, which stays on the current page.
    /// </summary>
    public void Regame() {



        JulietLogger.Info(TAG, "Regame");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                SocketIOManager.Instance.ws.Close();
                bool alreadyConnect = SocketIOManager.Instance.ConnectSocket(User.UserAndServerBoard.Round.id);

                if (alreadyConnect)
                {
                    if (User.UserAndServerBoard.GameId != User.UserAndServerBoard.Board.data.game)
                    {
                        GameController.Instance.UpdateBoardUWR(User.UserAndServerBoard.Round.id, User.UserAndServerBoard.GameId, User.Profile.ExeId,
                    (resultBoard) =>
                    {
                        ResponseBoard responseBoard = JsonUtility.FromJson<ResponseBoard>(resultBoard);
                        User.UserAndServerBoard.Board = responseBoard;
                        Rebegin();
                    },
                        null);

                    }
                    else
                    {
                        Rebegin();
                    }
                }
                else
                {
                    SocketServerDisconnect();
                }
            });
        });
    }

    /// <summary>
    /// Re-renders the board in place after a refresh. On a bingo it sends Ws_Bingo only if
    /// Credential records no earlier send for this round, then records the send. Repeated refreshes
    /// therefore report each round once, and a send already made by OnClickTileButton is not
    /// repeated.
    /// </summary>
    public void Rebegin()
    {
        UIGamePlayPage.SetBoard(User.UserAndServerBoard.Board.data.data);
        UIGamePlayPage.SetDrawNumber(User.UserAndServerBoard.DrawedNumbers.data);

        print("BEGIN STATN1");
        if (User.UserAndServerBoard.IsDiamond(UIGamePlayPage.GetBingoItems()))
        {
            UIGamePlayPage.DialogToggle(true);
            UIGamePlayPage.ShinyEffect(false);


            if (Credential.IsSendBingoData(User.UserAndServerBoard.Round.id) == false)
            {
                SocketIOManager.Instance.Ws_Bingo(User.Profile.ExeId, User.UserAndServerBoard.Round.id);
                Credential.SetIsSendBingoData(User.UserAndServerBoard.Round.id, true);
            }



            popup.Alert(PopupStatus.Single, "คุณ BINGO แล้ว", null);
        }
        else
        {
            UIGamePlayPage.ClearContent();
        }

        UIGamePlayPage.ActiveReboardButton(false);
        Loopping.Instance.StartPing();
        
        DisableLoading();
        ToggleProcessState(false);
    }

    /// <summary>
    /// Shows loading synchronously, then fetches all stamps and initialises the stamp page with
    /// Credential.BOOTHLIST. With isOpenStampPage false, the page data is refreshed without
    /// switching to it.
    /// </summary>
    public void OnClickStampEventUWRButton(bool isOpenStampPage)
    {
        JulietLogger.Info(TAG, "OnClickStampEventUWRButton");
        EnableLoading();

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                GameController.Instance.GetAllStamp((responseUserLoginStamps) =>
                {

                    ResponseUserStamp stamps = JsonUtility.FromJson<ResponseUserStamp>(responseUserLoginStamps);
                    UIStampPage.init(Credential.BOOTHLIST, stamps.data.stamps);
                    if (isOpenStampPage)
                    {
                        SwitchPage(UIStampPage, UIMenuPage.OnPageSwitchCallback, Content.EnableBack, true);
                    }
                    DisableLoading();
                }, null);
            });
        });
    }

    /// <summary>
    /// Switches to the stamp page with no menu callback and Content.Disable.
    /// </summary>
    public void BackToUIStamp()
    {
        SwitchPage(UIStampPage, null, Content.Disable, true);
    }

    public void BackToUIRound()
    {
        SwitchPage(UIRoundPage, null, Content.Disable, true);
    }

    /// <summary>
    /// Uses OpenPage rather than SwitchPage, so no menu callback or content mode applies.
    /// </summary>
    public void BackToLoginView()
    {
        OpenPage(UILoginPage);
        print("GO TO LOGIN PAGE");
    }

    /// <summary>
    /// Guarded start from the game page. With an empty board it creates one and loads the drawn
    /// numbers, storing both before StartGameUWR. The guard is cleared later by Begin or by the
    /// disconnect alert path.
    /// </summary>
    public void OnClickStartGameUWRButton()
    {
        JulietLogger.Info(TAG, "OnClickStartGameUWRButton");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                if (isProcessing) return;
                ToggleProcessState(true);
                EnableLoading();
                if (User.UserAndServerBoard.Board.data.data.Count == 0)
                {
                    GameController.Instance.CreateBoardUWR(User.UserAndServerBoard.Round.id, User.UserAndServerBoard.GameId, User.Profile.ExeId, (result) =>
                    {
                        ResponseBoard responseBoard = JsonUtility.FromJson<ResponseBoard>(result);

                        GameController.Instance.LoadDrawedNumbersUWR(User.UserAndServerBoard.Round.id, (resultNumbers) =>
                        {
                            ResponseDrawedNumbers responseDrawedNumbers = JsonUtility.FromJson<ResponseDrawedNumbers>(resultNumbers);
                            User.UserAndServerBoard.Board = responseBoard;
                            User.UserAndServerBoard.DrawedNumbers = responseDrawedNumbers;
                            StartGameUWR();
                        }, null);

                    }, null);
                }
                else
                {
                    StartGameUWR();
                }
            });
        });
    }

    /// <summary>
    /// Awaited-task start. The guard check and set are synchronous, and EnableLoading is queued
    /// onto the main thread. If board creation or the drawn-numbers load returns null, the method
    /// returns before anything is stored or started.
    /// </summary>
    public void OnClickStartGameButton()
    {
        JulietLogger.Info(TAG, "OnClickStartGameButton");

        if (isProcessing) return;
        isProcessing = true;

        Loom.RunAsync(async () =>
        {
            Loom.QueueOnMainThread(EnableLoading);
            if (User.UserAndServerBoard.Board.data.data.Count == 0)
            {
                ResponseBoard responseBoard = await GameController.Instance.CreateBoard(User.UserAndServerBoard.Round.id, User.UserAndServerBoard.GameId, User.Profile.ExeId);
                if (responseBoard == null) return;

                ResponseDrawedNumbers responseDrawedNumbers = await GameController.Instance.LoadDrawedNumbers(User.UserAndServerBoard.Round.id);
                if (responseDrawedNumbers == null) return;

                User.UserAndServerBoard.Board = responseBoard;
                User.UserAndServerBoard.DrawedNumbers = responseDrawedNumbers;
            }

            // The guard is cleared before StartGame, and StartGame clears it again after
            // scheduling its own work.
            isProcessing = false;
            StartGame();
        });
    }

    /// <summary>
    /// Fetches all stamps, switches to the mission page and only then initialises its content with
    /// Credential.BOOTHLIST and the stamps. The order is the reverse of OnClickStampEventUWRButton.
    /// </summary>
    public void OnClickMissionButton()
    {
        JulietLogger.Info(TAG, "OnClickMissionButton");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                GameController.Instance.GetAllStamp((responseUserLoginStamps) =>
                {
                    ResponseUserStamp stamps = JsonUtility.FromJson<ResponseUserStamp>(responseUserLoginStamps);
                    SwitchPage(UIMissionPage, UIMenuPage.OnPageSwitchCallback, Content.EnableBack, true);
                    UIMissionPage.InitMissionContent(Credential.BOOTHLIST, stamps.data.stamps);
                    DisableLoading();
                }, null);
            });
        });
    }

    /// <summary>
    /// Initialises the map before switching, so the page opens already filled.
    /// </summary>
    public void OnClickEventMapButton()
    {
        JulietLogger.Info(TAG, "OnClickEventMapButton");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                UIMapPage.InitMap();
                SwitchPage(UIMapPage, UIMenuPage.OnPageSwitchCallback, Content.EnableBack, true);
            });
        });
    }

    /// <summary>
    /// Loads the user's play history into the history page. It closes the side menu and shows
    /// loading first, and switches only after the list is built.
    /// </summary>
    public void OnClickUserHistoryUWRButton()
    {
        JulietLogger.Info(TAG, "OnClickUserHistoryUWRButton");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                EnableLoading();
                UIMenuPage.Swipe();
                GameController.Instance.LoadUserHistoryUWR(User.Profile.ExeId, (result) =>
                {
                    // JsonUtility cannot parse a top-level JSON array, so the raw reply is wrapped
                    // as the histories field of an object before parsing.
                    ResponseUserHistory responseUserHistory = JsonUtility.FromJson<ResponseUserHistory>("{ \"histories\":" + result + "}");
                    UIHistoryPage.Clear();

                    int index = 0;
                    foreach (History history in responseUserHistory.histories)
                    {
                        UIHistoryPage.SetContent(history, index);
                        index++;
                    }

                    // index ends equal to the number of entries. With 3 histories the page gets
                    // indices 0, 1 and 2, index ends at 3 and the empty-state text is hidden. With
                    // none it stays 0 and the text is shown.
                    if (index == 0)
                    {
                        UIHistoryPage.text_empty.enabled = true;
                    }
                    else
                    {
                        UIHistoryPage.text_empty.enabled = false;
                    }

                    SwitchPage(UIHistoryPage, UIMenuPage.OnPageSwitchCallback, Content.EnableBack, true);
                    DisableLoading();
                    ToggleProcessState(false);
                }, null);
            });
        });
    }

    /// <summary>
    /// Guarded navigation to the item-code history page. On success a further main-thread step
    /// clears the guard and loading and then switches. On failure the menu is swiped again and the
    /// result goes to GameController.OnRequestFailed.
    /// </summary>
    public void OnClickUserHistoryItemCodeUWRButton()
    {
        JulietLogger.Info(TAG, "OnClickUserHistoryItemCodeUWRButton");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                if (isProcessing) return;

                ToggleProcessState(true);
                EnableLoading();
                UIMenuPage.Swipe();

                GameController.Instance.LoadUserUserHistoryItemCodeUWR(User.Profile.ExeId, (result) =>
                {
                    Loom.QueueOnMainThread(() =>
                    {
                        isProcessing = false;
                        DisableLoading();
                        SwitchPage(UIItemCodeHistoryPage, UIMenuPage.OnPageSwitchCallback, Content.EnableBack, true);
                    });
                }, (result) =>
                {
                    UIMenuPage.Swipe();
                    GameController.Instance.OnRequestFailed(result);
                });
            });
        });
    }

    /// <summary>
    /// isFormUIMenuPage chooses both the content mode, back button or disabled, and whether the
    /// side menu is swiped closed first. The page is switched to before InitItemCodeHistory fills
    /// it.
    /// </summary>
    public void OnClickHistoryItemCodeButton(bool isFormUIMenuPage)
    {
        JulietLogger.Info(TAG, "OnClickHistoryItemCodeButton");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                EnableLoading();
                Content content = isFormUIMenuPage ? Content.EnableBack : Content.Disable;
                if (isFormUIMenuPage) UIMenuPage.Swipe();

                GameController.Instance.GetItemCodeHistory((responseItemCodeHistory) =>
                {
                    ResponseItemCodeHistory reItemCodeHis = JsonUtility.FromJson<ResponseItemCodeHistory>(responseItemCodeHistory);
                    SwitchPage(UIItemCodeHistoryPage, UIMenuPage.OnPageSwitchCallback, content, true);
                    UIItemCodeHistoryPage.InitItemCodeHistory(reItemCodeHis);
                    DisableLoading();
                }, null);
            });
        });
    }

    /// <summary>
    /// Refuses a second reward on the same local day, judged by CheckPlayerPrefsReceiveStampReward.
    /// Otherwise it loads the game list with true and switches to the game page.
    /// </summary>
    public void OnClickSelectGameForGachapon()
    {
        JulietLogger.Info(TAG, "OnClickSelectGameForGachapon");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                if (CheckPlayerPrefsReceiveStampReward())
                {
                    popup.Alert(PopupStatus.Single, "วันนี้คุณรับ ไอเทมไปแล้ว!");
                }
                else {
                    UIGamePage.LoadGameList(true);
                    SwitchPage(UIGamePage, UIMenuPage.OnPageSwitchCallback, Content.EnableBack, true);
                }

            });
        });
    }
    /// <summary>
    /// Compares the stored value under the key Credential.EXEID plus
    /// ShareVariable.RECEIVE_STAMP_REWARD with today's local date written as yyyyMMdd. It returns
    /// true only on an exact match, so a value from an earlier day or a missing key gives false.
    /// OnClickOpenReward writes this key.
    /// </summary>
    private bool CheckPlayerPrefsReceiveStampReward()
    {
        string dateString = string.Format("{0:yyyyMMdd}", DateTime.Now);
        string EXEIDCACHETIME = Credential.EXEID + ShareVariable.RECEIVE_STAMP_REWARD;
        string cachetime = PlayerPrefs.GetString(EXEIDCACHETIME);

        return (cachetime == dateString);

    }
    /// <summary>
    /// Switches to the reward page and then initialises it for the given game id.
    /// </summary>
    public void OnClickOpenRandomItemEffect(int gameId)
    {
        JulietLogger.Info(TAG, "OnClickOpenRandomItemEffect");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                SwitchPage(UIOpenReward, UIMenuPage.OnPageSwitchCallback, Content.EnableBack, true);
                UIOpenReward.InitOpenReward(gameId);
            });
        });
    }

    /// <summary>
    /// Opens an already redeemed item code on the reward page. Loading is shown and hidden within
    /// the same step.
    /// </summary>
    public void OpenRewardFromHistoryCell(DataItemCodeRedeem itemCode)
    {
        JulietLogger.Info(TAG, "OpenRewardFromHistoryCell");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                EnableLoading();
                SwitchPage(UIOpenReward, UIMenuPage.OnPageSwitchCallback, Content.EnableBack, true);
                UIOpenReward.OpenReward(itemCode);
                DisableLoading();
            });
        });
    }

    /// <summary>
    /// The queued body is an async lambda, so the awaited GetItemGachapon call resumes after the
    /// step has returned. Only a non-null reply opens the reward and records today's date, and
    /// loading is hidden either way.
    /// </summary>
    public void OnClickOpenReward()
    {
        JulietLogger.Info(TAG, "OnClickOpenReward");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(async () =>
            {
                EnableLoading();

                ResponseGachapon responseGachapon = await GameController.Instance.GetItemGachapon(UIOpenReward._gameId, null, null);
                if (responseGachapon != null)
                {

                    UIOpenReward.OpenReward(responseGachapon.data.itemcode);
                    // remember the date the stamp reward was received in PlayerPrefs
                    string dateString = string.Format("{0:yyyyMMdd}", DateTime.Now);
                    string EXEIDCACHETIME = Credential.EXEID + ShareVariable.RECEIVE_STAMP_REWARD;
                    PlayerPrefs.SetString(EXEIDCACHETIME, dateString);

                }
                DisableLoading();
            });
        });
    }

    /// <summary>
    /// Handles the menu back button through the page stack. Pages' last element is the top page. A
    /// child page only clears IsChildPage, and the Stamp case adds nothing. Game and GamePlay pop
    /// pages, reopen the new top page and rebuild the round list. Any other page goes home.
    /// </summary>
    public void OnClickMenuBackButton()
    {
        JulietLogger.Info(TAG, "OnClickMenuBackButton");
        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                if (isProcessing) return;

                ToggleProcessState(true);

                if (IsChildPage)
                {
                    IsChildPage = false;
                    switch (CurrentPage.PageInfo.PageContent)
                    {
                        case PageContent.Stamp:
                            break;
                    }
                }
                else
                {
                    switch (CurrentPage.PageInfo.PageContent)
                    {
                        // Pops one page, the game list, and reopens the one beneath it.
                        case PageContent.Game:
                            //back to UIRoundPage from UIGamePage
                            CurrentPage = Pages[Pages.Count - 1];
                            CurrentPage.Close();
                            Pages.Remove(CurrentPage);

                            CurrentPage = Pages[Pages.Count - 1];
                            CurrentPage.Open();
                            // OnClickBingoEventUWRButton only schedules its work, and this step
                            // clears the guard before finishing, so its own isProcessing check
                            // does not block it.
                            OnClickBingoEventUWRButton();
                            break;

                        // With exactly 5 pages, two pages are popped, otherwise one. For example,
                        // 5 pages leave 3 with index 2 reopened, and 4 pages also leave 3 with
                        // index 2 reopened.
                        case PageContent.GamePlay:
                            //back to UIRoundPage from UIGamePlayPage
                            if (Pages.Count == 5)
                            {
                                CurrentPage = Pages[Pages.Count - 1];
                                Pages.Remove(CurrentPage);
                                CurrentPage.Close();
                            }
                            CurrentPage = Pages[Pages.Count - 1];
                            CurrentPage.Close();
                            Pages.Remove(CurrentPage);

                            CurrentPage = Pages[Pages.Count - 1];
                            CurrentPage.Open();
                            OnClickBingoEventUWRButton();
                            break;

                        default:
                            SwitchPage(UIHomePage, UIMenuPage.OnPageSwitchCallback, Content.EnableLogo, false);
                            break;
                    }
                }
                ToggleProcessState(false);
            });
        });
    }

    /// <summary>
    /// Both the close and slide buttons call UIMenuPage.Swipe.
    /// </summary>
    public void OnClickMenuCloseButton()
    {
        JulietLogger.Info(TAG, "OnClickMenuCloseButton");
        UIMenuPage.Swipe();
    }

    public void OnClickMenuSlideButton()
    {
        JulietLogger.Info(TAG, "OnClickMenuSlideButton");
        UIMenuPage.Swipe();
    }

    /// <summary>
    /// Only logs the click and changes nothing.
    /// </summary>
    public void OnClickResetStampButton()
    {
        JulietLogger.Info(TAG, "OnClickResetStampButton");
    }

    /// <summary>
    /// Opens a fixed external URL through Application.OpenURL.
    /// </summary>
    public void OnClickTopupButton()
    {
        JulietLogger.Info(TAG, "OnClickTopupButton");

        Application.OpenURL("http://www.google.co.th");
    }

    /// <summary>
    /// Logs the URL and then opens it with Application.OpenURL.
    /// </summary>
    public void OnClickOpenURL(string url)
    {
        JulietLogger.Info(TAG, "OnClickOpenURL : " + url);

        Application.OpenURL(url);
    }

    /// <summary>
    /// Runs synchronously. The news content is set before the page is switched to, so it opens
    /// already filled.
    /// </summary>
    public void OnClickNewsDetail(News res)
    {
        JulietLogger.Info(TAG, "OnClickNewsDetail");
        UINewsPage.SetContent(res);
        SwitchPage(UINewsPage, UIMenuPage.OnPageSwitchCallback, Content.EnableBack, true);
    }

    /// <summary>
    /// Handles a tile tap. An already answered tile returns at once. A lost socket or failed ping
    /// shows the disconnect alert and returns. A number matching CheckAnswer is highlighted and
    /// saved with the round's random flag, and a completed IsDiamond pattern opens the dialog,
    /// sends Ws_Bingo and records the send for Rebegin. A tile that does not match does nothing.
    /// </summary>
    public void OnClickTileButton(UIBingoItem item)
    {
        JulietLogger.Info(TAG, "OnClickTileButton");

        if (item.isAnswer) return;
        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                bool isConnected = SocketIOManager.Instance.CheckConnection(User.UserAndServerBoard.Round.id);
                bool internetConected = SocketIOManager.Instance.ws.Ping();
                JulietLogger.Info(TAG, "isConnected" + isConnected);
                JulietLogger.Info(TAG, "internetConected" + internetConected);
                if (isConnected == false || internetConected == false)
                {
                    SocketServerDisconnect();
                    popup.Alert(PopupStatus.Single, "เกิดปัญหากับการเชื่อมต่อ", OnBackToRound);
                    return;
                }
                bool hasAnswer = User.UserAndServerBoard.CheckAnswer(item.bingo.Number);
                if (hasAnswer)
                {
                    UIGamePlayPage.HighlightAnswer(item);
                    // The value saved by OnClickReboard's SaveBingoHasRandom is stored with each
                    // selected tile.
                    int hasRandom = Credential.GetBingoHasRandom(User.UserAndServerBoard.Round.id);

                    Credential.SaveItemSelectBingo(User.UserAndServerBoard.Round.id, item.bingo.Number, hasRandom, 1);
                    if (User.UserAndServerBoard.IsDiamond(UIGamePlayPage.GetBingoItems()))
                    {
                        UIGamePlayPage.DialogToggle(true);
                        UIGamePlayPage.ShinyEffect(false);
                        SocketIOManager.Instance.Ws_Bingo(User.Profile.ExeId, User.UserAndServerBoard.Round.id);
                        Credential.SetIsSendBingoData(User.UserAndServerBoard.Round.id, true);
                    }


                }
            });
        });
    }

    /// <summary>
    /// Replaces the board with a newly created one and runs the full StartGameUWR path, which
    /// reconnects, renders and switches pages. Begin or the disconnect path clears the guard set
    /// here.
    /// </summary>
    public void OnClickReboardUWRButton()
    {
        JulietLogger.Info(TAG, "OnClickReboardUWRButton");
        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                ToggleProcessState(true);
                EnableLoading();
                GameController.Instance.CreateBoardUWR(User.UserAndServerBoard.Round.id, User.UserAndServerBoard.GameId, User.Profile.ExeId, (result) =>
                {
                    ResponseBoard responseBoard = JsonUtility.FromJson<ResponseBoard>(result);
                    User.UserAndServerBoard.Board = responseBoard;
                    StartGameUWR();
                }, null);
            });
        });
    }

    /// <summary>
    /// Replaces the board in place without reconnecting or switching pages. It clears the page,
    /// marks the round's random flag as 1 (later stored with each selected tile), re-renders with
    /// the stored drawn numbers and calls SetThenRandom.
    /// </summary>
    public void OnClickReboard()
    {
        JulietLogger.Info(TAG, "OnClickReboardUWRButton");
        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                EnableLoading();
                GameController.Instance.CreateBoardUWR(User.UserAndServerBoard.Round.id, User.UserAndServerBoard.GameId, User.Profile.ExeId, (result) =>
                {
                    ResponseBoard responseBoard = JsonUtility.FromJson<ResponseBoard>(result);
                    User.UserAndServerBoard.Board = responseBoard;
                    UIGamePlayPage.ClearContent();
                    Credential.SaveBingoHasRandom(User.UserAndServerBoard.Round.id, 1);
                    UIGamePlayPage.SetBoard(User.UserAndServerBoard.Board.data.data);
                    UIGamePlayPage.SetDrawNumber(User.UserAndServerBoard.DrawedNumbers.data);
                    UIGamePlayPage.SetThenRandom();
                    DisableLoading();

                }, null);
            });
        });
    }

    /// <summary>
    /// Returns to the history page with the back button and the menu callback.
    /// </summary>
    public void OnBackToHistory()
    {
        JulietLogger.Info(TAG, "OnBackToHistory");

        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                SwitchPage(UIHistoryPage, UIMenuPage.OnPageSwitchCallback, Content.EnableBack, true);
            });
        });
    }

    /// <summary>
    /// Closes the history page's board view on the main thread without changing pages.
    /// </summary>
    public void onCloseHistoryBoard()
    {
        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                UIHistoryPage.close();
            });
        });
    }

    /// <summary>
    /// Opens the tutorial dialog that was assigned in the inspector.
    /// </summary>
    public void OnClickDialogTotorial()
    {
        TutorialDialog.Toggle(true);
    }

    /// <summary>
    /// Runs synchronously. It clears loading and the guard and shows an alert whose dismissal runs
    /// OnCloseEndRound, which closes the socket, stops pinging and returns to a refreshed round
    /// list.
    /// </summary>
    public void SocketServerDisconnect()
    {
        JulietLogger.Info(TAG, "SocketServerDisconnect");
        DisableLoading();
        ToggleProcessState(false);
        popup.Alert(PopupStatus.Single, "ไม่สามารถเข้าเล่นได้ในขณะนี้", OnCloseEndRound);
    }

    /// <summary>
    /// StartCoroutine with a string finds VibrateCycle by name, so renaming that method silently
    /// stops the vibration.
    /// </summary>
    public void ShowEndRoundDialog()
    {
        JulietLogger.Info(TAG, "ShowEndRoundDialog");
        StartCoroutine("VibrateCycle");
        popup.Alert(PopupStatus.Single, "กิจกรรมสิ้นสุดแล้ว", OnCloseEndRound);
    }

    /// <summary>
    /// Reacts only while User.GameStatus.socketStatus is None and the incoming status is EndRound.
    /// It records EndRound, so a second EndRound event is ignored until OnCloseEndRound resets the
    /// status to None. Any other current status falls outside the switch and does nothing.
    /// </summary>
    public void OnEndRound(SocketStatus socketStatus)
    {
        switch (User.GameStatus.socketStatus)
        {
            case SocketStatus.None:

                if (socketStatus == SocketStatus.EndRound)
                {
                    User.GameStatus.socketStatus = socketStatus;
                    StartCoroutine("VibrateCycle");


                    popup.Alert(PopupStatus.Single, "กิจกรรมสิ้นสุดแล้ว", OnCloseEndRound);
                }
                break;
        }
    }

    /// <summary>
    /// Opens a fixed help URL through Application.OpenURL.
    /// </summary>
    public void OnClickHowToButton()
    {
        Application.OpenURL("https://www.howto.example/");
    }

    /// <summary>
    /// Calls Handheld.Vibrate five times with a one-second wait after each. counter goes through 0
    /// to 4, so the coroutine lasts about five seconds.
    /// </summary>
    private IEnumerator VibrateCycle()
    {
        int counter = 0;
        while (counter < 5)
        {
            Handheld.Vibrate();
            counter++;
            yield return new WaitForSeconds(1f);
        }
    }

    public void OnClickSoundButton()
    {

    }

    /// <summary>
    /// Chains three requests, each started in the previous one's success callback. It saves the
    /// events response, builds the home news from the news response, then fetches and saves event
    /// details. Credential.EVENTID is read only after SaveEvent has stored the events response.
    /// Loading is hidden only when the last request succeeds. The events error handler only logs.
    /// </summary>
    public void LoadInitData()
    {
        Loom.RunAsync(() =>
         {
             Loom.QueueOnMainThread(() =>
             {

                 JulietLogger.Info(TAG, "START LOAD ALL EVENTES");
                 EnableLoading();
                 GameController.Instance.LoadGetAllEvents((response) =>
                 {
                     JulietLogger.Info(TAG, "response EVENT " + response);

                     
                     ResponseAllEvent allEvent = JsonUtility.FromJson<ResponseAllEvent>(response);
                     Credential.SaveEvent(allEvent);

                     GameController.Instance.LoadGetAllNews((responseEnv) =>
                     {
                         JulietLogger.Info(TAG, "ResponseNewsList " + response);

                         ResponseNewsList responseEnvList = JsonUtility.FromJson<ResponseNewsList>(responseEnv);
                         NewsObjs newsObjs = responseEnvList.data;

                         UIHomePage.CreateNews(newsObjs);
                         int envId = Credential.EVENTID;
                         GameController.Instance.GetEventDetails(envId, (responseDetails) =>
                         {
                             JulietLogger.Info(TAG, "LoadEventDetails " + responseDetails);

                             ResponseEventDetails responseEventDetails = JsonUtility.FromJson<ResponseEventDetails>(responseDetails);
                             Credential.SaveEventDetails(responseEventDetails);
                             DisableLoading();
                         }, null);

                     }, null);
                 }, (error) =>
                 {
                     JulietLogger.Info("TAG", "" + error);
                 });
             });
         });
    }

    /// <summary>
    /// Fetches all events and saves them. Loading is hidden before the response is parsed.
    /// </summary>
    public void LoadEventAll()
    {
        Loom.RunAsync(() =>
         {
             Loom.QueueOnMainThread(() =>
             {
                 JulietLogger.Info(TAG, "START LOAD ALL EVENTES");
                 EnableLoading();
                 GameController.Instance.LoadGetAllEvents((response) =>
                 {
                     JulietLogger.Info(TAG, "response EVENT " + response);
                     DisableLoading();
                     ResponseAllEvent allEvent = JsonUtility.FromJson<ResponseAllEvent>(response);
                     Credential.SaveEvent(allEvent);
                 }, null);
             });
         });
    }

    /// <summary>
    /// Fetches the news list and builds the home page news from its data field.
    /// </summary>
    public void LoadListNews()
    {
        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {

                JulietLogger.Info(TAG, "START LoadListNews");
                EnableLoading();

                GameController.Instance.LoadGetAllNews((response) =>
                {
                    JulietLogger.Info(TAG, "ResponseNewsList " + response);
                    DisableLoading();
                    ResponseNewsList responseEnvList = JsonUtility.FromJson<ResponseNewsList>(response);
                    NewsObjs newsObjs = responseEnvList.data;

                    UIHomePage.CreateNews(newsObjs);


                }, null);
            });
        });
    }

    /// <summary>
    /// Fetches the details for the given event id. The response is only logged and, unlike in
    /// LoadInitData, is not saved.
    /// </summary>
    public void LoadEventDetails(int envId)
    {
        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {

                JulietLogger.Info(TAG, "START LoadEventDetails");
                EnableLoading();
                GameController.Instance.GetEventDetails(envId, (response) =>
                {
                    JulietLogger.Info(TAG, "LoadEventDetails " + response);
                    DisableLoading();


                }, null);
            });
        });
    }
    /// <summary>
    /// Main-thread end of StartGame. It renders like Begin and switches to the game-play page, but
    /// it does not start the ping loop or touch loading and the guard.
    /// </summary>
    private void ShowGamePlayPage()
    {
        UIGamePlayPage.SetBoard(User.UserAndServerBoard.Board.data.data);
        UIGamePlayPage.SetDrawNumber(User.UserAndServerBoard.DrawedNumbers.data);

        if (User.UserAndServerBoard.IsDiamond(UIGamePlayPage.GetBingoItems()))
        {
            UIGamePlayPage.DialogToggle(true);
            UIGamePlayPage.ShinyEffect(false);
            popup.Alert(PopupStatus.Single, "คุณ BINGO แล้ว", null);
        }
        else
        {
            UIGamePlayPage.ClearContent();
        }

        UIGamePlayPage.ActiveReboardButton(false);
        SwitchPage(UIGamePlayPage, UIMenuPage.OnPageSwitchCallback, Content.EnableBack, true);
    }
    /// <summary>
    /// Clears the round page's entries, the same call the round-list handlers make before
    /// rebuilding.
    /// </summary>
    private void ClearRoundPage() {
        UIRoundPage.Clear();
    }
}
