/*
 * Turns a pasted long text into a presentation in four panels (input, outline, template, result),
 * shown one at a time through their Visibility. CreateOutLine starts a streamed outline request
 * whose chunks arrive in ReceiveChunk; these fill the shared outline list and record outlineId.
 * ChoosePPTTemplate rebuilds the edited outline as markdown and saves it under that id. Once a
 * template is picked, CreatPptTask and PPTDetails open the generation page in the WebView. The
 * pptOutlineCreating flag blocks navigation while chunks are still streaming, and outlineId,
 * templateId and mainIdea carry state from one step to the next.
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
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace daltelor.Views.Ppt
{
    public partial class TextPpt : UserControl
    {
        /// <summary>
        /// Static, so every instance shares this one list; each constructor replaces it with a new,
        /// empty collection.
        /// </summary>
        public static ObservableCollection<PptOutlineModel> pptOutlineModelList;
        /// <summary>
        /// Holds the filtered templates that filtTemplateList_TextChanged shows in
        /// beFiltTemplateList; it is cleared and refilled on each non-blank search.
        /// </summary>
        public ObservableCollection<PptTemplateModel> searchTemplateDatas { set; get; } = new ObservableCollection<PptTemplateModel>();

        /// <summary>
        /// Set from the last non-empty level-1 title in ChoosePPTTemplate, then sent as pptName and
        /// passed to the web bridge.
        /// </summary>
        private String mainIdea = "";
        /// <summary>
        /// Filled by the "id" chunk of the outline stream; editOutline and the generation page both
        /// need it.
        /// </summary>
        private String outlineId = "";
        /// <summary>
        /// Empty until SelectedTemplate runs; CreatPptTask refuses to continue while it is empty.
        /// </summary>
        private String templateId = "";
        private String Cover = "";
        private Boolean pptOutlineCreating = false;//大纲生成中
        private Boolean outlineResult = true;//是否直接生成大纲
        /// <summary>
        /// Found once, when the control is created, by searching the application's open windows;
        /// every loading overlay and dialog below goes through it.
        /// </summary>
        private MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

        public TextPpt()
        {
            this.InitializeComponent();
            this.DataContext = new PptDocumentViewModel();
            pptOutlineModelList = new ObservableCollection<PptOutlineModel>();
            //webView加载完成后事件
            webView.WebMessageReceived += WebView_WebMessageReceived;
            // This subscribes to a static event. Streamed outline chunks for "ppt3" arrive in
            // ReceiveChunk for as long as this instance stays subscribed.
            NewRequest.PptEvent3 += ReceiveChunk;
            Loaded += TextPpt_Loaded;
        }

        /// <summary>
        /// Runs on each Loaded event, so showing the control again clears the text and returns to
        /// the input panel. The outline list and ids are left as they were.
        /// </summary>
        private void TextPpt_Loaded(object sender, RoutedEventArgs e)
        {
            text.Text = string.Empty;
            preSelect.Visibility = Visibility.Visible;//选择大纲类型
            PPTOutline.Visibility = Visibility.Hidden;
            PPTTemplate.Visibility = Visibility.Hidden;
            PPTResult.Visibility = Visibility.Hidden;
            pptOutlineCreating = false;
        }

        #region 请求大纲
        /// <summary>
        /// 请求大纲
        /// </summary>
        private async void CreateOutLine(object sender, MouseButtonEventArgs e)
        {
            // Every early return below closes the loading overlay first. On success it stays open
            // until the first streamed chunk reaches ReceiveChunk.
            _mainWindow.ShowLoading();
            // An empty stored user id means the user is not logged in, so the login dialog opens
            // instead of sending the request.
            if (UserInfo.GetSettingString("userid") == "")
            {
                _mainWindow.CloseLoading();
                _mainWindow.ClickLogin(null, null);
                return;
            }
            if (text.Text == "")
            {
                _mainWindow.CloseLoading();
                MessageBox.Show("请输入长文本！");
                return;
            }
            JObject param = new JObject
                {
                    { "longText", text.Text},
                    {"needtree",false }
                };
            // The list is cleared before the request, so regenerating replaces the outline rather
            // than appending to it.
            pptOutlineModelList.Clear();
            await NewRequestApi.getStreamOutlineByLongText(param, "ppt3");
        }

        /// <summary>
        /// 请求大纲具体实现
        /// </summary>
        private void ReceiveChunk(JObject result)
        {
            // Code 420 ends the stream. When the message contains the quota phrase and vipstatus
            // is not "1", the VIP dialog opens; otherwise the message is shown.
            if (result["code"].ToString() == "420")
            {
                _mainWindow.CloseLoading();
                String tips = result["message"].ToString();
                if (tips.Contains("次数已用完") && UserInfo.GetSettingString("vipstatus") != "1")
                {
                    _mainWindow.ClickVip(null, null);
                }
                else
                {
                    MessageBox.Show(tips);
                }
                pptOutlineCreating = false;
                outlineResult = false;
                return;
            }
            // Code 417 carries the rejected fragments in data.illegalTexts, joined with two spaces
            // each. For example, ["a","b"] gives "a  b  ".
            if (result["code"].ToString() == "417")
            {
                String tips = "";
                JArray datas = (JArray)result["data"]["illegalTexts"];
                for (int i = 0; i < datas.Count; i++)
                {
                    tips += datas[i].ToString() + "  ";
                }
                MessageBox.Show("文本包含敏感词:" + tips);
                _mainWindow.CloseLoading();
                pptOutlineCreating = false;
                outlineResult = false;
                return;
            }
            // Any other non-200 code also ends generation and shows the server message.
            if (result["code"].ToString() != "200")
            {
                _mainWindow.CloseLoading();
                pptOutlineCreating = false;
                outlineResult = false;
                String tips = result["message"].ToString();
                MessageBox.Show(tips);
                return;
            }
            else
            {
                try
                {
                    // Set on every successful chunk, before the type is checked, so only a later
                    // "terminate" chunk can clear it. The panel switch and closing the overlay
                    // also repeat on every chunk.
                    pptOutlineCreating = true;
                    preSelect.Visibility = Visibility.Hidden;
                    PPTOutline.Visibility = Visibility.Visible;
                    PPTTemplate.Visibility = Visibility.Hidden;
                    PPTResult.Visibility = Visibility.Hidden;
                    _mainWindow.CloseLoading();
                    String type = result["type"].ToString();
                    if (type == "id")
                    {
                        // The "id" chunk carries the outline id as the whole data value, not as an
                        // object.
                        outlineId = result["data"].ToString();
                    }
                    else if (type == "stream")
                    {
                        // A "stream" chunk carries one outline node: its level and its text.
                        String level = result["data"]["level"].ToString();
                        String outline = result["data"]["text"].ToString();
                        pptOutlineModelList.Add(new PptOutlineModel(outline, level));
                        // Reassigning the same collection is harmless; the list updates through
                        // ObservableCollection either way.
                        PPTOutlineStreamList.ItemsSource = pptOutlineModelList;
                        // Moves the view down by one viewport height from where it is. At offset
                        // 200 with a height of 300, it scrolls to 500, which follows new nodes as
                        // they arrive.
                        PPTOutlineStreamScrollViewer.ScrollToVerticalOffset(PPTOutlineStreamScrollViewer.ActualHeight + PPTOutlineStreamScrollViewer.VerticalOffset);
                    }
                    else if (type == "terminate")
                    {
                        pptOutlineCreating = false;
                    }
                }
                catch (Exception ex)
                {
                    _mainWindow.CloseLoading();
                    MessageBox.Show(ex.Message);
                    return;
                }
            }
        }

        /// <summary>
        /// 返回重新生成
        /// </summary>
        private void Back(object sender, MouseButtonEventArgs e)
        {
            // This overload is the regenerate button; it reruns CreateOutLine with the same text,
            // but only after the current stream has finished.
            if (pptOutlineCreating)
            {
                MessageBox.Show("生成中,请稍等...");
            }
            else
            {
                outlineResult = true;
                CreateOutLine(null, null);
            }
        }

        private async void CreatPptTask(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Generation is blocked while outline chunks are still arriving.
                if (pptOutlineCreating)
                {
                    MessageBox.Show("生成中,请稍等...");
                }
                else
                {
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

                    // For users who are not VIP, rights are refreshed first, because PPTDetails
                    // writes vipstatus into the page URL. A null reply keeps the stored values.
                    if (UserInfo.GetSettingString("vipstatus") != "1")
                    {
                        JObject resultDatas = await NewRequestApi.GetUserRight(new JObject());
                        if (resultDatas != null)
                        {
                            UserInfo.UpdateSettingString("userid", resultDatas["userid"].ToString());
                            UserInfo.UpdateSettingString("vipendtime", resultDatas["vipendtime"].ToString());
                            UserInfo.UpdateSettingString("vipstatus", resultDatas["vipstatus"].ToString());
                        }
                    }
                    PPTDetails();

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Returns from the template panel to the outline panel without touching the outline data.
        /// </summary>
        private void BackToPPTOutLine(object sender, MouseButtonEventArgs e)
        {
            preSelect.Visibility = Visibility.Hidden;
            PPTOutline.Visibility = Visibility.Visible;
            PPTTemplate.Visibility = Visibility.Hidden;
            PPTResult.Visibility = Visibility.Hidden;
        }

        private async void ChoosePPTTemplate(object sender, MouseButtonEventArgs e)
        {
            if (pptOutlineCreating)
            {
                MessageBox.Show("生成中,请稍等...");
                return;
            }
            // Each flag below records whether the most recent node of that level had a title.
            // Deeper nodes are written only while all shallower flags are true, and each flag
            // resets when the next node of its own level arrives.
            String markDownStr = ""; //编辑保存大纲后的markdown
            bool level1 = true;
            bool level2 = true;
            bool level3 = true;
            bool level4 = true;
            bool isNull = true;//标题是否为空
            foreach (PptOutlineModel pptOutline in pptOutlineModelList)
            {
                // Levels 1–4 become "#", "##", "###" and "- " lines, and level 5 becomes a line
                // with one leading space. For 1:"Intro", 2:"A", 3:"a1", 4:"", 5:"x" the result is
                // "# Intro\n## A\n### a1\n". The empty level 4 drops "x" without raising the
                // empty-node error.
                switch (pptOutline.level.ToString())
                {
                    case "1":
                        level1 = true;
                        if (pptOutline.title.Trim().Length > 0)//只显示不为空的标题内容
                        {
                            markDownStr += "# " + pptOutline.title + "\n";
                            mainIdea = pptOutline.title;
                            break;
                        }
                        else
                        {
                            // An empty level-1, level-2 or level-3 title clears isNull, and the
                            // save is refused after the loop.
                            level1 = false;
                            isNull = false;
                            break;
                        }
                    case "2":
                        level2 = true;
                        if (level1)
                        {
                            if (pptOutline.title.Trim().Length > 0)
                            {
                                markDownStr += "## " + pptOutline.title + "\n";
                                break;
                            }
                            else
                            {
                                level2 = false;
                                isNull = false;
                                break;
                            }
                        }
                        else
                        {
                            break;
                        }
                    case "3":
                        level3 = true;
                        if (level1 & level2)//除去一级，二级标题都不为空，才添加三级标题
                        {
                            if (pptOutline.title.Trim().Length > 0)
                            {
                                markDownStr += "### " + pptOutline.title + "\n";
                                break;
                            }
                            else
                            {
                                level3 = false;
                                isNull = false;
                                break;
                            }
                        }
                        else
                        {
                            break;
                        }
                    case "4":
                        level4 = true;
                        if (level1 & level2 & level3)//除去一二三级，剩余标题都不为空，才添加四级标题
                        {
                            if (pptOutline.title.Trim().Length > 0)
                            {
                                markDownStr += "- " + pptOutline.title + "\n";
                                break;
                            }
                            else
                            {
                                // An empty level-4 title only suppresses the level-5 nodes that
                                // follow it; it does not count as an empty node.
                                level4 = false;
                                break;
                            }
                        }
                        else
                        {
                            break;
                        }
                    case "5":
                        if ((level1 & level2) & level3 & level4)//只添加标题
                        {
                            if (pptOutline.title.Trim().Length > 0)
                            {
                                markDownStr += " " + pptOutline.title + "\n";
                                break;
                            }
                            break;
                        }
                        break;
                }
            }

            if (!isNull)
            {
                MessageBox.Show("大纲节点不能为空");
                return;
            }
            _mainWindow.ShowLoading();
            JObject param = new JObject
                {
                    { "markDownStr", markDownStr },
                    { "outlineId", outlineId }
                };
            // The edited markdown is saved under the outlineId from the stream.
            JObject result = await NewRequestApi.editOutline(param);
            // The 420 and 417 handling mirrors ReceiveChunk, but the generating flags are not
            // touched.
            if (result["code"].ToString() == "420")
            {
                _mainWindow.CloseLoading();
                String tips = result["message"].ToString();
                if (tips.Contains("次数已用完") && UserInfo.GetSettingString("vipstatus") != "1")
                {
                    _mainWindow.ClickVip(null, null);
                }
                else
                {
                    MessageBox.Show(tips);
                }
                return;
            }
            if (result["code"].ToString() == "417")
            {
                String tips = "";
                JArray datas = (JArray)result["data"]["illegalTexts"];
                for (int i = 0; i < datas.Count; i++)
                {
                    tips += datas[i].ToString() + "  ";
                }
                MessageBox.Show("文本包含敏感词:" + tips);
                _mainWindow.CloseLoading();
                return;
            }
            // Any reply code other than 420 or 417 moves on to the template panel.
            preSelect.Visibility = Visibility.Hidden;
            PPTOutline.Visibility = Visibility.Hidden;
            PPTTemplate.Visibility = Visibility.Visible;
            PPTResult.Visibility = Visibility.Hidden;
            _mainWindow.CloseLoading();

        }

        #endregion

        #region 模板
        private void SelectedTemplate(object sender, RoutedEventArgs e)
        {
            // The clicked element's DataContext is the template item bound to it; its id becomes
            // templateId.
            PptTemplateModel pptTemplate = (sender as FrameworkElement).DataContext as PptTemplateModel;
            templateId = pptTemplate.id;
        }
        #endregion

        #region PPT进度
        /// <summary>
        /// The public overload, also called by GoBack, returns to the input panel without clearing
        /// the text, unless an outline is still streaming.
        /// </summary>
        public void Back()
        {
            if (pptOutlineCreating)
            {
                MessageBox.Show("生成中,请稍等...");
            }
            else
            {
                // 返回到  输入 或者  选择  清空长文本
                preSelect.Visibility = Visibility.Visible;
                PPTOutline.Visibility = Visibility.Hidden;
                PPTTemplate.Visibility = Visibility.Hidden;
                PPTResult.Visibility = Visibility.Hidden;
            }
        }

        private void PPTDetails()
        {
            try
            {
                JObject tempjsons = new JObject
                    {
                        {"outlineId", outlineId},
                        {"coverLink",Cover },
                        {"templateId",templateId },
                        {"pptName", mainIdea}
                    };
                // The task parameters are wrapped into a request body and then encrypted together
                // with APP.AppId and a fresh timestamp. The same timestamp is sent again as the t
                // query parameter.
                JObject nobody = NewParam.requestParam("pptTaskStream", tempjsons, "0");
                String timesStamp = APP.TimeStamp;
                String aes = AES256Util.EncryptWithAES("15053", APP.AppId, timesStamp, nobody.ToString());
                // The encrypted string is URL-encoded as UTF-8 so that any characters with a
                // special meaning in a query string reach the page intact.
                String newUserinfo = HttpUtility.UrlEncode(aes, System.Text.Encoding.UTF8);
                string pageUrl = APP.PptWebUrl;//PPTtask页面地址
                string userinfo = "?newUserinfo=" + newUserinfo;
                string appId = "&appid=" + APP.AppId;
                string platform = "&platform=win";
                string vipStatus = "&vipStatus=" + UserInfo.GetSettingString("vipstatus");
                string typeStr = "&type=" + 0;
                string t = "&t=" + timesStamp;
                String url = pageUrl + userinfo + appId + platform + vipStatus + typeStr + t;
                Console.WriteLine("url：" + pageUrl);
                // When the runtime is missing, CoreWebView2 is null and this call throws, which
                // the catch below handles.
                webView.CoreWebView2.Navigate(url);
                preSelect.Visibility = Visibility.Hidden;
                PPTOutline.Visibility = Visibility.Hidden;
                PPTTemplate.Visibility = Visibility.Hidden;
                PPTResult.Visibility = Visibility.Visible;
            }
            catch (Exception ex)
            {
                // The WebView overlay opened in CreatPptTask is closed here only on failure.
                _mainWindow.CloseWebView2Loading();
                // Only a missing runtime leaves CoreWebView2 null; any other error is shown as it is.
                if (webView.CoreWebView2 != null)
                {
                    MessageBox.Show(ex.Message);
                    return;
                }
                MessageBoxResult msgResult = MessageBox.Show("WebView缺少运行时环境，去下载MicrosoftEdgeWebview2Setup.exe安装文件", "提示", MessageBoxButton.OK);
                if (msgResult == MessageBoxResult.OK)
                {
                    Download.DownloadWebViewRuntime(APP.WebViewRuntimeUrl);
                }
            }
        }

        /// <summary>
        ///  ppt生成结果，点击返回刷新
        /// </summary>
        private void WebView_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            // The page's message string and mainIdea are handed to WebView2Action along with the
            // constant 2.
            string msg = e.TryGetWebMessageAsString();
            // Jsbridge事件封装
            WebView2Action.action(msg, mainIdea, 2);
        }
        #endregion

        private void ClearText(object sender, MouseButtonEventArgs e)
        {
            // The text is cleared only after the user confirms with Yes.
            MessageBoxResult msgResult = MessageBox.Show("是否确定清除文本？", APP.AppName, MessageBoxButton.YesNo);
            if (msgResult == MessageBoxResult.Yes)
            {
                text.Text = "";
            }

        }

        private void text_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Shows the character count, using string.Length in UTF-16 code units.
            textLength.Text = text.Text.Length.ToString();
        }

        #region 文本输入搜索
        private void filtTemplateList_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A blank or whitespace-only query shows the category view again and hides the search
            // results.
            if ("" == filtTemplateList.Text.Trim()) {
                templateOfType.Visibility = Visibility.Visible;
                searchTemplateList.Visibility = Visibility.Hidden;
            } else {
                searchTemplateDatas.Clear();
                // The full template list is parsed again from the cached JSON string on every
                // keystroke.
                String searchTemplateDataJosnString = PptCommonDate.templateDatas;
                JArray array = (JArray)JsonConvert.DeserializeObject(searchTemplateDataJosnString);
                Collection<PptTemplateModel> templates = array.ToObject<Collection<PptTemplateModel>>();
                // Matching is a case-sensitive substring test on fileName with the trimmed query;
                // for example, "Blue" matches "Blue Tech" but not "blue tech".
                List<PptTemplateModel> selects = templates.Where(a => a.fileName.Contains(filtTemplateList.Text.Trim().ToString())).ToList();
                for (int i = 0; i < selects.Count; i++)
                {
                    searchTemplateDatas.Add(selects[i]);
                }
                templateOfType.Visibility = Visibility.Hidden;
                searchTemplateList.Visibility = Visibility.Visible;
                beFiltTemplateList.ItemsSource = searchTemplateDatas;
            }
            
            
        }
        #endregion

        /// <summary>
        /// Delegates to the public Back, so the "still generating" check applies here too.
        /// </summary>
        private void GoBack(object sender, MouseButtonEventArgs e)
        {
            Back();
        }
    }
}
