using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 基础视频对象（存储一个专辑和播放历史）
/// </summary>
public class OnlineVideo
{
    /// <summary>
    /// 视频ID
    /// </summary>
    public int Id { private set; get; }

    /// <summary>
    /// 视频名称
    /// </summary>
    public string Name { private set; get; }

    /// <summary>
    /// 视频图片URL
    /// </summary>
    public string PictureUrl { private set; get; }

    /// <summary>
    /// 最后播放时间(单位：s)
    /// </summary>
    public int LastPlayDate;

    /// <summary>
    /// 最后播放集数，序列号
    /// </summary>
    public int LastIndex;

    /// <summary>
    /// 最后播放进度(单位：s)
    /// </summary>
    public int LastPlayTime;

    // 视频分类ID
    public int TypeID;

    // 集数
    public int Total;

    // 播放时长
    public int VideoDuration;

    // 是3D
    public int m_Is3D;

    // 位置
    public int m_Index;

    // 视频类型：0表示点播，1直播 2融合直播植入点播 3 融合点播
    public int ItemType;

    // 视频状态：0无信号，1有信号，2未开始，3播放完毕
    public int ItemStatus;

    // 视频3D或者2D播放地址
    public string PlayURL;
    

    /// <summary>
    /// read a online video data
    /// </summary>
    /// <param name="data"></param>
    public void ReadOnlineVideo(JsonData data)
    {
        // Reads one catalogue or history entry. DataUtil helpers do the lookups, so this entry
        // point, unlike the Int32.Parse readers below, leaves absent keys to DataUtil's handling.
        // ItemType 0 marks it as on-demand.
        Id = DataUtil.JsonToInt(data, "movie_id");
        Name = DataUtil.JsonToString(data, "movie_title");
        PictureUrl = DataUtil.JsonToString(data, "movie_img");
        LastPlayDate = DataUtil.JsonToInt(data, "lastPlayDate");
        LastPlayTime = DataUtil.JsonToInt(data, "lastPlaytime");
        LastIndex = DataUtil.JsonToInt(data, "lastIndex");
        VideoDuration = DataUtil.JsonToInt(data, "video_duration");
        TypeID = DataUtil.JsonToInt(data, "typeid");
        Total = DataUtil.JsonToInt(data, "total");
        m_Is3D = DataUtil.JsonToInt(data, "is_3d");
        ItemType = 0;
    }

    /// <summary>
    /// read a VoiceSearch video data
    /// </summary>
    /// <param name="data"></param>
    public void ReadVoiceSearch(JsonData data)
    {
        // Voice search results use different key names from the catalogue ("movieid", "title",
        // "hpic"). Id, Name and PictureUrl are read directly, so a missing key here throws instead
        // of falling back.
        Id = Int32.Parse(data["movieid"].ToString());
        Name = data["title"].ToString();;
        PictureUrl = data["hpic"].ToString();;
        m_Is3D = DataUtil.JsonToInt(data, "3d");
        ItemType = 0;
    }

    public void ReadOnlineVideo_U(JsonData data)
    {
        // Same key set as ReadVoiceSearch but read through DataUtil, and it also takes duration
        // and type id.
        Id = DataUtil.JsonToInt(data, "movieid");
        Name = DataUtil.JsonToString(data, "title");
        PictureUrl = DataUtil.JsonToString(data, "hpic");
        VideoDuration = DataUtil.JsonToInt(data, "duration");
        TypeID = DataUtil.JsonToInt(data, "typeid");
        m_Is3D = DataUtil.JsonToInt(data, "3d");
        ItemType = 0;
    }

    /// <summary>
    /// Parses a live room from raw JSON. It is always marked as 2D (m_Is3D 0) and live (ItemType
    /// 1), and ItemStatus comes straight from room_status.
    /// </summary>
    public void ReadLiveInfo(string json)
    {
        JsonData data = LitJson.JsonMapper.ToObject(json);
        Id = Int32.Parse(data["room_id"].ToString());
        Name = data["room_name"].ToString();
        PictureUrl = data["room_horizontal_pic"].ToString();     
        ItemStatus = Int32.Parse(data["room_status"].ToString());
        m_Is3D = 0;
        ItemType = 1;
    }

