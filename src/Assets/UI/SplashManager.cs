/*
 * Runs the main menu. RefreshManager wires clicks, applies colour and translation, and recomputes
 * the completed quest count. Update runs at most every 500 ms and swaps two labels between the
 * active and white colours each tick, so they blink. The gift count blinks only while completed
 * quests exist; the store label always blinks. OnClick sends each named button to a game state, a
 * leaderboard, rating, the more-apps view or quitting.
 */
using System;
using Assets.Game;
using Assets.Game.World;
using Assets.Helpers;
using Assets.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.UI
{

    
	public class SplashManager : MonoBehaviour, IManager
	{
     
        private Text _storeText;
		private Text _giftCountText;

		/// <summary>
		/// Starts at DateTime.MinValue, so the first Update passes the throttle.
		/// </summary>
		private DateTime _prevTime;
        
        private static readonly Color _activeColor = new Color (1f, 0.7647059f,0f, 1f);
        private static readonly Color _notActiveColor = new Color(1f, 1f, 1f, 1f);
       
		public void Update ()
		{
			// With a 500 ms step, each colour holds one tick, giving roughly a one-second blink
			// cycle.
			if ((DateTime.Now - _prevTime).TotalMilliseconds < 500) {
				return;
			}
			_prevTime = DateTime.Now;
			if (_giftCountText == null) {
				_giftCountText = gameObject
					.transform
					.FindChild ("GiftsButton")
					.FindChild ("Count")
					.GetComponent<Text> ();
			}
            if (_storeText == null) {
                _storeText = gameObject
                    .transform
                    .FindChild ("StoreButton")
                    .FindChild ("Menu_Store")
                    .GetComponent<Text> ();
            }
			if (QuestHelper.CompletedCount > 0) {
				_giftCountText.enabled = true;
				_giftCountText.text = QuestHelper.CompletedCount.ToString ();

                // Exact Color equality is used. A label that starts in any other colour turns
                // active on the first tick and alternates from then on.
                if (_giftCountText.color == _activeColor)
                {
                    _giftCountText.color = _notActiveColor;
                }
                else
                {
                    _giftCountText.color = _activeColor;
                }

			}
			else {
				// Hidden when the count is zero. Its colour is left wherever the last tick put it.
				_giftCountText.enabled = false;
			}

            if (_storeText.color == _activeColor)
            {
                _storeText.color = _notActiveColor;
            }
            else
            {
                _storeText.color = _activeColor;
            }
		}

		public void RefreshManager ()
		{
			UnityUiHelper.Subscribe (gameObject, OnClick);
			UnityUiHelper.SetColor (gameObject);
			TranslateHelper.Translate (gameObject);
			// The count is recomputed on every refresh, so Update shows quests completed since the
			// last visit.
			QuestHelper.RecalculateCompletedCount ();
		}

		public void OnClick (GameObject obj)
		{
			if (obj == null) {
				return;
			}
			switch (obj.name) {
			case "SettingsButton":
				World.Instance.Cicle.StateChange (GameState.Settings);
				break;
			case "MoreButton":
				ChartBoostHelper.ShowMoreApps ();
				break;
			case "GiftsButton":
				World.Instance.Cicle.StateChange (GameState.Gifts);
				break;
			case "KittensButton":
				World.Instance.Cicle.StateChange (GameState.Kittens);
				break;
			case "RateUsButton":
				GameCenterHelper.RateUs ();
				break;
			case "PowerButton":
				Application.Quit ();
				break;
			case "LevelsButton":
				World.Instance.Cicle.StateChange (GameState.HardMode);
				break;
			case "RealmsButton":
				// RealmsButton passes false as the extra argument, while PlayButton passes the
				// stored last hard mode.
				World.Instance.Cicle.StateChange (GameState.SelectGame, false);
				break;
			case "PlayButton":
				World.Instance.Cicle.StateChange (GameState.GameStarted, GameCenterHelper.GetLastHardMode ());
				break;
			case "StoreButton":
				World.Instance.Cicle.StateChange (GameState.Store);
				break;
			case "StarsRaitingButton":
				GooglePlayServicesHelper.ShowLeaderboards (Enums.LeaderBoardType.Stars);
				break;
			case "CoinsRatingButton":
				GooglePlayServicesHelper.ShowLeaderboards (Enums.LeaderBoardType.Coins);
				break;
			}
		}

	}

}
