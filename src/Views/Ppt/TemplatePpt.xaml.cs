/*
 * Runs a step-by-step PPT creation screen: the user picks a template from a list or a search, may
 * download it or preview it in one WebView2, types a topic, receives a streamed outline, and sends
 * the edited outline to open the result in a second WebView2. Each step is a panel, and the
 * handlers move between pptTemplateList, PPTTemplate, editPptName, PPTOutline and PPTResult by
 * setting their Visibility. Shared fields carry state between steps: templateId from template
 * selection, outlineId and the outline entries from streamed chunks, and the static pptName_ from
 * the topic box. Outline chunks arrive through the NewRequest.PptEvent5 subscription rather than
 * as the awaited result of the request. ReceiveChunk therefore maintains pptOutlineCreating, which
 * the later steps check before they act.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using daltelor.Api;
using daltelor.Common;
using daltelor.Models.Ppt;
using daltelor.Utils;
using daltelor.ViewModels.Ppt;
using Microsoft.Win32;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace daltelor.Views.Ppt
{
    /// <summary>
    /// TemplatePpt.xaml 的交互逻辑
    /// </summary>
    public partial class TemplatePpt : UserControl
    {
        /// <summary>
        /// Holds the search hits shown by beFiltTemplateList; filtTemplateList_TextChanged clears
        /// and refills it on every non-blank filter change.
        /// </summary>
        public ObservableCollection<PptTemplateModel> searchTemplateDatas { get; set; } = new ObservableCollection<PptTemplateModel>();

        /// <summary>
        /// The template whose detail or preview is open; SelectPptTemplate and TemplateDetail set
        /// it, DownloadTemplate reads it, and Loaded and Unloaded use null to mean "start over at
        /// the list".
        /// </summary>
        private PptTemplateModel selectTemplateModel;
        public TemplatePpt()
        {
            //这句一定要加
            InitializeComponent();
            DataContext = new PptTemplateViewModel();//数据源中的viewmodel赋值为它
            // The outline collection is created once here and only cleared later, so
            // PPTOutlineStreamList keeps binding to the same instance.
            pptOutlineModelList = new ObservableCollection<PptOutlineModel>();
            // Only messages from the result page control webView are handled; the preview control
            // webView2 has no message handler here.
            this.webView.WebMessageReceived += WebView_WebMessageReceived;
            // The result of the outline request in CreateOutLine is not read; its chunks come back
            // through this event to ReceiveChunk.
            NewRequest.PptEvent5 += ReceiveChunk;//订阅事件
            //事件绑定
            this.Loaded += new RoutedEventHandler(PptTemplate_Loaded);
            //离开页面时
            this.Unloaded += PptTemplate_UnLoaded;
        }
        #region newApi
        /// <summary>
        /// Found once, when field initializers run before the constructor body, by scanning the
        /// application's open windows; it is null if no MainWindow is open at that moment, and only
        /// CreatPptTask checks for null.
        /// </summary>
        MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

        /// <summary>
        /// 主题ppt
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PptTemplate_Loaded(object sender, RoutedEventArgs e)
        {
            // Unloaded sets the selection to null, so returning to this control shows the template
            // list with an empty topic box unless a template was selected before loading.
            // pptOutlineCreating is cleared on every load either way, so a stream cut off by
            // leaving the control does not keep blocking CreatPptTask, Back and
            // BackToTemplateSelected.
            if (selectTemplateModel == null) //修改PPT进行的判断
            {
                //为null时，设置编辑框为空
                text.Text = string.Empty;
                this.pptTemplateList.Visibility = Visibility.Visible;
                this.PPTTemplate.Visibility = Visibility.Collapsed;
                this.editPptName.Visibility = Visibility.Collapsed;
                this.PPTOutline.Visibility = Visibility.Collapsed;
                this.PPTResult.Visibility = Visibility.Collapsed;
            }
            // 是否在生成大纲中
            pptOutlineCreating = false;
        }
        private void PptTemplate_UnLoaded(object sender, RoutedEventArgs e)
        {
            // Clearing the selection is what makes the next Loaded reset the panels to the
            // template list.
            selectTemplateModel = null;
        }
        /// <summary>
        /// 下载模板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void DownloadTemplate(object sender, MouseButtonEventArgs e)
        {
            // Checks run in the order login, VIP status, daily quota from TemplateLimitService.
            // Each failure opens the matching main-window page or shows a message and returns
            // before any dialog. Only the stored value "1" counts as VIP.
            if (UserInfo.GetSettingString("userid") == "")
            {
                _mainWindow.ClickLogin(null, null);
                return;
            }
            if (UserInfo.GetSettingString("vipstatus") != "1")
            {
                _mainWindow.ClickVip(null, null);
                return;
            }
            if (!TemplateLimitService.CanDownload())
            {
                MessageBox.Show("每日限制下载5次，请明日再来");
                return;
            }

            PptTemplateModel templateModel = selectTemplateModel;
            // Every ".pptx" is removed from the file name and one is appended, so "Plan.pptx" and
            // "Plan" both give "Plan.pptx"; the save dialog proposes the same name. templateId
            // comes from SelectPptTemplate.
            string downloadUrl = "https://oss.example/templates/" + templateId + "/view_" + templateModel.fileName.Replace(".pptx", "") + ".pptx";
            var saveFileDialog = new SaveFileDialog
            {
                Title = "PPT下载",
                OverwritePrompt = true,
                AddExtension = true,
                DefaultExt = "pptx",
                Filter = "PPT文件|*.pptx",
                FileName = templateModel.fileName.Replace(".pptx", "") + ".pptx",
            };
            // ShowDialog returns bool?, and cancelling yields false, so nothing is downloaded or
            // counted.
            if (!(bool)saveFileDialog.ShowDialog()) return;
            _mainWindow.ShowLoading();
            var path = saveFileDialog.FileName;
            // Download.DownloadFile reports success as the string "1"; any other value is treated
            // as failure.
            string re = await Utils.Download.DownloadFile(downloadUrl, path);
            if (re == "1")
            {
                MessageBox.Show("下载完成!");
                _mainWindow.CloseLoading();
                // The daily count grows only after a successful download, so failed attempts do
                // not use up the quota.
                TemplateLimitService.AddCount();
            }
            else
            {
                MessageBox.Show("下载失败，请重试!");
                _mainWindow.CloseLoading();
            }
        }

        /// <summary>
        /// 选择模板 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void SelectedTemplate(object sender, RoutedEventArgs e)
        {
            //null是没有找到匹配的类型               
            PptTemplateModel templateModel = (sender as FrameworkElement).DataContext as PptTemplateModel;
            // The clicked item's DataContext is the template bound to it.
            SelectPptTemplate(templateModel);
        }
        public async void SelectPptTemplate(PptTemplateModel templateModel)
        {
            // Both the model and its id are kept: the model feeds DownloadTemplate, and the id is
            // checked by Next and ChoosePPTTemplate and sent in PPTDetails.
            selectTemplateModel = templateModel;
            templateId = templateModel.id;
            this.pptName.Text = templateModel.fileName;
            // The cover string is used as a relative URI.
            this.pptCover.Source = new BitmapImage(new Uri(templateModel.cover, UriKind.Relative));
            //没有选择该模板的时候分开
            this.pptTemplateList.Visibility = Visibility.Collapsed;
            this.PPTTemplate.Visibility = Visibility.Visible;
            this.PPTResult.Visibility = Visibility.Collapsed;
            this.PPTOutline.Visibility = Visibility.Collapsed;
            try
            {
                // The preview request names the template; NewParam.requestParam wraps it under
                // "pptRecordJson", and the result is DES-encrypted and URL-encoded into the
                // newUserinfo query parameter.
                JObject param = new JObject();
                param.Add("deductGold", "true");
                param.Add("templateId", templateModel.id);
                param.Add("intensity", 0);
                param.Add("isNewFormat", false);
                param.Add("isSecProduce", false);
                JObject plaintext = NewParam.requestParam("pptRecordJson", param, "0");
                Console.WriteLine("plaintext:" + plaintext);
                var key = "CHANGEME"; //key：需要保证8个字符
                string ciphertext = DesUtil.Encrypt(plaintext.ToString(), key);//DES加密
                var dataString = HttpUtility.UrlEncode(ciphertext, Encoding.UTF8); //必须进行urlencode
                string url = "https://ppt.example/winpptequity/";
                string pa = "?newUserinfo=" + dataString;
                string appid = "&appid=" + APP.AppId;
                string platform = "&platform=win";
                // vipStatus is sent as stored. This preview uses type=2, while PPTDetails opens
                // its page with type=0.
                string vipStatus_ = "&vipStatus=" + UserInfo.GetSettingString("vipstatus");
                string type = "&type=2";
                string webUrl = url + pa + appid + platform + vipStatus_ + type;
                Trace.WriteLine("----url：" + webUrl);

                // webView2 may not have its CoreWebView2 yet on the first selection; awaiting
                // EnsureCoreWebView2Async creates it, because Navigate on a null CoreWebView2
                // would throw.
                if (webView2.CoreWebView2 == null)
                {
                    await webView2.EnsureCoreWebView2Async(null);
                }
                webView2.CoreWebView2.Navigate(webUrl);
            }
            catch (Exception error)
            {
                // Any exception in the try block reaches this prompt, not only a missing runtime;
                // OK starts the runtime download from APP.WebViewRuntimeUrl.
                MessageBoxResult result = MessageBox.Show("WebView缺少运行时环境，去下载MicrosoftEdgeWebview2Setup.exe安装文件", "提示", MessageBoxButton.OKCancel);
                if (result == MessageBoxResult.OK)
                {
                    Utils.Download.DownloadWebViewRuntime(APP.WebViewRuntimeUrl);
                }
            }
        }
        private void Next(object sender, MouseButtonEventArgs e)
        {
            // templateId starts empty and is set only by SelectPptTemplate, so this blocks moving
            // on before a template has been opened.
            if (templateId == "")
            {
                MessageBox.Show("请选择模版");
                return;
            }
            // Only these four panels are set; PPTTemplate keeps its current visibility, unlike in
            // ChoosePPTTemplate.
            this.pptTemplateList.Visibility = Visibility.Collapsed;
            this.editPptName.Visibility = Visibility.Visible;
            this.PPTOutline.Visibility = Visibility.Collapsed;
            this.PPTResult.Visibility = Visibility.Collapsed;
        }
        private void Back(object sender, MouseButtonEventArgs e)
        {
            this.pptTemplateList.Visibility = Visibility.Visible;
            this.editPptName.Visibility = Visibility.Collapsed;
            this.PPTOutline.Visibility = Visibility.Collapsed;
            this.PPTResult.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// 模版详情
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TemplateDetail(object sender, MouseButtonEventArgs e)
        {
            // Only the model is recorded; templateId stays as it was, so Next and
            // ChoosePPTTemplate still depend on the last SelectPptTemplate call.
            this.selectTemplateModel = (sender as FrameworkElement).DataContext as PptTemplateModel;
        }
        #region 进入大纲界面
        // 大纲文本模型
        ObservableCollection<PptOutlineModel> pptOutlineModelList = null;
        // 模版id
        private string templateId = "";
        // 主题想法
        private string mainIdea = "";
        // 大纲ID
        private string outlineId = "";
        // 封面
        private string cover = "";
        // ppt 标题
        public static string pptName_ = "";
        // ppt 大纲生成中
        private bool pptOutlineCreating = false;
        // 大纲的生成的结果
        private bool outlineResult = true;


        // 创建大纲
        private async void CreateOutLine(object sender, MouseButtonEventArgs e)
        {
            // The loading overlay is shown first, so each early return below has to close it
            // again.
            _mainWindow.ShowLoading();
            if (UserInfo.GetSettingString("userid") == "")
            {
                _mainWindow.CloseLoading();
                _mainWindow.ClickLogin(null, null);
                return;
            }
            // The trimmed text only decides whether a topic exists; pptName_ and mainIdea receive
            // the untrimmed text.
            string pptTitle = text.Text.Trim();
            if (pptTitle == "")
            {
                _mainWindow.CloseLoading();
                MessageBox.Show("请输入PPT主题！");
                return;
            }
            pptName_ = text.Text;

            // The outline request carries only the topic, with templateId sent as 0; the chosen
            // template id is sent later by PPTDetails.
            JObject param = new JObject();
            param.Add("coverLink", "");
            param.Add("isDemo", false);
            param.Add("mainIdea", text.Text);
            param.Add("outlineId", "");
            param.Add("recordId", 0);
            param.Add("templateId", 0);
            param.Add("needtree", false);
            // Old entries are removed before the request, so the stream rebuilds the outline from
            // scratch, including on a retry through BackToTemplateSelected.
            pptOutlineModelList.Clear();
            await NewRequestApi.getStreamOutline(param, "ppt5");
        }
        /// <summary>
        /// Handles one streamed message from the outline request, chosen by its "code": 420, 417
        /// and any other non-200 code end with a message, and 200 carries outline data. Each error
        /// branch closes the loading overlay and clears pptOutlineCreating, so the other steps stop
        /// waiting, and sets outlineResult to false.
        /// </summary>
        private void ReceiveChunk(JObject result)
        {
            if (result["code"].ToString() == "420")
            {
                _mainWindow.CloseLoading();
                string message1 = result["message"].ToString();
                // A 420 message containing "次数已用完" sends non-VIP users to the VIP page; VIP users
                // and other 420 messages just see the text.
                if (message1.Contains("次数已用完") && UserInfo.GetSettingString("vipstatus") != "1")
                {
                    _mainWindow.ClickVip(null, null);
                }
                else
                {
                    MessageBox.Show(message1);
                }
                outlineResult = false;
                pptOutlineCreating = false;
            }
            else if (result["code"].ToString() == "417")
            {
                string text = "";
                // data.illegalTexts is read as a JArray, and each word is followed by two spaces,
                // so ["a","b"] shows "a  b  ".
                JArray illegalTexts = (JArray)result["data"]["illegalTexts"];
                //获取长度
                for (int i = 0; i < illegalTexts.Count; i++)
                {
                    text += illegalTexts[i].ToString() + "  ";
                }
                MessageBox.Show("文本包含敏感词:" + text);
                _mainWindow.CloseLoading();
                outlineResult = false;
                pptOutlineCreating = false;
            }
            else if (result["code"].ToString() != "200")
            {
                _mainWindow.CloseLoading();
                pptOutlineCreating = false;
                outlineResult = false;
                string message = result["message"].ToString();
                MessageBox.Show(message);
            }
            else
            {
                try
                {
                    // Each successful chunk marks generation as running and shows the outline
                    // panel. A "terminate" chunk clears the flag again within the same call, so
                    // this assignment must come before the type handling.
                    pptOutlineCreating = true;
                    this.pptTemplateList.Visibility = Visibility.Collapsed;
                    this.editPptName.Visibility = Visibility.Collapsed;
                    this.PPTOutline.Visibility = Visibility.Visible;
                    this.PPTResult.Visibility = Visibility.Collapsed;
                    _mainWindow.CloseLoading();
                    string type = result["type"].ToString();
                    if (type == "id")
                    {
                        // The outline id from the "id" chunk is what CreatPptTask sends to
                        // editOutline and PPTDetails sends with the task.
                        outlineId = result["data"].ToString();
                    }
                    else if (type == "stream")
                    {
                        // Each "stream" chunk adds one entry with its level and text; CreatPptTask
                        // later turns these levels into markdown.
                        string level = result["data"]["level"].ToString();
                        string text = result["data"]["text"].ToString();
                        pptOutlineModelList.Add(new PptOutlineModel(text, level));
                        // Reassigning the same collection keeps the list bound to
                        // pptOutlineModelList, and the scroll moves down by one viewport height
                        // per chunk to follow new lines.
                        PPTOutlineStreamList.ItemsSource = pptOutlineModelList;
                        PPTOutlineStreamScrollViewer.ScrollToVerticalOffset(PPTOutlineStreamScrollViewer.ActualHeight + PPTOutlineStreamScrollViewer.VerticalOffset);
                    }
                    else if (type == "terminate")
                    {
                        // Only this type ends the running state on success; until it arrives,
                        // CreatPptTask, Back and BackToTemplateSelected refuse to act.
                        pptOutlineCreating = false;
                    }
                }
                catch (Exception ex)
                {
                    // A failure while handling one chunk is shown but leaves pptOutlineCreating as
                    // it was.
                    _mainWindow.CloseLoading();
                    MessageBox.Show(ex.Message);
                }
            }
        }
        #endregion

        #region 进入webview2界面
        // 生成PPT
        private async void CreatPptTask(object sender, MouseButtonEventArgs e)
        {
            // The outline is sent only after streaming has ended, through "terminate" or an error.
            if (pptOutlineCreating)
            {
                MessageBox.Show("生成中,请稍等...");
                return;
            }

            // Uses the same list that the stream filled and the user may have edited.
            ObservableCollection<PptOutlineModel> pptOutlineModels = pptOutlineModelList;

            string markDownStr = "";
            // Each flag records whether the last title seen at that level was non-blank, and
            // entries under a blank parent are skipped. The continue statements inside this switch
            // move on to the next foreach item. isNull stays true only while no blank level 1, 2
            // or 3 title has been seen.
            bool level1 = true;
            bool level2 = true;
            bool level3 = true;
            bool level4 = true;
            bool isNull = true;

            foreach (PptOutlineModel pptOutlineModel in pptOutlineModels)
            {
                switch (pptOutlineModel.level.ToString())
                {
                    case "1":
                        level1 = true;
                        if (pptOutlineModel.title.Trim().Length > 0)
                        {
                            // Levels 1 to 4 become "#", "##", "###" and "- " lines, and level 5
                            // becomes a line starting with a space. Example: levels 1 "A", 2 "B",
                            // 4 "", 5 "x", 4 "C", 5 "y" give "# A\n## B\n- C\n y\n". The blank
                            // level 4 hides only "x" and does not stop the task.
                            markDownStr += "# " + pptOutlineModel.title + "\n";
                        }
                        else
                        {
                            level1 = false;
                            isNull = false;
                        }
                        break;

                    case "2":
                        // A flag is reset only by another entry of its own level, not by a new
                        // entry at a higher level.
                        level2 = true;
                        if (!level1)
                        {
                            continue;
                        }
                        if (pptOutlineModel.title.Trim().Length > 0)
                        {
                            markDownStr += "## " + pptOutlineModel.title + "\n";
                        }
                        else
                        {
                            level2 = false;
                            isNull = false;
                        }
                        break;

                    case "3":
                        level3 = true;
                        if (!(level1 && level2))
                        {
                            continue;
                        }
                        if (pptOutlineModel.title.Trim().Length > 0)
                        {
                            markDownStr += "### " + pptOutlineModel.title + "\n";
                        }
                        else
                        {
                            level3 = false;
                            isNull = false;
                        }
                        break;

                    case "4":
                        level4 = true;
                        if (!(level1 && level2 && level3))
                        {
                            continue;
                        }
                        if (pptOutlineModel.title.Trim().Length > 0)
                        {
                            markDownStr += "- " + pptOutlineModel.title + "\n";
                        }
                        else
                        {
                            // A blank level 4 title is skipped together with its level 5 children,
                            // but it does not clear isNull.
                            level4 = false;
                        }
                        break;

                    case "5":
                        if (!(level1 && level2 && level3 && level4))
                        {
                            continue;
                        }
                        // Blank level 5 titles are dropped without a message.
                        if (pptOutlineModel.title.Trim().Length > 0)
                        {
                            markDownStr += " " + pptOutlineModel.title + "\n";
                        }
                        break;

                    default:
                        // Levels other than "1" to "5" are left out of the markdown.
                        continue;
                }
            }
            // Any blank level 1 to 3 title aborts before the request is sent.
            if (!isNull)
            {
                MessageBox.Show("大纲节点不能为空");
                return;
            }

            // This step uses the WebView2 loading overlay, and each error branch below closes that
            // overlay.
            _mainWindow.ShowWebView2Loading();
            JObject param = new JObject();
            param.Add("markDownStr", markDownStr);
            param.Add("outlineId", outlineId);
            JObject result = await NewRequestApi.editOutline(param);
            // The codes are handled as in ReceiveChunk: a 420 quota message may open the VIP page,
            // 417 lists rejected words, and other non-200 codes show their message.
            if (result["code"].ToString() == "420")
            {
                _mainWindow.CloseWebView2Loading();
                string message = result["message"].ToString();
                if (message.Contains("次数已用完") && UserInfo.GetSettingString("vipstatus") != "1")
                {
                    _mainWindow.ClickVip(null, null);
                }
                else
                {
                    MessageBox.Show(message);
                }
                return;
            }
            if (result["code"].ToString() == "417")
            {
                string text = "";
                JArray illegalTexts = (JArray)result["data"]["illegalTexts"];
                //获取长度
                for (int i = 0; i < illegalTexts.Count; i++)
                {
                    text += illegalTexts[i].ToString() + "  ";
                }
                MessageBox.Show("文本包含敏感词:" + text);
                _mainWindow.CloseWebView2Loading();
                return;
            }
            if (result["code"].ToString() != "200")
            {
                if (_mainWindow != null)
                {
                    _mainWindow.CloseWebView2Loading();
                }
                MessageBox.Show(result["message"].ToString());
                return;
            }
            // On success the ordinary loading overlay is closed, and it is shown again before
            // PPTDetails. The WebView2 overlay is not closed here.
            _mainWindow.CloseLoading();
            // A user who has logged out since the outline started is sent to the login instead of
            // the result page.
            if (UserInfo.GetSettingString("userid") == "")
            {
                _mainWindow.ClickLogin(null, null);
                return;
            }
            //打开webview
            if (_mainWindow != null)
            {
                _mainWindow.ShowLoading();
            }

            PPTDetails();
        }
        /// <summary>
        /// 返回大纲编辑
        /// </summary>
        public void Back()
        {
            // Called through GoBack. It refuses while the outline is streaming and resets
            // outlineResult, which the error branches of ReceiveChunk set to false.
            if (pptOutlineCreating)
            {
                MessageBox.Show("生成中,请稍等...");
                return;
            }
            this.outlineResult = true;
            this.pptTemplateList.Visibility = Visibility.Visible;
            this.editPptName.Visibility = Visibility.Collapsed;
            this.PPTOutline.Visibility = Visibility.Collapsed;
            this.PPTResult.Visibility = Visibility.Collapsed;
        }

        private void PPTDetails()
        {
            try
            {
                // The task request combines the outline id, the topic from pptName_, cover and the
                // template id chosen in SelectPptTemplate.
                JObject ppt = new JObject();
                ppt.Add("outlineId", outlineId);
                ppt.Add("pptName", pptName_);
                ppt.Add("coverLink", cover);
                ppt.Add("templateId", templateId);
                JObject plaintext = NewParam.requestParam("pptTaskStream", ppt, "0");
                // The timestamp is read once and used both in the AES encryption and as the t
                // parameter, so both carry the same value.
                string timeStamp = APP.TimeStamp;
                string ciphertext = AES256Util.EncryptWithAES("15053", APP.AppId, timeStamp, plaintext.ToString());
                var dataString = HttpUtility.UrlEncode(ciphertext, Encoding.UTF8); //必须进行urlencode
                string url = APP.PptWebUrl;
                string pa = "?newUserinfo=" + dataString;
                string appid = "&appid=" + APP.AppId;
                string platform = "&platform=win";
                string vipStatus_ = "&vipStatus=" + UserInfo.GetSettingString("vipstatus");
                string type = "&type=0";
                string t = "&t=" + timeStamp;
                string webUrl = url + pa + appid + platform + vipStatus_ + type + t;
                Console.WriteLine("url：" + webUrl);

                // webView is not initialized here. If its CoreWebView2 is still null this call
                // throws, and the catch below offers the runtime download. The result panel is
                // shown only after Navigate returns.
                webView.CoreWebView2.Navigate(webUrl);
                this.pptTemplateList.Visibility = Visibility.Collapsed;
                this.editPptName.Visibility = Visibility.Collapsed;
                this.PPTOutline.Visibility = Visibility.Collapsed;
                this.PPTResult.Visibility = Visibility.Visible;
            }
            catch (Exception error)
            {
                _mainWindow.CloseWebView2Loading();
                // Only a missing runtime leaves CoreWebView2 null; any other error is shown as it is.
                if (webView.CoreWebView2 != null)
                {
                    MessageBox.Show(error.Message);
                    return;
                }
                MessageBoxResult result = MessageBox.Show("WebView缺少运行时环境，去下载MicrosoftEdgeWebview2Setup.exe安装文件", "提示", MessageBoxButton.OKCancel);
                if (result == MessageBoxResult.OK)
                {
                    Utils.Download.DownloadWebViewRuntime(APP.WebViewRuntimeUrl);
                }
            }
        }

        /// <summary>
        /// 接收webView2发送的消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WebView_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            //jsToC通知应用程序制作PPT完成
            string message = e.TryGetWebMessageAsString();
            // The page's message string goes to WebView2Action.action together with the static
            // pptName_ and the value 4; nothing else is done here.
            WebView2Action.action(message, pptName_, 4);


        }
        #endregion
        #endregion

        #region webview2界面绑定事件
        /// <summary>
        /// 重新生成大纲
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackToTemplateSelected(object sender, MouseButtonEventArgs e)
        {
            // Regenerating is refused while a stream is running. Otherwise CreateOutLine runs
            // again with the topic still in the text box and clears the current outline first.
            if (pptOutlineCreating)
            {
                MessageBox.Show("生成中,请稍等...");
                return;
            }
            CreateOutLine(null, null);
        }
        #endregion

        #region 模版的匹配
        private void filtTemplateList_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A blank filter shows the categorized templateOfType view again; searchTemplateDatas
            // keeps its last results but is hidden.
            if ("" == filtTemplateList.Text.Trim())
            {
                this.templateOfType.Visibility = Visibility.Visible;
                this.searchTemplateList.Visibility = Visibility.Collapsed;
            }
            else
            {
                // Each change re-parses the whole PptCommonDate.templateDatas JSON array into
                // models before filtering.
                this.searchTemplateDatas.Clear(); //先进行清空 
                //获取所有模版数
                string responseStr = PptCommonDate.templateDatas;
                //循环加载到集合中
                JArray responseArr = (JArray)JsonConvert.DeserializeObject(responseStr);
                Collection<PptTemplateModel> msg = responseArr.ToObject<Collection<PptTemplateModel>>();
                // Matching is a case-sensitive substring test on fileName using the trimmed
                // filter, so "Plan" matches "Q1 Plan.pptx" but not "plan.pptx".
                List<PptTemplateModel> filtTemplate = msg.Where(m => m.fileName.Contains(filtTemplateList.Text.Trim().ToString())).ToList();
                for (int i = 0; i < filtTemplate.Count; i++)
                {
                    searchTemplateDatas.Add(filtTemplate[i]);
                }
                //隐藏选择过滤 
                this.templateOfType.Visibility = Visibility.Collapsed;
                this.searchTemplateList.Visibility = Visibility.Visible;
                //将集合绑定过滤后的视图用ItemsSource绑定
                beFiltTemplateList.ItemsSource = searchTemplateDatas;
            }
        }
        /// <summary>
        /// 选择模板到大纲编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChoosePPTTemplate(object sender, MouseButtonEventArgs e)
        {
            // Same check as Next, but this version also hides PPTTemplate, moving from the detail
            // view straight to the topic box.
            if (templateId == "")
            {
                MessageBox.Show("请选择模版");
                return;
            }
            this.PPTTemplate.Visibility = Visibility.Collapsed;
            this.pptTemplateList.Visibility = Visibility.Collapsed;
            this.editPptName.Visibility = Visibility.Visible;
            this.PPTOutline.Visibility = Visibility.Collapsed;
            this.PPTResult.Visibility = Visibility.Collapsed;
        }
        private void GoBack(object sender, MouseButtonEventArgs e)
        {
            // Goes through the public Back, so the running-stream check and the outlineResult
            // reset apply.
            Back();
        }
        private void GoBack2(object sender, MouseButtonEventArgs e)
        {
            // Closes only the template detail; the other panels keep their visibility, and
            // selectTemplateModel and templateId stay set.
            this.pptTemplateList.Visibility = Visibility.Visible;
            this.PPTTemplate.Visibility = Visibility.Collapsed;
        }

        #endregion
    }
}
