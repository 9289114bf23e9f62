/*
 * Plain record for one template category. The constructor copies all eight string fields without
 * validation, keeping the creation and update times as text.
 */
namespace daltelor.Models.Ppt
{
    public class PptTemplateTypeModel
    {
        public string id { get; set; }
        public string parentCode { get; set; }
        public string code { get; set; }
        public string power { get; set; }
        public string name { get; set; }
        public string status { get; set; }
        public string createTime { get; set; }
        public string updateTime { get; set; }
        /// <summary>
        /// parentCode and code sit side by side with the same type, so the argument order must
        /// match this declaration.
        /// </summary>
        public PptTemplateTypeModel(string id,
            string parentCode,
            string code,
            string power,
            string name,
            string status,
            string createTime,
            string updateTime)
        {
            this.id = id;
            this.parentCode = parentCode;
            this.code = code;
            this.power = power;
            this.name = name;
            this.status = status;
            this.createTime = createTime;
            this.updateTime = updateTime;
        }
    }
}
