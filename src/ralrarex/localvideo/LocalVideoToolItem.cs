/*
 * Button that carries the tool action it stands for. TitleWin switches on ItemType to handle
 * clicks, and SampleMenu derives from this class.
 */
using UnityEngine;
namespace ralrarex.localvideo
{
    [RequireComponent(typeof(BoxCollider))]
    public class LocalVideoToolItem : SampleBtn
    {
        public enum LocalVideoToolItemType
        {
            None,
            Back,
            LocalVideo,
            FlyScreen,
            Commit,
            Setting,
            File,
            Folder,
            Refresh
        }

        public LocalVideoToolItem.LocalVideoToolItemType ItemType;
    }
}
