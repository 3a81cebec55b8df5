/// <summary>
/// Bottom-bar button that tweens its local z to -30 over 0.1 s when it gains focus and back to 0
/// when it loses focus. On an inactive object the tween would not play, so in that case z is set
/// directly to keep the resting position correct.
/// </summary>
public class DYGameBottomButton : OperatableButton
{
    public override void GotFocus()
    {
        base.GotFocus();
        TweenPosition.Begin(gameObject, 0.1f,
            new UnityEngine.Vector3(transform.localPosition.x, transform.localPosition.y, -30));
    }

    public override void LostFocus()
    {
        base.LostFocus();
        if (gameObject.activeInHierarchy)
        {
            TweenPosition.Begin(gameObject, 0.1f,
                new UnityEngine.Vector3(transform.localPosition.x, transform.localPosition.y, 0));
        }
        else
        {
            transform.localPosition =
                new UnityEngine.Vector3(transform.localPosition.x, transform.localPosition.y, 0);
        }
    }
}
