using UnityEngine;

namespace Assets.UI.Controls
{
	/// <summary>
	/// An image with two states: its child "On" shows for true and "Off" for false.
	/// </summary>
	public class StatesControl : MonoBehaviour
	{
		public void StateChange (bool isOn)
		{
			transform.FindChild ("On").gameObject.SetActive (isOn);
			transform.FindChild ("Off").gameObject.SetActive (!isOn);
		}
	}
}
