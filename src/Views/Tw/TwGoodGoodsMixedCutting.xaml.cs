/*
 * Runs a keyword search for mixed-cut samples, loads the footage types and resources of a chosen
 * sample, and lets the user pick one resource per footage type while previewing clips in a
 * MediaElement. A sample must be loaded through ChooseGoodGoods or ChooseGoodGoodsWithSampleId
 * before selected and the two GotoTweets handlers mean anything, because those handlers read the
 * shared _goodthingMixCutFootageType, currentSelectedIndex, _chooseeFootageResourceList and
 * _footageCount. The manual path sends the picked resource ids to the main window. The automatic
 * path sends the server's auto-match result instead. A 500 ms DispatcherTimer and two flags keep
 * the progress slider and the playback position in step in both directions.
 */
using daltelor.Api;
using daltelor.Models.Tw;
using daltelor.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Newtonsoft.Json.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using daltelor.ViewModels.Tw;
using System.Linq;

namespace daltelor.Views.Tw
{
    /// <summary>
    /// TwGoodGoodsMixedCutting.xaml 的交互逻辑
    /// </summary>
    public partial class TwGoodGoodsMixedCutting : UserControl
    {
        /// <summary>
        /// Resource ids handed to the main window on the manual path; rebuilt on each
        /// GotoTweets_selected and cleared whenever a sample loads.
        /// </summary>
        public List<string> shotids = new List<string>();
        /// <summary>
        /// Current picks, at most one entry per footage tab, keyed by the tab index as a string and
        /// holding a single resource id; its count is compared with _footageCount to tell whether
        /// every type has a pick.
        /// </summary>
        public List<TwFootageResourceMode> _chooseeFootageResourceList { get; set; } = new List<TwFootageResourceMode>();
        /// <summary>
        /// Footage types of the loaded sample, each with its resource list; bound to footageTab and
        /// cleared and refilled on each sample load.
        /// </summary>
        public ObservableCollection<TwGoodthingMixCutFootageType> _goodthingMixCutFootageType { get; set; } = new();
        /// <summary>
        /// One entry per footage type with its server footageid and an empty resource array; this
        /// list is sent as-is by the auto-match request.
        /// </summary>
        public List<TwFootageResourceMode> _footageResourceList { get; set; } = new();

        /// <summary>
        /// Resolved once at construction by scanning the open windows; if no MainWindow is open
        /// then, this stays null and later navigation calls would dereference null.
        /// </summary>
        private MainWindow _mainWindow =
            Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        /// <summary>
        /// Tab whose resources the user is currently picking from; updated by
        /// footageTab_SelectionChanged and reset to 0 on each sample load.
        /// </summary>
        private int currentSelectedIndex = 0;
        /// <summary>
        /// Number of footage types in the loaded sample; the manual continue needs exactly this
        /// many picks.
        /// </summary>
        private int _footageCount = 0;
        /// <summary>
        /// While playing, polls the playback position every 500 ms to move the slider and time
        /// text; started on play and stopped on pause, end, stop and failure.
        /// </summary>
        private DispatcherTimer _progressTimer;


        /// <summary>
        /// True while the user drags the slider thumb, so timer ticks do not move the thumb under
        /// the pointer.
        /// </summary>
        private bool _isMediaPlayerManualSeek = false;
        /// <summary>
        /// Set only around the timer's own slider write, so ProgressSlider_ValueChanged can tell
        /// that write apart from user input and skip seeking.
        /// </summary>
        private bool _isTimerUpdatingSlider = false;
        public TwGoodGoodsMixedCutting()
        {
            InitializeComponent();
            DataContext = new TwGoodGoodsMixedCuttingViewModel();
            _progressTimer = new DispatcherTimer();
            _progressTimer.Interval = TimeSpan.FromMilliseconds(500);
            _progressTimer.Tick += ProgressTimer_Tick;
        }

