/*
 * One chat message as both saved data and a binding source. The lowercase properties are what
 * Newtonsoft.Json writes and reads, and the capitalised [JsonIgnore] properties are what the view
 * binds to. Only setting Content notifies the view; setting icon, background, role or content
 * directly does not.
 */
using daltelor.Common;
using Newtonsoft.Json;

namespace daltelor.ViewModels
{
    /// <summary>
    /// 对话中的一条消息：icon 头像，background 气泡颜色，content 文本，role "1" 用户、"0" AI。
    /// 回答是逐字打出来的，Content 每次变化都会通知界面；整个对话以 JSON 存在设置 aiDialoageRecord 里。
    /// </summary>
    public class ChatMessage : ViewModelBase
    {
        public string icon { get; set; }
        public string background { get; set; }
        public string content { get; set; }
        public string role { get; set; }

        [JsonIgnore]
        public string Icon => icon;

        [JsonIgnore]
        public string Background => background;

        [JsonIgnore]
        public string Content
        {
            get => content;
            set
            {
                content = value;
                onPropertyChanged();
            }
        }

        /// <summary>
        /// role defaults to "0", so a caller that leaves it out builds an AI message.
        /// </summary>
        public ChatMessage(string icon, string background, string content, string role = "0")
        {
            this.icon = icon;
            this.background = background;
            this.content = content;
            this.role = role;
        }
    }
}
