/*
 * Gives Android services Unity's current activity, read from UnityPlayer on first access and
 * cached after.
 */
using UnityEngine;

public abstract class AndroidServiceBase
{
	private AndroidJavaObject _java;
	
	protected AndroidServiceBase(){}
	
	public AndroidJavaObject Java
	{
		get
		{
			if (_java == null)
			{
				var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				_java = player.GetStatic<AndroidJavaObject>("currentActivity");
			}
			
			return _java;
		}
	}
}
