/*
 * Android side of the game service interface. Table, detail, status, desktop-list and panorama
 * requests go either to GameRequestInterface, which fetches JSON inside Unity, or to static Java
 * methods reached through the Java helper. GetGameStatus returns the Java result, and GetTableData
 * returns the Java result or true. Every other call returns nothing, and any data it produces
 * arrives later through other interfaces.
 */
using UnityEngine;

namespace ralrarex.game
{
    public class AndroidGameService : AndroidServiceBase,IGameService
    {

        public AndroidGameService()
        {
        }

        /// <summary>
        /// Only the first page (index 0) is loaded inside Unity, and that path always reports true.
        /// Any other index goes to the Java side, and its boolean is returned as is.
        /// </summary>
        public bool GetTableData( int resType, int index,int pageIndex)
        {
            if (index == 0)
            {
                GameRequestInterface.Instance.LoadJsonDataForUnity(resType, index, pageIndex);
                return true;
            }
            else
            {
                DebugHelper.Log(string.Format( "GetTableData,  resType:{0}, index:{1}, pageIndex:{2}", resType,index,pageIndex));
                return Java.CallStatic<bool>("loadJsonDataForUnity", resType, index, pageIndex);
            }
        }
        /// <summary>
        /// 获取对应的游戏状态
        /// </summary>
        /// <param name="packageName"></param>
        /// <param name="downloadUrl"></param>
        /// <param name="title"></param>
        /// <returns>
        /// <list type="number">
        /// <item>未下载：0</item>
        /// <item>已下载以后安装：1</item>
        /// <item>已安装并可以打开：2</item>
        /// <item>已安装并可以打开（但可打开的应用检测存在bug,会把正常打开的游戏也检测为不可打开，因此暂不使用）：3</item>
        /// </list>
        /// </returns>
        public int GetGameStatus( string packageName, string downloadUrl, string title)
        {
            DebugHelper.Log(string.Format("GetGameStatus: packageName:{0}, url:{1}, title:{2}", packageName, downloadUrl, title));
            // The whole status decision is made on the Java side. This method only logs and passes
            // the code through.
            int status = Java.CallStatic<int>("checkGameForUnity", packageName, downloadUrl, title);
            DebugHelper.Log("game status:" + status);
            return status;
        }

        public void GetGameDetailData( long gamesid)
        {
            DebugHelper.Log("GetGameDetailData: " + gamesid);
            // Details are fetched inside Unity, not through Java. The JSON reaches
            // GameAndroidInterface later, through GameRequestInterface's callback.
            GameRequestInterface.Instance.LoadResourceDetail(gamesid);

        }

        public void GetGameDesktopList( )
        {
            DebugHelper.Log("GetGameDesktopList request");
            Java.CallStatic("getGameDesktopList");
        }

        public void GetPanoramaDetail(int id)
        {
            DebugHelper.Log("get panorama detail:"+id);
            Java.CallStatic("getResourceDetail", id);
        }
    }
}
