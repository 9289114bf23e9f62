/*
 * Rewrite mode with a numeric Id, a name and an image, inheriting the notifying checked flag. The
 * constructor takes isChecked before the image.
 */
using daltelor.Common;

namespace daltelor.Models
{
    /// <summary>
    /// 改写方式（润色、改写、创意）：Id 也就是 APP.ChangeType 的值。
    /// </summary>
    public class TypeModel : CheckedModelBase
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Image { get; set; }

        public TypeModel(int id, string name, bool isChecked, string image)
        {
            Id = id;
            Name = name;
            this.isChecked = isChecked;
            Image = image;
        }
    }
}
