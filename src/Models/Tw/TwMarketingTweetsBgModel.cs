/*
 * Background image with its own id, the id of its marketing type, an image URL and a plain
 * selection flag that raises no change notification.
 */
namespace daltelor.Models.Tw
{
    /// <summary>
    /// 营销推文的背景图，成员名即接口返回的字段名。
    /// </summary>
    public class TwMarketingTweetsBgModel
    {
        public string id { get; set; }
        public string type_id { get; set; }
        public string bg_url { get; set; }
        public bool isChecked { get; set; }

        public TwMarketingTweetsBgModel(string id, string type_id, string bg_url, bool isChecked)
        {
            this.id = id;
            this.type_id = type_id;
            this.bg_url = bg_url;
            this.isChecked = isChecked;
        }
    }
}
