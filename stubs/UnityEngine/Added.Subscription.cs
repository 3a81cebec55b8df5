// Members of the engine stand-in that the subscription scripts call (a stand-in, not Unity's code).
namespace UnityEngine
{
    public static partial class Debug
    {
        public static void LogError(object message, Object context) => LogError(message);
    }
}