        /// <summary>
        /// When the box held text, clearing it also raises searchText_TextChanged, which restores
        /// the category tab view.
        /// </summary>
        public void Init_Loaded()
        {
            searchText.Text = string.Empty;
            no_data.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Only an emptied or whitespace box does anything here, by restoring the tab view; typing
        /// does not search, since searching runs on Enter or the search click.
        /// </summary>
        private async void searchText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (searchText.Text.Trim() == "")
            {
                tab.Visibility = Visibility.Visible;
                searchScrollViewer.Visibility = Visibility.Collapsed;
                no_data.Visibility = Visibility.Collapsed;
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                SearchGoodGoodsMixedCutting();
            }
        }

        private void Search(object sender, MouseButtonEventArgs e)
        {
            SearchGoodGoodsMixedCutting();
        }

        /// <summary>
        /// A whitespace-only keyword returns before the loading dialog opens. Page 1 with a page
        /// size of 10000 makes one request return up to 10000 matches. An empty result shows the
        /// no-data marker, and either way the search results replace the category tabs.
        /// </summary>
        private async void SearchGoodGoodsMixedCutting()
        {
            if (searchText.Text.Trim() == "")
                return;

            TwDialogUtil.ShowLoadingDialog();

            JObject param = new JObject();
            param.Add("page", 1);
            param.Add("pagesize", 10000);
            param.Add("keyword", searchText.Text);
            JObject goodthingMixCutSampleData = await RequestApi.GoodthingMixCutSample(param);
            JArray goodthingMixCutSampleJArray = (JArray)goodthingMixCutSampleData["data"]["list"];
            TwGoodthingMixCutSample[] goodthingMixCutSampleArray = goodthingMixCutSampleJArray.ToObject<TwGoodthingMixCutSample[]>();
            searchTab.ItemsSource = goodthingMixCutSampleArray;
            if (goodthingMixCutSampleArray.Length == 0)
            {
                no_data.Visibility = Visibility.Visible;
            }
            else
            {
                no_data.Visibility = Visibility.Collapsed;
            }
            tab.Visibility = Visibility.Collapsed;
            searchScrollViewer.Visibility = Visibility.Visible;

            TwDialogUtil.CloseLoadingDialog();
        }

        /// <summary>
        /// Fetches the footage types for the clicked sample, then awaits one resource request per
        /// type in turn, so a sample with N types costs N+1 requests. It then resets the picks, the
        /// counters and the scroll position and switches to lens selection with the preview hidden.
        /// </summary>
        private async void ChooseGoodGoods(object sender, MouseButtonEventArgs e)
        {
            _goodthingMixCutFootageType.Clear();
            _footageResourceList.Clear();

            TwDialogUtil.ShowLoadingDialog();

            TwGoodthingMixCutSample goodthingMixCutSample = (sender as FrameworkElement).DataContext as TwGoodthingMixCutSample;

            JObject param = new JObject();
            param.Add("sampleid", goodthingMixCutSample.sampleid);
            // The sample id is saved to user settings before the footage request is made.
            UserInfo.UpdateSettingString("sampleid", goodthingMixCutSample.sampleid);
            JObject goodthingMixCutFootageTypeData = await RequestApi.GoodthingMixCutSamplefFootage(param);
            JArray goodthingMixCutFootageTypeJArray = (JArray)goodthingMixCutFootageTypeData["data"]["footage"];
            TwGoodthingMixCutFootageType[] goodthingMixCutFootageTypeArray = goodthingMixCutFootageTypeJArray.ToObject<TwGoodthingMixCutFootageType[]>();
            
            foreach (TwGoodthingMixCutFootageType item in goodthingMixCutFootageTypeArray)
            {
                ObservableCollection<TwGoodthingMixCutFootageSample> footageSamples = new ObservableCollection<TwGoodthingMixCutFootageSample>();

                JObject param_ = new JObject();
                param_.Add("footageid", item.footageid);
                JObject goodthingMixCutFootageSample = await RequestApi.GoodthingMixCutFootageResource(param_);
                JArray goodthingMixCutFootageSampleJArray = (JArray)goodthingMixCutFootageSample["data"]["resource"];
                TwGoodthingMixCutFootageSample[] goodthingMixCutFootageSampleArray = goodthingMixCutFootageSampleJArray.ToObject<TwGoodthingMixCutFootageSample[]>();
                
                foreach (TwGoodthingMixCutFootageSample item_ in goodthingMixCutFootageSampleArray)
                {
                    // Each resource is rebuilt with its checked flag false, so no tick from a
                    // previous load shows.
                    footageSamples.Add(new TwGoodthingMixCutFootageSample(item_.resourceid, item_.name, item_.coverurl, item_.videourl, false));
                }
                // Added in the same order as the footage types, with no resources; GotoTweets_ai
                // sends this list.
                _footageResourceList.Add(new TwFootageResourceMode(item.footageid, new string[] { }));
                _goodthingMixCutFootageType.Add(new TwGoodthingMixCutFootageType(item.sampleid, item.footageid, item.name, footageSamples));
            }

            footageTab.ItemsSource = _goodthingMixCutFootageType;

            currentSelectedIndex = 0;
            lensCount.Text = "0";
            _footageCount = _goodthingMixCutFootageType.Count();
            footageCount.Text = _footageCount.ToString();
            // Finds the first ScrollViewer inside the tab control and scrolls it back to its start
            // so the first type of the new sample is in view; the null check covers a template
            // that has not yet produced one.
            ScrollViewer scrollViewer = FindVisualChild<ScrollViewer>(footageTab);
            scrollViewer?.ScrollToLeftEnd();
            root.Visibility = Visibility.Collapsed;
            lensSelection.Visibility = Visibility.Visible;
            empty.Visibility = Visibility.Visible;
            MediaPlayerView.Visibility = Visibility.Collapsed;

            // Picks from the previous sample are dropped so they match lensCount being reset to
            // "0".
            shotids.Clear();
            _chooseeFootageResourceList.Clear();

            TwDialogUtil.CloseLoadingDialog();
            // Changing SelectedIndex can raise footageTab_SelectionChanged; the assignment after
            // it leaves the index at 0 either way.
            footageTab.SelectedIndex = 0;
            currentSelectedIndex = 0;
        }

