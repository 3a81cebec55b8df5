/*
 * Base for gaze buttons: subclasses implement OnClick and OutClick, and the overload taking a
 * scene manager does nothing unless overridden.
 */
using UnityEngine;

namespace ralrarex.Panorama.QJ.PanoVideo.Base
{
    /// <summary>
    /// 头控按钮：注视停留满时点击(两个OnClick都被调用)，移开时OutClick
    /// </summary>
    public abstract class GazeItemBase : MonoBehaviour
    {
        public abstract void OnClick();

        public virtual void OnClick(SceneManagerBase sceneManager)
        {
        }

        public abstract void OutClick();
    }
}
