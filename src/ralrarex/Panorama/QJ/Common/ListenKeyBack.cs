/*
 * Ties the remote's back key to leaving the playback scene: Start registers the handler, and
 * callers unregister and re-register it around panels that handle back themselves.
 */
using UnityEngine;

namespace ralrarex.Panorama.QJ.Common
{
    /// <summary>
    /// 返回键监听：遥控器返回键离开播放场景；清晰度面板打开时不监听
    /// </summary>
    public class ListenKeyBack : MonoBehaviour
    {
        public static ListenKeyBack thisScript;

        void Awake()
        {
            thisScript = this;
        }

        void Start()
        {
            RegisterBackBtnDo();
        }

        public void RegisterBackBtnDo()
        {
            EventDelegate.Add(PTInputManager.Instance.BackBtnDo, Back);
        }

        public void UnRegisterBackBtnDo()
        {
            EventDelegate.Remove(PTInputManager.Instance.BackBtnDo, Back);
        }

        void Back()
        {
            SceneCtrl.CreateInstance().Back();
        }
    }
}
