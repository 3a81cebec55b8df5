/*
 * Parses one entry of the local video list from LitJson data, and a folder entry recurses into its
 * "videos" array, so folders may nest to any depth.
 */
using System.Collections.Generic;
using LitJson;

namespace ralrarex.localvideo
{
    /// <summary>
    /// 本地视频列表的一项：文件夹(带其中的视频)或视频
    /// </summary>
    public class LocalVideoData
    {
        public string name;
        public string path;
        /// <summary>
        /// Stays "0" when the entry has no "size" key; is3d does the same.
        /// </summary>
        public string size = "0";
        public string is3d = "0";
        /// <summary>
        /// 全景类型，大于0为全景视频
        /// </summary>
        public int panoramaType;
        /// <summary>
        /// 文件夹中的视频；视频为null
        /// </summary>
        public List<object> videos;

        public bool IsFolder
        {
            get
            {
                // A folder with an empty "videos" array still counts as a folder, because the list
                // exists even with no items in it.
                return videos != null;
            }
        }

        /// <summary>
        /// A folder is an entry with a "videos" array; a video may give "size", "is3d" and "panorama".
        /// </summary>
        public void Parse(JsonData data)
        {
            name = data["name"].ToString();
            path = data["path"].ToString();
            if (data.ContainsKey("size"))
            {
                size = data["size"].ToString();
            }
            if (data.ContainsKey("is3d"))
            {
                is3d = data["is3d"].ToString();
            }
            if (data.ContainsKey("panorama"))
            {
                // A value that is not a whole number makes int.Parse throw, and an entry without
                // "panorama" keeps 0, which is not panoramic.
                panoramaType = int.Parse(data["panorama"].ToString());
            }
            if (data.ContainsKey("videos"))
            {
                videos = new List<object>();
                for (int i = 0; i < data["videos"].Count; i++)
                {
                    LocalVideoData video = new LocalVideoData();
                    // Each child entry is parsed by the same method.
                    video.Parse(data["videos"][i]);
                    videos.Add(video);
                }
            }
        }
    }
}
