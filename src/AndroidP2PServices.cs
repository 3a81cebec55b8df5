/*
 * Drives a Java-side P2P component through static calls on an AndroidJavaClass, tracking P2PState:
 * 0 before Init or after P2PUnInit, 1 when initialized or stopped, 2 while a proxy or play task
 * runs. InitProxy and P2PInit create the class on demand, while P2PStartPlay, P2PStopPlay and
 * P2PUnInit do nothing at state 0. P2PTaskId holds the id from the last start call.
 */
using UnityEngine;

public class AndroidP2PServices : IP2PServices
{	
	private AndroidJavaClass _P2PServices;
	int P2PTaskId;
	int P2PState;
	void Awake()
	{
		
	}
		
	public override void Init()
	{
		_P2PServices = new AndroidJavaClass("com.storm.smart.core.URlHandleProxyFactory");
		Debug.LogWarning("create p2p Instance");
		P2PState = 1;
	}
	
	public override int InitProxy(string url)
	{
		if(_P2PServices == null)
			Init();
		
		P2PTaskId = -1;
		if(_P2PServices != null)
		{
			P2PTaskId = _P2PServices.CallStatic<int>("getIProxy" , AndroidActivity.Current(),url);
			P2PState = 2;
		}
		return P2PTaskId;
	}
	
	public override void P2PInit()
	{
		if(_P2PServices == null)
			Init();
		
		P2PTaskId = -1;
		if(_P2PServices != null)
		{
			_P2PServices.CallStatic("p2pInit");
			P2PState = 1;
		}
	}
	
	public override void P2PUnInit()
	{
		// The field starts at 0, so calling this before any init is a no-op.
		if(P2PState <= 0)
			return;
		
		if(_P2PServices != null)
		{
			_P2PServices.CallStatic("p2pUninit");
		}
		P2PState = 0;
		// Nulling the class makes the next InitProxy or P2PInit call Init again.
		_P2PServices = null;
	}
	
	public override  int P2PStartPlay(string qstp)
	{
		if(P2PState <= 0)
			return -1;
		
		if(_P2PServices != null)
		{
			P2PTaskId = _P2PServices.CallStatic<int>("p2pStartPlay",qstp);
			P2PState = 2;
		}
		
		return P2PTaskId;
	}
	
	public override  void P2PStopPlay()
	{
		if(P2PState <= 0)
			return ;
		P2PTaskId = -1;
		if(_P2PServices != null)
		{
			_P2PServices.CallStatic("p2pStopPlay");
			P2PState = 1;
		}
	}
	
	public override  bool P2PActive()
	{
		// Needs state 2 and an id that is non-negative or exactly -100; the reset value -1 fails.
		return P2PState > 1 && (P2PTaskId >= 0 || P2PTaskId == -100);
	}
	
	public override  int P2PGetSpeed()
	{
		if(_P2PServices == null || !P2PActive())
			return 0;
		int speed = _P2PServices.CallStatic<int>("p2pGetSpeed", P2PTaskId);
		return speed;
	}
}
