// Stand-in for the built-in components and assets the scripts use: Camera, Sprite,
// SpriteRenderer with its MaterialPropertyBlock, Shader ids, Animator, CanvasGroup and 2D
// colliders. Nothing is drawn; each keeps the values a renderer would read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Component
    {
        public static Camera main => FindFirstObjectByType<Camera>();

        /// <summary>
        /// Plain: a screen point is the same world point.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        private readonly MaterialPropertyBlock block = new();

        public void GetPropertyBlock(MaterialPropertyBlock destination) => destination.CopyFrom(block);
        public void SetPropertyBlock(MaterialPropertyBlock properties) => block.CopyFrom(properties);
    }

    public class MaterialPropertyBlock
    {
        private readonly Dictionary<int, Vector4> vectors = new();

        public void SetVector(int nameID, Vector4 value) => vectors[nameID] = value;
        public Vector4 GetVector(int nameID) => vectors.GetValueOrDefault(nameID);

        internal void CopyFrom(MaterialPropertyBlock other)
        {
            vectors.Clear();
            foreach (var pair in other.vectors)
                vectors[pair.Key] = pair.Value;
        }
    }

    public static class Shader
    {
        private static readonly Dictionary<string, int> ids = new();

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out var id))
                ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    /// <summary>
    /// Keeps every trigger set; no state machine consumes them.
    /// </summary>
    public class Animator : Component
    {
        private readonly HashSet<int> triggers = new();

        public static int StringToHash(string name) => Shader.PropertyToID("Animator:" + name);
        public void SetTrigger(int id) => triggers.Add(id);
        public bool GetBool(int id) => triggers.Contains(id);
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }

    public abstract class Collider2D : Component
    {
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        public override Bounds bounds => new(transform.position, size);
    }
}
