/*
 * Parses one page of a game resource list from JSON into a total, an end flag, an index and a list
 * of GameItemData, building each item with the page's index.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace ralrarex.game {
    /// <summary>
    /// 下拉菜单项纪录
    /// </summary>
    public class GameData {
        public GameData() {
        }
        /// <summary>
        /// An explicit index wins over the JSON one: passing 2 gives Index 2 whatever "index"
        /// holds. total_num is looked up only when the raw text contains that word. "end" and
        /// "data" are read unconditionally, so the JSON must carry both, and end is parsed with
        /// bool.Parse from its text. ResourceType is always Game.
        /// </summary>
        public GameData(String json, int? index = null) {
            JsonData tJsonData = JsonMapper.ToObject(json);
            if (json.Contains("total_num")) {
                this.TotalNumber = int.Parse(tJsonData["total_num"].ToString());
            }
            this.ResourceType = (int)ralrarex.game.ResourceType.Game;
            if (index != null) {
                this.Index = (int)index;
            }
            else if (tJsonData.ContainsKey("index")) {
                this.Index = int.Parse(tJsonData["index"].ToString());
            }
            if (json.Contains("end")) {
                DebugHelper.Log("have end end="+tJsonData["end"].ToString());
            }else {
                DebugHelper.Log("No end@@@@@@@@@@@@@@@@@@@@@@@@@@@@@");
            }
            this.IsEnd = bool.Parse(tJsonData["end"].ToString());
            this.Items = new List<GameItemData>();
            JsonData tGameDatas = tJsonData["data"];
            if (tGameDatas.Count > 0) {
                for (int i = 0; i < tGameDatas.Count; i++) {
                    GameItemData tGameItemData = new GameItemData(tGameDatas[i], this.Index);
                    this.Items.Add(tGameItemData);
                }
            }
        }



        public int TotalNumber { get; set; }

        public bool IsEnd { get; set; }

        public int ResourceType { get; set; }

        /// <summary>
        /// 0 :quick start , 1:history , 2:favor , 3:recommend , 
        /// downlist index
        /// 0,:quick , 1:远程， 2:本地游戏
        /// </summary>
        public int Index { get; set; }

        public int CurPageno { get; set; }

        public List<GameItemData> Items { get; set; }
    }

}
