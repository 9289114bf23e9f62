/*
 * Sample category that holds its samples in an observable collection, so additions and removals
 * reach bound lists. Reassigning sampleList itself raises no notification.
 */
using System.Collections.ObjectModel;

namespace daltelor.Models.Tw
{
    /// <summary>
    /// 好物混剪的样片分类，sampleList 是该分类下的样片。
    /// </summary>
    public class TwGoodthingMixCutType
    {
        public string typeId { get; set; }
        public string name { get; set; }
        public ObservableCollection<TwGoodthingMixCutSample> sampleList { get; set; }

        public TwGoodthingMixCutType(string typeId, string name, ObservableCollection<TwGoodthingMixCutSample> sampleList)
        {
            this.typeId = typeId;
            this.name = name;
            this.sampleList = sampleList;
        }
    }
}
