using UnityEngine;

/// <summary>
/// 状态栏：不在首页时显示回到首页的按钮
/// </summary>
public class StateBarMgr : MonoBehaviour
{
    public static StateBarMgr Instance;

    public NodeControl mHomeButton;

    void Awake()
    {
        // Other scripts reach activeHome through this Instance.
        Instance = this;
        mHomeButton.ClickCallback = () => LauncherContainer.Instance.homePage();
        // The home button starts hidden; activeHome shows it once the user leaves the home page.
        activeHome(false);
    }

    public void activeHome(bool active)
    {
        mHomeButton.gameObject.SetActive(active);
    }
}
