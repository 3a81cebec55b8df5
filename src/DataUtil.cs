/*
 * Reads JSON fields as strings and whole numbers without throwing. A null value, a non-object or a
 * missing key gives the empty string, and text that is not a number gives 0.
 */
using LitJson;

/// <summary>
/// JSON与数值转换工具：缺少的键或无法转换的值返回空串或0
/// </summary>
public static class DataUtil
{
    public static string JsonToString(JsonData data, string key)
    {
        if (data == null || !data.IsObject || !data.ContainsKey(key) || data[key] == null)
        {
            return string.Empty;
        }
        return data[key].ToString();
    }

    public static int JsonToInt(JsonData data, string key)
    {
        return StringToInt(JsonToString(data, key));
    }

    public static int StringToInt(string value)
    {
        int result;
        if (!int.TryParse(value, out result))
        {
            // Values like "3.7" fail int parsing, go through the float path and truncate to 3; the
            // empty string gives 0.
            result = (int)StringToFloat(value);
        }
        return result;
    }

    public static float StringToFloat(string value)
    {
        float result;
        float.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result);
        return result;
    }
}
