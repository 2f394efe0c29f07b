/*
 * Singleton that maps each StatType to a display token. The map is built in Awake from the
 * inspector list of StatToToken pairs and read through GetToken.
 */
using System;
using System.Collections.Generic;
using Actions;
using UnityEngine;
using Utils;

namespace View.TextTemplates
{
    public class StatTemplateManager: Singleton<StatTemplateManager>
    {
        [SerializeField]
        private List<StatToToken> statToToken;

        private Dictionary<StatType, string> lookup;

        protected override void Awake()
        {
            base.Awake();

            lookup = new Dictionary<StatType, string>();
            
            foreach (var e in statToToken)
            {
                if (e is null) continue;
                
                // Null entries are skipped. For a repeated stat, the later entry overwrites the
                // earlier one.
                lookup[e.stat] = e.token;
            }
        }

        public string GetToken(StatType stat)
        {
            // A stat with no entry returns null.
            return lookup.GetValueOrDefault(stat);
        }
    }
}

namespace View
{
    /// <summary>
    /// Serializable pair of one stat and the token shown for it.
    /// </summary>
    [Serializable]
    public class StatToToken
    {
        public StatType stat;
        public string token;
    }
}
