/*
 * Runs the launcher home grid. It builds one item list: seven or eight built-in entries, then the
 * installed games that the Android activity returns as JSON. The list is shown six items to a page
 * through three reusable page containers, whose roles rotate with the page index modulo 3. Turning
 * a page tweens the neighbour into the middle and hides the container that will become the far
 * side; onAnimFinish then reassigns the roles, refills the exposed side and rebinds controls. Key
 * handlers move the highlight inside the middle page or turn pages, and ignore input while
 * mInTween is set. Launching a game first checks for an upgrade, and a comma-terminated list of
 * confirmed third-party game IDs is kept in player prefs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using System.Text;


/// <summary>
/// Launcher window; Awake publishes the live instance through the static Instance, and page index,
/// page count and the return indices are static, so they keep their values across instances.
/// </summary>
public class LauncherContainer : WinBase
{
    //左侧
    private LauncherPage curLeftPage;
    //中间
    private LauncherPage curMidPage;
    //右侧
    private LauncherPage curRightPage;
    //滚动
    public UIPageScrollBar scrollBar;

    //游戏数据列表
    private List<LuncherItemInfo> mItemList = new List<LuncherItemInfo>();

    //系统应用配置
    public static int ITEM_WIDTH = 210;
    public static int ITEM_HEIGHT = 244;
    public static int ITEM_SPACEX = 50;
    public static int ITEM_SPACEY = 10;
    public static int PAGE_XNUM = 3;
    public static int PAGE_YNUM = 2;
    /// <summary>
    /// Line1_NUM and Line2_NUM only bound key navigation: with Line2_NUM 2, the down and right
    /// checks never move the highlight onto bottom cell 5.
    /// </summary>
    public static int Line1_NUM = 3;
    public static int Line2_NUM = 2;
    /// <summary>
    /// Static initializers run in textual order, so PAGE_XNUM and PAGE_YNUM are already 3 and 2
    /// here, giving 6; every start/count slice of mItemList uses this value.
    /// </summary>
    public static int PAGE_NUM = PAGE_XNUM * PAGE_YNUM;
    public static Vector2 PAGE_OFFSET = new Vector2(180, 140);    //页面偏移位置
    public static float ANIM_TIME = 0.5f;    //动画时间
    public static Vector3 ANIM_SCALE = new Vector3(0.7f, 0.7f, 0.7f);
    /// <summary>
    /// Says which physical container currently plays the middle role; getPageState picks it from
    /// mPageIndex % 3, so the three containers cycle as pages advance.
    /// </summary>
    private enum PageState
    { 
        PageState1,
        PageState2,
        PageState3
    }

    //public
    public GameObject mPageTip;
    public GameObject mTPPerfeb;
    public LauncherPage LeftPage;        //左侧页
    public LauncherPage MidPage;        //中间页
    public LauncherPage RightPage;       //右侧页
    public Transform mLeftTf;       //左侧容器
    public Transform mMidTf;        //中间容器
    public Transform mRightTf;       //右侧容器
    private Transform curLeftTf;
    private Transform curMidTf;
    private Transform curRightTf;
    private Vector3 leftPos;        //左容器坐标
    private Vector3 midPos;        //中
    private Vector3 rightPos;       //右
    //page
    public static int mPageIndex;       //当前页
    /// <summary>
    /// Page count, ceil(items / 6); recomputed after system items and again after games are added.
    /// </summary>
    public static int mMaxPage;         //总页数
    private int mPageWidth;     //页偏移距离
    /// <summary>
    /// Set by nextPage or prePage, added to mPageIndex in onAnimFinish, and cleared by
    /// fillPageinfoAfterAni.
    /// </summary>
    private int movePage;     //移动方向:1 前移 -1后移
    /// <summary>
    /// Cell 0..5 to highlight after a turn or reload; fillPageInfo sets -1 to show no highlight.
    /// </summary>
    private int mNextIndex;     //下次进入选中
    /// <summary>
    /// True from the start of a page turn or reset until the new layout is in place; key handlers
    /// return early while it is set.
    /// </summary>
    private bool mInTween;       //翻页中
    /// <summary>
    /// Highlight saved when focus is lost, restored on refocus and after the game list loads.
    /// </summary>
    private int mLastIndex;            //记录上次选中
    public static LauncherContainer Instance;

    public Texture[] TestGameIcon;
    /// <summary>
    /// Result of getPageState, read only by setPagePosition.
    /// </summary>
    PageState curPageState;

   //当前是否有订阅应用
    private bool haveSubscription = false;

    //记录进入应用前的索引
    public static int LastItemIndex = 0;

    //记录上次运行的游戏ID
    public static int LastGameId = 0;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        DebugHelper.Log("Laucher Start");
        // Read before InitContain runs, because initSysItemData uses it to decide on an eighth
        // entry and initGameItemData uses it to number games after that entry.
        haveSubscription = getAndroidJavaObject().CallStatic<bool>("getIsShowSubscribeAlbum");
        //打开开启放电和温度检测
        SceneInitializer.Instance.EnableBatteryAndTempWarn = true;

        Init();
        // Width of one page: (210 + 50) * 3 = 780.
        mPageWidth = (ITEM_WIDTH + ITEM_SPACEX) * PAGE_XNUM;
        mPageIndex = mMaxPage = 0;
        movePage = 0;
        mNextIndex = 0;
        mInTween = false;

        // lf is the width of a side page at 0.7 scale, 546. leftPos is (180 - 546 + 30, 98, 60) =
        // (-336, 98, 60) and rightPos is (180 + 780 - 125, 98, 60) = (835, 98, 60); the side pages
        // sit lower and further back in z than the middle one.
        float lf = mPageWidth * ANIM_SCALE.x;
        //偏移
        leftPos = new Vector3(PAGE_OFFSET.x - lf - (-30), PAGE_OFFSET.y - 42, 60);
        midPos = new Vector3(PAGE_OFFSET.x, PAGE_OFFSET.y, 0);
        rightPos = new Vector3(PAGE_OFFSET.x + mPageWidth + (-125), PAGE_OFFSET.y - 42, 60); ;

        // Started only after the three anchor positions are set, because setPagePosition places
        // the containers at them.
        StartCoroutine(InitContain());
    }

    public void OnApplicationPause(bool isPause)
    {
        // Pausing after StartGame launched something (LastGameId is non-zero) reruns Start, which
        // re-queries the subscription flag and the installed games and rebuilds the grid from page
        // 0.
        if (isPause&&LastGameId!=0)
        {   
            LastGameId = 0;
            Start();
        }
    }

    private void getPageState()
    {
        // Example: page 4 gives 4 % 3 = 1, so PageState2, where the container named RightPage is
        // in the middle.
        if (mPageIndex % 3 == 0)
        {
            curPageState = PageState.PageState1;
        }
        else if (mPageIndex % 3 == 1)
        {
            curPageState = PageState.PageState2;
        }
        else if (mPageIndex % 3 == 2)
        {
            curPageState = PageState.PageState3;
        }

    }

    #region WinBase
    public override void SetFocus(bool isFocus)
    {
        // On losing focus the highlighted cell is saved and cleared (-1); this is skipped when the
        // list is empty.
        if (!isFocus)
        {
            if (mItemList.Count != 0)
            {

                mLastIndex = curMidPage.curSelect;
                curMidPage.curSelect = -1;
            }
        }
        else if (IsSelected)
        {
            // The highlight comes back only when the window counts as selected and head control is
            // off, since head control shows no key highlight.
            if (mItemList.Count > 0 && !PlayerData.HeadControl)
            {

                curMidPage.curSelect = mLastIndex;
            }

        }
    }
    public override bool OnBackButtonClick()
    {
        // While a message box is open, every key goes to it and false is returned, so the grid
        // does not act on the same press.
        if (MessageBox.Current != null)
        {
            MessageBox.Current.OnOkButtonClick();

            return false;
        }
        launcherMgr.Instance.ShowQuit(true);
        return true;
    }

    public override bool OnMenuButtonClick()
    {
        if (MessageBox.Current != null)
        {
            MessageBox.Current.OnMenuButtonClick();

            return false;
        }
        LockScreenWin.Instance.Show(null);
        return true;
    }

    public override bool OnOkButtonClick()
    {
        if (MessageBox.Current != null)
        {
            MessageBox.Current.OnOkButtonClick();
            return false;
        }
        // OK is ignored mid-turn, because curMidPage is about to be swapped; it is also ignored
        // when there are no items.
        if (!mInTween && mItemList.Count != 0)
        {
            curMidPage.OKBtnDo();
        }
        return true;
    }

    public override bool OnUpButtonClick()
    {
        if (MessageBox.Current != null)
        {
            MessageBox.Current.OnUpButtonClick();

            return false;
        }
        // Under head control, direction keys are consumed without moving anything.
        if (PlayerData.HeadControl) return true;
        if (mInTween)
        {
            return true;
        }
        int select = curMidPage.curSelect;
        //上
        if (select % 2 != 0)//1,3,5
        {
            curMidPage.curSelect = select - 1;
            return true;
        }
        return false;
    }

    public override bool OnDownButtonClick()
    {
        if (MessageBox.Current != null)
        {
            MessageBox.Current.OnDownButtonClick();

            return false;
        }
        if (PlayerData.HeadControl) return true;
        if (mInTween)
        {
            return true;
        }
        int select = curMidPage.curSelect;
        //下
        if (select + 1 <= (Line2_NUM * 2 - 1) && select % 2 == 0)//0,2,4
        {
            curMidPage.curSelect = select + 1;
            return true;
        }
        return false;
    }

    public override bool OnLeftButtonClick()
    {
        if (MessageBox.Current != null)
        {
            MessageBox.Current.OnLeftButtonClick();

            return false;
        }
        if (PlayerData.HeadControl) return true;
        if (mInTween)
        {
            return true;
        }
        int select = curMidPage.curSelect;
        //左
        if (select == 0)//4/0
        {
            mNextIndex = 4;
            prePage();
        }
        else if (select == 1)//5/1
        {
            mNextIndex = 5;
            prePage();
        }
        else//2,3,4,5
        {
            // Otherwise move one column left, which is two cells back.
            curMidPage.curSelect = select - 2;
        }
        return true;
    }

    public override bool OnRightButtonClick()
    {
        if (MessageBox.Current != null)
        {
            MessageBox.Current.OnRightButtonClick();

            return false;
        }
        if (PlayerData.HeadControl) return true;
        if (mInTween)
        {
            return true;
        }
        int select = curMidPage.curSelect;
        //右
        if (select == 4)//4/0
        {
            mNextIndex = 0;
            nextPage();
        }
        else if (select == 5)//5/1
        {
            mNextIndex = 1;
            nextPage();
        }

        else if ((select % 2 == 0 && select + 2 <= (Line1_NUM * 2 - 2)) || (select % 2 != 0 && select + 2 <= (Line2_NUM * 2 - 1)))//0,1,2,3
        {
            curMidPage.curSelect = select + 2;
        }
        return true;
    }
    #endregion

    public void homePage()
    {
        // Already home: there is nothing to rebuild.
        if (mPageIndex == 0)
        {
            return;
        }
        mPageIndex = 0;
        mNextIndex = 0;
        refeshPageTip();
        // Rebuilding is deferred one frame by ResetPage, which also clears mInTween.
        StartCoroutine(ResetPage());
    }

    public void nextPage()
    {
        // No page beyond the last, so no tween starts and mInTween stays false.
        if (mPageIndex == mMaxPage - 1)
        {
            return;
        }
        movePage = 1;
        curMidPage.widget.alpha = 0.7f;
        curMidPage.setFront(false);
        curRightPage.widget.alpha = 1.0f;
        curRightPage.setFront(true);

        // The outgoing middle page slides to leftPos over 0.5s and shrinks to 0.7 over 0.25s.
        TweenPosition tpleft = TweenPosition.Begin(curMidTf.gameObject, ANIM_TIME, leftPos);
        tpleft.duration = LauncherContainer.ANIM_TIME;
        tpleft.delay = 0.0f;
        TweenScale.Begin(curMidTf.gameObject, ANIM_TIME / 2, LauncherContainer.ANIM_SCALE);
        rightTween = TweenPosition.Begin(curRightTf.gameObject, ANIM_TIME, midPos);
        rightTween.duration = 0.4f;
        // The incoming page starts 0.1s late and runs 0.4s, so it ends at 0.5s, together with the
        // outgoing page.
        rightTween.delay = LauncherContainer.ANIM_TIME / 5;
        // Only the incoming tween reports completion, so onAnimFinish runs once per turn.
        EventDelegate.Add(rightTween.onFinished, onAnimFinish);
        TweenScale.Begin(curRightTf.gameObject, ANIM_TIME / 2, Vector3.one).duration = 0.4f;
        curRightTf.GetComponent<TweenScale>().delay = LauncherContainer.ANIM_TIME / 5;
        // The old left container becomes the new right one after the turn; it stays hidden until
        // fillRightinfo reactivates and refills it.
        curLeftTf.gameObject.SetActive(false);
        mInTween = true;
    }

    TweenPosition rightTween;

    public void prePage()
    {
        // Mirror of nextPage: the middle slides right, the left page comes in, and the old right
        // container is hidden to be reused as the new left.
        if (mPageIndex == 0)
        {
            return;
        }
        movePage = -1;
        curMidPage.widget.alpha = 0.7f;
        curMidPage.setFront(false);
        curLeftPage.widget.alpha = 1.0f;
        curLeftPage.setFront(true);
        TweenPosition tpright = TweenPosition.Begin(curMidTf.gameObject, ANIM_TIME, rightPos);
        tpright.duration = LauncherContainer.ANIM_TIME;
        tpright.delay = 0.0f;
        TweenScale.Begin(curMidTf.gameObject, ANIM_TIME / 2, LauncherContainer.ANIM_SCALE);
        leftTween = TweenPosition.Begin(curLeftTf.gameObject, ANIM_TIME, midPos);
        leftTween.duration = 0.4f;
        leftTween.delay = LauncherContainer.ANIM_TIME / 5;
        EventDelegate.Add(leftTween.onFinished, onAnimFinish);
        TweenScale.Begin(curLeftTf.gameObject, ANIM_TIME / 2, Vector3.one).duration = 0.4f;
        curLeftTf.GetComponent<TweenScale>().delay = LauncherContainer.ANIM_TIME / 5;
        curRightTf.gameObject.SetActive(false);
        mInTween = true;
    }


    TweenPosition leftTween;

    /// <summary>
    /// Finishes a turn: it advances the page index, reassigns the container roles from the new
    /// index, refills the exposed side, restores the highlight and rebinds item controls.
    /// </summary>
    private void onAnimFinish()
    {
        // movePage is +1 or -1 here; it must be read before fillPageinfoAfterAni resets it to 0.
        mPageIndex += movePage;
        refeshPageTip();

        DebugHelper.Log("onAnimFinish");
        SetPageAfterAni();
        IsSelected = true;
        if (curLeftPage)
        {
            curLeftPage.SetCurFoucs(false);
        }
        if (curRightPage)
        {
            curRightPage.SetCurFoucs(false);
        }
        // Applied after setPagePosition, so it lands on the newly assigned middle page.
        curMidPage.curSelect = mNextIndex;
        setEvent();

        // With no bottom row, a target of cell 1 falls back to cell 0.
        if (mNextIndex == 1 && Line2_NUM == 0)
        {
            curMidPage.curSelect = 0;
        }




        // The handler is detached from both tweens so it does not stay attached for later turns.
        if (leftTween && leftTween.onFinished != null)
        {
            EventDelegate.Remove(leftTween.onFinished, onAnimFinish);
        }
        if (rightTween && rightTween.onFinished != null)
        {
            EventDelegate.Remove(rightTween.onFinished, onAnimFinish);

        }
        // The state bar's home control is active only away from page 0.
        if (mPageIndex == 0)
        {
            StateBarMgr.Instance.activeHome(false);

        }
        else
        {
            StateBarMgr.Instance.activeHome(true);

        }
    }
    //初始化加载
    IEnumerator InitContain()
    {
        // Waits one frame before building the grid.
        yield return null;

        initSysItemData();


        // The first layout uses system items only, so the grid appears before the game query
        // returns.
        initPage();
        
        yield return null;

        // The second initPage runs after games are appended, to rebuild the pages with the full
        // list.
        yield return StartCoroutine(initGameItemData());
        initPage();

        // Each hint is shown once per input mode; the PlayerPrefs flag is set before the tip
        // appears.
        if(PlayerData.HeadControl && !PlayerPrefsProxy.Get<bool>("FirstHeadTip"))
        {
            PlayerPrefsProxy.Set<bool>("FirstHeadTip", true);
            UITipBar.Instance.ShowTip("瞄准色块停留两秒,即可进入相应功能",5);
        }

        if (!PlayerData.HeadControl && !PlayerPrefsProxy.Get<bool>("FirstHandTip"))
        {
            PlayerPrefsProxy.Set<bool>("FirstHandTip", true);
            UITipBar.Instance.ShowTip("按下手柄菜单键，可解锁或锁定视角", 5);
        }
    }

    //重置页面
    IEnumerator ResetPage()
    {
        // Runs one frame after homePage set page 0, then rebuilds all three pages.
        yield return null;
        initPage();
        mInTween = false;
    }

    private void SetPageAfterAni()
    {
        //移动内容
        setPagePosition();
        // Only the newly exposed side is refilled; the new middle already holds its items from its
        // time as a side page.
        fillPageinfoAfterAni();

        //更新显示
        mInTween = false;
    }

    private void setPagePosition()
    {
        // All three states map the same three containers onto the roles, each shifted by one; the
        // page contents are placed by the fill methods.
        getPageState();
        if (curPageState == PageState.PageState1)
        {
            curLeftTf = mLeftTf;
            curMidTf = mMidTf;
            curRightTf = mRightTf;

            curLeftPage = LeftPage;
            curMidPage = MidPage;
            curRightPage = RightPage;
        }
        else if (curPageState == PageState.PageState2)
        {
            curLeftTf = mMidTf;
            curMidTf = mRightTf;
            curRightTf = mLeftTf;

            curLeftPage = MidPage;
            curMidPage = RightPage;
            curRightPage = LeftPage;
        }
        else if (curPageState == PageState.PageState3)
        {

            curLeftTf = mRightTf;
            curMidTf = mLeftTf;
            curRightTf = mMidTf;

            curLeftPage = RightPage;
            curMidPage = LeftPage;
            curRightPage = MidPage;
        }
        // After the role swap, each container snaps to its anchor position and leaves any tweened
        // position behind.
        curLeftTf.localPosition = leftPos;
        curMidTf.localPosition = midPos;
        curRightTf.localPosition = rightPos;
        // Side pages are dimmed to 0.7 and the middle page is fully opaque; inactive containers
        // are skipped.
        if (curLeftPage.gameObject.activeInHierarchy)
        {
            curLeftPage.widget.alpha = 0.7f;
        }
        if (curMidPage.gameObject.activeInHierarchy)
        {
            curMidPage.widget.alpha = 1.0f;
        }

        if (curRightPage.gameObject.activeInHierarchy)
        {
            curRightPage.widget.alpha = 0.7f;
        }
    }

    private void fillPageinfoAfterAni()
    {
        // Moving forward exposes a new right neighbour; moving back (or movePage 0) refills the
        // left.
        if (movePage > 0)
        {
            fillRightinfo();
        }
        else
        {
            fillLeftinfo();
        }
        movePage = 0;
    }

    private void fillPageInfo()
    {
        //从详情页面返回
        if (LastItemIndex > 0 && LastItemIndex <= mItemList.Count)
        {
            // LastItemIndex is 1-based. Example: 8 gives ceil(8/6) = 2, so page (8-1)/6 = 1 and
            // cell 8-6-1 = 1. For indices 1..6 the page is left unchanged, and the cell is
            // computed against the current page.
            if (Mathf.CeilToInt((LastItemIndex / (float)PAGE_NUM)) > 1)
            {
                mPageIndex = (int)((LastItemIndex - 1 )/ (float)PAGE_NUM);
            }
            mNextIndex = Mathf.Max(LastItemIndex - (mPageIndex * PAGE_NUM) - 1, 0);
            DebugHelper.Log("mPageIndex=" + mPageIndex + " LastItemIndex=" + LastItemIndex);
            LastItemIndex = 0;
            setPagePosition();
        }
        // Example: 10 items, page 1: start 6, and 6 + 6 >= 10, so count is 4 and the last page may
        // be partial.
        int start = mPageIndex * PAGE_NUM;
        int count = (start + PAGE_NUM >= mItemList.Count ? mItemList.Count - start : PAGE_NUM);
        // No highlight under head control or when the window is not selected.
        if (PlayerData.HeadControl || !IsSelected)
        {
            mNextIndex = -1;
        }
        curMidPage.setPageInfo(mItemList.GetRange(start, count), 0, mNextIndex);

        fillLeftinfo();
        fillRightinfo();
    }

    private void fillLeftinfo()
    {
        curLeftPage.gameObject.SetActive(true);
        // Every page before the last holds exactly six items, so the previous page is always a
        // full slice; on page 0 the left page is given null.
        if (mPageIndex > 0)
        {
            int start, count;
            start = (mPageIndex - 1) * PAGE_NUM;
            count = PAGE_NUM;
            curLeftPage.setPageInfo(mItemList.GetRange(start, count), -1, -1);
        }
        else
        {
            curLeftPage.setPageInfo(null, -1, -1);
        }
    }

    private void fillRightinfo()
    {
        curRightPage.gameObject.SetActive(true);
        // On the last page the right page is given null; otherwise the next slice may be short, as
        // in fillPageInfo.
        if (mPageIndex < mMaxPage - 1)
        {
            int start, count;
            start = (mPageIndex + 1) * PAGE_NUM;
            count = start + PAGE_NUM >= mItemList.Count ? mItemList.Count - start : PAGE_NUM;
            curRightPage.setPageInfo(mItemList.GetRange(start, count), 1, -1);
        }
        else
        {
            curRightPage.setPageInfo(null, 1, -1);
        }
    }

    //设置页面按钮
    private void setEvent()
    {
        int start, count;
        // Binds item controls for the same three slices that the fill methods display, using the
        // same start and count rules.
        if (mPageIndex > 0)
        {
            start = (mPageIndex - 1) * PAGE_NUM;
            count = PAGE_NUM;
            curLeftPage.setPageControl(mItemList.GetRange(start, count), -1, -1);
        }

        start = mPageIndex * PAGE_NUM;
        count = start + PAGE_NUM >= mItemList.Count ? mItemList.Count - start : PAGE_NUM;
        curMidPage.setPageControl(mItemList.GetRange(start, count), 0, -1);

        if (mPageIndex < mMaxPage - 1)
        {
            start = (mPageIndex + 1) * PAGE_NUM;
            count = start + PAGE_NUM >= mItemList.Count ? mItemList.Count - start : PAGE_NUM;
            curRightPage.setPageControl(mItemList.GetRange(start, count), 1, -1);
        }
    }

    //初始化页面
    private void initPage()
    {
        // Container roles must be reassigned before filling, because fillPageInfo writes into
        // curMidPage and its neighbours.
        setPagePosition();
        fillPageInfo();
    }

    //载入系统应用
    void initSysItemData()
    {
        // Clears the list, so the later game load appends to a fresh system list on every Start.
        mItemList.Clear();

        LuncherItemInfo it;

        //在线影院
        it = new LuncherItemInfo();
        // index is the entry's 1-based position in mItemList; getReportIndex and LastGameId rely
        // on it.
        it.type = 0;
        it.index = 1;

        it.texPath = "在线影院1";
        it.SelectedPath = "在线影院2";

        it.name = "在线影院";
        it.nevent = NodeControl.LAUNCHER_EVENT.LAUNCHER_EVENT_ZaiXianYingYuan;
        mItemList.Add(it);

        //全景视频
        it = new LuncherItemInfo();
        it.type = 0;
        it.index = 2;

        it.texPath = "全景视频1";
        it.SelectedPath = "全景视频2";

        it.name = "全景视频";
        it.nevent = NodeControl.LAUNCHER_EVENT.LAUNCHER_EVENT_QuanJingShiPin;
        mItemList.Add(it);

        //本地视频
        it = new LuncherItemInfo();
        it.type = 0;
        it.index = 3;

        it.texPath = "本地视频1";
        it.SelectedPath = "本地视频2";

        it.name = "本地视频";
        it.nevent = NodeControl.LAUNCHER_EVENT.LAUNCHER_EVENT_BenDiShiPin;
        mItemList.Add(it);

        //全景漫游
        it = new LuncherItemInfo();
        it.type = 0;
        it.index = 4;

        it.texPath = "全景漫游1";
        it.SelectedPath = "全景漫游2";

        it.name = "全景漫游";
        it.nevent = NodeControl.LAUNCHER_EVENT.LAUNCHER_EVENT_QuanJingManYou;
        mItemList.Add(it);

        //游戏
        it = new LuncherItemInfo();
        it.type = 0;
        it.index = 5;

        it.texPath = "游戏1";
        it.SelectedPath = "游戏2";

        it.name = "游   戏";
        it.nevent = NodeControl.LAUNCHER_EVENT.LAUNCHER_EVENT_YouXi;
        mItemList.Add(it);

        //全景图片
        it = new LuncherItemInfo();
        it.type = 0;
        it.index = 6;

        it.texPath = "全景图片1";
        it.SelectedPath = "全景图片2";

        it.name = "全景图片";
        it.nevent = NodeControl.LAUNCHER_EVENT.LAUNCHER_EVENT_QuanJingTuPian;
        mItemList.Add(it);

        //偷窥游戏
        it = new LuncherItemInfo();
        it.type = 0;
        it.index = 7;

        it.texPath = "偷窥1";
        it.SelectedPath = "偷窥2";

        it.name = "偷   窥";
        it.nevent = NodeControl.LAUNCHER_EVENT.LAUNCHER_EVENT_TouKui;
        mItemList.Add(it);

        // The optional eighth entry shifts game numbering by one, as handled in initGameItemData.
        if (haveSubscription)
        {
            //当前应用中有订阅应用
            it = new LuncherItemInfo();
            it.type = 0;
            it.index = 8;

            it.texPath = "Subscription1";
            it.SelectedPath = "Subscription2";

            it.name = "订   阅";
            it.nevent = NodeControl.LAUNCHER_EVENT.LAUNCHER_EVENT_Subscription;
            mItemList.Add(it);
        }

        // Ceiling division: 7 items give 7/6 = 1 plus 1 for the remainder, so 2 pages.
        int count = PAGE_XNUM * PAGE_YNUM;
        mMaxPage = mItemList.Count / count;
        if (mItemList.Count % count != 0)
        {
            mMaxPage++;
        }
        initPageTip();
    }

    //载入游戏应用
    IEnumerator initGameItemData()
    {
        // The installed-game list comes from the Android activity as a JSON string.
        string jsonStr = getAndroidJavaObject().CallStatic<string>("getInstallGameInfosForUnity");

        yield return null;

        List<LuncherItemInfo> appGameItem = new List<LuncherItemInfo>();
        JsonData json = JsonMapper.ToObject(jsonStr);
        DebugHelper.Log("json=" + jsonStr);

        //游戏列表
        if (json.IsArray)
        {
            for (int i = 0; i < json.Count; i++)
            {
                JsonData data = json[i];
                LuncherItemInfo it = new LuncherItemInfo();
                it.ReadData(data);
                // Games continue the 1-based numbering after the system entries: 9 + i when there
                // are eight of them, 8 + i when there are seven.
                if (haveSubscription)
                {
                    it.index = i + 9;
                }
                else
                {
                    it.index = i + 8;
                }

                it.nevent = NodeControl.LAUNCHER_EVENT.LAUNCHER_EVENT_OpenGame;
                mItemList.Add(it);
            }
        }

        // The page count is recomputed with the games included before the page tip is
        // re-initialised.
        int count = PAGE_XNUM * PAGE_YNUM;
        mMaxPage = mItemList.Count / count;
        if (mItemList.Count % count != 0)
        {
            mMaxPage++;
        }

        initPageTip();

        //记录当前位置
        mLastIndex = curMidPage.curSelect;
        mNextIndex = mLastIndex;
        // Runs after the list is complete, so stored third-party IDs are checked against the
        // installed games.
        DeletUnInstalled();
    }

    //启动游戏
    public void StartGame(object gameItem)
    {
        LuncherItemInfo item = gameItem as LuncherItemInfo;
        // Stored so that OnApplicationPause knows something was launched and rebuilds on the next
        // pause.
        LastGameId = item.index;

        //埋点数据上报
        ReportLogAndroidInterface.Instance.ReportLogRequest(ReportLogAndroidInterface.ReportType.GameClick, new string[] {"pagetype", "D_home", "clicktype", "play", "area", "A-" + getReportIndex(item.index), "videoid", item.gameId.ToString(), "typeid", 6 + "" });

        // When an upgrade is reported, only a prompt to open the game's detail page appears and
        // the game is not launched.
        var result = getAndroidJavaObject().CallStatic<bool>("checkGameUpgrade",item.gameId);
        DebugHelper.LogWarning(">>>>>>>>>>>>>>>>>GameKey:" + item.gameKey + ",是否更新:" + result);
        if (result)
        {
            TipsPanel.Instance.Show("现在就去VR市场更新吗?", (flag) =>
            {
                if (flag)
                {
                    getAndroidJavaObject().CallStatic("gotoGameDetail", item.gameId);
                }
            });
        }
        else
        {

            //非自研，不是作品库直接打开游戏弹窗提示
            if (!item.Is_SelfMade && !IsHaveId(item.gameId.ToString()))
            {
                // A non-self-made game not yet in the confirmed list needs explicit consent;
                // confirming launches it and records its ID, so later launches skip this dialog.
                MessageBox.ShowConfirmMessage("该游戏为第三方提供，可能出现以下情况:\n1.游戏崩溃或闪退\n2.无法完美退出\n3.可能不适配手柄", "进入", "取消").ConfirmCallback = (b) =>
                {
                    if (b)
                    {
                        getAndroidJavaObject().CallStatic("startApk", item.gameKey);
                        saveThirdGameID(item.gameId.ToString());
                    }
                };
                // Adjusts the dialog just opened: left-aligned text, shifted 10 right and 10 down.
                if (MessageBox.Current)
                {
                    MessageBox.Current.ContentLabel.alignment = NGUIText.Alignment.Left;
                    var pos = MessageBox.Current.ContentLabel.transform.localPosition;
                    MessageBox.Current.ContentLabel.transform.localPosition = pos + new Vector3(10, -10, 0);

                }
            }
            else
            {
                getAndroidJavaObject().CallStatic("startApk", item.gameKey);
            }

        }
    }

    //获取上报位置
    private int getReportIndex(int itemindex)
    {
        int ret = -1;
        // Converts the 1-based position on the current page from column order to row order: 1,3,5
        // become 1,2,3 and 2,4,6 become 4,5,6. Example: page 1, item 9 is position 3 and reports
        // 8. Items not on the current page report their own index.
        switch(itemindex - mPageIndex*PAGE_NUM)
        {
            case 1:
            
            case 6:
                ret = itemindex;
                break;
            case 3:
                ret =  2 + mPageIndex * PAGE_NUM;
                break;
            case 5:
                ret =  3 + mPageIndex * PAGE_NUM;
                break;
            case 2:
                ret =  4 + mPageIndex * PAGE_NUM;
                break;
            case 4:
                ret =  5 + mPageIndex * PAGE_NUM;
                break;
            default:
                ret =  itemindex;
                break;
        }
        return ret;
    

    }

    private void initPageTip()
    {

        // The scroll bar is hidden for a single page and initialised with the page count
        // otherwise.
        if (mMaxPage <= 1)
        {
            ObjectUtil.UpdateActive2Object(scrollBar.gameObject, false);
        }
        else
        {
            ObjectUtil.UpdateActive2Object(scrollBar.gameObject, true);
            scrollBar.Init(mMaxPage, mPageIndex);
        }
    }

    private void refeshPageTip()
    {
        // Only updated when the scroll bar was shown by initPageTip.
        if (mMaxPage > 1)
        {
            scrollBar.RefrashBar(mPageIndex);
        }
    }


    //字符串截断  length(100字节)
    private string mTruncate(string str, int length)
    {
        // Characters that take more than one UTF-8 byte count as 2 and the rest as 1. A string
        // shorter than length/2 cannot reach the limit and is returned as is.
        if (string.IsNullOrEmpty(str) || str.Length < length / 2)
        {
            return str;
        }

        int num = 0;
        StringBuilder strbuilder = new StringBuilder();
        char[] chars = str.ToArray();
        for (int i = 0; i < chars.Length; i++)
        {
            num += System.Text.Encoding.UTF8.GetBytes(chars[i].ToString()).Length > 1 ? 2 : 1;
            strbuilder.Append(chars[i]);
            // The check runs after appending, so a wide character can push the count one past the
            // limit.
            if (num >= length)
            {
                break;
            }
        }

        string result;
        // Example: length 10 and a 12-letter ASCII string: 10 letters are kept and ".." is
        // appended.
        if (strbuilder.ToString().Length < str.Length)//被截取
        {
            result = strbuilder.Append("..").ToString();
        }
        else
        {
            result = str;
        }

        return result;
    }
    //删除第三方列表里卸载的应用
    private void DeletUnInstalled()
    {
        // Drops any stored third-party ID that no longer matches an installed game.
        if (string.IsNullOrEmpty(getThirdGameID()))
        {
            return;
        }
        string[] ids = getThirdGameID().Split(',');
        for (int i = 0; i < ids.Length; i++)
        {
            if (IsUnInstalled(ids[i]))
            {
                deletThird(ids[i]);
            }

        }
    }
    //保存第三方游戏的ID
    private void saveThirdGameID(string id)
    {
        // The stored form is comma-terminated, as in "12,34,", so each append adds id plus a
        // comma.
        if (!IsHaveId(id))
        {
            var ids = getThirdGameID();
            ids = ids + id + ",";

            PlayerPrefsProxy.Set<string>("Third", ids);
        }
    }
    //删除第三方应用
    private void deletThird(string id)
    {
        var ids = getThirdGameID();
        if (string.IsNullOrEmpty(ids))
        {
            return;
        }
        // Example: "12,34," becomes ",12,34,"; replacing ",12," leaves ",34,", and Substring(1)
        // gives "34,". The added leading comma lets the first ID match.
        ids = ("," + ids).Replace("," + id + ",", ",").Substring(1);

        PlayerPrefsProxy.Set<string>("Third", ids);
    }

    //判断是否有第三方
    private bool IsHaveId(string id)
    {
        // The trailing comma produces an empty last element, which no real ID matches.
        if (string.IsNullOrEmpty(getThirdGameID()))
        {
            return false;
        }
        var ids = getThirdGameID().Split(',');
        for (int i = 0; i < ids.Length; i++)
        {
            if (ids[i] == id)
            {
                return true;
            }
        }
        return false;
    }
    //获取第三方应用的ID     
    private string getThirdGameID()
    {
        return PlayerPrefsProxy.Get<string>("Third");
    }
    //判断第三方应用是否已经卸载
    private bool IsUnInstalled(string id)
    {
        // Only entries with type 1 are compared; the system entries are all created with type 0.
        for (int i = 0; i < mItemList.Count; i++)
        {
            if (mItemList[i].type == 1)
            {
                if (id == mItemList[i].gameId.ToString())
                {
                    return false;
                }
            }

        }
        return true;
    }

    private AndroidJavaObject getAndroidJavaObject()
    {
        // Every Android call in this class is a static call made through the current Unity player
        // activity.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        return jc.GetStatic<AndroidJavaObject>("currentActivity");
    }
}
