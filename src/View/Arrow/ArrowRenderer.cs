using System.Collections.Generic;
using UnityEngine;
using Utils;

namespace View.Arrow
{
    /// <summary>
    /// Pooled arrow segments plus one head. Segments are created once and toggled on and off.
    /// </summary>
    public class ArrowRenderer : Singleton<ArrowRenderer>
    {
        [SerializeField]
        private Transform segmentPrefab;
        [SerializeField]
        private Transform head;
        [SerializeField]
        private int poolSize = 64;
        [SerializeField]
        private float segmentSpacing = 0.15f;
        [SerializeField]
        private int curveResolution = 40;
        [SerializeField]
        private float arcHeight = 2f;
        [SerializeField]
        private float extraRotation = 0f;

        private readonly List<Transform> segments = new();
        private readonly List<Vector2> curvePoints = new();

        private void Start()
        {
            // All poolSize segments are created up front, inactive and parented here.
            for (int i = 0; i < poolSize; i++)
            {
                var s = Instantiate(segmentPrefab, transform);
                s.gameObject.SetActive(false);
                segments.Add(s);
            }
        }

        /// <summary>
        /// Snaps to the nearest multiple of 360/steps, e.g. 50 degrees with 8 steps gives 45.
        /// </summary>
        float QuantizeAngle(float angle, int steps)
        {
            float step = 360f / steps;
            return Mathf.Round(angle / step) * step;
        }

        /// <summary>
        /// Hides the head and every pooled segment without destroying any of them.
        /// </summary>
        public void Clear()
        {
            foreach (var s in segments)
                s.gameObject.SetActive(false);

            head.gameObject.SetActive(false);
        }
    }
}
