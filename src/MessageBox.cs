/// <summary>
/// 消息框：显示期间为Current，WindowManagerBase先把按键交给它
/// </summary>
public class MessageBox : OperatableWindow
{
    public static MessageBox Current { get; private set; }

    void OnEnable()
    {
        Current = this;
    }

    void OnDisable()
    {
        if (Current == this)
        {
            Current = null;
        }
    }
}
