/// <summary>
/// 底部工具栏按钮的Id
/// </summary>
public enum FilterType
{
    PageUp,
    PageDown,
    BackButton,
}
