/*
 * Applies stat changes from actions and spawns to a player's CharacterStats, clamps each value to
 * its floor and refreshes that player's stat block view. MOVE and BARRIER entries change no stats;
 * instead they arm MoveManager for an action-granted move or a barrier placement.
 */
using System;
using System.Collections.Generic;
using Actions;
using Character;
using Map.Locations.Data;
using UnityEngine;
using Utils;
using View;

namespace GameLoop
{
    public class StatsManager : Singleton<StatsManager>
    {
        [SerializeField] private List<StatBlockView> StatBlockViews;

        private CharacterManager characterManager;
        private MoveManager moveManager;
        private Suspicion.SuspicionManager suspicionManager;

        public void Start()
        {
            LeanTween.reset();
            characterManager = CharacterManager.Instance;
            moveManager = MoveManager.Instance;
            suspicionManager = Suspicion.SuspicionManager.Instance;

            // Views are bound by index to player ids 0 upward, so the view at i shows player i.
            for (int i = 0; i < StatBlockViews.Count; i++)
            {
                StatBlockViews[i].UpdateStats(characterManager.GetStatsByPlayerId(i));
            }
        }

        public void UpdateStats(ActionElem actionElem, CharacterStats characterStats)
        {
            // Entries are applied in order, and each one refreshes the view.
            foreach (var elem in actionElem.Elems)
            {
                UpdateStats(elem, characterStats);
            }
        }

        public void UpdateStats(StatElem stat, CharacterStats characterStats)
        {
            switch (stat.Type)
            {
                case StatType.FOOD:
                    characterStats.Food += stat.Count;
                    // Resources and suspicion never go below 0: 5 food with a change of -8 ends at
                    // 0.
                    characterStats.Food = Mathf.Max(characterStats.Food, 0);
                    break;
                case StatType.GOLD:
                    characterStats.Gold += stat.Count;
                    characterStats.Gold = Mathf.Max(characterStats.Gold, 0);
                    break;
                case StatType.TREE:
                    characterStats.Tree += stat.Count;
                    characterStats.Tree = Mathf.Max(characterStats.Tree, 0);
                    break;
                case StatType.SUSPICION:
                    characterStats.Suspicion += stat.Count;
                    characterStats.Suspicion = Mathf.Max(characterStats.Suspicion, 0);
                    // The suspicion manager is told after the value has been clamped.
                    suspicionManager.SuspicionLevel(characterStats);
                    break;
                case StatType.SPAWN_RATE:
                    characterStats.SpawnRate += stat.Count;
                    // Spawn rate and event count never drop below 1, so a spawn always adds troops
                    // and at least one card is shown.
                    characterStats.SpawnRate = Mathf.Max(characterStats.SpawnRate, 1);
                    break;
                case StatType.EVENT_COUNT:
                    characterStats.EventCount += stat.Count;
                    characterStats.EventCount = Mathf.Max(characterStats.EventCount, 1);
                    break;
                case StatType.MOVE:
                    // Count is ignored for MOVE and BARRIER, and the barrier placed is always a
                    // mushroom.
                    moveManager.isMovingByAction = true;
                    break;
                case StatType.BARRIER:
                    moveManager.BarrierType = BarrierType.Mushroom;
                    break;
                default:
                    // An unknown stat type throws, so any new StatType value needs a case here.
                    throw new ArgumentOutOfRangeException();
            }

            // The view is picked by PlayerId, matching the binding made in Start.
            StatBlockViews[characterStats.PlayerId].UpdateStats(characterStats);
        }
    }
}
