/*
 * Checks the helper classes that show mascots, count quests, report leaderboard scores and sell
 * in-app purchases. Each test starts from the cleared prefs and reset helper statics that GameTest
 * sets up. Results are read back through the helpers' getters, or by counting lines the game
 * writes to the captured log. Tests that need the UI call Program.Load first, then reach objects
 * under Program.Canvas by name.
 */
using System;
using Assets.Game.Enums;
using Assets.Game.World;
using Assets.Helpers;
using Assets.Helpers.SecurePrefs;
using Assets.Packs;
using Assets.UI.Base;
using Assets.UI.Enums;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HelperTests : GameTest
{
    /// <summary>
    /// Records the last object passed to OnClick, so a test can see which GameObject a click
    /// reached once this is set as Gui.CurrentManager.
    /// </summary>
    private class RecordingManager : IManager
    {
        public GameObject Clicked;

        public void RefreshManager()
        {
        }

        public void OnClick(GameObject obj)
        {
            Clicked = obj;
        }
    }

    /// <summary>
    /// Mascot names join pack id and mascot type, e.g. "0_mb2" for pack 0. A missing name makes the
    /// chained FindChild call throw instead of returning null.
    /// </summary>
    private static GameObject Mascot(string name)
    {
        return Program.Canvas.transform.FindChild("Mascots").FindChild(name).gameObject;
    }

    [Fact]
    public void MascotShowsThePacksMascotHidesThePreviousAndPassesClicks()
    {
        Program.Load();
        var manager = new RecordingManager();
        Gui.CurrentManager = manager;

        // Setting mb2 right after mb1 must leave only mb2 active.
        MascotHelper.Set(MascotType.mb1);
        MascotHelper.Set(MascotType.mb2);
        Assert.False(Mascot("0_mb1").activeSelf);
        Assert.True(Mascot("0_mb2").activeSelf);
        // The click has to reach the current manager with the mascot object itself as the
        // argument.
        Mascot("0_mb2").GetComponent<Button>().onClick.Invoke();
        Assert.Same(Mascot("0_mb2"), manager.Clicked);

        MascotHelper.Set(MascotType.mb0);
        Assert.False(Mascot("0_mb2").activeSelf);
        // After the pack switch, mascots come from the "1_" set, and the pack 0 mascot stays
        // hidden.
        PackManager.ChangePack(1);
        MascotHelper.Set(MascotType.mb2);
        Assert.True(Mascot("1_mb2").activeSelf);
        Assert.False(Mascot("0_mb2").activeSelf);
    }

    [Fact]
    public void CompletedQuestsAreCountedAndMoveWithTheirGoals()
    {
        // From cleared prefs, three quests already count as done and the recalculation returns
        // true.
        Assert.True(QuestHelper.RecalculateCompletedCount());
        Assert.Equal(3, QuestHelper.CompletedCount);
        // Raising PointLevel to 5 and KittensCollected to 1 completes two more quests, so 3
        // becomes 5.
        ObscuredPrefs.SetInt("PointLevel", 5);
        ObscuredPrefs.SetInt("KittensCollected", 1);
        QuestHelper.RecalculateCompletedCount();
        Assert.Equal(5, QuestHelper.CompletedCount);

        Assert.Equal(10, GameCenterHelper.NextReachLevel());
        Assert.Equal(4, GameCenterHelper.NextKittensCount());
        // Setting the next install date and taking the day gift leaves one completed quest. The
        // gift credits 100 coins, from 0 to 100.
        QuestHelper.SetNextInstallDate();
        GameCenterHelper.SaveDayGift();
        QuestHelper.RecalculateCompletedCount();
        Assert.Equal(1, QuestHelper.CompletedCount);
        Assert.Equal(100, GameCenterHelper.GetCoins());

        // A video viewed just now clears the last completed quest, and the recalculation now
        // returns false.
        VungleHelper.LastViewTime = DateTime.Now;
        Assert.False(QuestHelper.RecalculateCompletedCount());
        Assert.True(QuestHelper.InstallButton() > TimeSpan.FromDays(2));
        PackManager.ChangePack(1);
        Assert.Equal(5, GameCenterHelper.GetReachLevel());
    }

    [Fact]
    public void LeaderboardSignsInReportsTheScoreAndShowsTheBoard()
    {
        GameCenterHelper.AddCoins(1500);

        GooglePlayServicesHelper.ShowLeaderboards(LeaderBoardType.Coins);

        Assert.Equal(1, Logged("Signed in"));
        Assert.Equal(1, Logged("Score 1500 reported to YOUR_COINS_NEW_LEADERBOARD_ID"));
        Assert.Equal(1, Logged("Leaderboard shown: YOUR_COINS_NEW_LEADERBOARD_ID"));
    }

    [Fact]
    public void LeaderboardThresholdsPickTheOlderBoardsAndSkipNonPositiveScores()
    {
        // Coins of 200000 and points of 900 go to the older boards, where 1500 coins went to the
        // new one. Zero stars report nothing, but the stars board is still shown, and sign-in
        // happens once across the three calls.
        GameCenterHelper.AddCoins(200000);
        ObscuredPrefs.SetString("MaxPoints", "900");
        ObscuredPrefs.SetInt("MaxPointLevel", 150);

        GooglePlayServicesHelper.ShowLeaderboards(LeaderBoardType.Coins);
        GooglePlayServicesHelper.ShowLeaderboards(LeaderBoardType.Points);
        GooglePlayServicesHelper.ShowLeaderboards(LeaderBoardType.Stars);

        Assert.Equal(1, Logged("Signed in"));
        Assert.Equal(1, Logged("Score 200000 reported to YOUR_COINS_LEADERBOARD_ID"));
        Assert.Equal(1, Logged("Score 900 reported to YOUR_POINTS_LEADERBOARD_ID"));
        Assert.Equal(0, Logged("reported to YOUR_STARS"));
        Assert.Equal(1, Logged("Leaderboard shown: YOUR_STARS_NEW_LEADERBOARD_ID"));
    }

    [Fact]
    public void BillingSellsOnlyWhenConnectedAndNotSoldAndRecordsPurchases()
    {
        // Selling before Connect fails and only logs the "no money" sound.
        InAppHelper.Sell(PurchaseType.mbbuy1500);
        Assert.Equal(1, Logged("Sound: no money"));
        GoogleIAB.MarkPaidForTest("mbdisableads");
        GoogleIAB.MarkPaidForTest("mbbuy1500");

        // Connect picks up purchases already marked paid: ads are disabled and 1500 coins are
        // credited.
        InAppHelper.Connect();
        Assert.True(InAppHelper.IsConnected());
        Assert.True(InAppHelper.IsPurchaseSold(PurchaseType.mbdisableads));
        Assert.False(GameCenterHelper.IsFreeGame);
        Assert.Equal(1500, GameCenterHelper.GetCoins());
        // A second purchase check must not credit the same purchase again.
        InAppHelper.CheckPurchases();
        Assert.Equal(1500, GameCenterHelper.GetCoins());

        // Selling an item that is already sold fails the same way, so the sound count rises to 2.
        InAppHelper.Sell(PurchaseType.mbdisableads);
        Assert.Equal(2, Logged("Sound: no money"));
        // A newly paid item sells at once: 1500 + 25000 = 26500 coins.
        GoogleIAB.MarkPaidForTest("mbbuy25000");
        InAppHelper.Sell(PurchaseType.mbbuy25000);
        Assert.True(SecureItems.IsPurchase(PurchaseType.mbbuy25000));
        Assert.True(InAppHelper.IsPurchaseSold(PurchaseType.mbbuy25000));
        Assert.Equal(26500, GameCenterHelper.GetCoins());
    }
}
