namespace ralrarex.game
{
    /// <summary>
    /// 竖屏应用的页面，数值即Android端loadJsonDataForUnity的资源类型(1:全景 2:游戏 3:图片)
    /// </summary>
    public enum PageType
    {
        vertical_game = 2
    }
}
