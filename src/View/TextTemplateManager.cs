/*
 * Singleton that replaces each {key} in a string with its replacement from token pairs set in the
 * inspector.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Utils;

namespace View
{
    public class TextTemplateManager: Singleton<TextTemplateManager>
    {
        [Serializable]
        public struct TextToken
        {
            public string token;
            public string replace;
        }

        public List<TextToken> tokens = new List<TextToken>();

        private Dictionary<string, string> tokenDictionary = new Dictionary<string, string>();

        private void Start()
        {
            foreach (TextToken token in tokens)
            {
                // Dictionary.Add throws on a duplicate token. The map is filled in Start, so calls
                // made before Start find no keys.
                tokenDictionary.Add(token.token, token.replace);
            }
        }

        public string GetModifiedString(string text)
        {
            // The lazy match takes the shortest braces, so "{a} and {b}" gives keys a and b. A key
            // that is not in the map gets null from the lookup.
            return Regex.Replace(text, @"\{(.*?)\}", match =>
            {
                var key = match.Groups[1].Value;

                return tokenDictionary.GetValueOrDefault(key);
            });
        }
    }
}