    /// <summary>
    /// Partner live room. ItemStatus only ever ends up 1 (on air) or 3 (finished), never 0 or 2.
    /// </summary>
    public void ReadPartnerLiveInfo(JsonData data)
    {
        Id = Int32.Parse(data["room_id"].ToString());
        Name = data["room_name"].ToString();
        PictureUrl = data["room_image"].ToString();
        int iLiveStatus = Int32.Parse(data["live_status"].ToString());
        string strBfStatus = "0";	//摆放状态 0下架，1上架
        // room_bf_status may be absent or sent as the text "null". Both cases, like an empty
        // value, count as 0 (taken down).
        if (data.ContainsKey("room_bf_status") && data["room_bf_status"] != null)
        {
            strBfStatus = data["room_bf_status"].ToString();
        }
        if (string.IsNullOrEmpty(strBfStatus) || strBfStatus.Equals("null"))
        {
            strBfStatus = "0";
        }
        int iBfStatus = Int32.Parse(strBfStatus);
        //摆放状态为下架
        if (iLiveStatus == 0 || iBfStatus == 0)
        {
            iLiveStatus = 3;
        }
        else
        {
            iLiveStatus = 1;
        }
        ItemStatus = iLiveStatus;

        //3D url 地址
        string strURL = data["3d_stream_url"].ToString();
        m_Is3D = 1;
        if (string.IsNullOrEmpty(strURL))
        {
            strURL = data["normal_stream_url"].ToString();
            m_Is3D = 0;
        }
        PlayURL = strURL;
        // ItemType 2 is the fused live entry, per the ItemType codes above.
        ItemType = 2;
    }

    /// <summary>
    /// Partner on-demand video. It uses the same 3D-first URL choice as partner live, with ItemType
    /// 3.
    /// </summary>
    public void ReadPartnerVideoInfo(JsonData data)
    {
        Id = Int32.Parse(data["video_id"].ToString());
        Name = data["video_title"].ToString();
        PictureUrl = data["video_image"].ToString();
        //3D url 地址
        string strURL = data["3d_video_url"].ToString();
        m_Is3D = 1;
        if (string.IsNullOrEmpty(strURL))
        {
            strURL = data["normal_video_url"].ToString();
            m_Is3D = 0;
        }
        PlayURL = strURL;
        ItemType = 3;
    }

    /// <summary>
    /// Copies this item into the shape the live player takes. Any nonzero m_Is3D counts as 3D, and
    /// VideoName is left empty.
    /// </summary>
    public LiveSteamInfo ParseLiveSteam()
    {
        LiveSteamInfo info = new LiveSteamInfo();
        info.RoomId = Id;
        info.RoomName = Name;
        info.RoomStatus = ItemStatus;
        info.Is3D = (m_Is3D == 0) ? false : true;
        info.SteamUrl = PlayURL;
        info.VideoName = string.Empty;
        return info;
    }

    /// <summary>
    /// Wraps a single-URL item as a detail with one album holding one video, so it can go through
    /// the normal episode-based play path. Start and End "0" mean no trimming.
    /// </summary>
    public OnlineVideoDetail ParseVideoDetail()
    {
        OnlineVideoDetail detail = new OnlineVideoDetail();
        detail.Id = Id;
        detail.PlayUrl = PlayURL;
        detail.Total = 1;
        detail.Name = Name;
        detail.Is3D = (byte)m_Is3D;
        detail.Albums = new List<AlbumData>();
        AlbumData albumData = new AlbumData();
        const int setCount = 1;
        albumData.SetCount = setCount;
        albumData.VideoDatas = new List<VideosData>();
        VideosData videosData = new VideosData();
        videosData.Id = Id;
        videosData.PlayUrl = PlayURL;
        albumData.HdType = string.Empty;
        videosData.Title = Name;
        videosData.Start = "0";
        videosData.End = "0";
        albumData.VideoDatas.Add(videosData);
        detail.Albums.Add(albumData);
        return detail;
    }


    public OnlineVideo PruduceTestData(int type)
    {
        Id = 1;
        TypeID = type;
        return this;
    }

	 public OnlineVideo PruduceSimulationData()
    {
        Id = 1;
        Name = "飞虎队";
        PictureUrl = string.Empty;
        // Last played exactly one day before now: 60*60*24 = 86400 seconds.
        LastPlayDate = DateUtil.NowSec - 60 * 60 * 24;
        LastPlayTime = 50;
        LastIndex = 5;
        TypeID = 1;
        m_Is3D = 1;
        return this;
    }
}

