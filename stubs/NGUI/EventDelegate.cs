// Stand-in for NGUI's EventDelegate (a stand-in, not NGUI's code): a callback kept in a list. Add skips a
// callback already listed (same target and method), Remove matches target and method, and Execute runs each
// one whose target is alive and enabled.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback mCallback;

    public EventDelegate(Callback call) { mCallback = call; }

    // A destroyed target, or a behaviour that is disabled or on an inactive object, is skipped, as NGUI does.
    bool isEnabled
    {
        get
        {
            if (mCallback == null) return false;
            object target = mCallback.Target;
            if (target is Object o && o == null) return false;
            if (target is Behaviour b) return b.enabled && b.gameObject.activeInHierarchy;
            return true;
        }
    }

    public bool Execute()
    {
        if (!isEnabled) return false;
        mCallback();
        return true;
    }

    public static void Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null || callback == null) return;
        foreach (EventDelegate d in list)
            if (d != null && callback.Equals(d.mCallback)) return;
        list.Add(new EventDelegate(callback));
    }

    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        if (list == null) return false;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null && callback != null && callback.Equals(list[i].mCallback))
            {
                list.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    // Walks the list by index so a callback may add or remove entries: when the entry at i changed, the
    // one now there is run next. As on the device, an exception in one callback is reported and the rest run.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; )
        {
            EventDelegate d = list[i];
            if (d != null)
            {
                try { d.Execute(); }
                catch (System.Exception ex) { UnityEngine.Host.Player.Report(d.mCallback.Target, d.mCallback.Method.Name, ex); }
                if (i >= list.Count) break;
                if (list[i] != d) continue;
            }
            ++i;
        }
    }
}
