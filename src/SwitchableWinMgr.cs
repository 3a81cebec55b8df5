/*
 * Tracks the single window that holds control and returns it from getWin.
 */
using UnityEngine;

public class SwitchableWinMgr : WindowManager
{
    protected SwitchableWin mCurWin;

    void Start()
    {
    }

	void Update(){
		
	}

    public override WinBase getWin()
    {
        return mCurWin;
    }

    public void SwitchControl(SwitchableWin win)
    {
        if (win == null)
        {
            return;
        }
        if (mCurWin)
        {
            // A window that is the current one's own mLastWin gets no new mLastWin, so dropping
            // from A back to B does not make B point at A.
            if (win != mCurWin && mCurWin.mLastWin != win)
            {
                win.mLastWin = mCurWin;
            }
            mCurWin.IsSelected = false;
            mCurWin.OnLostControl();
        }
        mCurWin = win;
        if (mCurWin)
        {
            mCurWin.IsSelected = true;
            mCurWin.OnGetControl();
        }
    }
}