        /// <summary>
        /// Performs the same load as ChooseGoodGoods for callers that hold only a sample id rather
        /// than a clicked list item.
        /// </summary>
        public async void ChooseGoodGoodsWithSampleId(string sampleid)
        {
            _goodthingMixCutFootageType.Clear();
            _footageResourceList.Clear();

            TwDialogUtil.ShowLoadingDialog();

            JObject param = new JObject();
            param.Add("sampleid", sampleid);
            UserInfo.UpdateSettingString("sampleid", sampleid);
            JObject goodthingMixCutFootageTypeData = await RequestApi.GoodthingMixCutSamplefFootage(param);
            JArray goodthingMixCutFootageTypeJArray = (JArray)goodthingMixCutFootageTypeData["data"]["footage"];
            TwGoodthingMixCutFootageType[] goodthingMixCutFootageTypeArray = goodthingMixCutFootageTypeJArray.ToObject<TwGoodthingMixCutFootageType[]>();

            foreach (TwGoodthingMixCutFootageType item in goodthingMixCutFootageTypeArray)
            {
                ObservableCollection<TwGoodthingMixCutFootageSample> footageSamples = new ObservableCollection<TwGoodthingMixCutFootageSample>();

                JObject param_ = new JObject();
                param_.Add("footageid", item.footageid);
                JObject goodthingMixCutFootageSample = await RequestApi.GoodthingMixCutFootageResource(param_);
                JArray goodthingMixCutFootageSampleJArray = (JArray)goodthingMixCutFootageSample["data"]["resource"];
                TwGoodthingMixCutFootageSample[] goodthingMixCutFootageSampleArray = goodthingMixCutFootageSampleJArray.ToObject<TwGoodthingMixCutFootageSample[]>();

                foreach (TwGoodthingMixCutFootageSample item_ in goodthingMixCutFootageSampleArray)
                {
                    footageSamples.Add(new TwGoodthingMixCutFootageSample(item_.resourceid, item_.name, item_.coverurl, item_.videourl, false));
                }
                _footageResourceList.Add(new TwFootageResourceMode(item.footageid, new string[] { }));
                _goodthingMixCutFootageType.Add(new TwGoodthingMixCutFootageType(item.sampleid, item.footageid, item.name, footageSamples));
            }

            footageTab.ItemsSource = _goodthingMixCutFootageType;

            currentSelectedIndex = 0;
            lensCount.Text = "0";
            _footageCount = _goodthingMixCutFootageType.Count();
            footageCount.Text = _footageCount.ToString();
            ScrollViewer scrollViewer = FindVisualChild<ScrollViewer>(footageTab);
            scrollViewer?.ScrollToLeftEnd();
            root.Visibility = Visibility.Collapsed;
            lensSelection.Visibility = Visibility.Visible;
            empty.Visibility = Visibility.Visible;
            MediaPlayerView.Visibility = Visibility.Collapsed;

            shotids.Clear();
            _chooseeFootageResourceList.Clear();

            TwDialogUtil.CloseLoadingDialog();
            footageTab.SelectedIndex = 0;
            currentSelectedIndex = 0;
        }

