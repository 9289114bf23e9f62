/*
 * Lets the user build a re-created short video from a pasted video link or an uploaded local .mp4,
 * and submits the job through NewRequestApi and RequestApi. Settings chosen in dialogs arrive
 * through static delegate events subscribed in the constructor. Radio, toggle and upload handlers
 * store the rest in private fields, and nothing is submitted until Create runs. Create branches on
 * the source (type) and the mode (_createType): a link is first resolved by CopywritingForLink;
 * mode 1 posts the clip straight to videoVfxV2; mode 2 extracts its audio and then posts to
 * avToVideoV2; mode 3 starts a transcription, polls it once a second with a DispatcherTimer and
 * feeds the text to createVideoV2. Local files are uploaded on a worker thread and only the URLs
 * they return are kept. A non-null reply from any final request calls checkedWorks(true) on the
 * main window.
 */
using Newtonsoft.Json.Linq;
using daltelor.Api;
using daltelor.Common;
using daltelor.Common.Tw;
using daltelor.Models.Tw;
using daltelor.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace daltelor.Views.Tw
{
    /// <summary>
    /// TwVideoInnovation.xaml 的交互逻辑
    /// </summary>
    public partial class TwVideoInnovation : UserControl
    {
        /// <summary>
        /// Source of the clip: "1" for a pasted short-video link, "2" for an uploaded local file.
        /// TypeChecked sets it. Create, Request_Type_1, Request_Type_2 and Request_Type_3 read it
        /// to choose between the _url/_text/_taskId fields and their _2 counterparts.
        /// </summary>
        private string type = "1";

        // 特效
        private TwSpecialEffect _specialEffect = new TwSpecialEffect("光线扫描", "RayScanning", "https://media-a.example/Assets/tw/samples/SecondCreation/%E5%85%89%E7%BA%BF%E6%89%AB%E6%8F%8F.mp4", false);

        // 主窗口
        private MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

        // 主播
        private TwDubbingAnchorModel _dubbingAnchor = new TwDubbingAnchorModel("hs_BV437_streaming", "解说小帅", "1", "https://media-b.example/audio/voicepersion/hs_BV437_streaming_i.mp3", "视频配音", null, "", "1", "13,12,8,18,14", "zh", "视频配音", "https://media-b.example/app/anchor_icon1/man_2010.png", null, "1", null, null, false, "0", "0", "/Assets/Images/Common/PrePlayIcon.png", "0", "", "");

        // 背景音乐
        private TwBackgroundMusicModel backgroundMusicModel = new TwBackgroundMusicModel("", "", "", "/Assets/Images/Common/bgmPrePlayIcon.png", 50);

        // 语速音量
        private string _speedOfSpeech = "50";
        /// <summary>
        /// Speed and volume are kept as strings and forwarded unchanged as speed and anchorVolume
        /// in Request_Type_3. The two Delegate_SpeedOfSpeech events in the constructor overwrite
        /// them.
        /// </summary>
        private string _volumeOfSpeech = "100";

        // 字幕设置
        private TwSubtitleSettingModel _subtitleSetting = new TwSubtitleSettingModel("1", "9:16", true, "10001", "宋体", "25", "#FFFFFF", "#000000", "20");

        // 视频预设背景
        private TwVideoPresetBackgroundModel _videoPresetBackgroundModel = new TwVideoPresetBackgroundModel("10001", "默认", "1080*1920", "https://storage.example/tuiwen_video_bg/templates/10001/1852193073637294080.png", false);

        // 混剪资源
        private TwMixCutResourceModel _videoMaterialModel = new TwMixCutResourceModel("42", "车轮解压", "/home/tuiwen/workplace/mixcuts/解压/车轮解压", "https://media-b.example/Assets/tw/mix_cut_video/解压/车轮解压1.mp4", "1", "null", "https://media-b.example/Assets/tw/mix_cut_video/cover/车轮解压.png", "20", "1", "0", "1", "default", "1", "云端时长100小时", true);

        /// <summary>
        /// Creation mode, set by CreateType. 1 sends the clip to videoVfxV2 (Request_Type_1). 2
        /// extracts its audio and sends that to avToVideoV2 (Request_Type_2). 3 transcribes the
        /// clip and sends the text to createVideoV2 (Request_Type_3). Create and CopywritingForLink
        /// both branch on it.
        /// </summary>
        private int _createType = 1;

        /// <summary>
        /// Bit mask of the checked adjustment toggles, kept as a double. Each TwRegulate with code
        /// c adds 2^(c-1) when checked and subtracts it when unchecked, so codes 1 and 3 checked
        /// give 1 + 4 = 5. Request_Type_1 sends the total as an Int32.
        /// </summary>
        private double sn = 0;



        // 文案-链接url
        private string _url = "";
        // 文案-链接文案
        private string _text = "";
        // 文案-链接任务
        private string _taskId = "";

        // 文案-本地url
        private string _url_2 = "";
        // 文案-本地文案
        private string _text_2 = "";
        // 文案-本地任务
        private string _taskId_2 = "";

        /// <summary>
        /// Whether mode 1 adds an opening clip. When true, Request_Type_1 sends either startId or
        /// startUrl, depending on _videoStartType.
        /// </summary>
        private bool _startToggleBtn = true;

        /// <summary>
        /// Whether mode 1 adds a closing clip. When true, Request_Type_1 sends endId, endUrl, or
        /// cover plus endId, depending on _videoEndType.
        /// </summary>
        private bool _endToggleBtn = true;

        // 开头视频类型 1-视频素材 2-本地视频
        private int _videoStartType = 1;

        // 结尾视频类型 1-视频素材 2-本地视频 3-关注
        private int _videoEndType = 1;

        // 开头视频素材ID
        private string _startId = "6";
        // 本地开头视频地址
        private string _startUrl = "";

        // 结尾视频素材ID
        private string _endId = "25";
        // 本地结尾视频地址
        private string _endUrl = "";

        // 关注视频素材ID
        private string _attentionId = "1";
        // 上传头像url
        private Uri _avatar = null;

        // 素材类型 1-本地图  2-视频素材或本地视频  3-ai绘画
        private string _materialType_type_2 = "3";
        /// <summary>
        /// Read only when _materialType_type_2 is "2". Preset material and an uploaded local video
        /// share that type code, so this label is what tells them apart in Request_Type_2.
        /// </summary>
        private string _materialTypeName_type_2 = "视频素材";
        // 画面风格
        private TwPaintingStyle _paintingStyle_type_2 = new TwPaintingStyle("19", "tongyong1", "通用", "火山", "https://cdn-c.example/tuiwen/resource/img_styles/%E9%80%9A%E7%94%A8.jpeg", "图片风格为动漫，丰富细节，超高画质，背景丰富，关键词为:", false);

        // 视频素材
        private TwVideoMaterialModel _videoMaterialModel_type_2 = new TwVideoMaterialModel("45", "6", "解压视频[高清]跑酷9", "web2/video/tuiwen/pk/paoku009_batch_batch.mp4", "https://media-a.example/video/tueiwen/22.png", "00:34:36.000", "https://tts-c.example/web2/video/tuiwen/pk/paoku009_batch_batch.mp4", "10", false);
        // 本地视频
        private string _localVideo_type_2 = "";
        // 本地图片
        public ObservableCollection<string> _localImage_type_2 = new ObservableCollection<string>();



        // 素材类型 1-本地图  2-视频素材或本地视频  3-ai绘画
        private string _materialType_type_3 = "3";
        /// <summary>
        /// Same role for mode 3. When _materialType_type_3 is "2", Request_Type_3 uses
        /// _localVideo_type_3 for "本地视频" and the shared _videoMaterialModel for anything else.
        /// </summary>
        private string _materialTypeName_type_3 = "视频素材";
        // 画面风格
        private TwPaintingStyle _paintingStyle_type_3 = new TwPaintingStyle("19", "tongyong1", "通用", "火山", "https://cdn-c.example/tuiwen/resource/img_styles/%E9%80%9A%E7%94%A8.jpeg", "图片风格为动漫，丰富细节，超高画质，背景丰富，关键词为:", false);

        // 视频素材
        private TwVideoMaterialModel _videoMaterialModel_type_3 = new TwVideoMaterialModel("45", "6", "解压视频[高清]跑酷9", "web2/video/tuiwen/pk/paoku009_batch_batch.mp4", "https://media-a.example/video/tueiwen/22.png", "00:34:36.000", "https://tts-c.example/web2/video/tuiwen/pk/paoku009_batch_batch.mp4", "10", false);
        // 本地视频
        private string _localVideo_type_3 = "";
        // 本地图片
        public ObservableCollection<string> _localImage_type_3 = new ObservableCollection<string>();

        // 声明一个定时器对象
        private System.Windows.Threading.DispatcherTimer timer1 = null;
        /// <summary>
        /// timer1 polls a transcription started from a link, and timer2 one started from a local
        /// upload. Each run replaces the timer with a new instance. Request_Type_3 stops both when
        /// it rejects the material selection.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer timer2 = null;

        /// <summary>
        /// Guards the polling ticks so that Request_Type_3 starts only once per run. Each tick
        /// awaits a network poll that can outlast the 1-second interval, so several ticks may be in
        /// flight. The flag is reset to false before a timer starts, and the first tick that sees
        /// status "2" sets it to true.
        /// </summary>
        private bool Video_Creating = false;

        // AI视频-视频画面
        public TwVideoInnovation()
        {
            // Must run before any named element (videoRatio, anchorAvatar, anchorName, bg and the
            // rest) is touched below or in the delegate handlers.
            InitializeComponent();
            // The handlers in this class keep their own state in fields; none of them reads values
            // back from this DataContext.
            this.DataContext = new ViewModels.Tw.TwVideoInnovationViewModel();

            // Initial subtitle label. "25px" matches the fontSize "25" of the default
            // _subtitleSetting.
            videoRatio.Text = "25px";
            // The static events below are how the settings dialogs hand their choices back. Every
            // instance of this control adds its own handlers here, and none are removed in this
            // class.
            Delegate_DubbingAnchor.Get += (TwDubbingAnchorModel dubbingAnchorModel_) =>
            {
                // Reads the stored tweetsType setting each time an anchor is picked, not once at
                // construction.
                string tweetsType = UserInfo.GetSettingString("tweetsType");
                // While tweetsType is "goodGoodsMixedCutting", an anchor pick is ignored and the
                // current anchor and labels stay as they are.
                if (tweetsType != "goodGoodsMixedCutting")
                {
                    _dubbingAnchor = dubbingAnchorModel_;
                    // The icon must be an absolute URI string; anything else makes the Uri
                    // constructor throw inside this handler.
                    anchorAvatar.ImageSource = new BitmapImage(new Uri(dubbingAnchorModel_.icon, UriKind.Absolute));
                    anchorName.Text = dubbingAnchorModel_.name;
                    anchorName.ToolTip = dubbingAnchorModel_.name;
                }
            };
            // Background music picks are filtered by the same tweetsType check as anchor picks.
            Delegate_BackgroundMusic.Get += (TwBackgroundMusicModel backgroundMusicModel_) =>
            {
                string tweetsType = UserInfo.GetSettingString("tweetsType");
                if (tweetsType != "goodGoodsMixedCutting")
                {
                    // Replacing the whole model also replaces url and volume, which Request_Type_3
                    // sends as bgMusic and musicVolumeRatio.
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
            // The subtitle model is stored whether subtitles are on or off; Request_Type_3 sends
            // its enableSrt and font fields as they are.
            Delegate_SubtitleSetting.Get += (TwSubtitleSettingModel subtitleSetting_) =>
            {
                _subtitleSetting = subtitleSetting_;

                // The label shows the font size while subtitles are enabled, for example "30px"
                // for fontSize "30", and the text "已关闭" otherwise.
                if (_subtitleSetting.enableSrt == true)
                {
                    videoRatio.Text = subtitleSetting_.fontSize + "px";
                }
                else
                {
                    videoRatio.Text = "已关闭";
                }
            };
            // The chosen preset background is sent as appendBgUniqueId and appendBgUrl. If a
            // dialog passes null, Request_Type_3 leaves both out.
            Delegate_VideoPresetBackground.Get += (TwVideoPresetBackgroundModel videoPresetBackgroundModel_) =>
            {
                _videoPresetBackgroundModel = videoPresetBackgroundModel_;
            };
            // The ratio text written into bg is later turned into an id by GetVideoRatioId in
            // Request_Type_3, so this TextBlock also serves as the stored ratio.
            Delegate_VideoPresetBackground.GetRatio += (string ratio) =>
            {
                bg.Text = ratio;
            };
            // Writes the same field as VideoMaterialStyleChecked_type_2 and
            // VideoMaterialStyleChecked_type_3. Whichever of the three sources set it last
            // supplies template_url in modes 2 and 3.
            Delegate_MixCutResourceModel.Get += (TwMixCutResourceModel videoMaterialModel) =>
            {
                _videoMaterialModel = videoMaterialModel;
            };

            // Loaded can fire more than once, for example each time the control is re-added to the
            // visual tree. Each time, it refreshes the labels from the current fields.
            Loaded += VideoInnovation_Loaded;
        }

        /// <summary>
        /// Copies the current anchor and music into the labels, so defaults appear even when no
        /// dialog has reported a choice yet.
        /// </summary>
        private void VideoInnovation_Loaded(object sender, RoutedEventArgs e)
        {
            anchorName.Text = _dubbingAnchor.name;
            anchorName.ToolTip = _dubbingAnchor.name;
            backgroundMusicName.Text = backgroundMusicModel.name;
            anchorAvatar.ImageSource = new BitmapImage(new Uri(_dubbingAnchor.icon, UriKind.Absolute));
        }

        /// <summary>
        /// Returns to the workspace page; the settings held in this control's fields are not reset.
        /// </summary>
        private void Back(object sender, MouseButtonEventArgs e)
        {
            TwDialogUtil.ShowWorkSpackPage();
        }

        /// <summary>
        /// Only the label "短视频链接" selects the link source. Any other radio wired to this handler
        /// selects the local source, "2".
        /// </summary>
        private void TypeChecked(object sender, RoutedEventArgs e)
        {
            var btn = sender as RadioButton;
            if (btn.Content.ToString() == "短视频链接")
            {
                type = "1";
            }
            else
            {
                type = "2";
            }
        }

        /// <summary>
        /// Clears the link box only. A previously resolved _url stays until the next
        /// CopywritingForLink run overwrites it.
        /// </summary>
        private void ClearText(object sender, MouseButtonEventArgs e)
        {
            text.Text = "";
        }

        /// <summary>
        /// Mode 3 for a link. Submits the resolved _url to videoTransV2, then polls getTransResult
        /// with timer1 every second. Status "2" stores the transcript in _text and starts
        /// Request_Type_3, status "3" reports the failure, and any other status keeps polling.
        /// </summary>
        private async void getAudioFromAudio_type1()
        {
            TwDialogUtil.ShowLoadingDialog();
            // _url is filled by CopywritingForLink before this runs, so this check only stops the
            // call when the resolved play address was empty.
            if (_url == "")
            {
                MessageBox.Show("请上传本地视频！");
                TwDialogUtil.CloseLoadingDialog(); return;
            }
            JObject param_ = new JObject();
            param_.Add("videoPath", _url);
            JObject response_ = await NewRequestApi.videoTransV2(param_);
            // A null reply means the submission failed; the dialog closes and the user is asked to
            // retry.
            if (response_ == null)
            {
                TwDialogUtil.CloseLoadingDialog();
                MessageBox.Show("解析失败，请重试！");
                return;
            }
            JObject param__ = new JObject();
            // The task id from the submit reply is the only value each poll sends.
            param__.Add("taskId", response_["taskId"].ToString());
            // Reset before the timer starts so that this run's first successful tick can launch
            // Request_Type_3.
            Video_Creating = false;
            //实例化定时器对象
            timer1 = new System.Windows.Threading.DispatcherTimer();
            //制定定时器时间间隔1000ms->秒
            timer1.Interval = TimeSpan.FromMilliseconds(1000);
            //每次定时器的计时过去，都会执行tick函数
            timer1.Tick += async (object s, EventArgs ee) =>
            {
                // The poll is awaited outside the try block. A null reply does not escape the
                // handler, because indexing it inside the try throws and the catch then stops the
                // timer.
                JObject wenan = await RequestApi.getTransResult(param__);
                try
                {
                    // Status "2" means the transcript is ready in result, and "3" means the task
                    // failed.
                    if (wenan["status"].ToString() == "2")
                    {
                        _text = wenan["result"].ToString();
                        TwDialogUtil.CloseLoadingDialog();
                        // The timer stops here, but ticks already awaiting their poll can still
                        // arrive afterwards; the Video_Creating check below keeps them from
                        // starting a second job.
                        timer1.Stop();
                        if (!Video_Creating)
                        {
                            Video_Creating = true;
                            // Request_Type_3 opens its own loading dialog, and it reads _text
                            // because the type field is "1" on this path.
                            Request_Type_3();
                        }
                    }
                    else if (wenan["status"].ToString() == "3")
                    {
                        // Stopping first means no further polls are issued once the server reports
                        // failure.
                        timer1.Stop();
                        TwDialogUtil.CloseLoadingDialog();
                        // MessageBox.Show(text, caption) puts "解析失败" in the body and the server's
                        // result string in the window title.
                        MessageBox.Show("解析失败", wenan["result"].ToString());
                    }
                }
                catch
                {
                    // Any missing key or unparsable reply ends polling and closes the dialog
                    // without showing a message.
                    timer1.Stop();
                    TwDialogUtil.CloseLoadingDialog();
                }
            };
            // A DispatcherTimer raises its first Tick one interval after Start, so the first poll
            // happens about a second after submission.
            timer1.Start();
        }

        /// <summary>
        /// Link path for every mode. It checks, in order, for a non-empty link, a logged-in user
        /// and VIP status, then resolves the link through removeWatermarkV2 and hands the play
        /// address to the step that _createType selects.
        /// </summary>
        private async void CopywritingForLink()
        {
            if (text.Text.Trim() == "")
            {
                MessageBox.Show("请输入短视频链接！");
                return;
            }
            // An empty userid is treated as logged out. The main window's login handler is invoked
            // directly with null sender and args, and nothing is submitted.
            if (UserInfo.GetSettingString("userid") == "")
            {
                _mainWindow.ClickLogin(null, null);
                return;
            }
            // Only a vipstatus of exactly "1" passes; any other value, including empty, opens the
            // VIP dialog.
            if (UserInfo.GetSettingString("vipstatus") != "1")
            {
                TwDialogUtil.ShowVipDialog();
                return;
            }
            TwDialogUtil.ShowLoadingDialog();
            JObject param = new JObject();
            param.Add("link", text.Text.Trim());
            JObject response = await NewRequestApi.removeWatermarkV2(param);
            // A null reply closes the dialog silently, with no message to the user.
            if (response == null)
            {
                TwDialogUtil.CloseLoadingDialog();
                return;
            }
            // Type "2" in the reply marks an image-text post, which is refused here.
            if (response["type"].ToString().Equals("2"))
            {
                TwDialogUtil.CloseLoadingDialog();
                MessageBox.Show("不支持图文视频！");
                return;
            }
            // The query string is cut off, so "…/v.mp4?x=1" becomes "…/v.mp4". This address is
            // what all three modes use when type is "1".
            _url = response["playAddr"].ToString().Split('?')[0];
            TwDialogUtil.CloseLoadingDialog();
            // A _createType outside 1 to 3 does nothing further after the link is resolved.
            if (_createType == 1)
            {
                Request_Type_1();
            }
            else if (_createType == 2)
            {
                // Passes "1" so getAudioFromVideo stores the returned id in _taskId, the field
                // Request_Type_2 reads for links.
                getAudioFromVideo("1", _url);
            }
            else if (_createType == 3)
            {
                getAudioFromAudio_type1();
            }


        }

        /// <summary>
        /// Local path upload used by every mode when type is "2". It checks login and VIP status,
        /// lets the user pick one .mp4, enforces the size and length limits, uploads the file, then
        /// stores the URL in _url_2 and swaps the upload panel for the file details.
        /// </summary>
        private async void CopywritingForVideo(object sender, MouseButtonEventArgs e)
        {
            if (UserInfo.GetSettingString("userid") == "")
            {
                _mainWindow.ClickLogin(null, null);
                return;
            }
            if (UserInfo.GetSettingString("vipstatus") != "1")
            {
                // Closes any open loading dialog before the VIP prompt so the two are not shown
                // together.
                TwDialogUtil.CloseLoadingDialog();
                TwDialogUtil.ShowVipDialog();
                return;
            }
            // 创建一个打开文件对话框对象
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            // 设置打开文件对话框的标题
            openFileDialog.Title = $"{APP.AppName}-选择视频文件";

            // 设置是否记忆上次打开的目录
            openFileDialog.RestoreDirectory = true;
            // 设置是否多选文件
            openFileDialog.Multiselect = false;
            // 设置文件过滤器，只显示特定类型的文件
            openFileDialog.Filter = $"视频文件|*.mp4";
            // True only when a file was chosen; cancelling leaves _url_2 and the panels as they
            // were.
            if ((bool)openFileDialog.ShowDialog())
            {
                string filePath = openFileDialog.FileName;
                // The limits follow the units in the messages and in the size label: more than 100
                // MB, or more than 900 seconds (15 minutes), rejects the file before anything is
                // uploaded.
                int size = MediaInfo.GetMediaSize(filePath);
                int time = MediaInfo.GetVideoTime(filePath);
                if (size > 100)
                {
                    MessageBox.Show($"请选择大小不超过100M的音视频文件！", "");
                    return;
                }
                if (time > 900)
                {
                    MessageBox.Show($"请选择时长不超过15分钟的音视频文件！", "");
                    return;
                }
                string file = filePath.Substring(filePath.LastIndexOf("\\") + 1);
                string fileName = file.Split('.')[0];
                DateTime dt = DateTime.Now;
                Uri uri = null;
                // The upload runs on a worker thread so the UI stays responsive. uri is assigned
                // inside the lambda and is read only after the await completes.
                await Task.Run(() =>
                {
                    // The key is year/month/day folders without zero-padding, followed by the user
                    // id and the fractional seconds since 1970, giving e.g.
                    // web2/music/{year}/{month}/{day}/{userId}{seconds}.mp3.
                    uri = AliyunOssUtil.upload($"web2/music/{dt.Year}/{dt.Month}/{dt.Day}/{APP.UserId}{(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds}.mp3", filePath);
                });
                // _url_2 keeps the full returned URI, query included. getAudioFromAudio strips the
                // query itself, while getAudioFromVideo and Request_Type_1 send it as stored.
                _url_2 = uri.ToString();
                // Switches from the upload prompt to the file name and size display.
                preUpload.Visibility = Visibility.Hidden;
                uploaded.Visibility = Visibility.Visible;
                audioName.Text = Path.GetFileName(filePath);
                audioSize.Text = size.ToString() + "MB";
            }
        }

        /// <summary>
        /// First step of mode 2. Submits the clip URL to getAudioFromVideo, stores the returned
        /// taskId, and calls Request_Type_2, which sends it as audioId. The loading dialog opened
        /// here stays up until Request_Type_2 closes it, because that method never opens one of its
        /// own.
        /// </summary>
        private async void getAudioFromVideo(string type, string url)
        {
            TwDialogUtil.ShowLoadingDialog();
            // The type parameter hides the field of the same name. Callers pass the value the
            // field holds: "1" from CopywritingForLink and "2" from Create.
            if (type == "2")
            {
                // Only the local path can arrive here without a clip; the link path always
                // supplies a resolved url.
                if (_url_2 == "")
                {
                    MessageBox.Show("请上传本地视频！");
                    TwDialogUtil.CloseLoadingDialog();
                    return;
                }
            }
            JObject param = new JObject();
            param.Add("videoUrl", url);
            JObject response = await RequestApi.getAudioFromVideo(param);
            if (response != null)
            {
                _taskId_2 = response["taskId"].ToString();

                // Type "1" stores the id in _taskId, which Request_Type_2 reads when the field
                // type is "1". Otherwise the id goes to _taskId_2.
                if (type == "1")
                {
                    _taskId = response["taskId"].ToString();
                }
                else
                {
                    _taskId_2 = response["taskId"].ToString();
                }
                Request_Type_2();
            }
            else
            {
                // A null reply closes the dialog without a message, and Request_Type_2 is not
                // called.
                TwDialogUtil.CloseLoadingDialog();
            }

        }

        /// <summary>
        /// Mode 3 for a local upload, mirroring getAudioFromAudio_type1. It polls with timer2 and
        /// stores the transcript in _text_2. Failure reports are more detailed here: a no-audio
        /// case is distinguished, and the code falls back between the message and result keys.
        /// </summary>
        private async void getAudioFromAudio()
        {
            TwDialogUtil.ShowLoadingDialog();
            if (_url_2 == "")
            {
                MessageBox.Show("请上传本地视频！");
                TwDialogUtil.CloseLoadingDialog(); return;
            }
            JObject param_ = new JObject();
            // Strips the query from the stored upload URL, so "…/a.mp3?sig=1" is sent as
            // "…/a.mp3".
            param_.Add("videoPath", _url_2.ToString().Split('?')[0]);
            JObject response_ = await NewRequestApi.videoTransV2(param_);
            if (response_ == null)
            {
                TwDialogUtil.CloseLoadingDialog();
                MessageBox.Show("解析失败，请重试！");
                return;
            }
            JObject param__ = new JObject();
            param__.Add("taskId", response_["taskId"].ToString());
            // Shared with getAudioFromAudio_type1's run; it is reset here so this run's first
            // successful tick can launch Request_Type_3.
            Video_Creating = false;
            //实例化定时器对象
            timer2 = new System.Windows.Threading.DispatcherTimer();
            //制定定时器时间间隔1000ms->秒
            timer2.Interval = TimeSpan.FromMilliseconds(1000);
            //每次定时器的计时过去，都会执行tick函数
            timer2.Tick += async (object s, EventArgs ee) =>
            {
                JObject wenan = await RequestApi.getTransResult(param__);
                try
                {
                    if (wenan["status"].ToString() == "2")
                    {
                        // The timer stops before the transcript is stored; ticks already in flight
                        // are still held back by Video_Creating.
                        timer2.Stop();
                        _text_2 = wenan["result"].ToString();
                        TwDialogUtil.CloseLoadingDialog();
                        if (!Video_Creating)
                        {
                            Video_Creating = true;
                            Request_Type_3();
                        }
                    }
                    else if (wenan["status"].ToString() == "3")
                    {
                        timer2.Stop();
                        TwDialogUtil.CloseLoadingDialog();
                        // Failure text is chosen in this order: the server message "have no audio"
                        // gets the fixed text "视频中无声音"; any other message shows result if present,
                        // or else the message itself; with no message key, result is shown.
                        if (wenan["message"] != null)
                        {
                            String message = wenan["message"].ToString();
                            if (message.Equals("have no audio"))
                            {
                                // As elsewhere, the second argument of MessageBox.Show is the
                                // window title, so the detail appears as the caption.
                                MessageBox.Show("解析失败", "视频中无声音");
                            }
                            else
                            {
                                if (wenan["result"] != null)
                                {
                                    MessageBox.Show("解析失败", wenan["result"].ToString());
                                }
                                else
                                {
                                    MessageBox.Show("解析失败", wenan["message"].ToString());
                                }
                            }
                        }
                        else
                        {
                            // If result is absent as well, ToString on the null token throws, and
                            // the catch below absorbs it after the timer has already stopped.
                            MessageBox.Show("解析失败", wenan["result"].ToString());
                        }


                    }
                }
                catch
                {
                    // Any exception in the tick, including a missing status key, ends polling
                    // without a message.
                    timer2.Stop();
                    TwDialogUtil.CloseLoadingDialog();
                }
            };
            // The first poll runs one second after Start.
            timer2.Start();
        }



        // 特效
        private void SpecialEffectChecked(object sender, RoutedEventArgs e)
        {
            // Each effect radio carries its TwSpecialEffect as DataContext. The last one checked
            // replaces the default and is sent as specialEffectCode in mode 1.
            TwSpecialEffect dataContext = (sender as FrameworkElement).DataContext as TwSpecialEffect;
            _specialEffect = dataContext;
        }

        // 视频调节
        private void ToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            // code is parsed as an integer, and Math.Pow returns a double, so sn stays a double.
            // Code 4, for example, adds 8.
            TwRegulate dataContext = (sender as FrameworkElement).DataContext as TwRegulate;
            sn += Math.Pow(2, int.Parse(dataContext.code) - 1);
        }

        private void ToggleButton_Unchecked(object sender, RoutedEventArgs e)
        {
            TwRegulate dataContext = (sender as FrameworkElement).DataContext as TwRegulate;
            // Subtracts the same power of two, so a check followed by an uncheck returns sn to its
            // previous total.
            sn -= Math.Pow(2, int.Parse(dataContext.code) - 1);
        }

        /// <summary>
        /// Turns the opening clip on for mode 1.
        /// </summary>
        private void VideoAddStartOn(object sender, RoutedEventArgs e)
        {
            _startToggleBtn = true;
        }

        /// <summary>
        /// With the opening clip off, Request_Type_1 sends neither startId nor startUrl, and an
        /// empty _startUrl is no longer rejected.
        /// </summary>
        private void VideoAddStartOff(object sender, RoutedEventArgs e)
        {
            _startToggleBtn = false;
        }

        /// <summary>
        /// Picks the opening clip source: "视频素材" sends the preset _startId and "本地视频" the uploaded
        /// _startUrl. Any other label leaves the current choice unchanged.
        /// </summary>
        private void VideoMaterialtype_type_1(object sender, RoutedEventArgs e)
        {
            var btn = sender as RadioButton;
            var str_ = btn.Content.ToString();
            if (str_ == "视频素材")
            {
                _videoStartType = 1;
            }
            else if (str_ == "本地视频")
            {
                _videoStartType = 2;
            }
        }

        /// <summary>
        /// Picks the closing clip source. Every label other than "视频素材" and "本地视频" maps to 3, the
        /// follow-style clip that needs an uploaded avatar.
        /// </summary>
        private void VideoMaterialEndType(object sender, RoutedEventArgs e)
        {
            var btn = sender as RadioButton;
            var str_ = btn.Content.ToString();
            if (str_ == "视频素材")
            {
                _videoEndType = 1;
            }
            else if (str_ == "本地视频")
            {
                _videoEndType = 2;
            }
            else
            {
                _videoEndType = 3;
            }
        }

        /// <summary>
        /// Stores the id of the checked preset opening clip, which replaces the default "6".
        /// </summary>
        private void VideoMaterial_type_1(object sender, RoutedEventArgs e)
        {
            TwVideoResourceModel dataContext = (sender as FrameworkElement).DataContext as TwVideoResourceModel;
            _startId = dataContext.id;
        }

        /// <summary>
        /// Uploads a local opening clip for mode 1. After the same limit checks as the other video
        /// uploads, it cleans the returned URI before storing it in _startUrl and showing it in the
        /// preview.
        /// </summary>
        private async void UploadLocalVideo_type1_1(object sender, MouseButtonEventArgs e)
        {
            // 创建一个打开文件对话框对象
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            // 设置打开文件对话框的标题
            openFileDialog.Title = $"{APP.AppName}-选择视频文件";

            // 设置是否记忆上次打开的目录
            openFileDialog.RestoreDirectory = true;
            // 设置是否多选文件
            openFileDialog.Multiselect = false;
            // 设置文件过滤器，只显示特定类型的文件
            openFileDialog.Filter = $"视频文件|*.mp4";
            if ((bool)openFileDialog.ShowDialog())
            {
                string filePath = openFileDialog.FileName;
                int size = MediaInfo.GetMediaSize(filePath);
                int time = MediaInfo.GetVideoTime(filePath);

                if (size > 100)
                {
                    MessageBox.Show($"请选择大小不超过100M的音视频文件！", "");
                    return;
                }
                if (time > 900)
                {
                    MessageBox.Show($"请选择时长不超过15分钟的音视频文件！", "");
                    return;
                }
                string file = filePath.Substring(filePath.LastIndexOf("\\") + 1);
                string fileName = file.Split('.')[0];
                FileInfo finfo = new FileInfo(filePath);

                // FileInfo.Extension keeps the leading dot, e.g. ".mp4", so the object key ends
                // with the file's own extension.
                string ext = finfo.Extension;
                DateTime dt = DateTime.Now;
                Uri uri = null;
                await Task.Run(() =>
                {
                    uri = AliyunOssUtil.upload($"web2/music/{dt.Year}/{dt.Month}/{dt.Day}/{APP.UserId}{(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds}{ext}", filePath);
                });
                var baseUrl = uri.GetLeftPart(System.UriPartial.Path);
                uri = new Uri(baseUrl);
                if (uri.ToString().Contains("https"))
                {
                    uri = new Uri(uri.ToString().Replace("https", "http"));
                }
                // Request_Type_1 sends this as startUrl when the opening source is local; it
                // rejects the request if no upload has set it.
                _startUrl = uri.ToString();
                uploadedVideo_type1_1.Source = uri;
                uploadedVideo_type1_1.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Turns the closing clip on for mode 1.
        /// </summary>
        private void VideoAddEndOn(object sender, RoutedEventArgs e)
        {
            _endToggleBtn = true;
        }
        /// <summary>
        /// With the closing clip off, Request_Type_1 sends no endId, endUrl or cover, and skips the
        /// avatar check.
        /// </summary>
        private void VideoAddEndOff(object sender, RoutedEventArgs e)
        {
            _endToggleBtn = false;
        }

        /// <summary>
        /// Stores the id of the checked preset closing clip, which replaces the default "25".
        /// </summary>
        private void VideoMaterial_type_2(object sender, RoutedEventArgs e)
        {
            TwVideoResourceModel dataContext = (sender as FrameworkElement).DataContext as TwVideoResourceModel;
            _endId = dataContext.id;
        }

        /// <summary>
        /// Same upload and URL cleanup as the opening clip, but the result goes to _endUrl, which
        /// is sent as endUrl when _videoEndType is 2.
        /// </summary>
        private async void UploadLocalVideo_type1_2(object sender, MouseButtonEventArgs e)
        {
            // 创建一个打开文件对话框对象
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            // 设置打开文件对话框的标题
            openFileDialog.Title = $"{APP.AppName}-选择视频文件";

            // 设置是否记忆上次打开的目录
            openFileDialog.RestoreDirectory = true;
            // 设置是否多选文件
            openFileDialog.Multiselect = false;
            // 设置文件过滤器，只显示特定类型的文件
            openFileDialog.Filter = $"视频文件|*.mp4";
            if ((bool)openFileDialog.ShowDialog())
            {
                string filePath = openFileDialog.FileName;
                int size = MediaInfo.GetMediaSize(filePath);
                int time = MediaInfo.GetVideoTime(filePath);

                if (size > 100)
                {
                    MessageBox.Show($"请选择大小不超过100M的音视频文件！", "");
                    return;
                }
                if (time > 900)
                {
                    MessageBox.Show($"请选择时长不超过15分钟的音视频文件！", "");
                    return;
                }
                string file = filePath.Substring(filePath.LastIndexOf("\\") + 1);
                string fileName = file.Split('.')[0];
                FileInfo finfo = new FileInfo(filePath);

                string ext = finfo.Extension;
                DateTime dt = DateTime.Now;
                Uri uri = null;
                await Task.Run(() =>
                {
                    uri = AliyunOssUtil.upload($"web2/music/{dt.Year}/{dt.Month}/{dt.Day}/{APP.UserId}{(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds}{ext}", filePath);
                });
                var baseUrl = uri.GetLeftPart(System.UriPartial.Path);
                uri = new Uri(baseUrl);
                if (uri.ToString().Contains("https"))
                {
                    uri = new Uri(uri.ToString().Replace("https", "http"));
                }
                _endUrl = uri.ToString();
                uploadedVideo_type1_2.Source = uri;
                uploadedVideo_type1_2.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Stores the follow-clip id, which Request_Type_1 sends as endId when _videoEndType is 3.
        /// </summary>
        private void Attention(object sender, RoutedEventArgs e)
        {
            TwVideoResourceModel dataContext = (sender as FrameworkElement).DataContext as TwVideoResourceModel;
            _attentionId = dataContext.id;
        }

        /// <summary>
        /// Uploads the avatar for the follow-style closing clip. The key always ends in .png,
        /// whatever the picked file type. The returned URI is kept whole in _avatar, which
        /// Request_Type_1 requires and sends as cover.
        /// </summary>
        private async void UploadAvatar(object sender, MouseButtonEventArgs e)
        {
            // 创建一个打开文件对话框对象
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            // 设置打开文件对话框的标题
            openFileDialog.Title = $"{APP.AppName}-选择音图片文件";

            // 设置是否记忆上次打开的目录
            openFileDialog.RestoreDirectory = true;
            // 设置是否多选文件
            openFileDialog.Multiselect = false;
            // 设置文件过滤器，只显示特定类型的文件
            openFileDialog.Filter = $"图片文件|*.png;*.jpg;*.jpeg";
            // Cancelling keeps any earlier avatar; _avatar stays null until a first upload
            // completes.
            if ((bool)openFileDialog.ShowDialog())
            {
                string filePath = openFileDialog.FileName;
                DateTime dt = DateTime.Now;
                Uri uri = null;
                await Task.Run(() =>
                {
                    uri = AliyunOssUtil.upload($"web2/music/{dt.Year}/{dt.Month}/{dt.Day}/{APP.UserId}{(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds}.png", filePath);
                });
                preUploadAvatar.Visibility = Visibility.Hidden;
                uploadedAvatar.Visibility = Visibility.Visible;
                _avatar = uri;
                avatar.ImageSource = new BitmapImage(uri);
            }
        }

        /// <summary>
        /// Maps the label to the mode 2 material code: "AI绘画" is "3", both video options are "2",
        /// and "本地图片" is "1". Only the two video options update the name label that tells them
        /// apart.
        /// </summary>
        private void MaterialTypeChecked_type_2(object sender, RoutedEventArgs e)
        {
            var btn = sender as RadioButton;
            var str_ = btn.Content.ToString();
            if (str_ == "AI绘画")
            {
                _materialType_type_2 = "3";
            }
            if (str_ == "视频素材")
            {
                _materialType_type_2 = "2";
                _materialTypeName_type_2 = "视频素材";
            }
            if (str_ == "本地视频")
            {
                _materialType_type_2 = "2";
                _materialTypeName_type_2 = "本地视频";
            }
            if (str_ == "本地图片")
            {
                _materialType_type_2 = "1";
            }
        }

        private void PaintingStyleChecked_type_2(object sender, RoutedEventArgs e)
        {
            // A DataContext that is not a TwPaintingStyle stores null here.
            _paintingStyle_type_2 = (sender as FrameworkElement).DataContext as TwPaintingStyle;
        }

        /// <summary>
        /// Writes the shared _videoMaterialModel that modes 2 and 3 both read, not a mode 2 copy.
        /// </summary>
        private void VideoMaterialStyleChecked_type_2(object sender, RoutedEventArgs e)
        {
            _videoMaterialModel = (sender as FrameworkElement).DataContext as TwMixCutResourceModel;
        }

        /// <summary>
        /// The dialog reports its pick through Delegate_MixCutResourceModel, which also updates
        /// _videoMaterialModel.
        /// </summary>
        private void ShowVideoMaterialDialog_type_2(object sender, MouseButtonEventArgs e)
        {
            TwDialogUtil.ShowVideoMaterialDialog();
        }

        /// <summary>
        /// Uploads a local video for mode 2 with the same limits and URL cleanup as the mode 1
        /// uploads. It stores the result in _localVideo_type_2 and shows the localVideo2 panel,
        /// which DeleteLocalVideoMaterail2 hides again.
        /// </summary>
        private async void UploadLocalVideo_type2(object sender, MouseButtonEventArgs e)
        {
            // 创建一个打开文件对话框对象
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            // 设置打开文件对话框的标题
            openFileDialog.Title = $"{APP.AppName}-选择视频文件";

            // 设置是否记忆上次打开的目录
            openFileDialog.RestoreDirectory = true;
            // 设置是否多选文件
            openFileDialog.Multiselect = false;
            // 设置文件过滤器，只显示特定类型的文件
            openFileDialog.Filter = $"视频文件|*.mp4";
            if ((bool)openFileDialog.ShowDialog())
            {
                string filePath = openFileDialog.FileName;
                int size = MediaInfo.GetMediaSize(filePath);
                int time = MediaInfo.GetVideoTime(filePath);

                if (size > 100)
                {
                    MessageBox.Show($"请选择大小不超过100M的音视频文件！", "");
                    return;
                }
                if (time > 900)
                {
                    MessageBox.Show($"请选择时长不超过15分钟的音视频文件！", "");
                    return;
                }
                string file = filePath.Substring(filePath.LastIndexOf("\\") + 1);
                string fileName = file.Split('.')[0];
                FileInfo finfo = new FileInfo(filePath);

                string ext = finfo.Extension;
                DateTime dt = DateTime.Now;
                Uri uri = null;
                await Task.Run(() =>
                {
                    uri = AliyunOssUtil.upload($"web2/music/{dt.Year}/{dt.Month}/{dt.Day}/{APP.UserId}{(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds}{ext}", filePath);
                });
                var baseUrl = uri.GetLeftPart(System.UriPartial.Path);
                uri = new Uri(baseUrl);
                if (uri.ToString().Contains("https"))
                {
                    uri = new Uri(uri.ToString().Replace("https", "http"));
                }
                _localVideo_type_2 = uri.ToString();
                uploadedVideo_type_2.Source = uri;
                uploadedVideo_type_2.Visibility = Visibility.Visible;
                localVideo2.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The image's URL string is its DataContext. Remove drops the first equal entry, and the
        /// scroll viewer is hidden once the list is empty.
        /// </summary>
        private void DeleteLocalImageMaterail_type_2(object sender, MouseButtonEventArgs e)
        {
            var item = (sender as FrameworkElement).DataContext as String;
            _localImage_type_2.Remove(item);
            uploadedImage_type_2.ItemsSource = _localImage_type_2;
            if (_localImage_type_2.Count() == 0)
            {
                uploadedImageScrollViewer_type_2.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Clearing the URL makes Request_Type_2 reject the "本地视频" choice until a new upload is
        /// made.
        /// </summary>
        private void DeleteLocalVideoMaterail2(object sender, MouseButtonEventArgs e)
        {
            _localVideo_type_2 = "";
            localVideo2.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Clearing the URL makes Request_Type_3 reject the "本地视频" choice until a new upload is
        /// made.
        /// </summary>
        private void DeleteLocalVideoMaterail3(object sender, MouseButtonEventArgs e)
        {
            _localVideo_type_3 = "";
            localVideo3.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Uploads each selected image for mode 2, one after another, each awaited before the next
        /// starts. The query-free URLs are appended to _localImage_type_2, which Request_Type_2
        /// sends as videoUrl when the material code is "1".
        /// </summary>
        private async void UploadLocalImage_type_2(object sender, MouseButtonEventArgs e)
        {

            // 创建一个打开文件对话框对象
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            // 设置打开文件对话框的标题
            openFileDialog.Title = $"{APP.AppName}-选择图片文件";

            // 设置是否记忆上次打开的目录
            openFileDialog.RestoreDirectory = true;
            // 设置是否多选文件
            openFileDialog.Multiselect = true;
            // 设置文件过滤器，只显示特定类型的文件
            openFileDialog.Filter = $"图片文件|*.png;*.jpg;*.jpeg";
            if ((bool)openFileDialog.ShowDialog())
            {
                string[] selectedFiles = openFileDialog.FileNames;
                foreach (var filePath in selectedFiles)
                {
                    string file = filePath.Substring(filePath.LastIndexOf("\\") + 1);
                    string fileName = file.Split('.')[0];
                    DateTime dt = DateTime.Now;
                    Uri uri = null;
                    await Task.Run(() =>
                    {
                        uri = AliyunOssUtil.upload($"web2/music/{dt.Year}/{dt.Month}/{dt.Day}/{APP.UserId}{(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds}.png", filePath);
                    });
                    if (uri.ToString().Contains('?'))
                    {
                        uri = new Uri(uri.ToString().Split('?')[0]);
                    }
                    _localImage_type_2.Add(uri.ToString());
                }
                // The list is appended to, so images from earlier picks stay until deleted one by
                // one.
                uploadedImage_type_2.ItemsSource = _localImage_type_2;
            }

            uploadedImageScrollViewer_type_2.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Same label-to-code mapping as MaterialTypeChecked_type_2, applied to the mode 3 fields.
        /// </summary>
        private void MaterialTypeChecked_type_3(object sender, RoutedEventArgs e)
        {
            var btn = sender as RadioButton;
            var str_ = btn.Content.ToString();
            if (str_ == "AI绘画")
            {
                _materialType_type_3 = "3";
            }
            if (str_ == "视频素材")
            {
                _materialType_type_3 = "2";
                _materialTypeName_type_3 = "视频素材";
            }
            if (str_ == "本地视频")
            {
                _materialType_type_3 = "2";
                _materialTypeName_type_3 = "本地视频";
            }
            if (str_ == "本地图片")
            {
                _materialType_type_3 = "1";
            }
        }

        private void PaintingStyleChecked_type_3(object sender, RoutedEventArgs e)
        {
            // This style is what Request_Type_3 sends as styles, styleName and promptWords.
            _paintingStyle_type_3 = (sender as FrameworkElement).DataContext as TwPaintingStyle;
        }

        private void VideoMaterialStyleChecked_type_3(object sender, RoutedEventArgs e)
        {
            // Writes the same shared _videoMaterialModel as the mode 2 handler and the mix-cut
            // dialog.
            _videoMaterialModel = (sender as FrameworkElement).DataContext as TwMixCutResourceModel;
        }

        private void ShowVideoMaterialDialog_type_3(object sender, MouseButtonEventArgs e)
        {
            TwDialogUtil.ShowVideoMaterialDialog();
        }

        /// <summary>
        /// Mode 3 counterpart of UploadLocalVideo_type2: it stores the result in _localVideo_type_3
        /// and shows the localVideo3 panel.
        /// </summary>
        private async void UploadLocalVideo_type3(object sender, MouseButtonEventArgs e)
        {
            // 创建一个打开文件对话框对象
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            // 设置打开文件对话框的标题
            openFileDialog.Title = $"{APP.AppName}-选择视频文件";

            // 设置是否记忆上次打开的目录
            openFileDialog.RestoreDirectory = true;
            // 设置是否多选文件
            openFileDialog.Multiselect = false;
            // 设置文件过滤器，只显示特定类型的文件
            openFileDialog.Filter = $"视频文件|*.mp4";
            if ((bool)openFileDialog.ShowDialog())
            {
                string filePath = openFileDialog.FileName;
                int size = MediaInfo.GetMediaSize(filePath);
                int time = MediaInfo.GetVideoTime(filePath);

                if (size > 100)
                {
                    MessageBox.Show($"请选择大小不超过100M的音视频文件！", "");
                    return;
                }
                if (time > 900)
                {
                    MessageBox.Show($"请选择时长不超过15分钟的音视频文件！", "");
                    return;
                }
                string file = filePath.Substring(filePath.LastIndexOf("\\") + 1);
                string fileName = file.Split('.')[0];
                FileInfo finfo = new FileInfo(filePath);

                string ext = finfo.Extension;
                DateTime dt = DateTime.Now;
                Uri uri = null;
                await Task.Run(() =>
                {
                    uri = AliyunOssUtil.upload($"web2/music/{dt.Year}/{dt.Month}/{dt.Day}/{APP.UserId}{(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds}{ext}", filePath);
                });
                var baseUrl = uri.GetLeftPart(System.UriPartial.Path);
                uri = new Uri(baseUrl);
                if (uri.ToString().Contains("https"))
                {
                    uri = new Uri(uri.ToString().Replace("https", "http"));
                }
                _localVideo_type_3 = uri.ToString();
                uploadedVideo_type_3.Source = uri;
                uploadedVideo_type_3.Visibility = Visibility.Visible;
                localVideo3.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Mode 3 counterpart of DeleteLocalImageMaterail_type_2, working on _localImage_type_3.
        /// </summary>
        private void DeleteLocalImageMaterail_type_3(object sender, MouseButtonEventArgs e)
        {
            var item = (sender as FrameworkElement).DataContext as String;
            _localImage_type_3.Remove(item);
            uploadedImage_type_3.ItemsSource = _localImage_type_3;
            if (_localImage_type_3.Count() == 0)
            {
                uploadedImageScrollViewer_type_3.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Mode 3 counterpart of UploadLocalImage_type_2. Request_Type_3 sends the collected URLs
        /// as url when the material code is "1".
        /// </summary>
        private async void UploadLocalImage_type_3(object sender, MouseButtonEventArgs e)
        {
            // 创建一个打开文件对话框对象
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            // 设置打开文件对话框的标题
            openFileDialog.Title = $"{APP.AppName}-选择图片文件";

            // 设置是否记忆上次打开的目录
            openFileDialog.RestoreDirectory = true;
            // 设置是否多选文件
            openFileDialog.Multiselect = true;
            // 设置文件过滤器，只显示特定类型的文件
            openFileDialog.Filter = $"图片文件|*.png;*.jpg;*.jpeg";
            if ((bool)openFileDialog.ShowDialog())
            {
                string[] selectedFiles = openFileDialog.FileNames;
                foreach (var filePath in selectedFiles)
                {
                    string file = filePath.Substring(filePath.LastIndexOf("\\") + 1);
                    string fileName = file.Split('.')[0];
                    DateTime dt = DateTime.Now;
                    Uri uri = null;
                    await Task.Run(() =>
                    {
                        uri = AliyunOssUtil.upload($"web2/music/{dt.Year}/{dt.Month}/{dt.Day}/{APP.UserId}{(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds}.png", filePath);
                    });
                    if (uri.ToString().Contains('?'))
                    {
                        uri = new Uri(uri.ToString().Split('?')[0]);
                    }
                    _localImage_type_3.Add(uri.ToString());
                }
                uploadedImage_type_3.ItemsSource = _localImage_type_3;
            }

            uploadedImageScrollViewer_type_3.Visibility = Visibility.Visible;
        }

        private void ShowAnchorDialog(object sender, MouseButtonEventArgs e)
        {
            TwDialogUtil.ShowAnchorDialog();
        }

        private void ShowVideoPresetsBackgroundDialog(object sender, MouseButtonEventArgs e)
        {
            // Sets the showBg setting to "0" before the background dialog opens, so the dialog
            // sees that value.
            UserInfo.UpdateSettingString("showBg", "0");
            TwDialogUtil.ShowVideoPresetsBackgroundDialog();
        }

        private void ShowBackgroundMusicDialog(object sender, MouseButtonEventArgs e)
        {
            TwDialogUtil.ShowBackgroundMusicDialog();
        }

        private void ShowSubtitleSettingDialog(object sender, MouseButtonEventArgs e)
        {
            TwDialogUtil.ShowSubtitleSettingDialog();
        }

        /// <summary>
        /// Stops each preview MediaElement as soon as its media opens, so previews do not keep
        /// playing. Any exception is logged rather than thrown.
        /// </summary>
        private void MediaOpened(object sender, RoutedEventArgs e)
        {
            try
            {
                var ins = sender as MediaElement;
                ins?.Stop();
            }
            catch (Exception ex)
            {
                Log.log(ex.ToString());
            }
        }

        /// <summary>
        /// "视频画面二创" selects mode 1 and "提取音频二创" selects mode 2. Any other label selects mode 3.
        /// </summary>
        private void CreateType(object sender, RoutedEventArgs e)
        {
            var btn = sender as RadioButton;
            if (btn.Content.ToString() == "视频画面二创")
            {
                _createType = 1;
            }
            else if (btn.Content.ToString() == "提取音频二创")
            {
                _createType = 2;
            }
            else
            {
                _createType = 3;
            }
        }

        private async void Request_Type_1() // 视频配烂梗
        {
            // Request for mode 1. It picks the clip URL by type, adds the effect code and the
            // adjustment mask, then adds the opening and closing clip fields. Any missing upload
            // ends the request with a message before videoVfxV2 is called.
            TwDialogUtil.ShowLoadingDialog();
            if (type == "2")
            {
                // On the link path, _url was set just before this call, so only the local path
                // needs this check.
                if (_url_2 == "")
                {
                    TwDialogUtil.CloseLoadingDialog();
                    MessageBox.Show("请上传本地视频！");
                    return;
                }
            }
            JObject param_ = new JObject();
            if (type == "1")
            {
                param_.Add("videoUrl", _url);
            }
            else
            {
                param_.Add("videoUrl", _url_2);
            }
            param_.Add("specialEffectCode", _specialEffect.code); // 特殊效果code
            // The double mask is converted to an int; it holds whole powers of two, so no fraction
            // is lost.
            param_.Add("sn", Convert.ToInt32(sn));
            // Preset clips are sent by id, uploaded clips by URL; a request never carries both
            // startId and startUrl.
            if (_startToggleBtn)
            {
                if (_videoStartType == 1)
                {// 视频素材 传素材ID
                    param_.Add("startId", _startId);
                }
                else
                {// 本地视频 传视频链接
                    if (_startUrl == "")
                    {
                        TwDialogUtil.CloseLoadingDialog();
                        MessageBox.Show("请上传本地视频！");
                        return;
                    }
                    param_.Add("startUrl", _startUrl);
                }
            }
            // _videoEndType 1 sends endId, 2 sends endUrl, and 3 sends cover with the follow
            // clip's id as endId.
            if (_endToggleBtn)
            {
                if (_videoEndType == 1)
                {// 视频素材 传素材ID
                    param_.Add("endId", _endId);
                }
                else if (_videoEndType == 2)
                {// 本地视频 传视频链接
                    if (_endUrl == "")
                    {
                        TwDialogUtil.CloseLoadingDialog();
                        MessageBox.Show("请上传本地视频！");
                        return;
                    }
                    param_.Add("endUrl", _endUrl);
                }
                else
                {// 关注 素材ID 头像链接（可选）
                    // The follow-style ending cannot be sent without an avatar, so the whole
                    // request is dropped.
                    if (_avatar == null)
                    {
                        TwDialogUtil.CloseLoadingDialog();
                        MessageBox.Show("请上传头像！");
                        return;
                    }
                    param_.Add("cover", _avatar.ToString());
                    param_.Add("endId", _attentionId);
                }
            }
            // Only a non-null reply switches the main window. The loading dialog closes either
            // way, with no message on failure.
            JObject response_ = await NewRequestApi.videoVfxV2(param_);
            if (response_ != null)
            {
                _mainWindow.checkedWorks(true);
            }
            TwDialogUtil.CloseLoadingDialog();

        }

        private async void Request_Type_2() // 视频声音配画面
        {
            // Second step of mode 2, called only from getAudioFromVideo. It sends the extracted
            // audio task id with the chosen material and closes the loading dialog that the caller
            // opened.
            JObject param = new JObject();
            if (type == "1")
            {
                param.Add("audioId", _taskId);
            }
            else
            {
                param.Add("audioId", _taskId_2);
            }
            param.Add("type", _materialType_type_2);
            // Fixed at "1" (9:16) for this mode and not taken from the ratio in the bottom bar.
            param.Add("ratio", "1");// 自动截取视频为9:16


            // AI painting ("3") sends an empty videoUrl array, video material ("2") a single URL,
            // and local images ("1") every uploaded image URL.
            if (_materialType_type_2 == "3")
            {// ai绘画

                param.Add("videoUrl", new JArray());

            }
            else if (_materialType_type_2 == "2")
            {// 视频素材或本地视频
                if (_materialTypeName_type_2 == "本地视频")
                {
                    if (_localVideo_type_2 == "")
                    {
                        TwDialogUtil.CloseLoadingDialog();
                        MessageBox.Show("请选择素材");
                        return;
                    }
                    List<String> urls = new List<String>();
                    urls.Add(_localVideo_type_2);
                    param.Add("videoUrl", JArray.FromObject(urls));
                }
                else
                {
                    List<String> urls = new List<String>();
                    // The preset material comes from _videoMaterialModel, which the material radios
                    // and the mix-cut dialog delegate set.
                    urls.Add(_videoMaterialModel.template_url);
                    param.Add("videoUrl", JArray.FromObject(urls));
                }
            }
            else if (_materialType_type_2 == "1")
            {// 本地图片
                // Both a null and an empty image list are rejected, with the same message.
                if (_localImage_type_2 == null)
                {
                    TwDialogUtil.CloseLoadingDialog();
                    MessageBox.Show("请选择素材");
                    return;
                }
                if (_localImage_type_2.Count == 0)
                {
                    TwDialogUtil.CloseLoadingDialog();
                    MessageBox.Show("请选择素材");
                    return;
                }
                // Each entry is a query-free URL added by UploadLocalImage_type_2, in upload
                // order.
                var imageList = JArray.FromObject(_localImage_type_2);
                param.Add("videoUrl", imageList);
            }
            // As in mode 1, a non-null reply switches the main window and the dialog closes in
            // every case.
            JObject response = await NewRequestApi.avToVideoV2(param);
            if (response != null)
            {
                _mainWindow.checkedWorks(true);
            }
            TwDialogUtil.CloseLoadingDialog();
        }

        // 视频声音烂梗
        private async void Request_Type_3()
        {
            // Final step of mode 3. It builds the voice synthesis request from the anchor, speed,
            // volume, transcript and music, then the style, font, ratio, background and material
            // parts, and posts them all to createVideoV2. It opens its own loading dialog, as the
            // polling timer closes the earlier one.
            TwDialogUtil.ShowLoadingDialog();
            JObject advance = new JObject();
            // The advance timing and mixing values are fixed here; only musicVolumeRatio depends
            // on what the user picked.
            advance.Add("afterTextTime", 2);
            advance.Add("beforeTextTime", 2);
            advance.Add("bgMusicLow", 0);
            advance.Add("loopTime", 1);
            advance.Add("musicEndTime", -1);
            advance.Add("musicStartTime", 0);
            advance.Add("musicVolumeRatio", backgroundMusicModel.volume / 100);
            advance.Add("textInterval", 3);
            advance.Add("textVolumeRatio", 1);

            JObject synthRequest = new JObject();
            // The anchor's id, isEmotion flag and style all come from the most recent anchor pick,
            // or from the default anchor.
            synthRequest.Add("anchor", _dubbingAnchor.id);
            synthRequest.Add("anchorVolume", _volumeOfSpeech);
            synthRequest.Add("buildType", 0);
            synthRequest.Add("isEmotion", _dubbingAnchor.isEmotion);
            synthRequest.Add("isSrt", "1");
            synthRequest.Add("speed", _speedOfSpeech);
            // type "1" uses the link transcript from getAudioFromAudio_type1, and "2" the local
            // one from getAudioFromAudio.
            if (type == "1")
            {
                synthRequest.Add("text", _text);
            }
            else
            {
                synthRequest.Add("text", _text_2);
            }
            synthRequest.Add("style", _dubbingAnchor.style);
            synthRequest.Add("videoType", 0);
            synthRequest.Add("bgMusic", backgroundMusicModel.url);
            synthRequest.Add("advance", advance);

            // Only the mode 3 painting style is sent; _paintingStyle_type_2 is not read in this
            // request.
            JObject style = new JObject();
            style.Add("styles", _paintingStyle_type_3.styles);
            style.Add("styleName", _paintingStyle_type_3.styleName);
            style.Add("promptWords", _paintingStyle_type_3.promptWords);

            // Font values come from the last subtitle setting and are sent even when enableSrt is
            // false.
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
            param.Add("type", _materialType_type_3);
            // Unlike mode 2, the ratio follows the bg label: "16:9" becomes "4", and any
            // unrecognised text becomes "1".
            param.Add("ratio", GetVideoRatioId(bg.Text));
            param.Add("fontParam", fontParam);
            param.Add("enableSrt", _subtitleSetting.enableSrt);
            param.Add("isEffect", true);
            // The default preset background is set at field initialisation, so it is sent unless a
            // dialog has passed null.
            if (_videoPresetBackgroundModel != null)
            {
                param.Add("appendBgUniqueId", _videoPresetBackgroundModel.uniqueNo);
                param.Add("appendBgUrl", _videoPresetBackgroundModel.url);
            }

            if (_materialType_type_3 == "3")
            {// ai绘画
                param.Add("url", new JArray());
            }
            else if (_materialType_type_3 == "2")
            {// 视频素材或本地视频
                if (_materialTypeName_type_3 == "本地视频")
                {
                    if (_localVideo_type_3 == "")
                    {
                        // Both timers are stopped because this method can be reached from either
                        // polling path; ?. skips a timer that was never created.
                        timer1?.Stop();
                        timer2?.Stop();
                        TwDialogUtil.CloseLoadingDialog();
                        MessageBox.Show("请选择素材");
                        return;
                    }
                    List<String> urls = new List<String>();
                    urls.Add(_localVideo_type_3);
                    param.Add("url", JArray.FromObject(urls));
                }
                else
                {
                    List<String> urls = new List<String>();
                    // As in mode 2, the preset material comes from _videoMaterialModel, which the
                    // material radios and the mix-cut dialog set.
                    urls.Add(_videoMaterialModel.template_url);
                    param.Add("url", JArray.FromObject(urls));
                }
            }
            else if (_materialType_type_3 == "1")
            {
                // As in mode 2, both a null and an empty image list are rejected.
                if (_localImage_type_3 == null)
                {
                    timer1?.Stop();
                    timer2?.Stop();
                    TwDialogUtil.CloseLoadingDialog();
                    MessageBox.Show("请选择素材");
                    return;
                }
                if (_localImage_type_3.Count == 0)
                {
                    timer1?.Stop();
                    timer2?.Stop();
                    TwDialogUtil.CloseLoadingDialog();
                    MessageBox.Show("请选择素材");
                    return;
                }
                var imageList = JArray.FromObject(_localImage_type_3);
                param.Add("url", imageList);
            }
            // A non-null reply switches the main window. The loading dialog closes whatever the
            // result.
            JObject response = await NewRequestApi.createVideoV2(param);
            if (response != null)
            {
                _mainWindow.checkedWorks(true);
            }
            TwDialogUtil.CloseLoadingDialog();
        }

        /// <summary>
        /// Entry point of the create button. For a link, CopywritingForLink runs the checks and
        /// then picks the mode itself. For a local file, the mode is dispatched directly, and the
        /// login and VIP checks happen only in the upload handler.
        /// </summary>
        private void Create(object sender, MouseButtonEventArgs e)
        {
            if (type == "1")
            {
                CopywritingForLink();
            }
            else
            {
                if (_createType == 1)
                {
                    Request_Type_1();
                }
                else if (_createType == 2)
                {
                    // Passes "2" so the returned task id is stored in _taskId_2, the field
                    // Request_Type_2 reads for local files.
                    getAudioFromVideo("2", _url_2);
                }
                else if (_createType == 3)
                {
                    getAudioFromAudio();
                }
            }
        }

        #region 视频比例 视频比例id 1-9:16  2-1：1 3-3:4  4-16:9 5-4:3
        /// <summary>
        /// Maps a ratio label to the id the backend expects: "9:16" to "1", "1:1" to "2", "3:4" to
        /// "3", "16:9" to "4" and "4:3" to "5". Any other text falls back to "1", while a null
        /// argument throws on Equals.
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
        #endregion
    }

}
