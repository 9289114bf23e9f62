/*
 * Walks the user through four panels (topic entry, a streamed outline, template choice and a
 * WebView2 result page) by switching the Visibility of PPTCreate, PPTOutline, PPTTemplate and
 * PPTResult. CreateOutLine sends the topic, language and length to NewRequestApi.getStreamOutline.
 * Each reply message reaches ReceiveChunk through NewRequest.PptEvent1, which stores the outline
 * id and appends items to pptOutlineModelList. While those stream messages arrive,
 * pptOutlineCreating is set, and ReCreatePPT, ChoosePPTTemplate and Back refuse to act.
 * ChoosePPTTemplate sends the list back as Markdown; after a template is picked, CreatPptTask and
 * PPTDetails load an encrypted task URL into the web view, whose messages go to
 * WebView2Action.action.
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
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Button = System.Windows.Controls.Button;
using MessageBox = System.Windows.MessageBox;

namespace daltelor.Views.Ppt;

public partial class SubjectPpt : UserControl
{
    /// <summary>
    /// Outline items in arrival order. ReceiveChunk fills it, PPTOutlineStreamList displays it, and
    /// ChoosePPTTemplate reads it to build the Markdown it sends back; CreateOutLine clears it
    /// before each new request.
    /// </summary>
    private ObservableCollection<PptOutlineModel> pptOutlineModelList = null;
    /// <summary>
    /// Found once at construction by scanning the application's open windows, so it is null if no
    /// MainWindow exists yet; every loading, login and VIP call below goes through it.
    /// </summary>
    private MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
    /// <summary>
    /// Empty until SelectedTemplate sets it; CreatPptTask stops with a prompt while it is still
    /// empty.
    /// </summary>
    private string templateId = "";
    private string mainIdea = "";
    /// <summary>
    /// Static, so every instance shares it. CreateOutLine sets it from the topic box, and it is
    /// sent as the PPT task name and passed to WebView2Action.action.
    /// </summary>
    public static string pptName = "";
    /// <summary>
    /// Filled from a stream message of type "id"; both editOutline and the PPT task refer to the
    /// outline by this value.
    /// </summary>
    private string outlineId = "";
    private string cover = "";
    /// <summary>
    /// True while outline stream messages are arriving; only a "terminate" message or an error code
    /// clears it.
    /// </summary>
    private bool pptOutlineCreating = false;
    public ObservableCollection<PptTemplateModel> searchTemplateDatas { get; set; } = new ObservableCollection<PptTemplateModel>();
    private bool outlineResult = true;
    /// <summary>
    /// Request codes that LanguageChanged and PagesChanged overwrite; these defaults are sent if
    /// the user never touches the combo boxes.
    /// </summary>
    private string language = "zh_hans";
    private string sheet = "standard";
    /// <summary>
    /// Mirrors presenterText on every keystroke and is sent as "reporter" in the PPT task.
    /// </summary>
    private string reporter = "";

    public SubjectPpt()
    {
        InitializeComponent();
        // XAML bindings resolve against this view model, not against this control; the search list
        // is therefore bound in code at the end of filtTemplateList_TextChanged.
        DataContext = new CommonViewModel();
        // 初始化pptOutlineModelList集合
        pptOutlineModelList = new ObservableCollection<PptOutlineModel>();
        // 监听webView的WebMessageReceived事件
        webView.WebMessageReceived += WebView_WebMessageReceived;
        // 添加loaded事件监听器
        Loaded += WorkSpace_Loaded;
        // Outline results arrive through this static event rather than as the return value of
        // getStreamOutline; ReceiveChunk is called once per message.
        NewRequest.PptEvent1 += new NewRequest.PptDelegate(ReceiveChunk);
    }

    /// <summary>
    /// Runs on every load, so coming back to this view always starts at topic entry with the busy
    /// flag cleared.
    /// </summary>
    private void WorkSpace_Loaded(object sender, RoutedEventArgs e)
    {

        PPTCreate.Visibility = Visibility.Visible;
        PPTOutline.Visibility = Visibility.Hidden;
        PPTTemplate.Visibility = Visibility.Hidden;
        PPTResult.Visibility = Visibility.Hidden;
        pptOutlineCreating = false;
    }
    private void SelecteSampleTitle(object sender, RoutedEventArgs e)
    {
        // The clicked sample's DataContext is taken as the topic text; a DataContext that is not a
        // string yields null.
        text.Text = (sender as FrameworkElement).DataContext as string;
    }
    public async void CreateOutLine(object sender, MouseButtonEventArgs e)
    {
        // The overlay is shown before any check, so each early return below must close it again.
        _mainWindow.ShowLoading();
        if (UserInfo.GetSettingString("userid") == "")
        {
            _mainWindow.CloseLoading();
            _mainWindow.ClickLogin(null, null);
            return;
        }

        if (text.Text.Trim() == "")
        {
            _mainWindow.CloseLoading();
            MessageBox.Show("请输入PPT主题！");
            return;
        }
        // The name keeps surrounding spaces, although the emptiness check above trims them.
        pptName = text.Text;
        // Only the topic, language and sheet vary; the other fields are sent with fixed values.
        JObject param = new JObject();
        param.Add("coverLink", "");
        param.Add("isDemo", false);
        param.Add("mainIdea", text.Text);
        param.Add("outlineId", "");
        param.Add("recordId", 0);
        param.Add("templateId", 0);
        param.Add("language", language);
        param.Add("sheet", sheet);
        param.Add("needtree", false);
		// Cleared before the request so items of the new stream are not appended after those of an
		// earlier one.
		pptOutlineModelList.Clear();
        await NewRequestApi.getStreamOutline(param, "ppt1");
    }
    private void ReceiveChunk(JObject result)
    {
        // Dispatches on "code": "420" is a usage limit, "417" a sensitive-word rejection, any
        // other code except "200" a plain error, and "200" carries a "type" to act on.
        if (result["code"].ToString() == "420")
        {
            _mainWindow.CloseLoading();
            string message = result["message"].ToString();
            // Only a message containing "次数已用完" from a non-VIP user opens the VIP page and clears
            // the flags; any other 420 message is shown and the method returns, leaving both flags
            // as they were.
            if(message.Contains("次数已用完") && UserInfo.GetSettingString("vipstatus") != "1"){
                _mainWindow.ClickVip(null,null);
            }else{
                MessageBox.Show(message);
                return ;
            }
          
            pptOutlineCreating = false;
            outlineResult = false;
           
        }else if (result["code"].ToString() == "417")
        {
		    string text = "";
            // Joins each flagged text with two trailing spaces, e.g. ["a","b"] gives "a  b  ".
            JArray array = (JArray)result["data"]["illegalTexts"];
            for (int i = 0; i < array.Count; i++)
            {
                text += array[i].ToString() + "  ";
            }
            MessageBox.Show("文本包含敏感词:" + text);
			_mainWindow.CloseLoading();
			pptOutlineCreating = false;
            outlineResult = false;
        	
        }
        else if(result["code"].ToString() != "200"){
            _mainWindow.CloseLoading();
            string message = result["message"].ToString();
            pptOutlineCreating = false;
            outlineResult = false;
            MessageBox.Show(message);
        }else {
            try
            {
                // Every successful message switches to the outline panel and closes loading, so
                // the first "id" message already moves the view.
                pptOutlineCreating = true;
                PPTCreate.Visibility = Visibility.Hidden;
                PPTOutline.Visibility = Visibility.Visible;
                PPTTemplate.Visibility = Visibility.Hidden;
                PPTResult.Visibility = Visibility.Hidden;
                _mainWindow.CloseLoading();

                string result_type = result["type"].ToString();
                if (result_type == "id")
                {
                    // For "id" the data is the outline id string itself.
                    outlineId = result["data"].ToString();
                }
                else if (result_type == "stream")
                {
                    string level = result["data"]["level"].ToString();
                    string title = result["data"]["text"].ToString();
                    // For "stream" the data holds one heading: its level and text become one
                    // appended item.
                    pptOutlineModelList.Add(new PptOutlineModel(title, level));
                    PPTOutlineStreamList.ItemsSource = pptOutlineModelList;
                    // Scrolls one viewport height past the current offset to keep the newest item
                    // visible; WPF clamps offsets beyond the end.
                    PPTOutlineStreamScrollViewer.ScrollToVerticalOffset(PPTOutlineStreamScrollViewer.ActualHeight + PPTOutlineStreamScrollViewer.VerticalOffset);
                }
                else if (result_type == "terminate")
                {

                    // Unlocks regeneration, template choice and going back.
                    pptOutlineCreating = false;
                }
            }
            catch (Exception ex)
            {
                _mainWindow.CloseLoading();
                MessageBox.Show(ex.Message);
            }
        }
    }

    //重新生成PPT
    private void ReCreatePPT(object sender, MouseButtonEventArgs e)
    {
        if (pptOutlineCreating)
        {
            MessageBox.Show("生成中,请稍等...");
            return;
        }

        outlineResult = true;
        // CreateOutLine is async void, so this call returns at its first await while the outline
        // is still being requested.
        CreateOutLine(null, null);
    }
    private async void ChoosePPTTemplate(object sender, MouseButtonEventArgs e)
    {
        if (pptOutlineCreating)
        {
            MessageBox.Show("生成中,请稍等...");
            return;
        }
        // Builds Markdown by level: 1 gives "# ", 2 "## ", 3 "### ", 4 "- " and 5 a single leading
        // space.
        string markDownStr = "";
        // Each levelN flag records whether the latest item at that level had text. A deeper item
        // is dropped while any of its ancestor flags is false.
        bool level1 = true;
        bool level2 = true;
        bool level3 = true;
        bool level4 = true;
        // Starts true and turns false on an empty title at levels 1 to 3, which blocks the
        // request. Example: (1,"A"), (2,""), (3,"x") gives "# A\n", skips x, and then stops at the
        // prompt.
        bool isNull = true;
        foreach (PptOutlineModel pptOutlineModel in this.pptOutlineModelList)
        {
            // Levels are compared as strings; any value other than "1" to "5" falls to default and
            // is dropped.
            switch (pptOutlineModel.level.ToString())
            {
                case "1":
                    {
                        level1 = true;
                        if (pptOutlineModel.title.Trim().Length > 0)
                        {
                            markDownStr += "# " + pptOutlineModel.title + "\n";
                        }
                        else
                        {
                            level1 = false;
                            isNull = false;
                        }

                        break;
                    }

                case "2":
                    {
                        level2 = true;
                        if (!level1)
                        {
                            break;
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
                    }

                case "3":
                    {
                        level3 = true;
                        if (!level1 || !level2)
                        {
                            break;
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
                    }

                case "4":
                    {
                        level4 = true;
                        if (!level1 || !level2 || !level3)
                        {
                            break;
                        }

                        if (pptOutlineModel.title.Trim().Length > 0)
                        {
                            markDownStr += "- " + pptOutlineModel.title + "\n";
                        }
                        else
                        {
                            // An empty level 4 title only hides its level 5 children and does not
                            // block the request.
                            level4 = false;
                        }

                        break;
                    }

                case "5":
                    if (!level1 || !level2 || !level3 || !level4)
                    {
                        break;
                    }

                    // Empty level 5 titles are dropped silently.
                    if (pptOutlineModel.title.Trim().Length > 0)
                    {
                        markDownStr += " " + pptOutlineModel.title + "\n";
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

        // The rebuilt Markdown replaces the outline stored under outlineId; the template panel
        // opens only on a "200" reply.
        JObject param = new JObject();
        param.Add("markDownStr", markDownStr);
        param.Add("outlineId", outlineId);
       
        _mainWindow.ShowLoading();
        JObject result = await NewRequestApi.editOutline(param);
        // Same code handling as ReceiveChunk, except that here every 420 path returns.
        if (result["code"].ToString() == "420")
        {
            _mainWindow.CloseLoading();
            string message = result["message"].ToString();
            if (message.Contains("次数已用完") && UserInfo.GetSettingString("vipstatus") != "1")
            {
                _mainWindow.ClickVip(null, null);
            }
            else
            {
                MessageBox.Show(message);
                return;
            }
            return;
        }
        
        if (result["code"].ToString() == "417")
        {
			string text = "";
            JArray array = (JArray)result["data"]["illegalTexts"];
            for (int i = 0; i < array.Count; i++)
            {
                text += array[i].ToString() + "  ";
            }

            MessageBox.Show("文本包含敏感词:" + text);
            _mainWindow.CloseLoading();
            return;
        }

        if (result["code"].ToString() != "200")
        {
            _mainWindow.CloseLoading();
            MessageBox.Show(result["message"].ToString());
        }
        else
        {
            PPTCreate.Visibility = Visibility.Hidden;
            PPTOutline.Visibility = Visibility.Hidden;
            PPTTemplate.Visibility = Visibility.Visible;
            PPTResult.Visibility = Visibility.Hidden;
            _mainWindow.CloseLoading();
        }
    }
    private void BackToPPTOutLine(object sender, MouseButtonEventArgs e)
    {
        // The list is not cleared, so the outline shown before is still there.
        PPTCreate.Visibility = Visibility.Hidden;
        PPTOutline.Visibility = Visibility.Visible;
        PPTTemplate.Visibility = Visibility.Hidden;
        PPTResult.Visibility = Visibility.Hidden;
    }
    private void SelectedTemplate(object sender, RoutedEventArgs e)
    {
        PptTemplateModel pptTemplateModel = (sender as FrameworkElement).DataContext as PptTemplateModel;
        // Only records the choice; generation starts when CreatPptTask runs.
        templateId = pptTemplateModel.id;
    }
    private async void CreatPptTask(object sender, MouseButtonEventArgs e)
    {
        try
        {
            // This uses the WebView2 overlay, which is closed on each early return, in the catch,
            // and inside PPTDetails.
            _mainWindow.ShowWebView2Loading();
            if (UserInfo.GetSettingString("userid") == "")
            {
                _mainWindow.CloseWebView2Loading();
                _mainWindow.ClickLogin(null, null);
                return;
            }
            if(templateId == ""){
                 _mainWindow.CloseWebView2Loading();
                MessageBox.Show("请选择模版");
                return ;
            }
           
           // For non-VIP users, the stored userid, vipendtime and vipstatus are refreshed from
           // GetUserRight, so the vipStatus sent in the task URL is current; a null reply keeps
           // the old values.
           if(UserInfo.GetSettingString("vipstatus") != "1"){
                //刷新次数
                JObject resultDatas = await NewRequestApi.GetUserRight(new JObject());
                if(resultDatas != null){
                    UserInfo.UpdateSettingString("userid", resultDatas["userid"].ToString());
                    UserInfo.UpdateSettingString("vipendtime", resultDatas["vipendtime"].ToString());
                    UserInfo.UpdateSettingString("vipstatus", resultDatas["vipstatus"].ToString());
                }
           }
            
            // PPTDetails is async void and not awaited; its errors are handled by its own try, not
            // by the catch below.
            PPTDetails();
 
         
        }
        catch (Exception ex)
        {
			MessageBox.Show(ex.Message);
            _mainWindow.CloseWebView2Loading();
        }
        
    }
    
    public void Back()
    {
        // Returns to topic entry unless an outline is streaming; ids and the outline list are
        // kept.
        if (pptOutlineCreating)
        {
            MessageBox.Show("生成中,请稍等...");
            return;
        }

        PPTCreate.Visibility = Visibility.Visible;
        PPTOutline.Visibility = Visibility.Hidden;
        PPTTemplate.Visibility = Visibility.Hidden;
        PPTResult.Visibility = Visibility.Hidden;
    }

    //生成PPT
    private async void PPTDetails()
    {
        try
        {
            // The task parameters are wrapped by NewParam.requestParam under "pptTaskStream",
            // encrypted as JSON and URL-encoded into the newUserinfo query value.
            JObject param = new JObject();
            param.Add("outlineId", outlineId);
            param.Add("coverLink", cover);
            param.Add("templateId", templateId);
            param.Add("pptName", pptName);
            param.Add("reporter", reporter);

            JObject paramData = NewParam.requestParam("pptTaskStream", param, "0");

            // Read once, so the value given to the encryption and the value sent as t are the
            // same.
            string time = APP.TimeStamp;
            string ciphertext = AES256Util.EncryptWithAES("15053", APP.AppId, time, paramData.ToString()); ;
            string dataString = System.Web.HttpUtility.UrlEncode(ciphertext, System.Text.Encoding.UTF8);
            string url = APP.PptWebUrl;
            string pa = "?newUserinfo=" + dataString;
            string appid = "&appid=" + APP.AppId;
            string platform = "&platform=win";
            string vipStatus_ = "&vipStatus=" + UserInfo.GetSettingString("vipstatus");
            string type = "&type=0";
            string t = "&t=" + time;
            string webUrl = url + pa + appid + platform + vipStatus_ + type + t;
            // Only the base URL is traced, not the query carrying the ciphertext.
            Trace.WriteLine("webUrl--------------" + url);
            // CoreWebView2 is initialised from the Source set in the XAML; it stays null only when
            // the WebView2 runtime is missing, and that exception triggers the download prompt below.
            webView.CoreWebView2.Navigate(webUrl);
            _mainWindow.CloseWebView2Loading();
            PPTCreate.Visibility = Visibility.Hidden;
            PPTOutline.Visibility = Visibility.Hidden;
            PPTTemplate.Visibility = Visibility.Hidden;
            PPTResult.Visibility = Visibility.Visible;
        }
        catch (System.Exception ex)
        {
            _mainWindow.CloseWebView2Loading();
            // Only a missing runtime leaves CoreWebView2 null; any other error is shown as it is.
            if (webView.CoreWebView2 != null)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            // OK starts the runtime download from APP.WebViewRuntimeUrl; Cancel only closes the
            // prompt.
            MessageBoxResult result = MessageBox.Show("WebView缺少运行时环境，去下载MicrosoftEdgeWebview2Setup.exe安装文件", "提示", MessageBoxButton.OKCancel);
            if (result == MessageBoxResult.OK)
            {
                Download.DownloadWebViewRuntime(APP.WebViewRuntimeUrl);
            }
        }
    }

    private void WebView_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
    {
        // Every string message from the loaded page is forwarded with the current pptName and 0.
        string json = e.TryGetWebMessageAsString();
        WebView2Action.action(json, pptName, 0);
    }

    //输入框文字变化
    private void filtTemplateList_TextChanged(object sender, TextChangedEventArgs e)
    {
        // An empty filter restores the category view instead of listing all templates.
        if ("" == filtTemplateList.Text.Trim())
        {
            templateOfType.Visibility = Visibility.Visible;
            searchTemplateList.Visibility = Visibility.Hidden;
            return;
        }
        // Re-parses PptCommonDate.templateDatas on every keystroke and keeps templates whose
        // fileName contains the trimmed text; the match is case-sensitive.
        searchTemplateDatas.Clear();
        string result = PptCommonDate.templateDatas;
        JArray jsonArray = (JArray)JsonConvert.DeserializeObject(result);
        Collection<PptTemplateModel> templateModels = jsonArray.ToObject<Collection<PptTemplateModel>>();
        List<PptTemplateModel> templateList = templateModels.Where(a => a.fileName.Contains(filtTemplateList.Text.Trim().ToString())).ToList();
        for (int i = 0; i < templateList.Count; i++)
        {
            searchTemplateDatas.Add(templateList[i]);
        }
        templateOfType.Visibility = Visibility.Hidden;
        searchTemplateList.Visibility = Visibility.Visible;
        beFiltTemplateList.ItemsSource = searchTemplateDatas;
    }

    //改变语言
    private void LanguageChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
        if (languageComboBox.SelectedItem != null)
        {
            // Labels are mapped to request codes; a label that matches none keeps the previous
            // code.
            ComboBoxItem selectedItem = (ComboBoxItem)languageComboBox.SelectedItem;
            string selectedText = (string)selectedItem.Content;
            if (selectedText == "简体中文")
            {
                this.language = "zh_hans";
            }
            if (selectedText == "繁体中文")
            {
                this.language = "zh_hant";
            }
            if (selectedText == "英文")
            {
                this.language = "en";
            }

        }
    }
    //文档篇幅
    private void PagesChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
        if (pagesComboBox.SelectedItem != null)
        {
            // Each length label maps to one sheet code; an unmatched label leaves sheet unchanged.
            ComboBoxItem selectedItem = (ComboBoxItem)pagesComboBox.SelectedItem;
            string selectedText = (string)selectedItem.Content;
            if (selectedText == "标准篇幅15页左右")
            {
                this.sheet = "standard";
            }
            if (selectedText == "中长篇幅20页左右")
            {
                this.sheet = "lengthy";
            }
            if (selectedText == "超长篇幅25页左右")
            {
                this.sheet = "superLengthy";
            }
            

        }
    }
    //汇报人
    private void presenterChanged(object sender, TextChangedEventArgs e)
    {
        this.reporter = presenterText.Text;
    }

    private void SelectedHotTemplate(object sender, RoutedEventArgs e)
    {
        // Opens the main window's template preview for this template instead of setting
        // templateId.
        PptTemplateModel pptTemplateModel = (sender as FrameworkElement).DataContext as PptTemplateModel;
        _mainWindow.ShowTmeplatePpt(pptTemplateModel);
    }

    private void ClickMoreTemplate(object sender, MouseButtonEventArgs e)
    {
        // Opens the main window's full template page; no template is passed.
        _mainWindow.ShowTemplatePpt(null, null);
    }

    private void GoBack(object sender, MouseButtonEventArgs e)
    {
        // Subject to the same busy check as Back.
        Back();
    }
}