public class OnlineVideoListData
{
    public int CurPage;

    public OnlineVideoListData()
    {
        
    }

    /// <summary>
    /// Throws if "index", "total" or "cache" is missing or cannot be parsed. Boolean.Parse accepts
    /// only "True" or "False", in any letter case.
    /// </summary>
    public OnlineVideoListData(string json)
    {
        JsonData data = LitJson.JsonMapper.ToObject(json);

        Index = Int32.Parse(data["index"].ToString());
        TotalNumber = Int32.Parse(data["total"].ToString());
        IsCache = Boolean.Parse(data["cache"].ToString());

        Debug.Log(string.Format("online video call back, index:{0}, number:{1}", Index, TotalNumber));

        JsonData list = data["data"];
        // Catalogue pages never fill JointVideos, so consumers go by Videos.
        JointVideos = null;
        Videos = new List<OnlineVideo>();

        // A "data" value that is not an array is ignored, which leaves Videos empty rather than
        // null.
        if (list != null && !String.IsNullOrEmpty(list.ToString()) && list.IsArray)
        {
            for (int i = 0; i < list.Count; ++i)
            {
                OnlineVideo video = new OnlineVideo();

                // Each item remembers which list it came from, so a return to the list panel can
                // restore the position.
                video.m_Index = Index;
                video.ReadOnlineVideo(list[i]);

                Videos.Add(video);
            }
        }
    }

    /// <summary>
    /// key(list index) when return to list panel
    /// </summary>
    public int Index { get; set; }

    /// <summary>
    /// total number of videos
    /// </summary>
    public int TotalNumber { get; set; }

    /// <summary>
    /// whether data is get from cache
    /// </summary>
    public bool IsCache { get; set; }

    /// <summary>
    /// id of joint videos, if this value is set, ignore other values
    /// </summary>
    public List<OnlineVideo> JointVideos { get; set; }

    /// <summary>
    /// id of video
    /// </summary>
    public List<OnlineVideo> Videos { get; set; }
}

public class OnlineVideoDetail
{
    public OnlineVideoDetail()
    {
        
    }

    /// <summary>
    /// video name
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// clear version(320 * 240) Url
    /// </summary>
    public string PictureUrl { get; set; }

    /// <summary>
    /// hd version url
    /// </summary>
    public string HPictureUrl { get; set; }

    /// <summary>
    /// 播放URL！ 播放时候的URL地址 videos[0]的地地址
    /// </summary>
    public string PlayUrl { get; set; }

    /// <summary>
    /// 最高可播画质
    /// </summary>
    public string HdType { get; set; }

    /// <summary>
    /// 导演
    /// </summary>
    public string Directors { get; set; }

    /// <summary>
    /// 编剧
    /// </summary>
    public string Writers { get; set; }

    /// <summary>
    /// 演员
    /// </summary>
    public string Actors { get; set; }

    /// <summary>
    /// video category
    /// </summary>
    public string Category { get; set; }

    /// <summary>
    /// video play time, normally like 2013-02-05
    /// </summary>
    public string PlayTime { get; set; }

    /// <summary>
    /// to tell the viewers which set it is
    /// </summary>
    public string UpdateBrief { get; set; }

    /// <summary>
    /// introductions about the video
    /// </summary>
    public string Description { get; set; }

    /// <summary>
    /// latest set
    /// </summary>
    public string LastestSet { get; set; }

    /// <summary>
    /// id of type, used when returning to first level type list
    /// </summary>
    public int TypeId { get; set; }

    /// <summary>
    /// video id
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// cooperator id, used to qurlty whether a app can edit video
    /// </summary>
    public int CoopId { get; set; }

    /// <summary>
    /// video duration in seconds
    /// </summary>
    public int Duration { get; set; }

    /// <summary>
    /// if a video have more than one drm version, this seqno can used to identify which version is playing
    /// </summary>
    public int SeqNo { get; set; }

    /// <summary>
    /// 播放时间
    /// </summary>
    public int PlayDate { get; set; }

    /// <summary>
    /// last play progress time stamp in seconds
    /// </summary>
    public int LastPlayTime { get; set; }

