using daltelor.Common;

namespace daltelor.Models
{
    /// <summary>
    /// 改写方式（润色、改写、创意）：Id 也就是 APP.ChangeType 的值。
    /// </summary>
    public class TypeModel : ViewModelBase
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Image { get; set; }

        // 是否选中
        private bool _isChecked;
        public bool isChecked
        {
            get => _isChecked;
            set
            {
                _isChecked = value;
                onPropertyChanged();
            }
        }

        public TypeModel(int id, string name, bool isChecked, string image)
        {
            Id = id;
            Name = name;
            this.isChecked = isChecked;
            Image = image;
        }
    }
}
