/*
 * Drives the computer player, whose stats belong to PlayerId. ChooseAction applies a random
 * element from a random action of a lose-money or lose-food type. Spawn places troops at a random
 * start position that passes CanSpawn. Move shifts one stack by one cell. Start has to run first,
 * because it caches the action groups and the manager singletons that all three methods use.
 */
using System.Collections.Generic;
using Actions;
using Actions.Cards;
using Character;
using Events;
using Extensions;
using GameLoop;
using Map.Locations.Grid.Locations;
using Utils;
using UnityEngine;
using Grid = Map.Locations.Grid.Locations.Grid.GridManager;

namespace Enemy
{
    public class EnemyAI : Singleton<EnemyAI>
    {
        [SerializeField] private ActionDatabase actionDatabase;
        [SerializeField] private List<Vector2Int> startPos;

        public int PlayerId = 1;

        /// <summary>
        /// The eight neighbouring offsets, straight ones first. Move tries them in this order, so
        /// up is preferred.
        /// </summary>
        private static readonly Vector2Int[] NeighbourOffsets =
        {
            Vector2Int.up,
            Vector2Int.down,
            Vector2Int.left,
            Vector2Int.right,
            new(1, 1),
            new(1, -1),
            new(-1, 1),
            new(-1, -1)
        };

        /// <summary>
        /// ChooseAction picks only from these two card types.
        /// </summary>
        private readonly List<ActionCardType> actionCardTypes = new()
        {
            ActionCardType.LoseMoney,
            ActionCardType.LoseFood
        };

        private Dictionary<ActionCardType, List<ActionBase>> actions;
        private StatsManager statsManager;
        private CharacterManager characterManager;
        private Grid gridManager;
        private SpawnManager spawnManager;
        private MoveManager moveManager;

        private int counter;

        private void Start()
        {
            // Each listed type needs at least one action in the database; otherwise the lookup in
            // ChooseAction throws.
            actions = actionDatabase.GetAllByType();
            statsManager = StatsManager.Instance;
            characterManager = CharacterManager.Instance;
            gridManager = Grid.Instance;
            spawnManager = SpawnManager.Instance;
            moveManager = MoveManager.Instance;
        }

        public void ChooseAction()
        {
            var type = actionCardTypes.GetRandom();
            // Three random picks in a row: an action of the chosen type, then one of its elements.
            // The element's stat changes go to the bot's stats.
            var actionElem = actions[type].GetRandom().Elems.GetRandom();
            var stats = characterManager.GetStatsByPlayerId(PlayerId);

            statsManager.UpdateStats(actionElem, stats);
        }

        public void Spawn()
        {
            counter = 0;
            var position = startPos.GetRandom();
            var stats = characterManager.GetStatsByPlayerId(PlayerId);

            // Gives up silently after 101 failed CanSpawn checks, one for the first position and
            // 100 retries, so nothing spawns that turn.
            while (!spawnManager.CanSpawn(stats, position))
            {
                position = startPos.GetRandom();
                counter++;

                if (counter > 100)
                    return;
            }

            spawnManager.SpawnTroops(stats, position);
        }

        /// <summary>
        /// Moves the first of the bot's stacks that can go one step, trying NeighbourOffsets in
        /// order. With no legal move nothing happens.
        /// </summary>
        public void Move()
        {
            var stats = characterManager.GetStatsByPlayerId(PlayerId);
            foreach (var from in gridManager.GetCells())
            {
                var location = gridManager.GetLocation(from);
                // Skips cells the bot does not own and cells where it has no troops.
                if (location.PlayerId != PlayerId || location.TroopsCount == 0)
                    continue;

                foreach (var offset in NeighbourOffsets)
                {
                    // The target is not bounds-checked here; CanMove alone decides whether it is
                    // allowed.
                    if (moveManager.CanMove(from, from + offset, stats))
                    {
                        moveManager.Move(from, from + offset, stats);
                        return;
                    }
                }
            }
        }
    }
}
