/// <summary>
/// The bottom tool bar under the subscription list: the local video list's bar, whose Back item calls OnBack.
/// </summary>
public class BottomToolPanel : ralrarex.localvideo.LocalBottomToolPanel
{
}
