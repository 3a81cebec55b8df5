/*
 * Builds a gaze-opened resolution popup for the online 2D video scene. When a gaze click reaches
 * OnClick with the scene manager, it spawns one panel in front of the VR head unless the static
 * flag says one exists, sets its label from Pano2DVideo_OnlineSceneManager.curResolution, and
 * passes the panel to Puqing, Biaoqing or Gaoqing. Each of those hides the current resolution's
 * button and stacks the others. Which buttons remain depends on whether the manager's HdPlayUrl
 * and GdPlayUrl are empty and on GlobalService.GetHdTestResult().
 */
using System.Collections.Generic;
using UnityEngine;
using static Services;
using ralrarex.Panorama.QJ.PanoVideo.Base;


namespace ralrarex.Panorama.QJ.PanoVideo.Pano2DVideo_Online.GazeController 
{
	public class ToggleItemLogic: GazeItemBase
	{
		Pano2DVideo_OnlineSceneManager manager;
		public GameObject m_VRHead;
		public GameObject m_PreResolutionGO;

		private GameObject m_PuqingGO;
		private GameObject m_BiaoqingGO;
		private GameObject m_GaoqingGO;
		/// <summary>
		/// Shared by every instance: once it is true, further clicks spawn no panel. Start clears
		/// it, and this class sets it only after instantiating a panel.
		/// </summary>
		public static bool isExsitResolutionPl = false;

		// Use this for initialization
		void Start () 
		{
			isExsitResolutionPl = false;
		}
		
		// Update is called once per frame
		void Update ()
		{
		}
		
		/// <summary>
		/// The parameterless overload does nothing; only the overload taking the scene manager
		/// builds the popup.
		/// </summary>
		public override void OnClick ()
		{
		}

		public override void OnClick (SceneManagerBase sceneManager)
		{
			// The manager must be stored before the list methods run, because they read its
			// m_PanoParameter URLs.
			manager = (Pano2DVideo_OnlineSceneManager)sceneManager;

			if(isExsitResolutionPl == false)
			{
				GameObject obj = Instantiate (m_PreResolutionGO) as GameObject;
				// The panel is parented to the head so the local position (0, 0.3, 0.99) places it
				// just above and ahead of the view. It is unparented at the end, which keeps that
				// world pose so it stops following the head.
				obj.transform.parent=m_VRHead.transform;
				obj.transform.localPosition=new Vector3(0,0.3f,0.99f);
				float zAngle= m_VRHead.transform.localEulerAngles.z;		
				// A head roll strictly between 90 and 270 degrees counts as upside down, so the
				// panel is rolled 180 to match. For example, z = 200 gives 180, while z = 45 or
				// exactly 90 gives 0.
				if(zAngle>90 && zAngle<270)
				{
					obj.transform.localRotation=Quaternion.Euler(0,0,180);
				}
				else
				{
					obj.transform.localRotation=Quaternion.Euler(0,0,0);
				}
				obj.transform.parent=null;
				isExsitResolutionPl = true;

				// The three buttons are cached for the list methods to toggle and move. The paths
				// must match the prefab, since .gameObject on a missing child throws.
				m_PuqingGO = obj.transform.FindChild("Pl_Resolution/Popup/List/Btn_Puqing").gameObject;
				m_BiaoqingGO = obj.transform.FindChild("Pl_Resolution/Popup/List/Btn_Biaoqing").gameObject;
				m_GaoqingGO = obj.transform.FindChild("Pl_Resolution/Popup/List/Btn_Gaoqing").gameObject;

				// Values 0, 1 and 2 select Puqing, Biaoqing and Gaoqing. Any other value leaves
				// the label and list as the prefab has them.
				if (Pano2DVideo_OnlineSceneManager.curResolution == 0)
				{
					obj.transform.FindChild("Pl_Resolution/Popup/Lbl_Choose").GetComponent<UILabel>().text = "普清";
					Puqing(obj);
				}
				else if(Pano2DVideo_OnlineSceneManager.curResolution == 1)
				{
					obj.transform.FindChild("Pl_Resolution/Popup/Lbl_Choose").GetComponent<UILabel>().text = "标清";
					Biaoqing(obj);
				}
				else if(Pano2DVideo_OnlineSceneManager.curResolution == 2)
				{
					obj.transform.FindChild("Pl_Resolution/Popup/Lbl_Choose").GetComponent<UILabel>().text = "高清";
					Gaoqing(obj);
				}
			}
		}
	

