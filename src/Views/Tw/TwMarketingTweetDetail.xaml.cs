/*
 * Code-behind for two WPF views. The first is an editor that gathers narration text, voice, music,
 * subtitle, painting style and background choices and posts them as one video-creation request.
 * The second is a template list that opens that editor for the clicked template. The constructor
 * subscribes picker results from static Delegate_* events into private fields, and CreateTweets
 * later reads those fields to build its JSON. InitMarketingTweets prepares the editor for a
 * template and writes the "tweetsType" setting that the voice and music handlers check. Background
 * presets load asynchronously from the constructor.
 */
using daltelor.Api;
using daltelor.Common;
using daltelor.Common.Tw;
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
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace daltelor.Views.Tw
{
    /// <summary>
    /// Holds a footage id together with the resource ids passed to its constructor.
    /// </summary>
    public class TwFootageResourceMode
    {
        public TwFootageResourceMode(string footageid, string[] resourceid)
        {
            this.footageid = footageid;
            this.resourceid = resourceid;
        }
        public string footageid { get; set; }
        public string[] resourceid { get; set; }
    }




    /// <summary>
    /// TwMarketingTweetDetail.xaml 的交互逻辑
    /// </summary>
    public partial class TwMarketingTweetDetail : UserControl
    {
        /// <summary>
        /// Background sent with the request. It stays null until the preset list loads or the user
        /// picks or uploads one, and CreateTweets adds its uniqueNo and url only when it is
        /// non-null.
        /// </summary>
        private TwVideoPresetBackgroundModel _videoPresetBackgroundModel;
        /// <summary>
        /// Backing collection for videoBgList. InitListVideoPresetsBg fills it, and
        /// UploadLocalBgImage inserts uploads at index 0.
        /// </summary>
        private ObservableCollection<TwVideoPresetBackgroundModel> videoPresetBackgroundList = new ObservableCollection<TwVideoPresetBackgroundModel>();

        /// <summary>
        /// Default voice, kept until Delegate_DubbingAnchor delivers a pick. Its icon fills the
        /// avatar in InitMarketingTweets, and its id, isEmotion and style go into synthRequest.
        /// </summary>
        private TwDubbingAnchorModel _dubbingAnchor = new TwDubbingAnchorModel("hs_BV437_streaming", "解说小帅", "1", "https://cdn.tts-voices.example/audio/voicepersion/hs_BV437_streaming_i.mp3", "视频配音", null, "", "1", "13,12,8,18,14", "zh", "视频配音", "https://cdn.tts-voices.example/app/anchor_icon1/man_2010.png", null, "1", null, null, false, "0", "0", "/Assets/Images/Common/PrePlayIcon.png", "0", "", "");
        /// <summary>
        /// Default music has an empty url and volume 50, which CreateTweets sends as
        /// musicVolumeRatio 0.5.
        /// </summary>
        private TwBackgroundMusicModel backgroundMusicModel = new TwBackgroundMusicModel("", "", "", "/Assets/Images/Common/bgmPrePlayIcon.png", 50);
        /// <summary>
        /// Default subtitle settings. CreateTweets copies the font fields into fontParam and
        /// enableSrt into the top-level request.
        /// </summary>
        private TwSubtitleSettingModel _subtitleSetting = new TwSubtitleSettingModel("1", "9:16", true, "10001", "宋体", "25", "#FFFFFF", "#000000", "20");
        /// <summary>
        /// Looks up the open MainWindow once, when this control is constructed.
        /// </summary>
        private MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        /// <summary>
        /// Painting style used until PaintingStyleChecked replaces it with the item the user
        /// checks.
        /// </summary>
        private TwPaintingStyle _paintingStyle = new TwPaintingStyle("19", "tongyong1", "通用", "火山", "https://cdn.tweet-resources.example/tuiwen/resource/img_styles/%E9%80%9A%E7%94%A8.jpeg", "图片风格为动漫，丰富细节，超高画质，背景丰富，关键词为:", false);
        /// <summary>
        /// Speed and volume are kept as the strings the speech dialog sends and are passed on
        /// unchanged.
        /// </summary>
        private string _speedOfSpeech = "50";
        private string _volumeOfSpeech = "100";

        private string bgUrl = "";
        /// <summary>
        /// Nothing in this file changes this value, so CreateTweets always takes the "3" branch and
        /// adds an empty "url" array.
        /// </summary>
        private string _materialType = "3";
        /// <summary>
        /// Set while a creation request is awaited, so repeated clicks return early instead of
        /// posting twice.
        /// </summary>
        bool Work_Creating = false;
        public TwMarketingTweetDetail()
        {

            this.InitializeComponent();

            Delegate_DubbingAnchor.Get += (TwDubbingAnchorModel dubbingAnchorModel_) =>
            {
                // A pick is ignored while "tweetsType" is goodGoodsMixedCutting, which leaves the
                // current anchor and its avatar untouched.
                string tweetsType = UserInfo.GetSettingString("tweetsType");
                if (tweetsType != "goodGoodsMixedCutting")
                {
                    _dubbingAnchor = dubbingAnchorModel_;
                    anchorAvatar.ImageSource = new BitmapImage(new Uri(dubbingAnchorModel_.icon, UriKind.Absolute));
                    anchorName.Text = dubbingAnchorModel_.name;
                    anchorName.ToolTip = dubbingAnchorModel_.name;
                }
            };
            Delegate_BackgroundMusic.Get += (TwBackgroundMusicModel backgroundMusicModel_) =>
            {
                string tweetsType = UserInfo.GetSettingString("tweetsType");
                if (tweetsType != "goodGoodsMixedCutting")
                {
                    backgroundMusicModel = backgroundMusicModel_;
                    backgroundMusicName.Text = backgroundMusicModel_.name;
                }

            };
            Delegate_SpeedOfSpeech.GetSpeed += (string speedOfSpeech_) =>
            {
                _speedOfSpeech = speedOfSpeech_;
            };
            Delegate_SpeedOfSpeech.GetVolume += (string volumeOfSpeech_) =>
            {
                _volumeOfSpeech = volumeOfSpeech_;
            };
            Delegate_SubtitleSetting.Get += (TwSubtitleSettingModel subtitleSetting_) =>
            {
                _subtitleSetting = subtitleSetting_;
                if (_subtitleSetting.enableSrt)
                {
                    // The control named videoRatio shows the subtitle font size. For example,
                    // fontSize "25" displays "25px".
                    videoRatio.Text = subtitleSetting_.fontSize + "px";
                }
                else
                {
                    videoRatio.Text = "已关闭";
                }

            };
            Delegate_VideoPresetBackground.Get += (TwVideoPresetBackgroundModel videoPresetBackgroundModel_) =>
            {
                _videoPresetBackgroundModel = videoPresetBackgroundModel_;
            };
            Delegate_aiContent.Get += (string content) =>
            {
                // Cuts AI text to the box's MaxLength, so MaxLength 2000 with 2500 characters
                // keeps the first 2000. A MaxLength of 0 means no limit, so no cut is made.
                if (text.MaxLength > 0 && content.Length > text.MaxLength)
                {
                    content = content.Substring(0, text.MaxLength);
                }
                text.Text = content;
            };

            // Starts the preset request without awaiting it, so the constructor returns before the
            // list fills.
            InitListVideoPresetsBg();
        }


        /// <summary>
        /// Resets the editor for one template: clears the text, binds its materials as the style
        /// choices, and shows the current anchor.
        /// </summary>
        public void InitMarketingTweets(TwMarketingSampleModel marketing)
        {

            text.Text = "";
            tweetsStyles.Visibility = Visibility.Visible;
            tweetsStylesTitle.Text = "绘画风格";
            title.Text = marketing.name;
            // Publishes the template and the marketing flag on the static TwCommonDate state.
            TwCommonDate.marketing = marketing;
            TwCommonDate.isMarketingTweets = true;
            paintingStyle.ItemsSource = marketing.marketingTweetsMaterialList;
            textSample.Visibility = Visibility.Collapsed;
            anchorAvatar.ImageSource = new BitmapImage(new Uri(_dubbingAnchor.icon, UriKind.Absolute));
            anchorName.Text = _dubbingAnchor.name;
            anchorName.ToolTip = _dubbingAnchor.name;
            // The voice and music pickers route their picks by this setting.
            UserInfo.UpdateSettingString("tweetsType", "marketingTweets");
        }

        void Back(object sender, MouseButtonEventArgs e)
        {
            _mainWindow.ShowMarketingTweets();
            // Clears the text after navigating away, so reopening the editor starts empty.
            text.Text = string.Empty;
        }

        void ShowAnchorDialog(object sender, MouseButtonEventArgs e)
        {
            TwDialogUtil.ShowAnchorDialog();
        }

        void ShowVideoPresetsBackgroundDialog(object sender, MouseButtonEventArgs e)
        {
            TwDialogUtil.ShowVideoPresetsBackgroundDialog();
        }

        void ShowSubtitleSettingDialog(object sender, MouseButtonEventArgs e)
        {
            TwDialogUtil.ShowSubtitleSettingDialog();
        }

        void UseTextSample(object sender, MouseButtonEventArgs e)
        {
            // The clicked element's DataContext is the sample whose example_text replaces the box
            // content.
            TwTextSampleModel textSampleModel = (sender as FrameworkElement).DataContext as TwTextSampleModel;
            text.Text = textSampleModel.example_text;
        }

        void ShowAiCreateDialog(object sender, MouseButtonEventArgs e)
        {
            TwDialogUtil.ShowAiCreateDialog();
        }

        void ShowBackgroundMusicDialog(object sender, MouseButtonEventArgs e)
        {
            TwDialogUtil.ShowBackgroundMusicDialog();
        }

        void PaintingStyleChecked(object sender, RoutedEventArgs e)
        {
            // The checked item's DataContext comes from marketingTweetsMaterialList, which
            // InitMarketingTweets bound.
            _paintingStyle = (sender as FrameworkElement).DataContext as TwPaintingStyle;
        }

        void ShowVideoMaterialDialog(object sender, MouseButtonEventArgs e)
        {
            TwDialogUtil.ShowVideoMaterialDialog();
        }

        void ClearText(object sender, MouseButtonEventArgs e)
        {
            text.Text = "";
        }

        /// <summary>
        /// Maps a ratio label to an id. For example, "4:3" gives "5", and any unknown label falls
        /// back to "1", the same as "9:16".
        /// </summary>
        private string GetVideoRatioId(string videoRatio)
        {
            if (videoRatio.Equals("9:16"))
            {
                return "1";
            }
            else if (videoRatio.Equals("16:9"))
            {
                return "4";
            }
            else if (videoRatio.Equals("1:1"))
            {
                return "2";
            }
            else if (videoRatio.Equals("4:3"))
            {
                return "5";
            }
            else if (videoRatio.Equals("3:4"))
            {
                return "3";
            }
            return "1";
        }

        private async void CreateTweets(object sender, MouseButtonEventArgs e)
        {
            if (Work_Creating) return;

            // Text made only of whitespace counts as empty and is rejected before any request is
            // built.
            if (text.Text.Trim() == "")
            {
                MessageBox.Show(@"请输入文案");
                return;
            }

            // An empty userid means no login. The login flow opens and this click is abandoned.
            if (UserInfo.GetSettingString("userid") == "")
            {
                _mainWindow.ClickLogin(null, null);
                return;
            }


            // Timing and mixing options for the narration. The music volume is divided by 100.0 so
            // the ratio stays fractional: 50 becomes 0.5, not an integer 0.
            JObject advance = new JObject();
            advance.Add("afterTextTime", 2);
            advance.Add("beforeTextTime", 2);
            advance.Add("bgMusicLow", 0);
            advance.Add("loopTime", 1);
            advance.Add("musicEndTime", -1);
            advance.Add("musicStartTime", 0);
            advance.Add("musicVolumeRatio", backgroundMusicModel.volume / 100.0);
            advance.Add("textInterval", 3);
            advance.Add("textVolumeRatio", 1);

            // Narration part of the request. The text is sent as typed, untrimmed, with the
            // current anchor, speed and volume.
            JObject synthRequest = new JObject();
            synthRequest.Add("anchor", _dubbingAnchor.id);
            synthRequest.Add("anchorVolume", _volumeOfSpeech);
            synthRequest.Add("buildType", 0);
            synthRequest.Add("isEmotion", _dubbingAnchor.isEmotion);
            synthRequest.Add("isSrt", "1");
            synthRequest.Add("speed", _speedOfSpeech);
            synthRequest.Add("text", text.Text);
            synthRequest.Add("style", _dubbingAnchor.style);
            synthRequest.Add("videoType", 0);
            synthRequest.Add("bgMusic", backgroundMusicModel.url);
            synthRequest.Add("advance", advance);


            // Painting style fields as held by _paintingStyle, either the default or the last
            // checked item.
            JObject style = new JObject();
            style.Add("styles", _paintingStyle.styles);
            style.Add("styleName", _paintingStyle.styleName);
            style.Add("promptWords", _paintingStyle.promptWords);

            // Subtitle appearance. lineHeight is fixed at 0 and the rest comes from
            // _subtitleSetting.
            JObject fontParam = new JObject();
            fontParam.Add("fontColor", _subtitleSetting.fontColor);
            fontParam.Add("outlineColor", _subtitleSetting.outlineColor);
            fontParam.Add("fontName", _subtitleSetting.fontName);
            fontParam.Add("fontPosition", _subtitleSetting.fontPosition);
            fontParam.Add("fontSize", _subtitleSetting.fontSize);
            fontParam.Add("lineHeight", 0);

            JObject param = new JObject();
            param.Add("synthRequest", synthRequest);
            param.Add("style", style);
            param.Add("type", _materialType);
            // The ratio is sent as the fixed id "1".
            param.Add("ratio", "1");
            param.Add("fontParam", fontParam);
            param.Add("enableSrt", _subtitleSetting.enableSrt);
            param.Add("isEffect",true);
            if (_videoPresetBackgroundModel != null)
            {
                param.Add("appendBgUniqueId", _videoPresetBackgroundModel.uniqueNo);
                param.Add("appendBgUrl", _videoPresetBackgroundModel.url);
            }
            if (_materialType == "3")
            {
                param.Add("url", new JArray());
            }
            // The flag is raised only after validation passes, so a rejected click never blocks
            // later ones.
            Work_Creating = true;
            JObject response = await NewRequestApi.createVideoV2(param);
            Work_Creating = false;
            // A null response is treated as failure. Only a non-null one switches the main window
            // to the works list.
            if (response != null)
            {
                _mainWindow.checkedWorks(true);
            }
        }
        private async void InitListVideoPresetsBg()
        {
            // Clears the collection, then asks for page 1 with up to 100 presets.
            videoPresetBackgroundList.Clear();
            JObject param = new JObject();
            param.Add("pageNo", "1");
            param.Add("pageSize", "100");
            JObject response = await RequestApi.listVideoPresetsBg(param);
            // Reads the preset array from the response's "record" field.
            JArray record = (JArray)response["record"];
            foreach (JToken item in record)
            {
                bool isChecked = false;
                // The preset with uniqueNo "10001" starts checked, and its url is saved in bgUrl.
                if (item["uniqueNo"].ToString() == "10001")
                {
                    isChecked = true;
                    bgUrl = item["url"].ToString();
                }
                string name = item["name"].ToString();
                // Keeps the name only up to its first dot, so "sunset.large.jpg" becomes "sunset".
                if (name.Contains('.'))
                {
                    name = name.Split('.')[0];
                }
                videoPresetBackgroundList.Add(new TwVideoPresetBackgroundModel(item["uniqueNo"].ToString(), name, item["dpi"].ToString(), item["url"].ToString(), isChecked));
                // The collection is bound as the list source on each pass through the loop.
                videoBgList.ItemsSource = videoPresetBackgroundList;

                // The checked preset becomes the current background; without one, the first preset
                // in the list is used.
                if (isChecked || _videoPresetBackgroundModel == null)
                {
                    _videoPresetBackgroundModel = videoPresetBackgroundList[videoPresetBackgroundList.Count - 1];
                }
            }
        }

        void BgChecked(object sender, RoutedEventArgs e)
        {
            // The checked item's DataContext becomes both the current background and the source of
            // bgUrl.
            TwVideoPresetBackgroundModel studioSample = (sender as FrameworkElement).DataContext as TwVideoPresetBackgroundModel;
            bgUrl = studioSample.url;
            _videoPresetBackgroundModel = studioSample;
        }

        private async void UploadLocalBgImage(object sender, MouseButtonEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = APP.AppName + "-选择图片文件";
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Multiselect = false;
            openFileDialog.Filter = "图片文件|*.png;*.jpg;*.jpeg";
            //单击确定
            if ((bool)openFileDialog.ShowDialog())
            {
                string filePath = openFileDialog.FileName;
                // Takes the text after the last backslash, so "C:\img\a.png" gives "a.png" and
                // fileName "a".
                string file = filePath.Substring(filePath.LastIndexOf("\\") + 1);
                string fileName = file.Split('.')[0];
                var dt = DateTime.Now;
                Uri uri = null;
                // Uploads on a worker thread to keep the UI responsive. The object key is built
                // from the date, the user id and the seconds since 1970, always ending in ".png".
                await Task.Run(() =>
                {
                    uri = AliyunOssUtil.upload("web2/music/" + dt.Year + "/" + dt.Month + "/" + dt.Day + "/" + APP.UserId + (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds + ".png", filePath);
                });
                // Strips any query string, so "…/x.png?sig=1" becomes "…/x.png".
                if (uri.ToString().Contains('?'))
                {
                    uri = new Uri(uri.ToString().Split('?')[0]);
                }

                // Unchecks every preset so the uploaded image is the only checked entry.
                foreach (TwVideoPresetBackgroundModel item in videoPresetBackgroundList)
                {
                    item.IsChecked = false;
                }
                // The current background and the inserted list entry are built as two separate
                // objects with the same url.
                _videoPresetBackgroundModel = new TwVideoPresetBackgroundModel("", "", "", uri.ToString(), true);
                videoPresetBackgroundList.Insert(0, new TwVideoPresetBackgroundModel("", "", "", uri.ToString(), true));
                // Rebinds the list source after the upload is inserted at the top.
                videoBgList.ItemsSource = videoPresetBackgroundList;
                bgUrl = uri.ToString();
            }
        }
    }

    /// <summary>
    /// TwMarketingTweets.xaml 的交互逻辑
    /// </summary>
    public partial class TwMarketingTweets : UserControl
    {
        private MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        public TwMarketingTweets()
        {

            this.InitializeComponent();

            // The template list binds to _marketingSampleList on this view model.
            this.DataContext = new ViewModels.Tw.TwMarketingTweetsViewModel();
        }

        void Back(object sender, MouseButtonEventArgs e)
        {
            // Leaves the template list through the dialog utility rather than the main window.
            TwDialogUtil.ShowWorkSpackPage();
        }
        void MarketingTweetsTypeSelected(object sender, MouseButtonEventArgs e)
        {
            // The clicked element's DataContext is the template, which the main window uses to
            // open the editor.
            TwMarketingSampleModel marketingTweetsTypeModel = (sender as FrameworkElement).DataContext as TwMarketingSampleModel;
            _mainWindow.ShowStoryAndComicTweetsFromMarketingTweets(marketingTweetsTypeModel);
        }
    }
}
