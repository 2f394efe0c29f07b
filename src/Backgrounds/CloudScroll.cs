/*
 * Scrolls a sprite's material by adding speed times frame time to an offset every frame. The
 * offset goes into the shader's _Offset property through a property block.
 */
using UnityEngine;

namespace Backgrounds
{
    public class CloudScroll : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer sr;
        [SerializeField] private Vector2 speed = new Vector2(0.05f, 0f);

        private static readonly int Offset = Shader.PropertyToID("_Offset");

        private MaterialPropertyBlock mpb;
        private Vector2 offset;

        private void Awake()
        {
            // Replaces any renderer set in the inspector with the SpriteRenderer on this same
            // object.
            sr = GetComponent<SpriteRenderer>();
            mpb = new MaterialPropertyBlock();
        }

        private void Update()
        {
            // The offset keeps growing. With the default speed (0.05, 0) it reaches x = 1 after 20
            // seconds.
            offset += speed * Time.deltaTime;
            // The current block is read first so that other per-renderer values set on it are
            // kept.
            sr.GetPropertyBlock(mpb);
            mpb.SetVector(Offset, offset);
            sr.SetPropertyBlock(mpb);
        }
    }
}
