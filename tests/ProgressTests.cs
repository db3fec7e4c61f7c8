/*
 * Checks the saved progress that GameCenterHelper and SecureItems keep. This covers stars per
 * pack, mode and level, current levels, mode locks, rewards, scores, owned mods, a points
 * migration, ad pacing and rate links. Tests write prefs directly, call a helper and compare what
 * it returns; some also read the captured log. One test shifts local time through the TZ variable
 * and puts it back in a finally block, so later tests run in the real zone.
 */
using System;
using System.Linq;
using Assets.Game.World;
using Assets.Helpers;
using Assets.Helpers.Contracts;
using Assets.Helpers.SecurePrefs;
using Assets.Packs;
using Assets.UI.Enums;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class ProgressTests : GameTest
{
    [Fact]
    public void RestoreDefaultCurrentLevelsJudgesEachPackByItsOwnLocks()
    {
        Program.Load();
        // "Medium_0" unlocks Medium in pack 0 only. The switch then makes pack 1 the current pack
        // while pack 0 progress is saved.
        ObscuredPrefs.SetInt("Medium_0", 1);
        PackManager.ChangePack(1);
        GameCenterHelper.SaveStarsCount(0, HardMode.Medium, 0, 3);
        GameCenterHelper.SaveStarsCount(0, HardMode.Medium, 1, 2);
        GameCenterHelper.SaveCurrentLevel(0, HardMode.Medium, 50);
        GameCenterHelper.SaveCurrentLevel(1, HardMode.Medium, 7);

        GameCenterHelper.RestoreDefaultCurrentLevels();

        // Pack 0 has Medium unlocked and stars on levels 0 and 1, so its current level goes from
        // 50 to 2, the first level without stars. Pack 1 has no Medium unlock, and its 7 is left
        // unchanged.
        Assert.Equal(2, GameCenterHelper.GetCurrentLevel(0, HardMode.Medium));
        Assert.Equal(7, GameCenterHelper.GetCurrentLevel(1, HardMode.Medium));
        Assert.Equal(HardMode.Easy, World.Instance.Cicle.Mode);
    }

    [Fact]
    public void StarsAreStoredPerLevelAndCounted()
    {
        GameCenterHelper.SaveStarsCount(1, HardMode.Hard, 0, 3);
        GameCenterHelper.SaveStarsCount(1, HardMode.Hard, 1, 2);
        GameCenterHelper.SaveStarsCount(1, HardMode.NightMare, 4, 3);

        // A level with nothing stored reads as 0 stars. The first level not played in Hard is 2,
        // after levels 0 and 1.
        Assert.Equal(2, GameCenterHelper.GetStarsCount(1, HardMode.Hard, 1));
        Assert.Equal(0, GameCenterHelper.GetStarsCount(1, HardMode.Easy, 1));
        Assert.Equal(2, GameCenterHelper.GetFirstNotPlayed(1, HardMode.Hard));
        // Only three-star levels count as completed. Hard has one (level 0), and all modes of pack
        // 1 have two (Hard 0 and NightMare 4).
        Assert.Equal(1, GameCenterHelper.GetCompleted(1, HardMode.Hard));
        Assert.Equal(2, GameCenterHelper.GetCompletedAllLevels(1));
        // Hard holds 3 + 2 = 5 stars, and all saved stars add up to 3 + 2 + 3 = 8.
        Assert.Equal(5, GameCenterHelper.GetLevelsStars(1, HardMode.Hard));
        Assert.Equal(8, GameCenterHelper.GetAchivedStars());
        var levels = GameCenterHelper.GetLevels(1, HardMode.Hard, 4);
        // GetLevels returns the first four levels in order, and only level 2 is flagged as the
        // first not played.
        Assert.Equal(new[] { 3, 2, 0, 0 }, levels.Select(l => l.Stars));
        Assert.Equal(new[] { 2 }, levels.Where(l => l.IsFirstNotPlayed).Select(l => l.Number));
    }

    [Fact]
    public void AFullModeHasNoFirstNotPlayedLevelAndBytesFillLevelsInOrder()
    {
        var bytes = Enumerable.Repeat((byte)1, 200).ToArray();
        // With a count of 192, 192 bytes are consumed from offset 0 of the 200 given, and the
        // return value is that count. Each byte becomes the star count of the next level.
        Assert.Equal(192, GameCenterHelper.SaveNextStarsFromBytes(0, HardMode.Easy, 192, 0, bytes));

        // With all 192 levels starred there is no first unplayed level, so -1 comes back. Reading
        // stars at -1 gives 0, and one star per level means none are completed, for a total of
        // 192.
        Assert.Equal(-1, GameCenterHelper.GetFirstNotPlayed(0, HardMode.Easy));
        Assert.Equal(0, GameCenterHelper.GetStarsCount(0, HardMode.Easy, -1));
        Assert.Equal(0, GameCenterHelper.GetCompleted(0, HardMode.Easy));
        Assert.Equal(192, GameCenterHelper.GetLevelsStars(0, HardMode.Easy));
    }

    [Fact]
    public void OldPerLevelStarsMoveOnceIntoTheStarsArray()
    {
        // Stars under the old per-level key are read once into the stars array. Changing the old
        // key afterwards leaves the stored 2 unchanged.
        PlayerPrefs.SetInt(LevelInfo.GetStarsLevelName(2, HardMode.Medium, 3), 2);

        Assert.Equal(2, GameCenterHelper.GetStarsCount(2, HardMode.Medium, 3));
        PlayerPrefs.SetInt(LevelInfo.GetStarsLevelName(2, HardMode.Medium, 3), 1);
        Assert.Equal(2, GameCenterHelper.GetStarsCount(2, HardMode.Medium, 3));
    }

    [Fact]
    public void ModesUnlockPerPackAndTheLastHardModeIsKeptPerPack()
    {
        // "Hard_3" unlocks Hard in pack 3 only, so the highest unlocked mode is Hard there and
        // Easy for the current pack 0.
        ObscuredPrefs.SetInt("Hard_3", 1);

        Assert.Equal(HardMode.Hard, GameCenterHelper.NotLockedHardMode(3));
        Assert.Equal(HardMode.Easy, GameCenterHelper.NotLockedHardMode());
        // Unlocking Hard does not unlock Medium in the same pack, and Easy is never locked.
        Assert.True(SecureItems.IsModeLocked(HardMode.Medium, 3));
        Assert.False(SecureItems.IsModeLocked(HardMode.Easy));
        PackManager.ChangePack(3);
        Assert.False(SecureItems.IsModeLocked(HardMode.Hard));
        // The last hard mode is kept per pack: Hard for pack 3, and still the default Easy for
        // pack 0.
        GameCenterHelper.SaveLastHardMode(HardMode.Hard);
        Assert.Equal(HardMode.Hard, GameCenterHelper.GetLastHardMode());
        PackManager.ChangePack(0);
        Assert.Equal(HardMode.Easy, GameCenterHelper.GetLastHardMode());
        // Hard costs 5000, described with a space between thousands, and Easy is free.
        Assert.Equal(5000, GameCenterHelper.GetModePrice(HardMode.Hard));
        Assert.Equal("$ 5 000", GameCenterHelper.GetModePriceDescription(HardMode.Hard));
        Assert.Equal(0, GameCenterHelper.GetModePrice(HardMode.Easy));
    }

    [Fact]
    public void RewardsAreDrawnInTheirRangesAndCapped()
    {
        // Before any draw the video reward reads 40 and the gift reward 120.
        Assert.Equal(40, GameCenterHelper.GetVideoReward());
        Assert.Equal(120, GameCenterHelper.GetGiftOfTheDayReward());
        var video = GameCenterHelper.NextVideoReward();
        var gift = GameCenterHelper.NextGiftOfTheDayReward();

        // A drawn video reward lies in 40..90 in steps of 10, a gift in 60..110, and each draw is
        // saved for the getters.
        Assert.InRange(video, 40, 90);
        Assert.Equal(0, video % 10);
        Assert.Equal(video, GameCenterHelper.GetVideoReward());
        Assert.InRange(gift, 60, 110);
        Assert.Equal(gift, GameCenterHelper.GetGiftOfTheDayReward());
        // A stored video reward above the cap is read back as 100.
        PlayerPrefs.SetInt(GameCenterHelper.VideoReward, 500);
        Assert.Equal(100, GameCenterHelper.GetVideoReward());
    }

    [Fact]
    public void ScoresKeepTheBestAndTodaysBestAndGamesAreCounted()
    {
        // SaveScore returns true only when the best score rises: the first 50 does, an equal 50
        // and a lower 20 do not.
        Assert.True(GameCenterHelper.SaveScore(50));
        Assert.False(GameCenterHelper.SaveScore(50));
        Assert.False(GameCenterHelper.SaveScore(20));
        Assert.Equal(50, GameCenterHelper.GetBestScore());
        Assert.Equal(50, GameCenterHelper.GetBestDayScore());
        // Changing the stored date makes today's best stale, so it reads 0. Saving 30 then sets
        // today's best while returning false, because the overall best stays 50.
        PlayerPrefs.SetInt(GameCenterHelper.BestDayScoreDateKey, 5);
        Assert.Equal(0, GameCenterHelper.GetBestDayScore());
        Assert.False(GameCenterHelper.SaveScore(30));
        Assert.Equal(30, GameCenterHelper.GetBestDayScore());
        // UpdateGameCount returns the new total, so the second call gives 2.
        GameCenterHelper.UpdateGameCount();
        Assert.Equal(2, GameCenterHelper.UpdateGameCount());
        Assert.Equal(2, GameCenterHelper.GetGameCount());
    }

    [Fact]
    public void TodaysBestScoreHoldsPastNoonAndTheDayGiftComesBackAtMidnight()
    {
        // Picks the UTC offset that makes local time ten o'clock, in the range -12..11. For
        // example, at 14 UTC (10 - 14 + 36) % 24 - 12 = -4, and 14 - 4 = 10.
        var morning = (10 - DateTime.UtcNow.Hour + 36) % 24 - 12;
        try
        {
            SetUtcOffset(morning);
            GameCenterHelper.SaveScore(50);
            // Three hours later it is 13:00 local on the same day, so today's best must still be
            // 50.
            SetUtcOffset(morning + 3);
            Assert.Equal(50, GameCenterHelper.GetBestDayScore());
            GameCenterHelper.SaveDayGift();
            // The day gift taken at 13:00 comes back at midnight, 11 hours away, which is under
            // 12.
            Assert.True(QuestHelper.GiftOfTheDay() < TimeSpan.FromHours(12));
        }
        finally
        {
            // Clearing TZ and the cache puts the process back in its own zone for the tests that
            // follow.
            Environment.SetEnvironmentVariable("TZ", null);
            TimeZoneInfo.ClearCachedData();
        }
    }

    /// <summary>Moves local time to the given hours from UTC, through the time zone.</summary>
    private static void SetUtcOffset(int hours)
    {
        // Etc/GMT names flip the sign, so three hours ahead of UTC is "Etc/GMT-3", and zero
        // becomes "Etc/GMT+0". Clearing the cache makes TimeZoneInfo.Local read TZ again.
        Environment.SetEnvironmentVariable("TZ", "Etc/GMT" + (hours > 0 ? "-" : "+") + Math.Abs(hours));
        TimeZoneInfo.ClearCachedData();
    }

    [Fact]
    public void OnlyOwnedModsCanBeChosen()
    {
        PlayerPrefs.SetString(GameCenterHelper.ModsKey, "5,7");

        // Mods 0 to 3 are owned without any purchase, and the saved list adds 5 and 7. The current
        // mod defaults to 3.
        Assert.Equal(new[] { 0, 1, 2, 3, 5, 7 }, GameCenterHelper.GetBuysMods().OrderBy(m => m));
        Assert.Equal(3, GameCenterHelper.GetCurrentMod());
        // Mod 6 is not owned, so choosing it keeps 3, while the owned 7 is accepted.
        GameCenterHelper.SetCurrentMod(6);
        Assert.Equal(3, GameCenterHelper.GetCurrentMod());
        GameCenterHelper.SetCurrentMod(7);
        Assert.Equal(7, GameCenterHelper.GetCurrentMod());
    }

    [Fact]
    public void OldPointsAreCopiedIntoThreePacksOnlyOnce()
    {
        // The first migration copies 700 into packs 0, 1 and 2. The second, with 800, changes
        // nothing, so pack 1 keeps its later 900 and pack 3 stays 0.
        GameCenterHelper.UpdateToNewSkillVersion(700);
        GameCenterHelper.SavePoints(1, 900);
        GameCenterHelper.UpdateToNewSkillVersion(800);

        Assert.Equal(700, GameCenterHelper.GetPoints(0));
        Assert.Equal(900, GameCenterHelper.GetPoints(1));
        Assert.Equal(700, GameCenterHelper.GetPoints(2));
        Assert.Equal(0, GameCenterHelper.GetPoints(3));
    }

    [Fact]
    public void AdsShowForFreeGamesAfterFiveGamesAtMostEveryFourMinutes()
    {
        AdHelper.PrepareAds();
        // Four games are one short of the threshold, so no interstitial is shown.
        for (int i = 0; i < 4; i++)
            GameCenterHelper.UpdateGameCount();
        GameCenterHelper.ShowAds();
        Assert.DoesNotContain("Interstitial", Log.ToString());

        // The fifth game allows one ad, and the immediate second ShowAds is held back by the
        // interval.
        GameCenterHelper.UpdateGameCount();
        GameCenterHelper.ShowAds();
        GameCenterHelper.ShowAds();
        Assert.Single(Log.ToString().Split('\n'), l => l.Contains("Interstitial shown"));
        Assert.DoesNotContain("No interstitial loaded", Log.ToString());

        // With ads bought and the interval cleared, ShowAds makes no attempt, so nothing logs that
        // no interstitial was loaded.
        SecureItems.OnPurchaseSell(PurchaseType.mbdisableads);
        ResetStatics(typeof(GameCenterHelper), "_prevShowAd");
        PlayerPrefs.DeleteKey(GameCenterHelper.LastAdsShow);
        GameCenterHelper.ShowAds();
        Assert.DoesNotContain("No interstitial loaded", Log.ToString());
    }

    [Fact]
    public void AdsArePreparedAgainAfterFourFailedShows()
    {
        // Ads were never prepared, so each show fails. The fourth failure prepares them again and
        // logs it.
        for (int i = 0; i < 5; i++)
            GameCenterHelper.UpdateGameCount();
        for (int show = 1; show <= 4; show++)
        {
            // Each round clears the in-memory last show and sets the stored one to five minutes
            // ago, which is past the four-minute interval.
            ResetStatics(typeof(GameCenterHelper), "_prevShowAd");
            PlayerPrefs.SetString(GameCenterHelper.LastAdsShow, DateTime.Now.AddMinutes(-5).Ticks.ToString());
            GameCenterHelper.ShowAds();
            Assert.Equal(show == 4, Log.ToString().Contains("Ads prepared"));
        }
        ResetStatics(typeof(GameCenterHelper), "_prevShowAd");
        // An unreadable stored time blocks the show instead of allowing it.
        PlayerPrefs.SetString(GameCenterHelper.LastAdsShow, "not a time");
        GameCenterHelper.ShowAds();
        Assert.DoesNotContain("Interstitial shown", Log.ToString());
    }

    [Fact]
    public void RateMethodsOpenTheirStoreAddresses()
    {
        // Both rate calls log an open-URL line with their app's store page, and RateJuicyBlast
        // returns true.
        GameCenterHelper.RateUs();
        Assert.True(GameCenterHelper.RateJuicyBlast());

        Assert.Contains("Open URL: market://details?id=com.weltelin.springballs", Log.ToString());
        Assert.Contains("Open URL: market://details?id=com.weltelin.juicyblast", Log.ToString());
    }
}
