/*
 * Item data with no fields; both constructors do nothing, so the JSON passed in is ignored.
 */
using UnityEngine;
using LitJson;
public class DYGameItemData
{
    public DYGameItemData()
    {
      
    }

    public DYGameItemData(JsonData json)
    {
       
    }
}
