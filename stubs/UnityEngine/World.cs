// Stand-in for Unity's player loop: the life-cycle callbacks (found by reflection on the most
// derived type), frames, coroutines and end-of-frame destruction. Host holds the calls that
// Unity itself would make; the example and the tests make them instead.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Clears the world, registers the build settings (scenes in order, each a name and the
        /// code that builds its objects) and loads scene 0, as a player does when it starts.
        /// </summary>
        public static void Start(params (string name, Action build)[] scenes)
        {
            World.Reset();
            SceneManager.buildScenes.Clear();
            SceneManager.buildScenes.AddRange(scenes);
            SceneManager.Load(0);
        }

        /// <summary>
        /// One frame of the given length in seconds, before Time.timeScale.
        /// </summary>
        public static void Frame(float seconds) => World.Frame(seconds);

        public static void Run(float seconds, int framesPerSecond = 60)
        {
            for (int i = 0; i < Mathf.RoundToInt(seconds * framesPerSecond); i++)
                World.Frame(1f / framesPerSecond);
        }

        /// <summary>
        /// The action is triggered during the next frame.
        /// </summary>
        public static void Press(InputAction action) => action.pressedFrame = Time.frameCount + 1;

        public static void MoveMouse(Vector2 screenPosition) => Mouse.current.position.value = screenPosition;

        /// <summary>
        /// A prefab's root: it and what is parented under it stay out of the scene.
        /// </summary>
        public static GameObject Prefab(string name) => new(name) { asset = true };

        /// <summary>
        /// The live scene objects, in creation order.
        /// </summary>
        public static List<GameObject> Objects => World.objects.Where(World.Live).ToList();
    }

    internal static class World
    {
        internal static readonly List<GameObject> objects = new();
        private static readonly List<MonoBehaviour> behaviours = new();
        private static readonly List<Object> doomed = new();
        private static readonly List<Routine> routines = new();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new();

        /// <summary>
        /// Above 0 while a scene is built or a tree cloned: objects get their fields before any
        /// Awake.
        /// </summary>
        internal static int deferred;

        internal static double now;

        private sealed class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new();
            public double resumeAt;
        }

        internal static bool Live(GameObject go) => go && !go.IsAsset;

        internal static void Reset()
        {
            foreach (var go in objects.ToList().Where(go => go.transform.parent == null))
                DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            doomed.Clear();
            routines.Clear();
            now = 0;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            LeanTween.reset();
        }

        internal static void Added(Component component)
        {
            if (component is not MonoBehaviour behaviour)
                return;
            behaviours.Add(behaviour);
            if (deferred == 0 && Live(component.gameObject) && component.gameObject.activeInHierarchy)
                WakeAll();
        }

        /// <summary>
        /// Awake, then OnEnable, for every active behaviour that has not had them, in creation
        /// order.
        /// </summary>
        internal static void WakeAll()
        {
            foreach (var b in behaviours.ToList())
            {
                if (!b || !Live(b.gameObject) || !b.gameObject.activeInHierarchy)
                    continue;
                if (!b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }

                if (!b.enableCalled && b.gameObject.activeInHierarchy)
                {
                    b.enableCalled = true;
                    Call(b, "OnEnable");
                }
            }
        }

        internal static void ActiveChanged(GameObject go)
        {
            if (deferred > 0 || !Live(go))
                return;
            if (go.activeInHierarchy)
            {
                WakeAll();
                return;
            }

            foreach (var b in Subtree(go).Where(b => b.enableCalled))
                Disable(b);
        }

        private static void Disable(MonoBehaviour b)
        {
            b.enableCalled = false;
            routines.RemoveAll(r => r.owner == b);
            Call(b, "OnDisable");
        }

        private static IEnumerable<MonoBehaviour> Subtree(GameObject go)
            => go.components.OfType<MonoBehaviour>()
                .Concat(go.transform.Cast<Transform>().SelectMany(t => Subtree(t.gameObject)))
                .ToList();

        internal static T Find<T>() where T : Object
        {
            foreach (var go in objects)
            {
                if (!Live(go) || !go.activeInHierarchy)
                    continue;
                var found = go.GetComponent<T>();
                if (found != null)
                    return found;
            }

            return null;
        }

        internal static void Destroy(Object obj)
        {
            if (obj && !doomed.Contains(obj))
                doomed.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
                return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform)
                    DestroyNow(child.gameObject);
                foreach (var component in go.components.ToList())
                    DestroyNow(component);
                go.destroyed = true;
                go.transform.SetParent(null);
                objects.Remove(go);
                return;
            }

            if (obj is MonoBehaviour b)
            {
                if (b.enableCalled)
                    Disable(b);
                if (b.awoken)
                    Call(b, "OnDestroy");
                behaviours.Remove(b);
            }

            obj.destroyed = true;
            (obj as Component)?.gameObject.components.Remove((Component)obj);
        }

        /// <summary>
        /// Destroys every root object that DontDestroyOnLoad did not keep.
        /// </summary>
        internal static void UnloadScene()
        {
            foreach (var go in objects.ToList().Where(go => go && go.transform.parent == null && !go.keep))
                DestroyNow(go);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because {owner.name} is inactive");
                return null;
            }

            var r = new Routine { owner = owner };
            r.stack.Push(routine);
            if (Step(r))
                routines.Add(r);
            return new Coroutine();
        }

        /// <summary>
        /// Runs the routine to its next yield; false once it has ended. A yielded IEnumerator runs
        /// to its end before the routine goes on.
        /// </summary>
        private static bool Step(Routine r)
        {
            while (r.stack.Count > 0)
            {
                var top = r.stack.Peek();
                try
                {
                    if (!top.MoveNext())
                    {
                        r.stack.Pop();
                        continue;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    return false;
                }

                switch (top.Current)
                {
                    case IEnumerator nested:
                        r.stack.Push(nested);
                        continue;
                    case WaitForSeconds wait:
                        r.resumeAt = now + wait.seconds;
                        return true;
                    default:
                        return true;
                }
            }

            return false;
        }

        internal static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            Time.frameCount++;

            List<MonoBehaviour> pending;
            while ((pending = behaviours.Where(b => b.enableCalled && !b.started).ToList()).Count > 0)
            {
                foreach (var b in pending.Where(b => b && b.enableCalled && !b.started))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }

            var running = behaviours.Where(b => b.started).ToList();
            foreach (var b in running.Where(b => b && b.enableCalled))
                Call(b, "Update");

            foreach (var r in routines.ToList())
            {
                if (!routines.Contains(r) || now + 1e-6 < r.resumeAt)
                    continue;
                if (!r.owner || !r.owner.enableCalled || !Step(r))
                    routines.Remove(r);
            }

            try
            {
                LeanTween.Tick(Time.deltaTime);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }

            foreach (var b in running.Where(b => b && b.enableCalled))
                Call(b, "LateUpdate");

            while (doomed.Count > 0)
            {
                var batch = doomed.ToList();
                doomed.Clear();
                batch.ForEach(DestroyNow);
            }

            SceneManager.EndOfFrame();
        }

        /// <summary>
        /// Calls the callback of the most derived type that declares it. An exception is logged
        /// and the frame goes on, as in Unity.
        /// </summary>
        private static void Call(MonoBehaviour b, string name)
        {
            var type = b.GetType();
            if (!methods.TryGetValue((type, name), out var method))
            {
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                methods[(type, name)] = method;
            }

            try
            {
                method?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }
}