    /// <summary>
    /// last play video index
    /// </summary>
    public int LastIndex { get; set; }

    /// <summary>
    /// 电影集数
    /// </summary>
    public int Total { get; set; }

    /// <summary>
    /// 是否是预约 0，不是预约；1是预约
    /// </summary>
    public int IsYu { get; set; }

    /// <summary>
    /// video score, 8.4 for example
    /// </summary>
    public string Score { get; set; }

    /// <summary>
    /// if a video is finished
    /// </summary>
    public byte Finish { get; set; }

    /// <summary>
    /// the max hd type value of the video
    /// </summary>
    public int MaxHdType { get; set; }

    /// <summary>
    /// if it is a 3d video
    /// </summary>
    public byte Is3D { get; set; }

    /// <summary>
    /// video topic
    /// </summary>
    public string Topic { get; set; }

    /// <summary>
    /// 地域
    /// </summary>
    public string Area { get; set; }

    /// <summary>
    /// 视频源ID
    /// </summary>
    public int SourceId { get; set; }

    /// <summary>
    /// if a movie contain more than one albums, this list contain all album info
    /// </summary>
    public List<AlbumData> Albums { get; set; }

    /// <summary>
    /// 当前片源分辨率集合 原xml和json里面都没有这个
    /// </summary>
    public List<string> QualitySet = new List<string>();

    /// <summary>
    /// parse detail info from scan movie
    /// </summary>
    /// <param name="json"></param>
    public void ReadScanDetail(string json)
    {

        // An empty string leaves every field unchanged. That includes QualitySet, which then stays
        // the empty list from initialisation.
        if (string.IsNullOrEmpty(json))
        {
            return;
        }
        JsonData jsonObj = LitJson.JsonMapper.ToObject(json);
        TypeId = Int32.Parse(jsonObj["typeid"].ToString());
        // Total comes from "maxloc", not from the number of entries in mMovieInfos.
        Total = Int32.Parse(jsonObj["maxloc"].ToString());
        Name = jsonObj["albumName"].ToString();

        Albums = new List<AlbumData>();
        AlbumData album = new AlbumData();

        string qualityFlag = "0";

        // All entries go into one album. Its SetCount equals the entry count, so zero entries give
        // an empty album.
        JsonData mMovieInfos = jsonObj["mMovieInfos"];
        int count = mMovieInfos.Count;
        album.SetCount = count;
        album.VideoDatas = new List<VideosData>();

        for (int i = 0; i < count; ++i)
        {
            VideosData videosData = new VideosData();
            JsonData video = mMovieInfos[i];
            videosData.Id = Int32.Parse(video["vid"].ToString());
            // The "iid" value is stored as the play URL. The player receives it in place of an
            // address.
            videosData.PlayUrl = video["iid"].ToString();
            // Only the first entry supplies the movie-wide fields: 3D flag, quality flags, clarity
            // and movie id. Later entries are assumed to match.
            if (i == 0)
            {
                Is3D = Byte.Parse(video["is3D"].ToString());
                qualityFlag = video["definition"].ToString();
                string hdType = video["clarity"].ToString();
                // Strips trailing 'P' or 'p' so clarity reads like the numeric hdtype elsewhere.
                // Example: "1080P" becomes "1080".
                album.HdType = hdType.TrimEnd("Pp".ToCharArray());
                Id = Int32.Parse(video["movieid"].ToString());
            }

            videosData.Title = Name;
            videosData.Start = "0";
            videosData.End = "0";

            album.VideoDatas.Add(videosData);
        }
        Albums.Add(album);
        // Parsed after the loop. With no entries the flag stays "0", which yields no qualities.
        QualitySet = ReadQualityFlag(qualityFlag);
    }

    /// <summary>
    /// Bits 0 to 3 of a hex string map to 240, 480, 720 and 1080, lowest bit first. Example: "B" =
    /// 1011b gives 240, 480 and 1080. Higher bits are ignored, and text that is not hex throws.
    /// </summary>
    private List<string> ReadQualityFlag(string flag)
    {
        List<string> qualities = new List<string>();
        if (string.IsNullOrEmpty(flag))
        {
            return qualities;
        }
        //16进制解析
        int mark = Int32.Parse(flag, System.Globalization.NumberStyles.HexNumber);
        if (CheckFlag(mark, 0)) qualities.Add("240");
        if (CheckFlag(mark, 1)) qualities.Add("480");
        if (CheckFlag(mark, 2)) qualities.Add("720");
        if (CheckFlag(mark, 3)) qualities.Add("1080");
        return qualities;
    }

