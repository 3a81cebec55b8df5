namespace ralrarex.localvideo
{
    /// <summary>
    /// What the flat player's media controllers share: the subtitles of the playing video. The chosen track
    /// ("OnSetSubTitle") goes to the active controller, the font size ("NotifyFontChange") to every subtitle label.
    /// </summary>
    public abstract class FlatMediaController : IMediaController
    {
        private SubTitleUtils _subTitle;

        protected virtual void Awake()
        {
            _subTitle = new SubTitleUtils(m_SubTitleText);
            EventManager.Instance.Attach("OnSetSubTitle", OnSetSubTitle);
            EventManager.Instance.Attach("NotifyFontChange", OnFontChange);
        }

        void Update()
        {
            _subTitle.Show(GetSeekPosition());
        }

        protected void LoadSubTitle(string url)
        {
            _subTitle.Load(url);
        }

        public override void setSubTitleIndex(int index)
        {
            _subTitle.Select(index);
        }

        private void OnSetSubTitle(params object[] param)
        {
            if (gameObject.activeInHierarchy)
            {
                setSubTitleIndex((int)param[2]);
            }
        }

        private void OnFontChange(params object[] param)
        {
            _subTitle.SetFontSize((int)param[0]);
        }
    }
}
