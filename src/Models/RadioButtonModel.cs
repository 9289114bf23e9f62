/*
 * Radio option whose value and text are plain strings, while its selection flag comes from the
 * notifying base class.
 */
using daltelor.Common;

namespace daltelor.Models
{
    /// <summary>
    /// 写作页面的单选项：type 是显示并发送的文字，value 是选项的值。
    /// 重新打开作品时代码会改 isChecked，所以它会通知界面。
    /// </summary>
    public class RadioButtonModel : CheckedModelBase
    {
        public string value { get; set; }
        public string type { get; set; }

        /// <summary>
        /// value comes first and type second, the reverse of the order in which the properties are
        /// declared.
        /// </summary>
        public RadioButtonModel(string value, string type, bool isChecked)
        {
            this.value = value;
            this.type = type;
            this.isChecked = isChecked;
        }
    }
}
