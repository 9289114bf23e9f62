/*
 * Holds one points record as three display strings. The sign stays inside num, so nothing here
 * parses it into a number.
 */
namespace daltelor.Models
{
    /// <summary>
    /// 一条积分记录：num 是带符号的数量（如 "+5"），desc 说明，timeformat 时间。
    /// </summary>
    public class GetRecordsModel
    {
        public string num { get; set; }
        public string desc { get; set; }
        public string timeformat { get; set; }

        public GetRecordsModel(string num, string desc, string timeformat)
        {
            this.num = num;
            this.desc = desc;
            this.timeformat = timeformat;
        }
    }
}
