/*
 * Drives one writing-template page. The constructor picks which input panel to show from the page
 * title. Clicking generate validates that panel's fields, sends them with the page's promptId to a
 * streaming chat request, and plays the streamed reply into outputText one character per timer
 * tick. ReceiveChunk appends each incoming chunk to the result string. Timer_Tick reads that
 * string through currentIndex and treats a trailing '|' as the end of the reply, then re-enables
 * the buttons and clears isResult. The field values are also kept in writingModel.conditions as
 * one '|'-joined string, which ChooseMenuList splits back by position and ClickSave stores with
 * the output.
 */
using daltelor.Api;
using daltelor.Common;
using daltelor.Models;
using daltelor.UserComponent;
using daltelor.Utils;
using daltelor.ViewModels;
using HandyControl.Controls;
using Microsoft.Web.WebView2.Wpf;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Reflection.Emit;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using MessageBox = System.Windows.MessageBox;
using Microsoft.Win32;
using RadioButton = System.Windows.Controls.RadioButton;
using TextBox = HandyControl.Controls.TextBox;
using TextBlock = System.Windows.Controls.TextBlock;

namespace daltelor.Views
{
    /// <summary>
    /// Document.xaml 的交互逻辑
    /// </summary>
    public partial class Document : UserControl
    {
        /// <summary>
        /// 页面Model
        /// </summary>
        private DocumentsModel pageModel;
        /// <summary>
        /// Holds the conditions string and output text for this page. ChooseMenuList creates it
        /// when null, and StratMake and ClickSave fill it, so the same instance is what gets saved.
        /// When it already exists at ChooseMenuList time, its text and conditions are written back
        /// into the page.
        /// </summary>
        public WritingModel writingModel;
        /// <summary>
        /// 主窗体
        /// </summary>
        private MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        /// <summary>
        /// Set as DataContext in the constructor. Its Gongshi list holds the formula choices that
        /// initGongshi checks and unchecks.
        /// </summary>
        private CustomizeAiPageViewModel viewModel;
        /// <summary>
        /// Created on the first StartAnmiton call and reused afterwards, so Timer_Tick is attached
        /// to it only once.
        /// </summary>
        private DispatcherTimer timer;
        /// <summary>
        /// All text received so far from the stream. ReceiveChunk appends to it and Timer_Tick
        /// reveals it up to currentIndex.
        /// </summary>
        private string result = "";
        /// <summary>
        /// True from the first received chunk until Timer_Tick sees the closing '|'. While true,
        /// TextBlock_MouseLeftButtonDown refuses to switch pages and ReceiveChunk does not start
        /// the timer again.
        /// </summary>
        private bool isResult = false;

        /// <summary>
        /// Formula name sent as the first condition of the Excel formula template. It starts at 平均值
        /// and is changed by Gongshi_click, or by initGongshi when saved conditions are restored.
        /// </summary>
        private string gs = "平均值";

        /// <summary>
        /// The title decides which panel ChooseMenuList reveals, so pageModel must be set before
        /// that call. writingModel has no initializer, so the call from here always takes the
        /// branch that creates a new WritingModel with the page's promptId.
        /// </summary>
        public Document(DocumentsModel model)
        {
            InitializeComponent();
            this.pageModel = model;
            this.viewModel = new CustomizeAiPageViewModel();
            this.DataContext = this.viewModel;
            // The same title string that is displayed here is compared against the fixed template
            // titles to select the panel.
            this.Title.Text = model.title;
            ChooseMenuList();

            // WPF can raise Loaded more than once, each time the control enters the visual tree,
            // and the handler resets the streaming state every time.
            this.Loaded += Document_Loaded;
        }

        /// <summary>
        /// Stops any running reveal, clears result, isResult and currentIndex, and re-enables the
        /// four buttons, so a page shown again starts idle. outputText itself is not cleared here.
        /// </summary>
        private void Document_Loaded(object sender, RoutedEventArgs e)
        {
            // The timer is still null if no reply has been streamed yet, hence the
            // null-conditional call.
            timer?.Stop();
            APP.BreakeOutPut = "0";
            result = "";
            isResult = false;
            // currentIndex must go back to 0 together with result, or the next reveal would start
            // partway into the new string.
            currentIndex = 0;
            this.ButtonEnabled(true);
            
        }

