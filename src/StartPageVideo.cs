/*
 * Ends the start-up video by hiding it and loading the launcher scene.
 */
using UnityEngine;

namespace NorteNor
{
    /// <summary>
    /// 启动页视频：EnterNext结束视频，进入启动器
    /// </summary>
    public class StartPageVideo : MonoBehaviour
    {
        public void EnterNext()
        {
            gameObject.SetActive(false);
            SceneManager.Instance.LoadLevel("launcher");
        }
    }
}
