/*
 * One node of a recursive template tree. Each node holds its own string fields plus an observable
 * collection of child nodes of the same type. Its isChecked is a plain auto-property that raises
 * no change notification, so bound views do not see selection changes made in code.
 */
using System.Collections.ObjectModel;

namespace daltelor.Models
{
    /// <summary>
    /// AI 写真 / 证件照的模板树中的一个节点（分类或模板），成员名即接口返回的字段名，
    /// 所以也可以直接由 JToken.ToObject 生成；list 是下一级节点。
    /// </summary>
    public class FaceMergeModel
    {
        public string id { get; set; }
        public string name { get; set; }
        public string cove_url { get; set; }
        public string pid { get; set; }
        public string order_num { get; set; }
        public string is_cat { get; set; }
        public string template_id { get; set; }
        public string valid { get; set; }
        public string belong_type { get; set; }
        /// <summary>
        /// The constructor stores whatever collection it is given by reference, including null for
        /// a node that has no children.
        /// </summary>
        public ObservableCollection<FaceMergeModel> list { get; set; }
        public bool isChecked { get; set; }

        public FaceMergeModel(string id, string name, string cove_url, string pid, string order_num, string is_cat, string template_id,
            string valid, string belong_type, ObservableCollection<FaceMergeModel> list, bool isChecked)
        {
            this.id = id;
            this.name = name;
            this.cove_url = cove_url;
            this.pid = pid;
            this.order_num = order_num;
            this.is_cat = is_cat;
            this.template_id = template_id;
            this.valid = valid;
            this.belong_type = belong_type;
            this.list = list;
            this.isChecked = isChecked;
        }
    }
}
