/*
 * Controls the live 2D video product. The constructor tags the product type and boots the back-key
 * commander. Init stores the scene manager, player and parameters, then subscribes OnGaze and
 * OutGaze to HeadCtr's gaze events. OnGaze turns a finished gaze on an object with GazeItemBase
 * into a click. OutGaze turns leaving it into an out-click, then hides the focus and resets the
 * head, and two counters limit each to once per gaze.
 */
using System.Collections.Generic;
using UnityEngine;
using ralrarex.Panorama.QJ.Common;
using ralrarex.Panorama.QJ.PanoVideo.Controller;

using ralrarex.Panorama.QJ.PanoVideo.Base;
using ralrarex.Panorama.QJ.PanoVideo.Pano2DVideo_Online;

namespace ralrarex.Panorama.QJ.PanoVideo.Pano2DVideo_Online
{
	public class Live2DVideoCtrl : PanoProductCtrlBase
	{
		#region ParametersDefined

		public VKeyBackCommander VKeyBackCMD;
		
		private Pano2DVideo_OnlineSceneManager m_SceneManager;
		
		/// <summary>
		/// These act as latches. m_GazeOnCount stays 1 from a click until OutGaze clears it, and
		/// m_GazeOutCount stays 1 from an out-click until the next gated OnGaze clears it.
		/// </summary>
		private int m_GazeOnCount;
		private int m_GazeOutCount;
		
		#endregion
		
		#region Constuctor
		
		public Live2DVideoCtrl()
		{
			m_ProductType = PanoramaProductType.Live2DVideo;
			
			VKeyBackCMD = VKeyBackCommander.Instance;
			
			CheckFunctionEnabled(VKeyBackCMD, true);
		}
		
		
		#endregion
		
		#region PrivateFunctions
		
		/// <summary>
		/// When isBoot is true the commander is activated and initialised; otherwise its object is
		/// deactivated and its component disabled.
		/// </summary>
		private void CheckFunctionEnabled( FunctionCommanderBase cmd, bool isBoot )
		{
			if(isBoot)
			{
				cmd.gameObject.SetActive(true);
				cmd.Init();
			}
			else
			{
				cmd.gameObject.SetActive(false);
				cmd.enabled = false;
				cmd = null;
			}
		}
		
		#endregion
		
		#region PublicFunctions
		internal override void Init(SceneManagerBase mgr, MediaPlayerCtrl videoPlayerController, PanoramaVideoParameter panoParameter)
		{
			m_SceneManager = (Pano2DVideo_OnlineSceneManager)mgr;
			m_VideoPlayerController = videoPlayerController;
			m_PanoParameter = panoParameter;
			
			SetListenrGaze();
			SetlistenerMediaPlayer();
			
			if (Pano2DVideo_OnlineSceneManager.tIsTest)
			{
				List<string> tTriggers = new List<string>{"Virtual_key", "OnGazeItem"};
				
				ralrarex.Panorama.QJ.Common.HeadCtr.Instance.AddTriggers(tTriggers);
			}
		}
		
		internal override void SetListenrGaze()
		{
			EventDelegate.Add(ralrarex.Panorama.QJ.Common.HeadCtr.Instance.onGaze, OnGaze);
			EventDelegate.Add(ralrarex.Panorama.QJ.Common.HeadCtr.Instance.outGaze, OutGaze);
		}
		internal override void SetlistenerMediaPlayer()
		{
		}
		
		internal override void PlayVideo(string path)
		{
			m_VideoPlayerController.Load(path, 0);
		}
		
		private void OnGaze()
		{	
			// The cross is forced full on every gaze event, even when nothing is hit.
			if (ralrarex.Panorama.QJ.Common.HeadCtr.Instance.UICross.fillAmount != 1)
			{
				ralrarex.Panorama.QJ.Common.HeadCtr.Instance.UICross.fillAmount = 1;
			}
			
			GameObject  obj = ralrarex.Panorama.QJ.Common.HeadCtr.Instance.GetCurHitObj();
			
			if(obj == null)
				return;
			
			// A click fires only when the loading fill is exactly 1 and no click has fired since
			// the last OutGaze. Both OnClick overloads are called, so an item may handle either
			// one.
			if(ralrarex.Panorama.QJ.Common.HeadCtr.Instance.UILoading.fillAmount == 1&&m_GazeOnCount == 0)
			{
				m_GazeOutCount=0;
				if( obj.GetComponent<GazeItemBase>() != null)//有GazeItemBase脚本的为目标对象
				{
					m_GazeOnCount=1;
					obj.GetComponent<GazeItemBase>().OnClick();
					obj.GetComponent<GazeItemBase>().OnClick(m_SceneManager);
				}
			}
		}
		private void OutGaze()
		{
			m_GazeOnCount=0;
			
			GameObject  obj = ralrarex.Panorama.QJ.Common.HeadCtr.Instance.GetCurHitObj();
			
			// With no hit object the method returns early, so HideFocus and ResetHead run only
			// when something is hit.
			if(obj == null)
				return;
			if( obj.GetComponent<GazeItemBase>() != null&&m_GazeOutCount==0)
			{
				m_GazeOutCount=1;
				obj.GetComponent<GazeItemBase>().OutClick();
			}
			
			m_SceneManager.HideFocus (1.0f);  
			ralrarex.Panorama.QJ.Common.HeadCtr.Instance.ResetHead(); 
		}
		
		#endregion
		
	}
}
