/*
 * Tags a settings button, which needs a BoxCollider, with its item type.
 */
using MJLocalPlayVideo;
using UnityEngine;

namespace ralrarex.localvideo
{
    [RequireComponent(typeof (BoxCollider))]
    public class LocalVideoSettingTool : SampleBtn
    {
        public LocalVideoSettingToolItemType ItemType;
    }
}
