// Stand-in for UnityEngine.Object and ScriptableObject: destroyed objects compare equal to null,
// Instantiate clones a whole GameObject tree as Unity's serializer would, Destroy waits for the
// frame's end, and FindFirstObjectByType searches the live scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        private static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);

        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        /// <summary>
        /// Keeps the clone's local position under parent.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
            => Clone(original, parent, null, Quaternion.identity);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => Clone(original, parent, position, rotation);

        public static void Destroy(Object obj) => World.Destroy(obj);

        public static void DontDestroyOnLoad(Object target)
            => ((target as Component)?.gameObject ?? (GameObject)target).transform.root.gameObject.keep = true;

        /// <summary>
        /// The first live, active object in creation order that holds a T.
        /// </summary>
        public static T FindFirstObjectByType<T>() where T : Object => World.Find<T>();

        private static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion rotation) where T : Object
        {
            // Only a GameObject or a Component can be cloned here; any other Object, such as a
            // ScriptableObject, fails this cast, while Unity's Instantiate copies those as well.
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            World.deferred++;
            try
            {
                var root = CopyTree(source, map);
                root.name = source.name + "(Clone)";
                foreach (var pair in map)
                {
                    if (pair.Key is Component component)
                        CopyFields(component, pair.Value, map);
                }

                root.transform.SetParent(parent, false);
                if (position.HasValue)
                {
                    root.transform.position = position.Value;
                    root.transform.rotation = rotation;
                }
            }
            finally
            {
                World.deferred--;
            }

            World.WakeAll();
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components)
            {
                if (component is not Transform && component)
                    map[component] = copy.AddComponent(component.GetType());
            }

            foreach (Transform child in source.transform)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        /// <summary>
        /// Copies what Unity serializes: public and [SerializeField] fields of serializable types.
        /// </summary>
        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var type = from.GetType(); type != typeof(Component) && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute)) && Serializable(field.FieldType) &&
                        (field.IsPublic || field.IsDefined(typeof(SerializeField))))
                        field.SetValue(to, CopyValue(field.GetValue(from), map));
                }
            }
        }

        /// <summary>
        /// Any value type passes this test, while Unity serializes a custom struct only when it
        /// carries [Serializable], so on a clone such a field takes the source's value here but
        /// keeps its initial value in Unity.
        /// </summary>
        private static bool Serializable(Type type)
            => type.IsPrimitive || type.IsEnum || type.IsValueType || type == typeof(string) ||
               typeof(Object).IsAssignableFrom(type) ||
               (type.IsArray && Serializable(type.GetElementType())) ||
               (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && Serializable(type.GetGenericArguments()[0])) ||
               (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false));

        /// <summary>
        /// References into the cloned tree point at the clones; lists and serializable classes
        /// are copied deeply, as Unity does.
        /// </summary>
        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                case string:
                    return value;
                case Object o:
                    return map.TryGetValue(o, out var clone) ? clone : o;
                case Array array:
                    var arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                        arrayCopy.SetValue(CopyValue(array.GetValue(i), map), i);
                    return arrayCopy;
                case IList list:
                    var listCopy = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list)
                        listCopy.Add(CopyValue(item, map));
                    return listCopy;
            }

            if (value.GetType().IsValueType)
                return value;
            var copy = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, copy, map);
            return copy;
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only the constructor runs here; Unity also calls the new instance's Awake and OnEnable,
        /// which this stub never does.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T { name = typeof(T).Name };
    }
}
