/*
 * Desktop side of the game service interface. Game lists for most indexes and game details are
 * still fetched through GameRequestInterface. Picture, panorama and some game tables are answered
 * by NGUI broadcasts of test messages, which scene objects handle to load data.
 */
using UnityEngine;
using ralrarex;

namespace ralrarex.game
{
    /// <summary>
    /// 游戏服务端获取导航页面的数据
    /// </summary>
    public class WindowsGameService : WindowsServiceBase, IGameService
    {
        public WindowsGameService()
        {
        }
        /// <summary>
        /// Routes by type. Type 3 broadcasts the picture test. Type 2 broadcasts the game test for
        /// index 5 and fetches real JSON for any other index. Every other type broadcasts a
        /// panorama test chosen by index: 2, 1, or anything else. Always returns true.
        /// </summary>
        public bool GetTableData( int resType, int index,int pageIndex)
        {
            if (resType == 3)//pic
            {
                NGUITools.Broadcast("TestForLoadingPictureTableData");
            }
            else if (resType == 2)//game
            {
                if (index == 5)
                {
                    NGUITools.Broadcast("TestForLoadingGameTableData");
                }
                else
                {
                    GameRequestInterface.Instance.LoadJsonDataForUnity(resType, index, pageIndex);
                }
            }
            else
            {
                if (index == 2)
                {
                    NGUITools.Broadcast("TestForLoadingPanoramaDownloadTableData");
                }
                else if (index == 1)
                {
                    NGUITools.Broadcast("TestForLoadingPanoramaLiveTableData");
                }
                else
                {
                    NGUITools.Broadcast("TestForLoadingPanoramaTableData");
                }
            }

            return true;
        }

        /// <summary>
        /// No install check here, so every game reads as status 0.
        /// </summary>
        public int GetGameStatus( string packageName, string downloadUrl,string title)
        {
            return 0;
        }
        public void GetGameDetailData( long gamesid)
        {
            GameRequestInterface.Instance.LoadResourceDetail(gamesid);
        }

        public void GetGameDesktopList( )
        {
        }

        public void GetPanoramaDetail(int id)
        {
            // The id is not used; every call broadcasts the same test message.
            NGUITools.Broadcast("TestforLoadPanoramaDetail");
        }
    }
}
