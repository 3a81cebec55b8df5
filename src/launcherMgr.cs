/*
 * Routes remote keys in the launcher scene: getWin returns the current window while it is visible,
 * otherwise the launcher home page. Awake also wires the quit window, whose OK quits the app and
 * whose Cancel hides it.
 */
using UnityEngine;

/// <summary>
/// 启动器场景的按键管理：遥控器按键交给获得控制权且正在显示的窗口(退出窗口、锁屏窗口、提示框)，否则交给启动器主页
/// </summary>
public class launcherMgr : SwitchableWinMgr
{
    public static launcherMgr Instance;

    public QuitWindow mQuitWindow;

    void Awake()
    {
        Instance = this;
        init();
        // 退出窗口：确定退出程序，取消关闭窗口
        mQuitWindow.mOkButton.ClickCallback = () => Services.GlobalService.Quit();
        mQuitWindow.mCancelButton.ClickCallback = () => ShowQuit(false);
        mQuitWindow.gameObject.SetActive(false);
    }

    public override WinBase getWin()
    {
        // A lock screen window counts only while its IsShow is true, even when its object is
        // active.
        bool shown = mCurWin != null && mCurWin.gameObject.activeInHierarchy
            && (!(mCurWin is LockScreenWin) || ((LockScreenWin)mCurWin).IsShow);
        return shown ? mCurWin : LauncherContainer.Instance;
    }

    public void ShowQuit(bool show)
    {
        if (show)
        {
            mQuitWindow.Show();
        }
        else
        {
            mQuitWindow.Hide();
        }
    }
}
