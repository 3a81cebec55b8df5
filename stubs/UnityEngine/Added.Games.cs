// Stand-in for the Unity engine (a stand-in, not Unity's code): the renderer member the game trailer's screen uses.
namespace UnityEngine
{
    public partial class Renderer
    {
        /// <summary>The renderer's materials: here the one it holds.</summary>
        public Material[] materials => new[] { material };
    }
}
