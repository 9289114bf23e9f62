/*
 * Groups mix-cut resources under one category: seven string fields describe the category, and
 * mixCutResourceList holds its items.
 */
using System.Collections.ObjectModel;

namespace daltelor.Models.Tw
{
    public class TwMixCutResourceTypeModel
    {
        public string id { set; get; }
        public string name { set; get; }
        public string type_id { set; get; }
        public string appid { set; get; }
        public string valid { set; get; }
        public string version { set; get; }
        public string sort_no { set; get; }
        public ObservableCollection<TwMixCutResourceModel> mixCutResourceList { set; get; }

        public TwMixCutResourceTypeModel(string id,
            string name,
            string type_id,
            string appid,
            string valid,
            string version,
            string sort_no,
            ObservableCollection<TwMixCutResourceModel> mixCutResourceList)
        {
            this.id = id;
            this.name = name;
            this.type_id = type_id;
            this.appid = appid;
            this.valid = valid;
            this.version = version;
            this.sort_no = sort_no;
            // Keeps the caller's collection reference rather than a copy, so adding or removing
            // items through either reference changes what this category shows; null is stored as
            // is.
            this.mixCutResourceList = mixCutResourceList;
        }
    }

}