    private bool CheckFlag(int mark, int flag)
    {
        int flagValue = 1 << flag;
        return ((mark & flagValue) == 0) ? false : true;
    }

    /// <summary>
    /// parse json to read songbar android detail
    /// </summary>
    /// <param name="json"></param>
    public void ReadSongbarAndroid(string json)
    {
        // Builds a one-video detail from a live stream payload. It uses the same 3D-first URL
        // choice as the live readers.
        JsonData data = LitJson.JsonMapper.ToObject(json);
        Total = 1;
        Name = data["video_title"].ToString(); ;
        Id = Int32.Parse(data["video_id"].ToString());
        //3D url 地址
        string strURL = data["3d_stream_url"].ToString();
        Is3D = 1;
        if (string.IsNullOrEmpty(strURL))
        {
            strURL = data["normal_stream_url"].ToString();
            Is3D = 0;
        }

        PlayUrl = strURL;
        Albums = new List<AlbumData>();
        AlbumData album = new AlbumData();
        const int setCount = 1;
        album.SetCount = setCount;
        album.VideoDatas = new List<VideosData>();
        VideosData videosData = new VideosData();
        videosData.Id = Id;
        videosData.PlayUrl = strURL;
        album.HdType = string.Empty;
        videosData.Title = Name;
        videosData.Start = "0";
        videosData.End = "0";
        album.VideoDatas.Add(videosData);
        Albums.Add(album);
    }

    /// <summary>
    /// parse info from detail json string
    /// </summary>
    /// <param name="jsData"></param>
    public void ReadDetail(JsonData jsData)
    {
        Name = jsData["title"].ToString();
        PictureUrl = jsData["pic"].ToString();
        HPictureUrl = jsData["hpic"].ToString();
        Directors = jsData["directors"].ToString();
        Writers = jsData["writers"].ToString();
        Actors = jsData["actors"].ToString();
        Category = jsData["cate"].ToString();
        PlayTime = jsData["play_time"].ToString();
        UpdateBrief = jsData["update_brief"].ToString();
        Description = jsData["description"].ToString();
        LastestSet = jsData["seq_str"].ToString();
        // Every numeric key here must be present and parse, or the whole read throws partway
        // through and leaves earlier fields already set.
        TypeId = Int32.Parse(jsData["typeid"].ToString());
        Id = Int32.Parse(jsData["id"].ToString());
        CoopId = Int32.Parse(jsData["coopMovieid"].ToString());
        Duration = Int32.Parse(jsData["duration"].ToString());        
        
        Score = jsData["score_float"].ToString();
        Finish = Byte.Parse(jsData["finish"].ToString());
        Is3D = Byte.Parse(jsData["3d"].ToString());

        Area = jsData["area"].ToString();

        JsonData albums = jsData["albums"];

        Albums = new List<AlbumData>();
        QualitySet = new List<string>();
        // MaxHdType is the highest hdtype across all albums. The detail screen compares it with
        // 720 and 1080 to pick the quality badge.
        MaxHdType = 0;        
        for (int i = 0; i < albums.Count; ++i)
        {
            JsonData album = albums[i];
            AlbumData albumData = new AlbumData();
            JsonData videos = album["videos"];

            albumData.AlbumId = album["albumid"].ToString();
            albumData.HdType = album["hdtype"].ToString();
            // DataUtil parses the album's hdtype text so the comparison below is numeric.
            int hdType = DataUtil.StringToInt(albumData.HdType);
            if (hdType > MaxHdType) MaxHdType = hdType;
            albumData.SetCount = videos.Count;
            albumData.VideoDatas = new List<VideosData>();

            for (int j = 0; j < albumData.SetCount; ++j)
            {
                VideosData videosData = new VideosData();
                JsonData video = videos[j];
                videosData.Id = Int32.Parse(video["vid"].ToString());
                videosData.Seq = Int32.Parse(video["seq"].ToString());
                videosData.SeqNo = Int32.Parse(video["seq_no"].ToString());
                videosData.PlayUrl = video["play_url"].ToString();
                videosData.Duration = Int32.Parse(video["duration"].ToString());
                videosData.Title = video["title"].ToString();
                videosData.Start = video["start"].ToString();
                videosData.End = video["end"].ToString();
                albumData.VideoDatas.Add(videosData);
            }

            // Total only grows. It becomes the largest episode count of any album, and never goes
            // below whatever Total held before the read.
            if (albumData.VideoDatas.Count > Total)
            {
                Total = albumData.VideoDatas.Count;
            }

            Albums.Add(albumData);
        }
    }
}



