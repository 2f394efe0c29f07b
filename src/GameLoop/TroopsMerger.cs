/*
 * Handles the merge stage. For each owned cell, the cell and its neighbours that hold troops are
 * combined into the largest stack among them, and the others are cleared. It then moves to the
 * next stage after Delay seconds. Owners are ignored when gathering, so stacks of different
 * players can merge, and the result keeps the largest stack's owner.
 */
using System.Collections;
using System.Linq;
using Extensions;
using Map.Locations.Grid.Locations;
using Utils;
using UnityEngine;
using GridManager = Map.Locations.Grid.Locations.Grid.GridManager;

namespace GameLoop
{
    public class TroopsMerger : Singleton<TroopsMerger>
    {
        private GridManager gridManager;
        private GameManager gameManager;
        
        [SerializeField] private float Delay;

        private void Start()
        {
            gridManager = GridManager.Instance;
            gameManager = GameManager.Instance;
        }

        public void StartMerge()
        {
            foreach (var coord in gridManager.GetCells())
            {
                var location = gridManager.GetLocation(coord);

                // Only owned cells start a merge; their troop count is not checked, and the cell
                // is in the group only when it has troops.
                if (location.PlayerId != -1)
                {
                    var neighbours = gridManager.GetNeighbours(coord, addSelf: true)
                        .Where(n => n.TroopsCount > 0)
                        .ToList();

                    if (neighbours.Count < 2)
                        continue;

                    // OrderByDescending is stable, so on a tie the first stack in GetNeighbours
                    // order wins.
                    var biggest = neighbours.OrderByDescending(n => n.TroopsCount).First();
                    // The owner is saved before Clear so it can be put back. Example: stacks of 3,
                    // 4 and 2 become a single stack of 9 owned by whoever owned the 4.
                    var id = biggest.PlayerId;
                    var sum = neighbours.Sum(n => n.TroopsCount);

                    neighbours.ForEach(x => x.Clear());

                    biggest.TroopsCount = sum;
                    biggest.PlayerId = id;
                }
            }

            StartCoroutine(NextStageWithDelay());
        }

        private IEnumerator NextStageWithDelay()
        {
            yield return new WaitForSeconds(Delay);
            gameManager.NextStage();
        }
    }
}
