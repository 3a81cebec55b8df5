/*
 * Controls the online 2D video product. Construction tags it as Online2DVideo and boots the
 * back-key commander. Init keeps the scene manager, player and parameters and hooks OnGaze and
 * OutGaze onto HeadCtr's gaze events. A finished gaze on a GazeItemBase object clicks it once.
 * Leaving it triggers one out-click, then hides the focus and resets the head.
 */
using System.Collections.Generic;
using UnityEngine;
using ralrarex.Panorama.QJ.Common;
using ralrarex.Panorama.QJ.PanoVideo.Controller;

using ralrarex.Panorama.QJ.PanoVideo.Base;
using ralrarex.Panorama.QJ.PanoVideo.Pano2DVideo_Online;

namespace ralrarex.Panorama.QJ.PanoVideo.Pano2DVideo_Online
{
	public class Online2DVideoCtrl : PanoProductCtrlBase
	{
		#region ParametersDefined

		public VKeyBackCommander VKeyBackCMD;
		
		private Pano2DVideo_OnlineSceneManager m_SceneManager;
		
		/// <summary>
		/// Both counters are once-only guards. The on-counter blocks repeat clicks until OutGaze,
		/// and the out-counter blocks repeat out-clicks until a gated OnGaze passes.
		/// </summary>
		private int m_GazeOnCount;
		private int m_GazeOutCount;
		
		#endregion
		
		#region Constuctor
		
		public Online2DVideoCtrl()
		{
			m_ProductType = PanoramaProductType.Online2DVideo;
			
			VKeyBackCMD = VKeyBackCommander.Instance;
			
			CheckFunctionEnabled(VKeyBackCMD, true);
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
		
		internal override void SetlistenerMediaPlayer()
		{
		}
		
		internal override void SetListenrGaze()
		{
			EventDelegate.Add(ralrarex.Panorama.QJ.Common.HeadCtr.Instance.onGaze, OnGaze);
			EventDelegate.Add(ralrarex.Panorama.QJ.Common.HeadCtr.Instance.outGaze, OutGaze);
		}

		internal override void PlayVideo(string path)
		{
			m_VideoPlayerController.Load(path, 0);
		}

		/// <summary>
		/// When isBoot is true the commander's object is activated and Init runs; otherwise the
		/// object is deactivated and the component disabled.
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
		
		private void OnGaze()
		{	
			// The cross fill is set to 1 on every gaze event before any hit check.
			if (ralrarex.Panorama.QJ.Common.HeadCtr.Instance.UICross.fillAmount != 1)
			{
				ralrarex.Panorama.QJ.Common.HeadCtr.Instance.UICross.fillAmount = 1;
			}
			
			GameObject  obj = ralrarex.Panorama.QJ.Common.HeadCtr.Instance.GetCurHitObj();
			
			if(obj == null)
				return;
			
			// The click requires the loading fill to be exactly 1 and no click since the last
			// OutGaze. Entering this branch re-arms the out-click even if the object lacks
			// GazeItemBase.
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
			
			// A null hit skips the focus hide and head reset below.
			if(obj == null)
				return;
			if(  obj.GetComponent<GazeItemBase>() != null&&m_GazeOutCount==0)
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
