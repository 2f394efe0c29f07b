/*
 * Debug aid that runs in edit mode and play mode. Each LateUpdate it compares the Image's sprite
 * with the one last seen, and on a difference it logs an error with the object's name, both
 * sprites and the current stack trace.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Utils
{
    [ExecuteAlways]
    public class ImageSpriteWatcher : MonoBehaviour
    {
        private Image image;
        private Sprite last;

        void Awake()
        {
            image = GetComponent<Image>();
            // Baseline taken in Awake. An Image component must be on the same object.
            last = image.sprite;
        }

        void LateUpdate()
        {
            if (image.sprite != last)
            {
                Debug.LogError(
                    $"[SPRITE CHANGED]\n" +
                    $"Object: {gameObject.name}\n" +
                    $"Old: {last}\n" +
                    $"New: {image.sprite}\n" +
                    $"Stack:\n{Environment.StackTrace}",
                    gameObject
                );
                
                // Moving the baseline means each change is logged once, not every frame.
                last = image.sprite;
            }
        }
    }
}
