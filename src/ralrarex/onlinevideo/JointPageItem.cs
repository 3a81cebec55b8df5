/*
 * A joint-page PageItem whose Awake calls the overridable OnInit hook, empty here.
 */
namespace ralrarex.onlinevideo
{
    /// <summary>
    /// 拼接首页上的一个视频，醒来时调用OnInit
    /// </summary>
    public class JointPageItem : PageItem
    {
        void Awake()
        {
            OnInit();
        }

        public virtual void OnInit()
        {
        }
    }
}
