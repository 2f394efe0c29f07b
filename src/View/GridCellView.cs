/*
 * Shows the troop count for one cell. Each frame it compares Data's TroopsCount with the count
 * shown last. On a change it shows the object for that count, or, beyond that list, one troop
 * object labelled with the number.
 */
using System.Collections.Generic;
using Map.Locations.Data;
using TMPro;
using UnityEngine;

namespace View
{
    public class GridCellView: MonoBehaviour
    {
        [SerializeField]
        private List<GameObject> troopsObjects;
        [SerializeField]
        private GameObject troop;
        [SerializeField]
        private TextMeshPro troopCountText;
        
        public LocationData Data;

        private int previousCount;

        private void Update()
        {
            UpdateCount(Data);
        }

        public void UpdateCount(LocationData data)
        {
            // Skips redrawing when nothing changed. previousCount starts at 0, so a starting count
            // of 0 draws nothing.
            if (data.TroopsCount == previousCount)
                return;
            
            previousCount = data.TroopsCount;
            
            foreach (GameObject obj in troopsObjects)
            {
                obj.SetActive(false);
            }
            troop.SetActive(false);
            
            if (data.TroopsCount == 0)
                return;

            // Example: with three objects, count 2 shows troopsObjects[1], and count 5 shows troop
            // with the text "x5".
            if (data.TroopsCount <= troopsObjects.Count)
            {
                troopsObjects[data.TroopsCount - 1].SetActive(true);
                return;
            }
            
            troop.SetActive(true);
            troopCountText.text = "x" + data.TroopsCount;
        }
    }
}
