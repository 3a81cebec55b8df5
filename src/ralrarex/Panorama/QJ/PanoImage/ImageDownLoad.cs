/*
 * Shows the title and thumbnail of the current panorama picture, starts its download and displays
 * progress as it is reported. Awake publishes the component as the static Instance and registers
 * the progress callback with the Android interface. StartDownLoad reads the picture parameter
 * stored in PanoramaJumpLogic, so that parameter must already be a PanoramaPictureParameter or the
 * casts throw.
 */
using UnityEngine;
using ralrarex.Panorama.QJ.Common;
using ralrarex.Panorama.List.Scripts;
using ralrarex.Panorama.Services;
using ralrarex.Panorama.List.Scripts.Data;

using ralrarex.Panorama.QJ.PanoImage;

namespace ralrarex.Panorama.QJ.PanoImage
{
    public class ImageDownLoad : MonoBehaviour
    {

        public UILabel ImageTittle;

        public UILabel DownLoadProgress;

        [HideInInspector]
        public string DownloadStatus;

        public OnlinePicture OnlinePicture;

        public static ImageDownLoad Instance;
        
        
        void Awake()
        {
            Instance = this;
            // Plain assignment replaces any callback registered earlier, so only the most recently
            // awoken instance receives progress.
            PanoramaAndroidInterface.Instance.OnDoloadingDataCallBack = OnDoloadingDataCallBack; //DownloadID--获取下载信息
        }

        // Use this for initialization
        void Start()
        {
            
        }

        public void StartDownLoad()
        {

            ImageTittle.text = ((PanoramaPictureParameter)PanoramaJumpLogic.PanoramaParameter).Title;
            ThumbnailUrl();
            DownLoad();
            
        }

        void ThumbnailUrl()
        {
            string Url = ((PanoramaPictureParameter)PanoramaJumpLogic.PanoramaParameter).LogoUrl;
            DebugHelper.Log("UIThumbnailUrl----" + Url);
            OnlinePicture.SetPictureUrl(Url);
        }

     
        void DownLoad()
        {
            string id = ((PanoramaPictureParameter)PanoramaJumpLogic.PanoramaParameter).Id;
            DebugHelper.Log("DownLoad id----" + id);
            string json = ((PanoramaPictureParameter)PanoramaJumpLogic.PanoramaParameter).OtherParameters;

            DebugHelper.Log("DownLoad OtherParameters----" + json);

            // Only a null json string selects the id-only download call; an empty string still
            // goes to the json overload.
            if (json == null)
            {
                Download(id);
                DebugHelper.Log("---Download(id)---");
            }
            else
            {
                Download(id, json);
                DebugHelper.Log("---Download(id,json)---");
            }
        }

        void OnDoloadingDataCallBack(PanoramaDownLoadingData data)
        {
            // Progress is multiplied by 100 before formatting, so 0.25 is shown as "25%".
            DownLoadProgress.text = (data.Progress * 100).ToString() + "%";
            DownloadStatus = data.DownloadStatus;

            DebugHelper.Log("DownLoadProgress.text====" + (data.Progress * 100).ToString() + "%");
            DebugHelper.Log("DownloadStatus====" + DownloadStatus);
        }

        /// <summary>
        /// 下载
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool Download(string id)
        {
            // Returns true whatever the download service does with the request.
            PanoramaServices.DownloadService.Download(id);
            return true;
        }

        /// <summary>
        /// 下载---json方式
        /// </summary>
        /// <param name="id"></param>
        /// <param name="json"></param>
        /// <returns></returns>
        public bool Download(string id, string json)
        {
            PanoramaServices.DownloadService.Download(id, json);
            return true;
        }
    }
}
