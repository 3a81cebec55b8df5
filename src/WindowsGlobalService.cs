/*
 * Implements IGlobalService with no device access: volume and brightness are plain fields, and the
 * other queries return fixed values, such as a maximum volume of 15, an HD test result of 1 and a
 * logged-in user.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowsGlobalService : WindowsServiceBase, IGlobalService
{
	private int m_volume = 3;
	private int m_brightness = 4;

	public void GetServerTime()
	{
		NGUITools.Broadcast("TestForGetServerTime");
	}

	public void SaveInitVolume()
	{}

	public void RestoreInitVolume()
	{
		// Resets to the field's starting value of 3; SaveInitVolume records nothing.
		this.m_volume = 3;
	}

	public int GetMaxVolume()
	{
		return 15;
	}

	public void SetVolume(int volume)
	{
		this.m_volume = volume;
	}

	public int GetVolume()
	{
		return this.m_volume;
	}

	public void InitSceneBrightness()
	{
		this.m_brightness = 5;
	}

	public void InitPlayerBrightness()
	{
		this.m_brightness = 7;
	}

	public void SetBrightness(float brightness)
	{
		// The cast truncates toward zero, so 4.9 is stored as 4.
		this.m_brightness = (int)brightness;
	}

	public int GetBrightness()
	{
		return this.m_brightness;
	}

	public NetworkStatus GetNetworkStatus()
	{
		return NetworkStatus.Unknown;
	}
	
	public bool IsHdEnabled()
	{
		return false;
	}
	
	public int GetHdTestResult()
	{
		return 1;
	}
	
	public bool IsAllowGprsDownload()
	{
		return false;
	}
	
	public bool IsLogin()
	{
		return true;
	}

	public void Quit()
	{}

    public void ReportLog(ReportLogAndroidInterface.ReportType reportType, List<KeyValuePair<string, string>> parameters)
    { }
}
