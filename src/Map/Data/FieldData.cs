/*
 * Serializable shapes for the field save file: FieldSaveData is the list written as JSON, and each
 * element holds one cell's position, owner, troops and barrier.
 */
using System;
using System.Collections.Generic;
using Map.Locations.Data;
using UnityEngine;

namespace Map.Data
{
    [Serializable]
    public class FieldDataElement
    {
        public PositionData pos;

        public int PlayerId;
        public int TroopsCount;
        public BarrierType Barrier;
    }

    [Serializable]
    public class FieldSaveData
    {
        public List<FieldDataElement> fieldData = new List<FieldDataElement>();
    }

    [Serializable]
    public class PlayerFieldData
    {
        public Vector2Int previousPos;
        public Vector2Int pos;
    }
}
