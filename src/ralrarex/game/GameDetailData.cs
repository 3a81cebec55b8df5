/*
 * Parses one game's detail JSON text with LitJson into string properties for the detail view. Most
 * fields are read by key through DataUtil.JsonToString. The three play-mode fields and the image
 * list are read only when their key name appears somewhere in the raw text.
 */
using LitJson;
namespace ralrarex.game
{
    /// <summary>
    /// 璇︽儏椤垫樉绀烘暟鎹</summary>
    public class GameDetailData
    {
        /// <summary>
        /// json must be valid JSON text for JsonMapper.ToObject to succeed; every property is
        /// filled from it here.
        /// </summary>
        public GameDetailData(string json)
        {
            JsonData jd= JsonMapper.ToObject(json);
            Id = DataUtil.JsonToString(jd, "id");
            Title = DataUtil.JsonToString(jd, "title_chs");
            this.Type = DataUtil.JsonToString(jd, "type");
            Size = DataUtil.JsonToString(jd, "app_size");
            LogoUrl = DataUtil.JsonToString(jd, "logo_url");
            Backgroudurl = DataUtil.JsonToString(jd, "background_url");
            this.Icon_url = DataUtil.JsonToString(jd, "icon_url");
            Download_url = DataUtil.JsonToString(jd, "download_url");
            this.Install_num = DataUtil.JsonToString(jd, "install_num");
            Describe = DataUtil.JsonToString(jd, "describe");
            this.Rate = DataUtil.JsonToString(jd, "rate");
            this.Rate_times = DataUtil.JsonToString(jd, "rate_times");
            Typename = DataUtil.JsonToString(jd, "typename");
            // This is a substring test on the raw text, not a key lookup. When the text lacks
            // "play_mode1", Play_mode1 stays null, while a JSON null value gives the string "0".
            if (json.Contains("play_mode1"))
            {
                if (jd["play_mode1"] == null)
                {
                    Play_mode1 = "0";
                }
                else
                {
                    Play_mode1 = jd["play_mode1"].ToString();
                }
            }
            // Same rule as play_mode1: with no key the property stays null, and a JSON null gives
            // "0".
            if (json.Contains("play_mode2"))
            {
                if (jd["play_mode2"] == null)
                {
                    Play_mode2 = "0";
                }
                else
                {
                    Play_mode2 = jd["play_mode2"].ToString();
                }
            }
            // Same rule again for play_mode3.
            if (json.Contains("play_mode3"))
            {
                if (jd["play_mode3"] == null)
                {
                    Play_mode3 = "0";
                }
                else
                {
                    Play_mode3 = jd["play_mode3"].ToString();
                }
               
            }
            // A value "a.jpg;b.jpg" gives two entries; an empty, null or missing value leaves
            // Bigimages empty.
            if (json.Contains("bigimages"))
            {
                string s = DataUtil.JsonToString(jd, "bigimages");
                if (!string.IsNullOrEmpty(s))
                {
                    Bigimages = s.Split(new char[]{';'});
                } 
            }
  
            // Read with no presence check, unlike the play modes and images.
            video_url = DataUtil.JsonToString(jd, "video_url");
        }

        public string Id { get; set; }

        public string Title { get; set; }

        public string Type { get; set; }

        public string Size { get; set; }

        public string LogoUrl { get; set; }

        public string Backgroudurl { get; set; }

        public string Icon_url { get; set; }

        public string Download_url { get; set; }

        public string Install_num { get; set; }

        public string Describe { get; set; }

        public string Rate { get; set; }

        public string Rate_times { get; set; }

        /// <summary>
        /// 鏂板Typename
        /// </summary>
        public string Typename { get; set; }

        public string Play_mode1 { get; set; }

        public string Play_mode2 { get; set; }

        public string Play_mode3 { get; set; }

        /// <summary>
        /// Starts as an empty array, so Bigimages can be looped over with no null check when the
        /// images key is missing or empty.
        /// </summary>
        public string[] Bigimages { get; set; } = new string[0];

        /// <summary>
        /// 鏂板瑙嗛棰勮URL
        /// </summary>
        public string video_url { get; set; }
    }
}
