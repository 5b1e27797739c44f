/*
 * The stamp event: the stamp card, missions and map, the once-a-day reward box and the item-code
 * history, played through the scene against the server stand-in.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StampTests : AppTest
{
    /// <summary>
    /// Tests add "[n]" and a child name to these prefixes. The indices used here start at 1, and
    /// [1] is the first row shown.
    /// </summary>
    const string Slots = "Canvas/UIStampPage/Slots/StampSlot(Clone)";
    const string Games = "Canvas/UIGamePage/List/GameCell(Clone)";
    const string Rows = "Canvas/UIItemCodeHistoryPage/List/ItemCodeCell(Clone)";
    /// <summary>
    /// The trailing slash lets child names such as ItemName or ItemCode be added straight on.
    /// </summary>
    const string Reward = "Canvas/UIOpenReward/Reward/";

    /// <summary>Restarts the server on the seed data as changed.</summary>
    void Seed(Action<JsonObject> change)
    {
        // The seed is read from data.json next to the test binaries. AsObject requires its root to
        // be a JSON object, because the change callback edits top-level keys.
        var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json"))).AsObject();
        change(data);
        // The changed seed goes to a temp file, and that file is deleted as soon as StartServer
        // returns. So the restarted server must not read it again later.
        var file = Path.GetTempFileName();
        File.WriteAllText(file, data.ToJsonString());
        // Stopping first lets the seeded server take the place of the running one. Tests call Seed
        // before StartApp, so the app only ever talks to the changed data.
        StopServer();
        StartServer(file);
        File.Delete(file);
    }

    static void OpenStampCard()
    {
        Tap("Canvas/UIHomePage/StampEvent/StampBanner");
        // Waiting for a third slot, not just the page, ensures slots 1 to 3 exist before the
        // callers read them.
        Assert.True(WaitFor(() => PageName == "UIStampPage" && Scene.Find(Slots + "[3]") != null), "no stamp card");
    }

    /// <summary>From the stamp card: the reward button, a game, confirm: the closed box of that game.</summary>
    static void ChooseGame(int index)
    {
        Tap("Canvas/UIStampPage/RewardButton");
        // At least three game cells must exist, so any index from 1 to 3 can be tapped.
        Assert.True(WaitFor(() => PageName == "UIGamePage" && Scene.Find(Games + "[3]") != null), "no game list");
        Tap(Games + "[" + index + "]");
        Confirm();
        // The method returns only once OpenButton is active, so callers can tap it without waiting
        // again.
        Assert.True(WaitFor(() => PageName == "UIOpenReward" && Scene.Find("Canvas/UIOpenReward/OpenButton").activeSelf));
    }

    static void WaitForReward()
    {
        Assert.True(WaitFor(() => Scene.Find("Canvas/UIOpenReward/Reward").activeInHierarchy), "no reward shown");
        // The texture is waited on separately from the panel. Callers read texture.name right
        // after, which would fail while the image is unset.
        Assert.True(WaitFor(() => Scene.Find(Reward + "ItemImage").GetComponent<RawImage>().texture != null));
    }

    [Fact]
    public void StampCardHasASlotPerBoothStampedWhereThePlayerHasTheStamp()
    {
        StartApp();
        SignIn();
        OpenStampCard();

        Assert.Equal(new[] { "บูธ A", "บูธ B", "บูธ C" }, new[] { 1, 2, 3 }.Select(i => TextAt(Slots + "[" + i + "]/Name").text));
        // Sprite names tell stamped from unstamped slots. In the seed data the player holds the
        // stamps for booths A and B but not C.
        Assert.Equal(new[] { "stamp_done", "stamp_done", "stamp_empty" }, new[] { 1, 2, 3 }.Select(i => Sprite(Slots + "[" + i + "]")));
    }

    [Fact]
    public void MissionsListEachBoothDoneOrNotAndTheMapShowsTheEventMap()
    {
        StartApp();
        SignIn();
        OpenStampCard();

        Tap("Canvas/UIStampPage/MissionButton");
        const string rows = "Canvas/UIMissionPage/Rows/MissionRow(Clone)";
        Assert.True(WaitFor(() => PageName == "UIMissionPage" && Scene.Find(rows + "[3]") != null));
        Assert.Equal(new[] { "บูธ A", "บูธ B", "บูธ C" }, new[] { 1, 2, 3 }.Select(i => TextAt(rows + "[" + i + "]/Name").text));
        // The mission rows follow the stamp card: the same three booths with the same done, done,
        // not-done pattern.
        Assert.Equal(new[] { "mission_done", "mission_done", "mission_not_done" }, new[] { 1, 2, 3 }.Select(i => Sprite(rows + "[" + i + "]")));

        Tap("Canvas/UIMissionPage/BackButton");
        Assert.True(WaitFor(() => PageName == "UIStampPage"));
        Tap("Canvas/UIStampPage/MapButton");
        // The RawImage is found once, and WaitFor then polls its texture until the map has loaded.
        var map = Scene.Find("Canvas/UIMapPage/Map").GetComponent<RawImage>();
        Assert.True(WaitFor(() => PageName == "UIMapPage" && map.texture != null));
        // The loaded texture's name holds its source URL, which shows which image was fetched.
        Assert.Equal(ServerUrl + "/images/map.png", map.texture.name);
    }

    [Fact]
    public void RewardBoxPlaysAndShowsTheItemCodeTheServerGives()
    {
        StartApp();
        SignIn();
        OpenStampCard();

        Tap("Canvas/UIStampPage/RewardButton");
        Assert.True(WaitFor(() => PageName == "UIGamePage" && Scene.Find(Games + "[3]") != null));
        // Entering the game list through the reward button sets this header and hides the warning.
        // The test backs out once to check that Back returns to the stamp card before the real
        // pick.
        Assert.Equal("เลือกเกมที่ต้องการรับรางวัล Stamper", TextAt("Canvas/UIGamePage/Header").text);
        Assert.False(Scene.Find("Canvas/UIGamePage/Warning").activeSelf);
        Tap("Canvas/UIGamePage/BackButton");
        Assert.True(WaitFor(() => PageName == "UIStampPage"));

        ChooseGame(3);
        // The reward panel stays hidden until the box is opened.
        Assert.False(Scene.Find("Canvas/UIOpenReward/Reward").activeSelf);
        Tap("Canvas/UIOpenReward/OpenButton");
        // Opening plays in stages, and each is awaited in turn: shine, items, a fade past half
        // opacity, then the reward.
        Assert.True(WaitFor(() => Scene.Find("Canvas/UIOpenReward/Treasure/Shine").activeSelf), "no shine");
        Assert.True(WaitFor(() => Scene.Find("Canvas/UIOpenReward/Treasure/Items").activeSelf), "no items");
        var fader = Scene.Find("Canvas/UIOpenReward/Fader").GetComponent<Image>();
        Assert.True(WaitFor(() => fader.color.a > 0.5f), "no screen fade");
        WaitForReward();

        // These values are what the seed data holds for game 3.
        Assert.Equal("ไอเทม 4", TextAt(Reward + "ItemName").text);
        Assert.Equal("G3A-0001", TextAt(Reward + "ItemCode").text);
        Assert.Equal(ServerUrl + "/images/item4.png", Scene.Find(Reward + "ItemImage").GetComponent<RawImage>().texture.name);
        // Once the reward shows, the fader is fully transparent again.
        Assert.Equal(0f, fader.color.a);
    }

    [Fact]
    public void AFailedGameListKeepsTheRewardModeOnRetryAndCancelGoesBackToTheStampCard()
    {
        StartApp();
        SignIn();
        OpenStampCard();
        // The server is stopped after the stamp card has loaded, so only the game list request
        // fails.
        StopServer();
        Tap("Canvas/UIStampPage/RewardButton");
        Confirm();
        Assert.True(WaitFor(() => PopupText == "เกิดปัญหาในการเชื่อมต่อ"));
        // Even after the failure the page keeps the reward header and hidden warning, so a retry
        // stays in reward mode.
        Assert.Equal("เลือกเกมที่ต้องการรับรางวัล Stamper", TextAt("Canvas/UIGamePage/Header").text);
        Assert.False(Scene.Find("Canvas/UIGamePage/Warning").activeSelf);
        // Cancel in the error popup leads back to the stamp card instead of staying on the empty
        // game list.
        Tap("Canvas/Popup/Multiple/CancelButton");
        Assert.True(WaitFor(() => PageName == "UIStampPage"));
    }

    [Fact]
    public void ItemCodeHistoryListsCodesNewestFirstAndOpensEachReward()
    {
        // Two codes belong to exeId 1001 and one to 1002. Only two rows appear (no third row,
        // checked below), so the list holds just the signed-in player's codes.
        Seed(data => data["itemcodes"] = JsonNode.Parse(
            "[{\"exeId\":\"1001\",\"item_id\":1,\"code\":\"OLD-1\",\"redeem_at\":\"2021-08-29 22:18:30\"}," +
            " {\"exeId\":\"1001\",\"item_id\":3,\"code\":\"NEW-1\",\"redeem_at\":\"2022-01-05 09:07:00\"}," +
            " {\"exeId\":\"1002\",\"item_id\":2,\"code\":\"OTHER-1\",\"redeem_at\":\"2022-02-01 10:00:00\"}]"));
        StartApp();
        SignIn();

        Tap("Canvas/UIHomePage/MenuButton");
        Tap("Canvas/UIMenuPage/Panel/ItemCodeButton");
        Assert.True(WaitFor(() => PageName == "UIItemCodeHistoryPage" && Scene.Find(Rows + "[2]") != null), "no history");
        Assert.Null(Scene.Find(Rows + "[3]"));
        Assert.False(Scene.Find("Canvas/UIItemCodeHistoryPage/NoData").activeSelf);
        // This reads the four texts of row i in display order.
        string[] Row(int i) => new[] { "GameName", "ItemName", "Date", "Code" }.Select(t => TextAt(Rows + "[" + i + "]/" + t).text).ToArray();
        // The newer redeem_at comes first. "2022-01-05 09:07:00" is shown as day/month/year
        // 05/01/2022 and time 09:07.
        Assert.Equal(new[] { "เกมที่ 2", "ไอเทม 3", "วันที่ 05/01/2022 เวลา 09:07 น.", "NEW-1" }, Row(1));
        Assert.Equal(new[] { "เกมที่ 1", "ไอเทม 1", "วันที่ 29/08/2021 เวลา 22:18 น.", "OLD-1" }, Row(2));

        // Tapping a history row shows that code's reward straight away, without tapping
        // OpenButton.
        Tap(Rows + "[2]");
        Assert.True(WaitFor(() => PageName == "UIOpenReward"));
        WaitForReward();
        Assert.Equal("ไอเทม 1", TextAt(Reward + "ItemName").text);
        Assert.Equal("OLD-1", TextAt(Reward + "ItemCode").text);
        Assert.Equal(ServerUrl + "/images/item1.png", Scene.Find(Reward + "ItemImage").GetComponent<RawImage>().texture.name);
        // The box is reset to animate for the next opening.
        Assert.True(Scene.Find("Canvas/UIOpenReward/Treasure/Box").GetComponent<Animator>().enabled);
    }

    [Fact]
    public void RewardIsRefusedOnceTakenTodayHereOrElsewhereAndWhenNoCodeIsLeft()
    {
        // This empties the codes of the fourth item, the item game 3 gives out (as seen in the
        // reward test).
        Seed(data => data["items"][3]["codes"] = new JsonArray());
        StartApp();
        SignIn();
        OpenStampCard();

        // No code left for game 3: the server's 4403; the alert leads home.
        ChooseGame(3);
        Tap("Canvas/UIOpenReward/OpenButton");
        Assert.True(WaitFor(() => PopupText == "ITEM CODE หมด"));
        Confirm();
        Assert.True(WaitFor(() => PageName == "UIHomePage"));

        // A code from game 1, then a second try the same day: refused here, without a request.
        OpenStampCard();
        ChooseGame(1);
        Tap("Canvas/UIOpenReward/OpenButton");
        WaitForReward();
        Tap("Canvas/UIOpenReward/BackButton");
        Tap("Canvas/UIGamePage/BackButton");
        Assert.True(WaitFor(() => PageName == "UIStampPage"));
        // Printed captures the output during the tap and a short wait. The test then checks that
        // no /reserve/ request was printed, so the refusal came from the app itself.
        var printed = Printed(() => { Tap("Canvas/UIStampPage/RewardButton"); Engine.Wait(1); });
        // The popup is read without WaitFor because the refusal is shown without waiting on the
        // server.
        Assert.Equal("วันนี้คุณรับ ไอเทมไปแล้ว!", PopupText);
        Assert.Equal("UIStampPage", PageName);
        Assert.DoesNotContain("/reserve/", printed);

        // The same player on another device: the server's 4402.
        var otherDevice = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
        UseDevice(otherDevice);
        try
        {
            StartApp();
            SignIn();
            OpenStampCard();
            ChooseGame(2);
            Tap("Canvas/UIOpenReward/OpenButton");
            Assert.True(WaitFor(() => PopupText == "วันนี้คุณรับ ไอเทมไปแล้ว!"));
            Assert.False(Scene.Find("Canvas/UIOpenReward/Reward").activeSelf);
        }
        finally
        {
            // The finally block restores the usual prefs file and removes the temp one, even if an
            // assertion above fails, so later tests run on the default device.
            UseDevice(PrefsFile);
            File.Delete(otherDevice);
        }
    }

    [Fact]
    public void ItemCodeHistoryWithoutCodesShowsTheNoDataTextAndTheOtherButtonReachesIt()
    {
        StartApp();
        SignIn();

        Tap("Canvas/UIHomePage/MenuButton");
        Tap("Canvas/UIMenuPage/Panel/ItemCodeButton");
        Assert.True(WaitFor(() => PageName == "UIItemCodeHistoryPage"));
        Assert.True(WaitFor(() => Scene.Find("Canvas/UIItemCodeHistoryPage/NoData").activeSelf));
        // Rows without an index matches any cell, so null means the list has no cells at all.
        Assert.Null(Scene.Find(Rows));

        Tap("Canvas/UIItemCodeHistoryPage/BackButton");
        Assert.True(WaitFor(() => PageName == "UIHomePage"));
        Tap("Canvas/UIHomePage/MenuButton");
        Tap("Canvas/UIMenuPage/Panel/ItemCodeHistoryButton");
        // The second menu entry reaches the same page. IsShown checks that the page is actually
        // displayed, not just named as current.
        Assert.True(WaitFor(() => PageName == "UIItemCodeHistoryPage" && Scene.IsShown(UI.UIItemCodeHistoryPage)));
    }
}
