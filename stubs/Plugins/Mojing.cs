// Stand-in for the Mojing VR head-tracking SDK (a stand-in, not the SDK's code). The head pose is a device
// reading: the host sets Mojing.SDK.headPose.Orientation (its `gaze`/`head` commands), and a MojingVRHead
// turns its transform to it each frame while the tracker runs and its trackRotation is on.
using UnityEngine;

public class Mojing
{
    public static readonly Mojing SDK = new Mojing();

    public readonly HeadPose headPose = new HeadPose();
    /// <summary>Whether the head tracker runs.</summary>
    public bool Tracking = true;

    public class HeadPose
    {
        public Quaternion Orientation = Quaternion.identity;
    }
}

// The same head under the name some scripts find it by.
public class AlroliaVRHead : MonoBehaviour { }

public class MojingVRHead : AlroliaVRHead
{
    public bool trackRotation = true;

    void Update()
    {
        if (trackRotation && Mojing.SDK.Tracking) transform.localRotation = Mojing.SDK.headPose.Orientation;
    }
}

public static class MojingSDK
{
    // The field of view of the glasses, in degrees; the stand-in's glasses are fixed.
    public static float Unity_GetGlassesFOV() { return 96f; }
}
