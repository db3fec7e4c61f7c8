using System;
using Assets.Packs;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Helpers
{
    public static class UnityUiHelper
    {
        /// <summary>One text colour a pack, by pack id.</summary>
        private static readonly Color[] PackColors =
        {
            new Color(1f, 1f, 1f, 1f),
            new Color(0.6f, 0.85f, 1f, 1f),
            new Color(0.7f, 1f, 0.7f, 1f),
            new Color(1f, 0.75f, 0.85f, 1f)
        };

        /// <summary>
        /// Every button under root, inactive ones too, calls the action with its object. The old
        /// listeners are removed first, so a click calls it once however often a screen is
        /// refreshed.
        /// </summary>
        public static void Subscribe(GameObject root, Action<GameObject> action)
        {
            foreach (var button in root.GetComponentsInChildren<Button>(true))
            {
                var buttonObject = button.gameObject;
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(() => action(buttonObject));
            }
        }

        public static void UnSubscribe(GameObject root)
        {
            foreach (var button in root.GetComponentsInChildren<Button>(true))
            {
                button.onClick.RemoveAllListeners();
            }
        }

        /// <summary>Gives every text under root the current pack's colour.</summary>
        public static void SetColor(GameObject root)
        {
            var color = PackColors[PackManager.CurentPackId];
            foreach (var text in root.GetComponentsInChildren<Text>(true))
            {
                text.color = color;
            }
        }
    }
}
