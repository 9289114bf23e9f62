/*
 * Official-document template entry that holds six strings plus the inherited notifying checked
 * flag.
 */
using daltelor.Common;

namespace daltelor.Models
{
    /// <summary>
    /// 公文写作模板：与 CreationContentModel 同样的字段，构造参数的顺序不同。
    /// </summary>
    public class DocumentsModel : CheckedModelBase
    {
        public string type { get; set; }
        public string title { get; set; }
        public string image { get; set; }
        public string content { get; set; }
        public string promptId { get; set; }
        public string url { get; set; }

        /// <summary>
        /// Here promptId is the fifth argument, after content. Because almost every argument is a
        /// string, passing them in CreationContentModel's order would compile and silently swap
        /// fields.
        /// </summary>
        public DocumentsModel(string type, string title, string image, string content, string promptId, string url, bool isChecked)
        {
            this.type = type;
            this.title = title;
            this.image = image;
            this.content = content;
            this.promptId = promptId;
            this.url = url;
            this.isChecked = isChecked;
        }
    }
}
