/*
 * Keeps the canvas scaled so a GUI built for a reference resolution fits the screen. The factor is
 * min(screenWidth / refWidth, screenHeight / refHeight) × GuiScale. It is applied on Start and
 * again whenever GuiScale is assigned. If the canvas cannot be reached, the thread sleeps 200 ms
 * and tries once more, then gives up silently.
 */
using Assets.Game.World;
using System;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.UI {
	public class ScreenResolutionManager : MonoBehaviour {

		[Tooltip ("Reference resolution (for which resolution was GUI made).")]
		[SerializeField]
		private Vector2 _ReferenceResolution = new Vector2 (800, 600);

		[Tooltip ("Scale of reference gui. Use it in order to make GUI bigger / smaller.")]
		[SerializeField]
		private float _GuiScale = 1f;

		/// <summary>
		/// Setting the property rescales at once; writing _GuiScale directly does not.
		/// </summary>
		public float GuiScale {
			get { return _GuiScale; }
			set {
				_GuiScale = value;
				ScaleUpdate ();
			}
		}

		protected void Start () {
			SetNewResolution (Screen.width, Screen.height);
		}	

		protected void SetNewResolution (int width, int height) {
			ScaleUpdate ();
		}

		protected void ScaleUpdate () {
			float screenWidth = Screen.width;
			float screenHeight = Screen.height;
			// For example, on a 1600×900 screen with the 800×600 reference, widthScale is 2 and
			// heightScale is 1.5. The smaller value, 1.5, is used, so the whole layout fits.
			float widthScale = screenWidth / _ReferenceResolution.x;
			float heightScale = screenHeight / _ReferenceResolution.y;
			try {
				Gui.Canvas.GetComponent<Canvas> ().scaleFactor = Mathf.Min (widthScale, heightScale) * GuiScale;
			} catch {				
				// Sleep blocks the calling thread, usually Unity's main thread, for 200 ms. If the
				// retry also fails, the previous scaleFactor stays.
				Thread.Sleep (200);
				try {
					Gui.Canvas.GetComponent<Canvas> ().scaleFactor = Mathf.Min (widthScale, heightScale) * GuiScale;
				} catch { }
			}
		}
	}
}
