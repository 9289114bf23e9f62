/*
 * Code-behind for a WPF view where the user writes a script, chooses voice, music, subtitles,
 * ratio and visual material, and submits a video-generation request in one of six modes kept in
 * _tweetsType. An Init* method selects the mode, sets which panels are visible and calls
 * InitPageUi. Dialogs opened through TwDialogUtil send their results back through static
 * Delegate_* events, which the constructor subscribes to; those handlers overwrite the fields read
 * at submit time. In comic and emoticon modes, StoryBoarding first splits the text into
 * Paragraphs, which can be reordered or edited before CreateTweets dispatches to a request
 * builder.
 */
namespace daltelor.Views.Tw
{
    using daltelor.Common;
    using daltelor.Common.Tw;
    using daltelor.Models.Tw;
    using daltelor.Utils;
    using daltelor.ViewModels.Tw;
    using Microsoft.Win32;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    public partial class TwStoryAndComicTweets : UserControl
    {
        public TwStoryAndComicTweets()
        {
            this.InitializeComponent();
            base.DataContext = new TwTweetsViewModel();
            // Placeholder for the subtitle-size label, shown until a TwSubtitleSettingModel
            // arrives through Delegate_SubtitleSetting.Get.
            this.videoRatio.Text = "25px";
            base.Loaded += new RoutedEventHandler(this.StoryAndComicTweets_Loaded);
            // An anchor picked in the dialog goes to _dubbingAnchor2 in goodGoodsMixedCutting mode
            // and to _dubbingAnchor in every other mode, so that mode keeps its own voice. The
            // avatar, name and tooltip are refreshed in both cases.
            Delegate_DubbingAnchor.Get += delegate (TwDubbingAnchorModel dubbingAnchorModel_)
            {
                if (this._tweetsType == "goodGoodsMixedCutting")
                {
                    this._dubbingAnchor2 = dubbingAnchorModel_;
                }
                else
                {
                    this._dubbingAnchor = dubbingAnchorModel_;
                }
                // With UriKind.Absolute the Uri constructor throws UriFormatException when icon is
                // not an absolute URI, so the model's icon must be a full URL like the ones in the
                // field defaults.
                this.anchorAvatar.ImageSource = new BitmapImage(new Uri(dubbingAnchorModel_.icon, UriKind.Absolute));
                this.anchorName.Text = dubbingAnchorModel_.name;
                this.anchorName.ToolTip = dubbingAnchorModel_.name;
            };
            // Music uses the same split as anchors: backgroundMusicModel2 for
            // goodGoodsMixedCutting and backgroundMusicModel otherwise. Only the name label
            // changes here; url and volume are read later by the request builders.
            Delegate_BackgroundMusic.Get += delegate (TwBackgroundMusicModel backgroundMusicModel_)
            {
                if (this._tweetsType == "goodGoodsMixedCutting")
                {
                    this.backgroundMusicModel2 = backgroundMusicModel_;
                }
                else
                {
                    this.backgroundMusicModel = backgroundMusicModel_;
                }
                this.backgroundMusicName.Text = backgroundMusicModel_.name;
            };
            // Speed and volume arrive as strings and are sent unchanged as speed and anchorVolume
            // in synthRequest. Unlike anchor and music, one value is shared by all modes.
            Delegate_SpeedOfSpeech.GetSpeed += delegate (string speedOfSpeech_)
            {
                this._speedOfSpeech = speedOfSpeech_;
            };
            Delegate_SpeedOfSpeech.GetVolume += delegate (string volumeOfSpeech_)
            {
                this._volumeOfSpeech = volumeOfSpeech_;
            };
            // The whole subtitle model is kept for fontParam and enableSrt. The label shows the
            // font size with a px suffix, so fontSize 30 becomes 30px, or 已关闭 when subtitles are
            // disabled.
            Delegate_SubtitleSetting.Get += delegate (TwSubtitleSettingModel subtitleSetting_)
            {
                this._subtitleSetting = subtitleSetting_;
                if (this._subtitleSetting.enableSrt)
                {
                    this.videoRatio.Text = subtitleSetting_.fontSize + "px";
                }
                else
                {
                    this.videoRatio.Text = "已关闭";
                }
            };
            Delegate_VideoPresetBackground.Get += delegate (TwVideoPresetBackgroundModel videoPresetBackgroundModel_)
            {
                this._videoPresetBackgroundModel = videoPresetBackgroundModel_;
            };
            // The ratio string lands in bgName, which GetVideoRatioId later turns into the ratio
            // id sent with each request; speedValue shows the same string.
            Delegate_VideoPresetBackground.GetRatio += delegate (string ratio)
            {
                this.bgName.Text = ratio;
                this.speedValue.Text = ratio;
            };
            // Holds the chosen stock clip; CreateVideo sends its template_url when the material
            // type is 2 and the tab name is not 本地视频.
            Delegate_MixCutResourceModel.Get += delegate (TwMixCutResourceModel videoMaterialModel)
            {
                this._videoMaterialModel = videoMaterialModel;
            };
            // AI text longer than the text box's MaxLength is cut to its first MaxLength
            // characters before display. With a limit of 2000 and a 2500-character reply,
            // characters 0 to 1999 are kept.
            Delegate_aiContent.Get += delegate (string content)
            {
                if (content.Length > this.text.MaxLength)
                {
                    content = content.Substring(0, this.text.MaxLength);
                }
                this.text.Text = content;
            };
        }

        /// <summary>
        /// Captures the painting-style list bound in XAML so the Init* methods can restore it after
        /// InitMarketingTweets has swapped in the marketing material list. The cast requires
        /// ItemsSource to be an ObservableCollection&lt;TwPaintingStyle&gt;.
        /// </summary>
        private void StoryAndComicTweets_Loaded(object sender, RoutedEventArgs e)
        {
            _paintingStyles = (ObservableCollection<TwPaintingStyle>)paintingStyle.ItemsSource;
        }


        /// <summary>
        /// The rectangle has the popup child's ActualWidth and ActualHeight with its corner at
        /// (0,0). A point such as (50,20) counts as inside when the child is at least 50 wide and
        /// 20 high. Returns false when the popup child is not a FrameworkElement.
        /// </summary>
        private bool IsMouseOverPopup(Point mousePosition)
        {
            // 获取Popup的实际宽度和高度
            var popupChild = actionPopup.Child as FrameworkElement;
            if (popupChild != null)
            {
                var popupRect = new Rect(0, 0, popupChild.ActualWidth, popupChild.ActualHeight);
                return popupRect.Contains(mousePosition);
            }
            return false;
        }
        /// <summary>
        /// Default voice for every mode except goodGoodsMixedCutting. Replaced through
        /// Delegate_DubbingAnchor.Get; its id, isEmotion, degree, style, name and icon are read.
        /// </summary>
        private TwDubbingAnchorModel _dubbingAnchor = new TwDubbingAnchorModel("hs_BV437_streaming", "解说小帅", "1", "https://media.example/audio/voicepersion/hs_BV437_streaming_i.mp3", "视频配音", null, "", "1", "13,12,8,18,14", "zh", "视频配音", "https://media.example/app/anchor_icon1/man_2010.png", null, "1", null, null, false, "0", "0", "/Assets/Images/Common/PrePlayIcon.png", "0", "", "");
        /// <summary>
        /// Default music for the non-goodGoods modes. Its url becomes bgMusic, and its volume
        /// divided by 100 becomes musicVolumeRatio.
        /// </summary>
        private TwBackgroundMusicModel backgroundMusicModel = new TwBackgroundMusicModel("", "无", "", "/Assets/Images/Common/bgmPrePlayIcon.png", 50d);
        /// <summary>
        /// Voice used only in goodGoodsMixedCutting, where its id, isEmotion, name and icon are
        /// read.
        /// </summary>
        private TwDubbingAnchorModel _dubbingAnchor2 = new TwDubbingAnchorModel("hs2_zh_male_silang", "四郎", "1", "https://media.example/audio/voicepersion/hs2_zh_male_silang_i.mp3", "慵懒深沉,酷似皇上", null, "", "1", "13,12,8,16", "zh", "慵懒深沉,酷似皇上", "https://media.example/app/anchor_icon1/man_501.png", null, "1", null, null, false, "0", "0", "/Assets/Images/Common/PrePlayIcon.png", "0", "", "");
        /// <summary>
        /// Default music for goodGoodsMixedCutting, read by CreateVideo_goodGoodsMixedCutting for
        /// bgMusic and musicVolumeRatio.
        /// </summary>
        private TwBackgroundMusicModel backgroundMusicModel2 = new TwBackgroundMusicModel("332", "藤蔓私语", "https://media.example/bgmusic/new0704/6.mp3", "/Assets/Images/Common/bgmPrePlayIcon.png", 50d);
        /// <summary>
        /// Default subtitle settings. fontSize, fontColor, outlineColor, fontName and fontPosition
        /// feed fontParam, and enableSrt is sent under its own key.
        /// </summary>
        private TwSubtitleSettingModel _subtitleSetting = new TwSubtitleSettingModel("1", "9:16", true, "10001", "宋体", "25", "#FFFFFF", "#000000", "20");
        /// <summary>
        /// Looked up once while the control is constructed: the first open window that is a
        /// MainWindow, or null if none exists yet. Navigation, login, the loading overlay and the
        /// works list all go through it.
        /// </summary>
        private MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        /// <summary>
        /// Painting style sent as styles, styleName and promptWords. Overwritten by
        /// PaintingStyleChecked, or by Init when the first fetched sample names a style.
        /// </summary>
        private TwPaintingStyle _paintingStyle = new TwPaintingStyle("19", "tongyong1", "通用", "火山", "https://styles.example/tuiwen/resource/img_styles/%E9%80%9A%E7%94%A8.jpeg", "图片风格为动漫，丰富细节，超高画质，背景丰富，关键词为:", false);
        /// <summary>
        /// Optional preset background. Null means none is chosen; InitPageUi sets it back to null
        /// on every mode switch, and in that case ComicTweets omits appendBgUniqueId and
        /// appendBgUrl.
        /// </summary>
        private TwVideoPresetBackgroundModel _videoPresetBackgroundModel;
        public ObservableCollection<TwStoryBoardingModel> _storyBoardingList = new ObservableCollection<TwStoryBoardingModel>();
        /// <summary>
        /// Speech speed and volume defaults, sent until Delegate_SpeedOfSpeech reports new values.
        /// </summary>
        private string _speedOfSpeech = "50";
        private string _volumeOfSpeech = "100";
        private ObservableCollection<TwTextSampleModel> _textSampleModelList = new ObservableCollection<TwTextSampleModel>();
        /// <summary>
        /// Default stock clip for the video-material option; only its template_url is sent.
        /// </summary>
        private TwMixCutResourceModel _videoMaterialModel = new TwMixCutResourceModel("42", "车轮解压", "/home/tuiwen/workplace/mixcuts/解压/车轮解压", "https://media.example/Assets/tw/mix_cut_video/解压/车轮解压1.mp4", "1", "null", "https://media.example/Assets/tw/mix_cut_video/cover/车轮解压.png", "20", "1", "0", "1", "default", "1", "云端时长100小时", true);
        /// <summary>
        /// Holds the XAML painting-style list once Loaded has run; until then it is an empty
        /// collection.
        /// </summary>
        private ObservableCollection<TwPaintingStyle> _paintingStyles = new ObservableCollection<TwPaintingStyle>();
        /// <summary>
        /// Current mode: comicTweets, emoticonTweets, mixedCuttingTweets, imageAndTextTweets,
        /// marketingTweets or goodGoodsMixedCutting. It routes delegate results, back navigation,
        /// dialogs and CreateTweets.
        /// </summary>
        private string _tweetsType = "comicTweets";
        /// <summary>
        /// Uploaded image URLs with query strings stripped. Sent as url when the material type is
        /// 1. InitPageUi does not clear it, so it survives mode switches.
        /// </summary>
        public ObservableCollection<string> _localImage = new ObservableCollection<string>();
        /// <summary>
        /// URL of the uploaded local video, or empty when there is none. CreateVideo will not
        /// submit with 本地视频 selected while this is empty.
        /// </summary>
        private string _localVideo = "";
        /// <summary>
        /// Material code sent as type by CreateVideo: 3 for AI painting, 2 for stock or local
        /// video, 1 for local images. _materialTypeName tells the two kinds of 2 apart.
        /// </summary>
        private string _materialType = "3";
        private string _materialTypeName = "视频素材";
        /// <summary>
        /// Shot ids passed in by InitGoodGoodsMixedCutting and sent as shotids in the goodGoods
        /// request.
        /// </summary>
        public List<string> _shotids = new List<string>();

        /// <summary>
        /// Storyboard segments for the second step. Filled by StoryBoarding, then changed by drag
        /// and drop and the popup actions. Their Content values, in order, become the voice-over
        /// text and the contentList of the comic and emoticon requests.
        /// </summary>
        public ObservableCollection<Paragraph> Paragraphs = new ObservableCollection<Paragraph>();

        /// <summary>
        /// True while a create request is being awaited. CreateTweets returns early while it is
        /// set, so a second click cannot start a parallel submission.
        /// </summary>
        private bool Work_Creating = false;

        /// <summary>
        /// Tracks whether uploadedVideo is playing, so a click switches between Play and Stop.
        /// </summary>
        private bool isPlaying = false;

        /// <summary>
        /// The paragraph whose action popup was opened last; the edit, insert, delete and join
        /// handlers all act on it.
        /// </summary>
        private Paragraph _paragraph = null;
        /// <summary>
        /// Pending input-popup action: 0 replaces the paragraph at insertIndex, 1 inserts above it,
        /// 2 inserts below it.
        /// </summary>
        private int editStatus = 0;
        private int insertIndex = 0;

        /// <summary>
        /// Drag state: the press point in window coordinates, the data item under the press, the
        /// adorner layer fetched on first use, and the insertion marker currently shown.
        /// </summary>
        private Point _dragStartPoint;
        private object _draggedItem;
        private AdornerLayer _adornerLayer;
        private InsertAdorner _insertAdorner;

        /// <summary>
        /// The data object of the GoodthingMixCutSampleInfo response, holding text, prompt,
        /// duration and hottitle.
        /// </summary>
        private JObject productInfo;

        /// <summary>
        /// Sets up comic mode from a chosen video sample. It fetches text samples for the sample's
        /// catId and ticks the painting style whose id matches the first sample's style_id. It then
        /// calls InitcomicTweets(false), so the fetched samples are not replaced by the built-in
        /// ones. The text is set last because InitcomicTweets clears the text box through
        /// InitPageUi.
        /// </summary>
        public async void Init(TwVideoSampleModel videoSampleModel)
        {
            JObject param = new JObject();
            param.Add("cat_id", videoSampleModel.catId);
            // The response must hold a data array, and each element needs all seven fields read
            // below, since ToString on the null returned for a missing key throws.
            JObject response = await Api.RequestApi.GetVideoResourceTypeTextSample(param);
            JArray data = (JArray)response["data"];
            _textSampleModelList.Clear();
            foreach (var item in data)
            {
                _textSampleModelList.Add(new TwTextSampleModel(
                    item["id"].ToString(),
                    item["type"].ToString(),
                    item["title"].ToString(),
                    item["example_text"].ToString(),
                    item["sort_no"].ToString(),
                    item["style_id"].ToString(),
                    item["remark"].ToString()
                    ));
            }
            textSampleList.ItemsSource = _textSampleModelList;

            // Walks the currently bound style list before InitcomicTweets rebinds it to
            // _paintingStyles, checking the style whose id matches and unchecking the rest.
            // Indexing [0] needs at least one fetched sample.
            foreach (TwPaintingStyle item in paintingStyle.ItemsSource)
            {
                if (item.id == _textSampleModelList[0].style_id)
                {
                    item.isChecked = true;
                    _paintingStyle = item;
                }
                else
                {
                    item.isChecked = false;
                }
            }

            this.InitcomicTweets(false);
            this.text.Text = videoSampleModel.exampleText;
        }

        /// <summary>
        /// Replaces the sample list with three built-in samples that have only a title and example
        /// text; their ids and style ids are empty.
        /// </summary>
        private void InitTextSampleDatas()
        {
            _textSampleModelList.Clear();
            _textSampleModelList.Add(new TwTextSampleModel("","","成年人必学的事", "在成长的旅途中，成年人要学会几件事情。学会放手，是对过往的释怀，对未来的期许。学会坚韧，是面对挫折的勇气，风雨中的绽放。学会倾听，是心灵的交流，智慧的体现。学会感恩，传递温暖，让爱如阳光普照。学会自省，不断超越自我，向着更高的山峰迈进。学会宽容，抚平创伤，以豁达心态面对波折。这些宝贵的财富，将伴随我们勇敢前行，感受世界美好，创造生命辉煌。", "", "", ""));
            _textSampleModelList.Add(new TwTextSampleModel("", "", "智慧泉传说", "在一个遥远的山村里，有一口被村民们称为“智慧之泉”的古老井。传说，每逢月圆之夜，井中就会显现出一位神秘的老者，他能回答任何问题，但每个村民一生中只能询问一次。\n村里有个聪明但贫穷的少年，名叫阿明。他一直梦想着能通过智慧改变自己的命运。终于，月圆之夜来临，阿明鼓起勇气来到井边。井中果然出现了那位老者，阿明紧张地问：“如何才能变得富有？”老者沉思片刻，指着井底说：“财富，就在你的脚下。”\n阿明低头一看，井底除了清澈的泉水，什么也没有。他失望地回到家中，彻夜难眠。第二天清晨，他再次来到井边，发现井水里映出了自己的影子。这时，他突然领悟到，真正的财富并非金银财宝，而是自己的智慧和勤劳。\n从那以后，阿明勤奋学习，用他的智慧帮助村民解决问题，最终成为了村中的智者和领袖，过上了幸福而充实的生活。而那口井，也成为了村里智慧与勤劳的象征。", "", "", ""));
            _textSampleModelList.Add(new TwTextSampleModel("", "", "猴子捞月亮", "在一个明亮的夜晚，小猴子米米坐在小河边，看着河面上的水波荡漾。突然，它发现月亮掉进了河里，变得又圆又亮。米米大叫起来：“快来呀！月亮掉进水里了！”\n它的小伙伴们听到叫喊声，纷纷跑了过来。一只老猴子想出了一个主意：“我们可以用长长的树枝，像钓鱼一样把月亮捞起来！”\n于是，猴子们一个接一个地挂着树枝，形成了一个长长的“猴子桥”。最后一只猴子小心翼翼地用树枝去捞月亮。可是，当它触摸到水面时，月亮的倒影就碎了，变成了无数闪烁的光斑。\n猴子们惊讶地看着水面，突然，老猴子笑着说：“月亮其实在天上，我们捞到的只是它的影子。”小猴子们恍然大悟，它们一起抬头看着天空中那明亮的月亮，然后开心地玩起了游戏，笑声在夜晚的森林里回荡。", "", "", ""));
            textSampleList.ItemsSource = _textSampleModelList;
        }

        private void ShowAnchorDialog(object sender,
     MouseButtonEventArgs e)
        {
            TwDialogUtil.ShowAnchorDialog();
        }

        /// <summary>
        /// Saves showBg in user settings, 1 in comic mode and 0 otherwise, then opens the
        /// preset-background dialog.
        /// </summary>
        private void ShowVideoPresetsBackgroundDialog(object sender,
            MouseButtonEventArgs e)
        {
            if (_tweetsType == "comicTweets")
            {
                UserInfo.UpdateSettingString("showBg", "1");
            }
            else
            {
                UserInfo.UpdateSettingString("showBg", "0");
            }
            TwDialogUtil.ShowVideoPresetsBackgroundDialog();
        }

        private void ShowBackgroundMusicDialog(object sender,
            MouseButtonEventArgs e)
        {
            TwDialogUtil.ShowBackgroundMusicDialog();
        }


        /// <summary>
        /// Where Back goes depends on the mode. Marketing returns to the marketing list. goodGoods
        /// first restores the step layout with RefreshUI, then returns to lens selection. Every
        /// other mode opens the workspace page.
        /// </summary>
        private void Back(object sender, MouseButtonEventArgs e)
        {
            if (_tweetsType == "marketingTweets")
            {
                _mainWindow.ShowMarketingTweets();
            }
            else if (_tweetsType == "goodGoodsMixedCutting")
            {
                RefreshUI();
                _mainWindow.ShowGoodGoodsMixedCuttingLensSelectionPaye();
            }
            else
            {
                TwDialogUtil.ShowWorkSpackPage();
            }
        }

        /// <summary>
        /// Restores the layout used before a result is shown: text samples instead of lines, Create
        /// instead of Export, and the result panel hidden.
        /// </summary>
        private void RefreshUI()
        {
            lrcSample.Visibility = Visibility.Collapsed;
            textSample.Visibility = Visibility.Visible;
            action_Export.Visibility = Visibility.Collapsed;
            action_create.Visibility = Visibility.Visible;
            tweets_result.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// First step of comic and emoticon modes. After the login and empty-text checks, the
        /// trimmed text goes to SensitiveWordCheck. Otherwise storyBoarding splits the text, and
        /// each returned item's screenWords becomes one Paragraph before the view switches to step
        /// 2.
        /// </summary>
        private async void StoryBoarding(object sender,
            MouseButtonEventArgs e)
        {
            if (UserInfo.GetSettingString("userid") == "")
            {
                _mainWindow.ClickLogin(null,null);
                return;
            }
            if (this.text.Text.Trim() == "")
            {
                MessageBox.Show("请输入文案");
                return;
            }
            //检查敏感词
            _mainWindow.ShowLoading();
            JObject _param = new JObject();
            _param.Add("text", this.text.Text.Trim());
            JObject _response = await Api.RequestApi.SensitiveWordCheck(_param);

            // Only a null response from the check lets the flow continue. A non-null response must
            // carry an illegalTexts array: ["a","b"] shows 包含敏感词：a b and the flow stops.
            if (_response != null)
            {

                JArray illegalTexts = (JArray)_response["illegalTexts"];
                var messageBoxText = "包含敏感词：";

                foreach (var illegalText in illegalTexts)
                {
                    //  需要强制转换成string类型否则无法将Jtoken视为object  
                    string stringIllegalText = (string)illegalText;
                    messageBoxText += stringIllegalText + " ";
                }

                System.Windows.MessageBox.Show(messageBoxText);
                _mainWindow.CloseLoading();
                return;

            }
            

            JObject param = new JObject();
            // The untrimmed text is sent for splitting, while the check above used the trimmed
            // text.
            param.Add("text", this.text.Text);
            param.Add("type", "1");
            _mainWindow.ShowLoading();
            var response = await Api.RequestApi.storyBoarding(param);
            if (response == null)
            {
                _mainWindow.CloseLoading();
                return;
            }
            // Existing segments are cleared, so going back to step 1 and splitting again discards
            // earlier edits.
            Paragraphs.Clear();
            foreach (var item in response)
            {
                Paragraphs.Add(new Paragraph(item["screenWords"].ToString()));
            }
            ParagraphsListBox.ItemsSource = Paragraphs;
            tweets_step_1.Visibility = Visibility.Collapsed;
            tweets_step_2.Visibility = Visibility.Visible;
            // The step-2 title copies the step-1 title.
            title2.Text = title.Text;
            _mainWindow.CloseLoading();
        }

        /// <summary>
        /// Builds the same synthRequest shape as ComicTweets, but from the raw text box, wraps it
        /// with type 2, size 1 and buildType 1, and awaits getGifRandom.
        /// </summary>
        public async void getGifRandom()
        {
            JObject advance = new JObject();
            advance.Add("textInterval", 3);
            advance.Add("musicStartTime", 0);
            advance.Add("musicVolumeRatio", this.backgroundMusicModel.volume / 100);
            advance.Add("textVolumeRatio", 1);
            advance.Add("musicEndTime", -1);
            advance.Add("afterTextTime", 2);
            advance.Add("beforeTextTime", 2);
            advance.Add("loopTime", 1);

            JObject synthRequest = new JObject();
            synthRequest.Add("anchor", this._dubbingAnchor.id);
            synthRequest.Add("isEmotion", this._dubbingAnchor.isEmotion);
            synthRequest.Add("degree", this._dubbingAnchor.degree);
            synthRequest.Add("style", this._dubbingAnchor.style);
            synthRequest.Add("text", this.text.Text);
            synthRequest.Add("speed", this._speedOfSpeech);
            synthRequest.Add("isNewText", 1);
            synthRequest.Add("bgMusic", this.backgroundMusicModel.url);
            synthRequest.Add("anchorVolume", this._volumeOfSpeech);
            synthRequest.Add("isSrt", "1");
            synthRequest.Add("advance", advance);

            JObject param = new JObject();
            param.Add("type", 2);
            param.Add("size", 1);
            param.Add("buildType", 1);
            param.Add("synthRequest", synthRequest);

            var response = await Api.RequestApi.getGifRandom(param);
        }

        /// <summary>
        /// Returns from storyboard editing to step 1 and leaves Paragraphs unchanged.
        /// </summary>
        private void Back_tweets_step_1(object sender, MouseButtonEventArgs e)
        {
            actionPopup.IsOpen = false;
            tweets_step_1.Visibility = Visibility.Visible;
            tweets_step_2.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// May start a drag: records the press point relative to the window and remembers the data
        /// item of the ListBoxItem under the press. As a Preview handler it runs for every click in
        /// the list, so it also closes the action popup when the point fails the popup test.
        /// </summary>
        private void ListBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _dragStartPoint = e.GetPosition(null);
            var listBoxItem = FindAncestor<ListBoxItem>((DependencyObject)e.OriginalSource);
            if (listBoxItem != null)
            {
                _draggedItem = listBoxItem.DataContext;
                // Capturing the mouse keeps mouse events going to this item while the button is
                // held.
                listBoxItem.CaptureMouse();
            }
            // 检测鼠标点击位置是否在Popup外，如果是则关闭Popup
            if (!IsMouseOverPopup(e.GetPosition(null)))
            {
                actionPopup.IsOpen = false;
            }
        }

        /// <summary>
        /// Starts the drag only after the pointer moves past the system threshold with the button
        /// still down. Capture is released first so the drag-and-drop loop can track the pointer.
        /// DoDragDrop returns only after the drop or cancel, and the pending item is cleared then.
        /// </summary>
        private void ListBox_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && _draggedItem != null)
            {
                var currentPoint = e.GetPosition(null);
                if (CheckDragDistance(currentPoint, _dragStartPoint))
                {
                    var listBoxItem = FindAncestor<ListBoxItem>((DependencyObject)e.OriginalSource);
                    if (listBoxItem != null)
                    {
                        listBoxItem.ReleaseMouseCapture();
                        // The item is wrapped under the custom format Paragraph, the only format
                        // ListBox_Drop accepts.
                        DragDrop.DoDragDrop(ParagraphsListBox, new DataObject("Paragraph", _draggedItem), DragDropEffects.Move);
                        _draggedItem = null;
                    }
                }
            }
        }

