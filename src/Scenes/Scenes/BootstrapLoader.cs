/*
 * Entry script that resets LeanTween in Awake, then in Start loads the start scene chosen in the
 * inspector, with no fade before the load.
 */
using NaughtyAttributes;
using UnityEngine;
using Utils;

namespace Scenes.Scenes
{
    public class BootstrapLoader: MonoBehaviour
    {
        [Scene]
        [SerializeField]
        private string startScene;

        private void Awake()
        {
            LeanTween.reset();
        }

        private void Start()
        {
            TransitionManager.Instance.TransitionToScene(startScene, false);
        }
    }
}
