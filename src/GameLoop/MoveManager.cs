/*
 * Handles the move stage and action-granted moves from grid clicks. A first click on an owned
 * stack selects it, and Update draws an arrow from it to the mouse. A second click moves the whole
 * stack to an adjacent free or own cell and advances the stage. A pending barrier set by
 * StatsManager takes over the next click instead and is placed on an unowned cell.
 */
using Character;
using Map.Locations.Data;
using Map.Locations.Grid.Locations.Grid;
using UnityEngine;
using UnityEngine.InputSystem;
using Utils;
using View.Arrow;

namespace GameLoop
{
    public class MoveManager : Singleton<MoveManager>
    {
        public bool MoveEnabled;
        /// <summary>
        /// Marks that no stack is selected; (-1,-1) lies outside the grid, which starts at 0.
        /// </summary>
        private static readonly Vector2Int Empty = new Vector2Int(-1, -1);

        [SerializeField] private Vector2Int startPosition = Empty;

        [SerializeField] private Vector2 mousePos;
        [SerializeField] private Vector2 barrierPosition;
        [SerializeField] private Camera mainCamera;

        private ArrowRenderer arrowRenderer;
        private CharacterManager characterManager;
        private GameManager gameManager;

        /// <summary>
        /// Set by a MOVE stat so that a move is allowed outside the move stage.
        /// </summary>
        public bool isMovingByAction;
        private GridManager gridManager;
        /// <summary>
        /// Set to a barrier by a BARRIER stat; while it is not None, every click goes to barrier
        /// placement.
        /// </summary>
        public BarrierType BarrierType;

        private void Start()
        {
            gridManager = GridManager.Instance;
            arrowRenderer = ArrowRenderer.Instance;
            characterManager = CharacterManager.Instance;
            gameManager = GameManager.Instance;
        }

        public void ShowMove(CharacterStats stats)
        {
            MoveEnabled = true;
        }

        /// <summary>
        /// A waiting barrier goes first. Otherwise the first click picks one of the player's
        /// stacks and the next one moves it there, or clears the choice when it can't.
        /// </summary>
        public void PositionClicked(Vector2Int pos)
        {
            if (BarrierType != BarrierType.None)
            {
                MoveByBarrier(pos);
                return;
            }

            // Clicks count only during the move stage or when an action granted a move.
            if (!MoveEnabled && !isMovingByAction)
            {
                return;
            }

            var stats = characterManager.GetCurrentStats();
            if (startPosition == Empty)
            {
                var location = gridManager.GetLocation(pos);
                // Only a cell held by the current player with at least one troop can be selected;
                // any other first click is ignored.
                if (location != null && location.PlayerId == stats.PlayerId && location.TroopsCount > 0)
                {
                    startPosition = pos;
                }

                return;
            }

            // An invalid target drops the selection instead of keeping it, so the player must
            // select again.
            if (!CanMove(startPosition, pos, stats))
            {
                ClearPosition();
                return;
            }

            Move(startPosition, pos, stats);
            ClearPosition();
            // Both flags are cleared, so one move ends both the move stage and an action-granted
            // move.
            MoveEnabled = false;
            isMovingByAction = false;
            gameManager.NextStage();
        }

        private void Update()
        {
            if (startPosition == Empty)
            {
                return;
            }

            mousePos = mainCamera.ScreenToWorldPoint(Mouse.current.position.ReadValue());
            arrowRenderer.Draw(gridManager.GridToWorld(startPosition), mousePos);
        }

        private void MoveByBarrier(Vector2Int pos)
        {
            var location = gridManager.GetLocation(pos);
            // Barriers go only on unowned cells (PlayerId -1); a click on an owned cell keeps the
            // barrier pending.
            if (location.PlayerId == -1)
            {
                location.Barrier = BarrierType;
                BarrierType = BarrierType.None;
                gameManager.NextStage();
            }
        }

        private void ClearPosition()
        {
            arrowRenderer.Clear();
            startPosition = Empty;
        }

        public bool CanMove(Vector2Int from, Vector2Int to, CharacterStats stats)
        {
            // Chebyshev distance, so all eight neighbours count. From (2,2), the cell (3,3) gives
            // max(1,1)=1 and is allowed, while (4,2) gives 2 and the same cell gives 0, and both
            // are refused.
            var distance = Mathf.Max(Mathf.Abs(from.x - to.x), Mathf.Abs(from.y - to.y));

            return gridManager.CanMoveTroops(from, to, stats.PlayerId) &&
                   distance == 1;
        }

        public void Move(Vector2Int from, Vector2Int to, CharacterStats stats)
        {
            var playerId = stats.PlayerId;

            var fromLocation = gridManager.GetCell(from).Data;
            var toLocation = gridManager.GetCell(to).Data;

            // Troops are added, not replaced: 3 troops moving onto an own cell with 2 leave 5
            // there. CanMove lets through only unowned or own targets, so no enemy stack is merged
            // here.
            toLocation.TroopsCount += fromLocation.TroopsCount;
            toLocation.PlayerId = playerId;
            // Clearing also resets the source cell's owner to -1 and its barrier to None.
            fromLocation.Clear();
        }
    }
}
