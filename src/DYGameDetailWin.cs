/*
 * Exposes the most recently awakened detail window through a static accessor that returns null
 * after it is destroyed.
 */
using UnityEngine;

public class DYGameDetailWin : OperatableWindow
{
    private static DYGameDetailWin ins;

    public static DYGameDetailWin GetIns()
    {
        return ins;
    }

    protected override void Awake()
    {
        base.Awake();
        DYGameDetailWin.ins = this;
    }

    void OnDestroy()
    {
        ins = null;
    }
}
