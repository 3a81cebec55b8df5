/*
 * Game item states and a game data interface that matches the panorama IGameService except for the
 * type of the game id.
 */
namespace ralrarex.game
{
    public enum GameItemStatus
    {
        None,
        NotBuy,
        NotDownloaded,
        Downloading,
        Pause,
        Downloaded
    }

    public interface IGameService
    {
        bool GetTableData(int resType, int index, int pageIndex);
        int GetGameStatus(string packageName, string downloadUrl, string title);

        /// <summary>
        /// The id is a long, so game ids beyond the int range fit here but not in the panorama
        /// interface.
        /// </summary>
        void GetGameDetailData(long gamesid);
        void GetGameDesktopList();
        void GetPanoramaDetail(int id);
    }
}
