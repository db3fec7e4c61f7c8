/*
 * Runs the settings screen. Each refresh wires clicks, applies colour and translation, and syncs
 * the colour-blind, sound and music toggle images with the stored settings. Toggle buttons flip
 * the stored value and then re-sync the images. The other buttons change game state or open
 * leaderboards.
 */
using System;
using Assets.Game;
using Assets.Game.World;
using Assets.Helpers;
using Assets.Packs;
using Assets.UI.Base;
using Assets.UI.Controls;
using UnityEngine;

namespace Assets.UI
{

	public class SettingsManager : MonoBehaviour, IManager
	{

		private StatesControl _colorStateControl;
		private StatesControl _soundStateControl;
		private StatesControl _musicStateControl;

		public void RefreshManager ()
		{
			UnityUiHelper.Subscribe (gameObject, OnClick);
			UnityUiHelper.SetColor (gameObject);
			TranslateHelper.Translate (gameObject);
			RefreshStateControls ();
		}

		private void RefreshStateControls ()
		{
			// Controls are looked up by child object name, including inactive children. If any
			// name is absent, its field stays null and the StateChange calls below throw.
			if (_colorStateControl == null || _soundStateControl == null || _musicStateControl == null) {
				var items = gameObject.transform.GetComponentsInChildren<StatesControl> (true);
				foreach (var statesControl in items) {
					switch (statesControl.gameObject.name) {
					case "ColorBlindImage":
						_colorStateControl = statesControl;
						break;
					case "SoundStateImage":
						_soundStateControl = statesControl;
						break;
					case "MusicStateImage":
						_musicStateControl = statesControl;
						break;
					}
				}
			}
			// The colour-blind image gets true when digit balls are off, the inverse of the stored
			// flag.
			_colorStateControl.StateChange (!GameCenterHelper.IsDigitsBalls ());
			_soundStateControl.StateChange (GameCenterHelper.IsSoundOn ());
			_musicStateControl.StateChange (GameCenterHelper.IsMusicOn ());
		}

		public void OnClick (GameObject obj)
		{
			if (obj == null) {
				return;
			}
			switch (obj.name) {
			case "ColorBlindButton":
				// The flag is flipped and read back. Turning digits on also calls
				// DisableNextBalls. The current pack is then reloaded with its own id, so the
				// change takes effect.
				GameCenterHelper.SetDigitsBalls (!GameCenterHelper.IsDigitsBalls ());
				if (GameCenterHelper.IsDigitsBalls ()) {
					StaticRenderer.DisableNextBalls ();
				}
				PackManager.ChangePack (PackManager.CurentPackId);
				RefreshStateControls ();
				break;
			case "SoundButton":
				GameCenterHelper.SaveSound (!GameCenterHelper.IsSoundOn ());
				RefreshStateControls ();
                // The ad SDK's sound flag follows the value just saved, so it must come after
                // SaveSound.
                Vungle.setSoundEnabled(GameCenterHelper.IsSoundOn());
				break;
			case "LangButton":
				World.Instance.Cicle.StateChange (GameState.Language);
				break;
			case "CloudButton":
				World.Instance.Cicle.StateChange (GameState.Cloud);
				break;
			case "StarsRaitingButton":
				GooglePlayServicesHelper.ShowLeaderboards (Enums.LeaderBoardType.Stars);
				break;
			case "CoinsRatingButton":
				GooglePlayServicesHelper.ShowLeaderboards (Enums.LeaderBoardType.Coins);
				break;
			case "LeadersButton":
				// LeadersButton opens the points leaderboard.
				GooglePlayServicesHelper.ShowLeaderboards (Enums.LeaderBoardType.Points);
				break;
			case "MusicButton":
				GameCenterHelper.SaveMusic (!GameCenterHelper.IsMusicOn ());
				RefreshStateControls ();
				break;
			case "BackButton":
				World.Instance.Cicle.StateChange (GameState.Splash);
				break;
			}
		}

	}

}
