// Stand-in for NGUI's UITable (a stand-in, not NGUI's code): Reposition lays the active children out in a row, in
// child order, each one's widget width plus padding.x on either side apart.
using UnityEngine;

public class UITable : MonoBehaviour
{
    public Vector2 padding = Vector2.zero;

    public void Reposition()
    {
        float x = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            UIWidget widget = child.GetComponent<UIWidget>();
            child.localPosition = new Vector3(x + padding.x, child.localPosition.y, child.localPosition.z);
            x += (widget != null ? widget.width : 0) + padding.x * 2;
        }
    }
}
