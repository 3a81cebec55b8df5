// Stand-in for Unity's UI module namespace, which the online video area names only in a `using` line (no type of
// it is used). A namespace exists in a referenced assembly only through a type in it, hence the empty marker.
namespace UnityEngine.UI { internal static class Marker { } }
