// Stand-in for the iTween animation asset (a stand-in, not iTween's code). Each running iTween animation is
// an iTween component on the animated object; Stop ends them all by removing those components.
using UnityEngine;

public partial class iTween : MonoBehaviour
{
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
            Destroy(tween);
    }
}
