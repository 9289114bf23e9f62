/*
 * Plain record for one text sample. It holds ids, type, title, the sample text, a sort number, a
 * style id and a remark, all strings copied from the constructor.
 */
namespace daltelor.Models.Tw
{
    public class TwTextSampleModel
    {
        public string id { get; set; } //ID
        public string type { get; set; } //类型
        public string title { get; set; } //标题
        public string example_text { get; set; } //样例文案
        /// <summary>
        /// The sort number is text, so ordering by it as a string puts "10" before "9".
        /// </summary>
        public string sort_no { get; set; } //排序号
        public string style_id { get; set; } //样式ID
        public string remark { get; set; } //备注

        public TwTextSampleModel(string id, string type, string title, string example_text, string sort_no, string style_id, string remark)
        {
            this.id = id;
            this.type = type;
            this.title = title;
            this.example_text = example_text;
            this.sort_no = sort_no;
            this.style_id = style_id;
            this.remark = remark;
        }
    }
}
