/*
 * One cell in the paged fly-screen list, showing either a folder icon or a movie thumbnail with a
 * trimmed name for a FlyContentData entry. SetData decides the kind from the entry's bDir text and
 * loads the thumbnail through CachePic's callback. Focus and selection changes scale the cell and
 * toggle the highlight child that matches its kind. Clicking a folder passes the selection on
 * through the base PageItem, while clicking a movie reports the click and starts fly-screen
 * playback in the local video player.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace ralrarex.flyscreen {
    public class FlyContentListItem : PageItem {
        UITexture movieTexture;
        GameObject folderObj;
        GameObject movieBg;
        GameObject folderBg;
        bool isFoler = false;
        FlyContentData data;
        UILabel textName;
        /// <summary>
        /// Texture the movie child had at Awake. ClearData restores it, and it is used whenever the
        /// thumbnail callback returns null.
        /// </summary>
        private Texture _DefaultTexture;

        void Awake() {            
            movieTexture = transform.Find("movie").gameObject.GetComponent<UITexture>();
            _DefaultTexture = movieTexture.mainTexture;
            folderObj = transform.Find("folder").gameObject;
            movieBg = transform.Find("movie/sel").gameObject;
            folderBg = transform.Find("folder/sel").gameObject;
            textName = transform.Find("name").gameObject.GetComponent<UILabel>();
            UpdateState();
            UpdateBg(false);
        }

        private void UpdateState() {
            if (isFoler) {
                movieTexture.gameObject.SetActive(false);
                folderObj.SetActive(true);
            } else {                
                movieTexture.gameObject.SetActive(true);
                folderObj.SetActive(false);
            }
        }

        /// <summary>
        /// Only the highlight of the current kind is changed; the other kind's highlight keeps its
        /// state.
        /// </summary>
        void UpdateBg(bool isShow) {
            if (isFoler) {
                folderBg.SetActive(isShow);
            } else {
                movieBg.gameObject.SetActive(isShow);
            }
        }

        /// <summary>
        /// Nothing happens before SetData has stored an entry. Folders go through base.Select
        /// rather than Select, which keeps this from re-entering the override that calls OnClick.
        /// </summary>
        public override void OnClick() {
            if (data == null) return;
            if (isFoler) {
                base.Select();
                ReportLogAndroidInterface.Instance.ReportLogRequest(ReportLogAndroidInterface.ReportType.ClickReport, "pagetype", "D_flyvideo", "clicktype", "jump", "title", data.name);
            } else {
                ReportLogAndroidInterface.Instance.ReportLogRequest(ReportLogAndroidInterface.ReportType.ClickReport, "pagetype", "D_flyvideo", "clicktype", "play", "title", data.name);
                DeSelect();
                LocalVideoJumpLogic.VideoPlayType = VideoPlayType.FlyScreen;
                ralrarex.localvideo.LocalVideo.Instance.WinType = ralrarex.localvideo.LocalVideo.WINDOW_TYPE.video_player;
                ralrarex.localvideo.LocalVideoPlayer.Instance.StartFlyPlay(data.path, data.name);
            }
        }

        public override void ClearData() {
            base.ClearData();
            textName.text = string.Empty;
            movieTexture.mainTexture = _DefaultTexture;
        }

        /// <summary>
        /// A null entry hides the cell. The shown name drops the last extension only when the dot
        /// is not the first character: "clip.final.mp4" becomes "clip.final", while ".hidden" stays
        /// whole. The result is then passed to Truncate with 16.
        /// </summary>
        public override void SetData(object data) {
            if (data == null) {
                gameObject.SetActive(false);
                return;
            }
            gameObject.SetActive(true);
            this.data = data as FlyContentData;
            string showName = this.data.name;
            int tLastIndex = this.data.name.LastIndexOf(".");
            if (tLastIndex > 0) {
                showName = this.data.name.Remove(tLastIndex);
            }
            textName.text = ZiMuTest.LocalBookUtil.StringHelper.Truncate(showName, 16);
            Debug.LogWarning("data.bDir" + this.data.bDir);
            // bDir is text, so only the exact string "True" marks a folder.
            if (this.data.bDir == "True") {
                isFoler = true;
            } else {
                isFoler = false;
                this.data.CachePic((Texture pic_texture) => {
                    if (pic_texture != null) {
                        movieTexture.mainTexture = pic_texture;
                    }else {
                        movieTexture.mainTexture = _DefaultTexture;
                    }
                });
            }
            UpdateState();
            UpdateBg(false);
            base.SetData(data);
        }

        /// <summary>
        /// The click action runs first, so selecting a movie cell starts playback before the scale
        /// and highlight are applied.
        /// </summary>
        public override void Select() {
            OnClick();
            TweenScale.Begin(gameObject, 0.2f, new Vector3(1.2f, 1.2f, 1f));
            UpdateBg(true);
        }

        public override void DeSelect() {
            base.DeSelect();
            UpdateBg(false);
            TweenScale.Begin(gameObject, 0.2f, Vector3.one);
        }

        public override void GotFocus() {
            TweenScale.Begin(gameObject, 0.2f, new Vector3(1.2f, 1.2f, 1f));
            base.GotFocus();
            UpdateBg(true);
        }

        public override void LostFocus() {
            base.LostFocus();
            UpdateBg(false);
            TweenScale.Begin(gameObject, 0.2f, Vector3.one);
        }
    }
}
