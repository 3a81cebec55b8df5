/*
 * Game service without Java: table and panorama detail requests raise NGUI broadcasts chosen from
 * the arguments, the game status is always 0, and the other requests do nothing.
 */
using UnityEngine;

namespace ralrarex.Panorama.Services.Windows
{
    public class WindowsGameService : WindowsServiceBase, IGameService
    {
        public WindowsGameService()
        {
        }

        //获取表格数据：jsonData,取决于resType，index，pageIndex
        public bool GetTableData(int resType, int index, int pageIndex)
        {
            // resType is checked before index: resType 3 and 2 choose the picture and game
            // broadcasts. Otherwise index 2 and 1 choose panorama download and live, and any other
            // value the plain panorama broadcast; e.g. resType 1, index 2 gives
            // TestForLoadingPanoramaDownloadTableData. pageIndex does not affect the choice.
            if (resType == 3)
            {
                NGUITools.Broadcast("TestForLoadingPictureTableData");
            }
            else if (resType == 2)
            {
                NGUITools.Broadcast("TestForLoadingGameTableData");
            }
            else if (index == 2)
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

            // Always reports success.
            return true;

        }

        //获取游戏状态
        public int GetGameStatus(string packageName, string downloadUrl, string title)
        {
            return 0;
        }

        /*
         * 游戏详细页：获取游戏详细信息的json数据，取决于参数游戏id（gamesid）
         * "gamesid":"",
         = "gamesname":""，游戏名称
         = "gamesdescription":"",游戏描述
         = "width":"",长
         = "height":"",宽
         = "filesize":"",文件尺寸
         = "controllertype":"",控制器类型
         = "downloadurl":"",下载路径
         = "activity":"",
         = "gamesimage":"",图片 
         = "addtime":"",添加时间
         = "downloadcount":"",下载量
         = "presentationmode":""，展现模式
        */
        public void GetGameDetailData(int gamesid)
        {
        }


        /// <summary>
        /// 游戏桌面 
        ///
        ///*
        /// "data":{
        ///     "games":[
        ///         {},{},{} 
        ///     ],
        ///     "recommendation":[
        ///         {},{},{} 
        ///     ],
        ///      "history":[
        ///         {},{},{} 
        ///     ]
        ///
        /// }
        /// </summary>
        public void GetGameDesktopList()
        {
           
        }


        /// <summary>
        /// 获取全景演示视频详情界面
        /// 传String封装post参数
        /// </summary>
        public void GetPanoramaDetail(int id)
        {
            // Raises the same broadcast whatever the id.
            NGUITools.Broadcast("TestforLoadPanoramaDetail");
        }

    }
}
