/*
 * Subtitle font option with names, code, preview and download URLs and a type. Its selection flag
 * is a plain property that raises no change notification, so a toggled font shows its new state
 * only when the view reads it again.
 */
namespace daltelor.Models.Tw
{
    /// <summary>
    /// 字幕字体：code 与 fontName 随字幕参数发送，name 是显示的名字。
    /// </summary>
    public class TwFontModel
    {
        public string fontName { get; set; }
        public string code { get; set; }
        public string previewUrl { get; set; }
        public string name { get; set; }
        public string fontUrl { get; set; }
        public string type { get; set; }
        public bool isChecked { get; set; }

        public TwFontModel(string fontName, string code, string previewUrl, string name, string fontUrl, string type, bool isChecked)
        {
            this.fontName = fontName;
            this.code = code;
            this.previewUrl = previewUrl;
            this.name = name;
            this.fontUrl = fontUrl;
            this.type = type;
            this.isChecked = isChecked;
        }
    }
}
