// Members of the engine stand-in that the local video scripts call (a stand-in, not Unity's code).
namespace UnityEngine
{
    public partial class Object
    {
        public static void DestroyObject(Object obj) => Destroy(obj);
    }

    public static partial class Debug
    {
        public static void LogWarning(object message, Object context) => LogWarning(message);
    }
}