        /// <summary>
        /// Radio-button handler that takes the clicked button's Content text as the formula name.
        /// The sender must be a RadioButton with non-null Content.
        /// </summary>
        private void Gongshi_click(object sender, RoutedEventArgs e)
        {
            RadioButton rbtn = (RadioButton)sender;
            // For example, a button reading 平均值 sets gs back to its starting value, and StratMake
            // then sends that as the first condition.
            gs = rbtn.Content.ToString();
        }

       
        /// <summary>
        /// Shows one input panel, chosen by comparing pageModel.title against a fixed list of
        /// titles; a title that matches none shows no panel. When writingModel already exists, its
        /// conditions are split on '|' and put back into that panel's boxes by position, so the
        /// number of pieces must match what StratMake joined for the same title.
        /// </summary>
        public void ChooseMenuList()
        {
            // Stays null unless an existing writingModel is being restored. The branches below
            // index into it only after their own non-empty check on conditions.
            string[] texts = null;
            if (writingModel == null)
            {
                // A fresh model carries only the page's promptId. Its conditions and text are
                // filled later by StratMake and ClickSave.
                writingModel = new WritingModel();
                writingModel.promptId = this.pageModel.promptId;
            }
            else
            {
                // Restores the previously generated output into the result box before the panel
                // fields are filled.
                this.outputText.Text = writingModel.text;
                if(writingModel.conditions.Length > 0)
                {
                    // Example: conditions "销售经理|客户回访" splits into ["销售经理", "客户回访"], which the 工作计划
                    // branch puts into text2_1 and text2_2.
                    texts = writingModel.conditions.Split("|");
                }
            }
            if(pageModel.title == "公文写作")
            {                
                // Each panel is named by the Chinese numeral of its template. Only the matched
                // panel is made visible here; the others keep whatever visibility the XAML gives
                // them.
                this.零.Visibility = Visibility.Visible;
                if(writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    // This template stores a single field, so the whole conditions string is its
                    // only piece.
                    text0.Text = texts[0];
                }
            }
            else if(pageModel.title == "行政通知")
            {
                this.一.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text1.Text = texts[0];
                }
            }
            else if (pageModel.title == "工作计划")
            {
                this.二.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text2_1.Text = texts[0];
                    text2_2.Text = texts[1];
                }
            }
            else if (pageModel.title == "会议策划方案")
            {
                this.三.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    // The second piece can be empty, because StratMake does not require that field
                    // but still joins it.
                    text3_1.Text = texts[0];
                    text3_2.Text = texts[1];
                }
            }
            else if (pageModel.title == "Excel公式表")
            {
                this.四.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    // For this template the first piece is the formula name, restored through
                    // initGongshi rather than a text box, and the second piece is the description.
                    initGongshi(texts[0]);
                    text4_1.Text = texts[1];
                }
            }
            else if (pageModel.title == "工作汇报")
            {
                this.五.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text5_1.Text = texts[0];
                    text5_2.Text = texts[1];
                }
            }
            else if (pageModel.title == "PPT大纲")
            {
                this.六.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text6_1.Text = texts[0];
                    text6_2.Text = texts[1];
                }
            }
            else if (pageModel.title == "合同模版")
            {
                this.七.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text7_1.Text = texts[0];
                }
            }
            else if (pageModel.title == "大会心得")
            {
                // Three pieces here, matching the three boxes joined in StratMake, including the
                // optional third one.
                this.八.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text8_1.Text = texts[0];
                    text8_2.Text = texts[1];
                    text8_3.Text = texts[2];
                }
            }
            else if (pageModel.title == "学习总结")
            {
                this.九.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text9_1.Text = texts[0];
                    text9_2.Text = texts[1];
                }
            }
            else if (pageModel.title == "演讲稿")
            {
                this.十.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text10_1.Text = texts[0];
                }
            }
            else if (pageModel.title == "招标书")
            {
                this.十一.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text11_1.Text = texts[0];
                }
            }
            else if (pageModel.title == "简历制作")
            {
                // All three resume pieces were required when generating, so a model saved from
                // this page has all three filled.
                this.十二.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text12_1.Text = texts[0];
                    text12_2.Text = texts[1];
                    text12_3.Text = texts[2];
                }
            }
            else if (pageModel.title == "整改方案")
            {
                // Four pieces: StratMake joins all four boxes even though it requires only the
                // first three.
                this.十三.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text13_1.Text = texts[0];
                    text13_2.Text = texts[1];
                    text13_3.Text = texts[2];
                    text13_4.Text = texts[3];
                }
            }
            else if (pageModel.title == "考核总结")
            {
                this.十四.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text14_1.Text = texts[0];
                    text14_2.Text = texts[1];
                    text14_3.Text = texts[2];
                }
            }
            else if (pageModel.title == "整改报告")
            {
                this.十五.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text15_1.Text = texts[0];
                    text15_2.Text = texts[1];
                }
            }
            else if (pageModel.title == "转正总结")
            {
                this.十六.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text16_1.Text = texts[0];
                    text16_2.Text = texts[1];
                    text16_3.Text = texts[2];
                }
            }
            else if (pageModel.title == "自查报告")
            {
                this.十七.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text17_1.Text = texts[0];
                    text17_2.Text = texts[1];
                }
            }
            else if (pageModel.title == "考察报告")
            {
                this.十八.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text18_1.Text = texts[0];
                    text18_2.Text = texts[1];
                }
            }
            else if (pageModel.title == "搜集资料")
            {
                this.十九.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text19_1.Text = texts[0];
                    text19_2.Text = texts[1];
                }
            }
            else if (pageModel.title == "倡议书")
            {
                this.二十.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text20_1.Text = texts[0];
                }
            }
            else if (pageModel.title == "管理制度")
            {
                this.二十一.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text21_1.Text = texts[0];
                    text21_2.Text = texts[1];
                }
            }
            else if (pageModel.title == "邮件撰写")
            {
                // Four pieces, all of which StratMake requires before sending.
                this.二十二.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text22_1.Text = texts[0];
                    text22_2.Text = texts[1];
                    text22_3.Text = texts[2];
                    text22_4.Text = texts[3];
                }
            }
            else if (pageModel.title == "申请报告")
            {
                this.二十三.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text23_1.Text = texts[0];
                    text23_2.Text = texts[1];
                }
            }
            else if (pageModel.title == "感谢信")
            {
                this.二十四.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text24_1.Text = texts[0];
                    text24_2.Text = texts[1];
                }
            }
            else if (pageModel.title == "工作感想")
            {
                this.二十五.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text25_1.Text = texts[0];
                    text25_2.Text = texts[1];
                }
            }
            else if (pageModel.title == "职称总结")
            {
                this.二十六.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text26_1.Text = texts[0];
                    text26_2.Text = texts[1];
                    text26_3.Text = texts[2];
                }
            }
            else if (pageModel.title == "润色会议纪要")
            {
                this.二十七.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text27_1.Text = texts[0];
                }
            }
            else if (pageModel.title == "应急预案")
            {
                this.二十八.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text28_1.Text = texts[0];
                }
            }
            else if (pageModel.title == "先进事迹")
            {
                this.二十九.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text29_1.Text = texts[0];
                    text29_2.Text = texts[1];
                }
            }
            else if (pageModel.title == "启事文书")
            {
                this.三十.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text30_1.Text = texts[0];
                    text30_2.Text = texts[1];
                }
            }
            else if (pageModel.title == "主要事迹")
            {
                this.三十一.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text31_1.Text = texts[0];
                    text31_2.Text = texts[1];
                    text31_3.Text = texts[2];
                    text31_4.Text = texts[3];
                }
            }
            else if (pageModel.title == "入职报告")
            {
                this.三十二.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text32_1.Text = texts[0];
                    text32_2.Text = texts[1];
                }
            }
            else if (pageModel.title == "岗位事迹")
            {
                this.三十三.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text33_1.Text = texts[0];
                    text33_2.Text = texts[1];
                    text33_3.Text = texts[2];
                    text33_4.Text = texts[3];
                }
            }
            else if (pageModel.title == "心得体会")
            {
                this.三十四.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text34_1.Text = texts[0];
                    text34_2.Text = texts[1];
                }
            }
            else if (pageModel.title == "工作总结")
            {
                this.三十五.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text35_1.Text = texts[0];
                    text35_2.Text = texts[1];
                    text35_3.Text = texts[2];
                }
            }
            else if (pageModel.title == "分析报告")
            {
                this.三十六.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text36_1.Text = texts[0];
                    text36_2.Text = texts[1];
                }
            }
            else if (pageModel.title == "活动方案")
            {
                this.三十七.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text37_1.Text = texts[0];
                    text37_2.Text = texts[1];
                    text37_3.Text = texts[2];
                }
            }
            else if (pageModel.title == "检讨书")
            {
                this.三十八.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text38_1.Text = texts[0];
                    text38_2.Text = texts[1];
                }
            }
            else if (pageModel.title == "述职报告")
            {
                this.三十九.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    text39_1.Text = texts[0];
                    text39_2.Text = texts[1];
                }
            }
           
        }


        /// <summary>
        /// 修改案例
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Switching to the case page is blocked while a reply is still being revealed.
            // isResult becomes false only when Timer_Tick reaches the closing marker.
            if (!isResult)
            {
                this._mainWindow.checkedMenu8(null, null);
            }
            else
            {
                Growl.Warning("创作进行中，请稍后再试");
            }
        }
        /// <summary>
        /// 点击生成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClickInput(object sender, RoutedEventArgs e)
        {
            // An empty or whitespace userid setting counts as logged out: the login flow opens and
            // nothing is sent.
            if (UserInfo.GetSettingString("userid").Trim().Length == 0)
            {
                this._mainWindow.ClickLogin(null, null);
                return;
            }
            else StratMake();
        }

        /// <summary>
        /// Validates the visible panel's required fields and stops with a Growl hint at the first
        /// empty one, then builds the body {conditions: [...], promptId} and starts the stream.
        /// Each branch adds its fields to content in panel order and stores the same values
        /// '|'-joined in writingModel.conditions for later restore and save. Optional fields are
        /// sent even when empty, and a title that matches no branch sends an empty conditions
        /// array.
        /// </summary>
        private async void StratMake()
        {
            JObject param = new JObject();
            JArray content = new JArray();
            if (pageModel.title == "公文写作")
            {
                if ("" == text0.Text.Trim())
                {
                    Growl.Info("请输入标题");
                    return;
                }
                // The title is sent trimmed here while conditions keeps the untrimmed text. The
                // other branches send text as typed.
                content.Add(this.text0.Text.Trim());
                this.writingModel.conditions = this.text0.Text;
            }
            else if (pageModel.title == "行政通知")
            {
                if ("" == text1.Text.Trim())
                {
                    Growl.Info("请输入内容");
                    return;
                }
                content.Add(this.text1.Text);
                this.writingModel.conditions = this.text1.Text;
            }
            else if (pageModel.title == "工作计划")
            {
                if ("" == text2_1.Text.Trim())
                {
                    Growl.Info("请输入岗位");
                    return;
                }
                if ("" == text2_2.Text.Trim())
                {
                    Growl.Info("请输入工作内容");
                    return;
                }
                // Example: a position of "销售" and content of "客户回访" become content ["销售","客户回访"]
                // and conditions "销售|客户回访".
                content.Add(this.text2_1.Text);
                content.Add(this.text2_2.Text);
                this.writingModel.conditions = this.text2_1.Text + "|" + this.text2_2.Text;
            }
            else if (pageModel.title == "会议策划方案")
            {
                if ("" == text3_1.Text.Trim())
                {
                    Growl.Info("请输入方案主题");
                    return;
                }
                content.Add(this.text3_1.Text);
                // The second field is optional: it is not checked but is still sent, possibly as
                // an empty string.
                content.Add(this.text3_2.Text);
                this.writingModel.conditions = this.text3_1.Text + "|" + this.text3_2.Text;
            }
            else if (pageModel.title == "Excel公式表")
            {
                if ("" == text4_1.Text.Trim())
                {
                    Growl.Info("请输入描述");
                    return;
                }
                // The formula name comes from gs rather than a text box, so it is always present
                // and only the description is required.
                content.Add(this.gs);
                content.Add(this.text4_1.Text);
                this.writingModel.conditions = this.gs + "|" + this.text4_1.Text;
            }
            else if (pageModel.title == "工作汇报")
            {
                if ("" == text5_1.Text.Trim())
                {
                    Growl.Info("请输入岗位");
                    return;
                }
                if ("" == text5_2.Text.Trim())
                {
                    Growl.Info("请输入工作内容");
                    return;
                }
                content.Add(this.text5_1.Text);
                content.Add(this.text5_2.Text);
                this.writingModel.conditions = this.text5_1.Text + "|" + this.text5_2.Text;
            }
            else if (pageModel.title == "PPT大纲")
            {
                if ("" == text6_1.Text.Trim())
                {
                    Growl.Info("请输入主题");
                    return;
                }
                if ("" == text6_2.Text.Trim())
                {
                    Growl.Info("请输入辅助信息");
                    return;
                }
                content.Add(this.text6_1.Text);
                content.Add(this.text6_2.Text);
                this.writingModel.conditions = this.text6_1.Text + "|" + this.text6_2.Text;
            }
            else if (pageModel.title == "合同模版")
            {
                if ("" == text7_1.Text.Trim())
                {
                    Growl.Info("请输入合同要求");
                    return;
                }
                content.Add(this.text7_1.Text);
                this.writingModel.conditions = this.text7_1.Text;
            }
            else if (pageModel.title == "大会心得")
            {
                if ("" == text8_1.Text.Trim())
                {
                    Growl.Info("请输入主题");
                    return;
                }
                if ("" == text8_2.Text.Trim())
                {
                    Growl.Info("请输入内容");
                    return;
                }
                content.Add(this.text8_1.Text);
                content.Add(this.text8_2.Text);
                content.Add(this.text8_3.Text);
                // The third field is optional but always included, so conditions always has three
                // pieces for this title.
                this.writingModel.conditions = this.text8_1.Text + "|" + this.text8_2.Text + "|" + this.text8_3.Text;
            }
            else if (pageModel.title == "学习总结")
            {
                if ("" == text9_1.Text.Trim())
                {
                    Growl.Info("请输入学习内容");
                    return;
                }
                content.Add(this.text9_1.Text);
                content.Add(this.text9_2.Text);
                this.writingModel.conditions = this.text9_1.Text + "|" + this.text9_2.Text;
            }
            else if (pageModel.title == "演讲稿")
            {
                if ("" == text10_1.Text.Trim())
                {
                    Growl.Info("请输入内容");
                    return;
                }
                content.Add(this.text10_1.Text);
                this.writingModel.conditions = this.text10_1.Text;
            }
            else if (pageModel.title == "招标书")
            {
                if ("" == text11_1.Text.Trim())
                {
                    Growl.Info("请输入内容");
                    return;
                }
                content.Add(this.text11_1.Text);
                this.writingModel.conditions = this.text11_1.Text;
            }
            else if (pageModel.title == "简历制作")
            {
                if ("" == text12_1.Text.Trim())
                {
                    Growl.Info("请输入姓名");
                    return;
                }
                if ("" == text12_2.Text.Trim())
                {
                    Growl.Info("请输入经历");
                    return;
                }
                if ("" == text12_3.Text.Trim())
                {
                    Growl.Info("请输入职位");
                    return;
                }
                // All three resume fields are required, each with its own hint, checked in panel
                // order.
                content.Add(this.text12_1.Text);
                content.Add(this.text12_2.Text);
                content.Add(this.text12_3.Text);
                this.writingModel.conditions = this.text12_1.Text + "|" + this.text12_2.Text + "|" + this.text12_3.Text;
            }
            else if (pageModel.title == "整改方案")
            {
                if ("" == text13_1.Text.Trim())
                {
                    Growl.Info("请输入姓名");
                    return;
                }
                if ("" == text13_2.Text.Trim())
                {
                    Growl.Info("请输入情况");
                    return;
                }
                if ("" == text13_3.Text.Trim())
                {
                    Growl.Info("请输入内容");
                    return;
                }
                content.Add(this.text13_1.Text);
                content.Add(this.text13_2.Text);
                content.Add(this.text13_3.Text);
                // The fourth field is added without a check, keeping the piece count at four for
                // the restore in ChooseMenuList.
                content.Add(this.text13_4.Text);
                this.writingModel.conditions = this.text13_1.Text + "|" + this.text13_2.Text + "|" + this.text13_3.Text + "|" + this.text13_4.Text;
            }



            else if (pageModel.title == "考核总结")
            {
                if ("" == text14_1.Text.Trim())
                {
                    Growl.Info("请输入考核主题");
                    return;
                }
                if ("" == text14_2.Text.Trim())
                {
                    Growl.Info("请输入考核表现");
                    return;
                }
                content.Add(this.text14_1.Text);
                content.Add(this.text14_2.Text);
                content.Add(this.text14_3.Text);
                this.writingModel.conditions = this.text14_1.Text + "|" + this.text14_2.Text + "|" + this.text14_3.Text;
            }
            else if (pageModel.title == "整改报告")
            {
                if ("" == text15_1.Text.Trim())
                {
                    Growl.Info("请输入问题");
                    return;
                }
                content.Add(this.text15_1.Text);
                content.Add(this.text15_2.Text);
                this.writingModel.conditions = this.text15_1.Text + "|" + this.text15_2.Text;
            }
            else if (pageModel.title == "转正总结")
            {
                if ("" == text16_1.Text.Trim())
                {
                    Growl.Info("请输入职位");
                    return;
                }
                if ("" == text16_2.Text.Trim())
                {
                    Growl.Info("请输入内容");
                    return;
                }
                content.Add(this.text16_1.Text);
                content.Add(this.text16_2.Text);
                content.Add(this.text16_3.Text);
                this.writingModel.conditions = this.text16_1.Text + "|" + this.text16_2.Text + "|" + this.text16_3.Text;
            }
            else if (pageModel.title == "自查报告")
            {
                if ("" == text17_1.Text.Trim())
                {
                    Growl.Info("请输入报告");
                    return;
                }
                content.Add(this.text17_1.Text);
                content.Add(this.text17_2.Text);
                this.writingModel.conditions = this.text17_1.Text + "|" + this.text17_2.Text;
            }
            else if (pageModel.title == "考察报告")
            {
                if ("" == text18_1.Text.Trim())
                {
                    Growl.Info("请输入考察内容");
                    return;
                }
                content.Add(this.text18_1.Text);
                content.Add(this.text18_2.Text);
                this.writingModel.conditions = this.text18_1.Text + "|" + this.text18_2.Text;
            }
            else if (pageModel.title == "搜集资料")
            {
                if ("" == text19_1.Text.Trim())
                {
                    Growl.Info("请输入领域");
                    return;
                }
                content.Add(this.text19_1.Text);
                content.Add(this.text19_2.Text);
                this.writingModel.conditions = this.text19_1.Text + "|" + this.text19_2.Text;
            }
            else if (pageModel.title == "倡议书")
            {
                if ("" == text20_1.Text.Trim())
                {
                    Growl.Info("请输入主题");
                    return;
                }
                content.Add(this.text20_1.Text);
                this.writingModel.conditions = this.text20_1.Text;
            }
            else if (pageModel.title == "管理制度")
            {
                if ("" == text21_1.Text.Trim())
                {
                    Growl.Info("请输入标题");
                    return;
                }
                content.Add(this.text21_1.Text);
                content.Add(this.text21_2.Text);
                this.writingModel.conditions = this.text21_1.Text + "|" + this.text21_2.Text;
            }
            else if (pageModel.title == "邮件撰写")
            {
                // All four fields are required here and share one hint, so the user is not told
                // which one is empty.
                if ("" == text22_1.Text.Trim() || "" == text22_2.Text.Trim() || "" == text22_3.Text.Trim()
                    || "" == text22_4.Text.Trim())
                {
                    Growl.Info("请输入内容");
                    return;
                }
                content.Add(this.text22_1.Text);
                content.Add(this.text22_2.Text);
                content.Add(this.text22_3.Text);
                content.Add(this.text22_4.Text);
                this.writingModel.conditions = this.text22_1.Text + "|" + this.text22_2.Text + "|" + this.text22_3.Text + "|" +
                     this.text22_4.Text;
            }
            else if (pageModel.title == "申请报告")
            {
                if ("" == text23_1.Text.Trim())
                {
                    Growl.Info("请输入内容");
                    return;
                }
                content.Add(this.text23_1.Text);
                content.Add(this.text23_2.Text);
                this.writingModel.conditions = this.text23_1.Text + "|" + this.text23_2.Text;
            }
            else if (pageModel.title == "感谢信")
            {
                // Both fields are required here, with one shared hint.
                if ("" == text24_1.Text.Trim() || "" == text24_2.Text.Trim())
                {
                    Growl.Info("请输入内容");
                    return;
                }
                content.Add(this.text24_1.Text);
                content.Add(this.text24_2.Text);
                this.writingModel.conditions = this.text24_1.Text + "|" + this.text24_2.Text;
            }
            else if (pageModel.title == "工作感想")
            {
                if ("" == text25_1.Text.Trim())
                {
                    Growl.Info("请输入内容");
                    return;
                }
                content.Add(this.text25_1.Text);
                content.Add(this.text25_2.Text);
                this.writingModel.conditions = this.text25_1.Text + "|" + this.text25_2.Text;
            }
            else if (pageModel.title == "职称总结")
            {
                if ("" == text26_1.Text.Trim())
                {
                    Growl.Info("请输入个人信息");
                    return;
                }
                if ("" == text26_2.Text.Trim())
                {
                    Growl.Info("请输入工作成果");
                    return;
                }
                content.Add(this.text26_1.Text);
                content.Add(this.text26_2.Text);
                content.Add(this.text26_3.Text);
                this.writingModel.conditions = this.text26_1.Text + "|" + this.text26_2.Text + "|" + this.text26_3.Text;
            }
            else if (pageModel.title == "润色会议纪要")
            {
                if ("" == text27_1.Text.Trim())
                {
                    Growl.Info("请输入内容");
                    return;
                }
                content.Add(this.text27_1.Text);
                this.writingModel.conditions = this.text27_1.Text;
            }
            else if (pageModel.title == "应急预案")
            {
                if ("" == text28_1.Text.Trim())
                {
                    Growl.Info("请输入应急事项");
                    return;
                }
                content.Add(this.text28_1.Text);
                this.writingModel.conditions = this.text28_1.Text;
            }
            else if (pageModel.title == "先进事迹")
            {
                if ("" == text29_1.Text.Trim())
                {
                    Growl.Info("请输入姓名");
                    return;
                }
                if ("" == text29_2.Text.Trim())
                {
                    Growl.Info("请输入事项描述");
                    return;
                }
                content.Add(this.text29_1.Text);
                content.Add(this.text29_2.Text);
                this.writingModel.conditions = this.text29_1.Text + "|" + this.text29_2.Text;
            }
            else if (pageModel.title == "启事文书")
            {
                if ("" == text30_1.Text.Trim())
                {
                    Growl.Info("请输入标题");
                    return;
                }
                content.Add(this.text30_1.Text);
                content.Add(this.text30_2.Text);
                this.writingModel.conditions = this.text30_1.Text + "|" + this.text30_2.Text;
            }
            else if (pageModel.title == "主要事迹")
            {
                if ("" == text31_1.Text.Trim())
                {
                    Growl.Info("请输入姓名");
                    return;
                }
                if ("" == text31_2.Text.Trim())
                {
                    Growl.Info("请输入职业");
                    return;
                }
                if ("" == text31_3.Text.Trim())
                {
                    Growl.Info("请输入事迹");
                    return;
                }
                content.Add(this.text31_1.Text);
                content.Add(this.text31_2.Text);
                content.Add(this.text31_3.Text);
                content.Add(this.text31_4.Text);
                this.writingModel.conditions = this.text31_1.Text + "|" + this.text31_2.Text + "|" + this.text31_3.Text + "|" +
                                               this.text31_4.Text;
            }
            else if (pageModel.title == "入职报告")
            {
                if ("" == text32_1.Text.Trim())
                {
                    Growl.Info("请输入标题");
                    return;
                }
                content.Add(this.text32_1.Text);
                content.Add(this.text32_2.Text);
                this.writingModel.conditions = this.text32_1.Text + "|" + this.text32_2.Text;
            }
            else if (pageModel.title == "岗位事迹")
            {
                if ("" == text33_1.Text.Trim())
                {
                    Growl.Info("请输入姓名");
                    return;
                }
                if ("" == text33_2.Text.Trim())
                {
                    Growl.Info("请输入职业");
                    return;
                }
                if ("" == text33_3.Text.Trim())
                {
                    Growl.Info("请输入事迹");
                    return;
                }
                content.Add(this.text33_1.Text);
                content.Add(this.text33_2.Text);
                content.Add(this.text33_3.Text);
                content.Add(this.text33_4.Text);
                this.writingModel.conditions = this.text33_1.Text + "|" + this.text33_2.Text + "|" + this.text33_3.Text + "|" +
                                               this.text33_4.Text;
            }
            else if (pageModel.title == "心得体会")
            {
                if ("" == text34_1.Text.Trim())
                {
                    Growl.Info("请输入标题");
                    return;
                }
                content.Add(this.text34_1.Text);
                content.Add(this.text34_2.Text);
                this.writingModel.conditions = this.text34_1.Text + "|" + this.text34_2.Text;
            }
            else if (pageModel.title == "工作总结")
            {
                if ("" == text35_1.Text.Trim())
                {
                    Growl.Info("请输入职位");
                    return;
                }
                if ("" == text35_2.Text.Trim())
                {
                    Growl.Info("请输入内容");
                    return;
                }
                content.Add(this.text35_1.Text);
                content.Add(this.text35_2.Text);
                content.Add(this.text35_3.Text);
                this.writingModel.conditions = this.text35_1.Text + "|" + this.text35_2.Text + "|" + this.text35_3.Text;
            }
            else if (pageModel.title == "分析报告")
            {
                if ("" == text36_1.Text.Trim())
                {
                    Growl.Info("请输入内容");
                    return;
                }
                content.Add(this.text36_1.Text);
                content.Add(this.text36_2.Text);
                this.writingModel.conditions = this.text36_1.Text + "|" + this.text36_2.Text;
            }
            else if (pageModel.title == "活动方案")
            {
                if ("" == text37_1.Text.Trim())
                {
                    Growl.Info("请输入背景");
                    return;
                }
                if ("" == text37_2.Text.Trim())
                {
                    Growl.Info("请输入内容");
                    return;
                }
                content.Add(this.text37_1.Text);
                content.Add(this.text37_2.Text);
                content.Add(this.text37_3.Text);
                this.writingModel.conditions = this.text37_1.Text + "|" + this.text37_2.Text + "|" + this.text37_3.Text;
            }
            else if (pageModel.title == "检讨书")
            {
                if ("" == text38_1.Text.Trim())
                {
                    Growl.Info("请输入交付对象");
                    return;
                }
                if ("" == text38_2.Text.Trim())
                {
                    Growl.Info("请输入检讨内容");
                    return;
                }
                content.Add(this.text38_1.Text);
                content.Add(this.text38_2.Text);
                this.writingModel.conditions = this.text38_1.Text + "|" + this.text38_2.Text;
            }
            else if (pageModel.title == "述职报告")
            {
                if ("" == text39_1.Text.Trim())
                {
                    Growl.Info("请输入交单位部门");
                    return;
                }
                if ("" == text39_2.Text.Trim())
                {
                    Growl.Info("请输入描述");
                    return;
                }
                content.Add(this.text39_1.Text);
                content.Add(this.text39_2.Text);
                this.writingModel.conditions = this.text39_1.Text + "|" + this.text39_2.Text;
            }
            




            // promptId is taken from pageModel, not writingModel. The two match when writingModel
            // was created by ChooseMenuList.
            param.Add("conditions", content);
            param.Add("promptId", this.pageModel.promptId);
            // The overlay stays up until the first chunk arrives, and ReceiveChunk then collapses
            // it.
            this._loading.Visibility = Visibility.Visible;
            this._loading.TextBox.Text = "加载中";
            // The buttons stay disabled until Timer_Tick sees a reply ending in '|' or the page is
            // loaded again.
            this.ButtonEnabled(false);
            this.outputText.Text = "";
            // State is reset before the await, so chunks of this reply are never appended to a
            // previous one and the reveal starts at the first character.
            result = "";
            isResult = false;
            currentIndex = 0;
            // The returned value is not used; the text arrives through `ReceiveChunk` while the
            // stream runs.
            string results = await NewRequestApi.magicChatStream(param, ReceiveChunk);
            
        }

        /// <summary>
        /// Callback for each streamed piece of text. It hides the loading overlay, appends the
        /// piece to result, and starts the reveal timer on the first piece only, because isResult
        /// stays true until the reply finishes.
        /// </summary>
        private void ReceiveChunk(string message)
        {
           
            this._loading.Visibility = Visibility.Collapsed;
            // A chunk containing 次数已用 for a user whose vipstatus is not "1" opens the VIP flow.
            // The chunk is still appended and shown.
            if (message.Contains("次数已用") && UserInfo.GetSettingString("vipstatus") != "1")
            {
                this._mainWindow.ClickVip(null, null);
            }
            // Chunks are joined in arrival order. The timer reads this growing string, so later
            // chunks extend a reveal that is already running.
            result += message;
            if (!isResult)
            {
                StartAnmiton();
                isResult = true;
            }
        }

        /// <summary>
        /// Builds the DispatcherTimer only when none exists, so repeated replies reuse it and its
        /// Tick handler, then starts it.
        /// </summary>
        private void StartAnmiton()
        {
            if (timer == null)
            {
                timer = new DispatcherTimer();
                // At one character per 15 ms tick, a 2,000-character reply takes at least 30
                // seconds to reveal, however fast it streams in.
                timer.Interval = TimeSpan.FromMilliseconds(15);
                timer.Tick += Timer_Tick;
            }
            timer.Start();
        }
        /// <summary>
        /// Number of characters of result already shown. Document_Loaded and StratMake reset it to
        /// 0 before each reply.
        /// </summary>
        int currentIndex = 0;
        /// <summary>
        /// Shows one more character per tick. Once it has caught up with result it keeps ticking
        /// without change, waiting for more chunks, and finishes only when the last received
        /// character is '|'.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            // Ticks before any text has arrived do nothing.
            if (result.Length == 0)
            {
                return;
            }
            // 更新显示文本
            // 增加当前索引，准备显示下一个字符
            if (currentIndex < result.Length)
            {
                // Example: with result "你好|" the ticks show "你", "你好", "你好|". On the next tick the
                // index equals the length and the finishing branch runs.
                this.outputText.Text = result.Substring(0, currentIndex + 1);
                // Keeps the newest character in view as the text grows.
                this.outputText.ScrollToEnd();
                currentIndex++;
            }
            else
            {

                // A trailing '|' marks the end of the reply. The final text has every '|' removed,
                // not only the last one, then the timer stops, isResult clears and the buttons
                // come back.
                if(result[result.Length - 1] == '|')
                {
                    this.outputText.Text = result.Replace("|", "");
                    timer.Stop();
                    isResult = false;
                    ButtonEnabled(true);
                }
               
            }

        }

        private void OutputTextChanged(object sender, TextChangedEventArgs e)
        {
        }
        /// <summary>
        /// 复制输出内容
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClickOutput(object sender, RoutedEventArgs e)
        {
            // Copies only when there is output, putting the plain displayed string on the
            // clipboard.
            if(this.outputText.Text.Length > 0)
            {
                Clipboard.SetDataObject(this.outputText.Text);
                Growl.Info("内容已经复制");
            }
        }


        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClickSave(object sender, RoutedEventArgs e)
        {
            // Saves the current output together with the conditions from the last generate, since
            // writingModel is the same object StratMake filled.
            if (this.outputText.Text.Length > 0)
            {
                // The trimmed text is what gets stored, so leading and trailing whitespace in the
                // box is not saved.
                string outStr = this.outputText.Text.Trim();
                string inputStr = outStr;
                if (outStr.Length > 10)
                {
                    inputStr = outStr.Substring(0, 10);
                }
                writingModel.text = outStr;
                // question holds the page title to identify the template, type is set to 2, and
                // createTime is the current local time as text in yyyy-MM-dd HH:mm:ss form.
                writingModel.question = this.pageModel.title;
                writingModel.type = 2;
                writingModel.createTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // The insert happens only when isSaveModel reports false; otherwise a
                // repeated-save warning is shown and nothing is written.
                if (!SqliteHelperUtil.Instance.isSaveModel(writingModel))
                {
                    SqliteHelperUtil.Instance.insertModel(writingModel);
                    Growl.Info("已保存");
                }
                else
                {
                    Growl.Warning("重复保存");
                }

            }
        }



        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClickExport(object sender, RoutedEventArgs e)
        {
            // Suggests a file name made of the first five characters of the trimmed output, or all
            // of it when shorter. Example: "关于开展安全检查的通知" gives "关于开展安.docx".
            if (this.outputText.Text.Length > 0)
            {
                string outStr = this.outputText.Text.Trim();
                string inputStr = "";
                if (outStr.Length > 5)
                {
                    inputStr = outStr.Substring(0, 5);
                }
                else
                {
                    inputStr = outStr;
                }
                string fileName = inputStr + ".docx";
                // SaveFileDialog 实例
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.FileName = fileName;
                saveFileDialog.DefaultExt = ".docx";
                // The filter lists all files, and DefaultExt adds .docx when the user types a name
                // without an extension.
                saveFileDialog.Filter = "所有文件|*.*";
                // 判断是否点击了保存按钮
                if (saveFileDialog.ShowDialog().Value)
                {
                    string saveFilePath = saveFileDialog.FileName; // 获取用户选择的保存文件路径
                                                                   // 导出文件
                    Tools.ExportWithDocX(saveFilePath, outStr);

                    Growl.Info("导出成功");
                }
            }
        }


        /// <summary>
        /// 关闭页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Close(object sender, MouseButtonEventArgs e)
        {
            // Closing is handled entirely by the main window.
            _mainWindow.CloseDocument();
        }

        /// <summary>
        /// Restores a saved formula choice. It sets gs and marks checked only the Gongshi entries
        /// whose type equals value, unchecking the rest. If none match, all end unchecked while gs
        /// still holds value.
        /// </summary>
        void initGongshi(string value)
        {
            gs = value;
            for (int i = 0; i < viewModel.Gongshi.Count; i++)
            {
                RadioButtonModel model = viewModel.Gongshi[i];
                if (model.type.Equals(value))
                {
                    model.isChecked = true;
                }
                else
                {
                    model.isChecked = false;
                }
            }
        }

        /// <summary>
        /// 按钮点击
        /// </summary>
        /// <param name="isEnabled"></param>
        void ButtonEnabled(bool isEnabled)
        {
            // Copy, save, export and create are toggled together, so no action on the output is
            // possible while a reply is being revealed.
            this.CopyButton.IsEnabled = isEnabled;
            this.SaveButton.IsEnabled = isEnabled;
            this.ExportButton.IsEnabled = isEnabled;
            this.CreateButton.IsEnabled = isEnabled;
        }

        /// <summary>
        /// Keeps a numeric box to digits up to 3000: any non-digit content clears it and a larger
        /// value is replaced by "3000". Example: "12a" becomes empty and "4500" becomes "3000".
        /// Setting Text raises this handler again, but "3000" passes both checks, so the second
        /// pass leaves it alone.
        /// </summary>
        private void count_TextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            if (!IsNumericInput(textBox.Text))
            {
                textBox.Text = "";
            }
            else if (IsExceedsMaxValue(textBox.Text))
            {
                textBox.Text = "3000";
            }
        }

        private bool IsNumericInput(string text)
        {
            // Requires at least one digit 0-9 and nothing else, so an empty box, a sign or a
            // decimal point all fail.
            return Regex.IsMatch(text, @"^[0-9]+$");
        }

        private bool IsExceedsMaxValue(string text)
        {
            if (int.TryParse(text, out int value))
            {
                // Only values strictly above 3000 count, so 3000 itself is kept.
                return value > 3000;
            }
            return false;
        }
    }
}
