/*
 * Stores the card assets set in the editor. Initialize builds a dictionary from type to card,
 * which GetByType then reads. GetRandom draws straight from the serialized list.
 */
using System.Collections.Generic;
using System.Linq;
using Extensions;
using UnityEngine;

namespace Actions.Cards
{
    [CreateAssetMenu(menuName = "Actions/ActionCardDatabase")]
    public class ActionCardDatabase : ScriptableObject
    {
        [SerializeField] private List<ActionCard> allCards;

        private Dictionary<ActionCardType, ActionCard> lookup;

        public void Initialize()
        {
            allCards ??= new();
            lookup = new Dictionary<ActionCardType, ActionCard>();

            foreach (var card in allCards)
            {
                if (card == null)
                    continue;
                // One card per type; a later card with the same type replaces an earlier one.
                lookup[card.ActionCardType] = card;
            }
        }

        public ActionCard GetByType(ActionCardType type) => lookup.GetValueOrDefault(type);

        /// <summary>
        /// Each of the count picks is independent, so the same card can appear more than once. A
        /// count of 0 gives an empty list. An empty allCards throws as soon as a pick is made.
        /// </summary>
        public List<ActionCard> GetRandom(int count)
            => Enumerable.Range(0, count)
                .Select(_ => allCards.GetRandom())
                .ToList();
    }
}
