using UnityEngine;

/// <summary>
/// 加载提示：Show(秒数)显示加载提示，到时自动隐藏
/// </summary>
public class UILoading : MonoBehaviour
{
    private static UILoading _instance;

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Does nothing in a scene without a loading indicator.
    /// </summary>
    public static void Show(int seconds)
    {
        if (_instance == null)
        {
            return;
        }
        _instance.gameObject.SetActive(true);
        _instance.Invoke("Hide", seconds);
    }

    void Hide()
    {
        gameObject.SetActive(false);
    }
}
