/*
 * Checks two input actions every frame, and both are enabled only while this component is enabled.
 * The pause action toggles paused and sets time scale to 0.001 or 1. The restart action reloads
 * the active scene by build index.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

namespace Utils
{
    public class PauseManager : MonoBehaviour
    {
        public bool paused;
        public InputAction pauseAction;
        public InputAction restartAction;

        private void OnEnable()
        {
            pauseAction.Enable();
            restartAction.Enable();
        }

        private void OnDisable()
        {
            pauseAction.Disable();
            restartAction.Disable();
        }

        void Update()
        {
            if (pauseAction.triggered)
            {
                paused = !paused;
                // 0.001 slows scaled time nearly to a stop but does not set it to zero.
                Time.timeScale = paused ? 0.001f : 1f;
            }

            if (restartAction.triggered)
            {
                // Time.timeScale is global, so it is set back to 1 before reloading. Otherwise the
                // new scene would start slowed.
                Time.timeScale = 1f;
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            }
        }
    }
}
