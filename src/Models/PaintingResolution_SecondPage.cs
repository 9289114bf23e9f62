/*
 * Aspect-ratio option that keeps the pixel width and height as strings ready to send. The
 * inherited two-name checked flag notifies the view on selection.
 */
using daltelor.Common;

namespace daltelor.Models
{
    /// <summary>
    /// 绘画比例：resolution 如 "16:9"，pixelW / pixelH 是请求时发送的像素宽高。
    /// </summary>
    public class PaintingResolution_SecondPage : CheckedModelBase
    {
        public string id { get; set; }
        public string resolution { get; set; }
        public string url { get; set; }
        /// <summary>
        /// Both pixel values are strings; nothing here parses or validates them.
        /// </summary>
        public string pixelW { get; set; }
        public string pixelH { get; set; }

        public PaintingResolution_SecondPage(string id, string resolution, string url, string pixelW, string pixelH, bool isChecked)
        {
            this.id = id;
            this.resolution = resolution;
            this.url = url;
            this.pixelW = pixelW;
            this.pixelH = pixelH;
            this.isChecked = isChecked;
        }
    }
}
