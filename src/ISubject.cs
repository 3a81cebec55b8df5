/// <summary>
/// EventManager.Attach的订阅凭证：Deatch取消订阅
/// </summary>
public interface ISubject
{
    void Deatch();
}
