/*
 * One chat message. content and way are plain properties, so editing them after display does not
 * refresh the view. The three notifying properties each store into a private field and then call
 * onPropertyChanged.
 */
using daltelor.Common;

namespace daltelor.Models.Tw
{
    /// <summary>
    /// 聊天推文的一条消息：way "0" 左边（对方）、"1" 右边（自己）；chatPageMode "0" 白天、"1" 夜间。
    /// 切换模式和头像时代码会改已发的消息，所以头像和模式会通知界面。
    /// </summary>
    public class TwChatModel : ViewModelBase
    {
        public string content { get; set; }

        public string way { get; set; }

        private string _leftAvatar;
        /// <summary>
        /// Like the other two setters, this calls onPropertyChanged with no explicit name.
        /// </summary>
        public string leftAvatar { get => _leftAvatar; set { _leftAvatar = value; onPropertyChanged(); } }

        private string _rightAvatar;
        public string rightAvatar { get => _rightAvatar; set { _rightAvatar = value; onPropertyChanged(); } }

        private string _chatPageMode;
        public string chatPageMode { get => _chatPageMode; set { _chatPageMode = value; onPropertyChanged(); } }

        public TwChatModel(string content, string way, string leftAvatar, string rightAvatar, string chatPageMode)
        {
            this.content = content;
            this.way = way;
            // Goes through the notifying setters, so construction raises three notifications.
            this.leftAvatar = leftAvatar;
            this.rightAvatar = rightAvatar;
            this.chatPageMode = chatPageMode;
        }
    }
}
