/*
 * Gives the game's texts by key. The texts ship with the game as one JSON object of key to text
 * in Resources/Localization/Texts, loaded once on creation. A key without a text is returned
 * as it is.
 */
using System.Collections.Generic;
using System.Text.Json;
using Renrebex.Util;
using UnityEngine;

namespace Renrebex.Localization
{
    public class LocalizationManager
    {
        private const string TextsPath = "Localization/Texts";

        private readonly Dictionary<string, string> Texts;

        public LocalizationManager()
        {
            TextAsset texts = ResourceManager.Load<TextAsset>(TextsPath);
            Texts = JsonSerializer.Deserialize<Dictionary<string, string>>(texts.text);
        }

        public string GetText(string key)
        {
            string text;
            return Texts.TryGetValue(key, out text) ? text : key;
        }
    }
}
