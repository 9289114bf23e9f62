/*
 * A WPF dialog for choosing a dubbing voice: the user can audition, favorite and pick an anchor,
 * and on submit the choice plus the speed and volume slider values go to static delegate holders
 * before the dialog closes. All audio plays through a single mediaPlayer element, while
 * TwAnchorViewModel tracks each anchor's play icon. Every path that calls StopPlay also calls a
 * view-model stop method, which keeps the player and the icons in step. The last-played anchor and
 * the tab index are kept in fields so MediaEnded and tab switches can reset the right icons.
 */
using daltelor.Common.Tw;
using daltelor.Models.Tw;
using daltelor.Utils;
using daltelor.ViewModels.Tw;
using Newtonsoft.Json.Linq;
using QRCoder;
using System;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Forms;
using NPOI.SS.UserModel;
using daltelor.Common;
using NPOI.Util;

using Color = System.Windows.Media.Color;

namespace daltelor.Views.Tw
{
	public partial class TwDubbingAnchor : System.Windows.Controls.UserControl
	{
		/// <summary>
		/// Index of the tab whose icons StopAllPlay resets; it starts at 1, the tab initUI selects
		/// by default.
		/// </summary>
		private int _previousSelectedIndex = 1; // 初始化默认值
		/// <summary>
		/// The anchor picked through NonEmotionalAnchor_Use; it stays null until the user picks
		/// one.
		/// </summary>
		private TwDubbingAnchorModel dubbingAnchorModel = null;

		public TwDubbingAnchor()
		{
			InitializeComponent();
			this.SizeChanged += new SizeChangedEventHandler(MainWindow_SizeChanged);
			this.DataContext = new TwAnchorViewModel();
		}

		private void MainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// 获取父元素的宽度和高度
			var parentWidth = this.ActualWidth;
			var parentHeight = this.ActualHeight;

			// Sizes the root panel relative to this control; for example, 1000x800 gives 800x496.
			dubbingAnchorRoot.Width = parentWidth * 0.8;
			dubbingAnchorRoot.Height = parentHeight * 0.62;
		}

		public void initUI()
		{
			var tweetsType = UserInfo.GetSettingString("tweetsType");
			// Only the setting "goodGoodsMixedCutting" opens tab 7; any other value opens tab 1.
			if (tweetsType == "goodGoodsMixedCutting")
			{
				tabControl.SelectedIndex = 7;
			}
			else
			{
				tabControl.SelectedIndex = 1;
			}
		}

		private void Close(object sender, RoutedEventArgs e)
		{
			CloseAllPlay();
			TwDialogUtil.CloseAnchorDialog();
		}

		private void Collection(object sender, RoutedEventArgs e)
		{
			var dubbingAnchorModel = (sender as FrameworkElement)!.DataContext as TwDubbingAnchorModel;
			var viewModel = (TwAnchorViewModel)this.DataContext;
			viewModel.Collection(dubbingAnchorModel);
		}

		private void NonCollection(object sender, RoutedEventArgs e)
		{
			// 获取按钮点击对象
			var dubbingAnchorModel = (sender as FrameworkElement)!.DataContext as TwDubbingAnchorModel;
			var viewModel = (TwAnchorViewModel)this.DataContext;
			viewModel.CancelCollection(dubbingAnchorModel);
		}
		
		private async void Audition(TwDubbingAnchorModel dubbingAnchorModel)
		{
			var url = dubbingAnchorModel.url;
            // Replace changes every occurrence of "https" in the URL to "http", not only the
            // scheme.
            if (url.Contains("https"))
            {
				url = url.Replace("https", "http");
            }
			await Task.Run(() =>
			{
                // The MediaElement must be used on the UI thread, so the work is sent back through
                // Dispatcher.Invoke; Task.Run only gives the method something to await.
                Dispatcher.Invoke(() =>
				{
					mediaPlayer.Source = new Uri(url, UriKind.RelativeOrAbsolute);
					mediaPlayer?.Play();
				});
			});
		}

		private async void StopPlay()
		{
			mediaPlayer?.Stop(); // 停止播放
		}

		private void NonEmotionalAnchor_Use(object sender, MouseButtonEventArgs e)
		{
			dubbingAnchorModel = (sender as FrameworkElement)!.DataContext as TwDubbingAnchorModel;
		}

		private void Back(object sender, MouseButtonEventArgs e)
		{
			CloseAllPlay();
			TwDialogUtil.CloseAnchorDialog();
		}

		private void SubmitAnchor(object sender, MouseButtonEventArgs e)
		{
			if(dubbingAnchorModel != null)
            {
				// With no pick, the earlier Send value is left as it was, but speed and volume are
				// always overwritten from the sliders.
				Delegate_DubbingAnchor.Send = dubbingAnchorModel;
			}
			Delegate_SpeedOfSpeech.SendSpeed = speedOfSpeech.Value.ToString();
			Delegate_SpeedOfSpeech.SendVolume = volumeOfSpeech.Value.ToString();
			CloseAllPlay();
			TwDialogUtil.CloseAnchorDialog();
		}
		/// <summary>
		/// The anchor most recently started in ClickPlayIcon, so that mediaPlayer_MediaEnded can
		/// reset its icon.
		/// </summary>
		private TwDubbingAnchorModel _playingAnchor;
		private void ClickPlayIcon(object sender, MouseButtonEventArgs e)
		{
			var dubbingAnchorModel = (sender as FrameworkElement)!.DataContext as TwDubbingAnchorModel;
            // The icon path doubles as the play state: the playing image means this click stops
            // playback, and any other image starts it and passes the current tab so the view model
            // updates the right list.
            if (dubbingAnchorModel.isPlayingIcon == "/Assets/Images/Tw/playingIcon.png")
			{
				StopPlay();
				TwAnchorViewModel model = (TwAnchorViewModel)this.DataContext;
				model.StopPlay(dubbingAnchorModel);
			}
			else
			{
				Audition(dubbingAnchorModel);
				_playingAnchor = dubbingAnchorModel;
				TwAnchorViewModel model = (TwAnchorViewModel)this.DataContext;
				model.Play(dubbingAnchorModel, tabControl.SelectedIndex);
			}
		}

		private void tabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			//tabControl切换时停止试听
			StopPlay();
			var selectedIndex = tabControl.SelectedIndex;
			TwAnchorViewModel model = (TwAnchorViewModel)this.DataContext;
			// Resets the icons of the tab being left, which is why the old index is used before it
			// is overwritten.
			model.StopAllPlay(_previousSelectedIndex);
			_previousSelectedIndex = selectedIndex; // 保存当前选项卡的索引
		}

		private void mediaPlayer_MediaEnded(object sender, RoutedEventArgs e)
		{
			StopPlay();
			TwAnchorViewModel model = (TwAnchorViewModel)this.DataContext;
			model.StopPlay(_playingAnchor);
		}

		private void CloseAllPlay()
		{
			StopPlay();
			TwAnchorViewModel model = (TwAnchorViewModel)this.DataContext;
			model.StopAllPlay(_previousSelectedIndex);
		}
	}
}