public class AlbumData
{
    public AlbumData()
    {
        
    }

    /// <summary>
    /// album id
    /// </summary>
    public string AlbumId { get; set; }

    /// <summary>
    /// the clear version(320 * 240) Url
    /// </summary>
    public string HdType { get; set; }

    /// <summary>
    /// number of videos over all
    /// </summary>
    public int SetCount { get; set; }

    /// <summary>
    /// all videos data
    /// </summary>
    public List<VideosData> VideoDatas { get; set; }
}

public class VideosData
{
    public VideosData()
    {
        
    }

    /// <summary>
    /// video id
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// roder of video in list of one album
    /// </summary>
    public int Seq { get; set; }

    /// <summary>
    /// 相同内容视频的序列号
    /// </summary>
    public int SeqNo { get; set; }

    /// <summary>
    /// video url
    /// </summary>
    public string PlayUrl { get; set; }

    /// <summary>
    /// duration in seconds
    /// </summary>
    public int Duration { get; set; }

    /// <summary>
    /// video title
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    /// play start
    /// </summary>
    public string Start { get; set; }

    /// <summary>
    /// play end
    /// </summary>
    public string End { get; set; }
}

public class LiveSteamInfo
{
    public LiveSteamInfo()
    {
    }

    public int RoomId;   //频道id
    public string RoomName;    //频道名称
    public string RoomHpic;    //频道图片
    public string RoomVpic;    //频道图片
    public int RoomStatus;    //频道状态
    public int OnlineNum;     //当前房间人数
    public string SteamUrl;    //直播流地址
    public int StartTime;     //起始时间戳
    public int EndTime;     //结束时间戳
    public int SteamStatus;   //视频当前状态 0-已经结束(表示已经结束了表示未开始) 1-直播中(流存在) 4 回放补片(未结束) 5-表示没有直播
    public Boolean Is3D;     //是否是3D视频
    public string VideoName;   //视频名称(回放节目的节目名称，直播节目不在起作用)

    public void ReadJson(string json)
    {
        JsonData jsData = LitJson.JsonMapper.ToObject(json);
        RoomId = Int32.Parse(jsData["room_id"].ToString());
        // The room name is not in this payload, so it is cleared rather than kept from an earlier
        // read.
        RoomName = string.Empty;
        RoomHpic = jsData["room_horizontal_pic"].ToString();
        RoomVpic = jsData["room_vertical_pic"].ToString();
        RoomStatus = Int32.Parse(jsData["room_status"].ToString());
        OnlineNum = Int32.Parse(jsData["online_count"].ToString());
        Is3D = (Int32.Parse(jsData["is_3d"].ToString()) == 1) ? true : false;
        //流媒体URL地址
        SteamUrl = jsData["stream_url"].ToString();
        // Start and end times, stream status and title are read only when a stream URL exists. An
        // empty URL sets status 5 (no live stream) and zero times.
        if (SteamUrl.Length > 0)
        {
            //起始时间戳
            StartTime = Int32.Parse(jsData["stream_in_time"].ToString());
            //结束时间戳
            EndTime = Int32.Parse(jsData["stream_out_time"].ToString());
            //视频当前状态 0-已经结束(表示已经结束了表示未开始) 1-直播中(流存在) 4 回放补片(未结束) 5-表示没有直播
            SteamStatus = Int32.Parse(jsData["stream_status"].ToString());
            //视频名称(回放节目的节目名称，直播节目不在起作用)
            VideoName = jsData["video_title"].ToString();
        }
        else
        {
            StartTime = EndTime = 0;
            SteamStatus = 5;    //表示获取不到直播流
            VideoName = string.Empty;
        }
    }

