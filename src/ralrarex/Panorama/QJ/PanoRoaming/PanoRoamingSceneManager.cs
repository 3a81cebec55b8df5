/*
 * Loads a roaming scene's surround texture and background audio from the folder in the jump
 * parameter. The files are sorted by name, and for each kind the first file with a matching
 * extension goes to the asset loader.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using ralrarex.Panorama.QJ.Common;

namespace ralrarex.Panorama.QJ.PanoRoaming
{
    /// <summary>
    /// 漫游场景：从漫游目录加载环绕贴图(第一张图片)和背景音乐(第一个音频)
    /// </summary>
    public class PanoRoamingSceneManager : MonoBehaviour
    {
        static readonly string[] Pictures = { ".jpg", ".jpeg", ".png" };
        static readonly string[] Sounds = { ".mp3", ".ogg", ".wav" };

        void Start()
        {
            string folder = ((PanoramaWalkParameter)PanoramaJumpLogic.PanoramaParameter).LocalPath;
            // A missing folder gives no files, so nothing loads.
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder).OrderBy(f => f).ToArray() : new string[0];
            Load(files, Pictures, AllTypeEnum.AssetType.TypeAroundTexture);
            Load(files, Sounds, AllTypeEnum.AssetType.TypeAudio);
        }

        void Load(string[] files, string[] suffixes, AllTypeEnum.AssetType type)
        {
            // The extension is lowered first, so .JPG matches .jpg; a kind with no matching file
            // is skipped.
            string file = files.FirstOrDefault(f => suffixes.Contains(Path.GetExtension(f).ToLower()));
            if (file != null)
            {
                StartCoroutine(AssetsSetting.Instance.LoadAssetsSetting("file://" + file, type));
            }
        }
    }
}
