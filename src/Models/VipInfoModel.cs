/*
 * Purchasable package record with its list position, product fields kept as server strings, and
 * the inherited two-name checked flag. Prices, quantity and duration stay text, so any math or
 * comparison needs parsing in callers. The constructor sets isChecked last, which already raises
 * notifications for both names.
 */
using daltelor.Common;

namespace daltelor.Models
{
    /// <summary>
    /// 会员套餐或加油包：index 是在列表中的位置（加油包从 3 开始），realprice 是实际支付的价格。
    /// 代码切换 isChecked 时界面上绑定的 IsChecked 也会更新。
    /// </summary>
    public class VipInfoModel : CheckedModelBase
    {
        /// <summary>
        /// Plain int position; changing it raises no notification, only the checked flag does.
        /// </summary>
        public int index { get; set; }
        public string title { get; set; }
        public string productid { get; set; }
        public string productname { get; set; }
        public string orginalprice { get; set; }
        public string realprice { get; set; }
        public string quantity { get; set; }
        public string producttype { get; set; }
        public string duration { get; set; }
        public string sellquantity { get; set; }
        public string note { get; set; }

        public VipInfoModel(int index, string title, string productid, string productname, string orginalprice, string realprice,
            string quantity, string producttype, string duration, string sellquantity, string note, bool isChecked)
        {
            this.index = index;
            this.title = title;
            this.productid = productid;
            this.productname = productname;
            this.orginalprice = orginalprice;
            this.realprice = realprice;
            this.quantity = quantity;
            this.producttype = producttype;
            this.duration = duration;
            this.sellquantity = sellquantity;
            this.note = note;
            this.isChecked = isChecked;
        }
    }
}
