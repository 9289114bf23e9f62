/*
 * Runs one AI writing page. A template picked from a menu decides which input panel is shown and
 * which prompt id the request carries. The user's radio choices and text boxes are packed into a
 * JSON request, and the streamed reply is typed out into the output box. ChooseOneOfMenuList must
 * run first: it sets the title that StratMake branches on and creates or restores writingModel,
 * whose pipe-joined conditions refill the inputs. StratMake sends the request through
 * NewRequestApi.magicChatStream with ReceiveChunk as the callback. A 15 ms DispatcherTimer reveals
 * the accumulated text, which can then be copied, saved through SqliteHelperUtil or exported as a
 * .docx.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;
using daltelor.Api;
using Microsoft.Win32;
using daltelor.Models;
using daltelor.ViewModels;
using daltelor.Utils;
using HandyControl.Controls;
using Xceed.Words.NET;
using daltelor.Common;
using Xceed.Document.NET;
using Image = System.Windows.Controls.Image;
using TextBox = HandyControl.Controls.TextBox;
using daltelor.UserComponent;

namespace daltelor.Views.Ai
{
    public partial class CustomizeAiPage : UserControl
    {
        /// <summary>
        /// The first open MainWindow is found when the page is constructed; it is null if no such
        /// window exists yet. It is used for the login prompt, the VIP prompt and closing this
        /// page.
        /// </summary>
        private MainWindow _mainWindow = Application.Current.Windows
            .Cast<System.Windows.Window>()
            .FirstOrDefault(window => window is MainWindow) as MainWindow;

        /// <summary>
        /// This holds the template title. ChooseOneOfMenuList sets it, StratMake compares it
        /// against each template name to pick a branch, and ClickSave stores it as the saved
        /// model's question.
        /// </summary>
        private string title = "";

        /// <summary>
        /// Each of these holds the Content of the last radio button clicked in its group, or a
        /// value restored by an init method. Each starts with the default shown. StratMake reads
        /// them when it builds the request.
        /// </summary>
        private string zdyStyle = "有说服力";
        private string zdyLanugh = "中文";
        private string jihua = "日报";
        private string zhongcao = "通用";
        private string xmtConteng = "公众号文章的灵感";
        private string cuisines = "鲁菜";
        private string poesy = "讽刺诗";
        private string notifyTarget = "公司员工";

        /// <summary>
        /// The streamed reply is built up here by ReceiveChunk. Timer_Tick reads it to reveal the
        /// text one character per tick.
        /// </summary>
        private string result = "";
        /// <summary>
        /// This is set to true when the first chunk of a reply arrives and set back to false once
        /// Timer_Tick finishes the reveal. ChooseOneOfMenuList refuses to switch templates while it
        /// is true.
        /// </summary>
        private bool isResult = false;
        /// <summary>
        /// This counts how many characters of result are already shown. StratMake and the Loaded
        /// handler reset it to 0.
        /// </summary>
        private int currentIndex = 0;

        /// <summary>
        /// This view model is the DataContext. It supplies the radio option lists that the init
        /// methods mark as checked.
        /// </summary>
        private CustomizeAiPageViewModel viewModel;
        /// <summary>
        /// StratMake and ClickSave dereference this, so ChooseOneOfMenuList has to run first to
        /// create it. A caller may set it beforehand to reopen a saved creation, and its text and
        /// conditions are then restored.
        /// </summary>
        public WritingModel writingModel;

        /// <summary>
        /// The timer is created lazily by StartAnmiton and reused for every later reply.
        /// </summary>
        private DispatcherTimer timer = null;
        public CustomizeAiPage()
        {
            InitializeComponent();
            viewModel = new CustomizeAiPageViewModel();
            // The page binds to the new view model, so the radio groups come from its lists.
            this.DataContext = viewModel;
            // The Loaded event can fire again each time the control re-enters the visual tree. The
            // handler resets the reveal state on each load.
            this.Loaded += CustomizeAiPage_Loaded;
        }

        private void CustomizeAiPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Stopping any running timer first keeps a reveal from an earlier visit from writing
            // into the output box after the reset below.
            timer?.Stop();
            APP.BreakeOutPut = "0";
            // Clearing result, isResult and currentIndex together starts the next reply from an
            // empty buffer at index 0, and unblocks template switching.
            result = "";
            isResult = false;
            currentIndex = 0;
            // The four action buttons are re-enabled in case the page was left while a creation
            // had them disabled.
            ButtonEnabled(true);
        }

        private void Style_click(object sender, RoutedEventArgs e)
        {
            // The cast throws InvalidCastException if the sender is not a RadioButton. Casting
            // Content to string throws the same way if the Content is a non-string object. The
            // same holds for every click handler below.
            RadioButton rbutton = (RadioButton)sender;
            // The visible label itself becomes the tone value sent to the server. The label text
            // must therefore match what the prompt expects and the type values the init methods
            // compare against.
            zdyStyle = (string)rbutton.Content;
        }

        private void RedBooks_click(object sender, RoutedEventArgs e)
        {
            RadioButton rbutton = (RadioButton)sender;
            zhongcao = (string)rbutton.Content;
        }

        private void Zhoubao_click(object sender, RoutedEventArgs e)
        {
            RadioButton rbutton = (RadioButton)sender;
            // This stores the report period choice that the 日报/周报/月报 branch sends as its first
            // condition.
            jihua = (string)rbutton.Content;
        }

        private void Lau_click(object sender, RoutedEventArgs e)
        {
            RadioButton rbutton = (RadioButton)sender;
            // This stores the language choice sent by the templates that take a language (全文写作,
            // 发言稿, 新媒体全文写作, 年度致辞).
            zdyLanugh = (string)rbutton.Content;
        }
        private void Cuisines_click(object sender, RoutedEventArgs e)
        {
            RadioButton rbutton = (RadioButton)sender;
            // This stores the cuisine choice sent first by the 大厨私房菜 template.
            cuisines = (string)rbutton.Content;
        }
        private void Xmt_content_click(object sender, RoutedEventArgs e)
        {
            RadioButton rbutton = (RadioButton)sender;
            // This stores the content type choice sent under the "content" key of the 新媒体全文写作
            // conditionsMap.
            xmtConteng = (string)rbutton.Content;
        }
        private void Poesy_click(object sender, RoutedEventArgs e)
        {
            RadioButton rbutton = (RadioButton)sender;
            // This stores the poem type choice sent first by the 现代诗 template.
            poesy = (string)rbutton.Content;
        }
        /// <summary>
        /// Every template title is matched against a fixed chain of names. Each matching branch
        /// shows its own input panel and refills that panel's fields from the saved conditions
        /// string by position. Those positions must stay aligned with the order in which StratMake
        /// joins the same template's writingModel.conditions. A title with no branch opens a
        /// Creation dialog with the template's url instead.
        /// </summary>
        public void ChooseOneOfMenuList(CreationContentModel templateModel)
        {
            // The field and the header text are set before the busy check below. If the check
            // returns early, both already show the new template.
            this.title = templateModel.title;
            Title.Text = templateModel.title;
            // This stays null unless a saved model with a non-empty conditions string is being
            // reopened. The branches below only index into it under the same Length > 0 condition.
            string[] conditions = null;
            // A fresh model keeps only the template's promptId. Its conditions, text and question
            // are filled in later by StratMake and ClickSave.
            if (writingModel == null)
            {
                writingModel = new WritingModel();
                writingModel.promptId = templateModel.promptId;
            }
            else
            {
                // A reopened model puts its previously generated text straight back in the output
                // box.
                outputText.Text = writingModel.text;
                if (writingModel.conditions.Length > 0)
                {
                    // For example, "有说服力|hello" splits into ["有说服力", "hello"]. A field whose own
                    // text contains '|' produces extra pieces and shifts every later position.
                    conditions = writingModel.conditions.Split("|");
                }
            }

            // Tone and language go back to their defaults on every template switch. The branches
            // below then override them only when saved conditions hold a value. The other radio
            // fields keep whatever they last held.
            zdyStyle = "有说服力";
            zdyLanugh = "中文";
            // While a reply is still being revealed, the panel switch is refused. The fields above
            // have already been assigned.
            if (isResult)
            {
                Growl.Warning("创作进行中，请稍后再试");
                return;
            }
            // For 智能写作, StratMake saves tone|text, so position 0 goes back to the tone group and
            // position 1 to the text box.
            if (templateModel.title == "智能写作")
            {
                this.零_零.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    // Both the tone field and the checked state of the tone group are restored, so
                    // a new request resends the saved tone.
                    initToneTypes(conditions[0]);
                    this.Zidingyi.Text = conditions[1];
                }
            }
            else if (templateModel.title == "AI绘画描述词")
            {
                this.零_一.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.Huihua.Text = conditions[0];
                }
            }
            else if (templateModel.title == "全文写作(步骤式）")
            {
                // For 全文写作, the saved order is tone|language|title|outline|keywords|content. It
                // differs from the order StratMake sends to the server, and the restore follows
                // the saved order.
                this.零_二.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    initToneTypes(conditions[0]);
                    initLanguageTypes(conditions[1]);
                    this.Quanwen1.Text = conditions[2];
                    this.Quanwen2.Text = conditions[3];
                    this.Quanwen3.Text = conditions[4];
                    this.Quanwen4.Text = conditions[5];
                }
            }
            else if (templateModel.title == "日报/周报/月报")
            {
                // For reports, the saved string is period|work content.
                this.零_六.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    // The restored period becomes jihua, so resubmitting sends the same period
                    // even without a click.
                    initJiHuaTypes(conditions[0]);
                    this.ZhouBao.Text = conditions[1];
                }
            }
            else if (templateModel.title == "文章开头段")
            {
                this.零_九.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.Wenzhang1.Text = conditions[0];
                }
            }
            else if (templateModel.title == "带货视频口播稿")
            {
                // For the sales script, the saved string is product name|product intro.
                this.零_十.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.Daihuo3.Text = conditions[0];
                    this.Daihuo4.Text = conditions[1];
                }

            }
            else if (templateModel.title == "营销文案-戳痛点")
            {
                // For 戳痛点, the saved string is tone|target group|product.
                this.零_十一.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    initToneTypes(conditions[0]);
                    this.YinXiaoWen1.Text = conditions[1];
                    this.YinXiaoWen2.Text = conditions[2];
                }
            }
            else if (templateModel.title == "餐馆探店文案")
            {
                // For the restaurant post, the saved string is name|location|signature dish, the
                // same order the server receives.
                this.零_十二.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.Canguan1.Text = conditions[0];
                    this.Canguan2.Text = conditions[1];
                    this.Canguan3.Text = conditions[2];
                }
            }
            else if (templateModel.title == "景点打卡文案")
            {
                this.零_十三.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.Jingdian1.Text = conditions[0];
                }
            }
            else if (templateModel.title == "概括总结")
            {
                // For the summary template, the saved string is tone|description.
                this.零_十四.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    initToneTypes(conditions[0]);
                    this.Gaikuo1.Text = conditions[1];
                }
            }
            else if (templateModel.title == "发言稿")
            {
                // For 发言稿, the saved string is language|occasion|content. The server receives
                // language, content, occasion, so the saved and sent orders differ.
                this.零_十五.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    initLanguageTypes(conditions[0]);
                    this.Fayan1.Text = conditions[1];
                    this.Fayan2.Text = conditions[2];
                }
            }
            else if (templateModel.title == "日程计划")
            {
                // For 日程计划, the saved string is topic|schedule time.
                this.零_十六.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.Richeng1.Text = conditions[0];
                    this.Richeng2.Text = conditions[1];
                }
            }
            else if (templateModel.title == "社交app个性签名")
            {
                // For 个性签名, the saved string is platform|signature. It is sent to the server in
                // the reverse order.
                this.零_十七.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.Shejiao1.Text = conditions[0];
                    this.Shejiao2.Text = conditions[1];
                }
            }
            else if (templateModel.title == "大厨私房菜")
            {
                // For 大厨私房菜, the saved string is cuisine|audience|content. The cuisine goes back
                // into cuisines and its radio group.
                this.零_十八.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    initCuisines(conditions[0]);
                    this.Caixi1.Text = conditions[1];
                    this.Caixi2.Text = conditions[2];
                }
            }
            else if (templateModel.title == "梦境分析")
            {
                // For 梦境分析, the second saved piece may be empty, because StratMake does not
                // require that box.
                this.零_十九.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.Mengjing1.Text = conditions[0];
                    this.Mengjing2.Text = conditions[1];
                }
            }
            else if (templateModel.title == "文章续写")
            {
                // For 文章续写, the saved string is article|direction. Only the direction travels in
                // the conditions array.
                this.零_二十.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.Xuxie1.Text = conditions[0];
                    this.Xuxie2.Text = conditions[1];
                }
            }
            else if (templateModel.title == "标题生成")
            {
                this.零_二十一.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.Wenzhang3.Text = conditions[0];
                }
            }

            else if (templateModel.title == "新媒体全文写作")
            {
                // For 新媒体全文写作, five pieces are restored across three radio groups and two boxes.
                // The order is content type|tone|language|keywords|count, matching the
                // conditionsMap values StratMake joins.
                this.一_一.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    initWriterContentTypes(conditions[0]);
                    initToneTypes(conditions[1]);
                    initLanguageTypes(conditions[2]);
                    this.Xinmeiti.Text = conditions[3];
                    // The restored count goes through count_TextChanged like typed input, so a
                    // non-numeric piece is cleared and a value over 3000 is clamped.
                    this.count.Text = conditions[4];
                }
            }
            else if (templateModel.title == "短视频带货文案")
            {
                this.一_二.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.Duanshipin.Text = conditions[0];
                }
            }
            else if (templateModel.title == "新媒体文章标题")
            {
                this.一_三.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.Xinmeiti1.Text = conditions[0];
                }
            }
            else if (templateModel.title == "文章SEO优化")
            {
                // For SEO, the saved string is tone|title|name|keywords|description, in the same
                // order it is sent.
                this.一_四.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    initToneTypes(conditions[0]);
                    this.Seo1.Text = conditions[1];
                    this.Seo2.Text = conditions[2];
                    this.Seo3.Text = conditions[3];
                    this.Seo4.Text = conditions[4];
                }
            }
            else if (templateModel.title == "文章章节内容")
            {
                // For 文章章节内容, the saved string is keywords|topic sentence. The server receives
                // topic sentence first.
                this.一_五.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.Zhangjie1.Text = conditions[0];
                    this.Zhangjie2.Text = conditions[1];
                }
            }
            else if (templateModel.title == "短视频带货标题")
            {
                this.二_一.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.Daihuo1.Text = conditions[0];
                    this.Daihuo2.Text = conditions[1];
                }
            }
            else if (templateModel.title == "视频灵感")
            {
                this.二_二.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    initToneTypes(conditions[0]);
                    this.Shipin1.Text = conditions[1];
                    this.Shipin2.Text = conditions[2];
                }
            }
            else if (templateModel.title == "视频吸睛开头")
            {
                this.二_三.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    initToneTypes(conditions[0]);
                    this.Xijing.Text = conditions[1];
                }
            }
            else if (templateModel.title == "视频标题")
            {
                // For 视频标题, the saved string is tone|topic|keywords. The server receives keywords
                // before topic.
                this.二_四.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    initToneTypes(conditions[0]);
                    this.Shipinb1.Text = conditions[1];
                    this.Shipinb2.Text = conditions[2];
                }
            }
            else if (templateModel.title == "短视频脚本大纲")
            {
                this.二_五.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.Shipinj1.Text = conditions[0];
                    this.Shipinj2.Text = conditions[1];
                }
            }
            else if (templateModel.title == "视频介绍")
            {
                // For 视频介绍, the saved string is tone|title|keywords. The two text fields are sent
                // in the reverse order.
                this.二_六.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    initToneTypes(conditions[0]);
                    this.Shipind1.Text = conditions[1];
                    this.Shipind2.Text = conditions[2];
                }
            }
            else if (templateModel.title == "短视频分镜灵感")
            {
                this.二_七.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.Shipinf1.Text = conditions[0];
                }
            }
            else if (templateModel.title == "文章主题及大纲")
            {
                this.三_一.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    initToneTypes(conditions[0]);
                    this.Wenzhang.Text = conditions[1];
                }
            }
            else if (templateModel.title == "论文大纲")
            {
                this.三_二.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.Lunwen1.Text = conditions[0];
                    this.Lunwen2.Text = conditions[1];
                }
            }
            else if (templateModel.title == "论文摘要")
            {
                this.三_三.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.Lunwen3.Text = conditions[0];
                    this.Lunwen4.Text = conditions[1];
                }
            }
            else if (templateModel.title == "论文标题")
            {
                this.三_四.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.Lunwen5.Text = conditions[0];
                }
            }
            else if (templateModel.title == "雅思大作文")
            {
                this.三_五.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.Yasi.Text = conditions[0];
                }
            }
            else if (templateModel.title == "学生会活动策划")
            {
                // For 学生会活动策划, the saved order is theme|place|time|keywords. The server receives
                // theme, keywords, place, time.
                this.三_六.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.Xuesheng1.Text = conditions[0];
                    this.Xuesheng2.Text = conditions[1];
                    this.Xuesheng3.Text = conditions[2];
                    this.Xuesheng4.Text = conditions[3];
                }
            }
            else if (templateModel.title == "产品特性描述")
            {
                this.四_一.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    initToneTypes(conditions[0]);
                    this.Chanping1.Text = conditions[1];
                    this.Chanping2.Text = conditions[2];
                }
            }
            else if (templateModel.title == "产品简介")
            {
                this.四_二.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    initToneTypes(conditions[0]);
                    this.Cpdesc1.Text = conditions[1];
                    this.Cpdesc2.Text = conditions[2];
                }
            }
            else if (templateModel.title == "产品卖点罗列")
            {
                // For 产品卖点罗列, there are four saved pieces. The third text box is optional in
                // StratMake and may come back empty.
                this.四_三.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    initToneTypes(conditions[0]);
                    this.Chanpin1.Text = conditions[1];
                    this.Chanpin2.Text = conditions[2];
                    this.Chanpin3.Text = conditions[3];
                }
            }
            else if (templateModel.title == "商品优质好评")
            {
                this.四_四.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    initToneTypes(conditions[0]);
                    this.Chanpin4.Text = conditions[1];
                    this.Chanpin5.Text = conditions[2];
                }
            }
            else if (templateModel.title == "营销文案-引导下单")
            {
                this.五_一.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.Yinxiao1.Text = conditions[0];
                    this.Yinxiao2.Text = conditions[1];
                }
            }
            else if (templateModel.title == "“离婚式”广告")
            {
                this.五_二.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.Linhun1.Text = conditions[0];
                    this.Linhun2.Text = conditions[1];
                }
            }
            else if (templateModel.title == "Slogan广告语")
            {
                this.五_三.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.Slogan.Text = conditions[0];
                }
            }
            else if (templateModel.title == "广告描述")
            {
                // The 广告 and facebook branches share one shape: tone|product name|second text.
                // StratMake sends the second text before the name in each of them.
                this.五_四.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    initToneTypes(conditions[0]);
                    this.Guang1.Text = conditions[1];
                    this.Guang2.Text = conditions[2];
                }
            }
            else if (templateModel.title == "广告标语")
            {
                this.五_五.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    initToneTypes(conditions[0]);
                    this.Guang3.Text = conditions[1];
                    this.Guang4.Text = conditions[2];
                }
            }
            else if (templateModel.title == "facebook广告标题")
            {
                this.五_六.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    initToneTypes(conditions[0]);
                    this.Guang5.Text = conditions[1];
                    this.Guang6.Text = conditions[2];
                }
            }
            else if (templateModel.title == "facebook广告描述")
            {
                this.五_七.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    initToneTypes(conditions[0]);
                    this.Guang7.Text = conditions[1];
                    this.Guang8.Text = conditions[2];
                }
            }
            else if (templateModel.title == "网站首页SEO优化")
            {
                // For 网站首页SEO优化, the saved string is tone|name|intro|keywords. The server receives
                // intro before name.
                this.六_一.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    initToneTypes(conditions[0]);
                    this.wangzhan1.Text = conditions[1];
                    this.wangzhan2.Text = conditions[2];
                    this.wangzhan3.Text = conditions[3];
                }
            }
            else if (templateModel.title == "网页大标题")
            {
                this.六_二.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    initToneTypes(conditions[0]);
                    this.Wangye1.Text = conditions[1];
                    this.Wangye2.Text = conditions[2];
                    this.Wangye3.Text = conditions[3];
                }
            }
            else if (templateModel.title == "公司背景")
            {
                this.六_三.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    initToneTypes(conditions[0]);
                    this.Gongsi1.Text = conditions[1];
                    this.Gongsi2.Text = conditions[2];
                }
            }
            else if (templateModel.title == "产品核心价值")
            {
                this.六_四.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    initToneTypes(conditions[0]);
                    this.Gongsi3.Text = conditions[1];
                }
            }
            else if (templateModel.title == "产品核心要点")
            {
                this.六_五.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    initToneTypes(conditions[0]);
                    this.Gongsi4.Text = conditions[1];
                    this.Gongsi5.Text = conditions[2];
                }
            }
            else if (templateModel.title == "公司或产品起名")
            {
                // For 起名, the saved string is tone|business intro|keywords, in the same order it
                // is sent.
                this.六_六.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    initToneTypes(conditions[0]);
                    this.tbnaming1.Text = conditions[1];
                    this.tbnaming2.Text = conditions[2];
                }
            }
            else if (templateModel.title == "人物塑造")
            {
                this.七_一.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    initToneTypes(conditions[0]);
                    this.Renwu1.Text = conditions[1];
                    this.Renwu2.Text = conditions[2];
                }
            }
            else if (templateModel.title == "赛博朋克鬼故事")
            {
                this.七_二.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.Saibo.Text = conditions[0];
                }
            }
            else if (templateModel.title == "疯狂星期四")
            {
                this.七_三.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.Fengkuang.Text = conditions[0];
                }
            }
            else if (templateModel.title == "对联")
            {
                this.七_四.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.Duilian.Text = conditions[0];
                }
            }
            else if (templateModel.title == "散文")
            {
                this.七_五.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.Sanwen1.Text = conditions[0];
                    this.Sanwen2.Text = conditions[1];
                }
            }
            else if (templateModel.title == "现代诗")
            {
                // For 现代诗, the poem type goes back through initPoesy, and the two text boxes take
                // positions 1 and 2.
                this.七_六.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    initPoesy(conditions[0]);
                    this.Shi1.Text = conditions[1];
                    this.Shi2.Text = conditions[2];
                }
            }
            else if (templateModel.title == "废话文学生成器")
            {
                this.七_七.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.Feihua.Text = conditions[0];
                }
            }
            else if (templateModel.title == "创意故事")
            {
                this.七_八.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    initToneTypes(conditions[0]);
                    this.tbStory.Text = conditions[1];
                }
            }
            else if (templateModel.title == "年度致辞")
            {
                // For 年度致辞, language comes first and tone second, the reverse of most templates.
                // StratMake saves them in this order.
                this.八_零.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    initLanguageTypes(conditions[0]);
                    initToneTypes(conditions[1]);
                    this.zc_huodongchangjing.Text = conditions[2];
                    this.zc_shenfen.Text = conditions[3];
                    this.zc_num.Text = conditions[4];
                }
            }
            else if (templateModel.title == "跨年文案")
            {
                this.八_一.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.kn_keyword.Text = conditions[0];
                }
            }
            else if (templateModel.title == "年终评语")
            {
                // For 年终评语, the four pieces map to parameter1 through parameter4 of the
                // conditionsMap in StratMake, in the same order.
                this.八_二.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.py_duixiang.Text = conditions[0];
                    this.py_shiji.Text = conditions[1];
                    this.py_num.Text = conditions[2];
                    this.py_languageStyle.Text = conditions[3];
                }
            }
            else if (templateModel.title == "年会策划方案")
            {
                // For 年会策划方案, six pieces map to parameter1 through parameter6.
                this.八_三.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.nh_subject.Text = conditions[0];
                    this.nh_goal.Text = conditions[1];
                    this.nh_content.Text = conditions[2];
                    this.nh_device.Text = conditions[3];
                    this.nh_hotel.Text = conditions[4];
                    this.nh_money.Text = conditions[5];
                }
            }
            else if (templateModel.title == "年度总结")
            {
                this.八_四.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.zj_Year.Text = conditions[0];
                    this.zj_job.Text = conditions[1];
                    this.zj_num.Text = conditions[2];
                }
            }
            else if (templateModel.title == "主持稿")
            {
                this.八_五.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.zc_changjing.Text = conditions[0];
                    this.zc_subject.Text = conditions[1];
                    this.zc_liucheng.Text = conditions[2];
                    this.zc_zhuciren.Text = conditions[3];
                }
            }
            else if (templateModel.title == "期末总结")
            {
                this.八_六.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.qm_shenfen.Text = conditions[0];
                    this.qm_content.Text = conditions[1];
                    this.qm_num.Text = conditions[2];
                }
            }
            else if (templateModel.title == "放假通知")
            {
                // For 放假通知, position 0 restores the notify target radio group through
                // initNotifyTarget.
                this.八_七.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    initNotifyTarget(conditions[0]);
                    this.fj_yuanyin.Text = conditions[1];
                    this.fj_notifier.Text = conditions[2];
                    this.fj_time.Text = conditions[3];
                }
            }
            else if (templateModel.title == "节目串词")
            {
                this.八_八.Visibility = Visibility.Visible;
                if (writingModel.conditions != null && writingModel.conditions.Length > 0)
                {
                    this.jm_subject.Text = conditions[0];
                    this.jm_content.Text = conditions[1];
                }
            }


            else
            {
                // Templates without a built-in panel are shown in a modal Creation dialog driven
                // by the template url. ShowDialog blocks until that dialog closes.
                daltelor.UserComponent.Creation form = new daltelor.UserComponent.Creation(templateModel.url);
                form.ShowDialog();
            }
        }

        /// <summary>
        /// This is shared by every word-count box. Non-digit input clears the box. A number above
        /// 3000 is replaced with "3000", and the nested TextChanged that follows passes both
        /// checks, so it does not loop.
        /// </summary>
        private void count_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The TextBox here is the HandyControl alias from the usings. A sender of any other
            // type gives null, and the next line throws.
            TextBox text = sender as TextBox;
            if (!IsNumericInput(text.Text))
            {
                text.Text = "";
            }
            else
            {
                if (IsExceedsMaxValue(text.Text))
                {
                    text.Text = "3000";
                }
            }

        }

        /// <summary>
        /// Creation needs a logged-in user. An empty or whitespace userid setting sends the user to
        /// the main window's login flow instead.
        /// </summary>
        private void ClickInput(object sender, RoutedEventArgs e)
        {
            if (UserInfo.GetSettingString("userid").Trim().Length == 0)
            {
                _mainWindow.ClickLogin(null, null);
                return;
            }
            // Nothing is validated here. StratMake checks the fields of the current template
            // itself.
            StratMake();
        }

        /// <summary>
        /// The page title picks one branch. Each branch rejects empty required fields with a Growl
        /// message and returns before any UI state changes. It then fills the request and records
        /// the same inputs, pipe-joined, in writingModel.conditions for a later restore. The
        /// request carries either a positional "conditions" array or a keyed "conditionsMap", plus
        /// a promptId. In several branches the array order differs from the saved order, so both
        /// must be kept consistent when fields change.
        /// </summary>
        private async void StratMake()
        {
            // param is the request body. content becomes its positional "conditions" array.
            // condictionMap becomes "conditionsMap" for the templates that use keys.
            var param = new JObject();
            var content = new JArray();
            var condictionMap = new JObject();
            if (title == "智能写作")
            {
                // Text that is only whitespace counts as empty, but the untrimmed text is what
                // gets sent and saved.
                if ("" == Zidingyi.Text.Trim())
                {
                    Growl.Info("请输入文本");
                    return;
                }
                // For 智能写作, the tone goes first and the free text second. The saved string uses
                // the same order.
                content.Add(zdyStyle);
                content.Add(Zidingyi.Text);
                param.Add("conditions", content);
                param.Add("promptId", "56");

                // For example, tone 有说服力 with text "hello" is saved as "有说服力|hello".
                writingModel.conditions = zdyStyle + "|" + Zidingyi.Text;
            }
            else if (title == "AI绘画描述词")
            {
                if ("" == Huihua.Text.Trim())
                {
                    Growl.Info("请输入文本");
                    return;
                }
                content.Add(Huihua.Text);
                param.Add("conditions", content);
                param.Add("promptId", "57");

                writingModel.conditions = Huihua.Text;
            }
            else if (title == "全文写作(步骤式）")
            {
                // All four boxes are required. They are checked in this order, and each shows its
                // own message.
                if (string.IsNullOrEmpty(Quanwen1.Text.Trim()))
                {
                    Growl.Info("请输入标题");
                    return;
                }
                if (string.IsNullOrEmpty(Quanwen2.Text.Trim()))
                {
                    Growl.Info("请输入大纲");
                    return;
                }
                if (string.IsNullOrEmpty(Quanwen3.Text.Trim()))
                {
                    Growl.Info("请输入关键词");
                    return;
                }
                if (string.IsNullOrEmpty(Quanwen4.Text.Trim()))
                {
                    Growl.Info("请输入内容");
                    return;
                }
                // The server receives language, tone, keywords, title, outline, content. The saved
                // string starts with tone, language, then the boxes in numeric order.
                content.Add(zdyLanugh);
                content.Add(zdyStyle);
                content.Add(Quanwen3.Text);
                content.Add(Quanwen1.Text);
                content.Add(Quanwen2.Text);
                content.Add(Quanwen4.Text);
                param.Add("conditions", content);
                param.Add("promptId", "71");
                writingModel.conditions = zdyStyle + "|" + zdyLanugh + "|" + Quanwen1.Text + "|" + Quanwen2.Text + "|" + Quanwen3.Text + "|" + Quanwen4.Text;
            }
            else if (title == "日报/周报/月报")
            {
                if (string.IsNullOrEmpty(ZhouBao.Text.Trim()))
                {
                    Growl.Info("请输入工作内容");
                    return;
                }
                // The report period from the radio group is sent first, then the work content.
                content.Add(jihua);
                content.Add(ZhouBao.Text);
                param.Add("conditions", content);
                param.Add("promptId", "38");
                writingModel.conditions = jihua + "|" + ZhouBao.Text;
            }
            else if (title == "文章开头段")
            {
                if (string.IsNullOrEmpty(Wenzhang1.Text.Trim()))
                {
                    Growl.Info("请输入文章标题");
                    return;
                }
                // This template sends a single-element conditions array holding the article title.
                content.Add(Wenzhang1.Text);
                param.Add("conditions", content);
                param.Add("promptId", "47");

                writingModel.conditions = Wenzhang1.Text;
            }
            else if (title == "带货视频口播稿")
            {
                if (string.IsNullOrEmpty(Daihuo3.Text.Trim()))
                {
                    Growl.Info("请输入公司/产品名称");
                    return;
                }
                if (string.IsNullOrEmpty(Daihuo4.Text.Trim()))
                {
                    Growl.Info("请输入产品介绍");
                    return;
                }
                // Product name and introduction are both required and are sent in box order.
                content.Add(Daihuo3.Text);
                content.Add(Daihuo4.Text);
                param.Add("conditions", content);
                param.Add("promptId", "61");
                writingModel.conditions = Daihuo3.Text + "|" + Daihuo4.Text;
            }
            else if (title == "营销文案-戳痛点")
            {
                if ("" == YinXiaoWen1.Text.Trim())
                {
                    Growl.Info("请输入目标人群");
                    return;
                }
                if ("" == YinXiaoWen2.Text.Trim())
                {
                    Growl.Info("请输入产品");
                    return;
                }
                // For 戳痛点, tone comes first, then target group and product.
                content.Add(zdyStyle);
                content.Add(YinXiaoWen1.Text);
                content.Add(YinXiaoWen2.Text);
                param.Add("conditions", content);
                param.Add("promptId", "76");
                writingModel.conditions = zdyStyle + "|" + YinXiaoWen1.Text + "|" + YinXiaoWen2.Text;
            }
            else if (title == "餐馆探店文案")
            {
                if (string.IsNullOrEmpty(Canguan1.Text.Trim()))
                {
                    Growl.Info("请输入餐馆名称");
                    return;
                }
                if (string.IsNullOrEmpty(Canguan2.Text.Trim()))
                {
                    Growl.Info("请输入餐馆位置");
                    return;
                }
                if (string.IsNullOrEmpty(Canguan3.Text.Trim()))
                {
                    Growl.Info("请输入招牌菜");
                    return;
                }
                // All three restaurant fields are required. They are sent and saved in the same
                // order.
                content.Add(Canguan1.Text);
                content.Add(Canguan2.Text);
                content.Add(Canguan3.Text);
                param.Add("conditions", content);
                param.Add("promptId", "89");
                writingModel.conditions = Canguan1.Text + "|" + Canguan2.Text + "|" + Canguan3.Text;
            }
            else if (title == "景点打卡文案")
            {
                if (string.IsNullOrEmpty(Jingdian1.Text.Trim()))
                {
                    Growl.Info("请输入景点名称");
                    return;
                }
                content.Add(Jingdian1.Text);
                param.Add("conditions", content);
                param.Add("promptId", "90");
                writingModel.conditions = Jingdian1.Text;
            }
            else if (title == "标题生成")
            {
                if (string.IsNullOrEmpty(Wenzhang3.Text.Trim()))
                {
                    Growl.Info("请输入内容");
                    return;
                }
                // 标题生成 sends its text under a plain "content" key and no conditions array.
                param.Add("content", Wenzhang3.Text);
                param.Add("promptId", "26");

                writingModel.conditions = Wenzhang3.Text;
            }
            else if (title == "概括总结")
            {
                if (string.IsNullOrEmpty(Gaikuo1.Text.Trim()))
                {
                    Growl.Info("请输入描述");
                    return;
                }
                // For 概括总结, the tone leads the array and the description follows.
                content.Add(zdyStyle);
                content.Add(Gaikuo1.Text);
                param.Add("conditions", content);
                param.Add("promptId", "101");

                writingModel.conditions = zdyStyle + "|" + Gaikuo1.Text;
            }
            else if (title == "发言稿")
            {
                if (string.IsNullOrEmpty(Fayan1.Text.Trim()))
                {
                    Growl.Info("请输入发言场合");
                    return;
                }
                if (string.IsNullOrEmpty(Fayan2.Text.Trim()))
                {
                    Growl.Info("请输入内容");
                    return;
                }
                // For 发言稿, the server receives content before occasion, while the saved string
                // keeps occasion before content.
                content.Add(zdyLanugh);
                content.Add(Fayan2.Text);
                content.Add(Fayan1.Text);
                param.Add("conditions", content);
                param.Add("promptId", "97");
                writingModel.conditions = zdyLanugh + "|" + Fayan1.Text + "|" + Fayan2.Text;
            }
            else if (title == "日程计划")
            {
                if (string.IsNullOrEmpty(Richeng1.Text.Trim()))
                {
                    Growl.Info("请输入主题/关键词");
                    return;
                }
                if (string.IsNullOrEmpty(Richeng2.Text.Trim()))
                {
                    Growl.Info("请输入日程时间");
                    return;
                }
                // For 日程计划, the topic and time are sent and saved in box order.
                content.Add(Richeng1.Text);
                content.Add(Richeng2.Text);
                param.Add("conditions", content);
                param.Add("promptId", "94");
                writingModel.conditions = Richeng1.Text + "|" + Richeng2.Text;
            }
            else if (title == "社交app个性签名")
            {
                if (string.IsNullOrEmpty(Shejiao1.Text.Trim()))
                {
                    Growl.Info("请输入社交平台");
                    return;
                }
                if (string.IsNullOrEmpty(Shejiao2.Text.Trim()))
                {
                    Growl.Info("请输入个签");
                    return;
                }
                // The signature text is sent before the platform, the reverse of the saved order.
                content.Add(Shejiao2.Text);
                content.Add(Shejiao1.Text);
                param.Add("conditions", content);
                param.Add("promptId", "96");
                writingModel.conditions = Shejiao1.Text + "|" + Shejiao2.Text;
            }
            else if (title == "大厨私房菜")
            {
                if (string.IsNullOrEmpty(Caixi1.Text.Trim()))
                {
                    Growl.Info("请输入受众人群");
                    return;
                }
                if (string.IsNullOrEmpty(Caixi2.Text.Trim()))
                {
                    Growl.Info("请输入内容");
                    return;
                }
                // The server receives cuisine, content, audience. The saved string is
                // cuisine|audience|content.
                content.Add(cuisines);
                content.Add(Caixi2.Text);
                content.Add(Caixi1.Text);
                param.Add("conditions", content);
                param.Add("promptId", "75");
                writingModel.conditions = cuisines + "|" + Caixi1.Text + "|" + Caixi2.Text;
            }
            else if (title == "梦境分析")
            {
                if (string.IsNullOrEmpty(Mengjing1.Text.Trim()))
                {
                    Growl.Info("请输入关键词");
                    return;
                }
                // Only the keyword box is required. The second box is sent even when empty, and
                // the request carries an empty "content" key.
                content.Add(Mengjing1.Text);
                content.Add(Mengjing2.Text);
                param.Add("conditions", content);
                param.Add("content", "");
                param.Add("promptId", "64");
                writingModel.conditions = Mengjing1.Text + "|" + Mengjing2.Text;
            }
            else if (title == "文章续写")
            {
                if (string.IsNullOrEmpty(Xuxie1.Text.Trim()))
                {
                    Growl.Info("请输入文章内容");
                    return;
                }
                // The direction box is optional and is the only array element. The article itself
                // goes under "content".
                content.Add(Xuxie2.Text);
                param.Add("conditions", content);
                param.Add("content", Xuxie1.Text);
                param.Add("promptId", "29");
                writingModel.conditions = Xuxie1.Text + "|" + Xuxie2.Text;
            }


            else if (title == "新媒体全文写作")
            {
                if ("" == Xinmeiti.Text.Trim())
                {
                    Growl.Info("请输入文本");
                    return;
                }
                // This template sends a keyed "conditionsMap" instead of a positional array.
                condictionMap.Add("content", xmtConteng);
                condictionMap.Add("tone", zdyStyle);
                condictionMap.Add("language", zdyLanugh);
                condictionMap.Add("keywords", Xinmeiti.Text);
                // The count box is not checked here. count_TextChanged keeps it to digits up to
                // 3000 or empty, so an empty string can be sent as "num".
                condictionMap.Add("num", count.Text);
                param.Add("conditionsMap", condictionMap);
                param.Add("promptId", "11302");
                // The saved order here matches the restore order in ChooseOneOfMenuList: content
                // type, tone, language, keywords, count.
                writingModel.conditions = xmtConteng + "|" + zdyStyle + "|" + zdyLanugh + "|" + Xinmeiti.Text + "|" + count.Text;
            }
            else if (title == "新媒体文章标题")
            {
                if (string.IsNullOrEmpty(Xinmeiti1.Text.Trim()))
                {
                    Growl.Info("请输入关键词");
                    return;
                }
                // This template sends only the keyword as a one-element array.
                content.Add(Xinmeiti1.Text);
                param.Add("conditions", content);
                param.Add("promptId", "79");
                writingModel.conditions = Xinmeiti1.Text;
            }
            else if (title == "短视频带货文案")
            {
                if ("" == Duanshipin.Text.Trim())
                {
                    Growl.Info("请输入文本");
                    return;
                }
                content.Add(Duanshipin.Text);
                param.Add("conditions", content);
                param.Add("promptId", "95");
                writingModel.conditions = Duanshipin.Text;
            }
            else if (title == "文章SEO优化")
            {
                if ("" == Seo1.Text.Trim())
                {
                    Growl.Info("请输入标题");
                    return;
                }
                if ("" == Seo2.Text.Trim())
                {
                    Growl.Info("请输入名称");
                    return;
                }
                if ("" == Seo3.Text.Trim())
                {
                    Growl.Info("请输入关键词");
                    return;
                }
                if ("" == Seo4.Text.Trim())
                {
                    Growl.Info("请输入描述");
                    return;
                }
                // All four SEO fields are required. They are sent after the tone in the same order
                // they are saved.
                content.Add(zdyStyle);
                content.Add(Seo1.Text);
                content.Add(Seo2.Text);
                content.Add(Seo3.Text);
                content.Add(Seo4.Text);
                param.Add("conditions", content);
                param.Add("promptId", "46");
                writingModel.conditions = zdyStyle + "|" + Seo1.Text + "|" + Seo2.Text + "|" + Seo3.Text + "|" + Seo4.Text;
            }
            else if (title == "文章章节内容")
            {
                if (string.IsNullOrEmpty(Zhangjie1.Text.Trim()))
                {
                    Growl.Info("请输入关键词");
                    return;
                }
                if (string.IsNullOrEmpty(Zhangjie2.Text.Trim()))
                {
                    Growl.Info("请输入主题句");
                    return;
                }
                // The topic sentence is sent first, while the saved string starts with the
                // keywords.
                content.Add(Zhangjie2.Text);
                content.Add(Zhangjie1.Text);
                param.Add("conditions", content);
                param.Add("promptId", "44");
                writingModel.conditions = Zhangjie1.Text + "|" + Zhangjie2.Text;
            }
            else if (title == "短视频带货标题")
            {
                if ("" == Daihuo1.Text.Trim())
                {
                    Growl.Info("请输入产品名称");
                    return;
                }
                if ("" == Daihuo2.Text.Trim())
                {
                    Growl.Info("请输入产品介绍");
                    return;
                }
                // Product name then introduction are both required and keep the same order in the
                // request and the saved string.
                content.Add(Daihuo1.Text);
                content.Add(Daihuo2.Text);
                param.Add("conditions", content);
                param.Add("promptId", "63");
                writingModel.conditions = Daihuo1.Text + "|" + Daihuo2.Text;
            }
            else if (title == "视频灵感")
            {
                if ("" == Shipin1.Text.Trim())
                {
                    Growl.Info("请输入话题");
                    return;
                }
                if ("" == Shipin2.Text.Trim())
                {
                    Growl.Info("请输入关键词");
                    return;
                }
                // For 视频灵感, the tone is followed by topic and keywords.
                content.Add(zdyStyle);
                content.Add(Shipin1.Text);
                content.Add(Shipin2.Text);
                param.Add("conditions", content);
                param.Add("promptId", "59");
                writingModel.conditions = zdyStyle + "|" + Shipin1.Text + "|" + Shipin2.Text;
            }
            else if (title == "视频吸睛开头")
            {
                if ("" == Xijing.Text.Trim())
                {
                    Growl.Info("请输入标题");
                    return;
                }
                content.Add(zdyStyle);
                content.Add(Xijing.Text);
                param.Add("conditions", content);
                param.Add("promptId", "58");
                writingModel.conditions = zdyStyle + "|" + Xijing.Text;
            }
            else if (title == "视频标题")
            {
                if ("" == Shipinb1.Text.Trim())
                {
                    Growl.Info("请输入话题");
                    return;
                }
                if ("" == Shipinb2.Text.Trim())
                {
                    Growl.Info("请输入关键词");
                    return;
                }
                // The server receives keywords before topic. The saved string keeps topic before
                // keywords.
                content.Add(zdyStyle);
                content.Add(Shipinb2.Text);
                content.Add(Shipinb1.Text);
                param.Add("conditions", content);
                param.Add("promptId", "66");
                writingModel.conditions = zdyStyle + "|" + Shipinb1.Text + "|" + Shipinb2.Text;
            }
            else if (title == "短视频脚本大纲")
            {
                if ("" == Shipinj1.Text.Trim())
                {
                    Growl.Info("请输入主题");
                    return;
                }
                if ("" == Shipinj2.Text.Trim())
                {
                    Growl.Info("请输入关键词");
                    return;
                }
                content.Add(Shipinj1.Text);
                content.Add(Shipinj2.Text);
                param.Add("conditions", content);
                param.Add("promptId", "62");
                writingModel.conditions = Shipinj1.Text + "|" + Shipinj2.Text;
            }
            else if (title == "视频介绍")
            {
                if ("" == Shipind1.Text.Trim())
                {
                    Growl.Info("请输入视频标题");
                    return;
                }
                if ("" == Shipind2.Text.Trim())
                {
                    Growl.Info("请输入关键词");
                    return;
                }
                // The server receives keywords before the video title. The saved string keeps the
                // title first.
                content.Add(zdyStyle);
                content.Add(Shipind2.Text);
                content.Add(Shipind1.Text);
                param.Add("conditions", content);
                param.Add("promptId", "60");
                writingModel.conditions = zdyStyle + "|" + Shipind1.Text + "|" + Shipind2.Text;
            }
            else if (title == "短视频分镜灵感")
            {
                if ("" == Shipinf1.Text.Trim())
                {
                    Growl.Info("请输入视频标题");
                    return;
                }
                content.Add(Shipinf1.Text);
                param.Add("conditions", content);
                param.Add("promptId", "65");
                writingModel.conditions = Shipinf1.Text;
            }
            else if (title == "文章主题及大纲")
            {
                if ("" == Wenzhang.Text.Trim())
                {
                    Growl.Info("请输入推文关键词");
                    return;
                }
                // For 文章主题及大纲, the tone leads and the keyword text follows.
                content.Add(zdyStyle);
                content.Add(Wenzhang.Text);
                param.Add("conditions", content);
                param.Add("promptId", "45");
                writingModel.conditions = zdyStyle + "|" + Wenzhang.Text;
            }
            else if (title == "论文大纲")
            {
                if ("" == Lunwen1.Text.Trim())
                {
                    Growl.Info("请输入论文题目");
                    return;
                }
                if ("" == Lunwen2.Text.Trim())
                {
                    Growl.Info("请输入论文关键词");
                    return;
                }
                // The paper title and keywords are sent and saved in box order.
                content.Add(Lunwen1.Text);
                content.Add(Lunwen2.Text);
                param.Add("conditions", content);
                param.Add("promptId", "83");
                writingModel.conditions = Lunwen1.Text + "|" + Lunwen2.Text;
            }
            else if (title == "论文摘要")
            {
                if ("" == Lunwen3.Text.Trim())
                {
                    Growl.Info("请输入论文题目");
                    return;
                }
                if ("" == Lunwen4.Text.Trim())
                {
                    Growl.Info("请输入论文关键词");
                    return;
                }
                content.Add(Lunwen3.Text);
                content.Add(Lunwen4.Text);
                param.Add("conditions", content);
                param.Add("promptId", "81");
                writingModel.conditions = Lunwen3.Text + "|" + Lunwen4.Text;
            }
            else if (title == "论文标题")
            {
                if ("" == Lunwen5.Text.Trim())
                {
                    Growl.Info("请输入论文关键词");
                    return;
                }
                content.Add(Lunwen5.Text);
                param.Add("conditions", content);
                param.Add("promptId", "82");
                writingModel.conditions = Lunwen5.Text;
            }
            else if (title == "雅思大作文")
            {
                if ("" == Yasi.Text.Trim())
                {
                    Growl.Info("请输入作文主题");
                    return;
                }
                content.Add(Yasi.Text);
                param.Add("conditions", content);
                param.Add("promptId", "73");
                writingModel.conditions = Yasi.Text;
            }
            else if (title == "学生会活动策划")
            {
                if ("" == Xuesheng1.Text.Trim())
                {
                    Growl.Info("请输入活动主题");
                    return;
                }
                if ("" == Xuesheng2.Text.Trim())
                {
                    Growl.Info("请输入活动地点");
                    return;
                }
                if ("" == Xuesheng3.Text.Trim())
                {
                    Growl.Info("请输入活动时间");
                    return;
                }
                if ("" == Xuesheng4.Text.Trim())
                {
                    Growl.Info("请输入关键词");
                    return;
                }
                // The server receives theme, keywords, place, time. The saved string keeps the
                // boxes in numeric order.
                content.Add(Xuesheng1.Text);
                content.Add(Xuesheng4.Text);
                content.Add(Xuesheng2.Text);
                content.Add(Xuesheng3.Text);
                param.Add("conditions", content);
                param.Add("promptId", "100");
                writingModel.conditions = Xuesheng1.Text + "|" + Xuesheng2.Text + "|" + Xuesheng3.Text + "|" + Xuesheng4.Text;
            }
            else if (title == "产品特性描述")
            {
                if ("" == Chanping1.Text.Trim())
                {
                    Growl.Info("请输入产品名称");
                    return;
                }
                if ("" == Chanping2.Text.Trim())
                {
                    Growl.Info("请输入产品特点");
                    return;
                }
                // For 产品特性描述, the tone is followed by product name and features.
                content.Add(zdyStyle);
                content.Add(Chanping1.Text);
                content.Add(Chanping2.Text);
                param.Add("conditions", content);
                param.Add("promptId", "84");
                writingModel.conditions = zdyStyle + "|" + Chanping1.Text + "|" + Chanping2.Text;
            }
            else if (title == "产品简介")
            {
                if ("" == Cpdesc1.Text.Trim())
                {
                    Growl.Info("请输入产品名称");
                    return;
                }
                if ("" == Cpdesc2.Text.Trim())
                {
                    Growl.Info("请输入产品介绍");
                    return;
                }
                content.Add(zdyStyle);
                content.Add(Cpdesc1.Text);
                content.Add(Cpdesc2.Text);
                param.Add("conditions", content);
                param.Add("promptId", "74");
                writingModel.conditions = zdyStyle + "|" + Cpdesc1.Text + "|" + Cpdesc2.Text;
            }
            else if (title == "产品卖点罗列")
            {
                if ("" == Chanpin1.Text.Trim())
                {
                    Growl.Info("请输入产品名称");
                    return;
                }
                if ("" == Chanpin2.Text.Trim())
                {
                    Growl.Info("请输入产品信息");
                    return;
                }
                // Only the first two product boxes are validated. The third is sent and saved even
                // when empty.
                content.Add(zdyStyle);
                content.Add(Chanpin1.Text);
                content.Add(Chanpin2.Text);
                content.Add(Chanpin3.Text);
                param.Add("conditions", content);
                param.Add("promptId", "86");
                writingModel.conditions = zdyStyle + "|" + Chanpin1.Text + "|" + Chanpin2.Text + "|" + Chanpin3.Text;
            }
            else if (title == "商品优质好评")
            {
                if ("" == Chanpin4.Text.Trim())
                {
                    Growl.Info("请输入商品名称");
                    return;
                }
                if ("" == Chanpin5.Text.Trim())
                {
                    Growl.Info("请输入商品特点");
                    return;
                }
                content.Add(zdyStyle);
                content.Add(Chanpin4.Text);
                content.Add(Chanpin5.Text);
                param.Add("conditions", content);
                param.Add("promptId", "85");
                writingModel.conditions = zdyStyle + "|" + Chanpin4.Text + "|" + Chanpin5.Text;
            }
            else if (title == "营销文案-引导下单")
            {
                if ("" == Yinxiao1.Text.Trim())
                {
                    Growl.Info("请输入产品名称");
                    return;
                }
                // This second box is compared without Trim, so only a truly empty box is rejected
                // and whitespace passes. The same untrimmed check appears on the second field of
                // the next several templates.
                if ("" == Yinxiao2.Text)
                {
                    Growl.Info("请输入目标人群");
                    return;
                }
                content.Add(Yinxiao1.Text);
                content.Add(Yinxiao2.Text);
                param.Add("conditions", content);
                param.Add("promptId", "107");
                writingModel.conditions = Yinxiao1.Text + "|" + Yinxiao2.Text;
            }
            else if (title == "“离婚式”广告")
            {
                if ("" == Linhun1.Text.Trim())
                {
                    Growl.Info("请输入产品名称");
                    return;
                }
                if ("" == Linhun2.Text)
                {
                    Growl.Info("请输入产品特色");
                    return;
                }
                content.Add(Linhun1.Text);
                content.Add(Linhun2.Text);
                param.Add("conditions", content);
                param.Add("promptId", "41");
                writingModel.conditions = Linhun1.Text + "|" + Linhun2.Text;
            }
            else if (title == "Slogan广告语")
            {
                if ("" == Slogan.Text.Trim())
                {
                    Growl.Info("请输入产品名称");
                    return;
                }
                content.Add(Slogan.Text);
                param.Add("conditions", content);
                param.Add("promptId", "42");
                writingModel.conditions = Slogan.Text;
            }
            else if (title == "广告描述")
            {
                if ("" == Guang1.Text.Trim())
                {
                    Growl.Info("请输入产品名称");
                    return;
                }
                if ("" == Guang2.Text)
                {
                    Growl.Info("请输入产品介绍");
                    return;
                }
                content.Add(zdyStyle);
                // The introduction is sent before the product name. The saved string keeps the
                // name first.
                content.Add(Guang2.Text);
                content.Add(Guang1.Text);
                param.Add("conditions", content);
                param.Add("promptId", "40");
                writingModel.conditions = zdyStyle + "|" + Guang1.Text + "|" + Guang2.Text;
            }
            else if (title == "广告标语")
            {
                if ("" == Guang3.Text.Trim())
                {
                    Growl.Info("请输入产品名称");
                    return;
                }
                if ("" == Guang4.Text)
                {
                    Growl.Info("请输入产品介绍");
                    return;
                }
                content.Add(zdyStyle);
                // Each of the 广告标语 and two facebook branches sends the description box before the
                // name box after the tone.
                content.Add(Guang4.Text);
                content.Add(Guang3.Text);
                param.Add("conditions", content);
                param.Add("promptId", "43");
                writingModel.conditions = zdyStyle + "|" + Guang3.Text + "|" + Guang4.Text;
            }
            else if (title == "facebook广告标题")
            {
                if ("" == Guang5.Text.Trim())
                {
                    Growl.Info("请输入产品名称");
                    return;
                }
                if ("" == Guang6.Text)
                {
                    Growl.Info("请输入产品描述");
                    return;
                }
                content.Add(zdyStyle);
                content.Add(Guang6.Text);
                content.Add(Guang5.Text);
                param.Add("conditions", content);
                param.Add("promptId", "69");
                writingModel.conditions = zdyStyle + "|" + Guang5.Text + "|" + Guang6.Text;
            }
            else if (title == "facebook广告描述")
            {
                if ("" == Guang7.Text.Trim())
                {
                    Growl.Info("请输入产品名称");
                    return;
                }
                if ("" == Guang8.Text)
                {
                    Growl.Info("请输入产品描述");
                    return;
                }
                content.Add(zdyStyle);
                content.Add(Guang8.Text);
                content.Add(Guang7.Text);
                param.Add("conditions", content);
                param.Add("promptId", "68");
                writingModel.conditions = zdyStyle + "|" + Guang7.Text + "|" + Guang8.Text;
            }
            else if (title == "网站首页SEO优化")
            {
                if ("" == wangzhan1.Text.Trim())
                {
                    Growl.Info("请输入产品名称");
                    return;
                }
                if ("" == wangzhan2.Text.Trim())
                {
                    Growl.Info("请输入产品介绍");
                    return;
                }
                // The keyword box uses an untrimmed check, unlike the two boxes above it.
                if ("" == wangzhan3.Text)
                {
                    Growl.Info("请输入关键词");
                    return;
                }
                // The server receives tone, intro, name, keywords. The saved string is tone, name,
                // intro, keywords.
                content.Add(zdyStyle);
                content.Add(wangzhan2.Text);
                content.Add(wangzhan1.Text);
                content.Add(wangzhan3.Text);
                param.Add("conditions", content);
                param.Add("promptId", "103");
                writingModel.conditions = zdyStyle + "|" + wangzhan1.Text + "|" + wangzhan2.Text + "|" + wangzhan3.Text;
            }
            else if (title == "网页大标题")
            {
                if ("" == Wangye1.Text.Trim())
                {
                    Growl.Info("请输入产品名称");
                    return;
                }
                if ("" == Wangye2.Text.Trim())
                {
                    Growl.Info("请输入产品介绍");
                    return;
                }
                if ("" == Wangye3.Text)
                {
                    Growl.Info("请输入客户人群");
                    return;
                }
                // For 网页大标题, the fields are sent and saved in the same box order after the tone.
                content.Add(zdyStyle);
                content.Add(Wangye1.Text);
                content.Add(Wangye2.Text);
                content.Add(Wangye3.Text);
                param.Add("conditions", content);
                param.Add("promptId", "104");
                writingModel.conditions = zdyStyle + "|" + Wangye1.Text + "|" + Wangye2.Text + "|" + Wangye3.Text;
            }
            else if (title == "公司背景")
            {
                if ("" == Gongsi1.Text.Trim())
                {
                    Growl.Info("请输入公司名称");
                    return;
                }
                if ("" == Gongsi2.Text.Trim())
                {
                    Growl.Info("请输入公司介绍");
                    return;
                }
                content.Add(zdyStyle);
                // The company introduction is sent before the company name, the reverse of the
                // saved order.
                content.Add(Gongsi2.Text);
                content.Add(Gongsi1.Text);
                param.Add("conditions", content);
                param.Add("promptId", "50");
                writingModel.conditions = zdyStyle + "|" + Gongsi1.Text + "|" + Gongsi2.Text;
            }
            else if (title == "产品核心价值")
            {
                if ("" == Gongsi3.Text.Trim())
                {
                    Growl.Info("请输入产品介绍");
                    return;
                }
                content.Add(zdyStyle);
                content.Add(Gongsi3.Text);
                param.Add("conditions", content);
                param.Add("promptId", "52");
                writingModel.conditions = zdyStyle + "|" + Gongsi3.Text ;
            }
            else if (title == "产品核心要点")
            {
                if ("" == Gongsi4.Text.Trim())
                {
                    Growl.Info("请输入产品介绍");
                    return;
                }
                // Both boxes show the same prompt text when empty.
                if ("" == Gongsi5.Text.Trim())
                {
                    Growl.Info("请输入产品介绍");
                    return;
                }
                content.Add(zdyStyle);
                // The second box is sent before the first, while the saved string keeps numeric
                // order.
                content.Add(Gongsi5.Text);
                content.Add(Gongsi4.Text);
                param.Add("conditions", content);
                param.Add("promptId", "51");
                writingModel.conditions = zdyStyle + "|" + Gongsi4.Text + "|" + Gongsi5.Text;
            }
            else if (title == "公司或产品起名")
            {
                if ("" == tbnaming1.Text.Trim())
                {
                    Growl.Info("请输入业务或产品介绍");
                    return;
                }
                if ("" == tbnaming2.Text.Trim())
                {
                    Growl.Info("请输入关键词");
                    return;
                }
                // For 起名, tone, introduction and keywords are sent and saved in the same order.
                content.Add(zdyStyle);
                content.Add(tbnaming1.Text);
                content.Add(tbnaming2.Text);
                param.Add("conditions", content);
                param.Add("promptId", "102");
                writingModel.conditions = zdyStyle + "|" + tbnaming1.Text + "|" + tbnaming2.Text;
            }
            else if (title == "人物塑造")
            {
                if ("" == Renwu1.Text.Trim())
                {
                    Growl.Info("请输入叙述人称");
                    return;
                }
                if ("" == Renwu2.Text.Trim())
                {
                    Growl.Info("请输入个人信息");
                    return;
                }
                // For 人物塑造, the tone is followed by narrative person and personal information.
                content.Add(zdyStyle);
                content.Add(Renwu1.Text);
                content.Add(Renwu2.Text);
                param.Add("conditions", content);
                param.Add("promptId", "49");
                writingModel.conditions = zdyStyle + "|" + Renwu1.Text + "|" + Renwu2.Text;
            }
            else if (title == "赛博朋克鬼故事")
            {
                if ("" == Saibo.Text.Trim())
                {
                    Growl.Info("请输入灵感");
                    return;
                }
                // The one-line templates from here to 废话文学生成器 each send a single required box as a
                // one-element array.
                content.Add(Saibo.Text);
                param.Add("conditions", content);
                param.Add("promptId", "72");
                writingModel.conditions = Saibo.Text;
            }
            else if (title == "疯狂星期四")
            {
                if ("" == Fengkuang.Text.Trim())
                {
                    Growl.Info("请输入关键词");
                    return;
                }
                content.Add(Fengkuang.Text);
                param.Add("conditions", content);
                param.Add("promptId", "55");
                writingModel.conditions = Fengkuang.Text;
            }
            else if (title == "对联")
            {
                if ("" == Duilian.Text.Trim())
                {
                    Growl.Info("请输入主题");
                    return;
                }
                content.Add(Duilian.Text);
                param.Add("conditions", content);
                param.Add("promptId", "54");
                writingModel.conditions = Duilian.Text ;
            }
            else if (title == "散文")
            {
                if ("" == Sanwen1.Text.Trim())
                {
                    Growl.Info("请输入主题");
                    return;
                }
                if ("" == Sanwen2.Text.Trim())
                {
                    Growl.Info("请输入关键词");
                    return;
                }
                content.Add(Sanwen1.Text);
                content.Add(Sanwen2.Text);
                param.Add("conditions", content);
                param.Add("promptId", "87");
                writingModel.conditions = Sanwen1.Text + "|" + Sanwen2.Text;
            }
            else if (title == "现代诗")
            {
                if ("" == Shi1.Text.Trim())
                {
                    Growl.Info("请输入诗文类型");
                    return;
                }
                if ("" == Shi2.Text.Trim())
                {
                    Growl.Info("请输入诗文关键词");
                    return;
                }
                // The poem type radio value goes first, followed by the two required text boxes.
                content.Add(poesy);
                content.Add(Shi1.Text);
                content.Add(Shi2.Text);
                param.Add("conditions", content);
                param.Add("promptId", "77");
                writingModel.conditions = poesy + "|" + Shi1.Text + "|" + Shi2.Text;
            }
            else if (title == "废话文学生成器")
            {
                if ("" == Feihua.Text.Trim())
                {
                    Growl.Info("内容为空");
                    return;
                }
                content.Add(Feihua.Text);
                param.Add("conditions", content);
                param.Add("promptId", "80");
                writingModel.conditions = Feihua.Text;
            }
            else if (title == "创意故事")
            {
                if ("" == tbStory.Text.Trim())
                {
                    Growl.Info("请输入故事介绍");
                    return;
                }
                // For 创意故事, the tone leads and the story description follows.
                content.Add(zdyStyle);
                content.Add(tbStory.Text);
                param.Add("conditions", content);
                param.Add("promptId", "98");
                writingModel.conditions = zdyStyle + "|" + tbStory.Text ;
            }
            else if (title == "年度致辞")
            {
                if ("" == this.zc_huodongchangjing.Text.Trim())
                {
                    Growl.Info("请输入活动场景");
                    return;
                }
                if ("" == this.zc_shenfen.Text.Trim())
                {
                    Growl.Info("请输入发言身份");
                    return;
                }
                if ("" == this.zc_num.Text.Trim())
                {
                    Growl.Info("请输入结果字数");
                    return;
                }
                // All three text boxes are required. Language precedes tone here, in the request
                // and in the saved string alike.
                content.Add(zdyLanugh);
                content.Add(zdyStyle);
                content.Add(this.zc_huodongchangjing.Text);
                content.Add(this.zc_shenfen.Text);
                content.Add(this.zc_num.Text);
                param.Add("conditions", content);
                param.Add("promptId", "254");
                writingModel.conditions = zdyLanugh + "|" + zdyStyle + "|" + this.zc_huodongchangjing.Text + "|" + this.zc_shenfen.Text + "|" + this.zc_num.Text;
            }
            else if (title == "跨年文案")
            {
                if ("" == this.kn_keyword.Text.Trim())
                {
                    Growl.Info("请输入关键词");
                    return;
                }
                // 跨年文案 uses the keyed map with a single "parameter1" entry.
                condictionMap.Add("parameter1", this.kn_keyword.Text);
                param.Add("conditionsMap", condictionMap);
                param.Add("promptId", "11360");
                writingModel.conditions = this.kn_keyword.Text;
            }
            else if (title == "年终评语")
            {
                if ("" == py_duixiang.Text.Trim())
                {
                    Growl.Info("请输入评语对象");
                    return;
                }
                if ("" == py_shiji.Text.Trim())
                {
                    Growl.Info("请输入主要事迹");
                    return;
                }
                if ("" == py_num.Text.Trim())
                {
                    Growl.Info("请输入结果字数");
                    return;
                }
                if ("" == py_languageStyle.Text.Trim())
                {
                    Growl.Info("请输入语言风格");
                    return;
                }
                // The four 年终评语 fields become parameter1 through parameter4 in box order.
                condictionMap.Add("parameter1", py_duixiang.Text);
                condictionMap.Add("parameter2", py_shiji.Text);
                condictionMap.Add("parameter3", py_num.Text);
                condictionMap.Add("parameter4", py_languageStyle.Text);
                param.Add("conditionsMap", condictionMap);
                param.Add("promptId", "11390");
                writingModel.conditions = this.py_duixiang.Text + "|" + this.py_shiji.Text + "|" + this.py_num.Text + "|" + py_languageStyle.Text;
            }
            else if (title == "年会策划方案")
            {
                if (string.IsNullOrEmpty(nh_subject.Text.Trim()))
                {
                    Growl.Info("请输入年会主题与风格");
                    return;
                }
                if (string.IsNullOrEmpty(nh_goal.Text.Trim()))
                {
                    Growl.Info("请输入年会目标");
                    return;
                }
                if (string.IsNullOrEmpty(nh_content.Text.Trim()))
                {
                    Growl.Info("请输入活动内容");
                    return;
                }
                if (string.IsNullOrEmpty(nh_device.Text.Trim()))
                {
                    Growl.Info("请输入技术设备");
                    return;
                }
                if (string.IsNullOrEmpty(nh_hotel.Text.Trim()))
                {
                    Growl.Info("请输入餐饮与住宿");
                    return;
                }
                if (string.IsNullOrEmpty(nh_money.Text.Trim()))
                {
                    Growl.Info("请输入预算");
                    return;
                }
                // The six 年会 fields are all required and become parameter1 through parameter6 in
                // box order.
                condictionMap.Add("parameter1", nh_subject.Text);
                condictionMap.Add("parameter2", nh_goal.Text);
                condictionMap.Add("parameter3", nh_content.Text);
                condictionMap.Add("parameter4", nh_device.Text);
                condictionMap.Add("parameter5", nh_hotel.Text);
                condictionMap.Add("parameter6", nh_money.Text);
                param.Add("conditionsMap", condictionMap);
                param.Add("promptId", "11381");
                writingModel.conditions = nh_subject.Text + "|" + nh_goal.Text + "|" + nh_content.Text + "|" + nh_device.Text + "|" + nh_hotel.Text + "|" + nh_money.Text;
            }

            else if (title == "年度总结")
            {
                if ("" == this.zj_Year.Text.Trim())
                {
                    Growl.Info("请输入年度");
                    return;
                }
                if ("" == this.zj_job.Text.Trim())
                {
                    Growl.Info("请输入工作岗位");
                    return;
                }
                if ("" == this.zj_num.Text.Trim())
                {
                    Growl.Info("请输入结果字数");
                    return;
                }
                // For 年度总结, year, job and word count are sent and saved in the same order.
                content.Add(this.zj_Year.Text);
                content.Add(this.zj_job.Text);
                content.Add(this.zj_num.Text);
                param.Add("conditions", content);
                param.Add("promptId", "196");
                writingModel.conditions = this.zj_Year.Text + "|" + this.zj_job.Text + "|" + this.zj_num.Text;
            }
            else if (title == "主持稿")
            {
                if ("" == this.zc_changjing.Text.Trim())
                {
                    Growl.Info("请输入场景");
                    return;
                }
                if ("" == this.zc_subject.Text.Trim())
                {
                    Growl.Info("请输入主题");
                    return;
                }
                if ("" == this.zc_liucheng.Text.Trim())
                {
                    Growl.Info("请输入活动流程");
                    return;
                }
                if ("" == this.zc_zhuciren.Text.Trim())
                {
                    Growl.Info("请输入主持人");
                    return;
                }
                // All four 主持稿 fields are required and keep one order in the request and the saved
                // string.
                content.Add(this.zc_changjing.Text);
                content.Add(this.zc_subject.Text);
                content.Add(this.zc_liucheng.Text);
                content.Add(this.zc_zhuciren.Text);
                param.Add("conditions", content);
                param.Add("promptId", "253");
                writingModel.conditions = this.zc_changjing.Text + "|" + this.zc_subject.Text + "|" + this.zc_liucheng.Text + "|" + this.zc_zhuciren.Text;
            }
            else if (title == "期末总结")
            {
                if ("" == this.qm_shenfen.Text.Trim())
                {
                    Growl.Info("请输入身份");
                    return;
                }
                if ("" == this.qm_content.Text.Trim())
                {
                    Growl.Info("请输入总结内容");
                    return;
                }
                if ("" == this.qm_num.Text.Trim())
                {
                    Growl.Info("请输入结果数字");
                    return;
                }
                // For 期末总结, identity, content and count are sent and saved in box order.
                content.Add(this.qm_shenfen.Text);
                content.Add(this.qm_content.Text);
                content.Add(this.qm_num.Text);
                param.Add("conditions", content);
                param.Add("promptId", "255");
                writingModel.conditions = this.qm_shenfen.Text + "|" + this.qm_content.Text + "|" + this.qm_num.Text;
            }
            else if (title == "放假通知")
            {
                if ("" == this.fj_yuanyin.Text.Trim())
                {
                    Growl.Info("请输入放假原因");
                    return;
                }
                if ("" == this.fj_notifier.Text.Trim())
                {
                    Growl.Info("请输入通知人");
                    return;
                }
                if ("" == this.fj_time.Text.Trim())
                {
                    Growl.Info("请输入放假时间");
                    return;
                }
                // The notify target radio value leads, followed by reason, notifier and time.
                content.Add(notifyTarget);
                content.Add(this.fj_yuanyin.Text);
                content.Add(this.fj_notifier.Text);
                content.Add(this.fj_time.Text);
                param.Add("conditions", content);
                param.Add("promptId", "256");
                writingModel.conditions = notifyTarget + "|" + this.fj_yuanyin.Text + "|" + this.fj_notifier.Text + "|" + this.fj_time.Text;
            }
            else if (title == "节目串词")
            {
                if ("" == this.jm_subject.Text.Trim())
                {
                    Growl.Info("请输入节目主题");
                    return;
                }
                if ("" == this.jm_content.Text.Trim())
                {
                    Growl.Info("请输入节目内容或流程");
                    return;
                }
                // For 节目串词, subject then content are both required.
                content.Add(this.jm_subject.Text);
                content.Add(this.jm_content.Text);
                param.Add("conditions", content);
                param.Add("promptId", "257");
                writingModel.conditions = this.jm_subject.Text + "|" + this.jm_content.Text;
            }
            // From here on, a request is committed: the loading overlay shows and the buttons lock
            // until the reveal ends or a quota message arrives.
            _loading.Visibility = Visibility.Visible;
            _loading.TextBox.Text = "正在创作";
            // Disabling Create here prevents a second request from starting while this one streams
            // into the shared result buffer.
            ButtonEnabled(false);
            // The output box and the reveal state are cleared before the request, so chunks from
            // this call start at index 0.
            outputText.Text = "";
            result = "";
            isResult = false;
            currentIndex = 0;
            // The returned value is not used. The generated text arrives through ReceiveChunk,
            // and the timer started below reveals it as it comes in.
            var results = await NewRequestApi.magicChatStream(param, ReceiveChunk);
            // The timer is started again after the stream call returns. If no chunk arrived, ticks
            // return early on the empty result. If chunks did arrive, the existing timer keeps
            // running.
            StartAnmiton();
        }

        /// <summary>
        /// This handles each streamed chunk raised through NewRequest.MyEvent14038 for the request
        /// this page started; StratMake hands it to magicChatStream for that request only.
        /// </summary>
        private void ReceiveChunk(string message)
        {
            // The first chunk replaces the loading overlay with the output being revealed.
            _loading.Visibility = Visibility.Hidden;
            // A chunk containing 次数已用 from a non-VIP account re-enables the buttons and opens the
            // VIP prompt. The chunk is still appended and revealed below.
            if (message.Contains("次数已用"))
            {
                if (UserInfo.GetSettingString("vipstatus") != "1")
                {
                    ButtonEnabled(true);
                    _mainWindow.ClickVip(null, null);

                }
            }
            // Chunks are concatenated in arrival order. Timer_Tick compares against this growing
            // length, so the reveal follows the stream as it grows.
            result = result + message;
            // Only the first chunk of a reply starts the timer and sets isResult. Later chunks
            // just extend result.
            if (!isResult)
            {
                StartAnmiton();
                isResult = true;
            }

        }

        /// <summary>
        /// A single DispatcherTimer is created on first use and reused, so the Tick handler is
        /// attached only once.
        /// </summary>
        private void StartAnmiton()
        {
            if (timer == null)
            {
                timer = new DispatcherTimer();
                // At 15 ms per tick the reveal runs at about 66 characters per second.
                timer.Interval = TimeSpan.FromMilliseconds(15);
                timer.Tick += new EventHandler(Timer_Tick);

            }
            // Start is called even when the timer already exists, which resumes it after
            // Timer_Tick stopped it for an earlier reply.
            timer.Start();
        }
        /// <summary>
        /// Each tick shows one more character of result. Once everything received is shown, the
        /// reveal ends only if the text ends with '|'. Otherwise the timer keeps ticking idle until
        /// more chunks arrive.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            // The timer can run before any chunk has arrived. It waits here without touching the
            // output box.
            if (result.Length == 0)
            {
                return;
            }
            // For example, with result "ab|" the ticks show "a", "ab", "ab|". On the next tick
            // currentIndex is 3, which equals the length, so the else branch runs.
            if (currentIndex < result.Length)
            {
                outputText.Text = result.Substring(0, currentIndex + 1);
                outputText.ScrollToEnd();
                currentIndex++;
            }
            else
            {
                // A trailing '|' is the signal this code treats as the end of the reply.
                if (result[result.Length - 1] == '|')
                {
                    // Every '|' in the text is removed, not only the trailing one, so "a|b|" ends
                    // as "ab".
                    outputText.Text = result.Replace("|", "");
                    timer.Stop(); // 停止时钟  
                    // Clearing isResult allows template switching again and lets the next reply's
                    // first chunk restart the timer.
                    isResult = false;
                    ButtonEnabled(true);
                }
            }
        }

        private bool IsNumericInput(string text)
        {
            // One or more ASCII digits are required, so an empty string or "12a" fails and
            // count_TextChanged clears the box.
            Regex regex = new Regex("^[0-9]+$");
            return regex.IsMatch(text);
        }

        /// <summary>
        /// The TryParse check handles input that int cannot hold. A digit string such as
        /// "99999999999" fails TryParse, returns false and is left in the box unchanged.
        /// </summary>
        private bool IsExceedsMaxValue(string text)
        {
            if (int.TryParse(text, out int number))
            {
                // The threshold is 3000, the value count_TextChanged clamps to.
                return number > 3000;
            }
            else
            {
                // 输入不是有效整数  
                return false;
            }


        }

        /// <summary>
        /// The counter shows the trimmed length in UTF-16 characters. For example, "  你好 " shows
        /// 共2字. It updates on each reveal tick as well as on typing.
        /// </summary>
        private void OutputTextChanged(object sender, TextChangedEventArgs e)
        {
            this.resultTotalNum.Text = "共" + outputText.Text.Trim().Length + "字";
        }

        private void ClickOutput(object sender, RoutedEventArgs e)
        {
            if (outputText.Text.Length > 0)
            {
                // Copying happens only when there is output. An empty box does nothing and shows
                // no message.
                Clipboard.SetDataObject(outputText.Text);
                Growl.Info("内容已经复制");
            }
        }

        /// <summary>
        /// The saved record combines the trimmed output, the template title as the question, type 0
        /// and a local timestamp. It also keeps the conditions and promptId already set on
        /// writingModel. isSaveModel decides whether the record counts as a duplicate.
        /// </summary>
        private void ClickSave(object sender, RoutedEventArgs e)
        {
            if (outputText.Text.Length > 0)
            {
                // This local title shadows the field, so this.title is used on the next line for
                // the template name.
                string title = outputText.Text.Trim();
                writingModel.text = title;
                writingModel.question = this.title;
                writingModel.type = 0;
                // The timestamp uses a 24-hour, zero-padded format, for example 2024-01-05
                // 09:03:07.
                writingModel.createTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                if (!SqliteHelperUtil.Instance.isSaveModel(writingModel))
                {
                    // Only a model that isSaveModel reports as new is inserted. Otherwise the user
                    // sees a duplicate warning and nothing is written.
                    SqliteHelperUtil.Instance.insertModel(writingModel);
                    Growl.Info("已保存");
                }
                else
                {
                    Growl.Warning("重复保存");
                }

            }
        }

        private void ClickExport(object sender, RoutedEventArgs e)
        {
            if (outputText.Text.Length > 0)
            {
                string title = outputText.Text.Trim();
                string fileName = "";
                // The suggested file name is the first five characters of the trimmed output. For
                // example, "今天天气很好" becomes "今天天气很.docx". Shorter text is used whole.
                if (title.Length > 5)
                {
                    fileName = title.Substring(0, 5);
                }
                else
                {
                    fileName = title;
                }
                String Name = fileName + ".docx";
                //选择保存路径
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.FileName = Name;
                saveFileDialog.DefaultExt = ".docx";
                saveFileDialog.Filter = "所有文件|*.*";
                // ShowDialog returns a nullable bool, and the export runs only when the user
                // confirms a path.
                if ((bool)saveFileDialog.ShowDialog())
                {
                    //获取保存路径
                    string savePath = saveFileDialog.FileName;
                    // The trimmed output is written to the chosen path by Tools.ExportWithDocX,
                    // and success is reported right after the call returns.
                    Tools.ExportWithDocX(savePath, title);
                    Growl.Info("导出成功");

                }
            }
        }

        private void Close(object sender, MouseButtonEventArgs e)
        {
            // Closing is handled by the main window, which owns where this page is shown.
            _mainWindow.CloseCustomizeAiPage();
        }

        /// <summary>
        /// This restores the saved value that StratMake sends and marks only the model whose type
        /// equals it, unchecking the rest. With no match, every item in the group ends up unchecked.
        /// </summary>
        private void initLanguageTypes(string value)
        {
            zdyLanugh = value;
            for (int i = 0; i < viewModel.LanguageTypes.Count; i++)
            {
                RadioButtonModel model = viewModel.LanguageTypes[i];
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
        /// This restores the tone the same way initLanguageTypes restores language. It sets
        /// zdyStyle so a resubmit sends the saved tone, and it checks only the ToneTypes item whose
        /// type matches exactly.
        /// </summary>
        private void initToneTypes(string value)
        {
            zdyStyle = value;
            for (int i = 0; i < viewModel.ToneTypes.Count; i++)
            {
                RadioButtonModel model = viewModel.ToneTypes[i];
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
        /// This restores the report period into jihua and the JihuaTypes group. It uses the same
        /// match-or-uncheck loop.
        /// </summary>
        private void initJiHuaTypes(string value)
        {
            jihua = value;
            for (int i = 0; i < viewModel.JihuaTypes.Count; i++)
            {
                RadioButtonModel model = viewModel.JihuaTypes[i];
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
        /// This restores the cuisine into cuisines and the Cuisines group. A value matching no item
        /// leaves the whole group unchecked while the field still holds the value.
        /// </summary>
        private void initCuisines(string value)
        {
            cuisines = value;
            for (int i = 0; i < viewModel.Cuisines.Count; i++)
            {
                RadioButtonModel model = viewModel.Cuisines[i];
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
        /// This restores the 新媒体全文写作 content type into xmtConteng and the WriterContentTypes group.
        /// </summary>
        private void initWriterContentTypes(string value)
        {
            xmtConteng = value;
            for (int i = 0; i < viewModel.WriterContentTypes.Count; i++)
            {
                RadioButtonModel model = viewModel.WriterContentTypes[i];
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
        /// This restores the poem type into poesy and the Poesy group.
        /// </summary>
        private void initPoesy(string value)
        {
            poesy = value;
            for (int i = 0; i < viewModel.Poesy.Count; i++)
            {
                RadioButtonModel model = viewModel.Poesy[i];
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
        /// The four action buttons always change together. They are disabled while a request
        /// streams and re-enabled on load, at the end of the reveal, or after a quota message.
        /// </summary>
        private void ButtonEnabled(bool isEnabled)
        {
            CopyButton.IsEnabled = isEnabled;
            SaveButton.IsEnabled = isEnabled;
            ExportButton.IsEnabled = isEnabled;
            CreateButton.IsEnabled = isEnabled;
        }
        /// <summary>
        /// This stores the Content of the chosen notify target radio button, which the 放假通知 branch
        /// sends first.
        /// </summary>
        private void Holiday_click(object sender, RoutedEventArgs e)
        {
            RadioButton rbutton = (RadioButton)sender;
            notifyTarget = (string)rbutton.Content;
        }

        /// <summary>
        /// This restores the notify target into notifyTarget and the NotifyTarget group. It uses
        /// the same match-or-uncheck loop as the other init methods.
        /// </summary>
        private void initNotifyTarget(string value)
        {
            notifyTarget = value;
            for (int i = 0; i < viewModel.NotifyTarget.Count; i++)
            {
                RadioButtonModel model = viewModel.NotifyTarget[i];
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
    }
}
