/*
 * Holds one download, one pay and one game service as public static fields. The static constructor
 * runs before the class is first used and fills them with the Android implementations.
 * RegisterWindowsSevices sets the Windows ones instead, which raise NGUI broadcasts rather than
 * calling Java.
 */
using ralrarex.Panorama.Services.Android;
using ralrarex.Panorama.Services.Windows;

namespace ralrarex.Panorama.Services
{
    public static class PanoramaServices
    {
        public static IDownloadService DownloadService;
        public static IPayService PayService;
        public static IGameService GameService;

        static PanoramaServices()
        {
            RegisterAndroidSevices();
        }

        private static void RegisterAndroidSevices()
        {
            DownloadService = new AndroidDownloadService();
            PayService = new AndroidPayService();
            GameService = new AndroidGameService();
        }

        private static void RegisterWindowsSevices()
        {
            DownloadService = new WindowsDownloadService();
            PayService = new WindowsPayService();
            GameService = new WindowsGameService();
        }

    }
}
