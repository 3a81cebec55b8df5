/*
 * Passes table, game and panorama detail requests to static Java methods on the current activity,
 * logging each request.
 */
using UnityEngine;

namespace ralrarex.Panorama.Services.Android
{
    public class AndroidGameService : AndroidServiceBase, IGameService
    {
        public AndroidGameService()
        {
        }

        //获取表格数据：jsonData,取决于resType，index，pageIndex
        public bool GetTableData(int resType, int index, int pageIndex)
        {
            DebugHelper.Log(string.Format("GetTableData,  resType:{0}, index:{1}, pageIndex:{2}",resType,index,pageIndex));
           // Returns Java's boolean; the table data itself is not returned by this method.
           return Java.CallStatic<bool>("loadJsonDataForUnity", resType, index, pageIndex);
        }

        //获取游戏状态
        public int GetGameStatus(string packageName, string downloadUrl, string title)
        {
            DebugHelper.Log(string.Format("GetGameStatus: packageName:{0}, url:{1}, title:{2}", packageName, downloadUrl, title));
            // Java's integer status is logged and returned unchanged.
            var status = Java.CallStatic<int>("checkGameForUnity", packageName, downloadUrl, title);
            DebugHelper.Log("game status:" + status);
            return status;
        }

        /*
         * 游戏详细页：获取游戏详细信息的json数据，取决于参数游戏id（gamesid）
         *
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
            DebugHelper.Log("GetGameDetailData: " +gamesid);
            // Nothing is returned to the caller; the detail data described above is not passed
            // back by this method.
            Java.CallStatic("getGameDetail", gamesid);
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
            DebugHelper.Log("GetGameDesktopList request");
            // Only sends the request; the desktop list is not returned here.
            Java.CallStatic("getGameDesktopList");
        }


        /// <summary>
        /// 获取全景演示视频详情界面
        /// 传String封装post参数
        /// </summary>
        public void GetPanoramaDetail(int id)
        {
            DebugHelper.Log("get panorama detail:"+id);
            // Only sends the id; the detail data is not returned here.
            Java.CallStatic("getResourceDetail", id);
        }
    }
}
