// Stand-in for NGUI's NGUITools and NGUIDebug helpers (a stand-in, not NGUI's code).
using UnityEngine;

public static class NGUITools
{
    // Sends the message to every active object; objects without a receiver are skipped.
    public static void Broadcast(string funcName)
    {
        foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
            go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
    }

    // The first T on the object or one of its parents, active or not. It only looks: a placeholder
    // doesn't get a blank T.
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T[] found = t.GetComponents<T>();
            if (found.Length > 0) return found[0];
        }
        return null;
    }

    // A Transform or GameObject is taken off its parent at once, so the parent's child list no longer
    // holds it, and destroyed at the end of the frame.
    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        GameObject go = obj is Transform t ? t.gameObject : obj as GameObject;
        if (go != null)
        {
            go.transform.parent = null;
            Object.Destroy(go);
        }
        else
        {
            Object.Destroy(obj);
        }
    }
}

public static class NGUIDebug
{
    public static void Log(string text) { Debug.Log(text); }
}
