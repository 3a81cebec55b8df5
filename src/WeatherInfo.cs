/*
 * Holds the weather reply from Android; ParseFromeAndroid fills the fields from its JSON.
 */
using LitJson;

/// <summary>
/// Android返回的天气：{"state":0,"city":"北京","weather":"小雨","temp":"12℃"}；state不为0或无法解析时为错误
/// </summary>
public class WeatherInfo
{
    public int mState = -1;
    public string mWeather = string.Empty;
    public string mCity = string.Empty;
    public string mTemp = string.Empty;

    public void ParseFromeAndroid(string json)
    {
        JsonData data;
        try
        {
            data = JsonMapper.ToObject(json);
        }
        catch (JsonException)
        {
            // On malformed JSON, or JSON that is not an object, the fields keep their previous
            // values, so a fresh instance keeps state -1 and empty strings.
            return;
        }
        if (data == null || !data.IsObject)
        {
            return;
        }
        mState = DataUtil.JsonToInt(data, "state");
        mWeather = DataUtil.JsonToString(data, "weather");
        mCity = DataUtil.JsonToString(data, "city");
        mTemp = DataUtil.JsonToString(data, "temp");
    }
}