        /// <summary>
        /// Shows an insertion marker before or after the item under the pointer, depending on which
        /// half of the item it is in. For a 40-unit-high item, a Y of 25 inside it means after and
        /// 15 means before.
        /// </summary>
        private void ListBox_DragOver(object sender, DragEventArgs e)
        {
            e.Effects = DragDropEffects.Move;
            e.Handled = true;

            Point dropPoint = e.GetPosition(ParagraphsListBox);
            var nearestItem = FindNearestItem(dropPoint);
            if (nearestItem != null)
            {
                Point itemPosition = e.GetPosition(nearestItem);
                bool insertAfter = itemPosition.Y > nearestItem.ActualHeight / 2;
                ShowInsertAdorner(nearestItem, insertAfter);
            }
        }

        /// <summary>
        /// Moves the dragged paragraph to the drop position. insertIndex is computed on the list
        /// before removal, so an index past the old position is lowered by one. With A,B,C,D,
        /// dragging A below C gives insertIndex 3, which becomes 2, and the result is B,C,A,D.
        /// </summary>
        private void ListBox_Drop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("Paragraph"))
            {
                var draggedParagraph = e.Data.GetData("Paragraph") as Paragraph;
                int insertIndex = Paragraphs.Count; // Default to end if no specific position is hit.

                Point dropPoint = e.GetPosition(ParagraphsListBox);
                var nearestItem = FindNearestItem(dropPoint);
                if (nearestItem != null)
                {
                    var targetParagraph = nearestItem.DataContext as Paragraph;
                    int targetIndex = Paragraphs.IndexOf(targetParagraph);
                    // At or above the item's midpoint means before it; below means after it.
                    insertIndex = (e.GetPosition(nearestItem).Y > nearestItem.ActualHeight / 2) ? targetIndex + 1 : targetIndex;
                }
                else
                {
                    // 用户将元素拖放到最底部之外的位置
                    if (ParagraphsListBox.Items.Count > 0)
                    {
                        // A drop below the last item keeps Paragraphs.Count, which puts the
                        // paragraph at the end.
                        var lastListBoxItem = ParagraphsListBox.ItemContainerGenerator.ContainerFromIndex(Paragraphs.Count - 1) as ListBoxItem;
                        if (lastListBoxItem != null &&
                            dropPoint.Y > lastListBoxItem.TranslatePoint(new Point(0, lastListBoxItem.ActualHeight), ParagraphsListBox).Y)
                        {
                            insertIndex = Paragraphs.Count;
                        }
                    }
                }
                
                // Equal indices mean a drop in the paragraph's own upper half. A drop in its lower
                // half gives oldIndex + 1, which the decrement turns into a remove and reinsert at
                // the same place.
                int oldIndex = Paragraphs.IndexOf(draggedParagraph);
                if (oldIndex == insertIndex)
                    return;
                if (insertIndex > oldIndex)
                    insertIndex--;
                Paragraphs.RemoveAt(oldIndex);
                Paragraphs.Insert(insertIndex, draggedParagraph);
            }
            ClearAdorner();
        }

        private void ListBox_DragLeave(object sender, DragEventArgs e)
        {
            ClearAdorner();
        }

        /// <summary>
        /// True when either axis passes the system minimum drag distance, so small jitters during a
        /// click do not start a drag.
        /// </summary>
        private bool CheckDragDistance(Point currentPoint, Point startPoint)
        {
            return Math.Abs(currentPoint.X - startPoint.X) > SystemParameters.MinimumHorizontalDragDistance ||
                   Math.Abs(currentPoint.Y - startPoint.Y) > SystemParameters.MinimumVerticalDragDistance;
        }

        /// <summary>
        /// Hit-tests the list at the point and returns the ListBoxItem containing the element hit;
        /// this can be null when the hit is outside any item. Only when the hit test finds nothing
        /// does it scan generated containers by their bounds in list coordinates. Items with no
        /// container are skipped.
        /// </summary>
        private ListBoxItem FindNearestItem(Point position)
        {
            var hitTestResult = VisualTreeHelper.HitTest(ParagraphsListBox, position);
            if (hitTestResult != null)
            {
                return FindAncestor<ListBoxItem>(hitTestResult.VisualHit);
            }
            else
            {
                foreach (var item in ParagraphsListBox.Items)
                {
                    var listBoxItem = ParagraphsListBox.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;
                    if (listBoxItem != null)
                    {
                        var itemPosition = listBoxItem.TranslatePoint(new Point(0, 0), ParagraphsListBox);
                        var itemArea = new Rect(itemPosition, new Size(listBoxItem.ActualWidth, listBoxItem.ActualHeight));
                        if (itemArea.Contains(position))
                        {
                            return listBoxItem;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Walks up the visual tree starting with the element itself and returns the first element
        /// of type T, or null once the root is passed.
        /// </summary>
        private static T FindAncestor<T>(DependencyObject current) where T : DependencyObject
        {
            do
            {
                if (current is T ancestor)
                    return ancestor;
                current = VisualTreeHelper.GetParent(current);
            }
            while (current != null);
            return null;
        }

        /// <summary>
        /// Fetches the adorner layer above the list once and reuses it. The previous marker is
        /// removed before the new InsertAdorner is added, so no more than one marker is shown.
        /// </summary>
        private void ShowInsertAdorner(ListBoxItem targetItem, bool insertAfter)
        {
            if (_adornerLayer == null)
                _adornerLayer = AdornerLayer.GetAdornerLayer(ParagraphsListBox);

            ClearAdorner();

            _insertAdorner = new InsertAdorner(targetItem, insertAfter);
            _adornerLayer.Add(_insertAdorner);
        }

        /// <summary>
        /// Does nothing when no marker is shown, so it can run on every drop and every drag-leave.
        /// </summary>
        private void ClearAdorner()
        {
            if (_insertAdorner != null)
            {
                _adornerLayer.Remove(_insertAdorner);
                _insertAdorner = null;
            }
        }

        /// <summary>
        /// Copies the clicked sample's example text into the text box; the sender's DataContext
        /// must be a TwTextSampleModel.
        /// </summary>
        private void UseTextSample(object sender, MouseButtonEventArgs e)
        {
            TwTextSampleModel twTextSampleModel = ((FrameworkElement)sender).DataContext as TwTextSampleModel;
            this.text.Text = twTextSampleModel.example_text;
        }

        /// <summary>
        /// Stores the checked style so the next submission sends it.
        /// </summary>
        private void PaintingStyleChecked(object sender, RoutedEventArgs e)
        {
            TwPaintingStyle twPaintingStyle = ((FrameworkElement)sender).DataContext as TwPaintingStyle;
            _paintingStyle = twPaintingStyle;
        }

        private void ShowSubtitleSettingDialog(object sender, MouseButtonEventArgs e)
        {
            TwDialogUtil.ShowSubtitleSettingDialog();
        }

        private void ClearText(object sender, MouseButtonEventArgs e)
        {
            this.text.Text = "";
        }

        /// <summary>
        /// Closes the popup, ignores clicks while a submission is in flight, then dispatches on the
        /// mode. Mixed cutting, image-and-text and marketing all use CreateVideo, and goodGoods
        /// submits with voice-over.
        /// </summary>
        private void CreateTweets(object sender, MouseButtonEventArgs e)
        {

            actionPopup.IsOpen = false; // 关闭操作弹窗

            if (Work_Creating)
            {
                return;
            }
            if (_tweetsType == "comicTweets")
            {
                ComicTweets();
            }
            else if (_tweetsType == "emoticonTweets")
            {
                EmoticonTweets();
            }
            else if (_tweetsType == "mixedCuttingTweets")
            {
                CreateVideo();
            }
            else if (_tweetsType == "imageAndTextTweets")
            {
                CreateVideo();
            }
            else if (_tweetsType == "marketingTweets")
            {
                CreateVideo();
            }
            else if (_tweetsType == "goodGoodsMixedCutting")
            {
                CreateVideo_goodGoodsMixedCutting(true);
            }
        }

        /// <summary>
        /// Submits a comic video. The voice-over text is the paragraph contents joined with no
        /// separator, so "ab" and "cd" give "abcd". contentList holds one TwStoryBoardingModel per
        /// paragraph, with the content in both slots.
        /// </summary>
        private async void ComicTweets()
        {
            if (UserInfo.GetSettingString("userid") == "")
            {
                _mainWindow.ClickLogin(null,null);
                return;
            }
            JObject advance = new JObject();
            advance.Add("afterTextTime", 2);
            advance.Add("beforeTextTime", 2);
            advance.Add("loopTime", 1);
            advance.Add("musicEndTime", -1);
            advance.Add("musicStartTime", 0);
            // Music volume divided by 100 gives the ratio; text volume stays at 1.
            advance.Add("musicVolumeRatio", this.backgroundMusicModel.volume / 100);
            advance.Add("textInterval", 3);
            advance.Add("textVolumeRatio", 1);

            JObject synthRequest = new JObject();
            synthRequest.Add("anchor", this._dubbingAnchor.id);
            synthRequest.Add("isEmotion", this._dubbingAnchor.isEmotion);
            synthRequest.Add("degree", this._dubbingAnchor.degree);
            synthRequest.Add("style", this._dubbingAnchor.style);
            // When called from CreateTweets, _tweetsType is comicTweets, so the text comes from
            // the paragraphs.
            if (_tweetsType == "comicTweets" || _tweetsType == "emoticonTweets")
            {
                string text = "";
                for (int a = 0; a < Paragraphs.Count(); a++)
                {
                    text += Paragraphs[a].Content;
                }
                synthRequest.Add("text", text);
            }
            else
            {
                synthRequest.Add("text", this.text.Text);
            }
            synthRequest.Add("speed", this._speedOfSpeech);
            synthRequest.Add("isNewText", 1);
            synthRequest.Add("bgMusic", this.backgroundMusicModel.url);
            synthRequest.Add("anchorVolume", this._volumeOfSpeech);
            synthRequest.Add("isSrt", "1");
            synthRequest.Add("advance", advance);

            JObject style = new JObject();
            style.Add("styles", this._paintingStyle.styles);
            style.Add("styleName", this._paintingStyle.styleName);
            style.Add("promptWords", this._paintingStyle.promptWords);

            JObject fontParam = new JObject();
            fontParam.Add("fontSize", this._subtitleSetting.fontSize);
            fontParam.Add("fontColor", this._subtitleSetting.fontColor);
            fontParam.Add("outlineColor", this._subtitleSetting.outlineColor);
            fontParam.Add("fontName", this._subtitleSetting.fontName);
            fontParam.Add("fontPosition", this._subtitleSetting.fontPosition);
            // Comic requests also set shadow and box on subtitles; no other builder here sends
            // them.
            fontParam.Add("shadow", true);
            fontParam.Add("box", true);

            TwStoryBoardingModel[] contentList_ = new TwStoryBoardingModel[Paragraphs.Count()];
            for (int a = 0; a < Paragraphs.Count(); a++)
            {
                contentList_[a] = new TwStoryBoardingModel(
                   Paragraphs[a].Content, Paragraphs[a].Content
                );
            }
            JArray contentList = JArray.FromObject(contentList_);

            JObject param = new JObject();
            param.Add("synthRequest", synthRequest);
            param.Add("style", style);
            param.Add("type", 3);
            // The ratio id is derived from the bgName label through GetVideoRatioId.
            param.Add("ratio", this.GetVideoRatioId(bgName.Text));
            param.Add("fontParam", fontParam);
            param.Add("enableSrt", this._subtitleSetting.enableSrt);
            param.Add("bgUniqueId", "");
            param.Add("contentList", contentList);
            // Background fields are added only when a preset has been picked since the last
            // InitPageUi.
            if (_videoPresetBackgroundModel != null)
            {
                param.Add("appendBgUniqueId", _videoPresetBackgroundModel.uniqueNo);
                param.Add("appendBgUrl", _videoPresetBackgroundModel.url);
            }
            // Work_Creating covers only the network call. A non-null response switches the main
            // window to the works list through checkedWorks(true).
            Work_Creating = true;
            var response = await Api.NewRequestApi.comicTweetsV2(param);
            Work_Creating = false;
            if (response != null)
            {
                _mainWindow.checkedWorks(true);
            }
        }

        /// <summary>
        /// Submits an emoticon video. It uses the same voice-over and advance settings as
        /// ComicTweets but sends no painting style, a fontParam without position, shadow or box,
        /// and one TwEmotionStoryBoardingModel per paragraph with an empty first field.
        /// </summary>
        private async void EmoticonTweets()
        {
            if (UserInfo.GetSettingString("userid") == "")
            {
                _mainWindow.ClickLogin(null,null);
                return;
            }
            JObject advance = new JObject();
            advance.Add("afterTextTime", 2);
            advance.Add("beforeTextTime", 2);
            advance.Add("loopTime", 1);
            advance.Add("musicEndTime", -1);
            advance.Add("musicStartTime", 0);
            advance.Add("musicVolumeRatio", this.backgroundMusicModel.volume / 100);
            advance.Add("textInterval", 3);
            advance.Add("textVolumeRatio", 1);

            JObject synthRequest = new JObject();
            synthRequest.Add("anchor", this._dubbingAnchor.id);
            synthRequest.Add("isEmotion", this._dubbingAnchor.isEmotion);
            synthRequest.Add("degree", this._dubbingAnchor.degree);
            synthRequest.Add("style", this._dubbingAnchor.style);
            string text = "";
            for (int a = 0; a < Paragraphs.Count(); a++)
            {
                text += Paragraphs[a].Content;
            }
            synthRequest.Add("text", text);
            synthRequest.Add("speed", this._speedOfSpeech);
            synthRequest.Add("isNewText", 1);
            synthRequest.Add("bgMusic", this.backgroundMusicModel.url);
            synthRequest.Add("anchorVolume", this._volumeOfSpeech);
            synthRequest.Add("isSrt", "1");
            synthRequest.Add("advance", advance);

            JObject fontParam = new JObject();
            fontParam.Add("fontSize", this._subtitleSetting.fontSize);
            fontParam.Add("fontColor", this._subtitleSetting.fontColor);
            fontParam.Add("outlineColor", this._subtitleSetting.outlineColor);
            fontParam.Add("fontName", this._subtitleSetting.fontName);

            TwEmotionStoryBoardingModel[] contentList_ = new TwEmotionStoryBoardingModel[Paragraphs.Count()];
            for (int a = 0; a < Paragraphs.Count(); a++)
            {
                contentList_[a] = new TwEmotionStoryBoardingModel(
                    "", Paragraphs[a].Content
                );
            }
            JArray contentList = JArray.FromObject(contentList_);

            JObject param = new JObject();
            param.Add("synthRequest", synthRequest);
            param.Add("type", 3);
            param.Add("ratio", this.GetVideoRatioId(bgName.Text));
            param.Add("fontParam", fontParam);
            param.Add("enableSrt", this._subtitleSetting.enableSrt);
            param.Add("bgUniqueId", "");
            param.Add("contentList", contentList);
            Work_Creating = true;
            var response = await Api.NewRequestApi.memesVideoV2(param);
            Work_Creating = false;
            if (response != null)
            {
                _mainWindow.checkedWorks(true);
            }
        }

        /// <summary>
        /// Submits mixed-cutting, image-and-text and marketing videos using the raw text box.
        /// Checks run in order: text, login, then material. The url array depends on _materialType.
        /// A missing local video or an empty image list stops the submission before Work_Creating
        /// is set.
        /// </summary>
        private async void CreateVideo()
        {
            if (this.text.Text.Trim() == "")
            {
                MessageBox.Show("请输入文案");
                return;
            }
            if (UserInfo.GetSettingString("userid") == "")
            {
                _mainWindow.ClickLogin(null,null);
                return;
            }
            JObject advance = new JObject();
            advance.Add("afterTextTime", 2);
            advance.Add("beforeTextTime", 2);
            advance.Add("bgMusicLow", 0);
            advance.Add("loopTime", 1);
            advance.Add("musicEndTime", -1);
            advance.Add("musicStartTime", 0);
            advance.Add("musicVolumeRatio", this.backgroundMusicModel.volume / 100);
            advance.Add("textInterval", 3);
            advance.Add("textVolumeRatio", 1);

            JObject synthRequest = new JObject();
            synthRequest.Add("anchor", this._dubbingAnchor.id);
            synthRequest.Add("anchorVolume", this._volumeOfSpeech);
            synthRequest.Add("buildType", 0);
            synthRequest.Add("isEmotion", this._dubbingAnchor.isEmotion);
            synthRequest.Add("isSrt", "1");
            synthRequest.Add("speed", this._speedOfSpeech);
            synthRequest.Add("text", this.text.Text);
            synthRequest.Add("style", this._dubbingAnchor.style);
            synthRequest.Add("videoType", 0);
            synthRequest.Add("bgMusic", this.backgroundMusicModel.url);
            synthRequest.Add("advance", advance);

            JObject style = new JObject();
            style.Add("styles", this._paintingStyle.styles);
            style.Add("styleName", this._paintingStyle.styleName);
            style.Add("promptWords", this._paintingStyle.promptWords);

            JObject fontParam = new JObject();
            fontParam.Add("fontColor", this._subtitleSetting.fontColor);
            fontParam.Add("outlineColor", this._subtitleSetting.outlineColor);
            fontParam.Add("fontName", this._subtitleSetting.fontName);
            fontParam.Add("fontPosition", this._subtitleSetting.fontPosition);
            fontParam.Add("fontSize", this._subtitleSetting.fontSize);
            fontParam.Add("lineHeight", 0);

            JObject param = new JObject();
            param.Add("synthRequest", synthRequest);
            param.Add("style", style);
            param.Add("type", _materialType);
            param.Add("ratio", this.GetVideoRatioId(bgName.Text));
            param.Add("fontParam", fontParam);
            param.Add("enableSrt", this._subtitleSetting.enableSrt);
            param.Add("isEffect", true);
            // Type 3 sends an empty url array.
            if (_materialType == "3")
            {
                param.Add("url", new JArray());
            }
            else if (_materialType == "2")
            {
                // For type 2, 本地视频 sends the uploaded video URL and any other name sends the stock
                // clip's template_url, each as a one-element array.
                if (_materialTypeName == "本地视频")
                {
                    if (_localVideo == "")
                    {
                        MessageBox.Show("请选择素材");
                        return;
                    }
                    else
                    {
                        List<string> urls = new List<string>();
                        urls.Add(_localVideo);
                        JArray arr = JArray.FromObject(urls);
                        param.Add("url", arr);
                    }
                }
                else
                {
                    List<string> urls = new List<string>();
                    urls.Add(_videoMaterialModel.template_url);
                    JArray arr = JArray.FromObject(urls);
                    param.Add("url", arr);
                }
            }
            else if (_materialType == "1")
            {
                // Type 1 needs at least one uploaded image, and all URLs are sent in upload order.
                if (_localImage == null)
                {
                    MessageBox.Show("请选择素材");
                    return;
                }
                if (_localImage.Count == 0)
                {
                    MessageBox.Show("请选择素材");
                    return;
                }
                JArray imageList = JArray.FromObject(_localImage);
                param.Add("url", imageList);
            }
            Work_Creating = true;
            var response = await Api.NewRequestApi.createVideoV2(param);
            Work_Creating = false;
            if (response != null)
            {
                _mainWindow.checkedWorks(true);
            }
        }
        /// <summary>
        /// Submits goodGoods mixed cutting. With tts true it needs text and adds a synthrequest
        /// built from the second anchor and music. With tts false, as called by CreateNoTTS, empty
        /// text is allowed and no synthrequest is sent. Keys here are lowercase, unlike the other
        /// builders. A non-null response shows the result panel in place of step 1.
        /// </summary>
        private async void CreateVideo_goodGoodsMixedCutting(bool tts)
        {
            // Empty text blocks only the voice-over path.
            if (this.text.Text.Trim() == "" & tts)
            {
                MessageBox.Show("请输入文案");
                return;
            }
            if (UserInfo.GetSettingString("userid") == "")
            {
                _mainWindow.ClickLogin(null,null);
                return;
            }




            JObject advance = new JObject();
            advance.Add("afterTextTime", 2);
            advance.Add("beforeTextTime", 2);
            advance.Add("bgMusicLow", 0);
            advance.Add("loopTime", 1);
            advance.Add("musicEndTime", -1);
            advance.Add("musicStartTime", 0);
            advance.Add("musicVolumeRatio", this.backgroundMusicModel2.volume / 100);
            advance.Add("textInterval", 3);
            advance.Add("textVolumeRatio", 1);

            JObject style = new JObject();
            style.Add("styles", this._paintingStyle.styles);
            style.Add("styleName", this._paintingStyle.styleName);
            style.Add("promptWords", this._paintingStyle.promptWords);

            JObject fontParam = new JObject();
            fontParam.Add("fontColor", this._subtitleSetting.fontColor);
            fontParam.Add("outlineColor", this._subtitleSetting.outlineColor);
            fontParam.Add("fontName", this._subtitleSetting.fontName);
            fontParam.Add("fontPosition", this._subtitleSetting.fontPosition);
            fontParam.Add("fontSize", this._subtitleSetting.fontSize);
            fontParam.Add("lineHeight", 0);

            JObject param = new JObject();
            // The title is 好物混剪 plus the milliseconds since the Unix epoch in UTC, formatted from
            // a double, so it can end with a fraction, such as 好物混剪 followed by 123456789.5.
            param.Add("title", "好物混剪" + (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds.ToString());
            param.Add("enablesrt", this._subtitleSetting.enableSrt);
            param.Add("fontparam", fontParam);
            param.Add("ratio", this.GetVideoRatioId(bgName.Text));

            // advance is nested inside synthrequest, so it is sent only on the voice-over path.
            if (tts)
            {
                JObject synthRequest = new JObject();
                synthRequest.Add("advance", advance);
                synthRequest.Add("anchor", this._dubbingAnchor2.id);
                synthRequest.Add("anchorVolume", this._volumeOfSpeech);
                synthRequest.Add("buildType", 0);
                synthRequest.Add("isEmotion", this._dubbingAnchor2.isEmotion);
                synthRequest.Add("isSrt", "1");
                synthRequest.Add("speed", this._speedOfSpeech);
                synthRequest.Add("text", this.text.Text);
                synthRequest.Add("videoType", 0);
                synthRequest.Add("bgMusic", this.backgroundMusicModel2.url);

                param.Add("synthrequest", synthRequest);
            }
            // shotids is sent whether or not voice-over is requested; it is the list passed to
            // InitGoodGoodsMixedCutting.
            param.Add("shotids", JToken.FromObject(_shotids.ToArray()));

            _mainWindow.ShowLoading();
            Work_Creating = true;
            var response = await Api.NewRequestApi.goodsMixClip(param);
            Work_Creating = false;
            _mainWindow.CloseLoading();
            if (response != null)
            {
                tweets_step_1.Visibility = Visibility.Collapsed;
                tweets_result.Visibility = Visibility.Visible;
            }
        }


        /// <summary>
        /// Switches to comic mode: only the painting-style tab, the step indicator and Next shown
        /// in place of Create, and the XAML style list restored. _tweetsType must be set before
        /// InitPageUi, which reads it to choose the anchor display and saves it to settings. Pass
        /// false to keep a sample list that is already loaded, as Init does.
        /// </summary>
        public void InitcomicTweets(bool isSampleData = true)
        {
            _tweetsType = "comicTweets";
            this.InitPageUi();
            this.tweetsStyles.Visibility = Visibility.Visible;
            this.tweetsStylesTitle.Text = "绘画风格";
            this.tweetsStylesType.Visibility = Visibility.Collapsed;
            this.tab_painting.Visibility = Visibility.Visible;
            this.tab_videoMaterial.Visibility = Visibility.Collapsed;
            this.tab_localVideo.Visibility = Visibility.Collapsed;
            this.tab_localPicture.Visibility = Visibility.Collapsed;
            this.tab_painting.IsChecked = true;
            this.title.Text = "小说漫画推文";
            this.step.Visibility = Visibility.Visible;
            this.action_next.Visibility = Visibility.Visible;
            this.action_create.Visibility = Visibility.Collapsed;
            this.tweets_step_1.Visibility = Visibility.Visible;
            this.tweets_step_2.Visibility = Visibility.Collapsed;
            this.tweets_result.Visibility = Visibility.Collapsed;
            TwCommonDate.isMarketingTweets = false;
            this.paintingStyle.ItemsSource = _paintingStyles;
            this.speed.Visibility = Visibility.Visible;
            this.bg.Visibility = Visibility.Collapsed;
            this.textSample.Visibility = Visibility.Visible;
            this.lrcSample.Visibility = Visibility.Collapsed;
            this.action_Export.Visibility = Visibility.Collapsed;
            if (isSampleData)
            {
                this.InitTextSampleDatas();
            }
        }

        /// <summary>
        /// Emoticon mode: a two-step flow like comic mode, with no style panel and no text samples.
        /// </summary>
        public void InitEmoticonTweets()
        {
            _tweetsType = "emoticonTweets";
            this.InitPageUi();
            this.tweetsStyles.Visibility = Visibility.Collapsed;
            this.title.Text = "表情包推文";
            this.step.Visibility = Visibility.Visible;
            this.action_next.Visibility = Visibility.Visible;
            this.action_Export.Visibility = Visibility.Collapsed;
            this.lrcSample.Visibility = Visibility.Collapsed;
            this.action_create.Visibility = Visibility.Collapsed;
            this.tweets_step_1.Visibility = Visibility.Visible;
            this.tweets_step_2.Visibility = Visibility.Collapsed;
            this.tweets_result.Visibility = Visibility.Collapsed;
            TwCommonDate.isMarketingTweets = false;
            this.paintingStyle.ItemsSource = _paintingStyles;
            this.speed.Visibility = Visibility.Visible;
            this.bg.Visibility = Visibility.Collapsed;
            this.textSample.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Mixed-cutting mode: material tabs without AI painting, a single-step Create, the
        /// video-material tab preselected with _materialType 2, and the built-in samples reloaded.
        /// </summary>
        public void InitMixedCuttingTweets()
        {
            _tweetsType = "mixedCuttingTweets";
            this.InitPageUi();
            this.tweetsStyles.Visibility = Visibility.Visible;
            this.tweetsStylesTitle.Text = "选择素材";
            this.tweetsStylesType.Visibility = Visibility.Visible;
            this.tab_painting.Visibility = Visibility.Collapsed;
            this.tab_videoMaterial.Visibility = Visibility.Visible;
            this.tab_localVideo.Visibility = Visibility.Visible;
            this.tab_localPicture.Visibility = Visibility.Visible;
            this.tab_videoMaterial.IsChecked = true;
            this.title.Text = "混剪推文";
            this.step.Visibility = Visibility.Collapsed;
            this.action_next.Visibility = Visibility.Collapsed;
            this.action_create.Visibility = Visibility.Visible;
            this.tweets_step_1.Visibility = Visibility.Visible;
            this.tweets_step_2.Visibility = Visibility.Collapsed;
            this.tweets_result.Visibility = Visibility.Collapsed;
            this._materialType = "2";
            TwCommonDate.isMarketingTweets = false;
            this.paintingStyle.ItemsSource = _paintingStyles;
            this.speed.Visibility = Visibility.Visible;
            this.bg.Visibility = Visibility.Collapsed;
            this.textSample.Visibility = Visibility.Visible;
            this.lrcSample.Visibility = Visibility.Collapsed;
            this.action_Export.Visibility = Visibility.Collapsed;
            this.InitTextSampleDatas();
        }

        /// <summary>
        /// Image-and-text mode: all four material tabs, AI painting preselected with _materialType
        /// 3. The sample list is left unchanged.
        /// </summary>
        public void InitImageAndTextTweets()
        {
            _tweetsType = "imageAndTextTweets";
            this.InitPageUi();
            this.tweetsStyles.Visibility = Visibility.Visible;
            this.tweetsStylesTitle.Text = "选择素材";
            this.tweetsStylesType.Visibility = Visibility.Visible;
            this.tab_painting.Visibility = Visibility.Visible;
            this.tab_videoMaterial.Visibility = Visibility.Visible;
            this.tab_localVideo.Visibility = Visibility.Visible;
            this.tab_localPicture.Visibility = Visibility.Visible;
            this.tab_painting.IsChecked = true;
            this.title.Text = "图文成片";
            this.step.Visibility = Visibility.Collapsed;
            this.action_next.Visibility = Visibility.Collapsed;
            this.action_Export.Visibility = Visibility.Collapsed;
            this.lrcSample.Visibility = Visibility.Collapsed;
            this.action_create.Visibility = Visibility.Visible;
            this.tweets_step_1.Visibility = Visibility.Visible;
            this.tweets_step_2.Visibility = Visibility.Collapsed;
            this.tweets_result.Visibility = Visibility.Collapsed;
            this._materialType = "3";
            TwCommonDate.isMarketingTweets = false;
            this.paintingStyle.ItemsSource = _paintingStyles;
            this.speed.Visibility = Visibility.Visible;
            this.bg.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Replaces the script text directly, without the MaxLength cut applied to AI content.
        /// </summary>
        public void SetText(string content)
        {
            this.text.Text = content;
        }

        /// <summary>
        /// Marketing mode: the style list is replaced by the sample's marketing materials, the
        /// sample is stored in TwCommonDate with isMarketingTweets true, and the background picker
        /// takes the place of the speed control.
        /// </summary>
        public void InitMarketingTweets(TwMarketingSampleModel marketing)
        {
            _tweetsType = "marketingTweets";
            this.InitPageUi();
            this.tweetsStyles.Visibility = Visibility.Visible;
            this.tweetsStylesTitle.Text = "绘画风格";
            this.tweetsStylesType.Visibility = Visibility.Collapsed;
            this.tab_painting.Visibility = Visibility.Visible;
            this.tab_videoMaterial.Visibility = Visibility.Collapsed;
            this.tab_localVideo.Visibility = Visibility.Collapsed;
            this.tab_localPicture.Visibility = Visibility.Collapsed;
            this.tab_painting.IsChecked = true;
            this.title.Text = marketing.name;
            this.step.Visibility = Visibility.Collapsed;
            this.action_next.Visibility = Visibility.Collapsed;
            this.action_create.Visibility = Visibility.Visible;
            this.tweets_step_1.Visibility = Visibility.Visible;
            this.tweets_step_2.Visibility = Visibility.Collapsed;
            TwCommonDate.marketing = marketing;
            TwCommonDate.isMarketingTweets = true;
            this.paintingStyle.ItemsSource = marketing.marketingTweetsMaterialList;
            this.speed.Visibility = Visibility.Collapsed;
            this.bg.Visibility = Visibility.Visible;
            this.lrcSample.Visibility = Visibility.Collapsed;
            this.tweets_result.Visibility = Visibility.Collapsed;
            this.action_Export.Visibility = Visibility.Collapsed;
            this.textSample.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// goodGoods mode: stores the shot ids, then loads the sample named by the sampleid
        /// setting. It fills the line list as 台词1, 台词2 and so on, fills the hot-title list, and
        /// saves the sample's prompt and duration to user settings. UI setup runs before the await,
        /// so the page can be used while the request is pending.
        /// </summary>
        public async void InitGoodGoodsMixedCutting(List<string> shotids)
        {
            _tweetsType = "goodGoodsMixedCutting";
            this.InitPageUi();
            this.tweetsStyles.Visibility = Visibility.Collapsed;
            this.tab_painting.IsChecked = true;
            this.title.Text = "台词配音";
            this.step.Visibility = Visibility.Collapsed;
            this.action_next.Visibility = Visibility.Collapsed;
            this.action_create.Visibility = Visibility.Collapsed;
            this.action_Export.Visibility = Visibility.Visible;
            this.tweets_step_1.Visibility = Visibility.Visible;
            this.tweets_step_2.Visibility = Visibility.Collapsed;
            this.textSample.Visibility = Visibility.Collapsed;
            this.lrcSample.Visibility = Visibility.Visible;
            this.tweets_result.Visibility = Visibility.Collapsed;
            TwCommonDate.isMarketingTweets = false;
            this.speed.Visibility = Visibility.Visible;
            this.bg.Visibility = Visibility.Collapsed;
            _shotids = shotids;
            //获取选中的样本数据
            string sampleid = daltelor.Utils.UserInfo.GetSettingString("sampleid");
            JObject param = new JObject();
            param.Add("sampleid", sampleid);
            // A null response leaves both lists as they were.
            JObject response = await daltelor.Api.RequestApi.GoodthingMixCutSampleInfo(param);

            if (response != null)
            {
                productInfo = (JObject)response["data"];
                JArray texts = (JArray)productInfo["text"];
                ObservableCollection<TwTextSampleModel> arrayLrc = new ObservableCollection<TwTextSampleModel>();

                for (int i = 0; i < texts.Count; i++)
                {
                    // Line titles count from 1, so the third text becomes 台词3.
                    TwTextSampleModel model = new TwTextSampleModel("", "", "台词" + (i + 1).ToString(), (string)texts[i], "", "", "");
                    arrayLrc.Add(model);
                }
                this.lrcSampleList.ItemsSource = arrayLrc;

                daltelor.Utils.UserInfo.UpdateSettingString("prompt", productInfo["prompt"].ToString());
                daltelor.Utils.UserInfo.UpdateSettingString("duration", productInfo["duration"].ToString());

                JArray hottitle = (JArray)productInfo["hottitle"];
                ObservableCollection<TwTextSampleModel> arrayHotTitle = new ObservableCollection<TwTextSampleModel>();
                for (int i = 0; i < hottitle.Count; i++)
                {
                    TwTextSampleModel model = new TwTextSampleModel("", "", "", (string)hottitle[i], "", "", "");
                    arrayHotTitle.Add(model);
                }
                this.HotTitlesList.ItemsSource = arrayHotTitle;
            }

        }

        /// <summary>
        /// Shared reset for every mode switch. It clears the text, the local video and the preset
        /// background, shows the current mode's anchor and music, and saves _tweetsType to user
        /// settings, so callers must set _tweetsType first. Uploaded images are kept.
        /// </summary>
        public void InitPageUi()
        {
            this.text.Text = "";
            _localVideo = "";
            this.uploadedVideo.Visibility = Visibility.Collapsed;
            this._videoPresetBackgroundModel = null;
            if (_tweetsType == "goodGoodsMixedCutting")
            {
                this.anchorName.Text = _dubbingAnchor2.name;
                this.anchorName.ToolTip = _dubbingAnchor2.name;
                this.backgroundMusicName.Text = backgroundMusicModel2.name;
                this.anchorAvatar.ImageSource = new BitmapImage(new Uri(_dubbingAnchor2.icon, UriKind.Absolute));
            }
            else
            {
                this.anchorName.Text = _dubbingAnchor.name;
                this.anchorName.ToolTip = _dubbingAnchor.name;
                this.backgroundMusicName.Text = backgroundMusicModel.name;
                this.anchorAvatar.ImageSource = new BitmapImage(new Uri(_dubbingAnchor.icon, UriKind.Absolute));
            }
            UserInfo.UpdateSettingString("tweetsType", _tweetsType);
        }

        /// <summary>
        /// Stores the checked stock clip for CreateVideo.
        /// </summary>
        private void VideoMaterialStyleChecked(object sender, RoutedEventArgs e)
        {
            _videoMaterialModel = ((FrameworkElement)sender).DataContext as TwMixCutResourceModel;
        }

        private void ShowVideoMaterialDialog(object sender,
            MouseButtonEventArgs e)
        {
            TwDialogUtil.ShowVideoMaterialDialog();
        }

        /// <summary>
        /// Each click either stops or starts the preview, depending on isPlaying.
        /// </summary>
        private void UploadedVideo_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (isPlaying)
            {
                this.uploadedVideo.Stop();
                this.isPlaying = false;
            }
            else
            {
                this.uploadedVideo.Play();
                this.isPlaying = true;
            }
        }

        /// <summary>
        /// Clears the flag when playback ends, so the next click plays again instead of calling
        /// Stop.
        /// </summary>
        private void uploadedVideo_MediaEnded(object sender, RoutedEventArgs e)
        {
            this.isPlaying = false;
        }
        /// <summary>
        /// Lets the user pick one MP4 and rejects it when its size is over 100 or its length over
        /// 900, matching the 100M and 15-minute messages. The object key is web2/music/, then the
        /// local year/month/day without zero padding, the user id, the seconds since the Unix
        /// epoch, and the original extension.
        /// </summary>
        private async void UploadLocalVideo(object sender,
            MouseButtonEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.Title = APP.AppName + "-选择视频文件";
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Multiselect = false;
            openFileDialog.Filter = "视频文件|*.mp4";
            if (openFileDialog.ShowDialog().Value == true)
            {
                string filePath = openFileDialog.FileName;
                int size = MediaInfo.GetMediaSize(filePath);
                int time = MediaInfo.GetVideoTime(filePath);
                if (size > 100)
                {
                    MessageBox.Show("请选择大小不超过100M的音视频文件！", "");
                    return;
                }
                if (time > 900)
                {
                    MessageBox.Show("请选择时长不超过15分钟的音视频文件！", "");
                    return;
                }
                string file = filePath.Substring(filePath.LastIndexOf("\\") + 1);
                string fileName = file.Split('.')[0];
                FileInfo fileInfo = new FileInfo(filePath);
                string extension = fileInfo.Extension;
                var dt = DateTime.Now;
                Uri uri = null;
                await Task.Run(() =>
                {
                    // Task.Run keeps the upload off the UI thread; uri is assigned inside the
                    // lambda and read after the await.
                    uri = AliyunOssUtil.upload("web2/music/" + dt.Year + "/" + dt.Month + "/" + dt.Day + "/" + APP.UserId + (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds.ToString() + extension, filePath);
                });
                // GetLeftPart(UriPartial.Path) drops the query and fragment, so a signed URL keeps
                // only its scheme, host and path. Replace then turns every https in the string
                // into http.
                var baseUrl = uri.GetLeftPart(UriPartial.Path);
                uri = new Uri(baseUrl);
                if (uri.ToString().Contains("https"))
                {
                    uri = new Uri(baseUrl.Replace("https", "http"));
                }
                // The URL is stored for CreateVideo and also given to the preview player.
                _localVideo = uri.ToString();
                this.uploadedVideo.Source = uri;
                this.uploadedVideo.Visibility = Visibility.Visible;
                this.localVideo.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Uploads one or more PNG or JPEG files one after another, each under a key ending in .png
        /// whatever the file's real type. The URLs, cut at ? to drop the query, are appended to
        /// _localImage, so repeated picks add up. Create stays non-hit-testable during the uploads,
        /// so no submission starts with a partial list.
        /// </summary>
        private async void UploadLocalImage(object sender,
            MouseButtonEventArgs e)
        {
            this.action_create.IsHitTestVisible = false;
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.Title = APP.AppName + "-选择图片文件";
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Multiselect = true;
            openFileDialog.Filter = "图片文件|*.png;*.jpg;*.jpeg";
            if (openFileDialog.ShowDialog().Value == true)
            {
                string[] selectedFiles = openFileDialog.FileNames;
                foreach (string filePath in selectedFiles)
                {
                    string file = filePath.Substring(filePath.LastIndexOf("\\") + 1);
                    string fileName = file.Split('.')[0];
                    var dt = DateTime.Now;
                    Uri uri = null;
                    await Task.Run(() =>
                    {
                        uri = AliyunOssUtil.upload("web2/music/" + dt.Year + "/" + dt.Month + "/" + dt.Day + "/" + APP.UserId + (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds.ToString() + ".png", filePath);
                    });
                    if (uri.ToString().Contains('?'))
                    {
                        uri = new Uri(uri.ToString().Split('?')[0]);
                    }
                    _localImage.Add(uri.ToString());
                }
                this.uploadedImage.ItemsSource = _localImage;
            }
            // The image strip is shown even when the dialog was cancelled.
            this.uploadedImageScrollViewer.Visibility = Visibility.Visible;
            this.action_create.IsHitTestVisible = true;
        }

        /// <summary>
        /// Maps the checked tab caption to the material type. AI绘画 and 本地图片 leave _materialTypeName
        /// unchanged; it only matters when the type is 2.
        /// </summary>
        private void MaterialTypeChecked(object sender, RoutedEventArgs e)
        {
            var btn = (sender as RadioButton);
            var text = (btn.Content).ToString();
            if (text == "AI绘画")
            {
                _materialType = "3";
            }
            if (text == "视频素材")
            {
                _materialType = "2";
                _materialTypeName = "视频素材";
            }
            if (text == "本地视频")
            {
                _materialType = "2";
                _materialTypeName = "本地视频";
            }
            if (text == "本地图片")
            {
                _materialType = "1";
            }
        }

        /// <summary>
        /// Keeps the image strip 125 units narrower than the root.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.uploadedImageScrollViewer.MaxWidth = this.root.ActualWidth - 125;
        }

        /// <summary>
        /// Removes the first entry equal to the clicked URL and hides the strip once none are left.
        /// </summary>
        private void DeleteLocalImageMaterail(object sender, MouseButtonEventArgs e)
        {
            string imageSource = ((FrameworkElement)sender).DataContext as string;
            _localImage.Remove(imageSource);
            this.uploadedImage.ItemsSource = _localImage;
            if (_localImage.Count() == 0)
            {
                this.uploadedImageScrollViewer.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Clearing the URL makes CreateVideo reject the 本地视频 option until a new video is uploaded.
        /// </summary>
        private void DeleteLocalVideoMaterail(object sender, MouseButtonEventArgs e)
        {
            _localVideo = "";
            this.localVideo.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Records which paragraph the popup actions will apply to.
        /// </summary>
        private void ShowActionPopup(object sender, MouseButtonEventArgs e)
        {
            Paragraph paragraph = ((FrameworkElement)sender).DataContext as Paragraph;
            _paragraph = paragraph;
            actionPopup.IsOpen = true;
        }

        private void CloseInputTextPopup(object sender, RoutedEventArgs e)
        {
            inputTextPopup.IsOpen = false;
        }

        /// <summary>
        /// Prepares an insert before the current paragraph: its index, status 1, and an empty input
        /// box.
        /// </summary>
        private void AddStoryboard_Above(object sender, RoutedEventArgs e)
        {
            inputTextPopup.IsOpen = true;
            var pragaraphIndex = Paragraphs.IndexOf(_paragraph);
            insertIndex = pragaraphIndex;
            editStatus = 1;
            actionPopup.IsOpen = false;
            inputText.Text = "";
        }
        /// <summary>
        /// Insert after uses the index plus one, so for the last of three paragraphs the new one
        /// goes at index 3, the end.
        /// </summary>
        private void AddStoryboard_Below(object sender, RoutedEventArgs e)
        {
            inputTextPopup.IsOpen = true;
            var pragaraphIndex = Paragraphs.IndexOf(_paragraph);
            insertIndex = pragaraphIndex + 1;
            editStatus = 2;
            actionPopup.IsOpen = false;
            inputText.Text = "";
        }
        /// <summary>
        /// Prepares an edit: status 0 at the paragraph's index, with its current content in the
        /// input box.
        /// </summary>
        private void EditStoryboard(object sender, RoutedEventArgs e)
        {
            inputTextPopup.IsOpen = true;
            var pragaraphIndex = Paragraphs.IndexOf(_paragraph);
            insertIndex = pragaraphIndex;
            inputText.Text = _paragraph.Content;
            editStatus = 0;
            actionPopup.IsOpen = false;
        }
        /// <summary>
        /// Deletes the current paragraph unless it is the only one. Setting ItemsSource to null and
        /// back rebuilds the item containers.
        /// </summary>
        private void DeleteStoryboard(object sender, RoutedEventArgs e)
        {
            if (Paragraphs.Count == 1)
            {
                actionPopup.IsOpen = false;
                MessageBox.Show("至少保留一个分镜");
            }
            else
            {
                Paragraphs.Remove(_paragraph);
                ParagraphsListBox.ItemsSource = null;
                ParagraphsListBox.ItemsSource = Paragraphs;
                actionPopup.IsOpen = false;
            }
        }

        /// <summary>
        /// Applies the pending popup action. Statuses 1 and 2 run the same Insert, because
        /// insertIndex already says above or below. An edit assigns a new Paragraph at the index.
        /// Blank input leaves the list unchanged and shows a notice.
        /// </summary>
        private void SubmitInputText(object sender, MouseButtonEventArgs e)
        {
            if (inputText.Text.Trim() == "")
            {
                TwDialogUtil.CloseAiCreateDialog();
                HandyControl.Controls.Growl.Info("请输入分镜内容", "");
            }
            else
            {
                if (editStatus == 0)
                {
                    Paragraphs[insertIndex] = new Paragraph(inputText.Text);
                }
                else if (editStatus == 1)
                {
                    Paragraphs.Insert(insertIndex, new Paragraph(inputText.Text));
                }
                else if (editStatus == 2)
                {
                    Paragraphs.Insert(insertIndex, new Paragraph(inputText.Text));
                }
                ParagraphsListBox.ItemsSource = null;
                ParagraphsListBox.ItemsSource = Paragraphs;
                inputTextPopup.IsOpen = false;
            }
        }

        /// <summary>
        /// goodGoods mode opens the line-writing dialog; every other mode opens the general AI
        /// writing dialog.
        /// </summary>
        private void ShowAiCreateDialog(object sender, MouseButtonEventArgs e)
        {
            if (_tweetsType == "goodGoodsMixedCutting")
            {
                TwDialogUtil.ShowAiLineDialog();
            }
            else
            {
                TwDialogUtil.ShowAiCreateDialog();
            }
        }

        /// <summary>
        /// Merges the current paragraph into the previous one by appending its text and then
        /// removing it: with A,B,C, joining B upward gives AB,C. The first paragraph cannot be
        /// merged upward.
        /// </summary>
        private void JoinStoryboard_Above(object sender, RoutedEventArgs e)
        {
            var Index = Paragraphs.IndexOf(_paragraph);
            if (Index == 0)
            {
                MessageBox.Show("此分镜不能向上合并");
            }
            else
            {
                var lastParagraph = Paragraphs[Index - 1];
                var lastContent = lastParagraph.Content;
                var nowContent = _paragraph.Content;
                lastParagraph.Content = lastContent + nowContent;
                Paragraphs.Remove(_paragraph);
                ParagraphsListBox.ItemsSource = null;
                ParagraphsListBox.ItemsSource = Paragraphs;
                actionPopup.IsOpen = false;
            }
        }
        /// <summary>
        /// Merges into the next paragraph by putting the current text in front: with A,B,C, joining
        /// B downward gives A,BC. The last paragraph cannot be merged downward.
        /// </summary>
        private void JoinStoryboard_Below(object sender, RoutedEventArgs e)
        {
            var Index = Paragraphs.IndexOf(_paragraph);
            if (Index == Paragraphs.Count - 1)
            {
                MessageBox.Show("此分镜不能向下合并");
            }
            else
            {
                var belowParagraph = Paragraphs[Index + 1];
                var belowContent = belowParagraph.Content;
                var nowContent = _paragraph.Content;
                belowParagraph.Content = nowContent + belowContent;
                Paragraphs.Remove(_paragraph);
                ParagraphsListBox.ItemsSource = null;
                ParagraphsListBox.ItemsSource = Paragraphs;
                actionPopup.IsOpen = false;
            }
        }
        /// <summary>
        /// goodGoods submission without voice-over.
        /// </summary>
        private void CreateNoTTS(object sender, MouseButtonEventArgs e)
        {
            CreateVideo_goodGoodsMixedCutting(false);
        }

        /// <summary>
        /// The sender must be the line's TextBlock; its text replaces the script.
        /// </summary>
        private void SelectLrc(object sender, MouseButtonEventArgs e)
        {
            TextBlock item = (TextBlock)sender;
            this.text.Text = item.Text;
        }

        private void AIWrite(object sender, MouseButtonEventArgs e)
        {
            TwDialogUtil.ShowAiTitleDialog();
        }

        /// <summary>
        /// Restores the pre-result layout and opens the works list with checkedWorks(false).
        /// </summary>
        private void QueryWorks(object sender, MouseButtonEventArgs e)
        {
            RefreshUI();
            _mainWindow.checkedWorks(false);
        }

        /// <summary>
        /// Expects the clicked Border's parent to be a Grid whose first visual child is the title
        /// TextBlock; that text is copied to the clipboard.
        /// </summary>
        private void CopyTitle(object sender, MouseButtonEventArgs e)
        {
            Border border = sender as Border;
            Grid childGrid = (Grid)border.Parent;
            TextBlock title = (TextBlock)VisualTreeHelper.GetChild(childGrid, 0);
            Clipboard.SetDataObject(title.Text);
            MessageBox.Show("内容已经复制");
        }

        /// <summary>
        /// Maps the ratio label to the id sent in requests: 9:16 is 1, 1:1 is 2, 3:4 is 3, 16:9 is
        /// 4 and 4:3 is 5. Any other string falls back to 1, the same as 9:16.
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
            else return "1";
        }
    }
}
