namespace daltelor.Models
{
    /// <summary>
    /// 我的作品：一条保存的写作记录，也是 SqliteHelperUtil 中 writing_model_info 表的一行。
    /// type 0 模板写作，1 文案改写，2 公文写作；conditions 是生成时各输入项用 '|' 连接的文本。
    /// </summary>
    public class WritingModel
    {
        public string text { get; set; }//生成的文本
        public string question { get; set; }//模板标题
        /// <summary>
        /// A record built with the empty constructor holds 0 until the database assigns a key.
        /// </summary>
        public int writeId { get; set; }//自增主键
        public string promptId { get; set; }//模板id
        public int type { get; set; }//作品类型
        public string createTime { get; set; }//保存时间
        public bool illegal { get; set; }//是否违规
        /// <summary>
        /// Inputs are joined with '|', so an input that itself contains '|' yields extra parts when
        /// split back.
        /// </summary>
        public string conditions { get; set; }//生成条件

        public WritingModel()
        {
        }

        public WritingModel(string text, string question, int writeId, string promptId, int type, string createTime, bool illegal, string conditions)
        {
            this.text = text;
            this.question = question;
            this.writeId = writeId;
            this.promptId = promptId;
            this.type = type;
            this.createTime = createTime;
            this.illegal = illegal;
            this.conditions = conditions;
        }
    }
}
