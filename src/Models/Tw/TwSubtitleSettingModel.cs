/*
 * Carries one set of subtitle and video layout choices: two ratio strings, an enable flag and font
 * settings. Sizes and colours stay as strings, so any numeric or colour parsing happens where the
 * values are used.
 */
namespace daltelor.Models.Tw
{
    public class TwSubtitleSettingModel
    {
        public string ratio { get; set; } //视频比例
        public string videoRatio { get; set; } //视频比例
        /// <summary>
        /// The only non-string field; the font fields are stored whatever this flag is, so readers
        /// must check it themselves.
        /// </summary>
        public bool enableSrt { get; set; } //  是否启用字幕
        public string fontCode { get; set; } // 字体编码
        public string fontName { get; set; }// 字体名称
        public string fontSize { get; set; }// 字号
        public string fontColor { get; set; }// 颜色
        public string outlineColor { get; set; }// 轮廓线颜色
        public string fontPosition { get; set; }// 字体位置

        public TwSubtitleSettingModel(string ratio,
            string videoRatio,
            bool enableSrt,
            string fontCode,
            string fontName,
            string fontSize,
            string fontColor,
            string outlineColor,
            string fontPosition)
        {
            this.ratio = ratio;
            this.videoRatio = videoRatio;
            this.enableSrt = enableSrt;
            this.fontCode = fontCode;
            this.fontName = fontName;
            this.fontSize = fontSize;
            this.fontColor = fontColor;
            this.outlineColor = outlineColor;
            this.fontPosition = fontPosition;
        }
    }

}
