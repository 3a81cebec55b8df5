/*
 * Holds one launcher entry read from JSON: a display name shortened for the tile, icon paths,
 * package key, game id and a self-made flag. ReadData fills the fields and then gets the icon
 * texture. It takes the texture from the file cache at 200x200, or asks the cache to load and save
 * it from the icon URL. LoadTextureCallbcak stores the texture in both cases, and only when it is
 * not null.
 */
using System.Linq;
using System.Text;
using UnityEngine;
using ralrarex;
using LitJson;

public class LuncherItemInfo
{
    public byte type;
    public int index;
    public string name;
    public string texPath;
    public string SelectedPath;
    public string appIcoUrl;
    public string gameId;
    public NodeControl.LAUNCHER_EVENT nevent;
    public string gameKey;

    public UnityEngine.Texture texture;
    public bool Is_SelfMade;
    public LuncherItemInfo()
    {

    }
    public void ReadData(JsonData data)
    {
        if (data == null)
            return;

        name = DataUtil.JsonToString(data, "appName");
        name = mTruncate(name, 10);
        texPath = DataUtil.JsonToString(data, "appIco");
        gameKey = DataUtil.JsonToString(data, "packageName");
        appIcoUrl = DataUtil.JsonToString(data, "icon_url");
        gameId = DataUtil.JsonToString(data, "gameId");
        Is_SelfMade = DataUtil.JsonToString(data, "isSelf") == "1";
        type = 1;
        // The texture is only set through LoadTextureCallbcak, whether the icon comes from the
        // cache here or from the load below.
        Texture2D temp = FileCacheManager.GetCache(appIcoUrl, 200, 200);

        if (temp == null)
        {
            FileCacheManager.LoadAndSave(appIcoUrl, LoadTextureCallbcak);
        }
        else
        {
            LoadTextureCallbcak(temp);
        }

    }

    public void LoadTextureCallbcak(Texture2D tex)
    {
        if (tex != null)
            texture = tex;
    }
    /// <summary>
    /// Counts multi-byte UTF-8 characters as width 2 and all others as 1, and stops once the width
    /// reaches length. Strings with fewer than length/2 characters are returned unchanged. With
    /// length 10, twelve ASCII characters stop after ten and come back as those ten plus "..". A
    /// string of exactly five Chinese characters fills the width but is not cut, so it is returned
    /// unchanged.
    /// </summary>
    private string mTruncate(string str, int length)
    {
        if ((string.IsNullOrEmpty(str)) || (str.Length < (length / 2)))
        {
            return str;
        }

        int nowLen = 0;
        StringBuilder sb = new StringBuilder();
        char[] strGroup = str.ToArray();
        for (int i = 0; i < strGroup.Length; i++)
        {
            nowLen += Encoding.UTF8.GetBytes(strGroup[i].ToString()).Length > 1 ? 2 : 1;
            sb.Append(strGroup[i]);
            if (nowLen >= length)
            {
                break;
            }
        }
        return (sb.ToString().Length < str.Length) ? sb.Append("..").ToString() : str;
    }
}
