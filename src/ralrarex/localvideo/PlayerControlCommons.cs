/*
 * Option enums for the local video player's toolbar and head control. PlayerHeadControlItemType
 * repeats the twelve members of DYPlayerHeadControlItemType in the same order, so their integer
 * values match, and then adds lock, refresh, progress, jump and pick-up items.
 */
namespace ralrarex.localvideo
{
    /// <summary>
    /// 本地播放器工具条选项
    /// </summary>
    public enum LocalVideoSettingToolItemType
    {
        /// <summary>
        /// None is 0, so a default-initialized field of this type means no option.
        /// </summary>
        None, // 无

        Close,
        Theatre, //影院模式
        PlayMode, //2D/3D模式切换
        Rotation,
        PlaySubtitle,
        PlaySmall,
        PlayMiddle,
        PlayBig,
        PlaySub,
        PlayAdd,
        PlayLock,
        PlayUnLock,
        PlayHard,
        PlaySoft,
        PlayHardPlus,
    }

    /// <summary>
    /// 本地播放器工具条选项
    /// </summary>
    public enum PlayerHeadControlItemType
    {
        Backward,
        Forward,
        Pause,
        Continue,
        Settings,
        DecreaseVolume,
        AddVolume,
        Mute,
        ShowToolbar,
        Cancel,
        FocusPanel,
        HidePanel,
        LockView,
        Refresh,
        ProgressBar,
        VolumeProgressBar,
        Jump,//跳转
        PickUp,
    }
}
