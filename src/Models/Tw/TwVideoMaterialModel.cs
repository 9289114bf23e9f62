/*
 * Plain record for one video material. It holds links to the plain video, the cover and the
 * subtitled sample, a duration and a maximum font-size value, all strings, plus a checked flag.
 */
namespace daltelor.Models.Tw
{
    public class TwVideoMaterialModel
    {
        public string id { get; set; }
        public string type { get; set; }//类型
        public string title { get; set; }//名称
        public string videourl { get; set; }//原视频（无字幕）
        public string corverurl { get; set; }//封面
        public string duration { get; set; }//时长
        public string sampleurl { get; set; }//样例（带字幕）
        public string fontsize { get; set; }// 最大字号数量

        /// <summary>
        /// A plain auto-property with no change notification, so bindings miss later writes; it
        /// starts false unless the constructor is told otherwise.
        /// </summary>
        public bool isChecked { set; get; }
        public TwVideoMaterialModel(string id, string type, string title, string videourl, string corverurl, string duration, string sampleurl, string fontsize, bool isChecked = false)
        {
            this.id = id;
            this.type = type;
            this.title = title;
            this.videourl = videourl;
            this.corverurl = corverurl;
            this.duration = duration;
            this.sampleurl = sampleurl;
            this.fontsize = fontsize;
            this.isChecked = isChecked;
        }
    }
}
