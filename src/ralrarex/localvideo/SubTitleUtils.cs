/*
 * Keeps the subtitle tracks of the current video and the parsed cues of the selected track, and
 * writes the matching cue text to one label. Load builds the track list and sends it out, and
 * Select(index) with an index into that list reads the file into two index-aligned lists of times
 * and texts. Show(position) then looks up the text for a playback position in milliseconds, so
 * Load must come before Select and Select before Show.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace ralrarex.localvideo
{
    /// <summary>
    /// 字幕：查找视频旁的字幕文件(.srt)，载入选中的一条并按播放位置显示在字幕标签上
    /// </summary>
    public class SubTitleUtils
    {
        public class SubTitleData
        {
            public string path;
            public string name;
        }

        /// <summary>
        /// NotifyFontChange的字号：0小、1中、2大
        /// </summary>
        private static readonly int[] FontSizes = { 24, 32, 40 };

        /// <summary>
        /// Matches a timing line "h:m:s,ms --&gt; h:m:s,ms", with a comma or a dot before the
        /// milliseconds and groups 1–4 and 5–8 holding start and end.
        /// </summary>
        private static readonly Regex Cue = new Regex(@"(\d+):(\d+):(\d+)[,.](\d+)\s*-->\s*(\d+):(\d+):(\d+)[,.](\d+)");

        private readonly UILabel _label;
        private List<SubTitleData> _tracks = new List<SubTitleData>();
        /// <summary>
        /// Each entry is {startMs, endMs} for the text at the same index in _texts.
        /// </summary>
        private readonly List<int[]> _times = new List<int[]>();
        private readonly List<string> _texts = new List<string>();

        public SubTitleUtils(UILabel label)
        {
            _label = label;
        }

        /// <summary>
        /// The tracks are the .srt files in the video's folder whose names start with the video's name, after the
        /// first entry, "无字幕" (no subtitles); they are sent as "OnSubTitleOk".
        /// </summary>
        public void Load(string videoPath)
        {
            _tracks = new List<SubTitleData> { new SubTitleData { path = string.Empty, name = "无字幕" } };
            // Clears the previous video's cues and label before the new track list is built.
            Select(0);
            string dir = Path.GetDirectoryName(videoPath);
            if (!string.IsNullOrEmpty(dir) && Directory.Exists(dir))
            {
                // For "movie.mp4" the pattern is "movie*.srt", which matches "movie.srt" and
                // "movie.en.srt" and also "movie2.srt".
                List<string> files = new List<string>(Directory.GetFiles(dir, Path.GetFileNameWithoutExtension(videoPath) + "*.srt"));
                files.Sort();
                foreach (string file in files)
                {
                    _tracks.Add(new SubTitleData { path = file, name = Path.GetFileName(file) });
                }
            }
            EventManager.Instance.Notify("OnSubTitleOk", _tracks);
        }

        /// <summary>
        /// Index 0 (or one out of range) shows no subtitles.
        /// </summary>
        public void Select(int index)
        {
            _times.Clear();
            _texts.Clear();
            _label.text = string.Empty;
            if (index <= 0 || index >= _tracks.Count)
            {
                return;
            }
            // Carriage returns are stripped so CRLF files split the same way, and cues are split
            // on blank or whitespace-only lines.
            string[] blocks = Regex.Split(File.ReadAllText(_tracks[index].path).Replace("\r", ""), @"\n\s*\n");
            foreach (string block in blocks)
            {
                Match m = Cue.Match(block);
                if (!m.Success)
                {
                    // A block with no timing line, such as trailing text, adds no cue.
                    continue;
                }
                _times.Add(new[] { Ms(m, 1), Ms(m, 5) });
                // Only the text after the timing line is kept, so the cue number above it is
                // dropped.
                _texts.Add(block.Substring(m.Index + m.Length).Trim());
            }
        }

        private static int Ms(Match m, int at)
        {
            // For 00:01:02,500 this gives ((0*60+1)*60+2)*1000+500 = 62500.
            return ((int.Parse(m.Groups[at].Value) * 60 + int.Parse(m.Groups[at + 1].Value)) * 60 + int.Parse(m.Groups[at + 2].Value)) * 1000 + int.Parse(m.Groups[at + 3].Value);
        }

        public void Show(int position)
        {
            string text = string.Empty;
            for (int i = 0; i < _times.Count; i++)
            {
                // The start is inclusive and the end exclusive, and where cues overlap the one
                // latest in the file wins; with none matching, the label is cleared.
                if (position >= _times[i][0] && position < _times[i][1])
                {
                    text = _texts[i];
                }
            }
            _label.text = text;
        }

        public void SetFontSize(int size)
        {
            // Sizes 0, 1 and 2 map to 24, 32 and 40.
            _label.fontSize = FontSizes[size];
        }
    }
}
