/*
 * Dialog code for picking a video aspect ratio and, for some ratios, a background image. The ratio
 * list is fixed in code, while the background list is loaded from the server by ratio type or
 * extended by a local image uploaded to OSS. Each change of ratio, background or switch re-runs
 * FreshUI, which shows or hides the background panel and clears `_bg` when no background applies,
 * then GetPreviewImg, which asks the server for a preview built from `_ratio` and `_bg`. Submit
 * publishes `_bg` and `_videoRatio` through static holders for the caller to read after the dialog
 * closes.
 */
using daltelor.Api;
using daltelor.Common;
using daltelor.Common.Tw;
using daltelor.Models;
using daltelor.Models.Tw;
using daltelor.Utils;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace daltelor.Views.Tw
{
    /// <summary>
    /// TwVideoPresetsBackground.xaml 的交互逻辑
    /// </summary>
    public partial class TwVideoPresetsBackground : UserControl
    {
        /// <summary>
        /// Background currently chosen; null means the preview and the submit carry no background.
        /// </summary>
        private TwVideoPresetBackgroundModel _bg = new TwVideoPresetBackgroundModel("10001", "默认", "1080*1920", "https://assets.example/tuiwen_video_bg/templates/10001/1852193073637294080.png", false);
        private ObservableCollection<TwVideoPresetBackgroundModel> videoPresetBackgroundList = new ObservableCollection<TwVideoPresetBackgroundModel>();
        public ObservableCollection<TwVideoRatioModel> _videoRatioList = new ObservableCollection<TwVideoRatioModel>();
        /// <summary>
        /// Server ratio code paired with the display string in `_videoRatio`; the starting pair
        /// matches the first, pre-checked ratio entry.
        /// </summary>
        private string _ratio = "1";
        private string _videoRatio = "9:16";
        /// <summary>
        /// When false, a reloaded list marks its "默认" entry as checked but does not make it the
        /// chosen background.
        /// </summary>
        private bool _switchOn = true;

        public TwVideoPresetsBackground()
        {
            InitializeComponent();
            this.DataContext = this;
            InitListVideoPresetsBg();
            this.Loaded += VideoPresetsBackground_Loaded;
        }

        private void VideoPresetsBackground_Loaded(object sender, RoutedEventArgs e)
        {
            InitListVideoPresetsBg();
            InitVideoRatioList();
            FreshUI();
            GetPreviewImg();
            SwitchCheck.IsChecked = true;
            //背景开关
            string bgSwitch = UserInfo.GetSettingString("showBg");
            if (bgSwitch == "1")
            {
                BgSwitch.Visibility = Visibility.Visible;
                listBgImage.Visibility = Visibility.Visible;
            }
            else
            {
                BgSwitch.Visibility = Visibility.Collapsed;
                listBgImage.Visibility = Visibility.Collapsed;
            }
            // Run again so the ratio rule in FreshUI overrides the visibility just set from the
            // setting.
            FreshUI();
        }

        private void InitVideoRatioList()
        {
            // Guards against adding the five entries twice if the control loads more than once.
            if (_videoRatioList.Count == 0)
            {
                // Codes pair with ratios as "1" 9:16, "4" 16:9, "2" 1:1, "3" 3:4 and "5" 4:3.
                _videoRatioList.Add(new TwVideoRatioModel("1", "9:16", true));
                _videoRatioList.Add(new TwVideoRatioModel("4", "16:9", false));
                _videoRatioList.Add(new TwVideoRatioModel("2", "1:1", false));
                _videoRatioList.Add(new TwVideoRatioModel("3", "3:4", false));
                _videoRatioList.Add(new TwVideoRatioModel("5", "4:3", false));
                videoRatio.ItemsSource = _videoRatioList;
            }
        }

        private async void InitListVideoPresetsBg()
        {
            videoPresetBackgroundList.Clear();
            JObject param = new JObject();
            param.Add("pageNo", "1");
            param.Add("pageSize", "100");
            // Only 9:16 (type "1") and 3:4 (type "3") send a type filter; other ratios request
            // without one.
            if (_videoRatio.Equals("9:16"))
            {
                param.Add("type", "1");
            }
            else if (_videoRatio.Equals("3:4"))
            {
                param.Add("type", "3");
            }
            JObject response = await NewRequestApi.listVideoPresetsBgByType(param);
            // Cleared again after the await; the loop below runs without awaiting, so when calls
            // overlap the last response to arrive fills the list alone.
            videoPresetBackgroundList.Clear();
            JArray record = (JArray)response["record"];
            foreach (var item in record)
            {
                bool isChecked = false;
                string name = item["name"].ToString();
                // Drops everything from the first dot, so "sky.png" becomes "sky" and "a.b.png"
                // becomes "a".
                if (name.Contains('.'))
                {
                    name = name.Split('.')[0];
                }
                TwVideoPresetBackgroundModel model = new TwVideoPresetBackgroundModel(
                    item["uniqueNo"].ToString(),
                    name,
                    item["dpi"].ToString(),
                    item["url"].ToString(),
                    isChecked
                    );
                videoPresetBackgroundList.Add(model);
                // Compares the raw server name, not the trimmed one.
                if (item["name"].ToString() == "默认")
                {
                    model.IsChecked = true;
                    if (_switchOn)
                    {
                        _bg = model;
                    }

                }

            }
            videoBgList.ItemsSource = videoPresetBackgroundList;
            FreshUI();
            GetPreviewImg();

        }

        private void Back(object sender, MouseButtonEventArgs e)
        {
            TwDialogUtil.CloseVideoPresetsBackgroundDialog();
        }

        private void BgChecked(object sender, RoutedEventArgs e)
        {
            TwVideoPresetBackgroundModel model = (sender as FrameworkElement).DataContext as TwVideoPresetBackgroundModel;
            _bg = model;
            GetPreviewImg();
        }

        private void SubmitVideoPresetsBg(object sender, MouseButtonEventArgs e)
        {
            Delegate_VideoPresetBackground.Send = _bg;
            Delegate_VideoPresetBackground.SendRatio = _videoRatio;
            TwDialogUtil.CloseVideoPresetsBackgroundDialog();
        }

        private async void UploadLocalBgImage(object sender, MouseButtonEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = APP.AppName + "-选择图片文件";
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Multiselect = false;
            openFileDialog.Filter = "图片文件|*.png;*.jpg;*.jpeg";
            if (openFileDialog.ShowDialog().Value)
            {
                string filePath = openFileDialog.FileName;
                // File name after the last backslash, then its part before the first dot is kept
                // in `fileName`.
                string file = filePath.Substring(filePath.LastIndexOf("\\") + 1);
                string fileName = file.Split('.')[0];
                #region 图片 url 创建
                var dt = DateTime.Now;
                Uri ossUri = null;
                await Task.Run(() =>
                {
                    // Object key is the date path (month and day not zero-padded), the user id and
                    // the seconds since the Unix epoch, always ending in ".png" whatever the
                    // picked extension.
                    ossUri = AliyunOssUtil.upload("web2/music/"+dt.Year+"/"+dt.Month+"/"+dt.Day+"/" + APP.UserId + (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds.ToString() + ".png", filePath);
                });
                #endregion
                // Keeps only the part before any query string, so the stored URL has no query
                // part.
                if (ossUri.ToString().Contains('?'))
                {
                    ossUri = new Uri(ossUri.ToString().Split('?')[0]);
                }

                // Unchecks every listed background so that only the new upload shows as selected.
                foreach(TwVideoPresetBackgroundModel item in videoPresetBackgroundList)
                {
                    item.IsChecked = false;
                }
                _bg = new TwVideoPresetBackgroundModel("", "", "", ossUri.ToString(), true);
                videoPresetBackgroundList.Insert(0, new TwVideoPresetBackgroundModel("", "", "", ossUri.ToString(), true));
                videoBgList.ItemsSource = videoPresetBackgroundList;
                GetPreviewImg();
            }
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            // Back ignores its arguments, so passing nulls is enough.
            Back(null, null);
        }

        private void VideoRatioChecked(object sender, RoutedEventArgs e)
        {
            TwVideoRatioModel model = (sender as FrameworkElement).DataContext as TwVideoRatioModel;
            _ratio = model.ratio;
            _videoRatio = model.videoRatio;
            // Only these ratios load backgrounds; InitListVideoPresetsBg itself refreshes the UI
            // and the preview once its list arrives.
            if (_videoRatio.Equals("9:16") || _videoRatio.Equals("3:4"))
            {
                InitListVideoPresetsBg();
            }
            else
            {
                FreshUI();
                GetPreviewImg();
            }
        }

        /// <summary>
        /// Sends the ratio code, an empty font object and, only when `_bg` is set, its URL, then
        /// shows the image at the returned `serverPath`.
        /// </summary>
        private async void GetPreviewImg()
        {
            JObject param = new JObject();
            param.Add("ratio", _ratio);
            JObject fontParam = new JObject();
            param.Add("fontParam", fontParam);
            if (_bg != null)
            {
                param.Add("appendBgUrl", _bg.url);
            }
            JObject response = await NewRequestApi.previewImg(param);
            string serverPath = response["serverPath"].ToString();
            mediaPlayer.Source = new BitmapImage(new Uri(serverPath));
        }

        private void SwitchClose(object sender, RoutedEventArgs e)
        {
            listBgImage.Visibility = Visibility.Collapsed;
            // With no background chosen, the preview is requested without `appendBgUrl`.
            _bg = null;
            // Stops later list reloads from choosing the "默认" entry again.
            _switchOn = false;
            FreshUI();
            GetPreviewImg();

        }

        private void SwitchOn(object sender, RoutedEventArgs e)
        {
            listBgImage.Visibility = Visibility.Visible;
            _switchOn = true;
            // Restores the same fixed background that the field starts with, not the entry from
            // the loaded list.
            _bg = new TwVideoPresetBackgroundModel("10001", "默认", "1080*1920", "https://assets.example/tuiwen_video_bg/templates/10001/1852193073637294080.png", false);
            FreshUI();
            GetPreviewImg();
        }

        private void FreshUI()
        {
            string bgSwitch = UserInfo.GetSettingString("showBg");
            // The background panel applies only to 9:16 and 3:4 with "showBg" set to "1"; for
            // example, choosing 16:9 hides it and sets `_bg` to null, so the preview has no
            // background.
            if ((_videoRatio.Equals("9:16") || _videoRatio.Equals("3:4")) && bgSwitch.Equals("1"))
            {
                BgSwitch.Visibility = Visibility.Visible;
                // When the switch is off, the list keeps whatever visibility it already has.
                if (SwitchCheck.IsChecked.Value)
                {
                    listBgImage.Visibility = Visibility.Visible;
                }


            }
            else
            {
                this.BgSwitch.Visibility = Visibility.Collapsed;
                listBgImage.Visibility = Visibility.Collapsed;
                this._bg = null;
            }
            // The dialog border grows to 720 when the background list is shown and is 500
            // otherwise.
            if (this.listBgImage.Visibility == Visibility.Visible)
            {
                this.BorderContent.Height = 720;
            }
            else
            {
                this.BorderContent.Height = 500;
            }
        }


    }
}
