/*
 * Stores a play-button icon value in one field under two property names, so a set through either
 * name raises change notifications for both.
 */
namespace daltelor.Common
{
    /// <summary>
    /// 可试听的条目（配音员、背景音乐）：XAML 绑定 isPlayingIcon，视图模型改 IsPlayingIcon，两者是同一个值，
    /// 改动任何一个都会通知界面。
    /// </summary>
    public class PlayingIconModelBase : ViewModelBase
    {
        // 试听图标
        private string _isPlayingIcon;
        public string IsPlayingIcon
        {
            get => _isPlayingIcon;
            set
            {
                _isPlayingIcon = value;
                onPropertyChanged(nameof(IsPlayingIcon));
                onPropertyChanged(nameof(isPlayingIcon));
            }
        }

        // 试听图标
        public string isPlayingIcon
        {
            get => IsPlayingIcon;
            set => IsPlayingIcon = value;
        }
    }
}
