/*
 * Signs the local user in to Google Play Games through Unity's Social API and then runs a
 * callback. ShowLeaderboards relies on that step: it picks a leaderboard id from the player's
 * saved progress, reports the score and opens the Play Games leaderboard screen.
 * PlayGamesPlatform.Activate runs on every call, and sign-in is attempted only when the user is
 * not already authenticated. Exceptions are caught inside each method, so callers never see one.
 */
using System;
using Assets.Game.Enums;
using Assets.Helpers.Contracts;
using Assets.Helpers.SecurePrefs;
using Assets.UI.Enums;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Assets.Helpers {
    public static class GooglePlayServicesHelper
    {
        #region Leaderboard ids

        /// <summary>
        /// Each leaderboard has a pair of ids. ShowLeaderboards uses the "New" id of a pair while
        /// the player's value is below that leaderboard's threshold.
        /// </summary>
        private static ObscuredString ArchivedStarsReportId = "YOUR_STARS_LEADERBOARD_ID";
        private static ObscuredString ArchivedStarsReportIdNew = "YOUR_STARS_NEW_LEADERBOARD_ID";

        private static ObscuredString RichestPlayerId = "YOUR_COINS_LEADERBOARD_ID";
        private static ObscuredString RichestPlayerIdNew = "YOUR_COINS_NEW_LEADERBOARD_ID";

        private static ObscuredString PointsPlayerId = "YOUR_POINTS_LEADERBOARD_ID";
        private static ObscuredString PointsPlayerIdNew = "YOUR_POINTS_NEW_LEADERBOARD_ID";

        #endregion


        /// <summary>
        /// When sign-in fails, errorAction runs, but an exception thrown by successAction after a
        /// fresh sign-in is discarded. When the user is already signed in, an exception from
        /// successAction sends control to errorAction instead.
        /// </summary>
        public static void AutenitficateExecute(Action successAction, Action errorAction)
        {
            try
            {
                GooglePlayGames.PlayGamesPlatform.Activate();
                if (!Social.localUser.authenticated)
                {
                    Social.localUser.Authenticate(success =>
                    {
                        if (success)
                        {
                            try
                            {
                                successAction.Invoke();
                            }
                            catch {}
                        }
                        else
                        {
                            errorAction.Invoke();
                        }
                    });
                }
                else
                {
                    try
                    {
                        successAction.Invoke();
                    }
                    catch
                    {
                        errorAction.Invoke();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Unlike the public overload, there is no error callback here: a failed sign-in does
        /// nothing. When the user is already signed in, an exception from action reaches the outer
        /// catch and is dropped.
        /// </summary>
        private static void AutenitficateExecute(Action action)
        {
            try
            {
                GooglePlayGames.PlayGamesPlatform.Activate();
                if (!Social.localUser.authenticated)
                {
                    Social.localUser.Authenticate(success => { if (success) { try { action.Invoke(); } catch { } } });
                }
                else
                {
                    action.Invoke();
                }
            }
            catch { }
        }

        public static void ShowLeaderboards(LeaderBoardType type)
        {
            try
            {
                AutenitficateExecute(() =>
                {
                    string leaderboardId;
                    ObscuredLong score;

                    // Coins and Stars choose the id by the score itself, for example 150000 coins
                    // goes to RichestPlayerIdNew and 250000 goes to RichestPlayerId. Points
                    // chooses by MaxPointLevel, not by the score it reports.
                    switch (type)
                    {
                        case LeaderBoardType.Coins:
                            score = (int)SecureItems.Coins;
                            leaderboardId = RichestPlayerId;
                            if (score < 200000)
                            {
                                leaderboardId = RichestPlayerIdNew;
                            }
                            break;
                        case LeaderBoardType.Points:
                            score = SecureItems.MaxPoints;
                            leaderboardId = PointsPlayerId;
                            if (SecureItems.MaxPointLevel < 150)
                            {
                                leaderboardId = PointsPlayerIdNew;
                            }
                            break;
                        case LeaderBoardType.Stars:
                            score = GameCenterHelper.GetAchivedStars();
                            leaderboardId = ArchivedStarsReportId;
                            if (score < 4000)
                            {
                                leaderboardId = ArchivedStarsReportIdNew;
                            }
                            break;
                        // An unknown type leaves the callback without reporting a score or showing
                        // any UI.
                        default:
                            return;
                    }
                    // A zero score is not reported, but the chosen leaderboard is still shown. The
                    // report result is ignored, so the UI opens without waiting for it.
                    if (score > 0)
                    {
                        Social.ReportScore(score, leaderboardId, (result) => { });
                    }
                    ((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI(leaderboardId);
                });
            }
            catch { }
        }
    }
}
