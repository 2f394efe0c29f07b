/*
 * Stores the action assets set in the editor and serves them by Title or grouped by their card's
 * type. Initialize must run before GetByTitle, because it builds the dictionary that GetByTitle
 * reads. GetAllByType works on the serialized list directly.
 */
using System.Collections.Generic;
using System.Linq;
using Actions.Cards;
using UnityEngine;

namespace Actions
{
    [CreateAssetMenu(menuName = "Actions/ActionDatabase")]
    public class ActionDatabase : ScriptableObject
    {
        [SerializeField] private List<ActionBase> allCards;

        private Dictionary<string, ActionBase> lookup;

        public void Initialize()
        {
            allCards ??= new();
            lookup = new Dictionary<string, ActionBase>();

            foreach (var card in allCards)
            {
                if (card == null)
                    continue;
                // Titles act as keys, so when two assets share a Title the later one in the list
                // replaces the earlier.
                lookup[card.Title] = card;
            }
        }

        /// <summary>
        /// Returns null when no asset has this title.
        /// </summary>
        public ActionBase GetByTitle(string title) => lookup.GetValueOrDefault(title);

        
        /// <summary>
        /// Needs every list entry and its actionCard to be non-null; null entries are not skipped
        /// here as they are in Initialize.
        /// </summary>
        public Dictionary<ActionCardType, List<ActionBase>> GetAllByType()
            => allCards.GroupBy(card => card.actionCard.ActionCardType)
                .ToDictionary(
                    group => group.Key,
                    group => group.ToList()
                );
    }
}
