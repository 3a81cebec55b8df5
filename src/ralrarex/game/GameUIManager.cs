/*
 * Coordinates the game page's list, detail and preview windows. Awake routes list data from the
 * Android bridge to the table window. Start registers the three windows with the base manager and
 * shows the table. Each Show method hides the current window and opens the next, passing along the
 * window it came from. The public flags here are shared with panels such as GameTitlePanel to
 * track first entry and back navigation.
 */
using UnityEngine;
using LitJson;

namespace ralrarex.game
{
    /// <summary>
    /// 娓告垙椤甸潰UI绠＄悊鑰咃紝绠＄悊閮ㄥ垎涓昏鍖呮嫭锛
    /// 1.闈㈡澘涔嬮棿鐨勮烦杞紱
    /// 2.绉虫搳鎸夐敭鐨勪簨浠跺拷鐣ワ紱
    /// 3.娓告垙涓嬭浇鐨勫洖璋冿紱
    /// 4.WindowManagerBase鐨勮仛鐒﹀寲鍛戒护锛
    /// </summary>
    public class GameUIManager : WindowManagerBase
    {
        public GameTableWindow TableWindow;
        public GameDetailWindow DetailWindow;
        public DetailPreview PreviewWindow;

        private static GameUIManager _instance;

        [HideInInspector]
        public bool IsBackFromVertical;
        [HideInInspector]
        public bool isMyGameToDetail;
        [HideInInspector]
        public bool isMyGameDetailToPause = false;
        [HideInInspector]
        public bool IsFristEnterTable = true;

        /// <summary>
        /// Returns the cached instance if there is one; otherwise it finds one in the scene, or
        /// else creates a new GameObject carrying the component.
        /// </summary>
        public static GameUIManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType(typeof(GameUIManager)) as GameUIManager;
                    if (_instance == null)
                    {
                        var go = new GameObject("GameUIManager");
                        _instance = go.AddComponent<GameUIManager>();
                    }
                }
                return _instance;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // Hooked in Awake, before Start registers the windows.
            GameAndroidInterface.Instance.OnListDataCallBack = OnListDataCallBack;
        }

        void OnListDataCallBack(GameData gameData)
        {
            TableWindow.OnListDataCallBack(gameData);
        }

        protected override void Start()
        {
            AddWindow(TableWindow);
            AddWindow(DetailWindow);
            AddWindow(PreviewWindow);
            TableWindow.Show(false);
        }

        /// <summary>
        /// 鏄剧ず or 闅愯棌 娓告垙椤甸潰<
        /// </summary>
        /// <param name="show">should show</param>
        public void ShowTableWindow(bool show)
        {
            if (show)
                TableWindow.Show();
            else
                TableWindow.Hide();
        }

        /// <summary>
        /// 鏄剧ず娓告垙璇︽儏椤甸潰
        /// </summary>
        public void ShowDetailWindow(GameItemData data)
        {
            // A null item only shows a network prompt, and the table stays open.
            if(data==null)
            {
                MessageBox.ShowPromptMessage("网络不给力，请稍后再试~");
                return;
            }
            TableWindow.Hide();
            DetailWindow.Show(TableWindow, data);
        }

        /// <summary>
        /// 鏄剧ず棰勮椤甸潰
        /// </summary>
        public void ShowPreviewWindow(int ind, GameDetailData data)
        {
            // Same guard as ShowDetailWindow. ind is passed to the preview unchanged.
            if (data == null)
            {
                MessageBox.ShowPromptMessage("网络不给力，请稍后再试~");
                return;
            }
            DetailWindow.Hide();
            PreviewWindow.ShowPreviewWindow(DetailWindow, ind, data);
        }

        /// <summary>
        /// 娓告垙棰勮椤甸潰杩斿洖鍒</summary>
        public void OnPreviewBackToDetail()
        {
            // Hands back-navigation entirely to the detail window.
            DetailWindow.OnBackFromPreviewWindow();
        }
    }
}
