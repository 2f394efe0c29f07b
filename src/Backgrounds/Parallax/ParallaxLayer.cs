/*
 * Pairs a layer's Transform with the factor that scales the camera movement applied to it.
 */
using System;
using UnityEngine;

namespace Backgrounds.Parallax
{
    [Serializable]
    public class ParallaxLayer
    {
        public Transform layer;
        public float speedFactor;
    }
}
