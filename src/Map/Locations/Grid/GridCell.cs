/*
 * Scene object for one grid cell, holding its position and the LocationData object that the grid
 * reads and replaces.
 */
using Map.Locations.Data;
using UnityEngine;

namespace Map.Locations.Grid
{
    public class GridCell : MonoBehaviour
    {
        public Vector2Int gridPos;

        public LocationData Data { get; set; } = new LocationData();
    }
}
