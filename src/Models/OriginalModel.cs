/*
 * Article type for the rewrite settings. It holds a position, name, id, description and the raw
 * JSON tokens of its template names, plus a checked flag that raises no notification.
 */
using Newtonsoft.Json.Linq;

namespace daltelor.Models
{
    /// <summary>
    /// 改写设置的文章类型：list 是该类型下的模板名称。
    /// </summary>
    public class OriginalModel
    {
        public int index { get; set; }
        public string name { get; set; }
        public string id { get; set; }
        public string content { get; set; }
        /// <summary>
        /// Kept as raw JToken values, so callers convert each entry themselves; the array is stored
        /// by reference.
        /// </summary>
        public JToken[] list { get; set; }
        public bool isChecked { get; set; }

        public OriginalModel(int index, string name, string id, string content, JToken[] list, bool isChecked)
        {
            this.index = index;
            this.name = name;
            this.id = id;
            this.content = content;
            this.list = list;
            this.isChecked = isChecked;
        }
    }
}
