/*
 * Singleton that draws a curved arrow from pooled segment objects. Start creates poolSize hidden
 * segments. Draw samples a parabolic arc between two points, places segments at fixed spacing
 * along it, and puts the head at the end. Clear hides all of it. Every rotation is snapped to one
 * of 32 directions.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;

namespace View.Arrow
{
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

        /// <summary>
        /// Segments are created here, so a Draw before Start places no segments, only the head.
        /// </summary>
        private void Start()
        {
            for (int i = 0; i < poolSize; i++)
            {
                var s = Instantiate(segmentPrefab, transform);
                s.gameObject.SetActive(false);
                segments.Add(s);
            }
        }

        float QuantizeAngle(float angle, int steps)
        {
            // Example: 32 steps gives 11.25°, so 50° becomes round(4.44) × 11.25 = 45°.
            float step = 360f / steps;
            return Mathf.Round(angle / step) * step;
        }

        /// <summary>
        /// Lays pooled segments every segmentSpacing along an arc from `from` to `to` that rises
        /// arcHeight in its middle, hides the rest and puts the head at `to`.
        /// </summary>
        public void Draw(Vector2 from, Vector2 to)
        {
            curvePoints.Clear();
            for (int i = 0; i < curveResolution; i++)
            {
                // t runs from 0 to 1 inclusive. curveResolution must be at least 2, because the
                // head reads the last two points.
                float t = i / (float)(curveResolution - 1);
                // The lift 4t(1−t) is 0 at both ends and 1 at t = 0.5, so the middle rises
                // arcHeight. For example, t = 0.25 adds 0.75·arcHeight.
                curvePoints.Add(Vector2.Lerp(from, to, t) + Vector2.up * (arcHeight * 4f * t * (1f - t)));
            }

            int used = 0;
            float travelled = 0f;
            // nextAt is the arc distance where the next segment goes. travelled is the distance to
            // the start of the current piece.
            float nextAt = 0f;
            for (int i = 1; i < curvePoints.Count; i++)
            {
                var a = curvePoints[i - 1];
                var b = curvePoints[i];
                float length = Vector2.Distance(a, b);
                // Places every segment that falls inside this piece, and stops when the pool runs
                // out. Zero-length pieces are skipped so that (nextAt − travelled) / length never
                // divides by zero. Example: spacing 0.15 on a first piece 0.4 long puts segments
                // at 0, 0.15 and 0.30, and carries nextAt 0.45 into the next piece.
                while (length > 0f && used < segments.Count && nextAt <= travelled + length)
                {
                    var segment = segments[used++];
                    segment.gameObject.SetActive(true);
                    segment.position = Vector2.Lerp(a, b, (nextAt - travelled) / length);
                    segment.rotation = AlongCurve(b - a);
                    nextAt += segmentSpacing;
                }

                travelled += length;
            }

            // Hides segments left from a longer earlier arrow.
            for (int i = used; i < segments.Count; i++)
                segments[i].gameObject.SetActive(false);

            head.gameObject.SetActive(true);
            head.position = to;
            // The head points along the last piece of the curve.
            head.rotation = AlongCurve(curvePoints[^1] - curvePoints[^2]);
        }

        private Quaternion AlongCurve(Vector2 direction)
        {
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            // extraRotation is added after snapping, so it is not itself snapped to the 11.25°
            // steps.
            return Quaternion.Euler(0f, 0f, QuantizeAngle(angle, 32) + extraRotation);
        }

        public void Clear()
        {
            foreach (var s in segments)
                s.gameObject.SetActive(false);

            head.gameObject.SetActive(false);
        }
    }
}
