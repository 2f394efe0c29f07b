/*
 * Card button that shows an ActionCard's sprite. When clicked, it asks ActionManager to show
 * events for that card with the stats passed to Init.
 */
using Actions.Cards;
using Character;
using GameLoop;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace View
{
    public class ActionCardView: MonoBehaviour
    {
        [SerializeField]
        private Image image;

        private CharacterStats stats;
        private ActionCard card;

        private ActionManager actionManager;

        private void Start()
        {
            // Cached in Start, so a click has to come after Start has run.
            actionManager = ActionManager.Instance;
        }

        public void Init(ActionCard actionCard, CharacterStats characterStats)
        {
            stats = characterStats;
            card = actionCard;
            image.sprite = card.Sprite;
        }

        public void OnClicked()
        {
            actionManager.ShowEvents(card, stats);
        }
    }
}
