/// <summary>
/// 可跨面板导航的对象，记录四个方向和父级的链接
/// </summary>
public interface IOperableObject
{
    /// <summary>
    /// Every link is settable, so any code holding the object can rewire its navigation.
    /// </summary>
    IOperableObject LeftLink { get; set; }
    IOperableObject RightLink { get; set; }
    IOperableObject UpLink { get; set; }
    IOperableObject DownLink { get; set; }
    IOperableObject ParentLink { get; set; }
}
