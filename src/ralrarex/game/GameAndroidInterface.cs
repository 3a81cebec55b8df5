using System;
using UnityEngine;

namespace ralrarex.game
{
    /// <summary>
    /// 游戏数据的接收者：GameRequestInterface转来的列表和详情JSON，Android端用
    /// UnitySendMessage("GameAndroidInterface", 方法名, 文本)送来的"我的游戏"列表和网络状态
    /// </summary>
    public class GameAndroidInterface : MonoBehaviour
    {
        private static GameAndroidInterface _instance;

        /// <summary>
        /// Made on first use in the current scene, under the name the Android side sends to.
        /// </summary>
        public static GameAndroidInterface Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameObject("GameAndroidInterface").AddComponent<GameAndroidInterface>();
                }
                return _instance;
            }
        }

        public Action<GameData> OnListDataCallBack;
        public Action<string> OnGameDetailCallBack;
        public Action<NetworkStatus> NetworkStatusChangedCallback;

        //列表数据，Android端的"我的游戏"自带index
        public void loadJSONObjectData(string json)
        {
            loadJSONObjectData(json, null);
        }

        /// <summary>
        /// An empty text is passed on as a null list (the network failed).
        /// </summary>
        public void loadJSONObjectData(string json, int? index)
        {
            if (OnListDataCallBack != null)
            {
                OnListDataCallBack(string.IsNullOrEmpty(json) ? null : new GameData(json, index));
            }
        }

        //游戏详情，空串表示没有取到
        public void GameDesktopDetailObjectData(string json)
        {
            if (OnGameDetailCallBack != null)
            {
                OnGameDetailCallBack(json);
            }
        }

        //网络状态变化，文本为NetworkStatus的数值
        public void NetworkStatusChanged(string status)
        {
            if (NetworkStatusChangedCallback != null)
            {
                NetworkStatusChangedCallback((NetworkStatus)int.Parse(status));
            }
        }
    }
}
