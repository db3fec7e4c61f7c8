using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Helpers
{
    public static class TranslateHelper
    {
        /// <summary>The saved language names; an empty one means English.</summary>
        private static readonly string[] Languages = { "en", "ru" };

        /// <summary>The texts by key, one a language in the order of Languages.</summary>
        private static readonly Dictionary<string, string[]> Texts = new Dictionary<string, string[]>
        {
            { "Menu_Store", new[] { "Store", "Магазин" } },
            { "Menu_Conn", new[] { "Connecting", "Соединение" } },
            { "Menu_ConnError", new[] { "Connection error", "Ошибка соединения" } },
            { "Menu_Back", new[] { "Back", "Назад" } },
            { "Menu_Sold", new[] { "Sold", "Куплено" } },
            { "Menu_DisableAds", new[] { "No ads", "Без рекламы" } },
            { "Menu_Coins", new[] { "Coins", "Монеты" } },
            { "Menu_Settings", new[] { "Settings", "Настройки" } },
            { "Menu_Realms", new[] { "Realms", "Миры" } }
        };

        /// <summary>
        /// The text in the saved language, English where the language lacks it; null for an
        /// unknown key.
        /// </summary>
        public static string GetTextValue(string key)
        {
            string[] values;
            if (key == null || !Texts.TryGetValue(key, out values))
                return null;
            var index = Array.IndexOf(Languages, GameCenterHelper.GetLanguage());
            return index > 0 ? values[index] : values[0];
        }

        /// <summary>Sets every text under root whose object name is a key.</summary>
        public static void Translate(GameObject root)
        {
            foreach (var text in root.GetComponentsInChildren<Text>(true))
            {
                var value = GetTextValue(text.gameObject.name);
                if (value != null)
                    text.text = value;
            }
        }
    }
}
