using System.Collections.Generic;
using UnityEngine;
using static Services;

namespace ralrarex.Panorama.QJ.Common
{
    /// <summary>
    /// 播放场景控制：返回(回到打开它的列表或订阅页，由Android直接启动时退出)，返回键，定时回收内存，数数打点，初始视角
    /// </summary>
    public class SceneCtrl
    {
        // Seconds between two unloads of unused assets.
        private const float CollectInterval = 30f;

        // The list scene each in-app launch type returns to; any other name is the scene itself (the subscription scene).
        private static readonly Dictionary<string, string> ListScenes = new Dictionary<string, string>
        {
            { "Movie", "PanoramaVideo" },
            { "SingleImage", "PanoramaPicture" },
            { "tours", "PanoramaRoaming" }
        };

        private static SceneCtrl _instance;
        private static string _loadMilliseconds = string.Empty;
        private float _lastCollect;

        public static SceneCtrl CreateInstance()
        {
            if (_instance == null)
            {
                _instance = new SceneCtrl();
            }
            return _instance;
        }

        /// <summary>
        /// "Vertical" means the Android side launched the viewer, so leaving it quits to Android.
        /// </summary>
        public void Back()
        {
            string last = PanoramaJumpLogic.LastSceneName;
            if (last == "Vertical")
            {
                GlobalService.Quit();
                return;
            }
            string scene;
            Application.LoadLevel(ListScenes.TryGetValue(last, out scene) ? scene : last);
        }

        public void BackByESCKey()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Back();
            }
        }

        /// <summary>
        /// Called every frame; collects at most once per CollectInterval.
        /// </summary>
        public void GarbageCollection()
        {
            if (Time.time - _lastCollect < CollectInterval)
            {
                return;
            }
            _lastCollect = Time.time;
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

        /// <summary>
        /// 数数打点：stage "1" the player starts loading, "2" it is ready (with the time SetCoutOffObjectTime kept);
        /// type "1" local 2D, "2" live, "4" online, "9" 360 3D.
        /// </summary>
        public static void CountOffByType(string stage, string type)
        {
            var pairs = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("stage", stage),
                new KeyValuePair<string, string>("type", type)
            };
            if (stage == "2")
            {
                pairs.Add(new KeyValuePair<string, string>("time", _loadMilliseconds));
            }
            GlobalService.ReportLog(ReportLogAndroidInterface.ReportType.VideoPlayer, pairs);
        }

        public static void SetCoutOffObjectTime(string objectName, string milliseconds)
        {
            _loadMilliseconds = milliseconds;
        }

        /// <summary>
        /// Turns the rig so that the head, looking where it now looks, faces the angle.
        /// </summary>
        public static void SetViewAngle(float angle, GameObject mojingMain, GameObject vrHead)
        {
            mojingMain.transform.localEulerAngles = new Vector3(0, angle - vrHead.transform.localEulerAngles.y, 0);
        }
    }
}
