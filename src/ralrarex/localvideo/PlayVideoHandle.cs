using UnityEngine;

namespace ralrarex.localvideo
{
public class PlayVideoHandle : MonoBehaviour {

	// Use this for initialization
	void Start () {

		DebugHelper.Log ("PlayVideoHandle  start");

	}

	/// <summary>
	/// Named so it can be reached by name from outside, and forwards the string as a
	/// LocalHistoryCallback event.
	/// </summary>
	public void LocalHistoryCallback(string param)
	{
		DebugHelper.Log ("LocalHistoryCallback"+param);
        EventManager.Instance.Notify("LocalHistoryCallback", new object[] { param });
	}

	/// <summary>
	/// A network change from the Android side, forwarded the same way as a NetWorkChangeCallback event.
	/// </summary>
	public void NetWorkChangeCallback(string param)
	{
		EventManager.Instance.Notify("NetWorkChangeCallback", new object[] { param });
	}

}
}
