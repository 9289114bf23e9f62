/*
 * Writing template entry that holds its category key, server id and display strings. It inherits
 * the two-name checked flag, so selection changes reach the view.
 */
using daltelor.Common;

namespace daltelor.Models
{
    /// <summary>
    /// 写作模板：type 是分类键（"1" 到 "9"），promptId 是模板在服务端的id。
    /// 整个列表以 JSON 存在设置 templateDatas 里，再读回来做筛选。
    /// </summary>
    public class CreationContentModel : CheckedModelBase
    {
        public string type { get; set; }
        public string promptId { get; set; }
        public string title { get; set; }
        public string image { get; set; }
        public string content { get; set; }
        public string url { get; set; }

        public CreationContentModel(string type, string promptId, string title, string image, string content, string url, bool isChecked)
        {
            this.type = type;
            this.promptId = promptId;
            this.title = title;
            this.image = image;
            this.content = content;
            this.url = url;
            // Assigning through isChecked runs the base IsChecked setter, so construction already
            // raises notifications for both names.
            this.isChecked = isChecked;
        }
    }
}
