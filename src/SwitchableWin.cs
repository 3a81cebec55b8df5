/*
 * Base for windows that take and give up input control through a SwitchableWinMgr found in the
 * scene. Show activates the object and then grabs control, while Hide hands control back to
 * mLastWin, which the manager records, before deactivating. initMgr has to run before any control
 * request: with no manager found, every request is skipped.
 */
using UnityEngine;

public class SwitchableWin : WinBase
{
    protected SwitchableWinMgr mMgr;
    [HideInInspector]
    public SwitchableWin mLastWin;
    protected void initMgr()
    {

        _Childs.Clear();

        //调用WinBase中的init获取子物体
        Init();
        mMgr = FindObjectOfType<SwitchableWinMgr>();
    }

    /// <summary>
    /// 控制器丢失时执行
    /// </summary>
    public virtual void OnLostControl()
    {
    }
    /// <summary>
    /// 获得控制权时执行
    /// </summary>
    public virtual void OnGetControl()
    {
    }

    /// <summary>
    /// 请求交换控制权(交换给win)
    /// </summary>
    protected void SwitchControl(SwitchableWin win)
    {
        if (mMgr)
        {
            mMgr.SwitchControl(win);
        }
    }
    /// <summary>
    /// 请求获取控制权
    /// </summary>
    protected void GrabControl()
    {
        if (mMgr)
        {
            mMgr.SwitchControl(this);
        }
    }
    /// <summary>
    /// 请求释放控制权
    /// </summary>
    protected void DropControl()
    {
        if (mMgr)
        {
            // If mLastWin is null the manager ignores the call, so this window keeps control even
            // while it is hidden.
            mMgr.SwitchControl(mLastWin);
        }
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
        GrabControl();
    }

    public virtual void Hide()
    {
        DropControl();
        gameObject.SetActive(false);
    }
}
