/*
 * Subtitle picker window. The "OnSubTitleOk" event delivers the subtitle list. The handler asks
 * the Android activity whether to auto-load a subtitle and, if so, picks a default, fills the list
 * and broadcasts "OnSetSubTitle" with path, name and index. The panel opens only once a list with
 * at least two entries is ready. Opening it hides VideoPlayerSetting; the close button, back,
 * click and OK reshow it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ralrarex.localvideo
{
	public class subTitleWin : WinBase
	{
		public OperatableItem upSprte;
		public OperatableItem downSprite;

		private ListController listCtrl;
		public bool isReady=false;

		private static subTitleWin _instance = null;
		public static subTitleWin Instance
		{
			get { return _instance;}
		}

		private GameObject _PanelObj;

		private List<SubTitleUtils.SubTitleData> subTitleList;

		private ISubject subOnSubTitleOk;

		public SampleBtn closeBtn;

		void Awake()
		{
			// Each Awake overwrites the static instance, so the most recently woken window is the
			// one returned.
			_instance = this;
			subOnSubTitleOk =EventManager.Instance.Attach("OnSubTitleOk",OnSubTitleOk);

			// OnStart finds _PanelObj here, before anything reads Visiable.
			OnStart();

			closeBtn.OnItemClicked = delegate(WinBase WinBase) {
				this.Visiable=false;
				VideoPlayerSetting.Instance.gameObject.SetActive(true);
			};
		}

		public void Clear()
		{
			isReady=false;
			if(subTitleList!=null)
			{
				subTitleList.Clear();
			}
		}

		public bool CanShow()
		{
			// A single entry counts as nothing to choose, the same threshold the Visiable setter
			// uses.
			if(!isReady|| subTitleList==null || subTitleList.Count<=1)
			{
				if(subTitleList!=null)
				{
					DebugHelper.Log("isReady"+isReady.ToString()+"subTitleList.Count"+subTitleList.Count);
				}
				else
				{
					DebugHelper.Log("isReady"+isReady.ToString());
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// 控制显示/隐藏
		/// </summary>
		public bool Visiable
		{
			get
			{
				return _PanelObj.activeSelf;
			}

			set
			{
				if (value)
				{
					
					// Opening is silently ignored rather than queued when the list is not ready.
					if(!isReady || subTitleList.Count<=1)
						return;

					_PanelObj.SetActive(true);

					IsSelected = true;

					VideoPlayerSetting.Instance.gameObject.SetActive(false);

					CenterCross.Instance.EnableHide = false;

					// Show runs after the panel is active so the rebuilt list is visible.
					Show();
				}
				else
				{
					_PanelObj.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Start this instance.
		/// </summary>
		private void Start()
		{
			Init();
		}


		public void StartPlayer()
		{
		}

		#region base fun

		private void OnStart()
		{
			
			_PanelObj = transform.Find("panel").gameObject;
			listCtrl = _PanelObj.transform.Find("ListCtrl").GetComponent<ListController>();

			EventDelegate.Add(listCtrl.OnUpEndDo, OnUpEndDo);
			EventDelegate.Add(listCtrl.OnDownEndDo, OnDownEndDo);
			EventDelegate.Add(listCtrl.OnUpDo, OnUpDo);
			EventDelegate.Add(listCtrl.OnDownDo, OnDownDo);
			upSprte.SelectCallback = OnItemSelectedBack;
			downSprite.SelectCallback = OnItemSelectedBack;

			listCtrl.OnClickItemCallback = this.OnClick;
		}


		void OnItemSelectedBack(OperatableItem item)
		{
			BottomToolItem toolItem = item as BottomToolItem;
			// Only the next and previous page items page the list; other item types are ignored.
			if(toolItem.ItemType == BottomToolItem.Type.NextPage)
			{
				listCtrl.OnDownButtonClick();
			}
			else if(toolItem.ItemType == BottomToolItem.Type.PriviousPage)
			{
				listCtrl.OnUpButtonClick();
			}

		}

		private void OnSubTitleOk(params object[] param)
		{
			subTitleList = param[0] as List<SubTitleUtils.SubTitleData>;
			Debug.LogWarning("OnSubTitleOk "+subTitleList.Count);
			// isReady is set before the Java call, so the list counts as ready even if that call
			// throws.
			isReady=true;

			bool enableDefaultSub=true;

			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))   
			{     
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))   
				{
					Debug.LogWarning("isAutoLoadSubtitle");
					// CallStatic invokes a static method on the class of the current activity
					// object.
					enableDefaultSub = jo.CallStatic<bool>("isAutoLoadSubtitle");
				}

			}

			Debug.LogWarning("enableDefaultSub"+enableDefaultSub);

			if(enableDefaultSub && subTitleList.Count>1)
			{
				//优先选择chs
				int index=1;
				SubTitleUtils.SubTitleData curData=null;
				for(int i=0;i<subTitleList.Count;i++)
				{
					curData=subTitleList[i];
					if(curData.path.Contains(".chs") || curData.name.Contains(".chs"))
					{
						index = i;
						break;
					}
				}

				// A saved index overrides the search; it must parse as an integer within the
				// list's range, or the lookup below throws.
				if(!LocalVideoJumpLogic.VideoSubIndex.Equals("-1"))
				{
					//reload with presub
					index = int.Parse(LocalVideoJumpLogic.VideoSubIndex);
				}

				curData = subTitleList[index];
				listCtrl.Clear();
				object[] data = new object[subTitleList.Count];
				for (int i = 0; i < subTitleList.Count; i++)
				{
					data[i] = subTitleList[i].name;
				}
				listCtrl.AddItem(data);
				listCtrl.SetSelectIndex(index);
				DebugHelper.Log("index " + index + curData.path + " strSub " + curData.name);
				// The list is rebuilt and selected before the broadcast, so the window shows the
				// subtitle just applied.
				EventManager.Instance.Notify("OnSetSubTitle", curData.path, curData.name,index);
			}
		}

		private void OnEnable()
		{
			IsSelected=true;
		}


		private void Show()
		{
			// The current row is read before the list is cleared and rebuilt, so the same row is
			// reselected.
			int index = listCtrl.CurrentIndex;

			if(!isReady)return;
			listCtrl.Clear();
			object[] data = new object[subTitleList.Count];
			for (int i = 0; i < subTitleList.Count; i++)
			{
				data[i] =  subTitleList[i].name;
			}
			listCtrl.AddItem(data);
			listCtrl.SetSelectIndex(index);
		}

		private void OnUpDo()
		{
		}


		private void OnDownDo()
		{
		}


		private void OnUpEndDo()
		{
		}

		private void OnDownEndDo()
		{
		}

		public override bool OnBackButtonClick()
		{
			Visiable = false;
			VideoPlayerSetting.Instance.gameObject.SetActive(true);
			return true;
		}

		public override void OnClick()
		{

			
			// The window closes before the index is checked, so an invalid selection still closes
			// it.
			Visiable = false;
			VideoPlayerSetting.Instance.gameObject.SetActive(true);		


			if(subTitleList==null)
				return;

			SubTitleUtils.SubTitleData curData = null;
			// An index outside the list sends no "OnSetSubTitle" event.
			if (listCtrl.CurrentIndex >= 0 && listCtrl.CurrentIndex < subTitleList.Count)
				curData = subTitleList[listCtrl.CurrentIndex];

			if(curData==null)
			{
				return;
			}

			EventManager.Instance.Notify("OnSetSubTitle", curData.path, curData.name,listCtrl.CurrentIndex);
		}

		public override bool OnOkButtonClick()
		{
			base.OnOkButtonClick();
			// OK applies the choice through the same path as a list click.
			OnClick();
			return true;
		}

		#endregion


	}
}
