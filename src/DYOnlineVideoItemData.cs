/// <summary>
/// Online video entry filled from one of two JSON shapes. ReadOnlineVideo uses DataUtil helpers for
/// the id, title, image and last-play fields; ReadVoiceSearch indexes fields directly and uses
/// int.Parse, which throws on a missing or non-numeric id. PruduceSimulationData writes fixed
/// sample values, sets the last play date 86400 seconds (one day) before now, and returns the same
/// instance.
/// </summary>
public class DYOnlineVideoItemData
{
	public int Id
    {
        get;
        private set;
    }
	
	public string Name
    {
        get;
        private set;
    }
	
	public string PictureUrl
    {
        get;
        private set;
    }
	
	public int LastPlayDate;
	
	public int LastIndex;
	
	public int LastPlayTime;
	
	public DYOnlineVideoItemData()
	{
	}
	
	public void ReadOnlineVideo(LitJson.JsonData data)
	{
        Id = DataUtil.JsonToInt(data, "movie_id");
        Name = DataUtil.JsonToString(data, "movie_title");
        PictureUrl = DataUtil.JsonToString(data, "movie_img");
        LastPlayDate = DataUtil.JsonToInt(data, "lastPlayDate");
        LastPlayTime = DataUtil.JsonToInt(data, "lastPlaytime");
        LastIndex = DataUtil.JsonToInt(data, "lastIndex");
	}
	
	public void ReadVoiceSearch(LitJson.JsonData data)
	{
		Id = int.Parse(data["movieid"].ToString());
        Name = data["title"].ToString();
        PictureUrl = data["pic"].ToString();
	}

	public DYOnlineVideoItemData PruduceSimulationData()
	{
		Id = 1;
		Name = "飞虎队";
		PictureUrl = string.Empty;
        LastPlayDate = DateUtil.NowSec - 86400;
        return this;
	}
}
