/*
 * Keeps player progress and settings in Unity PlayerPrefs and anti-cheat ObscuredPrefs: scores,
 * coins, per-pack points, level stars, unlocked modes, rewards, audio and language settings, and
 * ad pacing. Stars for one pack and mode live in a single 192-byte array. Every star read or write
 * goes through GetStarsCount or SaveStarsCount, which first copy legacy per-level values into that
 * array if it is missing. Many keys carry a "_<packId>" suffix, taken from
 * PackManager.CurentPackId when no pack is given. Most setters call Save right away, so each
 * change is written at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Game.World;
using Assets.Helpers;
using Assets.Helpers.Contracts;
using Assets.Helpers.SecurePrefs;
using Assets.UI.Enums;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using HardMode = Assets.Helpers.Contracts.HardMode;

public static class GameCenterHelper
{
    public static string BoundleVersion = "1.77";
    /// <summary>
    /// These strings are the stored key names. Renaming one leaves existing saved values under the
    /// old name, where nothing reads them.
    /// </summary>
    public static string GamesCountKey = "GamesCount";
    public static string LastScoreKey = "LastScore";
    public static string BestScoreKey = "BestScore";
    /// <summary>
    /// The leading space in this key and the next one is part of the stored name. Trimming it would
    /// lose saved day scores.
    /// </summary>
    public static string BestDayScoreKey = " BestDayScore";
    public static string BestDayScoreDateKey = " BestDayScoreDate";
    public static string CoinsKey = "Coins";
    public static string RateGiftKey = "RateGift";
    public static string LoyalityGiftKey = "LoyalityGift";
    public static string ModsKey = "Mods";
    public static string CurrentModKey = "CurrentMod";
    public static string PurchasesKey = "Purchase";
    public static string SharedKey = "Shared";
    public static string InviteKey = "Invite";
    public static string HardModeNewKey = "HardModeNew";
    public static string WelcomeGiftKey = "WelcomeGift";
    public static string DayGiftKey = "DayGiftKey";
    public static string LanguageKey = "LanguageKey";
    public static string SoundKey = "SoundKey";
    public static string MusicKey = "MusicKey";
    public static string LastAdsShow = "LastAdsShow";
    public static string DigitsBalls = "DigitsBallsKey";
    public static string ClientId = "ClientId";
    public static string VideoReward = "VideoReward";
    public static string GiftOfTheDayReward = "GiftOfTheDayReward";
    public static string ReachLevel = "ReachLevel";
    public static string KittensCount = "KittensCount";

    public static string NewSkillVersion = "NewSkillVersion";

    public static string Points = "Points";

    /// <summary>
    /// This is a one-time copy guarded by the NewSkillVersion flag. The first call writes oldPoints
    /// to packs 0, 1 and 2 and sets the flag, so later calls change nothing.
    /// </summary>
    public static void UpdateToNewSkillVersion(long oldPoints)
    {
        if (PlayerPrefs.GetInt(NewSkillVersion, 0) == 0)
        {
            SavePoints(0, oldPoints);
            SavePoints(1, oldPoints);
            SavePoints(2, oldPoints);
            PlayerPrefs.SetInt(NewSkillVersion, 1);
            PlayerPrefs.Save();
        }
    }

    public static long GetPoints(int packId)
    {
        // Points are kept as a decimal string because PlayerPrefs has no long type. Pack 2 is
        // stored under "Points_2", and a missing key reads as "0", which is 0. Convert.ToInt64
        // throws if the stored text is not a number.
        return Convert.ToInt64(PlayerPrefs.GetString(Points + "_" + packId, "0"));
    }

    public static void SavePoints(int packId, long value)
    {
        PlayerPrefs.SetString(Points + "_" + packId,value.ToString());
        PlayerPrefs.Save();
    }

    
    /// <summary>
    /// The text matches the amounts in GetModePrice. Easy, and any other value, gets an empty
    /// string.
    /// </summary>
    public static string GetModePriceDescription(Assets.Helpers.Contracts.HardMode mode)
    {
        switch (mode)
        {
            case HardMode.Medium:
                return "$ 1 000";
            case HardMode.Hard:
                return "$ 5 000";
            case HardMode.NightMare:
                return "$ 10 000";
            default:
                return String.Empty;
        }
    }

    public static int GetModePrice(Assets.Helpers.Contracts.HardMode mode)
    {
        switch (mode)
        {
            case HardMode.Medium: 
                return 1000;
            case HardMode.Hard: 
                return 5000;
            case HardMode.NightMare:
                return 10000;
            default: 
                return 0;
        }
    }

    
    /// <summary>
    /// Adds the stars of packs 0 to 3 in all four modes. Each term is capped at 576 by
    /// GetLevelsStars, so the total is at most 16 × 576 = 9216.
    /// </summary>
    public static int GetAchivedStars()
    {
        var result = 0;
        result += GameCenterHelper.GetLevelsStars(0, HardMode.Easy);
        result += GameCenterHelper.GetLevelsStars(1, HardMode.Easy);
        result += GameCenterHelper.GetLevelsStars(2, HardMode.Easy);
        result += GameCenterHelper.GetLevelsStars(3, HardMode.Easy);
        result += GameCenterHelper.GetLevelsStars(0, HardMode.Medium);
        result += GameCenterHelper.GetLevelsStars(1, HardMode.Medium);
        result += GameCenterHelper.GetLevelsStars(2, HardMode.Medium);
        result += GameCenterHelper.GetLevelsStars(3, HardMode.Medium);
        result += GameCenterHelper.GetLevelsStars(0, HardMode.Hard);
        result += GameCenterHelper.GetLevelsStars(1, HardMode.Hard);
        result += GameCenterHelper.GetLevelsStars(2, HardMode.Hard);
        result += GameCenterHelper.GetLevelsStars(3, HardMode.Hard);
        result += GameCenterHelper.GetLevelsStars(0, HardMode.NightMare);
        result += GameCenterHelper.GetLevelsStars(1, HardMode.NightMare);
        result += GameCenterHelper.GetLevelsStars(2, HardMode.NightMare);
        result += GameCenterHelper.GetLevelsStars(3, HardMode.NightMare);
        return result;
    }

    /// <summary>
    /// Checks the modes from hardest down and returns the first one that is unlocked. Easy is the
    /// fallback. The packId of -1 is passed to SecureItems unchanged.
    /// </summary>
    public static HardMode NotLockedHardMode(int packId = -1)
    {
        if (!SecureItems.IsModeLocked(HardMode.NightMare,packId))
            return HardMode.NightMare;
        if (!SecureItems.IsModeLocked(HardMode.Hard,packId))
            return HardMode.Hard;
        if (!SecureItems.IsModeLocked(HardMode.Medium,packId))
            return HardMode.Medium;
        return HardMode.Easy;
    }

    /// <summary>
    /// Easy is always included. Each other mode's flag is added only when its legacy per-pack key
    /// is nonzero.
    /// </summary>
    public static Assets.Game.Enums.DifficultyFlags GetObsolettePackModes(int packId)
    {
        var result = Assets.Game.Enums.DifficultyFlags.Easy;

        if (!GameCenterHelper.IsObsoletteModeLocked(HardMode.Medium, packId))
        {
            result |= Assets.Game.Enums.DifficultyFlags.Medium;
        }

        if (!GameCenterHelper.IsObsoletteModeLocked(HardMode.Hard, packId))
        {
            result |= Assets.Game.Enums.DifficultyFlags.Hard;
        }

        if (!GameCenterHelper.IsObsoletteModeLocked(HardMode.NightMare, packId))
        {
            result |= Assets.Game.Enums.DifficultyFlags.NightMare;
        }

        return result;
    }

    public static bool IsObsoletteModeLocked(HardMode mode, int packId = -1)
    {
        // Easy is never locked.
        if (mode == HardMode.Easy)
            return false;
        if (packId == -1)
            packId = Assets.Packs.PackManager.CurentPackId;
        // The key is the enum name plus the pack, such as "Hard_2". A mode counts as unlocked only
        // when a nonzero value is stored there.
        var modeName = mode + "_" + packId;
        return ObscuredPrefs.GetInt(modeName, 0) == 0;
    }

    public static void SaveLastHardMode(Assets.Helpers.Contracts.HardMode mode)
    {
        int packId = Assets.Packs.PackManager.CurentPackId;
        // The mode is stored by its enum name, per pack, so GetLastHardMode can parse it back.
        ObscuredPrefs.SetString(HardModeNewKey + "_" + packId,mode.ToString());
        ObscuredPrefs.Save();
    }

    public static HardMode GetLastHardMode()
    {
        int packId = Assets.Packs.PackManager.CurentPackId;
        // Defaults to "Easy". Enum.Parse throws if the stored text is not a HardMode name.
        return (HardMode) Enum.Parse(typeof(HardMode), ObscuredPrefs.GetString(HardModeNewKey + "_" + packId, "Easy"));
    }

    /// <summary>
    /// Starts from 1 when unset and grows by 3 on each call: the first call returns 4, the next
    /// returns 7. The new value is saved before it is returned.
    /// </summary>
    public static int NextKittensCount()
    {
        var result = GetKittensCount();
        result += 3;

        ObscuredPrefs.SetInt(KittensCount, result);
        ObscuredPrefs.Save();

        return result;
    }

    

    public static int GetKittensCount()
    {
        return ObscuredPrefs.GetInt(KittensCount, 1);
    }

    /// <summary>
    /// Kept per pack with a default of 5. The first call for a pack stores and returns 10, the next
    /// returns 15.
    /// </summary>
    public static int NextReachLevel()
    {
        var packId = Assets.Packs.PackManager.CurentPackId;
        var result = GetReachLevel();
        result += 5;

        ObscuredPrefs.SetInt(ReachLevel + "_" + packId, result);
        ObscuredPrefs.Save();

        return result;
    }

    public static int GetReachLevel()
    {
        var packId = Assets.Packs.PackManager.CurentPackId;
        return ObscuredPrefs.GetInt(ReachLevel + "_" + packId,5);
    }

    /// <summary>
    /// The result is a multiple of 10 between 40 and 100. It is saved so GetVideoReward returns the
    /// same amount later.
    /// </summary>
    public static int NextVideoReward()
    {
        var result = StaticRenderer.Rand.Next(4, 10)*10;

        PlayerPrefs.SetInt(VideoReward, result);
        PlayerPrefs.Save();

        return result;
    }

    /// <summary>
    /// The result is a multiple of 10, saved for GetGiftOfTheDayReward. That getter defaults to 120
    /// and never returns more than 120.
    /// </summary>
    public static int NextGiftOfTheDayReward()
    {
        var result = StaticRenderer.Rand.Next(6, 12) * 10;

        PlayerPrefs.SetInt(GiftOfTheDayReward, result);
        PlayerPrefs.Save();

        return result;
    }

    public static int GetGiftOfTheDayReward()
    {
        return Math.Min(120,PlayerPrefs.GetInt(GiftOfTheDayReward, 120));
    }

    public static int GetVideoReward()
    {
        // Defaults to 40 and is capped at 100.
        return Math.Min(100,PlayerPrefs.GetInt(VideoReward, 40));
    }

    private static ulong GetNextInt64()
    {
        var buffer = new byte[sizeof(UInt64)];
        StaticRenderer.Rand.NextBytes(buffer);
        return BitConverter.ToUInt64(buffer, 0);
    }

    /// <summary>
    /// The day number counts whole local days since DateTime.MinValue. Coins are added before the
    /// day is recorded, so callers can compare the stored day with today to tell whether the gift
    /// was already taken.
    /// </summary>
    public static void SaveDayGift(int coins = 100)
    {
        int currentTime = (int)(DateTime.Now - DateTime.MinValue).TotalDays;
        AddCoins(coins);
        ObscuredPrefs.SetInt(DayGiftKey,currentTime);
        ObscuredPrefs.Save();
    }

    public static void SetDigitsBalls(bool isDigitsBalls)
    {
        PlayerPrefs.SetInt(DigitsBalls, isDigitsBalls ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static bool IsDigitsBalls()
    {
        return PlayerPrefs.GetInt(DigitsBalls,0) == 1;
    }

    /// <summary>
    /// Besides saving the flag, this starts or stops the intro music at once. Music is on by
    /// default, because a missing key reads as 1.
    /// </summary>
    public static void SaveMusic(bool isMusicOn)
    {
        if (isMusicOn)
        {
            PlayerPrefs.SetInt(MusicKey, 1);
            Audios.PlaySplashIntro();
        }
        else
        {
            PlayerPrefs.SetInt(MusicKey, 0);
            Audios.StopSplashIntro(true);
        }
        PlayerPrefs.Save();
    }

    public static bool IsMusicOn()
    {
        return PlayerPrefs.GetInt(MusicKey, 1) == 1;
    }

    /// <summary>
    /// Only the flag is saved here, and no sound is started or stopped. Sound is on by default.
    /// </summary>
    public static void SaveSound(bool isSoundOn)
    {
        if (isSoundOn)
        {
            PlayerPrefs.SetInt(SoundKey, 1);
            
        }
        else
        {
            PlayerPrefs.SetInt(SoundKey, 0);
            
            
        }
        PlayerPrefs.Save();
    }

    public static bool IsSoundOn()
    {
        return PlayerPrefs.GetInt(SoundKey, 1) == 1;
    }

    public static string GetLanguage()
    {
        // Returns an empty string when no language has been saved.
        return PlayerPrefs.GetString(LanguageKey,String.Empty);
    }

    public static void SaveLanguage(string lang)
    {
        PlayerPrefs.SetString(LanguageKey, lang);
        PlayerPrefs.Save();
    }

    public static bool IsFreeGame
    {
        get
        {
            // The game counts as free until the ad-disabling purchase is made. ShowAds shows
            // nothing once it is false.
            return !SecureItems.IsPurchase(PurchaseType.mbdisableads);
        }
    }

    public static int GetRaiting(string reportId)
    {
        return PlayerPrefs.GetInt(reportId, 0);
    }

    /// <summary>
    /// Ad pacing kept in memory. _prevShowAd is loaded from prefs on the first ShowAds call of a
    /// session. _notShowdCount counts interstitials in a row that did not show.
    /// </summary>
    private static DateTime? _prevShowAd = null;
    private static int _notShowdCount = 0;

    /// <summary>
    /// Collects the saved-game key names for packs 0 to 3, every mode and both flag values. It then
    /// moves each unlocked mode's current level to that mode's first zero-star level (Easy is
    /// always reset), deletes the collected keys that exist and reloads the hardest unlocked mode.
    /// </summary>
    public static void RestoreDefaultCurrentLevels()
    {
        List<string> oldPrefs = new List<string>();
        for (int packId = 0; packId < 4; packId++)
        {
            oldPrefs.Add(LevelInfo.GetSavedGameName(HardMode.Easy, packId, true));
            oldPrefs.Add(LevelInfo.GetSavedGameName(HardMode.Easy, packId, false));
            oldPrefs.Add(LevelInfo.GetSavedGameName(HardMode.Medium, packId, true));
            oldPrefs.Add(LevelInfo.GetSavedGameName(HardMode.Medium, packId, false));
            oldPrefs.Add(LevelInfo.GetSavedGameName(HardMode.Hard, packId, true));
            oldPrefs.Add(LevelInfo.GetSavedGameName(HardMode.Hard, packId, false));
            oldPrefs.Add(LevelInfo.GetSavedGameName(HardMode.NightMare, packId, true));
            oldPrefs.Add(LevelInfo.GetSavedGameName(HardMode.NightMare, packId, false));

            // GetFirstNotPlayed returns -1 when every level has stars, and that -1 is saved as the
            // current level.
            SaveCurrentLevel(packId, HardMode.Easy, GetFirstNotPlayed(packId, HardMode.Easy));
            if (!SecureItems.IsModeLocked(HardMode.Medium, packId))
            {
                SaveCurrentLevel(packId, HardMode.Medium, GetFirstNotPlayed(packId, HardMode.Medium));
            }
            if (!SecureItems.IsModeLocked(HardMode.Hard, packId))
            {
                SaveCurrentLevel(packId, HardMode.Hard, GetFirstNotPlayed(packId, HardMode.Hard));
            }
            if (!SecureItems.IsModeLocked(HardMode.NightMare, packId))
            {
                SaveCurrentLevel(packId, HardMode.NightMare, GetFirstNotPlayed(packId, HardMode.NightMare));
            }
        }
        foreach (string oldPref in oldPrefs)
        {
            if (ObscuredPrefs.HasKey(oldPref))
            {
                ObscuredPrefs.DeleteKey(oldPref);
            }
        }         
        ObscuredPrefs.Save();        
        
        World.Instance.Cicle.ForceLoad(GameCenterHelper.NotLockedHardMode());
    }

    public static void SaveCurrentLevel(int packId, HardMode mode, int currentLevel)
    {

        // LevelInfo.GetCurrentLevel takes the mode first and the pack second, the reverse of this
        // method's parameters. The reader below uses the same key and defaults to level 0.
        PlayerPrefs.SetInt(LevelInfo.GetCurrentLevel(mode, packId), currentLevel);
        PlayerPrefs.Save();
    }

    public static int GetCurrentLevel(int packId, HardMode mode)
    {
        return PlayerPrefs.GetInt(LevelInfo.GetCurrentLevel(mode, packId), 0);
    }

    public static int GetCompletedAllLevels(int packId)
    {
        int c = GetCompleted(packId,HardMode.Easy);
        c += GetCompleted(packId,HardMode.Medium);
        c += GetCompleted(packId,HardMode.Hard);
        c += GetCompleted(packId,HardMode.NightMare);

        // The cap is 4 modes × 192 levels = 768.
        return Math.Min(768,c);
    }

    /// <summary>
    /// Returns the index of the first level with 0 stars, or -1 if all 192 levels have at least one
    /// star. RestoreDefaultCurrentLevels uses it to pick the level to resume.
    /// </summary>
    public static int GetFirstNotPlayed(int packId, HardMode mode)
    {
        var sc = GetStarsCount(packId, mode);
        for (int index = 0; index < 192; index++)
        {
            if(sc[index] == 0)
                return index;
        }
        return -1;
    }

    /// <summary>
    /// Only levels with exactly 3 stars count as completed.
    /// </summary>
    public static int GetCompleted(int packId, HardMode mode)
    {
        int c = 0;
        var sc = GetStarsCount(packId, mode);
        for (int index = 0; index < 192; index++)
        {
            if (sc[index] == 3)
                c++;
        }
        return Math.Min(192, c);
    }


    /// <summary>
    /// Adds up every star byte. The cap of 576 is 192 levels × 3 stars.
    /// </summary>
    public static int GetLevelsStars(int packId, HardMode mode)
    {
        int c = 0;
        var levels = GetStarsCount(packId, mode);
        for (int index = 0; index < levels.Length; index++)
        {
            c += levels[index];
        }

        return Math.Min(576, c);
    }

        #region Legacy

        /// <summary>
        /// Legacy storage kept one PlayerPrefs int per level. These values are read only by the
        /// copy below.
        /// </summary>
        public static int GetObsoleteStarsCount(int packId, HardMode mode, int levelIndex)
        {
            var starsLevelName = LevelInfo.GetStarsLevelName(packId, mode, levelIndex);
            return PlayerPrefs.GetInt(starsLevelName,0);
        }

        /// <summary>
        /// Runs only while the array key is missing. It reads the 192 legacy ints, narrows each to
        /// a byte and stores them as one array, so the legacy values are read at most once for each
        /// pack and mode.
        /// </summary>
        private static void CheckLastVersionStars(int packId, HardMode mode)
        {
            var starsLevelName = LevelInfo.GetStarsModeName(packId,mode);
            if(ObscuredPrefs.HasKey(starsLevelName))
                return;
            var result = new byte[192];
            for (int levelIndex = 0; levelIndex < 192; levelIndex++)
            {
                result[levelIndex] = (byte)GetObsoleteStarsCount(packId,mode,levelIndex);
            }
            ObscuredPrefs.SetByteArray(starsLevelName,result);
            ObscuredPrefs.Save();
        }
        #endregion


    public static int GetStarsCount(int packId, HardMode mode, int levelIndex)
    {
        // -1 gives 0 stars, so the -1 from GetFirstNotPlayed can be passed straight in. Any other
        // index outside 0 to 191 throws.
        if (levelIndex == -1)
            return 0;
        var levels = GetStarsCount(packId,mode);
        return levels[levelIndex];
    }

    public static byte[] GetStarsCount(int packId, HardMode mode)
    {
        // The copy must run before the read, so a missing array is first built from the legacy
        // values.
        CheckLastVersionStars(packId,mode);
        var starsLevelName = LevelInfo.GetStarsModeName(packId, mode);
        return ObscuredPrefs.GetByteArray(starsLevelName, 0,192);
    }

    public static void SaveStarsCount(int packId, HardMode mode, byte[] levels)
    {
        CheckLastVersionStars(packId,mode);
        var starsLevelName = LevelInfo.GetStarsModeName(packId, mode);

        ObscuredPrefs.SetByteArray(starsLevelName,levels);
        ObscuredPrefs.Save();
    }

    /// <summary>
    /// Reads the whole array, changes one entry and writes the whole array back.
    /// </summary>
    public static void SaveStarsCount(int packId, HardMode mode, int levelIndex, byte stars)
    {
       
        var levels = GetStarsCount(packId, mode);

        levels[levelIndex] = stars;

        SaveStarsCount(packId, mode, levels);
    }

    /// <summary>
    /// Copies levelCount bytes starting at bytes[byteIndex] into levels 0 to levelCount-1 and
    /// returns the next offset. For example, byteIndex 192 with levelCount 192 returns 384, so
    /// calls can read one pack and mode after another from one buffer.
    /// </summary>
    public static int SaveNextStarsFromBytes(int packId, HardMode mode, int levelCount, int byteIndex, byte[] bytes)
    {
        var levels = GetStarsCount(packId, mode);

        for (int index = 0; index < levelCount; index++)
        {
            levels[index] = bytes[byteIndex + index];
        }

        SaveStarsCount(packId, mode, levels);

        return byteIndex + levelCount;
    }

    /// <summary>
    /// Only the first level with 0 stars gets IsFirstNotPlayed. A count above 192 reads past the
    /// stored array.
    /// </summary>
    public static List<LevelInfo> GetLevels(int packId, HardMode mode, int count = 192)
    {
        var first = false;

        var levels = GetStarsCount(packId,mode);

        var result = new List<LevelInfo>();
        for (int i = 0; i < count; i++)
        {
            int stars = levels[i];

            var isFirstNotPlayed = false;

            if(stars == 0 && !first)
            {
                isFirstNotPlayed = true;
                first = true;
            }


            result.Add(new LevelInfo() { IsFirstNotPlayed = isFirstNotPlayed, Number = i, PackId = packId, Stars = stars, Mode = mode});
        }

        return result;
    }

    /// <summary>
    /// Paid games get no ads. The last show time is loaded once per session, and a value that fails
    /// to parse becomes now. Ads need at least 4 minutes since the last one and at least 5 played
    /// games. The time is recorded before the ad is shown, so a failed show still starts a new
    /// 4-minute wait.
    /// </summary>
    public static void ShowAds()
    {
        if(!IsFreeGame)
            return;

        

        if (_prevShowAd == null)
        {
            try
            {
                _prevShowAd = new DateTime(Convert.ToInt64(PlayerPrefs.GetString(LastAdsShow, DateTime.MinValue.Ticks.ToString())));
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
                _prevShowAd = DateTime.Now;
            }
        }
        // With the last ad at 10:00 and now 10:03, the gap is 3 minutes and nothing is shown. A
        // stored time in the future fails the second test, so an ad may be shown.
        if ((DateTime.Now - _prevShowAd.Value).TotalMinutes < 4 && _prevShowAd.Value <= DateTime.Now)
            return;

        if (GetGameCount() < 5)
            return;

        try
        {
            _prevShowAd = DateTime.Now;
            PlayerPrefs.SetString(LastAdsShow,_prevShowAd.Value.Ticks.ToString());
            PlayerPrefs.Save();
            var isShow = AdHelper.ShowInterstitial();

            if (isShow)
            {
                _notShowdCount = 0;
            }
            else
            {
                // The counter goes 1, 2, 3 over three failures. On the fourth failure in a row,
                // PrepareAds runs and the counter resets.
                if (_notShowdCount > 2)
                {
                    AdHelper.PrepareAds();
                    _notShowdCount = 0;
                }
                else
                {
                    _notShowdCount++;
                }
            }

        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }

    /// <summary>
    /// Tries the store app link first and then the web store page. It returns true as soon as
    /// OpenURL does not throw, and false only if both attempts throw.
    /// </summary>
    public static bool RateJuicyBlast()
    {
        try
        {
            Application.OpenURL("market://details?id=com.weltelin.juicyblast");
            return true;
        }
        catch
        {
            try
            {
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.weltelin.juicyblast");
                return true;
            }
            catch 
            {
            }                    
        }

        return false;
    }

    /// <summary>
    /// Picks a link by platform. Android tries the store app link and then the web page. The web
    /// player opens a share link, WP8 opens its store page, and any other platform opens the App
    /// Store link.
    /// </summary>
    public static void RateUs()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                Application.OpenURL("market://details?id=com.weltelin.springballs");
                
            }
            catch
            {
                try
                {
                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.weltelin.springballs");
                }
                catch {}
            }
        }
        else if (Application.isWebPlayer)
        {
            Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=http%3A%2F%2Fwww.fennoro.org");
        }
        else if (Application.platform == RuntimePlatform.WP8Player)
        {
            Application.OpenURL("http://www.windowsphone.com/s?appid=YOUR_WINDOWS_PHONE_APP_ID");
        }
        else
        {
            Application.OpenURL("itms-apps://itunes.apple.com/us/app/spring-balls/idYOUR_APP_STORE_ID&pageNumber=0&sortOrdering=2&type=Purple+Software&mt=8");
        }
    }

    /// <summary>
    /// Only mods returned by GetBuysMods can be chosen. Any other id is ignored without saving.
    /// </summary>
    public static void SetCurrentMod(int id)
    {
        if (!GetBuysMods().Contains(id))
            return;
       

        PlayerPrefs.SetInt(CurrentModKey, id);
        PlayerPrefs.Save();
    }

    public static int GetCurrentMod()
    {
        // Defaults to mod 3, one of the ids GetBuysMods always includes.
        return PlayerPrefs.GetInt(CurrentModKey, 3);
    }

    public static List<int> GetBuysMods()
    {
        // Ids are stored as comma-separated text, and empty entries are skipped. Convert.ToInt32
        // throws on any entry that is not a number.
        var s = PlayerPrefs.GetString(ModsKey);
        var result = s.Split(new [] {","}, StringSplitOptions.RemoveEmptyEntries).Select(p => Convert.ToInt32(p)).ToList();
        // Ids 0 to 3 are always owned. Any that are missing from storage are added at the end of
        // the list.
        if (!result.Contains(0))
        {
            result.Add(0);
        }
        if (!result.Contains(1))
        {
            result.Add(1);
        }
        if (!result.Contains(2))
        {
            result.Add(2);
        }
        if (!result.Contains(3))
        {
            result.Add(3);
        }
        return result;
    }

    public static int GetCoins()
    {
        return (int)SecureItems.Coins;
    }

    public static void AddCoins(int coins)
    {
        // There is no range check, so a negative argument takes coins away.
        SecureItems.ChangeCoins(GetCoins() + coins);
    }

    public static void SetBestDayScore(int score)
    {
        // The score is saved with today's day number, which GetBestDayScore compares to decide
        // when to reset.
        PlayerPrefs.SetInt(BestDayScoreDateKey, (int)DateTime.Now.Subtract(DateTime.MinValue).TotalDays);
        PlayerPrefs.SetInt(BestDayScoreKey, score);
        PlayerPrefs.Save();
    }

    public static int GetBestScore()
    {
        return PlayerPrefs.GetInt(GameCenterHelper.BestScoreKey, 0);
    }

    public static int GetBestDayScore()
    {
        // A missing date is set to today. If the stored day differs from today, the day score is
        // deleted, so on the next day this returns 0.
        if (!PlayerPrefs.HasKey(BestDayScoreDateKey))
        {
            PlayerPrefs.SetInt(BestDayScoreDateKey, (int)DateTime.Now.Subtract(DateTime.MinValue).TotalDays);
            PlayerPrefs.Save();
        }
        int currentTime = PlayerPrefs.GetInt(BestDayScoreDateKey);
        if (currentTime != (int)DateTime.Now.Subtract(DateTime.MinValue).TotalDays)
        {
            PlayerPrefs.DeleteKey(BestDayScoreKey);
            PlayerPrefs.Save();
        }
        return PlayerPrefs.GetInt(GameCenterHelper.BestDayScoreKey, 0);
    }

    public static int GetGameCount()
    {
        return ObscuredPrefs.GetInt(GameCenterHelper.GamesCountKey, 0);
    }

    public static int UpdateGameCount()
    {
        
        // The new count is saved and returned. ShowAds needs it to be at least 5.
        var gamesCount = ObscuredPrefs.GetInt(GameCenterHelper.GamesCountKey, 0) + 1;

        ObscuredPrefs.SetInt(GameCenterHelper.GamesCountKey, gamesCount);

        ObscuredPrefs.Save();

        return gamesCount;
    }

    /// <summary>
    /// Returns true only for a new all-time best, and a score equal to the best does not count. The
    /// day best is compared through GetBestDayScore, which first clears a score from an earlier
    /// day.
    /// </summary>
    public static bool SaveScore(int currentScore)
    {

        PlayerPrefs.SetInt(GameCenterHelper.LastScoreKey, currentScore);
        var bestScore = PlayerPrefs.GetInt(GameCenterHelper.BestScoreKey, 0);
        if (currentScore > bestScore)
        {
            PlayerPrefs.SetInt(GameCenterHelper.BestScoreKey, currentScore);
        }
        if (currentScore > GameCenterHelper.GetBestDayScore())
        {
            GameCenterHelper.SetBestDayScore(currentScore);
        }
        PlayerPrefs.Save();
        return currentScore > bestScore;
    }
}
