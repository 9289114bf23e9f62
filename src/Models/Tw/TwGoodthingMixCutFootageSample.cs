/*
 * Footage clip with an id, name, cover URL and video URL, inheriting the notifying checked flag.
 */
using daltelor.Common;

namespace daltelor.Models.Tw
{
    /// <summary>
    /// 一个镜头素材，成员名即接口返回的字段名；选中时界面显示勾选图标。
    /// </summary>
    public class TwGoodthingMixCutFootageSample : CheckedModelBase
    {
        public string resourceid { get; set; }
        public string name { get; set; }
        public string coverurl { get; set; }
        public string videourl { get; set; }

        public TwGoodthingMixCutFootageSample(string resourceid, string name, string coverurl, string videourl, bool isChecked)
        {
            this.resourceid = resourceid;
            this.name = name;
            this.coverurl = coverurl;
            this.videourl = videourl;
            // Sets IsChecked directly. The isChecked alias would have the same effect, raising
            // notifications for both names.
            IsChecked = isChecked;
        }
    }
}
