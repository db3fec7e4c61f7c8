/*
 * Counts how many quests are ready to claim. These are the video gift (20 minutes after the last
 * view, with a video loaded), the install button (3 days), the daily gift (1 day), and the level
 * and kitten targets. Each timer returns the time remaining, so a negative TimeSpan means the
 * quest is ready. Dates are stored as whole days counted from DateTime.MinValue.
 */
using System;
using Assets.Packs;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

namespace Assets.Helpers
{
    public static class QuestHelper
    {
        public static int CompletedCount;

        public static int GetKittensCoundGain()
        {
            return 100;
        }

        public static int GetReachedLevelGain()
        {
            return 100;
        }
        
        public static TimeSpan GiftForVideo()
        {
            return VungleHelper.LastViewTime.AddMinutes(20) - DateTime.Now;
        }

        public static void SetNextInstallDate()
        {
            // The cast truncates the time of day, so the 3-day wait ends at midnight, not at the
            // exact hour of the click.
            ObscuredPrefs.SetInt("InstallButtonDate", (int)((DateTime.Now - DateTime.MinValue).TotalDays));
            ObscuredPrefs.Save();
        }

        public static TimeSpan InstallButton()
        {
            // The default is DateTime.MinValue.Day, which is 1, so before any save the date falls
            // far in the past and the button counts as ready.
            var days = ObscuredPrefs.GetInt("InstallButtonDate", DateTime.MinValue.Day);
            var lastInstalled = DateTime.MinValue.AddDays(days+3);
            
            return lastInstalled - DateTime.Now;
        }

        public static TimeSpan GiftOfTheDay()
        {
            var days=ObscuredPrefs.GetInt(GameCenterHelper.DayGiftKey, DateTime.MinValue.Day);
            // Uses the same day-count scheme with a 1-day wait.
            var lastVisited = DateTime.MinValue.AddDays(days + 1);
            return lastVisited - DateTime.Now;
        }

        public static bool RecalculateCompletedCount()
        {
            var count = 0;
            try
            {
                if (GiftForVideo().TotalMilliseconds < 0 && VungleHelper.IsVideoLoaded())
                    count += 1;

                if (InstallButton().TotalMilliseconds < 0)
                    count += 1;

                if (GiftOfTheDay().TotalMilliseconds < 0)
                    count += 1;

                if (SecurePrefs.SecureItems.PointLevel >= GameCenterHelper.GetReachLevel())
                    count += 1;

                if (SecurePrefs.SecureItems.KittensCount >= GameCenterHelper.GetKittensCount())
                    count += 1;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.Log(e.Message);
            }

            // If a check throws, count keeps only the quests tallied before the failing check.
            CompletedCount = count;

            return count > 0;
        }
    }
}
