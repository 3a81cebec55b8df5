/*
 * Base for panorama windows: the window manager passes Android's data to these virtual hooks, and
 * each does nothing unless a window overrides it.
 */
using System;
using ralrarex.Panorama.List.Scripts.Data;

namespace ralrarex.Panorama.List.Scripts.Windows
{
    /// <summary>
    /// 全景窗体基类：PanoramaWindowManager把Android端的回调交给窗体
    /// </summary>
    public class PanoramaWindowBase : OperatableWindow
    {
        public virtual void OnListDataCallBack(PanoramaData data)
        {
        }

        public virtual void OnDoloadingDataCallBack(PanoramaDownLoadingData data)
        {
        }

        public virtual void SetItemStatus(string id, PanoramaItemStatus status)
        {
        }

        public virtual void OnGetServerTimeCallBack(DateTime? serverTime)
        {
        }
    }
}
