// Stand-in for UnityEngine.SceneManagement: the build settings come from Host.Start; a load
// destroys what DontDestroyOnLoad did not keep, builds the new scene and wakes it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public class AsyncOperation
    {
        internal int buildIndex;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class SceneManager
    {
        internal static readonly List<(string name, Action build)> buildScenes = new();
        private static readonly List<AsyncOperation> loading = new();
        private static Scene active;
        private static int pendingIndex = -1;

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// Takes effect at the frame's end.
        /// </summary>
        public static void LoadScene(int buildIndex) => pendingIndex = buildIndex;

        /// <summary>
        /// Loaded by the first frame's end; with allowSceneActivation false it waits at progress
        /// 0.9, and activates at the end of a frame that allows it.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            int index = buildScenes.FindIndex(s => s.name == sceneName);
            if (index < 0)
            {
                Debug.LogError($"Scene '{sceneName}' is not in the build settings");
                return null;
            }

            var operation = new AsyncOperation { buildIndex = index };
            loading.Add(operation);
            return operation;
        }

        internal static void EndOfFrame()
        {
            foreach (var operation in loading.ToList())
            {
                if (operation.progress < 0.9f)
                {
                    operation.progress = 0.9f;
                }
                else if (operation.allowSceneActivation)
                {
                    loading.Remove(operation);
                    Load(operation.buildIndex);
                    operation.progress = 1f;
                    operation.isDone = true;
                }
            }

            if (pendingIndex >= 0)
            {
                int index = pendingIndex;
                pendingIndex = -1;
                Load(index);
            }
        }

        internal static void Load(int buildIndex)
        {
            World.UnloadScene();
            loading.Clear();
            active = new Scene { buildIndex = buildIndex, name = buildScenes[buildIndex].name };
            World.deferred++;
            try
            {
                buildScenes[buildIndex].build();
            }
            finally
            {
                World.deferred--;
            }

            World.WakeAll();
        }
    }
}
