/*
 * Drives the realm picker screen. RefreshManager wires clicks to OnClick, applies colour and
 * translation, then shows each of four realms' completed levels as "count/768". Clicking a
 * "Realm_N" object switches to pack N, force-loads the game cycle and returns to the splash state,
 * while BackButton only returns to splash.
 */
using System;
using Assets.Game;
using Assets.Game.World;
using Assets.Helpers;
using Assets.Packs;
using Assets.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.UI
{
	public class ModSelectManager : MonoBehaviour, IManager
	{
		private Text[] _realmsCounts;

		public void RefreshManager ()
		{
			UnityUiHelper.Subscribe (gameObject, OnClick);
			UnityUiHelper.SetColor (gameObject);
			TranslateHelper.Translate (gameObject);

			// The four label lookups run once and are cached. A missing "Realm_n" or "Count" child
			// makes the chain throw.
			if (_realmsCounts == null) {
				_realmsCounts = new[] {
					gameObject
						.transform
						.FindChild ("Realm_0")
						.FindChild ("Count")
						.GetComponent<Text> (),
					gameObject
						.transform
						.FindChild ("Realm_1")
						.FindChild ("Count")
						.GetComponent<Text> (),
					gameObject
						.transform
						.FindChild ("Realm_2")
						.FindChild ("Count")
						.GetComponent<Text> (),
					gameObject
						.transform
						.FindChild ("Realm_3")
						.FindChild ("Count")
						.GetComponent<Text> ()
				};
			}
			for (int i = 0; i < _realmsCounts.Length; i++) {
				// The loop index is the realm index 0 to 3, so realm 2 with 12 completed shows
				// "12/768".
				_realmsCounts [i].text = GameCenterHelper.GetCompletedAllLevels (i) + "/" + 768;
			}
		}

		public void OnClick (GameObject obj)
		{
			if (obj == null) {
				return;
			}
			if (obj.name.StartsWith ("Realm_")) {
				// For "Realm_2" this strips the prefix to give packId 2. A name like "Realm_x"
				// makes Convert.ToInt32 throw FormatException.
				var packId = Convert.ToInt32 (obj.name.Replace ("Realm_", string.Empty));
				PackManager.ChangePack (packId);
				// The pack is switched before the forced load and the state change, so both run
				// with the new pack id.
				World.Instance.Cicle.ForceLoad (GameCenterHelper.NotLockedHardMode (-1));
				World.Instance.Cicle.StateChange (GameState.Splash);
			} else {
				switch (obj.name) {
				case "BackButton":
					World.Instance.Cicle.StateChange (GameState.Splash);
					break;
				}
			}
		}

	}
}
