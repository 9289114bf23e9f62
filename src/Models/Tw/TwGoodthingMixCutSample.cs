/*
 * Sample video with an id, category id, name, prompt text, cover URL and video URL, all strings
 * copied unchanged. typeid links it to its category, and no property notifies bindings.
 */
namespace daltelor.Models.Tw
{
    /// <summary>
    /// 好物混剪的样片，成员名即接口返回的字段名。
    /// </summary>
    public class TwGoodthingMixCutSample
    {
        public string sampleid { get; set; }
        public string typeid { get; set; }
        public string name { get; set; }
        public string prompt { get; set; }
        public string coverurl { get; set; }
        public string videourl { get; set; }

        public TwGoodthingMixCutSample(string sampleid, string typeid, string name, string prompt, string coverurl, string videourl)
        {
            this.sampleid = sampleid;
            this.typeid = typeid;
            this.name = name;
            this.prompt = prompt;
            this.coverurl = coverurl;
            this.videourl = videourl;
        }
    }
}