        /// <summary>
        /// Returns to the search view but keeps the loaded sample and picks, so
        /// ShowLensSelectionPaye can show them again without reloading.
        /// </summary>
        public void Back(object sender, MouseButtonEventArgs e)
        {
            root.Visibility = Visibility.Visible;
            lensSelection.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Previews the clicked resource only: it starts playback, shows the pause icon and starts
        /// the progress timer, but does not record a pick, which selected does.
        /// </summary>
        private void ChooseFootage(object sender, MouseButtonEventArgs e)
        {
            TwGoodthingMixCutFootageSample model = (sender as FrameworkElement).DataContext as TwGoodthingMixCutFootageSample;

            string url = model.videourl;
            if (url.Contains("https"))
            {
                url = url.Replace("https", "http");
            }
            MediaPlayer.Source = new Uri(url);
            MediaPlayer.Play();
            playImageButton.Source = new BitmapImage(new Uri("/Assets/Images/Tw/workpause.png", UriKind.Relative));
            _progressTimer.Start();
            empty.Visibility = Visibility.Collapsed;
            MediaPlayerView.Visibility = Visibility.Visible;
        }

        private void footageTab_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            currentSelectedIndex = footageTab.SelectedIndex;
        }

        /// <summary>
        /// Within the current tab only, the resource whose resourceid matches the clicked one is
        /// checked and all others are cleared, and the type is flagged Selected. Any earlier pick
        /// stored under the same tab index is removed before the new one is appended. Example: with
        /// three types, picking on tab 0, then tab 2, then tab 0 again leaves entries "2" and "0",
        /// and lensCount shows 2.
        /// </summary>
        private void selected(object sender, MouseButtonEventArgs e)
        {
            TwGoodthingMixCutFootageSample model = (sender as FrameworkElement).DataContext as TwGoodthingMixCutFootageSample;

            for (int i = 0; i < _goodthingMixCutFootageType[currentSelectedIndex].footageList.Count; i++)
            {
                if (_goodthingMixCutFootageType[currentSelectedIndex].footageList[i].resourceid == model.resourceid)
                {
                    _goodthingMixCutFootageType[currentSelectedIndex].footageList[i].IsChecked = true;
                    _goodthingMixCutFootageType[currentSelectedIndex].Selected = true;

                }
                else
                {
                    _goodthingMixCutFootageType[currentSelectedIndex].footageList[i].IsChecked = false;
                    
                }
            }

            // Entries are keyed by the tab index string, not by the server footageid used in
            // _footageResourceList.
            for (int j = 0; j < _chooseeFootageResourceList.Count; j++)
            {
                if (_chooseeFootageResourceList[j].footageid == currentSelectedIndex.ToString())
                {
                    _chooseeFootageResourceList.RemoveAt(j);
                }
            }

            // The single id goes in resourceid[0], which is where GotoTweets_selected reads it.
            _chooseeFootageResourceList.Add(new TwFootageResourceMode(currentSelectedIndex.ToString(), new string[] {model.resourceid}));

            lensCount.Text = _chooseeFootageResourceList.Count().ToString();

            footageTab.ItemsSource = _goodthingMixCutFootageType;
        }

        /// <summary>
        /// Depth-first search that tests each child before descending into it and returns the first
        /// T found; it returns null for a null parent or when nothing matches.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null) return null;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);

                if (child is T variable)
                    return variable;

