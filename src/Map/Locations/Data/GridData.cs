/*
 * In-memory grid state: each cell's LocationData holds its owner, troops, barrier and battle flag,
 * and GridData lists these with their positions for saving.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Map.Locations.Data
{
    [Serializable]
    public class GridData
    {
        public List<GridLocationData> gridData = new List<GridLocationData>();
    }

    [Serializable]
    public class GridLocationData
    {
        public Vector2Int GridPosition;
        public LocationData LocationData = new LocationData();
    }

    [Serializable]
    public class LocationData
    {
        /// <summary>
        /// -1 means no owner; movement, spawning and barrier placement treat such cells as free.
        /// </summary>
        public int PlayerId = -1;
        public int TroopsCount;
        public BarrierType Barrier;

        public bool InBattle;

        /// <summary>
        /// InBattle is left as it is.
        /// </summary>
        public void Clear()
        {
            PlayerId = -1;
            TroopsCount = 0;
            Barrier = BarrierType.None;
        }
    }

    [Serializable]
    public class PositionData
    {
        public int x, y;
        public PositionData() { }

        public PositionData(Vector2Int pos)
        {
            x = pos.x;
            y = pos.y;
        }

        /// <summary>
        /// Converts back to the Vector2Int used as grid keys.
        /// </summary>
        public Vector2Int ToVector2Int() => new(x, y);
    }
}
