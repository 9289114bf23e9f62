/*
 * Walks the user through four panels of one control: text entry (preSelect), a streamed outline
 * (PPTOutline), template choice (PPTTemplate) and the finished result in a WebView2 (PPTResult).
 * CreateOutLine sends the typed text to a streaming request, and the chunks come back through
 * NewRequest.PptEvent4 into ReceiveChunk. ReceiveChunk keeps the outline id and appends each line
 * to pptOutlineModelList. ChoosePPTTemplate turns that list back into Markdown and posts it with
 * the id. SelectedTemplate stores the template id, and CreatPptTask then PPTDetails build an
 * encrypted URL and load it in webView. The pptOutlineCreating flag blocks navigation while a
 * stream is running.
 */
using daltelor.Api;
using daltelor.Common;
using daltelor.Models.Ppt;
using daltelor.Utils;
using daltelor.ViewModels.Ppt;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace daltelor.Views.Ppt
{
    /// <summary>
    /// OutlinePpt.xaml 的交互逻辑
    /// </summary>
    public partial class OutlinePpt : UserControl
    {

        /// <summary>
        /// Title of the last non-blank level-1 outline line, set in ChoosePPTTemplate. It is sent
        /// as pptName and passed to WebView2Action for page messages.
        /// </summary>
        private string mainIdea = "";

        /// <summary>
        /// Id that arrives in the "id" chunk of the outline stream. Both editOutline and the final
        /// PPT request need it.
        /// </summary>
        private string outlineId = "";

        /// <summary>
        /// Set by SelectedTemplate. CreatPptTask refuses to continue while it is still empty.
        /// </summary>
        private string templateId = "";

        /// <summary>
        /// Sent as coverLink in PPTDetails.
        /// </summary>
        private String Cover = "";

        /// <summary>
        /// Static, so every instance of the control shares one list. Each constructor call replaces
        /// it with a new empty collection.
        /// </summary>
        public static ObservableCollection<PptOutlineModel> pptOutlineModelList;

        /// <summary>
        /// Results of the template name search, bound to beFiltTemplateList and refilled on every
        /// search keystroke.
        /// </summary>
        public  ObservableCollection<PptTemplateModel> searchTemplateDatas { get; set; } = new ObservableCollection<PptTemplateModel>();

        //是否正在生成ppt大纲
        private bool pptOutlineCreating = false;

        //生成ppt大纲状态
        private Boolean outlineResult = true;
        /// <summary>
        /// The first open window of type MainWindow, looked up once when the control is created. It
        /// is used for loading overlays and for the login and VIP prompts.
        /// </summary>
        MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        public OutlinePpt()
        {
            InitializeComponent();
            // DataContext 就是页面的数据源
            DataContext = new PptDocumentViewModel();
            pptOutlineModelList = new ObservableCollection<PptOutlineModel>();
            // Messages posted by the page shown in webView are handed on to WebView2Action.
            webView.WebMessageReceived += WebView_WebMessageReceived;
            // Streamed outline chunks for this screen arrive through this event, on the delegate
            // registered here.
            NewRequest.PptEvent4 += new NewRequest.PptDelegate(ReceiveChunk);
            this.Loaded += OutlinePpt_Loaded;
        }

        /// <summary>
        /// Every load returns to the text-entry panel with an empty input box. It also clears the
        /// creating flag, so state left from an earlier visit cannot block navigation.
        /// </summary>
        private void OutlinePpt_Loaded(object sender, RoutedEventArgs e)
        {
            text.Text = string.Empty;
            preSelect.Visibility = Visibility.Visible;
            PPTOutline.Visibility = Visibility.Hidden;
            PPTTemplate.Visibility = Visibility.Hidden;
            PPTResult.Visibility = Visibility.Hidden;
            pptOutlineCreating = false;
        }

        /// <summary>
        /// 生成ppt大纲
        /// </summary>
        private async void CreateOutLine(object sender, MouseButtonEventArgs e)
        {
            // The overlay is shown before the checks, so every early return has to close it again.
            _mainWindow.ShowLoading();
            // An empty stored user id means nobody is logged in, so the login dialog opens
            // instead.
            if (UserInfo.GetSettingString("userid") == "")
            {
                _mainWindow.CloseLoading();
                _mainWindow.ClickLogin(null, null);
                return;
            }
            if (text.Text == "")
            {
                _mainWindow.CloseLoading();
                MessageBox.Show("请输入大纲！");
                return;
            }
            JObject param = new JObject();
            param.Add("outlineText", text.Text);
            param.Add("needtree", false);
            // Cleared before the request so that regenerating does not append the new outline to
            // the old one.
            pptOutlineModelList.Clear();
            // The reply arrives in chunks through ReceiveChunk, which closes the loading overlay
            // and shows the outline panel.
            await NewRequestApi.getStreamOutlineByOutline(param, "ppt4");
        }

        private void ReceiveChunk(Newtonsoft.Json.Linq.JObject result)
        {
            // Code 420 is a usage-limit reply. If the message says the uses are used up ("次数已用完")
            // and the user is not VIP, the VIP dialog opens; otherwise the message is shown.
            if (result["code"].ToString() == "420")
            {
                _mainWindow.CloseLoading();
                String message = result["message"].ToString();
                if (message.Contains("次数已用完") && UserInfo.GetSettingString("vipstatus")!="1")
                {
                    _mainWindow.ClickVip(null,null);
                }
                else
                {
                    MessageBox.Show(message);
                }
                pptOutlineCreating = false;
                outlineResult = false;
            }
            else if (result["code"].ToString() == "417")
            {
                String text = "";
                // Code 417 lists the flagged texts in data.illegalTexts, each followed by two
                // spaces. For example, ["a","b"] becomes "a  b  ".
                JArray names = (JArray)result["data"]["illegalTexts"];
                for (int i = 0; i < names.Count; i++)
                {
                    text = text + names[i].ToString() + "  ";
                }
                MessageBox.Show("文本包含敏感词:" + text);
                _mainWindow.CloseLoading();
                pptOutlineCreating = false;
                outlineResult = false;
            }
            else if (result["code"].ToString() != "200")
            {
                _mainWindow.CloseLoading();
                pptOutlineCreating = false;
                outlineResult = false;
                String message = result["message"].ToString();
                MessageBox.Show(message);
                return;
            }
            else
            {
                try
                {
                    // Set on every successful chunk, so navigation stays blocked until a
                    // "terminate" chunk clears it again below.
                    pptOutlineCreating = true;
                    preSelect.Visibility = Visibility.Hidden;
                    PPTOutline.Visibility = Visibility.Visible;
                    PPTTemplate.Visibility = Visibility.Hidden;
                    PPTResult.Visibility = Visibility.Hidden;
                    _mainWindow.CloseLoading();
                    var type = result["type"].ToString();
                    // A chunk of type "id" carries the outline id, "stream" carries one outline
                    // line with its level, and "terminate" ends the stream.
                    if(type=="id")
                    {
                        outlineId = result["data"].ToString();
                    }
                    else if(type=="stream")
                    {
                        var level = result["data"]["level"].ToString();
                        var text = result["data"]["text"].ToString();
                        pptOutlineModelList.Add(new PptOutlineModel(text, level));
                        // Reassigning the same collection is harmless; it binds the list on the
                        // first chunk.
                        PPTOutlineStreamList.ItemsSource = pptOutlineModelList;
                        // Scrolls down by one viewport height, which keeps the newest lines in
                        // view as they arrive.
                        PPTOutlineStreamScrollViewer.ScrollToVerticalOffset(PPTOutlineStreamScrollViewer.ActualHeight + PPTOutlineStreamScrollViewer.VerticalOffset);
                    }
                    else if (type == "terminate")
                    {
                        pptOutlineCreating = false;
                    }
                }catch (Exception ex)
                {
                    _mainWindow.CloseLoading();
                    MessageBox.Show(ex.Message);
                }
            }

        }

        /// <summary>
        /// 重新生成ppt大纲
        /// </summary>
        private void Back(object sender, MouseButtonEventArgs e)
        {
            // Regenerates from the same input text, but not while a stream is still running.
            if (pptOutlineCreating)
            {
                MessageBox.Show("生成中,请稍等...");
                return;
            }
            outlineResult = true;
            CreateOutLine(null, null);
        }

        /// <summary>
        /// 提交生成PPT
        /// </summary>
        private async void CreatPptTask(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Blocks the request while the outline is still streaming, because outlineId or
                // the outline text may not be final yet.
                if (pptOutlineCreating)
                {
                    MessageBox.Show("生成中,请稍等...");
                    return;
                }
                _mainWindow.ShowWebView2Loading();
                if (UserInfo.GetSettingString("userid") == "")
                {
                    _mainWindow.CloseWebView2Loading();
                    _mainWindow.ClickLogin(null, null);
                    return;
                }
                if (templateId == "")
                {
                    _mainWindow.CloseWebView2Loading();
                    MessageBox.Show("请选择模版");
                    return;
                }
                // For a non-VIP user the rights are refreshed from the server and saved first, so
                // the vipStatus that PPTDetails puts in the URL is current.
                if (UserInfo.GetSettingString("vipstatus") != "1")
                {
                    //刷新用户权益
                    JObject resultDatas = await NewRequestApi.GetUserRight(new JObject());
                    if (resultDatas != null)
                    {
                        //保存用户信息到本地
                        UserInfo.UpdateSettingString("userid",resultDatas["userid"].ToString());
                        UserInfo.UpdateSettingString("vipendtime", resultDatas["vipendtime"].ToString());
                        UserInfo.UpdateSettingString("vipstatus", resultDatas["vipstatus"].ToString());
                    }
                }
                PPTDetails();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 跳转上一页编辑大纲
        /// </summary>
        private void BackToPPTOutLine(object sender, MouseButtonEventArgs e)
        {
            // Returns to the outline panel. The list keeps whatever the user already edited.
            preSelect.Visibility = Visibility.Hidden;
            PPTOutline.Visibility = Visibility.Visible;
            PPTTemplate.Visibility = Visibility.Hidden;
            PPTResult.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// 跳转下一页选择模版
        /// </summary>
        private async void ChoosePPTTemplate(object sender, MouseButtonEventArgs e)
        {
            if (pptOutlineCreating)
            {
                MessageBox.Show("生成中,请稍等...");
                return;
            }
            // Rebuilds Markdown from the list. Level 1 gets "# ", level 2 "## ", level 3 "### ",
            // level 4 "- " and level 5 a single space. Each levelN flag records whether the latest
            // line at that level had text, and a deeper line is written only while all its
            // ancestor flags are true. For example, [1 "Title", 2 "Intro", 4 "Point"] gives "#
            // Title\n## Intro\n- Point\n", because level3 starts out true.
            string markDownStr = "";
            bool level1 = true;
            bool level2 = true;
            bool level3 = true;
            bool level4 = true;
            bool isNull = true;
            foreach (PptOutlineModel pptOutlineModel in pptOutlineModelList)
            {
                // Comparing the level through ToString accepts it whether the model stores it as a
                // number or as text.
                switch (pptOutlineModel.level.ToString())
                {
                    case "1":
                        level1 = true;
                        if (pptOutlineModel.title.Trim().Length > 0)
                        {
                            markDownStr += "# " + pptOutlineModel.title + "\n";
                            mainIdea = pptOutlineModel.title;
                        }
                        else
                        {
                            // A blank line at level 1, 2 or 3 clears isNull, which stops the whole
                            // submission. A blank level-4 line only drops its level-5 children,
                            // and a blank level-5 line is simply skipped.
                            level1 = false;
                            isNull = false;
                        }
                        break;
                    case "2":
                        level2 = true;
                        if (level1)
                        {
                            if (pptOutlineModel.title.Trim().Length > 0)
                            {
                                markDownStr += "## " + pptOutlineModel.title + "\n";
                            }
                            else
                            {
                                level2 = false;
                                isNull = false;
                            }
                        }
                        break;
                    case "3":
                        level3 = true;
                        if (level1 && level2)
                        {
                            if (pptOutlineModel.title.Trim().Length > 0)
                            {
                                markDownStr += "### " + pptOutlineModel.title + "\n";
                            }
                            else
                            {
                                level3 = false;
                                isNull = false;
                            }
                        }
                        break;
                    case "4":
                        level4 = true;
                        if (level1 && level2 && level3)
                        {
                            if (pptOutlineModel.title.Trim().Length > 0)
                            {
                                markDownStr += "- " + pptOutlineModel.title + "\n";
                            }
                            else
                            {
                                level4 = false;
                            }
                        }
                        break;
                    case "5":
                        if (level1 && level2 && level3 && level4)
                        {
                            if (pptOutlineModel.title.Trim().Length > 0)
                            {
                                markDownStr += " " + pptOutlineModel.title + "\n";
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            if (!isNull)
            {
                MessageBox.Show("大纲节点不能为空");
                return;
            }
            _mainWindow.ShowLoading();
            JObject param = new JObject();
            param.Add("markDownStr", markDownStr);
            param.Add("outlineId", outlineId);

            // Posts the edited Markdown against the outline id from the stream. Codes 420 and 417
            // are handled as in ReceiveChunk, and every other code moves on to the template panel.
            JObject result = await NewRequestApi.editOutline(param);

            if (result["code"].ToString() == "420")
            {
                _mainWindow.CloseLoading();
                String message = result["message"].ToString();
                if (message.Contains("次数已用完")&&UserInfo.GetSettingString("vipstatus")!="1")
                {
                    _mainWindow.ClickVip(null, null);
                }
                else
                {
                    MessageBox.Show(message);
                }
                return;
            }
            else if (result["code"].ToString() == "417")
            {
                String text = "";
                JArray names = (JArray)result["data"]["illegalTexts"];
                for (int i = 0; i < names.Count; i++)
                {
                    text = text + names[i].ToString() + "  ";
                }
                MessageBox.Show("文本包含敏感词:" + text);
                _mainWindow.CloseLoading();
                return;
            }
            else
            {
                preSelect.Visibility = Visibility.Hidden;
                PPTOutline.Visibility = Visibility.Hidden;
                PPTTemplate.Visibility = Visibility.Visible;
                PPTResult.Visibility = Visibility.Hidden;
                _mainWindow.CloseLoading();
            }
        }

        private void SelectedTemplate(object sender, RoutedEventArgs e)
        {
            // The clicked element's DataContext is the template item it is bound to. Its id is
            // what PPTDetails sends.
            var selectedTemplate = (sender as FrameworkElement).DataContext as PptTemplateModel;
            templateId = selectedTemplate.id;
        }

        /// <summary>
        /// 跳转上一个页面
        /// </summary>
        public void Back()
        {
            // Goes back to text entry, but not while a stream is running. GoBack uses this as
            // well.
            if (pptOutlineCreating)
            {
                MessageBox.Show("生成中,请稍等...");
                return;
            }
            preSelect.Visibility = Visibility.Visible;
            PPTOutline.Visibility = Visibility.Hidden;
            PPTTemplate.Visibility = Visibility.Hidden;
            PPTResult.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// 生成PPT
        /// </summary>
        private void PPTDetails()
        {
            try
            {
                // The request body carries outlineId, the cover link, templateId and mainIdea as
                // pptName. It is wrapped by NewParam.requestParam under "pptTaskStream".
                JObject biz = new JObject();
                biz.Add("outlineId", outlineId);
                biz.Add("coverLink", Cover);
                biz.Add("templateId", templateId);
                biz.Add("pptName", mainIdea);
                JObject jsonText = NewParam.requestParam("pptTaskStream", biz, "0");
                // The timestamp is read once so that the same value goes into the encryption and
                // into the t query parameter.
                var time = APP.TimeStamp;
                string dataString = AES256Util.EncryptWithAES("15053", APP.AppId, time, jsonText.ToString());
                // The encrypted text is URL-encoded in UTF-8 so that characters reserved in query
                // strings arrive unchanged.
                var enString = System.Web.HttpUtility.UrlEncode(dataString, System.Text.Encoding.UTF8);
                var url = APP.PptWebUrl;
                var param = "?newUserinfo=" + enString;
                var appid = "&appid=" + APP.AppId;
                var platform = "&platform=win";
                var vipStatus = "&vipStatus=" + UserInfo.GetSettingString("vipstatus");
                var type = "&type=0";
                var t = "&t=" + time;
                // The URL has the form
                // PptWebUrl?newUserinfo=…&appid=…&platform=win&vipStatus=…&type=0&t=….
                string newUrl = url + param + appid + platform + vipStatus + type + t;
                Console.WriteLine("url：" + url);
                // CoreWebView2 is initialised from the Source set in the XAML; it stays null only
                // when the WebView2 runtime is missing, so an exception here offers a download.
                webView.CoreWebView2.Navigate(newUrl);
                // The result panel is shown once navigation has been started, and the page then
                // loads inside webView.
                preSelect.Visibility = Visibility.Hidden;
                PPTOutline.Visibility = Visibility.Hidden;
                PPTTemplate.Visibility = Visibility.Hidden;
                PPTResult.Visibility = Visibility.Visible;
            }
            catch (Exception ex)
            {
                _mainWindow.CloseWebView2Loading();
                // Only a missing runtime leaves CoreWebView2 null; any other error is shown as it is.
                if (webView.CoreWebView2 != null)
                {
                    MessageBox.Show(ex.Message);
                    return;
                }
                // Choosing OK downloads the runtime installer from APP.WebViewRuntimeUrl.
                MessageBoxResult result = MessageBox.Show("WebView缺少运行时环境，去下载MicrosoftEdgeWebview2Setup.exe安装文件", "提示", MessageBoxButton.OKCancel);
                if (result == MessageBoxResult.OK)
                {
                    Download.DownloadWebViewRuntime(APP.WebViewRuntimeUrl);
                }
            }
        }

        private void WebView_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            // The message text is passed on with the current mainIdea and the value 3 to
            // WebView2Action.action.
            string text = e.TryGetWebMessageAsString();
            WebView2Action.action(text, mainIdea, 3);
        }

        /// <summary>
        /// 清除文本
        /// </summary>
        private void ClearText(object sender, MouseButtonEventArgs e)
        {
            // The input is cleared only after the user confirms with Yes.
            MessageBoxResult result = MessageBox.Show("是否确定清除文本？", APP.AppName, MessageBoxButton.YesNo);
            switch (result)
            {
                case MessageBoxResult.Yes:
                    text.Text = "";
                    break;
                case MessageBoxResult.No:
                    break;
            }
        }


        private void text_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Shows the character count, taken as string length, as the user types.
            textLength.Text = text.Text.Length.ToString();
        }

        private void filtTemplateList_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A blank search box brings back the category view and hides the search results.
            if ("" == filtTemplateList.Text.Trim())
            {
                templateOfType.Visibility = Visibility.Visible;
                searchTemplateList.Visibility = Visibility.Hidden;
                return;
            }
            searchTemplateDatas.Clear();
            string templateDatas = PptCommonDate.templateDatas;
            // The full template JSON in PptCommonDate.templateDatas is parsed again on every
            // keystroke. Templates are kept whose fileName contains the trimmed query, with
            // case-sensitive ordinal matching, so "plan" matches "Project plan" but not "Plan".
            JArray jArray = (JArray)JsonConvert.DeserializeObject(templateDatas);
            var  dataList = ((JToken)jArray).ToObject<Collection<PptTemplateModel>>();
            var select = dataList.Where(a => a.fileName.Contains(filtTemplateList.Text.Trim().ToString())).ToList();
            for (int i = 0; i < select.Count; i++)
            {
                searchTemplateDatas.Add(select[i]);
            }
            templateOfType.Visibility = Visibility.Hidden;
            searchTemplateList.Visibility = Visibility.Visible;
            beFiltTemplateList.ItemsSource = searchTemplateDatas;
        }

        /// <summary>
        /// Same check and panel switch as Back().
        /// </summary>
        private void GoBack(object sender, MouseButtonEventArgs e)
        {
            Back();

        }
    }
}