    /// <summary>
    /// parse json to read songbar detail
    /// </summary>
    /// <param name="json"></param>
    public void ReadSongbar(string json)
    {
        JsonData data = LitJson.JsonMapper.ToObject(json);
        RoomId = Int32.Parse(data["room_id"].ToString());
        RoomName = data["room_name"].ToString();
        // Same status mapping as OnlineVideo.ReadPartnerLiveInfo. A missing or "null" placement
        // counts as taken down, and the room shows finished (3) unless it is both live and placed.
        int iLiveStatus = Int32.Parse(data["live_status"].ToString());
        string strBfStatus = "0";	//摆放状态 0下架，1上架
        if (data.ContainsKey("room_bf_status") && data["room_bf_status"] != null)
        {
            strBfStatus = data["room_bf_status"].ToString();
        }
        if (string.IsNullOrEmpty(strBfStatus) || strBfStatus.Equals("null"))
        {
            strBfStatus = "0";
        }
        int iBfStatus = Int32.Parse(strBfStatus);
        //摆放状态为下架
        if (iLiveStatus == 0 || iBfStatus == 0)
        {
            iLiveStatus = 3;    //直播下架按直播播放完毕处理
        }
        else
        {
            iLiveStatus = 1;    //摆放状态为上架
        }
        RoomStatus = iLiveStatus;

        //3D url 地址
        string strURL = data["3d_stream_url"].ToString();
        Is3D = true;
        if (string.IsNullOrEmpty(strURL))
        {
            strURL = data["normal_stream_url"].ToString();
            Is3D = false;
        }

        SteamUrl = strURL;
        // SteamStatus keeps the raw live_status, while RoomStatus holds the mapped 1 or 3.
        SteamStatus = Int32.Parse(data["live_status"].ToString());
        VideoName = string.Empty;
    }

    /// <summary>
    /// parse json to read songbar android detail
    /// </summary>
    /// <param name="json"></param>
    public void ReadSongbarAndroid(string json)
    {
        JsonData data = LitJson.JsonMapper.ToObject(json);
        RoomId = Int32.Parse(data["room_id"].ToString());
        RoomName = data["room_name"].ToString();
        // Identical to ReadSongbar. Changes to the status mapping or URL choice must be made in
        // both, and in OnlineVideo.ReadPartnerLiveInfo.
        int iLiveStatus = Int32.Parse(data["live_status"].ToString());
        string strBfStatus = "0";	//摆放状态 0下架，1上架
        if (data.ContainsKey("room_bf_status") && data["room_bf_status"] != null)
        {
            strBfStatus = data["room_bf_status"].ToString();
        }
        if (string.IsNullOrEmpty(strBfStatus) || strBfStatus.Equals("null"))
        {
            strBfStatus = "0";
        }
        int iBfStatus = Int32.Parse(strBfStatus);
        //摆放状态为下架
        if (iLiveStatus == 0 || iBfStatus == 0)
        {
            iLiveStatus = 3;    //直播下架按直播播放完毕处理
        }
        else
        {
            iLiveStatus = 1;    //摆放状态为上架
        }
        RoomStatus = iLiveStatus;

        //3D url 地址       
        string strURL = data["3d_stream_url"].ToString();
        Is3D = true;
        if (string.IsNullOrEmpty(strURL))
        {
            strURL = data["normal_stream_url"].ToString();
            Is3D = false;
        }

        SteamUrl = strURL;
        SteamStatus = Int32.Parse(data["live_status"].ToString());
        VideoName = string.Empty;
    }
}
/// <summary>
/// class to save a play history
/// </summary>
public class OnlineVideoPlayHistory
{
    public OnlineVideoPlayHistory(int id, string name, string pictureUrl)
    {
        Id = id;
        Name = name;
        PictureUrl = pictureUrl;
    }

