/// <summary>
/// 底部工具条的按钮(翻页)
/// </summary>
public class BottomToolItem : OperatableItem
{
    public enum Type
    {
        NextPage,
        PriviousPage,
    }

    /// <summary>
    /// Picks the page turn this item does: the next or the previous page.
    /// </summary>
    public Type ItemType;
}
