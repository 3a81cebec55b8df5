// Stand-ins for the video plugin's namespaces (media core, EasyVR), which the online video area names only in
// `using` lines (no type of them is used). A namespace exists in a referenced assembly only through a type in it,
// hence the empty markers.
namespace com.mobject.mediacore { internal static class Marker { } }
namespace com.Mobject.EasyVR { internal static class Marker { } }
