/*
 * Marketing tweet type that owns two observable collections, one of TwPaintingStyle materials and
 * one of background images, alongside its id, icon and name. The constructor keeps both
 * collections by reference, so later edits to them show in bound lists, while replacing either
 * property raises no notification.
 */
using System.Collections.ObjectModel;

namespace daltelor.Models.Tw
{
    /// <summary>
    /// 营销推文的一个类型：marketingTweetsMaterialList 是它的样式，marketingTweetsBgList 是它的背景。
    /// </summary>
    public class TwMarketingSampleModel
    {
        public string id { get; set; }
        public string icon { get; set; }
        public string name { get; set; }
        public ObservableCollection<TwPaintingStyle> marketingTweetsMaterialList { get; set; }
        public ObservableCollection<TwMarketingTweetsBgModel> marketingTweetsBgList { get; set; }

        public TwMarketingSampleModel(string id, string icon, string name, ObservableCollection<TwPaintingStyle> marketingTweetsMaterialList,
            ObservableCollection<TwMarketingTweetsBgModel> marketingTweetsBgList)
        {
            this.id = id;
            this.icon = icon;
            this.name = name;
            this.marketingTweetsMaterialList = marketingTweetsMaterialList;
            this.marketingTweetsBgList = marketingTweetsBgList;
        }
    }
}