		/// <summary>
		/// All three list methods follow one layout rule: the current resolution's button is
		/// hidden. A single remaining button sits at y = -60 over a background 60 high; two sit at
		/// -60 and -110 over a background 110 high.
		/// </summary>
		private void Biaoqing( GameObject tGO )//当前清晰度是标清
		{
			// Without HdPlayUrl, only Puqing is offered.
			if (manager.m_PanoParameter.HdPlayUrl == string.Empty) { 
				m_PuqingGO.SetActive (true);
				m_BiaoqingGO.SetActive (false);
				m_GaoqingGO.SetActive (false);

				tGO.transform.FindChild ("Pl_Resolution/Popup/List/Sp_BG").transform.GetComponent<UISprite> ().height = 60;
				m_PuqingGO.transform.localPosition = new Vector3 (0, -60, 0);
			} else 
			{
				// The switch compares int casts of HdTestResult. Health and MemoryNotEnough offer
				// only Puqing, and Unhealth offers Gaoqing, adding Puqing when GdPlayUrl is set.
				// Any other result leaves the buttons as they were.
				switch (GlobalService.GetHdTestResult ()) 
				{
				case (int)HdTestResult.Health:
				case (int)HdTestResult.MemoryNotEnough:
					m_PuqingGO.SetActive (true);
					m_BiaoqingGO.SetActive (false);
					m_GaoqingGO.SetActive (false);

					tGO.transform.FindChild ("Pl_Resolution/Popup/List/Sp_BG").transform.GetComponent<UISprite> ().height = 60;
					m_PuqingGO.transform.localPosition = new Vector3 (0, -60, 0);

					break;
				case (int)HdTestResult.Unhealth:
					// With GdPlayUrl empty, Gaoqing alone takes the -60 slot.
					if (manager.m_PanoParameter.GdPlayUrl == string.Empty) { 
						m_PuqingGO.SetActive (false);
						m_BiaoqingGO.SetActive (false);
						m_GaoqingGO.SetActive (true); 
					
						tGO.transform.FindChild ("Pl_Resolution/Popup/List/Sp_BG").transform.GetComponent<UISprite> ().height = 60;
						m_GaoqingGO.transform.localPosition = new Vector3 (0, -60, 0);
					} else 
					{
					
						m_PuqingGO.SetActive (true);
						m_BiaoqingGO.SetActive (false);
						m_GaoqingGO.SetActive (true); 
					
						tGO.transform.FindChild ("Pl_Resolution/Popup/List/Sp_BG").transform.GetComponent<UISprite> ().height = 110;
						m_PuqingGO.transform.localPosition = new Vector3 (0, -60, 0);
						m_GaoqingGO.transform.localPosition = new Vector3 (0, -110, 0);
					}
					break;
				}
			
			}
		}

		private void Puqing( GameObject tGO )//当前清晰度是普清
		{
			// Without HdPlayUrl only Biaoqing is offered. Health and MemoryNotEnough give the same
			// result, while Unhealth adds Gaoqing below it at -110. GdPlayUrl is not checked in
			// this method.
			if (manager.m_PanoParameter.HdPlayUrl == string.Empty) { 
				m_PuqingGO.SetActive (false);
				m_BiaoqingGO.SetActive (true);
				m_GaoqingGO.SetActive (false);
			
				tGO.transform.FindChild ("Pl_Resolution/Popup/List/Sp_BG").transform.GetComponent<UISprite> ().height = 60;
				m_BiaoqingGO.transform.localPosition = new Vector3 (0, -60, 0);
			} else 
			{
				switch (GlobalService.GetHdTestResult ()) 
				{
				case (int)HdTestResult.Health:
				case (int)HdTestResult.MemoryNotEnough:
					m_PuqingGO.SetActive (false);
					m_BiaoqingGO.SetActive (true);
					m_GaoqingGO.SetActive (false);
				
					tGO.transform.FindChild ("Pl_Resolution/Popup/List/Sp_BG").transform.GetComponent<UISprite> ().height = 60;
					m_BiaoqingGO.transform.localPosition = new Vector3 (0, -60, 0);
					break;
				case (int)HdTestResult.Unhealth:
					m_PuqingGO.gameObject.SetActive (false);
					m_BiaoqingGO.SetActive (true);
					m_GaoqingGO.SetActive (true);

					 
					tGO.transform.FindChild ("Pl_Resolution/Popup/List/Sp_BG").transform.GetComponent<UISprite> ().height = 110;
					m_BiaoqingGO.transform.localPosition = new Vector3 (0, -60, 0);
					m_GaoqingGO.transform.localPosition = new Vector3 (0, -110, 0);
					break;
				}
			}
		}

		private void Gaoqing( GameObject tGO )//当前清晰度是高清
		{
			// Only GdPlayUrl decides here, and the HD test result is not read. An empty URL offers
			// Biaoqing alone; otherwise Puqing goes at -60 and Biaoqing at -110.
			if(manager.m_PanoParameter.GdPlayUrl == string.Empty)
			{
				m_PuqingGO.SetActive(false);
				m_BiaoqingGO.SetActive(true);
				m_GaoqingGO.SetActive(false);

				tGO.transform.FindChild("Pl_Resolution/Popup/List/Sp_BG").transform.GetComponent<UISprite>().height=60;
				m_BiaoqingGO.transform.localPosition=new Vector3(0,-60,0);
			}
			else
			{
				m_PuqingGO.SetActive(true);
				m_BiaoqingGO.SetActive(true);
				m_GaoqingGO.SetActive(false);

				tGO.transform.FindChild("Pl_Resolution/Popup/List/Sp_BG").transform.GetComponent<UISprite>().height=110;
				m_PuqingGO.transform.localPosition=new Vector3(0,-60,0);
				m_BiaoqingGO.transform.localPosition=new Vector3(0,-110,0);
			}
		}

		/// <summary>
		/// Gaze-out does nothing here, so the static flag keeps its value.
		/// </summary>
		public override void OutClick ()
		{

		}

	}
}
