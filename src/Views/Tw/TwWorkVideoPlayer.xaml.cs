/*
 * Plays one work's video from the URL in its model, keeping a progress slider and time labels in
 * step with playback and offering play/pause, stop and a save-to-disk download. The constructor
 * builds a 500 ms timer and calls LoadVideo, which starts playback and the timer; MediaOpened then
 * sizes the slider to the video length in seconds. Two flags coordinate the slider: one pauses
 * timer updates while the user drags, the other keeps timer-driven value changes from acting as
 * seeks. Play/pause reads the media element's state by reflection.
 */
using daltelor.Models.Tw;
using daltelor.Utils;
using System;
using System.IO;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace daltelor.Views.Tw
{
    /// <summary>
    /// TwWorkVideoPlayer.xaml 的交互逻辑
    /// </summary>
    public partial class TwWorkVideoPlayer : Window
    {
        /// <summary>
        /// Started and stopped together with Play, Pause, Stop, end of media and failure, so the
        /// slider moves only while playback runs.
        /// </summary>
        private DispatcherTimer _progressTimer;

        TwWorksModel worksModel;

        private bool _isMediaPlayerManualSeek = false; // 用来标记滑块是否手动拖动
        /// <summary>
        /// True only while the timer writes the slider value, so ProgressSlider_ValueChanged
        /// updates the label without seeking.
        /// </summary>
        private bool _isTimerUpdatingSlider = false;
        public TwWorkVideoPlayer(TwWorksModel model)
        {
            InitializeComponent();
            worksModel = model;
            _progressTimer = new DispatcherTimer();
            _progressTimer.Interval = TimeSpan.FromMilliseconds(500);
            _progressTimer.Tick += ProgressTimer_Tick;

            LoadVideo();
        }

        private void LoadVideo()
        {
            try
            {
                var videoUrl = worksModel.result;

                // Replace changes every occurrence of "https" in the string, not just the scheme,
                // so the video is requested over http.
                if (videoUrl.Contains("https"))
                {
                    videoUrl = videoUrl.Replace("https", "http");
                }


                MediaPlayer.Source = new Uri(videoUrl);
                MediaPlayer.Play();
                // The icon shows the action the next click will take, here pause because playback
                // has just started.
                this.playImageButton.Source = new BitmapImage(new Uri("/Assets/Images/Tw/workpause.png", UriKind.Relative));
                _progressTimer.Start();


                // Uses the unmodified result URL, so ".../clips/demo.mp4" gives the title
                // "demo.mp4".
                this.Title = System.IO.Path.GetFileName(worksModel.result);

            }
            catch (Exception ex)
            {
                // Any exception, such as a malformed URL rejected by Uri, is shown in full and the
                // window stays open without playback.
                MessageBox.Show(ex.ToString());
            }
        }

        private void MediaPlayer_MediaOpened(object sender, RoutedEventArgs e)
        {
            // The slider works in seconds: a 90-second video gives Maximum 90 and total text
            // "00:01:30".
            ProgressSlider.Maximum = MediaPlayer.NaturalDuration.TimeSpan.TotalSeconds;
            TotalTimeText.Text = MediaPlayer.NaturalDuration.TimeSpan.ToString(@"hh\:mm\:ss");
        }

        private void MediaPlayer_MediaEnded(object sender, RoutedEventArgs e)
        {
            MediaPlayer.Stop();
            this.playImageButton.Source = new BitmapImage(new Uri("/Assets/Images/Tw/workplay.png", UriKind.Relative));
            _progressTimer.Stop();
            // Setting the slider to 0 raises ValueChanged, which seeks to 0 because the timer flag
            // is clear; the next line sets the position again, so a later Play starts from the
            // beginning and passes the position check in PlayPauseButton_Click.
            ProgressSlider.Value = 0;
            MediaPlayer.Position = TimeSpan.FromSeconds(ProgressSlider.Value);
        }

        private void MediaPlayer_MediaFailed(object? sender, ExceptionRoutedEventArgs e)
        {
            _progressTimer.Stop();
        }

        private void ProgressTimer_Tick(object sender, EventArgs e)
        {
            // Skipped while the user drags, so the thumb is not pulled back to the playing
            // position, and before the duration is known.
            if (!_isMediaPlayerManualSeek && MediaPlayer.NaturalDuration.HasTimeSpan)
            {
                // Setting Value here raises ValueChanged, which leaves Position alone while this
                // flag is set.
                _isTimerUpdatingSlider = true;
                ProgressSlider.Value = MediaPlayer.Position.TotalSeconds;
                _isTimerUpdatingSlider = false;
                CurrentTimeText.Text = MediaPlayer.Position.ToString(@"hh\:mm\:ss");
            }
        }

        /// <summary>
        /// Runs for both timer updates and user moves; during a drag each movement also seeks,
        /// since only the timer flag blocks seeking.
        /// </summary>
        private void ProgressSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (MediaPlayer.NaturalDuration.HasTimeSpan)
            {
                CurrentTimeText.Text = TimeSpan.FromSeconds(ProgressSlider.Value).ToString(@"hh\:mm\:ss");
                if (!_isTimerUpdatingSlider)
                {
                    MediaPlayer.Position = TimeSpan.FromSeconds(ProgressSlider.Value);
                }
            }
        }

        private void ProgressSlider_DragStarted(object sender, DragStartedEventArgs e)
        {
            _isMediaPlayerManualSeek = true;
        }

        private void ProgressSlider_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            _isMediaPlayerManualSeek = false;
            // Seeks once more to the final thumb position as timer updates resume.
            MediaPlayer.Position = TimeSpan.FromSeconds(ProgressSlider.Value);
        }

        private void PlayPauseButton_Click(object sender, MouseButtonEventArgs e)
        {
            if (MediaPlayer.IsLoaded)
            {
                // Toggling needs a position before the end; after the end MediaEnded has already
                // reset the position to zero.
                if (MediaPlayer.CanPause && MediaPlayer.Position < MediaPlayer.NaturalDuration.TimeSpan)
                {
                    // Any state other than Play, such as Pause or Stop, resumes playback.
                    if (GetMediaState(MediaPlayer) == MediaState.Play)
                    {
                        MediaPlayer.Pause();
                        this.playImageButton.Source = new BitmapImage(new Uri("/Assets/Images/Tw/workplay.png", UriKind.Relative));
                        _progressTimer.Stop();
                    }
                    else
                    {
                        MediaPlayer.Play();
                        this.playImageButton.Source = new BitmapImage(new Uri("/Assets/Images/Tw/workpause.png", UriKind.Relative));
                        _progressTimer.Start();
                    }
                }
            }

        }

        private void StopButton_Click(object sender, RoutedEventArgs e)
        {
            MediaPlayer.Stop();
            _progressTimer.Stop();
        }


        private async void DownloadButton_Click(object sender, RoutedEventArgs e)
        {
            var works = worksModel;

            // Works with status "2" return before any dialog or download.
            if (works.status == "2")
                return;

            Microsoft.Win32.SaveFileDialog SaveFileDialog = new();
            SaveFileDialog.Title = "推文下载";
            SaveFileDialog.OverwritePrompt = true;
            SaveFileDialog.AddExtension = true;
            SaveFileDialog.DefaultExt = "mp4";
            SaveFileDialog.Filter = "推文视频|*.mp4";
            var worksName = works.taskName;
            // Windows file names cannot contain ":", so "Ep 1: Intro" becomes "Ep 1- Intro.mp4".
            if (works.taskName.Contains(":"))
            {
                worksName = worksName.Replace(":", "-");
            }
            SaveFileDialog.FileName = worksName + ".mp4";
            if (!(bool)SaveFileDialog.ShowDialog())
            {
                return;
            }
            string path = SaveFileDialog.FileName;

            // Downloads from the original result URL, not the http form used for playback; a
            // return of "1" counts as success and any other string as failure.
            string re = await Download.DownloadFile(works.result, path);

            if (re == "1")
            {
                MessageBox.Show("下载完成!");
            }
            else
            {
                MessageBox.Show("下载失败，请重试!");
            }

        }

        private void RenameButton_Click(object sender, RoutedEventArgs e)
        {
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
        }


        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            _progressTimer.Stop(); // Ensure timer is stopped when window closes
            MediaPlayer.Close(); // Good practice to close media element too
        }

        private MediaState GetMediaState(MediaElement myMedia)
        {
            // MediaElement has no public property for its current play state, so this reads the
            // non-public _helper object and its _currentState field through reflection.
            System.Reflection.FieldInfo? hlp = typeof(MediaElement).GetField("_helper", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);


            //获取_helper对象的值
            object helperObject = hlp.GetValue(myMedia);
            //获取_helper类中MediState的字段信息
            System.Reflection.FieldInfo field = helperObject.GetType().GetField("_currentState", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            //获取_helper对象CurrentState字段的值
            MediaState state = ((MediaState)field.GetValue(helperObject));
            return state;
        }
    }
}
