namespace OLServices
{
    /// <summary>
    /// 在线视频服务：按平台选择IOnlineVideoService的实现，并以静态方法转发调用
    /// </summary>
    public static class OnlineVideoService
    {
        private static IOnlineVideoService Service;

        static OnlineVideoService()
        {
#if UNITY_ANDROID
            RegisterAndroidSevices();
#else
            RegisterWindowsSevices();
#endif
        }

        private static void RegisterAndroidSevices()
        {
            Service = new AndroidOnlineVideoService();
        }

        private static void RegisterWindowsSevices()
        {
            Service = new WindowsOnlineVideoService();
        }

        public static void LoadOnlineVideoData(int index, bool reset) { Service.LoadOnlineVideoData(index, reset); }

        public static void LoadOnlineVideoData(int areaid, int catedid, int yearid, int hdtype) { Service.LoadOnlineVideoData(areaid, catedid, yearid, hdtype); }

        public static void LoadOnlineVideoDetail(int movieId) { Service.LoadOnlineVideoDetail(movieId); }

        public static void StartVoiceSearch() { Service.StartVoiceSearch(); }

        public static void StopVoiceSearch() { Service.StopVoiceSearch(); }

        public static void GetPlayHistory(int movieId) { Service.GetPlayHistory(movieId); }

        public static void SavePlayHistory(string history) { Service.SavePlayHistory(history); }

        public static void DeleteAllHisotries() { Service.DeleteAllHisotries(); }

        public static void GetScaneMovieInfo(int movieId, string perQuality, string requestQuality) { Service.GetScaneMovieInfo(movieId, perQuality, requestQuality); }

        public static void GetLiveListInfo() { Service.GetLiveListInfo(); }

        public static void GetLiveSteamInfo(int roomId) { Service.GetLiveSteamInfo(roomId); }

        public static void GetPartnerLiveListInfo() { Service.GetPartnerLiveListInfo(); }

        public static void GetPartnerLiveSteamInfo(int roomId) { Service.GetPartnerLiveSteamInfo(roomId); }
    }
}
