/*
 * Singleton that fades a CanvasGroup overlay and loads scenes asynchronously. TransitionToScene
 * lets only one load run at a time and starts either a fade to opaque followed by the load, or the
 * load alone. Start fades the overlay from opaque to clear once. The sceneLoading flag is set when
 * a request is accepted and cleared only when LoadSceneAsync finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utils;

namespace Scenes
{
    public class TransitionManager : Singleton<TransitionManager>
    {
        [SerializeField]
        private CanvasGroup fadeGroup;
        [SerializeField]
        private float fadeDuration = 1.0f;

        /// <summary>
        /// True from an accepted request until its load completes. Any other request in that time
        /// is only logged and dropped.
        /// </summary>
        private bool sceneLoading;

        private void Start()
        {
            if (fadeGroup != null)
            {
                fadeGroup.alpha = 1f;
                fadeGroup.blocksRaycasts = true;
                StartCoroutine(Fade(true));
            }
        }

        public void TransitionToScene(string sceneName, bool fadeOut = true)
        {
            // Coroutines cannot be started on an inactive object, so requests stop here when the
            // manager is destroyed or inactive.
            if (IsDisabled()) return;
            
            if (sceneLoading)
            {
                Debug.Log("Trying to load scene: " + sceneName);
                return;
            }
            
            sceneLoading = true;

            // FadeOutAndLoad calls Fade(false), which raises alpha to 1, covering the screen and
            // blocking clicks before the load.
            StartCoroutine(fadeOut ? FadeOutAndLoad(sceneName) : LoadSceneAsync(sceneName));
        }

        // -------- Coroutines -------- 

        private IEnumerator FadeOutAndLoad(string sceneName)
        {
            yield return Fade(false);
            yield return LoadSceneAsync(sceneName);
        }

        private IEnumerator LoadSceneAsync(string sceneName)
        {
            if (IsDisabled()) yield break;
            
            var asyncLoad = SceneManager.LoadSceneAsync(sceneName);
            // With activation held back, Unity stops load progress at 0.9. The loop below allows
            // activation once that point is reached, and the load can then finish.
            asyncLoad.allowSceneActivation = false;

            while (!asyncLoad.isDone)
            {
                if (asyncLoad.progress >= 0.9f)
                {
                    asyncLoad.allowSceneActivation = true;
                }
                yield return null;
            }

            // Reached only after the new scene is active. Until then, further TransitionToScene
            // calls are dropped.
            sceneLoading = false;
        }
        
        private IEnumerator Fade(bool fadeOut)
        {
            if (IsDisabled()) yield break;
        
            if (fadeGroup) fadeGroup.gameObject.SetActive(true);
            
            // The argument names the overlay's fade. true takes alpha to 0 and reveals the scene.
            // false takes it to 1 and hides the scene.
            float targetAlpha = fadeOut ? 0f : 1f;
            
            if (!fadeGroup) yield break;
            
            float startAlpha = fadeGroup.alpha;
            float timer = 0f;

            // Mathf.Lerp clamps its fraction. Example: duration 1 s, start alpha 1, target 0,
            // frames of 0.25 s give 0.75, 0.5, 0.25, 0. A duration of 0 or less skips the loop and
            // snaps to the target.
            while (timer < fadeDuration)
            {
                timer += Time.deltaTime;
                fadeGroup.alpha = Mathf.Lerp(startAlpha, targetAlpha, timer / fadeDuration);
                yield return null;
            }

            fadeGroup.alpha = targetAlpha;
            // The overlay blocks clicks only while it stays opaque.
            fadeGroup.blocksRaycasts = !fadeOut;
        }

        private bool IsDisabled()
        {
            // this == null uses Unity's equality, which is also true for an object that has been
            // destroyed.
            return this == null || !gameObject.activeInHierarchy;
        }
    }
}
