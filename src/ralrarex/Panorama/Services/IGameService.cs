/*
 * Game and panorama data requests. GetGameDetailData takes an int id here but a long id in
 * ralrarex.game.
 */
namespace ralrarex.Panorama.Services
{
    public interface IGameService
    {
        bool GetTableData(int resType, int index, int pageIndex);
        int GetGameStatus(string packageName, string downloadUrl, string title);

        void GetGameDetailData(int gamesid);
        void GetGameDesktopList();
        void GetPanoramaDetail(int id);
    }
}
