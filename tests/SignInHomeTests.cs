/*
 * Sign-in, home (event, news slideshow, banners, app config), news page, menu, sign-out, the
 * outside links and the request failures, played through the scene against the server stand-in.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class SignInHomeTests : AppTest
{
    const string Slides = "Canvas/UIHomePage/Slideshow/Content";
    const string Menu = "Canvas/UIMenuPage/Panel";
    const string Expired = "ไอดีหมดอายุการใช้งาน กรุณาเข้าสู่ระบบใหม่อีกครั้ง";

    /// <summary>
    /// Page visibility is read through Scene.IsShown and not through PageName alone.
    /// </summary>
    static bool Shown(Page page) => Scene.IsShown(page);

    static RectTransform Content => Scene.Find(Slides).GetComponent<RectTransform>();

    /// <summary>
    /// Dot n is 1-based. The dot of the slide on screen is the one that is not white.
    /// </summary>
    static Color Dot(int n) => Scene.Find("Canvas/UIHomePage/Slideshow/Dots/Dot(Clone)[" + n + "]").GetComponent<Image>().color;

    /// <summary>
    /// Waits for the popup, checks its text, confirms it, and then expects the login page with no
    /// popup left.
    /// </summary>
    static void AssertAlert(string text)
    {
        Assert.True(WaitFor(() => PopupText != null));
        Assert.Equal(text, PopupText);
        Confirm();
        Assert.True(WaitFor(() => PageName == "UILoginPage" && Shown(UI.UILoginPage) && PopupText == null));
    }

    [Fact]
    public void FirstStartOpensTheLoginPage()
    {
        StartApp();
        Assert.True(WaitFor(() => PageName == "UILoginPage" && Shown(UI.UILoginPage)));
        Assert.False(Shown(UI.UIHomePage));
        Assert.Null(PopupText);
    }

    [Fact]
    public void SignInAlertsOnBadInputAndOpensHomeOnGoodInput()
    {
        StartApp();
        Assert.True(WaitFor(() => PageName == "UILoginPage"));
        LogIn("", "pass1001");
        AssertAlert("กรุณากรอก EXE ID");
        LogIn("1001", "");
        AssertAlert("กรุณากรอกรหัสผ่าน");
        LogIn("1001", "wrong");
        AssertAlert("Username หรือ Password ผิด");
        LogIn("9999", "pass9999");
        AssertAlert("ไม่พบไอดีสำหรับใช้งาน");
        // After four failed sign-ins no session is kept.
        Assert.False(Credential.IsAlive);

        SignIn("1002", "pass1002");
        Assert.True(Shown(UI.UIHomePage));
        Assert.True(Credential.IsAlive);
        Assert.Equal("1002", Credential.EXEID);
        Assert.Equal("1002", TextAt(Menu + "/UserName").text);
    }

    [Fact]
    public void SavedProfileStartsAtHomeAndAnExpiredTokenIsRenewed()
    {
        StartApp();
        SignIn();
        // A second start with the saved profile goes straight to home.
        StartApp();
        Assert.True(WaitFor(() => PageName == "UIHomePage" && Shown(UI.UIHomePage)));
        Assert.Equal("1001", TextAt(Menu + "/UserName").text);

        var token = Credential.ACCESS_TOKEN;
        // Writes an expiry one minute in the past, in the invariant format, so the next start sees
        // an expired token.
        PlayerPrefs.SetString("EXPIRE", DateTime.Now.AddMinutes(-1).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture));
        PlayerPrefs.Save();
        StartApp();
        // The restart renews the token (its value changes), stays on home, and still loads the
        // news.
        Assert.True(WaitFor(() => Credential.ACCESS_TOKEN != token && PageName == "UIHomePage" && Shown(UI.UIHomePage)));
        Assert.True(Convert.ToDateTime(Credential.EXPIRE) > DateTime.Now);
        Assert.True(WaitFor(() => Scene.Find(Slides + "/NewsSlide(Clone)[2]") != null));
        Assert.Null(PopupText);
    }

    [Fact]
    public void HomeLoadsEventNewsBannersDetailsAndAppConfig()
    {
        StopServer();
        // Bingo is disabled in the config, and the bingo banner must hide once the config is
        // applied.
        StartServer(DataWith("\"EnableBingo\": true", "\"EnableBingo\": false"));
        StartApp();
        SignIn();
        Assert.Equal(1, Credential.EVENTID);
        Assert.Equal(ServerUrl + "/images/banner_bingo.png", Credential.BANNER_BINGO);
        Assert.Equal(3, Credential.BOOTHLIST.Count);
        Assert.Equal(3, Credential.GAMELIST.Count);
        Assert.Equal(ServerUrl + "/images/map.png", Credential.MAP_URL);
        var bingo = Scene.Find("Canvas/UIHomePage/BingoEvent/BingoBanner").GetComponent<RawImage>();
        var stamp = Scene.Find("Canvas/UIHomePage/StampEvent/StampBanner").GetComponent<RawImage>();
        Assert.True(WaitFor(() => bingo.texture != null && stamp.texture != null));
        // Downloaded textures are named after their URL, which is what ties each banner to its
        // configured image.
        Assert.Equal(Credential.BANNER_BINGO, bingo.texture.name);
        Assert.Equal(Credential.BANNER_STAMP, stamp.texture.name);

        Assert.Equal(2, Scene.Find(Slides).transform.childCount);
        Assert.True(WaitFor(() => Scene.Find(Slides + "/NewsSlide(Clone)[2]").GetComponent<RawImage>().texture != null));
        Assert.Equal(ServerUrl + "/images/news2.png", Scene.Find(Slides + "/NewsSlide(Clone)[2]").GetComponent<RawImage>().texture.name);
        // Slides are 1080 wide, so -1080 means the second slide is on screen; its dot is then the
        // non-white one.
        Assert.True(WaitFor(() => Content.anchoredPosition.x == -1080));
        Assert.Equal(Color.white, Dot(1));
        Assert.NotEqual(Color.white, Dot(2));

        Assert.True(WaitFor(() => !UI.UIHomePage.BingoEventObj.activeSelf));
        Assert.True(UI.UIHomePage.StamperEventObj.activeSelf);
    }

    [Fact]
    public void NewsSlideOpensItsNewsAndBackReturnsHome()
    {
        StartApp();
        SignIn();
        Tap(Slides + "/NewsSlide(Clone)[2]");
        Assert.True(WaitFor(() => PageName == "UINewsPage" && Shown(UI.UINewsPage) && !Shown(UI.UIHomePage)));
        Assert.Equal("ของรางวัลพิเศษ", TextAt("Canvas/UINewsPage/Title").text);
        Assert.Equal("สะสมแสตมป์ครบทุกบูธเพื่อรับไอเทมโค้ด", TextAt("Canvas/UINewsPage/Detail").text);
        Assert.True(WaitFor(() => Scene.Find("Canvas/UINewsPage/Picture").GetComponent<RawImage>().texture != null));
        Assert.Equal(ServerUrl + "/images/news2.png", Scene.Find("Canvas/UINewsPage/Picture").GetComponent<RawImage>().texture.name);

        Tap("Canvas/UINewsPage/BackButton");
        Assert.True(WaitFor(() => PageName == "UIHomePage" && Shown(UI.UIHomePage) && !Shown(UI.UINewsPage)));
    }

    [Fact]
    public void MenuOpensClosesGoesHomeAndShowsTheTutorial()
    {
        StartApp();
        SignIn();
        var swipe = UI.UIMenuPage.swipe;
        Tap("Canvas/UIHomePage/MenuButton");
        Assert.True(WaitFor(() => Shown(UI.UIMenuPage) && swipe.menuRect.anchoredPosition == swipe.openPosition));
        Tap(Menu + "/CloseButton");
        Assert.True(WaitFor(() => !Shown(UI.UIMenuPage) && swipe.menuRect.anchoredPosition == swipe.closePosition));

        Tap("Canvas/UIHomePage/MenuButton");
        // The page count is taken first, so the home button can be shown to open a new page rather
        // than only closing the menu.
        int pages = UI.Pages.Count;
        Tap(Menu + "/HomeButton");
        Assert.True(WaitFor(() => UI.Pages.Count > pages));
        // The wait lets the page change finish before the current page is checked.
        Engine.Wait(0.3f);
        Assert.Equal("UIHomePage", PageName);
        Assert.True(Shown(UI.UIHomePage));

        Tap(Slides + "/NewsSlide(Clone)[1]");
        Assert.True(WaitFor(() => PageName == "UINewsPage"));
        Tap("Canvas/UINewsPage/BackButton");
        Assert.True(WaitFor(() => PageName == "UIHomePage" && Shown(UI.UIHomePage)));

        Tap("Canvas/UIHomePage/TutorialButton");
        Assert.True(WaitFor(() => Shown(UI.TutorialDialog)));
        Tap("Canvas/TutorialDialog/CloseButton");
        Assert.True(WaitFor(() => !Shown(UI.TutorialDialog)));
        Assert.True(Shown(UI.UIHomePage));
    }

    [Fact]
    public void SignOutReturnsToLoginAndTheNextStartStaysThere()
    {
        StartApp();
        SignIn();
        Tap("Canvas/UIHomePage/MenuButton");
        Tap(Menu + "/SignoutButton");
        Assert.True(WaitFor(() => PopupText != null));
        Assert.Equal("ยืนยันการออกจากระบบ?", PopupText);
        Confirm();
        Assert.True(WaitFor(() => PageName == "UILoginPage" && Shown(UI.UILoginPage) && !Shown(UI.UIHomePage)));
        Assert.False(Credential.IsAlive);

        StartApp();
        // After sign-out a restart stays on the login page even after a second has passed.
        Engine.Wait(1);
        Assert.Equal("UILoginPage", PageName);
        Assert.True(Shown(UI.UILoginPage));
    }

    [Fact]
    public void OutsideLinksOpenTheirUrls()
    {
        StartApp();
        Assert.True(WaitFor(() => PageName == "UILoginPage"));
        Assert.Contains("OpenURL https://accounts.portal.example/site/register", Printed(() => Tap("Canvas/UILoginPage/SignupButton"), "OpenURL"));
        Assert.Contains("OpenURL https://accounts.portal.example/site/forgotpassword", Printed(() => Tap("Canvas/UILoginPage/ForgotPasswordButton"), "OpenURL"));
        SignIn();
        Assert.Contains("OpenURL https://www.howto.example/", Printed(() => Tap("Canvas/UIHomePage/HowToButton"), "OpenURL"));
        Assert.Contains("OpenURL http://www.google.co.th", Printed(() => Tap("Canvas/UIHomePage/TopupButton"), "OpenURL"));
    }

    [Fact]
    public void UnauthorizedAlertsExpiryAndAStoppedServerAlertsConnection()
    {
        StartApp();
        SignIn();
        StopServer();
        // A freshly started server no longer accepts the earlier token, so the next request brings
        // the expiry alert and returns to login.
        StartServer();
        Tap("Canvas/UIHomePage/StampEvent/StampBanner");
        Assert.True(WaitFor(() => PopupText != null));
        Assert.Equal(Expired, PopupText);
        Confirm();
        Assert.True(WaitFor(() => PageName == "UILoginPage" && Shown(UI.UILoginPage) && !Shown(UI.UIHomePage)));

        SignIn();
        // With the server stopped, the same tap brings the connection alert instead.
        StopServer();
        Tap("Canvas/UIHomePage/StampEvent/StampBanner");
        Assert.True(WaitFor(() => PopupText != null));
        Assert.Equal("เกิดปัญหากับการเชื่อมต่อ", PopupText);
        Confirm();
        Assert.True(WaitFor(() => PageName == "UILoginPage"));
    }

    // ---- the rules sign-in and home rest on ----

    [Fact]
    public void DraggedSlideshowSnapsToTheNearestSlideAndGoesOn()
    {
        StartApp();
        SignIn();
        var trigger = Scene.Find(Slides).GetComponent<TriggerHandler>();
        Assert.True(WaitFor(() => Content.anchoredPosition.x == 0 && Dot(1) != Color.white));
        // Dragging from x 900 to 300 moves the content by -600 from 0, and it stays there while
        // the pointer is held, even past the slideshow's autoplay.
        trigger.OnPointerDown(new PointerEventData { position = new Vector2(900, 0) });
        trigger.OnDrag(new PointerEventData { position = new Vector2(300, 0) });
        Assert.Equal(-600, Content.anchoredPosition.x);
        Engine.Wait(3);
        Assert.Equal(-600, Content.anchoredPosition.x);
        // 600 is more than half of the 1080 slide width, so the release snaps forward to the
        // second slide at -1080.
        trigger.OnPointerUp(new PointerEventData { position = new Vector2(300, 0) });
        Assert.True(WaitFor(() => Content.anchoredPosition.x == -1080, 1.5f));
        Assert.NotEqual(Color.white, Dot(2));

        // A short drag back springs to the same slide; then the show wraps to the first one.
        trigger.OnPointerDown(new PointerEventData { position = new Vector2(300, 0) });
        // A 200 drag back is under half a slide, so the content springs back to -1080. The show
        // then moves on and wraps to the first slide at 0.
        trigger.OnDrag(new PointerEventData { position = new Vector2(500, 0) });
        Engine.Wait(0.1f);
        trigger.OnPointerUp(new PointerEventData { position = new Vector2(500, 0) });
        Engine.Wait(1.1f);
        Assert.Equal(-1080, Content.anchoredPosition.x);
        Assert.True(WaitFor(() => Content.anchoredPosition.x == 0, 4));
        Assert.NotEqual(Color.white, Dot(1));
        Assert.Equal(Color.white, Dot(2));
    }

    [Fact]
    public void AppConfigIsReloadedEverySixtySeconds()
    {
        StartApp();
        SignIn();
        Assert.True(UI.UIHomePage.BingoEventObj.activeSelf && UI.UIHomePage.StamperEventObj.activeSelf);
        StopServer();
        StartServer(DataWith("\"EnableStamper\": true", "\"EnableStamper\": false"));
        // The cache timer restarting near 0 marks the next reload. The new config has not yet
        // taken effect at that moment, and the stamper event hides only afterwards.
        Assert.True(WaitFor(() => AppCache.Instance.cacheTime < 0.5f, 60));
        Assert.True(UI.UIHomePage.StamperEventObj.activeSelf);
        Assert.True(WaitFor(() => !UI.UIHomePage.StamperEventObj.activeSelf));
        Assert.True(UI.UIHomePage.BingoEventObj.activeSelf);
        Assert.Null(PopupText);
    }

    [Fact]
    public void ExpiredTokenWithTheServerStoppedAlertsConnection()
    {
        StartApp();
        SignIn();
        PlayerPrefs.SetString("EXPIRE", DateTime.Now.AddMinutes(-1).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture));
        PlayerPrefs.Save();
        StopServer();
        // With the token expired and the server stopped, the start cannot renew the token, so it
        // shows the connection alert and ends on the login page.
        StartApp();
        Assert.True(WaitFor(() => PopupText != null));
        Assert.Equal("เกิดปัญหากับการเชื่อมต่อ", PopupText);
        Confirm();
        Assert.True(WaitFor(() => PageName == "UILoginPage" && Shown(UI.UILoginPage)));
    }
}
