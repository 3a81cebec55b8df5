using UnityEngine;
namespace ralrarex.onlinevideo
{
	/// <summary>
	/// Telvafen live control: up and down buttons change volume, and back asks before leaving.
	/// </summary>
	internal class OLLiveZeemotControlPanel : OLPlayerControlPanelBase
	{
		private bool AddMutl;
		
		private OLLIveTelvafenInfoPanel OLInfoPanel;
		
		private float ChangeMutlTime;
		
		private float m_ChangeTime = 1f;
		
		private void Start()
		{	
			m_playMode = PLAY_MODE.playLive;
			OLInfoPanel = (OLLIveTelvafenInfoPanel)InfoPanel;
		}

		public override void OnBackButtonClick()
		{
		    ConfirmAndBack();
		}

        public override void OnMenuButtonClick()
        {
            ToggleMenu();
        }

        public override void OnUpButtonClick()
		{
            IncreaseVolume();
        }

        public override void OnDownButtonClick()
        {
            DecreaseVolume();
        }
	}
}
