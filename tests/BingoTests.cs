/*
 * Bingo: the rounds list, playing a round over the socket, coming back to a board, the end of a
 * round and exit, and the bingo history, each from the app's start against the server stand-in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BingoTests : AppTest
{
    /// <summary>
    /// Round titles exactly as the list items show them; Items keys its dictionary by these, so a
    /// title change breaks every lookup.
    /// </summary>
    const string Red = "รอบสีแดง", Blue = "รอบสีน้ำเงิน";
    /// <summary>
    /// Tile indices on the 5x5 board, row-major (row i / 5, column i % 5), that form a diamond
    /// around the centre tile 12, which is left out. For example, 14 is row 2, column 4, and 22 is
    /// row 4, column 2.
    /// </summary>
    static readonly int[] Diamond = { 2, 6, 8, 10, 14, 16, 18, 22 };

    /// <summary>
    /// Starts the app, signs in and opens the rounds page. The wait requires at least two listed
    /// rounds, which the later lookups of Red and Blue rely on.
    /// </summary>
    static void OpenRounds(string exeId = "1001", string password = "pass1001")
    {
        StartApp();
        SignIn(exeId, password);
        Tap("Canvas/UIHomePage/BingoEvent/BingoBanner");
        Assert.True(WaitFor(() => PageName == "UIRoundPage" && Items("RoundList").Count >= 2));
    }

    /// <summary>The round items of a list (RoundList or BoardList) by title, with their paths.</summary>
    static Dictionary<string, string> Items(string list)
    {
        // A later item with a title already seen replaces the earlier path, and children without a
        // Title are skipped, so the result can hold fewer entries than Content has children.
        var items = new Dictionary<string, string>();
        var content = Scene.Find("Canvas/UIRoundPage/" + list + "/Content");
        int count = content.transform.childCount;
        for (int i = 1; i <= count; i++)
        {
            // Paths get a 1-based "[i]" suffix only when there are several clones. With three
            // children the second is ".../EventItem(Clone)[2]"; with one it is plain
            // ".../EventItem(Clone)".
            string path = "Canvas/UIRoundPage/" + list + "/Content/EventItem(Clone)" + (count > 1 ? "[" + i + "]" : "");
            var title = Scene.Find(path + "/Title");
            if (title != null)
                items[title.GetComponent<Text>().text] = path;
        }
        return items;
    }

    /// <summary>Taps a round, picks a game on the game page and confirms: the play page opens.</summary>
    static void Play(string round = Red, int game = 1)
    {
        Tap(Items("RoundList")[round]);
        // Waiting for the third game cell ensures the list is filled before a 1-based game index
        // is tapped.
        Assert.True(WaitFor(() => PageName == "UIGamePage" && Scene.Find("Canvas/UIGamePage/List/GameCell(Clone)[3]") != null));
        Tap("Canvas/UIGamePage/List/GameCell(Clone)[" + game + "]");
        Confirm();
        // A tile reads 0 until its number text parses, so this waits until the board's numbers are
        // filled in and not just until the page is shown.
        Assert.True(WaitFor(() => PageName == "UIGamePlayPage" && Tiles().All(n => n > 0)), "play page not reached");
    }

    /// <summary>
    /// Tile(7) gives ".../Tile07", matching the two-digit names that Tiles reads.
    /// </summary>
    static string Tile(int i) => "Canvas/UIGamePlayPage/Board/Tile" + i.ToString("00");

    static List<int> Tiles(string board = "Canvas/UIGamePlayPage/Board")
    {
        return Enumerable.Range(0, 25).Select(i =>
        {
            // int.TryParse leaves n at 0 on empty or non-numeric text, so an unfilled tile reads
            // as 0 rather than throwing.
            int.TryParse(TextAt(board + "/Tile" + i.ToString("00") + "/Number").text, out int n);
            return n;
        }).ToList();
    }

    static void Draw(int number, int round = 1)
    {
        // Round id 1 is the one these tests play as Red; the wait ensures the client has received
        // the draw before a tile with this number is tapped.
        Operator("/admin/rounds/" + round + "/draw?number=" + number);
        Assert.True(WaitFor(() => User.UserAndServerBoard.DrawedNumbers.data.Contains(number)), "draw not received");
    }

    [Fact]
    public void RoundsListOpenRoundsWithTitleDateCountdownAndBoardList()
    {
        // Round 2 starts three seconds after the server does.
        StopServer();
        StartServer(DataWith("\"startMinutes\": 60", "\"startMinutes\": 0.05"));
        OpenRounds();

        var items = Items("RoundList");
        Assert.Equal(2, items.Count);
        string red = items[Red], blue = items[Blue];
        Assert.Equal(Util.HexToColor("#E53935"), TextAt(red + "/Title").color);
        Assert.Equal("tile_red_normal", Sprite(red));
        // The red round's date is checked against five minutes before now. The year is shifted by
        // 543, so 2024 must appear as 2567, and the month name is taken from Util.DateTH at month
        // - 1.
        var start = DateTime.Now.AddMinutes(-5);
        Assert.Matches("^รอบวันที่ " + start.Day.ToString("00") + " " + Util.DateTH[start.Month - 1] + " " + (start.Year + 543) + " เวลา \\d\\d:\\d\\d น.$", TextAt(red + "/Detail").text);
        Assert.True(Scene.Find(red + "/Join").activeSelf);
        Assert.True(Scene.Find(blue + "/CantJoin").activeSelf);
        Assert.Contains("วินาที", TextAt(blue + "/CantJoin/Time").text);
        // The countdown has to run out on its own, so this wait gets a larger limit than the other
        // waits.
        Assert.True(WaitFor(() => Scene.Find(blue + "/Join").activeSelf, 100), "countdown did not turn to join");
        Assert.False(Scene.Find(blue + "/CantJoin").activeSelf);

        // A round with a board also stands in the second list.
        Play(Red);
        // After leaving the play page, Red stands in both lists while Blue stands only in the
        // round list.
        Tap("Canvas/UIGamePlayPage/BackButton");
        Assert.True(WaitFor(() => PageName == "UIRoundPage" && Items("RoundList").Count == 2 && Items("BoardList").Count == 1));
        // The toggle swaps which list is active and changes its own label.
        Tap("Canvas/UIRoundPage/ToggleButton");
        Assert.True(Scene.Find("Canvas/UIRoundPage/BoardList").activeInHierarchy);
        Assert.False(Scene.Find("Canvas/UIRoundPage/RoundList").activeInHierarchy);
        Assert.Equal(new[] { Red }, Items("BoardList").Keys);
        Assert.Equal("รอบทั้งหมด", TextAt("Canvas/UIRoundPage/ToggleButton/Text").text);
    }

    [Fact]
    public void CountdownToARoundMoreThanADayAwayCountsAllItsHours()
    {
        StopServer();
        // 1500 minutes is 25 hours. A few seconds pass before the check, so the countdown reads 24
        // hours 59 minutes, and the hours go past 24 rather than wrapping.
        StartServer(DataWith("\"startMinutes\": 60", "\"startMinutes\": 1500"));
        OpenRounds();
        Assert.StartsWith("24 ชม. 59 นาที", TextAt(Items("RoundList")[Blue] + "/CantJoin/Time").text);
    }

    [Fact]
    public void PlayMarksDrawnTilesAndSendsBingo()
    {
        OpenRounds();
        Play(Red, 2);

        var numbers = Tiles();
        // Column c = i % 5 holds numbers 15c+1 to 15c+15. For example, tile 7 is in column 2, so
        // its number must be 31 to 45.
        for (int i = 0; i < 25; i++)
            Assert.InRange(numbers[i], 15 * (i % 5) + 1, 15 * (i % 5) + 15);
        Assert.Equal("board_red", Sprite("Canvas/UIGamePlayPage/Board"));
        Assert.True(WaitFor(() => Scene.Find("Canvas/UIGamePlayPage/Cover").GetComponent<RawImage>().texture?.name.EndsWith("game2.png") == true));

        // The number is not drawn yet, so tapping the tile leaves its sprite unmarked.
        Tap(Tile(Diamond[0]));
        Assert.Equal("tile_red_normal", Sprite(Tile(Diamond[0])));
        foreach (int i in Diamond)
            Draw(numbers[i]);
        // Only seven of the eight diamond tiles are marked, which is not a bingo, so the dialog
        // must stay hidden.
        foreach (int i in Diamond.Take(7))
            Tap(Tile(i));
        Assert.Equal("tile_red_bingo", Sprite(Tile(Diamond[0])));
        // The mark is persisted for round 1 under the tile's number.
        Assert.Equal(1, Credential.GetItemSelectBingo(1, numbers[Diamond[0]], 0));
        Assert.False(Scene.Find("Canvas/UIGamePlayPage/BingoDialog").activeSelf);

        string printed = Printed(() =>
        {
            // The eighth tap completes the diamond, and the bingo flag for round 1 is set once the
            // send has happened.
            Tap(Tile(Diamond[7]));
            Assert.True(WaitFor(() => Credential.IsSendBingoData(1)));
        }, "BINGO round");
        Assert.Contains("BINGO round 1 exe 1001", printed);
        Assert.True(Scene.Find("Canvas/UIGamePlayPage/BingoDialog").activeSelf);
        var page = UI.UIGamePlayPage;
        // Diamond[3] is tile 10; its background now uses the page's shine material, and a positive
        // _ShineLocation shows the shine has moved.
        Assert.Same(page.mat, page.GetBingoItems()[Diamond[3]].GetBackground().material);
        Assert.True(page.mat.GetFloat("_ShineLocation") > 0);
    }

    [Fact]
    public void ComingBackKeepsMarksAndSecondDeviceGetsBoardForOtherGame()
    {
        OpenRounds();
        Play(Red, 1);
        var numbers = Tiles();
        // Two numbers are drawn but only tile 0 is marked, so the restored board can tell a marked
        // tile from a merely drawn one.
        Draw(numbers[0]);
        Draw(numbers[1]);
        Tap(Tile(0));
        Tap("Canvas/UIGamePlayPage/ExitButton");
        Confirm();
        Assert.True(WaitFor(() => PageName == "UIRoundPage"));

        // The round already has a board, so tapping it goes straight to the play page without the
        // game page. isProcessing is awaited so the board has loaded.
        Tap(Items("RoundList")[Red]);
        Assert.True(WaitFor(() => PageName == "UIGamePlayPage" && !UI.isProcessing));
        Assert.Equal(numbers, Tiles());
        Assert.Equal("tile_red_bingo", Sprite(Tile(0)));
        Assert.Equal("tile_red_normal", Sprite(Tile(1)));

        // Blue has not started: a board made here, then another game chosen on a second device.
        Tap("Canvas/UIGamePlayPage/ExitButton");
        Confirm();
        Play(Blue, 1);
        var blueNumbers = Tiles();
        // A separate prefs file stands for another device with the same account and none of the
        // first device's local flags.
        UseDevice(PrefsFile + ".second");
        try
        {
            OpenRounds();
            Play(Blue, 3);
            // The second device gets the same numbers as the first, and only the chosen game
            // changes to 3.
            Assert.Equal(blueNumbers, Tiles());
            Assert.Equal(3, User.UserAndServerBoard.Board.data.game);
            Assert.True(WaitFor(() => Scene.Find("Canvas/UIGamePlayPage/Cover").GetComponent<RawImage>().texture?.name.EndsWith("game3.png") == true));
            Assert.Equal("board_blue", Sprite("Canvas/UIGamePlayPage/Board"));
        }
        finally
        {
            // The second prefs file is deleted even on failure, so other tests never start from
            // it.
            File.Delete(PrefsFile + ".second");
        }
    }

    [Fact]
    public void StartedRoundWithoutBoardCannotBePlayed()
    {
        // Drawing numbers before the app opens puts round 1 in its started state while this player
        // has no board.
        for (int n = 1; n <= 7; n++)
            Operator("/admin/rounds/1/draw?number=" + n);
        OpenRounds();
        Tap(Items("RoundList")[Red]);
        Assert.True(WaitFor(() => PopupText != null));
        Assert.Equal("กิจกรรมได้เริ่มแล้ว ไม่สามารถเล่นได้", PopupText);
        Assert.Equal("UIRoundPage", PageName);
    }

    [Fact]
    public void EndOfRoundVibratesAndReturnsToRefreshedRounds()
    {
        OpenRounds();
        Play(Red, 1);
        // The end of the round must both show the end popup and log a vibrate before the popup is
        // confirmed.
        string printed = Printed(() =>
        {
            Operator("/admin/rounds/1/end");
            Assert.True(WaitFor(() => PopupText == "กิจกรรมสิ้นสุดแล้ว"));
        });
        Assert.Contains("vibrate", printed);
        Confirm();
        // The refreshed list has only Blue, so the ended round is gone.
        Assert.True(WaitFor(() => PageName == "UIRoundPage" && Items("RoundList").Count == 1));
        Assert.Equal(new[] { Blue }, Items("RoundList").Keys);
        // Five more seconds show that no popup comes back and the socket stays closed.
        Engine.Wait(5);
        Assert.Null(PopupText);
        Assert.False(SocketIOManager.Instance.ws.IsAlive);
    }

    [Fact]
    public void LostSocketReconnectsWithoutSecondBingoAndExitClosesIt()
    {
        OpenRounds();
        Play(Red, 1);
        var numbers = Tiles();
        foreach (int i in Diamond)
            Draw(numbers[i]);
        foreach (int i in Diamond)
            Tap(Tile(i));
        Assert.True(WaitFor(() => Credential.IsSendBingoData(1)));

        // The current socket is kept so that a reconnect can be detected as a different instance.
        var lost = SocketIOManager.Instance.ws;
        string printed = Printed(() =>
        {
            lost.Close();
            // A draw made while the socket is down must still arrive after the reconnect.
            Operator("/admin/rounds/1/draw?number=" + numbers[0]);
            Assert.True(WaitFor(() => SocketIOManager.Instance.ws != lost && SocketIOManager.Instance.ws.IsAlive && PopupText != null), "no reconnect");
            // The extra half second catches any late output, so the missing bingo log cannot be a
            // timing accident.
            Engine.Wait(0.5f);
        });
        Assert.Contains(numbers[0], User.UserAndServerBoard.DrawedNumbers.data);
        Assert.Equal("คุณ BINGO แล้ว", PopupText);
        // The flag saved from the earlier bingo stops a second bingo from being sent after the
        // reconnect.
        Assert.DoesNotContain("BINGO round", printed);
        Assert.Equal(numbers, Tiles());
        Assert.True(Loopping.Instance.isLoop);

        Confirm();
        printed = Printed(() =>
        {
            Tap("Canvas/UIGamePlayPage/ExitButton");
            Confirm();
            Assert.True(WaitFor(() => PageName == "UIRoundPage"));
        }, "SOCKET closed");
        // Leaving the play page logs that the socket was closed, with the round and exe id.
        Assert.Contains("SOCKET closed round 1 exe 1001", printed);
        Assert.False(SocketIOManager.Instance.ws.IsAlive);
    }

    [Fact]
    public void HistoryListsRoundsAndShowsBoard()
    {
        StartApp();
        SignIn();
        Tap("Canvas/UIHomePage/MenuButton");
        Tap("Canvas/UIMenuPage/Panel/HistoryButton");
        Assert.True(WaitFor(() => PageName == "UIHistoryPage"));
        // Before any board exists, the history shows its empty text.
        Assert.True(TextAt("Canvas/UIHistoryPage/EmptyText").enabled);

        Tap("Canvas/UIHistoryPage/BackButton");
        Assert.True(WaitFor(() => PageName == "UIHomePage"));
        Tap("Canvas/UIHomePage/BingoEvent/BingoBanner");
        Assert.True(WaitFor(() => PageName == "UIRoundPage" && Items("RoundList").Count == 2));
        // Playing Red with game 2 creates the board that the history must list after the restart.
        Play(Red, 2);
        var numbers = Tiles();

        // The next start signs straight back in.
        StartApp();
        Assert.True(WaitFor(() => PageName == "UIHomePage" && !UI.isProcessing));
        Tap("Canvas/UIHomePage/MenuButton");
        Tap("Canvas/UIMenuPage/Panel/HistoryButton");
        const string item = "Canvas/UIHistoryPage/List/HistoryItem(Clone)";
        Assert.True(WaitFor(() => PageName == "UIHistoryPage" && Scene.Find(item) != null));
        Assert.False(TextAt("Canvas/UIHistoryPage/EmptyText").enabled);
        Assert.Equal(Red, TextAt(item + "/Title").text);
        Assert.Equal("รอบ 1", TextAt(item + "/Round").text);
        // The history date has the form dd/month/yyyy time, with the month name taken as in the
        // rounds list.
        Assert.Matches("^วันที่ \\d\\d/" + Util.DateTH[DateTime.Now.AddMinutes(-5).Month - 1] + "/\\d{4} เวลา \\d\\d:\\d\\d น.$", TextAt(item + "/Date").text);

        Tap(item + "/DetailButton");
        Assert.True(WaitFor(() => Scene.Find("Canvas/UIHistoryPage/BoardPanel").activeSelf
            && Scene.Find("Canvas/UIHistoryPage/BoardPanel/Cover").GetComponent<RawImage>().texture != null));
        Assert.Equal(numbers, Tiles("Canvas/UIHistoryPage/BoardPanel/Board"));
        // The panel's round text reuses the item's date after its prefix, so both come from the
        // same round date.
        Assert.Equal("รอบวันที่ " + TextAt(item + "/Date").text.Substring("วันที่ ".Length), TextAt("Canvas/UIHistoryPage/BoardPanel/RoundText").text);
        Assert.EndsWith("game2.png", Scene.Find("Canvas/UIHistoryPage/BoardPanel/Cover").GetComponent<RawImage>().texture.name);
        Tap("Canvas/UIHistoryPage/BoardPanel/CloseButton");
        Assert.True(WaitFor(() => !Scene.Find("Canvas/UIHistoryPage/BoardPanel").activeSelf));
    }
}
