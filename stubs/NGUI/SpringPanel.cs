// Stand-in for NGUI's SpringPanel (a stand-in, not NGUI's code): it springs the object's local position to the
// target on the simulated clock, strength being the share of the way covered per second, and snaps on arrival.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        Vector3 now = Vector3.Lerp(transform.localPosition, target, Mathf.Clamp01(strength * Time.deltaTime));
        if (Vector3.Distance(now, target) < 0.01f)
        {
            now = target;
            enabled = false;
        }
        transform.localPosition = now;
    }
}
