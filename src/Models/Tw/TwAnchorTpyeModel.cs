/*
 * Voice category whose anchorDatas collection can be replaced as a whole. Its setter stores the
 * new collection and raises a change notification, so bindings switch to it. id, name, type and
 * tag are plain properties.
 */
using daltelor.Common;
using System.Collections.ObjectModel;

namespace daltelor.Models.Tw
{
    /// <summary>
    /// 配音员分类（第一个是"收藏"）：anchorDatas 是该分类下的配音员，收藏时可能被整个替换。
    /// </summary>
    public class TwAnchorTpyeModel : ViewModelBase
    {
        public string id { get; set; }
        public string name { get; set; }
        public string type { get; set; }
        public string tag { get; set; }

        private ObservableCollection<TwDubbingAnchorModel> _anchorDatas;
        public ObservableCollection<TwDubbingAnchorModel> anchorDatas
        {
            get => _anchorDatas;
            set
            {
                _anchorDatas = value;
                // Called without a property name, unlike the explicit nameof calls in the base
                // classes.
                onPropertyChanged();
            }
        }

        public TwAnchorTpyeModel(string id, string name, string type, string tag, ObservableCollection<TwDubbingAnchorModel> anchorDatas)
        {
            this.id = id;
            this.name = name;
            this.type = type;
            this.tag = tag;
            // Goes through the setter, so construction also raises the notification.
            this.anchorDatas = anchorDatas;
        }
    }
}
