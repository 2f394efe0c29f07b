// Stand-in for UnityEngine's Time, Debug, Application, JsonUtility, WaitForSeconds, Coroutine and
// the attributes the scripts carry.
using System;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// The frame's length times timeScale.
        /// </summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message);
    }

    public static class Application
    {
        private static string path = Path.Combine(Path.GetTempPath(), "game-persistent");

        /// <summary>
        /// A real writable folder; a host or a test can point it elsewhere.
        /// </summary>
        public static string persistentDataPath
        {
            get => Directory.CreateDirectory(path).FullName;
            set => path = value;
        }
    }

    /// <summary>
    /// Hands on to System.Text.Json over public fields only, as JsonUtility writes them.
    /// </summary>
    public static class JsonUtility
    {
        private static JsonSerializerOptions Options(bool pretty) => new()
        {
            IncludeFields = true,
            WriteIndented = pretty,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    info =>
                    {
                        for (int i = info.Properties.Count - 1; i >= 0; i--)
                        {
                            // Fields reach this list only when public, so a private
                            // [SerializeField] field is left out of the JSON here, while Unity's
                            // JsonUtility writes and reads it.
                            if (info.Properties[i].AttributeProvider is not FieldInfo)
                                info.Properties.RemoveAt(i);
                        }
                    }
                }
            }
        };

        public static string ToJson(object obj, bool prettyPrint) => JsonSerializer.Serialize(obj, obj.GetType(), Options(prettyPrint));
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, Options(false));
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        /// <summary>
        /// In scaled time.
        /// </summary>
        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteAlways : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
    }

    public abstract class PropertyAttribute : Attribute
    {
    }
}
