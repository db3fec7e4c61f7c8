/*
 * Runs the in-app store screen. RefreshManager caches child objects and the SellButtons, resets
 * button visibility, and translates the buttons. It then shows the connected state or calls
 * Connect. While _checkConnection is set, Update polls every 500 ms: a timeout over 45 s or an
 * InAppHelper error shows an error, a live connection enables the buttons, and otherwise the
 * connecting label animates. Purchases start only while no check is running. When connected, a
 * game that is not free swaps the disable-ads button for Buy50000Button.
 */
using System;
using System.Collections.Generic;
using Assets.Game;
using Assets.Game.World;
using Assets.Helpers;
using Assets.UI.Base;
using Assets.UI.Controls;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.UI
{

	public class StoreManager : MonoBehaviour, IManager
	{

		private Transform _connButton;
		private Text _connButtonText;
		private GameObject _buy50000Button;
		private GameObject _disableAdsButton;

		private List<SellButton> _buttons;

		/// <summary>
		/// Set true only in Connect. SetAsError, SetAsConnected and RefreshManager clear it. It
		/// gates both polling in Update and purchases in OnClick.
		/// </summary>
		private bool _checkConnection;
		private DateTime _prevDate;
		private int _connectionCount;
		private DateTime _connectionStart;

		public void Update ()
		{
			if (!_checkConnection) {
				return;
			}
			if ((DateTime.Now - _prevDate).TotalMilliseconds < 500) {
				return;
			}
			try {
				if ((DateTime.Now - _connectionStart).TotalSeconds > 45 || InAppHelper.IsError ()) {
					SetAsError ();
				} else if (InAppHelper.IsConnected ()) {
					SetAsConnected ();
				} else {
					// The counter cycles 1, 2, 3, 0. At 2 the label becomes "..TEXT..", and at 0
					// it shows the bare text.
					_connectionCount++;
					if (_connectionCount > 3) {
						_connectionCount = 0;
					}
					var text = (TranslateHelper.GetTextValue ("Menu_Conn") ?? string.Empty).ToUpper ();
					if (_connectionCount > 0) {
						var dots = new string ('.', _connectionCount);
						text = dots + text + dots;
					}
					_connButtonText.text = text;
				}
				// BackButton is retranslated on every poll. Any exception in the tick is
				// swallowed, and _prevDate still advances, so the next try comes 500 ms later.
				TranslateHelper.Translate (gameObject.transform.FindChild ("BackButton").gameObject);
			} catch { }
			_prevDate = DateTime.Now;
		}

		public void RefreshManager ()
		{
			// Polling stops until Connect sets the flag again.
			_checkConnection = false;
			UnityUiHelper.Subscribe (gameObject, OnClick);
            
			if (_buy50000Button == null) {
				_buy50000Button = gameObject.transform.FindChild ("Buy50000Button").gameObject;
			}
			if (_disableAdsButton == null) {
				_disableAdsButton = gameObject.transform.FindChild ("DisableAdsButton").gameObject;
			}
			if (_connButton == null) {
				_connButton = gameObject.transform.FindChild ("ConnButton");
			}
			if (_connButtonText == null) {
				_connButtonText = _connButton.FindChild ("Text").GetComponent<Text> ();
			}
			_disableAdsButton.SetActive (true);
			// These are the defaults before connecting; SetAsConnected may swap them.
			_buy50000Button.SetActive (false);
			_connButton.gameObject.SetActive (false);

			if (_buttons == null) {
				var buttons = new List<SellButton> ();
				foreach (var sellButton in gameObject.GetComponentsInChildren<SellButton> (true)) {
					sellButton.CacheElements ();
					buttons.Add (sellButton);
				}
				_buttons = buttons;
			}
			TranslateButtons ();
			if (!InAppHelper.IsConnected ()) {
				Connect ();
			} else {
				try {
					// If building the connected state throws, a fresh connection attempt is made
					// instead.
					SetAsConnected ();
				} catch {
					Connect ();
				}
			}
		}

		public void OnClick (GameObject obj)
		{
			if (obj == null) {
				return;
			}
			switch (obj.name) {
			case "BackButton":
				World.Instance.Cicle.StateChange (GameState.Splash);
				break;
			default:
				// Clicks are ignored while connecting, and objects without a SellButton are
				// ignored too.
				if (!_checkConnection) {
					var control = obj.GetComponent<SellButton> ();
					if (control != null) {
						InAppHelper.Sell (control.Type);
					}
				}
				break;
			}
		}

		private void TranslateButtons ()
		{
			for (int i = 0; i < _buttons.Count; i++) {
				_buttons [i].TranslateButton ();
			}
		}

		/// <summary>
		/// The flag and start time are set before InAppHelper.Connect. If that call throws, Update
		/// still polls and reports an error after 45 s.
		/// </summary>
		private void Connect ()
		{
			try {
				foreach (var button in _buttons) {
					button.SetEnabledState (false);
				}
				_connButton.gameObject.SetActive (true);
				_connectionStart = DateTime.Now;
				_checkConnection = true;
				InAppHelper.Connect ();
			} catch (Exception) {
			}
		}

		/// <summary>
		/// The connection button stays visible showing the error, and every sell button stays
		/// disabled.
		/// </summary>
		private void SetAsError ()
		{
			_checkConnection = false;
			for (int i = 0; i < _buttons.Count; i++) {
				var button = _buttons [i];
				button.SetEnabledState (false);
			}
			_connButtonText.text = (TranslateHelper.GetTextValue ("Menu_ConnError") ?? string.Empty).ToUpper ();
		}

		private void SetAsConnected ()
		{
			_checkConnection = false;
			_connButton.gameObject.SetActive (false);
			for (int i = 0; i < _buttons.Count; i++) {
				var button = _buttons [i];
				button.SetEnabledState (true);
				// Each button's sold state is refreshed from InAppHelper using its own Type.
				button.UpdateSoldState (InAppHelper.IsPurchaseSold (button.Type));
			}
			if (!GameCenterHelper.IsFreeGame) {
				_buy50000Button.SetActive (true);
				_disableAdsButton.SetActive (false);
			}
		}

	}

}
