/*
 * Chat background option with a position, name, image URL and opacity text. Nothing here parses
 * the opacity, and no property notifies bindings.
 */
namespace daltelor.Models.Tw
{
    /// <summary>
    /// 聊天推文的背景：index 0 是"上传"项；opacity 是 0 到 100 的透明度文字。
    /// </summary>
    public class TwChatBgModel
    {
        public int index { get; set; }
        public string name { get; set; }
        public string url { get; set; }
        public string opacity { get; set; }

        public TwChatBgModel(int index, string name, string url, string opacity)
        {
            this.index = index;
            this.name = name;
            this.url = url;
            this.opacity = opacity;
        }
    }
}
