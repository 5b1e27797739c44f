/*
 * The rules the app rests on: the saved profile and its expiry, the per-round bingo flags, and the
 * diamond and answer rules.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RulesTests : AppTest
{
    [Fact]
    public void SavedProfileSurvivesARestartAndExpiresAfterExpiresIn()
    {
        Credential.SaveProfile("1001", new ResponseLogin { access_token = "access", refresh_token = "refresh", expires_in = 3600 });
        Credential.SaveIsAlive(1);
        // Resetting the engine and then loading the profile acts as a restart that only the saved
        // prefs survive.
        Engine.Reset();

        User.InitUser();
        User.LoadProfile();
        Assert.True(Credential.IsAlive);
        Assert.Equal("1001", User.Profile.ExeId);
        Assert.Equal("access", User.Profile.AccessToken);
        Assert.Equal("refresh", User.Profile.RefreshToken);
        // expires_in 3600 puts the expiry about an hour ahead. The range leaves room for the
        // seconds the test takes.
        Assert.InRange((Convert.ToDateTime(User.Profile.Expire) - DateTime.Now).TotalSeconds, 3590, 3601);

        User.DeleteProfile();
        Engine.Reset();
        User.LoadProfile();
        Assert.False(Credential.IsAlive);
        Assert.True(string.IsNullOrEmpty(User.Profile.AccessToken));
    }

    [Fact]
    public void BingoFlagsAndMarksArePerPlayerRoundAndBoard()
    {
        Credential.SaveProfile("1001", new ResponseLogin { expires_in = 60 });
        Credential.SaveBingoHasSelectBoard(1, 1);
        Credential.SaveBingoHasSelectedGame(1, 1);
        // Arguments are round 1, number 7, 0 and value 1. Lookups with 1 in the third place, or
        // with round 2, must give 0.
        Credential.SaveItemSelectBingo(1, 7, 0, 1);
        Credential.SetIsSendBingoData(1, true);
        Engine.Reset();

        Assert.Equal(1, Credential.GetBingoHasSelectBoard(1));
        Assert.Equal(1, Credential.GetBingoHasSelectedGame(1));
        Assert.Equal(1, Credential.GetItemSelectBingo(1, 7, 0));
        Assert.True(Credential.IsSendBingoData(1));
        Assert.Equal(0, Credential.GetBingoHasSelectBoard(2));
        Assert.Equal(0, Credential.GetItemSelectBingo(1, 7, 1));
        Assert.Equal(0, Credential.GetItemSelectBingo(2, 7, 0));

        // After another exe id signs in, the first player's flags no longer show, so the flags are
        // kept per player.
        Credential.SaveProfile("1002", new ResponseLogin { expires_in = 60 });
        Assert.Equal(0, Credential.GetBingoHasSelectedGame(1));
        Assert.False(Credential.IsSendBingoData(1));
    }

    [Fact]
    public void DiamondNeedsEveryDiamondTileAnsweredAndAnswersAreDrawnNumbers()
    {
        var board = new UserAndServerBoard { DrawedNumbers = new ResponseDrawedNumbers { data = new List<int>() } };
        // With no drawn numbers the round counts as not started, and one drawn number is enough to
        // start it.
        Assert.False(board.IsServerStart);
        board.DrawedNumbers.data.Add(12);
        Assert.True(board.IsServerStart);
        Assert.True(board.CheckAnswer(12));
        Assert.False(board.CheckAnswer(13));

        var items = new List<UIBingoItem>();
        for (int i = 0; i < 25; i++)
            items.Add(new GameObject("Tile" + i).AddComponent<UIBingoItem>());
        foreach (int index in new[] { 2, 6, 8, 10, 14, 16, 18 })
            items[index].isAnswer = true;
        // Seven diamond tiles plus the centre are still no diamond: the centre does not count, and
        // tile 22 is missing.
        items[12].isAnswer = true;
        Assert.False(board.IsDiamond(items));
        items[22].isAnswer = true;
        Assert.True(board.IsDiamond(items));
    }
}
