// Stand-in for NGUI's widgets and panels (a stand-in, not NGUI's code). Nothing is drawn: a widget keeps
// its colour, alpha, depth and size, a label its text, a sprite its sprite name and fill, a texture its
// texture, and the host's `show` prints them.
using UnityEngine;

public abstract partial class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = Mathf.Clamp01(value); }
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    // Anchors the four edges to the target widget's edges with the given offsets, once: the widget takes
    // the target's size and centre. A null target drops the anchor and leaves the widget where it is.
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        UIWidget target = go != null ? go.GetComponent<UIWidget>() : null;
        if (target == null) return;
        width = target.width + right - left;
        height = target.height + top - bottom;
        Vector3 centre = go.transform.position;
        if (transform.parent != null) centre = transform.parent.InverseTransformPoint(centre);
        transform.localPosition = new Vector3(centre.x + (left + right) * 0.5f, centre.y + (bottom + top) * 0.5f, transform.localPosition.z);
    }
}

public partial class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 16;
    public NGUIText.Alignment alignment = NGUIText.Alignment.Automatic;

    protected internal override string DumpInfo() { return "text=\"" + text + "\""; }
}

public class UISprite : UIWidget
{
    public string spriteName;

    float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }

    protected internal override string DumpInfo() { return "sprite=" + spriteName; }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;

    protected internal override string DumpInfo() { return mainTexture != null ? "texture=" + mainTexture.name : null; }
}

public class UIPanel : UIRect
{
    float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}

public class UIRoot : MonoBehaviour
{
}

public static class NGUIText
{
    public enum Alignment { Automatic, Left, Center, Right, Justified }
}
