/*
 * Singleton that switches to the map scene or the battle scene by passing the scene name set in
 * the inspector to TransitionManager. It looks up TransitionManager once, in Awake, after the base
 * singleton setup.
 */
using NaughtyAttributes;
using UnityEngine;
using Utils;

namespace Scenes
{
    public class SceneLoader: Singleton<SceneLoader>
    {
        [Scene]
        [SerializeField]
        private string mapSceneName;
        [Scene]
        [SerializeField]
        private string battleSceneName;
        
        private TransitionManager transitionManager;

        protected override void Awake()
        {
            base.Awake();
            
            // LoadMap and LoadBattle use this cached reference, so a TransitionManager must
            // already exist when this Awake runs.
            transitionManager = TransitionManager.Instance;
        }

        public void LoadMap()
        {
            transitionManager.TransitionToScene(mapSceneName);
        }

        public void LoadBattle()
        {
            transitionManager.TransitionToScene(battleSceneName);
        }
    }
}
