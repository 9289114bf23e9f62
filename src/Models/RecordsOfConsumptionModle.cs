/*
 * Holds one billing record as seven strings copied unchanged by the constructor. fee stays text,
 * so any arithmetic or formatting happens in callers. No property raises change notifications.
 */
namespace daltelor.Models
{
    /// <summary>
    /// 一条消费记录（账单），开发票时用它的 tradeno、billid 和 fee。
    /// </summary>
    public class RecordsOfConsumptionModle
    {
        public string description { get; set; }
        public string time { get; set; }
        public string userid { get; set; }
        public string fee { get; set; }
        public string tradeno { get; set; }
        public string type { get; set; }
        public string billid { get; set; }

        public RecordsOfConsumptionModle(string description, string time, string userid, string fee, string tradeno, string type, string billid)
        {
            this.description = description;
            this.time = time;
            this.userid = userid;
            this.fee = fee;
            this.tradeno = tradeno;
            this.type = type;
            this.billid = billid;
        }
    }
}
