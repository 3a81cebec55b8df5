// Stand-in for the Unity engine's WebCamTexture: the phone's cameras are a device that isn't here. The device
// has a rear and a front camera; a camera texture is the size asked for and, while playing, has a new frame
// every frame until stopped.
namespace UnityEngine
{
    public partial struct WebCamDevice
    {
        public string name { get; internal set; }
        public bool isFrontFacing { get; internal set; }
    }

    public partial class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices => new[]
        {
            new WebCamDevice { name = "rear camera", isFrontFacing = false },
            new WebCamDevice { name = "front camera", isFrontFacing = true },
        };
        public bool isPlaying { get; private set; }
        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight)
        {
            name = deviceName; width = requestedWidth; height = requestedHeight;
        }
        public bool didUpdateThisFrame => isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
