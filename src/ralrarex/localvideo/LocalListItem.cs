using UnityEngine;

namespace ralrarex.localvideo
{
    /// <summary>
    /// One tile of the local video grid: the name, with the folder or the video icon.
    /// </summary>
    public class LocalListItem : PageItem
    {
        UILabel textName;
        GameObject folderObj;
        GameObject movieObj;

        void Awake()
        {
            textName = transform.Find("name").gameObject.GetComponent<UILabel>();
            folderObj = transform.Find("folder").gameObject;
            movieObj = transform.Find("movie").gameObject;
        }

        /// <summary>
        /// A null entry hides the tile, as the grid blanks the unused slots of a page.
        /// </summary>
        public override void SetData(object data)
        {
            if (data == null)
            {
                gameObject.SetActive(false);
                return;
            }
            gameObject.SetActive(true);
            LocalVideoData video = (LocalVideoData)data;
            textName.text = video.name;
            folderObj.SetActive(video.IsFolder);
            movieObj.SetActive(!video.IsFolder);
            base.SetData(data);
        }
    }
}