    /// <summary>
    ///  parse info from json string
    /// </summary>
    /// <param name="data"></param>
    public OnlineVideoPlayHistory(JsonData data)
    {
        Id = Int32.Parse(data["movie_id"].ToString());
        Name = data["movie_title"].ToString();
        // The JSON keys are not the property names: "total" fills SetCount, "lastIndex" fills
        // LastSetIndex and "lastPlaytime" fills LastPlayProgress. ToJson writes back with these
        // same keys.
        SetCount = Int32.Parse(data["total"].ToString());
        PictureUrl = data["movie_img"].ToString();
        PlayUrl = data["play_url"].ToString();
        Duration = Int32.Parse(data["duration"].ToString());
        VideoDuration = Int32.Parse(data["video_duration"].ToString());
        TypeId = Int32.Parse(data["typeid"].ToString());
        Is3D = Byte.Parse(data["is_3d"].ToString());
        LastPlayDate = Int64.Parse(data["lastPlayDate"].ToString());
        LastSetIndex = Int32.Parse(data["lastIndex"].ToString());
        LastPlayProgress = Int32.Parse(data["lastPlaytime"].ToString());
        Finished = Byte.Parse(data["finish"].ToString());
        LastestSet = data["seq_str"].ToString();
        Score = data["score"].ToString();
        IssueTime = data["play_time"].ToString();
        Category = data["cate"].ToString();
        Actors = data["actors"].ToString();
        Topic = data["video_title"].ToString();
    }

    /// <summary>
    /// video id
    /// </summary>  
    public int Id { private set; get; }

    /// <summary>
    /// in seconds
    /// </summary>
    public string Name { private set; get; }

    /// <summary>
    /// picture url that is my interestest
    /// </summary>
    public string PictureUrl { private set; get; }

    //The url of the vertical picture
    public string VPictureUrl{ set; get; }
    /// <summary>
    /// set count of the video
    /// </summary>
    public int SetCount { set; get; }

    /// <summary>
    /// url of the movie
    /// </summary>
    public string PlayUrl { set; get; }

    /// <summary>
    /// The duration of the movie
    /// </summary>
    public float Duration { set; get; }

    /// <summary>
    /// The play length of the movie
    /// </summary>
    public int VideoDuration { set; get; }

    /// <summary>
    /// the type id of the movie
    /// </summary>
    public float TypeId { set; get; }

    /// <summary>
    /// The video colour of the movie
    /// </summary>
    public byte Is3D { set; get; }    

    /// <summary>
    /// when the user started playing the movie
    /// </summary>
    public Int64 LastPlayDate { set; get; }
    
    /// <summary>
    /// index of the set
    /// </summary>
    public int LastSetIndex { set; get; }

    /// <summary>
    /// progress in milliseconds
    /// </summary>
    public int LastPlayProgress { set; get; }

    /// <summary>
    /// if this movie is finished playing
    /// </summary>
    public byte Finished { set; get; }

    /// <summary>
    /// the last set information
    /// </summary>
    public string LastestSet { set; get; }

    /// <summary>
    /// score
    /// </summary>
    public string Score { set; get; }

    /// <summary>
    /// issused time
    /// </summary>
    public string IssueTime { set; get; }

    /// <summary>
    /// Category
    /// </summary>
    public string Category { set; get; }

    /// <summary>
    /// Actors
    /// </summary>
    public string Actors { set; get; }

    /// <summary>
    /// Topic
    /// </summary>
    public string Topic { set; get; }

    /// <summary>
    /// Compose a json string
    /// </summary>
    /// <returns></returns>
    public string ToJson()
    {
        // Hand-built JSON. Text values are inserted without escaping, so a quote or backslash in a
        // name breaks the output. Score is written unquoted, so it must already be numeric text.
        // Placeholder numbers follow the argument order, not the key order: {18} is VideoDuration
        // and {19} is VPictureUrl.
        string result = string.Format("{{\"movie_id\":{0}, \"movie_title\":\"{1}\", \"movie_img\":\"{2}\", \"duration\":{3}, \"video_duration\":{18},\"typeid\":{4}, \"is_3d\":{5}, \"lastPlayDate\":{6}, \"lastIndex\":{7}, \"lastPlaytime\":{8}, \"finish\":{9}, \"seq_str\":\"{10}\", \"score\":{11}, \"play_time\":\"{12}\", \"play_url\":\"{13}\", \"cate\":\"{14}\", \"actors\":\"{15}\",\"video_title\":\"{16}\", \"total\":{17}, \"movie_img_vertical\":\"{19}\"}}", Id, Name, PictureUrl, Duration, TypeId, Is3D, LastPlayDate, LastSetIndex, LastPlayProgress, Finished, LastestSet, Score, IssueTime, PlayUrl, Category, Actors, Topic, SetCount, VideoDuration, VPictureUrl);
        return result;
    }
}
