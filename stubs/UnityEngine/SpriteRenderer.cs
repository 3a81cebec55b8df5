// Stand-in for UnityEngine.SpriteRenderer (a stand-in, not Unity's code): it holds the colour the scripts set.
namespace UnityEngine
{
    public partial class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }
}
