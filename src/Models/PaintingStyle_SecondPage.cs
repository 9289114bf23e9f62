/*
 * Painting style option with a title, a descriptive prompt, an image URL and the style value to
 * send. Unlike the resolution option, its isChecked is a plain auto-property, so toggling it
 * raises no change notification.
 */
namespace daltelor.Models
{
    /// <summary>
    /// 绘画风格：styleId 是请求时发送的风格值，prompt 是该风格的描述词。
    /// </summary>
    public class PaintingStyle_SecondPage
    {
        public string id { get; set; }
        public string title { get; set; }
        public string prompt { get; set; }
        public string url { get; set; }
        public string styleId { get; set; }

        public bool isChecked { get; set; }//是否选中

        public PaintingStyle_SecondPage(string id, string title, string prompt, string url, string styleId, bool isChecked)
        {
            this.id = id;
            this.title = title;
            this.prompt = prompt;
            this.url = url;
            this.styleId = styleId;
            this.isChecked = isChecked;
        }
    }
}