                var childOfChild = FindVisualChild<T>(child);
                if (childOfChild != null)
                    return childOfChild;
            }

            return null;
        }



        private void BackToWorkSpace(object sender, MouseButtonEventArgs e)
        {
            _mainWindow.ShowWorkSpackPage();
        }



        /// <summary>
        /// The count check accepts only one pick per footage type, because selected keeps a single
        /// entry per tab. The ids follow the list order, which is the order of each tab's latest
        /// pick. For example, picking tab 2 and then tab 0 gives [id of tab 2, id of tab 0].
        /// </summary>
        private void GotoTweets_selected(object sender, MouseButtonEventArgs e)
        {
            if (_chooseeFootageResourceList.Count() != _footageCount)
            {
                MessageBox.Show("请在每个镜头种类下各选一个镜头！");
                return;
            }
            shotids.Clear();
            foreach (TwFootageResourceMode item in _chooseeFootageResourceList)
            {
                shotids.Add(item.resourceid[0]);
            }
            _mainWindow.ShowStoryAndComicTweetsFromGoodGoodsMixedCutting(shotids);
        }

        /// <summary>
        /// Sends every footage type's id to the auto-match endpoint and takes the first resourceid
        /// of each returned item when code is "0". For any other code the list stays empty, and the
        /// main window is still called with it.
        /// </summary>
        private async void GotoTweets_ai(object sender, MouseButtonEventArgs e)
        {
            List<string> shotids_ = new List<string>();

            JObject param = new JObject();
            param.Add("footageresource", JToken.FromObject(_footageResourceList));
            JObject autoMatchResource = await RequestApi.GoodthingMixCutAutoMatchResource(param);
            if ((autoMatchResource["code"]).ToString() == "0")
            {
                JArray jArrayData = (JArray)autoMatchResource["data"];
                foreach (var item in jArrayData)
                {
                    JArray resourceid = (JArray)item["resourceid"];
                    shotids_.Add(resourceid[0].ToString());
                }
            }
            _mainWindow.ShowStoryAndComicTweetsFromGoodGoodsMixedCutting(shotids_);
        }

        public void ShowLensSelectionPaye()
        {
            root.Visibility = Visibility.Collapsed;
            lensSelection.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// NaturalDuration is known only once media opens; for example, a 95.5 s clip sets Maximum
        /// to 95.5 and the total text to 00:01:35.
        /// </summary>
        private void MediaPlayer_MediaOpened(object sender, RoutedEventArgs e)
        {
            // 更新ProgressSlider的Maximum属性，以反映视频的总长度
            ProgressSlider.Maximum = MediaPlayer.NaturalDuration.TimeSpan.TotalSeconds;
            TotalTimeText.Text = MediaPlayer.NaturalDuration.TimeSpan.ToString(@"hh\:mm\:ss");
        }

        // 媒体播放结束
        private void MediaPlayer_MediaEnded(object sender, RoutedEventArgs e)
        {
            // Resetting the slider to 0 raises ValueChanged outside a timer update, so the slider
            // handler seeks as well; the explicit Position set below repeats that seek to the
            // start.
            MediaPlayer.Stop();
            playImageButton.Source = new BitmapImage(new Uri("/Assets/Images/Tw/workplay.png", UriKind.Relative));
            _progressTimer.Stop();
            ProgressSlider.Value = 0;
            MediaPlayer.Position = TimeSpan.FromSeconds(ProgressSlider.Value);
        }

        private void MediaPlayer_MediaFailed(object sender, ExceptionRoutedEventArgs e)
        {
            _progressTimer.Stop();
        }
        private void ProgressTimer_Tick(object? sender, EventArgs e)
        {
            // Skips the update while the user drags or before a duration exists; the flag wraps
            // only the slider write so ValueChanged does not seek back to the position it just
            // read.
            if (!_isMediaPlayerManualSeek && MediaPlayer.NaturalDuration.HasTimeSpan)
            {
                _isTimerUpdatingSlider = true;
                ProgressSlider.Value = MediaPlayer.Position.TotalSeconds;
                _isTimerUpdatingSlider = false;
                CurrentTimeText.Text = MediaPlayer.Position.ToString(@"hh\:mm\:ss");
            }
        }
        // ProgressSlider值改变事件，更新媒体播放位置
        private void ProgressSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Before media opens there is no duration, so the tick-driven value changes don't
            // seek. Once the media is open, timer updates leave Position alone.
            if (MediaPlayer.NaturalDuration.HasTimeSpan)
            {
                // The time text follows the slider for both timer and user changes, but only user
                // changes such as a drag or a track click move the playback position.
                CurrentTimeText.Text = TimeSpan.FromSeconds(ProgressSlider.Value).ToString(@"hh\:mm\:ss");
                if (!_isTimerUpdatingSlider)
                {
                    MediaPlayer.Position = TimeSpan.FromSeconds(ProgressSlider.Value);
                }
            }
        }
        // ProgressSlider拖动开始
        private void ProgressSlider_DragStarted(object sender, DragStartedEventArgs e)
        {
            _isMediaPlayerManualSeek = true;
        }
        // ProgressSlider拖动结束
        private void ProgressSlider_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // A final seek on release makes the position match where the thumb stopped.
            _isMediaPlayerManualSeek = false;
            MediaPlayer.Position = TimeSpan.FromSeconds(ProgressSlider.Value);
        }


        /// <summary>
        /// Toggles play and pause only when the element is loaded, can pause, and has not reached
        /// the end; the current state comes from GetMediaState. The icon and the timer switch
        /// together with playback.
        /// </summary>
        private void PlayPauseButton_Click(object sender, MouseButtonEventArgs e)
        {
            if (MediaPlayer.IsLoaded)
            {
                if (MediaPlayer.CanPause)
                {
                    if (MediaPlayer.Position < MediaPlayer.NaturalDuration.TimeSpan)
                    {
                        if (GetMediaState(MediaPlayer) == MediaState.Play)
                        {
                            MediaPlayer.Pause();
                            playImageButton.Source = new BitmapImage(new Uri("/Assets/Images/Tw/workplay.png", UriKind.Relative));
                            _progressTimer.Stop();
                        }
                        else
                        {
                            MediaPlayer.Play();
                            playImageButton.Source = new BitmapImage(new Uri("/Assets/Images/Tw/workpause.png", UriKind.Relative));
                            _progressTimer.Start();
                        }
                    }
                }
            }
        }

        private void StopButton_Click(object sender, RoutedEventArgs e)
        {
            MediaPlayer.Stop();
            _progressTimer.Stop();
        }

        private void RenameButton_Click(object sender, RoutedEventArgs e)
        {
        }


        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// MediaElement exposes no public current-state property, so this reads its non-public
        /// _helper field and that object's _currentState field through reflection and casts the
        /// value to MediaState.
        /// </summary>
        private MediaState GetMediaState(MediaElement myMedia)
        {
            FieldInfo hlp = typeof(MediaElement).GetField("_helper", BindingFlags.NonPublic | BindingFlags.Instance);
            object helperObject = hlp.GetValue(myMedia);
            FieldInfo stateField = helperObject.GetType().GetField("_currentState", BindingFlags.NonPublic | BindingFlags.Instance);
            MediaState state = (MediaState)stateField.GetValue(helperObject);
            return state;
        }

        /// <summary>
        /// Turns wheel motion into horizontal scrolling: one standard notch of delta 120 subtracts
        /// 1.2 from the horizontal offset. Marking the event handled stops the default vertical
        /// scroll.
        /// </summary>
        private void ListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ListBox listBox = sender as ListBox;
            ScrollViewer scrollViewer = GetScrollViewer(listBox);
            if (scrollViewer != null)
            {
                scrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset - e.Delta / 100.0);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Like FindVisualChild, but it returns the element itself when it is already a
        /// ScrollViewer and otherwise searches children depth-first, returning null if none is
        /// found.
        /// </summary>
        private ScrollViewer GetScrollViewer(DependencyObject element)
        {
            if (element is ScrollViewer)
                return (ScrollViewer)element;

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var child = VisualTreeHelper.GetChild(element, i); var result = GetScrollViewer(child);
                if (result != null) return result;

            }
            return null;
        }
    }
}
