using System;
using LitJson;
using UnityEngine;

namespace ralrarex.flyscreen {
    /// <summary>
    /// 飞屏列表的一项：PC共享的文件夹或视频
    /// </summary>
    public class FlyContentData {
        public string name;
        /// <summary>
        /// 播放地址
        /// </summary>
        public string path;
        /// <summary>
        /// forwardDir用的目录标识
        /// </summary>
        public string uri;
        /// <summary>
        /// "True"为文件夹
        /// </summary>
        public string bDir;
        string pic;

        /// <summary>
        /// One element of the "flyScreenContent" array. A key that is missing, or an element that
        /// is not an object, leaves the field empty.
        /// </summary>
        public void Parse(JsonData item) {
            name = DataUtil.JsonToString(item, "name");
            path = DataUtil.JsonToString(item, "path");
            uri = DataUtil.JsonToString(item, "uri");
            bDir = DataUtil.JsonToString(item, "bDir");
            pic = DataUtil.JsonToString(item, "pic");
        }

        /// <summary>
        /// 缩略图：先查缓存，没有则下载；没有缩略图或下载失败回调null
        /// </summary>
        public void CachePic(Action<Texture> done) {
            if (string.IsNullOrEmpty(pic)) {
                done(null);
                return;
            }
            FileCacheManager.LoadAndSave(pic, done);
        }
    }
}
