/*
 * Keeps one selection flag in a single backing field that is exposed under two property names, so
 * a set through either name raises change notifications for both.
 */
namespace daltelor.Common
{
    /// <summary>
    /// 可勾选的选项：XAML 绑定 IsChecked，代码多用 isChecked，两者是同一个值，改动任何一个都会通知界面。
    /// </summary>
    public class CheckedModelBase : ViewModelBase
    {
        // 是否选中
        private bool _isChecked;
        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                _isChecked = value;
                onPropertyChanged(nameof(IsChecked));
                onPropertyChanged(nameof(isChecked));
            }
        }

        // 是否选中
        public bool isChecked
        {
            get => IsChecked;
            // Routing through IsChecked keeps a single backing field, so the two names always hold
            // the same value.
            set => IsChecked = value;
        }
    }
}
