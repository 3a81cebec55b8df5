using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace ralrarex.localvideo
{
    /// <summary>
    /// The local video list: the title bar and the paged grid. The Android side gives the videos grouped by folder;
    /// the folder view lists the folders, the file view every video.
    /// </summary>
    public class LocalList : WinBase
    {
        static LocalList _instance;
        public static LocalList Instance
        {
            get
            {
                return _instance;
            }
        }

        public TitleWin _TitleWin;
        public LocalVideoPageManager _PageManager;

        public bool isInFolder = false;

        private List<object> _rootDatas = new List<object>();

        void Awake()
        {
            _instance = this;
            _PageManager.ItemSelected = OnItemSelected;
        }

        void Start()
        {
            Init();
            AndroidJavaObject currentActivity = AndroidActivity.Current();
            bool isFolder = currentActivity.CallStatic<bool>("isLocalVideoViewMode", new object[0]);
            string json = currentActivity.CallStatic<string>("getLocalVideoList");

            JsonData folders = JsonMapper.ToObject(string.IsNullOrEmpty(json) ? "[]" : json);
            for (int i = 0; i < folders.Count; i++)
            {
                LocalVideoData folder = new LocalVideoData();
                folder.Parse(folders[i]);
                if (isFolder || !folder.IsFolder)
                {
                    _rootDatas.Add(folder);
                }
                else
                {
                    _rootDatas.AddRange(folder.videos);
                }
            }
            _PageManager.SetDatas(_rootDatas);
        }

        private void OnItemSelected(LocalVideoData data)
        {
            if (data.IsFolder)
            {
                isInFolder = true;
                _PageManager.SetDatas(data.videos);
                return;
            }

            // 从列表播放，退出播放时回到列表
            LocalVideoJumpLogic.VideoPlayType = VideoPlayType.Local;
            if (data.panoramaType > 0)
            {
                LocalVideo.Instance._PanoPlayer.StartLocalPlay(data.path, data.name, data.is3d == "1", data.size);
                LocalVideo.Instance.WinType = LocalVideo.WINDOW_TYPE.video_player;
            }
            else
            {
                LocalVideo.Instance.WinType = LocalVideo.WINDOW_TYPE.video_player;
                LocalVideo.Instance._VideoPlayer.StartLocalPlay(data.path, data.name, data.is3d, data.size);
            }
        }

        /// <summary>
        /// Leaves the folder; at the top, a click on Back goes the title bar's way back, and the Back key moves the
        /// focus from the grid up to the title bar.
        /// </summary>
        public void OnBackBtn(bool isClick)
        {
            if (isInFolder)
            {
                isInFolder = false;
                _PageManager.SetDatas(_rootDatas);
            }
            else if (isClick)
            {
                _TitleWin.OnBackButtonClick();
            }
            else
            {
                _PageManager.IsSelected = false;
                _TitleWin.IsSelected = true;
            }
        }

        /// <summary>
        /// The grid swallows Back (LocalVideoPageManager), so Back while it has the focus is handled here.
        /// </summary>
        public override bool OnBackButtonClick()
        {
            if (canDoEvent && _PageManager.canDoEvent)
            {
                OnBackBtn(false);
                return true;
            }
            return base.OnBackButtonClick();
        }
    }
}
