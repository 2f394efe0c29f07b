/*
 * Handles the spawn stage. While it is enabled, Update draws an arrow from the player's start
 * point to the mouse. A click on a valid cell of the player's spawn row adds troops there, charges
 * food through StatsManager and advances the stage.
 */
using System.Collections.Generic;
using Actions;
using Animations;
using Character;
using Map.Locations.Grid.Locations.Grid;
using UnityEngine;
using UnityEngine.InputSystem;
using Utils;
using View.Arrow;

namespace GameLoop
{
    public class SpawnManager : Singleton<SpawnManager>
    {
        [SerializeField] private Camera mainCamera;
        /// <summary>
        /// The row (y) where each player may spawn, indexed by PlayerId.
        /// </summary>
        [SerializeField] private List<int> spawnRow;
        [SerializeField] private int FoodForOneUnit;
        /// <summary>
        /// World start point of the spawn arrow for each player, indexed by PlayerId.
        /// </summary>
        [SerializeField] private List<Vector2> startPos;
        [SerializeField] private List<AnimationController> animationControllers;

        private GridManager gridManager;
        private CharacterManager characterManager;

        public bool MoveEnabled;

        private ArrowRenderer arrowRenderer;
        private StatsManager statsManager;
        private GameManager gameManager;

        private void Start()
        {
            gridManager = GridManager.Instance;
            characterManager = CharacterManager.Instance;
            arrowRenderer = ArrowRenderer.Instance;
            statsManager = StatsManager.Instance;
            gameManager = GameManager.Instance;
        }

        public void ShowSpawn(CharacterStats stats)
        {
            MoveEnabled = true;
        }

        public bool CanSpawn(CharacterStats stats, Vector2Int pos)
        {
            // The target must be free of barriers, be unowned or the player's own, and lie on the
            // player's spawn row.
            return gridManager.HasPath(pos, stats.PlayerId) &&
                   spawnRow[stats.PlayerId] == pos.y;
        }

        public void SpawnTroops(CharacterStats stats, Vector2Int to)
        {
            var location = gridManager.GetCell(to);
            // Adds to any troops already there, so spawning onto an own stack grows it.
            location.Data.TroopsCount += stats.SpawnRate;
            location.Data.PlayerId = stats.PlayerId;
            // Food cost is SpawnRate times FoodForOneUnit: a rate of 2 and a cost of 3 take 6
            // food. StatsManager clamps food at 0, so a spawn still happens when food runs short.
            var spawn = new StatElem()
            {
                Type = StatType.FOOD,
                Count = -stats.SpawnRate * FoodForOneUnit
            };
            statsManager.UpdateStats(spawn, stats);
            animationControllers[stats.PlayerId]?.OpenGates();
        }

        public void PositionClicked(Vector2Int pos)
        {
            if (!MoveEnabled)
            {
                return;
            }

            var characterStats = characterManager.GetCurrentStats();
            // Clicks on invalid cells are ignored and the stage stays open.
            if (CanSpawn(characterStats, pos))
            {
                SpawnTroops(characterStats, pos);
                gameManager.NextStage();
                MoveEnabled = false;
                arrowRenderer.Clear();
            }
        }

        private void Update()
        {
            if (!MoveEnabled)
            {
                return;
            }

            var mousePos = mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue());
            // The camera's z is dropped so the arrow's end lies in the grid plane.
            mousePos.z = 0;
            var characterStats = characterManager.GetCurrentStats();
            arrowRenderer.Draw(startPos[characterStats.PlayerId], mousePos);
        }
    }
}
