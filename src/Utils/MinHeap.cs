/*
 * Binary min-heap of grid cells ordered by integer cost. It is stored in a list where the children
 * of index i are at 2i+1 and 2i+2. Enqueue appends and sifts up. Dequeue returns the cheapest
 * cell, moves the last entry to the root and sifts down.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Utils
{
    public class MinHeap
    {
        private readonly List<(Vector2Int cell, int cost)> heap
            = new List<(Vector2Int, int)>();

        public int Count => heap.Count;

        public void Enqueue(Vector2Int cell, int cost)
        {
            heap.Add((cell, cost));
            HeapifyUp(heap.Count - 1);
        }

        public Vector2Int Dequeue()
        {
            // The heap must not be empty, because heap[0] is read. Only the cell is returned, not
            // its cost.
            var result = heap[0].cell;
            // With one entry left, it copies itself, is then removed, and HeapifyDown(0) finds no
            // children.
            heap[0] = heap[^1];
            heap.RemoveAt(heap.Count - 1);
            HeapifyDown(0);
            return result;
        }

        private void HeapifyUp(int i)
        {
            while (i > 0)
            {
                // Example: indices 3 and 4 both have parent 1.
                int parent = (i - 1) / 2;
                // Stops on equal cost, so a new entry never moves above an equal one.
                if (heap[parent].cost <= heap[i].cost) break;

                (heap[parent], heap[i]) = (heap[i], heap[parent]);
                i = parent;
            }
        }

        private void HeapifyDown(int i)
        {
            while (true)
            {
                int left = i * 2 + 1;
                int right = i * 2 + 2;
                int smallest = i;

                if (left < heap.Count && heap[left].cost < heap[smallest].cost)
                    smallest = left;

                if (right < heap.Count && heap[right].cost < heap[smallest].cost)
                    smallest = right;

                if (smallest == i) break;

                (heap[smallest], heap[i]) = (heap[i], heap[smallest]);
                i = smallest;
            }
        }
    }
}
