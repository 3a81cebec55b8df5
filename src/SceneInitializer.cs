using UnityEngine;

/// <summary>
/// 场景初始化：记录UI根节点的深度，管理视角锁定；头控随遥控器连接状态切换
/// </summary>
public class SceneInitializer : MonoBehaviour
{
    public static SceneInitializer Instance;

    // Set by the scene's AdjustmentView: recentring the view, and hiding its items while the view is locked.
    public System.Action ResetViewCallback;
    public System.Action<bool> LockViewCallback;

    /// <summary>
    /// 放电和温度检测由Android端进行，这里打开或关闭其提示
    /// </summary>
    public bool EnableBatteryAndTempWarn
    {
        set
        {
            AndroidActivity.Current().CallStatic("enableBatteryAndTempWarn", value);
        }
    }

    /// <summary>
    /// While set (a panorama play unlocks the view), SetViewLock leaves the view as it is.
    /// </summary>
    public bool KeepViewLockSetting { get; set; }

    // The UI root's depth as the scene has it; players move it and ResetUIDepth puts it back.
    private static float _uiDepth;

    void Awake()
    {
        Instance = this;
        // Head control follows the remote in every scene, before the scene's own handlers read it.
        PTInputManager.Instance.TelvafenStatusChanged += connected => PlayerData.HeadControl = !connected;
        UIRoot root = FindObjectOfType<UIRoot>();
        if (root != null)
        {
            _uiDepth = root.transform.localPosition.z;
        }
    }

    /// <summary>
    /// A locked view no longer turns with the head (the tracker itself keeps running). resetView also turns the heads back to face forward.
    /// </summary>
    public void SetViewLock(bool bLock, bool resetView = true)
    {
        if (KeepViewLockSetting)
        {
            return;
        }
        foreach (MojingVRHead head in FindObjectsOfType<MojingVRHead>())
        {
            head.trackRotation = !bLock;
            if (resetView)
            {
                head.transform.localRotation = Quaternion.identity;
            }
        }
        if (resetView)
        {
            if (ResetViewCallback != null)
            {
                ResetViewCallback();
            }
        }
        if (LockViewCallback != null)
        {
            LockViewCallback(bLock);
        }
    }

    public static void ResetUIDepth()
    {
        UIRoot root = FindObjectOfType<UIRoot>();
        if (root != null)
        {
            Vector3 pos = root.transform.localPosition;
            pos.z = _uiDepth;
            root.transform.localPosition = pos;
        }
    }
}
