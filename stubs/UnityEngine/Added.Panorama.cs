// Members of the engine stand-in that the panorama viewers call (a stand-in, not Unity's code).
namespace UnityEngine
{
    public partial class AudioSource
    {
        public float minDistance = 1;
    }

    public static partial class Debug
    {
        public static void LogError(object message, Object context) => LogError(message);
    }
}
