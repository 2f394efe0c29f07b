/*
 * Serializable int grid stored as one flat list, row by row, with the top row first, so y = 0 is
 * the bottom row. Init sets the size and fills the list with zeros, and Clear re-runs Init. Get
 * and Set turn (x, y) into a list index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Map.Locations.Grid;
using UnityEngine;

namespace Utils.Inspector
{
    [Serializable]
    public class IntGrid : IEnumerable<int>
    {
        public int width;
        public int height;

        public List<int> data = new();

        public void Init(int width, int height)
        {
            this.width = width;
            this.height = height;

            int size = width * height;
            data = new List<int>(size);

            for (int i = 0; i < size; i++)
                data.Add(0);
        }

        public int Get(int x, int y)
        {
            // Example: width 3, height 2, point (1, 0) gives flippedY 1 and index 1·3 + 1 = 4.
            int flippedY = (height - 1) - y;
            int index = flippedY * width + x;
            // An index outside the list reads as 0 here, while Set throws for the same index.
            return data.ElementAtOrDefault(index);
        }

        public void Set(int x, int y, int value)
        {
            int flippedY = (height - 1) - y;
            int index = flippedY * width + x;
            data[index] = value;
        }

        public IEnumerator<int> GetEnumerator() => data.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Clear()
        {
            Init(width, height);
        }

        /// <summary>
        /// True only when the list has no entries, as before Init. A zero-filled grid is not empty.
        /// </summary>
        public bool IsEmpty()
        {
            return data.Count == 0;
        }
    }
}
