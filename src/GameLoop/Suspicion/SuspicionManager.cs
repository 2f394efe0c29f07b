/*
 * Applies one-time penalties as a player's Suspicion rises past thresholds of 5, 10 and so on up
 * to 40. The penalties go through StatsManager, and the last threshold calls GameManager.Lose.
 * Start must run before SuspicionLevel, because it creates the eight flags for each player.
 */
using System.Collections.Generic;
using Actions;
using Character;
using Utils;
using UnityEngine;

namespace GameLoop.Suspicion
{
    public class SuspicionManager : Singleton<SuspicionManager>
    {
        private StatsManager statsManager;
        private GameManager gameManager;

        /// <summary>
        /// Amounts used as stat changes: gold at the first threshold, all at the fourth and food at
        /// the seventh.
        /// </summary>
        [SerializeField] private int gold;
        [SerializeField] private int all;
        [SerializeField] private int food;

        /// <summary>
        /// Holds one flag per threshold for each player, indexed by PlayerId, so each tier fires
        /// once per player. Entries exist only after Start.
        /// </summary>
        public List<List<bool>> filled = new List<List<bool>> { new List<bool>(8), new List<bool>(8) };

        private void Start()
        {
            statsManager = StatsManager.Instance;
            gameManager = GameManager.Instance;

            // Eight flags for each of the two players, one per threshold, all starting false.
            for (int i = 0; i < 8; i++)
            {
                filled[0].Add(false);
                filled[1].Add(false);
            }
        }

        /// <summary>
        /// Every threshold is checked in order on each call, and each test is strictly greater
        /// than. A Suspicion of exactly 5 triggers nothing, while a jump from 0 to 22 triggers the
        /// first four tiers at once. PlayerId must be 0 or 1 to index the flags.
        /// </summary>
        public void SuspicionLevel(CharacterStats stats)
        {
            // This local hides the field and refers only to this player's flags.
            var filled = this.filled[stats.PlayerId];

            if (stats.Suspicion > 5 && !filled[0])
            {
                filled[0] = true;
                statsManager.UpdateStats(new StatElem()
                {
                    Type = StatType.GOLD,
                    Count = gold
                }, stats);
            }

            if (stats.Suspicion > 10 && !filled[1])
            {
                filled[1] = true;
                statsManager.UpdateStats(new StatElem()
                {
                    Type = StatType.SPAWN_RATE,
                    Count = 1
                }, stats);
            }

            if (stats.Suspicion > 15 && !filled[2])
            {
                filled[2] = true;
                statsManager.UpdateStats(new StatElem()
                {
                    Type = StatType.EVENT_COUNT,
                    Count = -1
                }, stats);
            }

            // The same all amount is applied to gold, food and tree in three separate updates.
            if (stats.Suspicion > 20 && !filled[3])
            {
                filled[3] = true;
                statsManager.UpdateStats(new StatElem()
                {
                    Type = StatType.GOLD,
                    Count = all
                }, stats);
                
                statsManager.UpdateStats(new StatElem()
                {
                    Type = StatType.FOOD,
                    Count = all
                }, stats);
                
                statsManager.UpdateStats(new StatElem()
                {
                    Type = StatType.TREE,
                    Count = all
                }, stats);
            }
            
            if (stats.Suspicion > 25 && !filled[4])
            {
                filled[4] = true;
                statsManager.UpdateStats(new StatElem()
                {
                    Type = StatType.SPAWN_RATE,
                    Count = 1
                }, stats);
            }
            
            if (stats.Suspicion > 30 && !filled[5])
            {
                filled[5] = true;
                statsManager.UpdateStats(new StatElem()
                {
                    Type = StatType.EVENT_COUNT,
                    Count = -1
                }, stats);
            }
            
            if (stats.Suspicion > 35 && !filled[6])
            {
                filled[6] = true;
                statsManager.UpdateStats(new StatElem()
                {
                    Type = StatType.FOOD,
                    Count = food
                }, stats);
                
                // The seventh tier changes two stats: food by the food amount and spawn rate by 3.
                statsManager.UpdateStats(new StatElem()
                {
                    Type = StatType.SPAWN_RATE,
                    Count = 3
                }, stats);
            }
            
            if (stats.Suspicion > 40 && !filled[7])
            {
                // The flag ensures Lose is called only once for each player.
                filled[7] = true;
                gameManager.Lose(stats.PlayerId);
            }
        }
    }
}
