using Assets.Helpers;
using Assets.UI.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.UI.Controls
{
	/// <summary>
	/// A store button that sells one product; its "Sold" child shows once the product is sold.
	/// </summary>
	public class SellButton : MonoBehaviour
	{
		public PurchaseType Type;

		private Button _button;
		private GameObject _sold;

		public void CacheElements ()
		{
			_button = GetComponent<Button> ();
			_sold = transform.FindChild ("Sold").gameObject;
		}

		public void TranslateButton ()
		{
			TranslateHelper.Translate (gameObject);
		}

		public void SetEnabledState (bool isEnabled)
		{
			_button.interactable = isEnabled;
		}

		public void UpdateSoldState (bool isSold)
		{
			_sold.SetActive (isSold);
		}
	}
}
