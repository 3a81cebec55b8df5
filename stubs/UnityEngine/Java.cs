// Stand-in for the Android side (UnityEngine.AndroidJavaClass / AndroidJavaObject): the Java host isn't here.
// Each call is printed as "java: method(args)"; its value comes from the JSON file the setting UNITY_JAVA_ANSWERS
// names (method name -> value; where the value is an object, the call's first argument picks the entry, and where
// that entry is an object too, the next argument picks inside it), else the type's default.
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.Host;

namespace UnityEngine
{
    public partial class AndroidJavaObject : IDisposable
    {
        internal readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string method, params object[] args) => Answer<object>(method, args);
        public T Call<T>(string method, params object[] args) => Answer<T>(method, args);
        public void CallStatic(string method, params object[] args) => Answer<object>(method, args);
        public T CallStatic<T>(string method, params object[] args) => Answer<T>(method, args);
        public T Get<T>(string field) => Field<T>(field);
        public T GetStatic<T>(string field) => Field<T>(field);
        public void Set<T>(string field, T value) { }
        public void SetStatic<T>(string field, T value) { }
        public void Dispose() { }
        public override string ToString() => className;

        T Field<T>(string field) =>
            typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + field) : Answer<T>(field, null, false);

        static string Show(object a) => a is System.Array arr ? "[" + string.Join(", ", arr.Cast<object>().Select(Show)) + "]" : a?.ToString() ?? "null";

        static T Answer<T>(string method, object[] args, bool print = true)
        {
            args = args ?? new object[0];
            if (print) Player.Print("java: " + method + "(" + string.Join(", ", args.Select(Show)) + ")");
            string file = Environment.GetEnvironmentVariable("UNITY_JAVA_ANSWERS");
            if (string.IsNullOrEmpty(file) || !File.Exists(file)) return default;
            if (!Answers(file).TryGetProperty(method, out JsonElement v)) return default;
            for (int i = 0; v.ValueKind == JsonValueKind.Object; i++)
                if (i >= args.Length || !v.TryGetProperty(args[i]?.ToString() ?? "", out v)) return default;
            return Convert<T>(v);
        }

        static (string file, DateTime written, long length, JsonElement root) answers;

        /// <summary>The answers file, read again only when it has changed (some scripts ask every frame).</summary>
        static JsonElement Answers(string file)
        {
            var info = new FileInfo(file);
            if (answers.file != file || answers.written != info.LastWriteTimeUtc || answers.length != info.Length)
            {
                using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
                answers = (file, info.LastWriteTimeUtc, info.Length, doc.RootElement.Clone());
            }
            return answers.root;
        }

        static T Convert<T>(JsonElement v)
        {
            Type t = typeof(T);
            if (t == typeof(object)) return default;
            if (t == typeof(string)) return (T)(object)(v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText());
            if (t == typeof(bool)) return (T)(object)(v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.String && v.GetString() == "true");
            if (t == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(v.ToString());
            double d = v.ValueKind == JsonValueKind.String ? double.Parse(v.GetString(), System.Globalization.CultureInfo.InvariantCulture) : v.GetDouble();
            return (T)System.Convert.ChangeType(d, t, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public partial class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
