/*
 * Parses one page of panorama resources from a JSON string with LitJson. It reads the page
 * metadata, then turns each element of "data" into a PanoramaItemData.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using OLServices;

namespace ralrarex.Panorama.List.Scripts.Data
{
    public class PanoramaData
    {

        public PanoramaData()
        {

        }


        public PanoramaData(string json)
        {
            JsonData packageUpdateResult = JsonMapper.ToObject(json);

            // total_num and page_no are checked by a substring search of the raw text, so the key
            // name appearing anywhere in the JSON counts. index is checked as a top-level key.
            if (json.Contains("total_num"))
            {
                TotalNumber = int.Parse(packageUpdateResult["total_num"].ToString());
            }

            // res_type, end and data are read without a check, so they must be present.
            ResourceType = (PanoramaResourceType)(int.Parse(packageUpdateResult["res_type"].ToString()));

            if (packageUpdateResult.ContainsKey("index"))
            {
                Index = int.Parse(packageUpdateResult["index"].ToString());
            } 

            if (json.Contains("page_no"))
            {
                CurPageno = int.Parse(packageUpdateResult["page_no"].ToString());
            }

            // bool.Parse accepts only true or false text.
            IsEnd = bool.Parse(packageUpdateResult["end"].ToString());

            // Items is never null after parsing; it is empty when data has no elements.
            this.Items = new List<PanoramaItemData>();
            JsonData itemArray = packageUpdateResult["data"];
            if (itemArray.Count > 0)
            {
                for (int i = 0; i < itemArray.Count; i++)
                {
                    PanoramaItemData panoramaItemData = new PanoramaItemData(itemArray[i]);
                    Items.Add(panoramaItemData);
                }
            }
        }
      
        public int TotalNumber { get; set; }

        public bool IsEnd { get; set; }

        public PanoramaResourceType ResourceType { get; set; }

        public int Index { get; set; }

        public int CurPageno { get; set; }

        public List<PanoramaItemData> Items { get; set; }
    } 
}
