/*
 * Selectable option that holds a list position, a category key, a label and an image. Only the
 * inherited checked flag notifies bindings; index, type, title and image are plain properties.
 */
using daltelor.Common;

namespace daltelor.Models
{
    /// <summary>
    /// 一个可选项：写作模板的分类标签、改写设置的人群/风格/模板名等。
    /// index 是在列表中的位置，type 是分类键，title 是显示的文字。
    /// </summary>
    public class CreationTypeModel : CheckedModelBase
    {
        public int index { get; set; }
        public string type { get; set; }
        public string title { get; set; }
        public string image { get; set; }

        public CreationTypeModel(int index, bool isChecked, string type, string title, string image)
        {
            this.index = index;
            this.isChecked = isChecked;
            this.type = type;
            this.title = title;
            this.image = image;
        }
    }
}
