/*
 * Runs the action phase of a turn. ShowActions lays out random cards for the player, and picking a
 * card leads to ShowEvents, which opens one random action of that card's type. OnChooseVariant
 * then applies the chosen variant's stat changes and closes the views. Start initialises both
 * databases and builds the type lookup, so these calls rely on Start having run first.
 */
using System.Collections.Generic;
using Actions;
using Actions.Cards;
using Character;
using Extensions;
using UnityEngine;
using Utils;
using View;

namespace GameLoop
{
    public class ActionManager : Singleton<ActionManager>
    {
        [SerializeField] private ActionCardDatabase actionCardDatabase;
        [SerializeField] private ActionDatabase actionDatabase;
        [SerializeField] private List<ActionCardView> actionCards;
        [SerializeField] private Transform actionCardsParent;
        [SerializeField] private GameObject cardBackground;

        [SerializeField] private ActionCardView actionCardViewPrefab;
        [SerializeField] private ActionView actionView;
        /// <summary>
        /// Actions grouped by card type, filled once in Start; ShowEvents reads it to pick an
        /// action for a chosen card.
        /// </summary>
        private Dictionary<ActionCardType, List<ActionBase>> actionsByType;
        private GameManager gameManager;
        private StatsManager statsManager;


        private void Start()
        {
            statsManager = StatsManager.Instance;
            gameManager = GameManager.Instance;
            actionCardDatabase.Initialize();
            actionDatabase.Initialize();
            actionsByType = actionDatabase.GetAllByType();
        }

        public void ShowActions(CharacterStats stats)
        {
            cardBackground.SetActive(true);
            actionCardsParent.gameObject.SetActive(true);

            // The number of cards equals the player's EventCount, which StatsManager keeps at 1 or
            // more.
            var cardsToShow = actionCardDatabase.GetRandom(stats.EventCount);

            // The loop below indexes actionCards up to cardsToShow.Count, so the list must hold at
            // least that many views after this call.
            actionCards.EnsureSize(cardsToShow.Count, actionCardViewPrefab, actionCardsParent);

            for (int i = 0; i < cardsToShow.Count; i++)
            {
                actionCards[i].Init(cardsToShow[i], stats);
            }
        }

        public void ShowEvents(ActionCard card, CharacterStats stats)
        {
            actionCardsParent.gameObject.SetActive(false);
            // If no action exists for the card's type, nothing is shown: the card row stays hidden
            // and the background stays on.
            if (actionsByType.TryGetValue(card.ActionCardType, out var actions))
            {
                actionView.gameObject.SetActive(true);
                actionView.Init(actions.GetRandom(), stats);
            }
        }

        public void OnChooseVariant(ActionElem actionElem, CharacterStats stats)
        {
            statsManager.UpdateStats(actionElem, stats);
            actionView.gameObject.SetActive(false);
            cardBackground.SetActive(false);
            // When WaitForNextStage is set, the stage is not advanced here, so another caller such
            // as MoveManager after a granted move, or the GameManager timer, must call NextStage.
            if (!actionElem.WaitForNextStage)
            {
                gameManager.NextStage();
            }
        }
    }
}
