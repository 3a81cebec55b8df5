using UnityEngine;

public static class ObjectUtil
{
    /// <summary>
    /// Changes the active state only when it differs.
    /// </summary>
    public static void UpdateActive2Object(this GameObject obj, bool active)
    {
        if (obj.activeSelf != active)
        {
            obj.SetActive(active);
        }
    }

    public static GameObject GetSceneObjectByName(string name)
    {
        return GameObject.Find(name);
    }
}
