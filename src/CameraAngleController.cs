using UnityEngine;

/// <summary>
/// 视角跟随：跟踪时，头部偏离本物体正前方超过水平/垂直角度，本物体随头部转过超出的部分，使界面留在视野内
/// </summary>
public class CameraAngleController : MonoBehaviour
{
    public static CameraAngleController Instance;

    private Transform _head;
    private Quaternion _startRotation;
    private int _maxYaw;
    private int _maxPitch;
    private bool _tracking;

    void Awake()
    {
        Instance = this;
        _startRotation = transform.localRotation;
    }

    public void StartTrack(int maxYaw, int maxPitch)
    {
        _head = FindObjectOfType<MojingVRHead>().transform;
        _maxYaw = maxYaw;
        _maxPitch = maxPitch;
        _tracking = true;
    }

    /// <summary>
    /// Stops following and turns back to the start, where the head faces once tracking ends.
    /// </summary>
    public void EndTrack()
    {
        _tracking = false;
        transform.localRotation = _startRotation;
    }

    /// <summary>
    /// Stops following and keeps the current angle.
    /// </summary>
    public void LockAngle()
    {
        _tracking = false;
    }

    void LateUpdate()
    {
        if (!_tracking)
        {
            return;
        }
        Vector3 angles = transform.eulerAngles;
        Vector3 head = _head.eulerAngles;
        float yaw = Mathf.DeltaAngle(angles.y, head.y);
        float pitch = Mathf.DeltaAngle(angles.x, head.x);
        angles.y += yaw - Mathf.Clamp(yaw, -_maxYaw, _maxYaw);
        angles.x += pitch - Mathf.Clamp(pitch, -_maxPitch, _maxPitch);
        transform.eulerAngles = angles;
    }
}
