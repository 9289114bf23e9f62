/*
 * Voice entry that carries the server's string fields, local play and listen state, the collected
 * marker under two names, and the emotion values sent with requests. It inherits the notifying
 * play icon, so the icon on an item already shown can change. Every other property is a plain
 * auto-property whose changes the view does not hear about.
 */
using daltelor.Common;

namespace daltelor.Models.Tw
{
    /// <summary>
    /// 配音员（音色）。isPlayingIcon 是试听按钮的图标，由代码修改，界面会跟着更新；
    /// collection 为 "1" 表示已收藏。isEmotion、degree、style 随配音请求一起发送。
    /// </summary>
    public class TwDubbingAnchorModel : PlayingIconModelBase
    {
        public string id { get; set; }
        public string name { get; set; }
        public string vaild { get; set; }
        public string url { get; set; }//试听地址
        public string desc { get; set; }
        public string country { get; set; }
        public string price { get; set; }
        public string gender { get; set; }
        public string type { get; set; }//分类
        public string lg { get; set; }//语言
        public string character { get; set; }
        public string icon { get; set; }//头像
        public string tag { get; set; }
        public string issvip { get; set; }
        public string issrt { get; set; }
        public string emotion { get; set; }
        /// <summary>
        /// Plain bool; unlike the icon, changing it raises no notification.
        /// </summary>
        public bool isPlaying { get; set; }//是否正在播放该音色
        /// <summary>
        /// Stored as text, not a bool, so it holds whatever string callers pass.
        /// </summary>
        public string isListened { get; set; }//是否已经试听过该音色
        public string isEmotion { get; set; }
        public string degree { get; set; }
        public string style { get; set; }

        // 是否已经收藏 0代表未收藏 1代表已收藏
        public string Collection { get; set; }

        // 是否已经收藏 0代表未收藏 1代表已收藏
        public string collection
        {
            // Both names read and write the same auto-property, so they never disagree.
            get => Collection;
            set => Collection = value;
        }

        /// <summary>
        /// Takes 23 positional arguments, almost all strings. collection is the 19th and
        /// isPlayingIcon the 20th, so a swapped pair compiles without error.
        /// </summary>
        public TwDubbingAnchorModel(string id, string name, string vaild, string url, string desc, string country, string price,
            string gender, string type, string lg, string character, string icon, string tag, string issvip, string issrt,
            string emotion, bool isPlaying, string isListened, string collection, string isPlayingIcon, string isEmotion,
            string degree, string style)
        {
            this.id = id;
            this.name = name;
            this.vaild = vaild;
            this.url = url;
            this.desc = desc;
            this.country = country;
            this.price = price;
            this.gender = gender;
            this.type = type;
            this.lg = lg;
            this.character = character;
            this.icon = icon;
            this.tag = tag;
            this.issvip = issvip;
            this.issrt = issrt;
            this.emotion = emotion;
            this.isPlaying = isPlaying;
            this.isListened = isListened;
            // Stores into Collection through the alias.
            this.collection = collection;
            // Runs the base setter, so construction raises notifications for both icon names.
            this.isPlayingIcon = isPlayingIcon;
            this.isEmotion = isEmotion;
            this.degree = degree;
            this.style = style;
        }
    }
}
