using UnityEngine;


namespace ralrarex.game
{
    /// <summary>
    /// 游戏服务端获取导航页面的数据
    /// </summary>
    public static class GameService
    {
        public static IGameService Service;
        static GameService()
        {
#if UNITY_ANDROID
            RegisterAndroidSevices();
#else
            RegisterWindowsSevices();
#endif
        }
        private static void RegisterAndroidSevices()
        {
            Service = new AndroidGameService();
        }

        private static void RegisterWindowsSevices()
        {
            Service = new WindowsGameService();
        }
    }
}
