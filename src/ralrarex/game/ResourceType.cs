namespace ralrarex.game
{
    /// <summary>
    /// 列表数据的资源类型，GameData.ResourceType的取值
    /// </summary>
    public enum ResourceType
    {
        Game = 2
    }
}
