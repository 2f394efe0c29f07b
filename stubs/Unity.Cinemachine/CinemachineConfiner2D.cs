// Stand-in for Cinemachine's 2D confiner: only the shape that bounds the camera.
using UnityEngine;

namespace Unity.Cinemachine
{
    public class CinemachineConfiner2D : MonoBehaviour
    {
        public Collider2D BoundingShape2D;
    }
}
