using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

public class DYData
{ 
    public int TotalNumber;
    public int Index;
    public List<DYItemData> dyItemsDataList = new List<DYItemData>(); // 列表数据

    /// <summary>
    /// If "status" or "data" is missing, the list stays empty and TotalNumber stays 0. The checks
    /// search the raw text, so these words anywhere in the JSON pass them.
    /// </summary>
    public DYData(string json)
    {
        JsonData jd = JsonMapper.ToObject(json);
        if (!json.Contains("status"))
        {
            NDebug.v("DYData.DYData", "error 找不到status字段");
            return;
        }
        string status = jd["status"].ToString();
        string msg = jd["msg"].ToString();

        if (!json.Contains("data"))
        {
            NDebug.v("DYData.DYData", "error 找不到data字段");
            return;
        }
        JsonData dataItems = jd["data"]["res_list"];

        TotalNumber = dataItems.Count;

        if (TotalNumber > 0)
        {
            // Items fill a list of their own; an empty result keeps the empty list the field starts with.
            dyItemsDataList = new List<DYItemData>();
        }
        for (int i = 0; i < TotalNumber; i++)
        {
            DYItemData dyData = new DYItemData(dataItems[i]);
            dyItemsDataList.Add(dyData);
        }
    }

    public int GetTotalNum()
    {
        return TotalNumber;
    }

    public List<System.Object> GetItemList()
    {
        List<object> objs = dyItemsDataList.Cast<object>().ToList();
        return objs;
    }
}
