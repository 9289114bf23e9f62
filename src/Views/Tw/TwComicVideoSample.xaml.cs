/*
 * Previews a comic-to-video sample in a dialog. When the control loads, it takes the sample stored
 * in TwCommonDate.comicVideoSampleModel and shows its cover, name and video. The cover image stays
 * in view until the media element raises MediaOpened, and then the player replaces it. Back and
 * Close both close the dialog through TwDialogUtil, and GoToComicTweets closes it and passes the
 * same sample to the main window's story and comic tweet page.
 */
using Aliyun.OSS;
using daltelor.Common.Tw;
using daltelor.Models.Tw;
using daltelor.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using wf = System.Windows.Forms;
using daltelor.Common;
using System.Windows.Media.Imaging;

namespace daltelor.Views.Tw
{
    public partial class TwComicVideoSample : UserControl
    {
        MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        TwVideoSampleModel _comicVideoSampleModel;
        public TwComicVideoSample()
        {
            InitializeComponent();
            this.Loaded += ComicVideoSample_Loaded;
        }

        private void ComicVideoSample_Loaded(object sender, RoutedEventArgs e)
        {
            // The sample is read on each Loaded, so the current value in TwCommonDate is used.
            // Every "https" in the video URL is replaced with "http" before playback.
            _comicVideoSampleModel = TwCommonDate.comicVideoSampleModel;
            image.Source = new BitmapImage(new Uri(_comicVideoSampleModel.coverUrl));
            mediaPlayer.Source = new Uri(_comicVideoSampleModel.videoUrl.Replace("https", "http"));
            name.Text = _comicVideoSampleModel.resourceName;

            image.Visibility = Visibility.Visible;
            mediaPlayer.Visibility = Visibility.Collapsed;


        }
        private void Back(object sender, MouseButtonEventArgs e)
        {
            TwDialogUtil.CloseComicVideoSampleDialog();
        }

        //漫画转视频
        private void GoToComicTweets(object sender, MouseButtonEventArgs e) {
            TwDialogUtil.CloseComicVideoSampleDialog();
            // The dialog is closed first, then the sample is passed to the main window.
            _mainWindow.ShowStoryAndComicTweets(_comicVideoSampleModel);
        }

        private void mediaPlayer_MediaOpened(object sender, RoutedEventArgs e)
        {
            image.Visibility = Visibility.Collapsed;
            mediaPlayer.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Routed-event handler that reuses Back. Back does not use the null arguments.
        /// </summary>
        private void Close(object sender, RoutedEventArgs e)
        {
            Back(null, null);
        }
    }



}
