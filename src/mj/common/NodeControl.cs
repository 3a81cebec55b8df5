namespace mj.common
{
    /// <summary>
    /// The global NodeControl under the name LockScreenWin uses for its lock and unlock buttons.
    /// </summary>
    public class NodeControl : global::NodeControl
    {
    }
}
