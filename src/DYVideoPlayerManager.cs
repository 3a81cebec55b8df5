/*
 * Forwards headset button events to the player window, returning true so each counts as handled.
 * On enable it moves and scales the UI for the glasses' field of view. On disable it hands UI
 * depth back to SceneInitializer.
 */
using System;
using System.Timers;
using UnityEngine;

public class DYVideoPlayerManager : WinBase
{
	public Transform ScalTransform;
	public Transform SphereTransorm;
	public DYVideoPlayerWindow m_PlayerWindow;
	
	// Methods
	private void OnEnable()
	{
		Loom loom = Loom.Current;
		this.ResetUIDepth (true);
	}
	
	private void OnDisable()
	{
		this.ResetUIDepth (false);
	}
	
	public override bool OnBackButtonClick()
	{
		this.m_PlayerWindow.OnBackButtonClick ();
		return true;
	}
	
	public void StartPlay(string title, string quality, string strUrl, bool is3D, int startTime, bool isSoft = true)
	{
		Debug.LogWarning ("VideoPlayerManager StartPlay");
		this.m_PlayerWindow.StartPlay (title, quality, strUrl, is3D, startTime, isSoft);
	}
	
	public override bool OnOkButtonClick()
	{
		this.m_PlayerWindow.OnOkButtonClick ();
		return true;
	}
	
	public override bool OnMenuButtonClick()
	{
		this.m_PlayerWindow.OnMenuButtonClick ();
		return true;
	}
	
	public override bool OnUpButtonClick()
	{
		this.m_PlayerWindow.OnUpButtonClick ();
		return true;
	}
	
	public override bool OnDownButtonClick()
	{
		this.m_PlayerWindow.OnDownButtonClick ();
		return true;
	}
	
	public override bool OnRightButtonClick()
	{
		this.m_PlayerWindow.OnRightButtonClick ();
		return true;
	}
	
	public override bool OnLeftButtonClick()
	{
		this.m_PlayerWindow.OnLeftButtonClick ();
		return true;
	}
	
	public override bool OnRightButtonUpClick()
	{
		this.m_PlayerWindow.OnRightButtonUp ();
		return true;
	}
	
	public override bool OnLeftButtonUpClick()
	{
		this.m_PlayerWindow.OnLeftButtonUp ();
		return true;
	}
	
	/// <summary>
	/// Moves the UI root to z 3.5 and scales ScalTransform by tan(fov/2) over tan(reference/2). The
	/// reference is 98, or 110 within one degree of 88, or 88 below 88, which wins at 87.5.
	/// Example: 98 gives scale 1; 80 gives tan 40° / tan 44°, about 0.87.
	/// </summary>
	public void ResetUIDepth(bool player)
	{
		if (player)
		{
			UIRoot uIRoot = UnityEngine.Object.FindObjectOfType<UIRoot>();
			if (uIRoot == null)
			{
				return;
			}
			Vector3 localPosition = uIRoot.transform.localPosition;
			localPosition.z = 3.5f;
			uIRoot.transform.localPosition = localPosition;
			float referenceFov = 98f;
			float glassesFov = MojingSDK.Unity_GetGlassesFOV();
			if (Mathf.Abs (glassesFov - 88f) < 1f)
			{
				referenceFov = 110f;
			}
			if (glassesFov < 88f)
			{
				referenceFov = 88f;
			}
			float scale = Mathf.Tan (glassesFov / 2f * Mathf.Deg2Rad) / Mathf.Tan (referenceFov / 2f * Mathf.Deg2Rad);
			this.ScalTransform.localScale = new Vector3 (scale, scale, 1f);
		}
		else
		{
			SceneInitializer.ResetUIDepth ();
		}
	}
}
