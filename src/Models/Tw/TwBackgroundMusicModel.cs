/*
 * Background track with an id, name and URL, inheriting the two-name play icon that notifies the
 * view. volume is a plain double and raises no notification.
 */
using daltelor.Common;

namespace daltelor.Models.Tw
{
    /// <summary>
    /// 背景音乐：volume 是 0 到 100 的音量，发送时除以 100；isPlayingIcon 是试听按钮的图标。
    /// </summary>
    public class TwBackgroundMusicModel : PlayingIconModelBase
    {
        public string id { get; set; }
        public string name { get; set; }
        public string url { get; set; }
        public double volume { get; set; }

        public TwBackgroundMusicModel(string id, string name, string url, string isPlayingIcon, double volume)
        {
            this.id = id;
            this.name = name;
            this.url = url;
            this.isPlayingIcon = isPlayingIcon;
            this.volume = volume;
        }
    }
}
