using UnityEngine;

/// <summary>
/// 启动跳转：程序被其他应用带参数启动时，按启动参数选择跳转逻辑，直接进入它给出的场景；没有参数时留在启动页
/// </summary>
public class JumpLogicManager : MonoBehaviour
{
    void Awake()
    {
        JumpLogicBase logic = GetJumpLogic();
        if (logic == null)
        {
            return;
        }
        string scene = logic.GetTargetScene();
        if (!string.IsNullOrEmpty(scene))
        {
            SceneManager.Instance.LoadLevel(scene);
        }
    }

    /// <summary>
    /// A panorama launch carries "Type", a subscription launch "video_type", a local video launch "localfrom" or the file's "Path",
    /// an online video launch "ov_play_mode".
    /// </summary>
    static JumpLogicBase GetJumpLogic()
    {
        if (!string.IsNullOrEmpty(JumpLogicBase.GetIntentData("Type")))
        {
            return new PanoramaJumpLogic();
        }
        if (!string.IsNullOrEmpty(JumpLogicBase.GetIntentData("video_type")))
        {
            return new SubscriptionJumpLogic();
        }
        if (!string.IsNullOrEmpty(JumpLogicBase.GetIntentData("localfrom")) || !string.IsNullOrEmpty(JumpLogicBase.GetIntentData("Path")))
        {
            return new LocalVideoJumpLogic();
        }
        if (!string.IsNullOrEmpty(JumpLogicBase.GetIntentData("ov_play_mode")))
        {
            return new OnlineVideoJumpLogic();
        }
        return null;
    }
}
