/*
 * Handles the battle stage on the grid. For each cell that has an owner and troops, StartBattle
 * gathers the neighbouring stacks that belong to other owners and fights them all against that
 * cell. Each fight's margin becomes a gold gain for the winner and a matching loss for the loser
 * through StatsManager. Cells are handled in GetCells order, so a stack wiped out earlier no
 * longer counts as an attacker, and one stack can take part in several fights.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Actions;
using Character;
using Events;
using Extensions;
using Map.Locations.Data;
using Map.Locations.Grid.Locations;
using Utils;
using UnityEngine;
using GridManager = Map.Locations.Grid.Locations.Grid.GridManager;

namespace GameLoop
{
    /// <summary>
    /// Resolves fights between each occupied cell and every neighbouring enemy stack,
    /// then advances the game stage after Delay seconds.
    /// </summary>
    public class TroopsBattler : Singleton<TroopsBattler>
    {
        /// <summary>
        /// Gold per troop of battle margin.
        /// </summary>
        [SerializeField] private int GoldForWin;
        /// <summary>
        /// Seconds to wait after all fights before GameManager.NextStage is called.
        /// </summary>
        [SerializeField] private float Delay;

        private GridManager gridManager;
        private CharacterManager characterManager;
        private StatsManager statsManager;
        private GameManager gameManager;

        private void Start()
        {
            gridManager = GridManager.Instance;
            characterManager = CharacterManager.Instance;
            statsManager = StatsManager.Instance;
            gameManager = GameManager.Instance;
        }

        public void StartBattle()
        {
            foreach (var coord in gridManager.GetCells())
            {
                var location = gridManager.GetLocation(coord);

                // A PlayerId of -1 marks a cell with no owner.
                if (location.PlayerId != -1 && location.TroopsCount != 0)
                {
                    // Attackers are the neighbouring stacks of the other player.
                    var attackers = gridManager.GetNeighbours(coord)
                        .Where(n => n.TroopsCount > 0 && n.PlayerId != location.PlayerId)
                        .ToList();

                    if (attackers.Count != 0)
                    {
                        var defender = gridManager.GetCell(coord);
                        ResolveBattle(defender.Data, attackers);
                    }
                }
            }

            // One delayed stage change per call, started after every cell has been handled.
            StartCoroutine(NextStageWithDelay());
        }

        private IEnumerator NextStageWithDelay()
        {
            yield return new WaitForSeconds(Delay);
            gameManager.NextStage();
        }

        private void ResolveBattle(LocationData defender, List<LocationData> attackers)
        {
            // The attackers' troops are pooled, and the attacking side's gold goes to the owner of
            // the first attacker listed.
            int attackPower = attackers.Sum(x => x.TroopsCount);
            var defenderId = defender.PlayerId;
            var attackerId = attackers.First().PlayerId;

            defender.InBattle = true;

            foreach (var attacker in attackers)
                attacker.InBattle = true;


            // A tie counts as a defender win. Example: 7 against 3 + 2 gives a margin of 2, so the
            // defender gains 2 * GoldForWin, the attacker loses the same, the defender keeps 2
            // troops and both attackers are cleared. With 5 against 3 + 2 no gold moves and the
            // defender is left with 0.
            if (defender.TroopsCount >= attackPower)
            {
                int battleDifference = defender.TroopsCount - attackPower;
                OnBattleEnd(defenderId, battleDifference);
                OnBattleEnd(attackerId, -battleDifference);

                defender.TroopsCount -= attackPower;
                foreach (var attacker in attackers)
                {
                    attacker.Clear();
                }
            }
            else
            {
                // Attackers wear the defender down one at a time in list order. Example: 4 against
                // 3 then 5. The first attacker is cleared and the defender drops to 1. The second
                // attacker keeps 4 and the defender is cleared.
                int difference = attackPower - defender.TroopsCount;
                OnBattleEnd(attackerId, difference);
                OnBattleEnd(defenderId, -difference);

                foreach (var attacker in attackers)
                {
                    // Once the defender is gone, the remaining attackers are left untouched.
                    if (defender.TroopsCount == 0)
                        return;

                    if (attacker.TroopsCount >= defender.TroopsCount)
                    {
                        attacker.TroopsCount -= defender.TroopsCount;
                        defender.Clear();
                    }
                    else
                    {
                        defender.TroopsCount -= attacker.TroopsCount;
                        attacker.Clear();
                    }
                }
            }
        }


        /// <summary>
        /// A negative difference turns the reward into a gold loss.
        /// </summary>
        private void OnBattleEnd(int playerId, int difference)
        {
            var characterStats = characterManager.GetStatsByPlayerId(playerId);

            var statsElem = new StatElem()
            {
                Type = StatType.GOLD,
                Count = difference * GoldForWin
            };
            statsManager.UpdateStats(statsElem, characterStats);
        }
    }
}
