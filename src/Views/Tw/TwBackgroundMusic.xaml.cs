/*
 * Runs the background-music picker dialog, whose lists and play icons live in
 * TwBackgroundMusicViewModel. The control plays previews in one shared mediaPlayer and tells the
 * view model which track's icon to switch. The chosen, cleared or uploaded track is handed back
 * through Delegate_BackgroundMusic.Send, and then the dialog closes. _previousSelectedIndex
 * records the tab whose icons must be reset when the tab changes or the dialog closes.
 */
using daltelor.Common;
using daltelor.Common.Tw;
using daltelor.Models.Tw;
using daltelor.Utils;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using daltelor.ViewModels.Tw;
using Microsoft.Win32;
using MenuItem = System.Windows.Controls.MenuItem;
using ContextMenu = System.Windows.Controls.ContextMenu;
using Panel = System.Windows.Controls.Panel;
using HandyControl.Controls;

namespace daltelor.Views.Tw
{
    /// <summary>
    /// TwBackgroundMusic.xaml 的交互逻辑
    /// </summary>
    public partial class TwBackgroundMusic : UserControl
    {
        /// <summary>
        /// The track last started by its play icon, so MediaEnded can reset that icon.
        /// </summary>
        private TwBackgroundMusicModel _playingBgm;
        private int _previousSelectedIndex = 0;
        public TwBackgroundMusic()
        {
            InitializeComponent();
            this.SizeChanged += MainWindow_SizeChanged;
            this.DataContext = new TwBackgroundMusicViewModel();
        }
        /// <summary>
        /// Set by BackgroundMusic_Use and read only when the user confirms with
        /// SubmitBackgroundMusic.
        /// </summary>
        private TwBackgroundMusicModel backgroundMusicModel = null;

        private void MainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            double windowWidth = this.ActualWidth;
            double windowHeight = this.ActualHeight;
            // The music panel is kept at 80% of the control's width and 62% of its height. A
            // 1000×800 control gives 800×496.
            this.backgroundMusicRoot.Width = windowWidth * 0.8;
            this.backgroundMusicRoot.Height = windowHeight * 0.62;
        }
        public void initUI()
        {
            string tweetsType = UserInfo.GetSettingString("tweetsType");
            if (tweetsType == "goodGoodsMixedCutting")
            {
                // This tweet type opens on tab 6; every other type opens on tab 0.
                this.tabControl.SelectedIndex = 6;
            }
            else
            {
                this.tabControl.SelectedIndex = 0;
            }
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            CloseAllPlay();
            TwDialogUtil.CloseBackgroundMusicDialog();
        }

        private async void Audition(TwBackgroundMusicModel backgroundMusicMpdel)
        {
            var url = backgroundMusicMpdel.url;
            // Every "https" in the URL is replaced with "http" before the URL is given to the
            // player.
            if (url.Contains("https"))
            {
                url = url.Replace("https", "http");
            }
            await Task.Run(() => {
                // The source change and Play are marshalled back onto the UI thread that owns
                // mediaPlayer.
                this.Dispatcher.Invoke(() =>
                {
                    mediaPlayer.Source = new Uri(url, UriKind.RelativeOrAbsolute);
                    mediaPlayer.Play();
                 });
            });
        }
        private void BackgroundMusic_Use(object sender, MouseButtonEventArgs e)
        {
            this.backgroundMusicModel = (sender as FrameworkElement).DataContext as TwBackgroundMusicModel;
        }
        private void SubmitBackgroundMusic(object sender, MouseButtonEventArgs e)
        {
            if (this.backgroundMusicModel  != null)
            {
                // The slider's volume is copied into the chosen model just before it is sent.
                this.backgroundMusicModel.volume = this.volumeOfBg.Value;
                Delegate_BackgroundMusic.Send = this.backgroundMusicModel;
            }
            CloseAllPlay();
            TwDialogUtil.CloseBackgroundMusicDialog();
        }

        private void ClearBgm(object sender, RoutedEventArgs e)
        {
            CloseAllPlay();
            // Clearing sends a placeholder model with an empty URL and volume 50 rather than null.
            Delegate_BackgroundMusic.Send = new TwBackgroundMusicModel("", "无", "", "/Assets/Images/Common/bgmPrePlayIcon.png", 50);
            mediaPlayer?.Close();
            TwDialogUtil.CloseBackgroundMusicDialog();
        }

        private async void BackgroundMusic_Upload(object sender, RoutedEventArgs e)
        {
            CloseAllPlay();
            if (UserInfo.GetSettingString("userid") == null || "" == UserInfo.GetSettingString("userid"))
            {
                Close(null, null);
                TwDialogUtil.ShowLoginDialog();
                return;
            }
            if (UserInfo.GetSettingString("vipstatus") != "1")
            {
                Close(null, null);
                TwDialogUtil.ShowVipDialog();
                return;
            }
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = APP.AppName + "-选择音乐";
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Multiselect = false;
            openFileDialog.Filter = "mp3文件|*.mp3";
            if (openFileDialog.ShowDialog().Value)
            {
                // Close stops playback and closes the dialog before the upload starts. The upload
                // itself continues in this method.
                Close(null, null);
                string filePath = openFileDialog.FileName;
                string file = filePath.Substring(filePath.LastIndexOf("\\") + 1);
                // Only the text before the first dot is kept: "my.song.mp3" becomes "my".
                string fileName = file.Split('.')[0];
                DateTime dt = DateTime.Now;
                Uri uri = null;
                await Task.Run(() =>
                {
                    // The object key is built from the year, month and day without zero padding
                    // (month 3 becomes "3"), followed by the user id and the current Unix seconds.
                    uri = AliyunOssUtil.upload("web2/music/" + dt.Year.ToString() + "/" + dt.Month.ToString() + "/" + dt.Day.ToString() + "/"
                        + APP.UserId + DateTimeOffset.Now.ToUniversalTime().ToUnixTimeSeconds().ToString() + ".mp3", filePath); 
                });
                Delegate_BackgroundMusic.Send = new TwBackgroundMusicModel("", fileName, uri.ToString(), "", volumeOfBg.Value);
                mediaPlayer?.Close();
                TwDialogUtil.CloseBackgroundMusicDialog();
            }
        }

        private void ClickBgmPlayIcon(object sender, MouseButtonEventArgs e)
        {
            TwBackgroundMusicModel bgm = (sender as FrameworkElement).DataContext as TwBackgroundMusicModel;
            // The play icon's path decides whether the click stops or starts that track.
            if (bgm.isPlayingIcon == "/Assets/Images/Tw/bgmPlayingIcon.png")
            {
                StopPlay();
                ((TwBackgroundMusicViewModel)DataContext).StopPlay(bgm);
            }
            else
            {
                Audition(bgm);
                _playingBgm = bgm;
                ((TwBackgroundMusicViewModel)DataContext).Play(bgm, tabControl.SelectedIndex);
            }
        }
        private async void StopPlay()
        {
            mediaPlayer?.Stop();
        }

        private void tabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            StopPlay();
            int selectedIndex = tabControl.SelectedIndex;
            ((TwBackgroundMusicViewModel)DataContext).StopAllPlay(_previousSelectedIndex);
            _previousSelectedIndex = selectedIndex;
        }

        private void mediaPlayer_MediaEnded(object sender, RoutedEventArgs e)
        {
            StopPlay();
            ((TwBackgroundMusicViewModel)DataContext).StopPlay(_playingBgm);
        }

        private void CloseAllPlay()
        {
            StopPlay();
            ((TwBackgroundMusicViewModel)DataContext).StopAllPlay(_previousSelectedIndex);
        }
    }
}
