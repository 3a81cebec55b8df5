using UnityEngine;

/// <summary>
/// 场景初始化：记录UI根节点的深度，管理视角锁定
/// </summary>
public class SceneInitializer : MonoBehaviour
{
    public static SceneInitializer Instance;

    // The UI root's depth as the scene has it; players move it and ResetUIDepth puts it back.
    private static float _uiDepth;

    void Awake()
    {
        Instance = this;
        UIRoot root = FindObjectOfType<UIRoot>();
        if (root != null)
        {
            _uiDepth = root.transform.localPosition.z;
        }
    }

    /// <summary>
    /// A locked view stops head tracking. resetView also turns the heads back to face forward.
    /// </summary>
    public void SetViewLock(bool bLock, bool resetView = true)
    {
        PlayerData.StartTracker = !bLock;
        if (resetView)
        {
            foreach (MojingVRHead head in FindObjectsOfType<MojingVRHead>())
            {
                head.transform.localRotation = Quaternion.identity;
            }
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
