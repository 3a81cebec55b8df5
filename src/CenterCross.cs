using UnityEngine;

/// <summary>
/// 头控准星：启用时每帧从头部正前方发射射线，驱动射中的CrossNodeBase(选中、停留点击、移开取消选中)
/// </summary>
public class CenterCross : MonoBehaviour
{
    public static CenterCross Instance;

    private const float RayDistance = 1000f;

    private Transform _head;
    private CrossNodeBase _node;
    private float _gazeStart;
    private bool _selected;
    private bool _clicked;
    private bool _enableHide = true;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        _head = FindObjectOfType<MojingVRHead>().transform;
    }

    /// <summary>
    /// The cursor shows and drives the gaze only while enabled.
    /// </summary>
    public void EnableControl(bool enable)
    {
        gameObject.SetActive(enable);
    }

    /// <summary>
    /// Puts the cursor at that depth, at that scale; the players' third argument's meaning isn't known from its callers.
    /// </summary>
    public void SetDepthScale(float depth, float scale, bool flag = true)
    {
        Vector3 pos = transform.localPosition;
        transform.localPosition = new Vector3(pos.x, pos.y, depth);
        transform.localScale = Vector3.one * scale;
    }

    /// <summary>
    /// Draws or hides the cursor's sprite; the gaze works either way. While EnableHide is false it stays drawn.
    /// </summary>
    public void Show(bool show)
    {
        if (show || _enableHide)
        {
            GetComponent<UISprite>().enabled = show;
        }
    }

    public bool EnableHide
    {
        set { _enableHide = value; }
    }

    /// <summary>
    /// The cursor itself, which sits where the gaze points.
    /// </summary>
    public Transform GetHead()
    {
        return transform;
    }

    void OnDisable()
    {
        Release();
    }

    /// <summary>
    /// The cursor moves to the point the ray hits. Times count from when the gaze reached the node: it is selected
    /// after HoverTime and clicked once after ClickTime. A node that is not Clickable is not a target.
    /// </summary>
    void Update()
    {
        CrossNodeBase node = null;
        RaycastHit hit;
        if (Physics.Raycast(new Ray(_head.position, _head.forward), out hit, RayDistance))
        {
            transform.position = hit.point;
            node = hit.transform.GetComponent<CrossNodeBase>();
        }
        if (node != null && !node.Clickable)
        {
            node = null;
        }
        if (node != _node)
        {
            Release();
            _node = node;
            _gazeStart = Time.time;
        }
        if (_node == null)
        {
            return;
        }
        float gazeTime = Time.time - _gazeStart;
        if (!_selected && gazeTime >= _node.HoverTime)
        {
            _selected = true;
            _node.SetSelect(true);
        }
        if (!_clicked && gazeTime >= _node.ClickTime)
        {
            _clicked = true;
            _node.OnClick();
        }
    }

    /// <summary>
    /// 放开当前注视的节点，重新开始计时
    /// </summary>
    public void ResetSelect()
    {
        Release();
    }

    void Release()
    {
        if (_node != null && _selected)
        {
            _node.SetSelect(false);
        }
        _node = null;
        _selected = false;
        _clicked = false;
    }
}
