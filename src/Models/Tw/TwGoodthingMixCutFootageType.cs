/*
 * Shot slot in a sample that groups candidate footage clips. Selected is a plain flag that the
 * constructor leaves false, so callers set it when a clip is chosen, and the view is not notified
 * of the change.
 */
using System.Collections.ObjectModel;

namespace daltelor.Models.Tw
{
    /// <summary>
    /// 样片的一个镜头种类：footageList 是可选的镜头素材，Selected 表示已选了一个。
    /// </summary>
    public class TwGoodthingMixCutFootageType
    {
        public string sampleid { get; set; }
        public string footageid { get; set; }
        public string name { get; set; }
        public ObservableCollection<TwGoodthingMixCutFootageSample> footageList { get; set; }

        public bool Selected { get; set; }

        public TwGoodthingMixCutFootageType(string sampleid, string footageid, string name, ObservableCollection<TwGoodthingMixCutFootageSample> footageList)
        {
            this.sampleid = sampleid;
            this.footageid = footageid;
            this.name = name;
            this.footageList = footageList;
        }
    }
}
