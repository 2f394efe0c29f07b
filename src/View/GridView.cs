/*
 * Visual and click handler for one map cell. A click sends the cell's grid position to MoveManager
 * and SpawnManager. Update mirrors the cell's LocationData: it plays a timed battle effect, shows
 * or hides the mushroom barrier, and shows the view for the owning player.
 */
using System.Collections;
using System.Collections.Generic;
using GameLoop;
using Map.Locations.Data;
using Map.Locations.Grid;
using UnityEngine;
using UnityEngine.EventSystems;
using Utils;

namespace View
{
    public class GridView : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField]
        private List<GridCellView> gridCellViews;
        [SerializeField]
        private GridCell gridCell;
        [SerializeField]
        private Sprite highlightSprite;
        [SerializeField]
        private SpriteRenderer spriteRenderer;
        /// <summary>
        /// Seconds the battle effect stays on and the troop views stay hidden.
        /// </summary>
        [SerializeField]
        private float BattleDelay;
        [SerializeField]
        private GameObject BattleObject;
        [SerializeField]
        private GameObject MushroomObject;

        private MoveManager moveManager;
        private SpawnManager spawnManager;
        
        /// <summary>
        /// The count and owner last shown; a change in either redraws the troop views. A battle
        /// hides them, so previousPlayerId goes back to -1 until they are shown again.
        /// </summary>
        private int previousCount;
        private int previousPlayerId = -1;
        private bool highlighted;
        private bool inBattle;
        
        private void Start()
        {
            spawnManager = SpawnManager.Instance;
            moveManager = MoveManager.Instance;
        }

        /// <summary>
        /// Shows the highlight sprite, or clears the sprite when false.
        /// </summary>
        public void Highlight(bool highlighted)
        {
            this.highlighted = highlighted;
            if (highlighted)
            {
                spriteRenderer.sprite = highlightSprite;
                return;
            }
            spriteRenderer.sprite = null;
        }
        
        public void OnPointerClick(PointerEventData eventData)
        {
            // Both managers receive the same position on every click.
            moveManager.PositionClicked(gridCell.gridPos);
            spawnManager.PositionClicked(gridCell.gridPos);
        }

        private void Update()
        {
            if (gridCell.Data == null)
                return;
            
            // InBattle is consumed here: it is reset on the shared data right away, so the effect
            // starts once per battle. The local inBattle keeps troop views hidden until
            // BattleWithDelay ends.
            if (gridCell.Data.InBattle)
            {
                gridCell.Data.InBattle = false;
                inBattle = true;
                previousPlayerId = -1;
                
                foreach (GridCellView view in gridCellViews)
                {
                    view.gameObject.SetActive(false);
                }
                
                BattleObject.SetActive(true);
                
                StartCoroutine(BattleWithDelay());
            }

            // Updated every frame, even during a battle or when the cell has no owner.
            MushroomObject.SetActive(gridCell.Data.Barrier == BarrierType.Mushroom);
            
            // An unowned cell (PlayerId −1) leaves the views as they are, so after a battle they
            // stay hidden until the cell has an owner again.
            if (gridCell.Data.PlayerId == -1 || inBattle)
                return;

            if (gridCell.Data.TroopsCount == previousCount && gridCell.Data.PlayerId == previousPlayerId)
                return;
            
            previousCount = gridCell.Data.TroopsCount;
            previousPlayerId = gridCell.Data.PlayerId;
            
            
            foreach (GridCellView view in gridCellViews)
            {
                view.gameObject.SetActive(false);
            }

            // PlayerId is used as the index, so gridCellViews needs one entry per player id, in id
            // order. Example: PlayerId 1 shows gridCellViews[1]. Giving the view this Data lets it
            // show the troop count.
            var playerView = gridCellViews[gridCell.Data.PlayerId];
            playerView.gameObject.SetActive(true);
            playerView.Data = gridCell.Data;
        }

        private IEnumerator BattleWithDelay()
        {
            // WaitForSeconds runs on scaled time, so a slowed Time.timeScale stretches the delay.
            yield return new WaitForSeconds(BattleDelay);
            inBattle = false;
            BattleObject.SetActive(false);
        }
    }
}
