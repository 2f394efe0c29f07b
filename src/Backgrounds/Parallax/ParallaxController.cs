/*
 * Moves background layers in step with the camera. Start records the camera position and caches
 * the confiner's bounds. Each LateUpdate then clamps the camera position to those bounds, works
 * out how far it moved and shifts every layer by that amount scaled by its factor.
 */
using System.Collections.Generic;
using Unity.Cinemachine;
using UnityEngine;

namespace Backgrounds.Parallax
{
    public class ParallaxController : MonoBehaviour
    {
        [SerializeField] private Camera camera;
        [SerializeField] private CinemachineConfiner2D confiner;
        [SerializeField] private List<ParallaxLayer> layers;

        private Vector3 lastCameraPos;
        private Vector2 confinerMin;
        private Vector2 confinerMax;
        
        private void Awake()
        {
            if (camera == null)
            {
                // With no camera assigned, the scene's main camera is used.
                camera = Camera.main;
            }
        }

        private void Start()
        {
            lastCameraPos = camera.transform.position;
            // The bounds are read only once, so later changes to the confiner's shape are not
            // picked up.
            var bounds = confiner.BoundingShape2D.bounds;
            confinerMin = bounds.min;
            confinerMax = bounds.max;
        }

        /// <summary>
        /// Moves each layer by the confined camera's movement since the last frame, times its
        /// speedFactor.
        /// </summary>
        private void LateUpdate()
        {
            var cameraPos = camera.transform.position;
            // Clamping means the layers stop moving once the camera goes past the confiner's edge.
            cameraPos.x = Mathf.Clamp(cameraPos.x, confinerMin.x, confinerMax.x);
            cameraPos.y = Mathf.Clamp(cameraPos.y, confinerMin.y, confinerMax.y);
            // Example: the camera moves from x = 3 to x = 5 and a layer has speedFactor 0.5, so
            // the delta is 2 and that layer moves 1.
            var delta = cameraPos - lastCameraPos;
            lastCameraPos = cameraPos;

            foreach (var layer in layers)
            {
                layer.layer.position += delta * layer.speedFactor;
            }
        }
    }
}
