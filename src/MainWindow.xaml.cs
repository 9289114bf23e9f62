/*
 * Code-behind of the main shell window. The constructor builds one long-lived instance of each
 * page and of most overlay views, and the menu handlers navigate the Page_Change frame among those
 * pages while writing section codes into static APP fields. Overlays are OverlayAdorner objects
 * that are added to and removed from an AdornerLayer, and that layer is only fetched in
 * MainWindow_Loaded, so every adorner-based Show method needs the window to have loaded first.
 * Login and VIP display is rebuilt from UserInfo settings, and the side menu's template groups
 * come from the cached templateDatas JSON. Self-update downloads a file and swaps it for the
 * executable, and other code reaches this window through the static Instance.
 */
using Aliyun.OSS;
using HandyControl.Controls;
using NAudio.Wave;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using daltelor.Api;
using daltelor.Common;
using daltelor.Models;
using daltelor.Models.Painting;
using daltelor.Models.Ppt;
using daltelor.UserComponent;
using daltelor.Utils;
using daltelor.ViewModels;
using daltelor.Views;
using daltelor.Views.Ai;
using daltelor.Views.Painting;
using daltelor.Views.Ppt;
using daltelor.Views.Tw;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using Microsoft.Win32;
using EleCho.WpfSuite.Layouts;
using Application = System.Windows.Application;
using Button = System.Windows.Controls.Button;
using MessageBox = System.Windows.MessageBox;
using Path = System.IO.Path;
using Window = System.Windows.Window;
using System.Windows.Media.Animation;
using System.Runtime.Serialization.Json;
using System.Drawing.Printing;
using System.Runtime.CompilerServices;

namespace daltelor
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow
    {
        /// <summary>
        /// The login, VIP, settings and popup views in this group, and the adorners wrapping them,
        /// are created in MainWindow_Loaded rather than in the constructor, so they stay null until
        /// the window has loaded. adornerCustomizeAiPage and adornerDocument are different: they
        /// are rebuilt around a new page on each show call.
        /// </summary>
        private UserComponent.VipView vipView;
        private OverlayAdorner adornerVip;
        private UserComponent.OrgSetView orgView;
        private OverlayAdorner adornerOrgSetView;
        private UserComponent.LoginView loginView;
        private OverlayAdorner adornerLogin;
        private UserComponent.VipRightView vipRight;
        private OverlayAdorner adornerVipRight;
        private AssistantPopup assistantPopup;
        private RolePlayingPopup rolePlayingPopup;
        private CustomizeAiPage customizeAiPage;
        /// <summary>
        /// Fetched once in MainWindow_Loaded from the element named window. Every OverlayAdorner in
        /// this class is shown by Add and hidden by Remove on this layer, so calling any
        /// adorner-based Show or Close method before Loaded dereferences null.
        /// </summary>
        private AdornerLayer adornerLayer;
        private OverlayAdorner adornerAssistantPopup;
        private OverlayAdorner adornerRolePlayingPopup;
        /// <summary>
        /// ShowCustomizeAiPage replaces this on every call with an adorner around a new page. Only
        /// the most recent one is held, and that is the one CloseCustomizeAiPage and CloseVip
        /// remove.
        /// </summary>
        private OverlayAdorner adornerCustomizeAiPage;
        /// <summary>
        /// ShowDocument and GoWorkDetailPage (for type 2 works) replace this with a new adorner
        /// each time. CloseDocument and CloseVip remove only the latest instance held here.
        /// </summary>
        private OverlayAdorner adornerDocument;
        /// <summary>
        /// Wraps an Equity view that no other field keeps, so that view is reachable only through
        /// this adorner.
        /// </summary>
        private OverlayAdorner adornerEquity;

        /// <summary>
        /// The PPT pages are public so other code can reach them through MainWindow.Instance. Each
        /// is created once in the constructor and reused on every navigation, so whatever a page
        /// holds survives switching away and back. ChangeWebView2Status also reaches into their
        /// webView controls.
        /// </summary>
        public SubjectPpt subjectPpt;//PPT课题写作
        public DocumentPpt documentPpt;//PPT文档智能写作
        public TextPpt textPpt;//PPT文本转PPT
        public OutlinePpt outlinePpt;//PPT大纲转PPT
        public TemplatePpt templatePpt;//PPT模板智能写作
       
        /// <summary>
        /// Created once. checkedMenu11 resets it to its workspace view before navigating, and the
        /// tweet-related Show methods near the end forward their requests to this instance.
        /// </summary>
        public TwWorkSpace twWorkSpace;//推文工作空间

        /// <summary>
        /// Single painting page shared by ShowPaintingPage and ShowTextToPiature; only checkedMenu6
        /// navigates the frame to it.
        /// </summary>
        private Painting painting;//绘画工作空间
        /// <summary>
        /// Shared with adornerIdPhoto, which wraps this same instance, so calling InitUI on this
        /// field changes what the overlay displays.
        /// </summary>
        private IdPhotoDownload idPhotoDownload;//证件照下载页面
        /// <summary>
        /// The overlays in this group are built in the constructor, before the window loads, each
        /// around its view. They can still be displayed only once adornerLayer exists.
        /// </summary>
        private OverlayAdorner adornerDubbingAnchor;//配音助手
        private OverlayAdorner adornerBackgroundMusic;//背景音乐
        private OverlayAdorner adornerSubtitleSetting;//字幕设置
        private OverlayAdorner adornerFontPosition;//字体位置
        private OverlayAdorner adornerVideoPresetsBackground;//视频预设背景
        private OverlayAdorner adornerComicVideoSample;//漫剧样片
        private OverlayAdorner adornerPaintingSample;//绘画样片
        private OverlayAdorner adornerVideoMaterial;//视频素材
        private OverlayAdorner adornerAiCreate;//AI作图
        private OverlayAdorner adornerChatBg;//聊天背景
        private OverlayAdorner adornerAiTitle;//AI标题
        private OverlayAdorner adornerAiLine;//AI台词
        private OverlayAdorner adornerIdPhoto;//证件照

        /// <summary>
        /// Pages start null and are assigned in the constructor. The menu handlers navigate to
        /// these same instances each time, whereas Extract, CustomizeAiPage, Document and AiQuizCon
        /// pages are built fresh on each visit.
        /// </summary>
        private AiQuiz aiQuiz = null;
        private AiWrite aiWrite = null;
        private Original original = null;
        private Keyword keyword = null;
        private Absrtact absrtact = null;
        private Conversion conversion = null;
        private Compare compare = null;
        private Assistant assistant = null;
        private MakeWorks makeWorks = null;
        private WorkSpace workSpace = null;
        private AICreate aiCreate = null;
        private Roleplaying roleplaying = null;
        private WorkList workList = null;
        /// <summary>
        /// Title of the template last chosen through SelectOneOfAiWriter. When a template group is
        /// expanded, the ShowMenuList handlers mark entries with this exact title as checked; the
        /// empty string means nothing is marked. SelectAiWriter does not update it.
        /// </summary>
        private string title = "";
        /// <summary>
        /// Held as fields, and not only inside their adorners, so that ShowDubbingAnchor and
        /// ShowBackgroundMusic can call initUI on the very instance the overlay shows.
        /// </summary>
        private TwDubbingAnchor dubbingAnchor = new TwDubbingAnchor();
        private TwBackgroundMusic backgroundMusic = new TwBackgroundMusic();
        /// <summary>
        /// Path of the image attached to a report, as returned by Tools.UploadImage. ShowReport
        /// clears it, ClickReport sends it as "url", and it stays empty when no image was chosen.
        /// </summary>
        private string imageUrl = "";
    
        /// <summary>
        /// Order matters here. Instance is set before any page is built. The pages exist before
        /// changeLoginStatus runs, which ends by refreshing workList, and before checkedMenu1 runs,
        /// which navigates to workSpace. Overlay views that need the adorner layer are left to
        /// MainWindow_Loaded.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            Instance = this;

            // Runs before any page object is created, so the local database is initialised by the
            // time the page constructors below execute.
            SqliteHelperUtil.Instance.initDb();
            
            // MainWindow.Instance was assigned to this object just above, so these lines fill this
            // window's own fields.
            MainWindow.Instance.subjectPpt = new SubjectPpt();
            MainWindow.Instance.documentPpt = new DocumentPpt();
            MainWindow.Instance.textPpt = new TextPpt();
            MainWindow.Instance.outlinePpt = new OutlinePpt();
            MainWindow.Instance.templatePpt = new TemplatePpt();
            MainWindow.Instance.twWorkSpace = new TwWorkSpace();
            MainWindow.Instance.painting = new Painting();
            MainWindow.Instance.idPhotoDownload = new IdPhotoDownload();
            MainWindow.Instance.aiQuiz = new AiQuiz();
            MainWindow.Instance.aiWrite = new AiWrite();
            MainWindow.Instance.original = new Original();
            MainWindow.Instance.keyword = new Keyword();
            MainWindow.Instance.absrtact = new Absrtact();
            MainWindow.Instance.conversion = new Conversion();
            MainWindow.Instance.compare = new Compare();
            MainWindow.Instance.assistant = new Assistant();
            MainWindow.Instance.makeWorks = new MakeWorks();
            MainWindow.Instance.workSpace = new WorkSpace();
            MainWindow.Instance.aiCreate = new AICreate();
            MainWindow.Instance.roleplaying = new Roleplaying();
            MainWindow.Instance.workList = new WorkList();

            // Sets the header name, VIP badge and avatar from stored settings before the window is
            // first shown.
            this.changeLoginStatus();
            this.softName.Text = daltelor.Common.APP.AppName;
            // Opens the start section. Both arguments are passed as null because checkedMenu1
            // never reads them.
            this.checkedMenu1(null, null);
            // Caps the window height at the primary screen's full height, in device-independent
            // units; the width is left unbounded.
            this.MaxHeight = System.Windows.SystemParameters.PrimaryScreenHeight;
            this.windowMin.Click += delegate
            {
                //最小化窗口
                this.WindowState = System.Windows.WindowState.Minimized;
            };
            this.windowClose.Click += delegate
            {
                //关闭且退出程序
                Close();
            };
            // Toggles between Maximized and Normal. Only Maximized is tested, so any other state,
            // Minimized included, goes to Maximized.
            this.windowMax.Click += delegate
            {
                //此为窗口最大化还原窗口
                if (WindowState == WindowState.Maximized)
                {
                    WindowState = WindowState.Normal;
                }
                else
                {
                    WindowState = WindowState.Maximized;
                }

            };
            //初始化组件
            adornerDubbingAnchor = new OverlayAdorner(this.window, dubbingAnchor);
            // The dubbing and background-music overlays wrap the field instances created above.
            // The rest wrap views created inline and held nowhere else, so their state lives only
            // inside the adorner. Because the same adorner is re-added on each show, that state
            // persists between openings.
            adornerBackgroundMusic = new OverlayAdorner(this.window, backgroundMusic);
            adornerSubtitleSetting = new OverlayAdorner(this.window, new TwSubtitleSetting());
            adornerFontPosition = new OverlayAdorner(this.window, new TwFontPosition());
            adornerVideoPresetsBackground = new OverlayAdorner(this.window, new TwVideoPresetsBackground());
            adornerComicVideoSample = new OverlayAdorner(this.window, new TwComicVideoSample());
            adornerPaintingSample = new OverlayAdorner(this.window, new PaintingSample());
            adornerVideoMaterial = new OverlayAdorner(this.window, new TwVideoMaterial());
            adornerAiCreate = new OverlayAdorner(this.window, new TwAiCreate());
            adornerChatBg = new OverlayAdorner(this.window, new TwChatBg());
            adornerAiTitle = new OverlayAdorner(this.window, new TwAiTitle());
            adornerAiLine = new OverlayAdorner(this.window, new TwAiLine());
            // Wraps the idPhotoDownload page built earlier in this constructor, not a new one.
            adornerIdPhoto = new OverlayAdorner(this.window, idPhotoDownload);
            
            // The remaining overlays, and the adorner layer itself, are created in this handler.
            this.Loaded += MainWindow_Loaded;
        }
        /// <summary>
        /// Set once in the constructor and never cleared. The private setter means only this class
        /// assigns it.
        /// </summary>
        public static MainWindow Instance { get; private set; }
        /// <summary>
        /// Completes setup that depends on the loaded window. It builds the login, VIP, settings,
        /// rights, equity and popup overlays and records the adorner layer. The customizeAiPage
        /// field set here is a separate object from the CustomizeAiPage instances that the
        /// selection methods create.
        /// </summary>
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.assistantPopup = new AssistantPopup();
            this.rolePlayingPopup = new RolePlayingPopup();
            this.customizeAiPage = new CustomizeAiPage();
            this.vipView = new UserComponent.VipView();
            this.loginView = new UserComponent.LoginView();
            // GetAdornerLayer searches upward from window through the visual tree for an adorner
            // layer, so it is called here, once that tree has loaded.
            this.adornerLayer = AdornerLayer.GetAdornerLayer(window);
            this.adornerAssistantPopup = new OverlayAdorner(this.window, this.assistantPopup);
            this.adornerRolePlayingPopup = new OverlayAdorner(this.window, this.rolePlayingPopup);
            this.orgView = new UserComponent.OrgSetView();
            this.adornerOrgSetView = new OverlayAdorner(this.window, this.orgView);
            this.adornerVip = new OverlayAdorner(this.window, this.vipView);
            this.adornerLogin = new OverlayAdorner(this.window, this.loginView);
            this.vipRight = new UserComponent.VipRightView();
            this.adornerVipRight = new OverlayAdorner(this.window, this.vipRight);
            // Unlike the other overlays in this handler, the Equity view is not stored in a field
            // of its own.
            this.adornerEquity = new OverlayAdorner(window, new Equity());

            // Sends one event through SnowplowUtil per window load, with APP.ChatUrl and the page
            // label 首页.
            SnowplowUtil.Instance.Event(APP.ChatUrl, "首页");
        }

        /// <summary>
        /// DragMove works only while the left mouse button is down; WPF throws
        /// InvalidOperationException otherwise, so this handler belongs on a mouse-down event.
        /// </summary>
        public void windowMove(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        public void CheckMinimized()
        {
            // Restores to Normal unconditionally, so a maximized window is also un-maximized.
            this.WindowState = System.Windows.WindowState.Normal;
        }
        //是否为会员
        public void changeLoginStatus()
        {
            //已登录
            if (UserInfo.GetSettingString("userid") != null && "" != UserInfo.GetSettingString("userid"))
            {
                //昵称
                if (UserInfo.GetSettingString("userName").Length > 0)
                {
                    // Reached only when userid is non-null and non-empty. The shown name is
                    // userName when that is set, otherwise the userid itself, which the enclosing
                    // test guarantees is non-empty.
                    this.userName.Text = UserInfo.GetSettingString("userName");
                }
                //账户
                else if (UserInfo.GetSettingString("userid").Length > 0)
                {
                    this.userName.Text = UserInfo.GetSettingString("userid");
                }
                //是否vip
                if ("1" == UserInfo.GetSettingString("vipstatus"))
                {
                    // A vipstatus of exactly "1" marks a member: the badge shows and the account
                    // popup grows to 312 to fit the extra userInfoMenu_5 entry. Any other value
                    // shrinks the popup to 272 and hides that entry.
                    this.vipSignImage.Visibility = Visibility.Visible;
                    this.showChooseUserInfoPopop.Height = 312;
                    this.userInfoMenu_5.Visibility = Visibility.Visible;
                }
                else
                {
                    this.vipSignImage.Visibility = Visibility.Collapsed;
                    this.showChooseUserInfoPopop.Height = 272;
                    this.userInfoMenu_5.Visibility = Visibility.Collapsed;

                }
            }
            //未登录
            else
            {
                // The logged-out branch only hides the badge and leaves the userName text
                // unchanged, which is why LoginOut writes the 登录/注册 placeholder itself.
                this.vipSignImage.Visibility = Visibility.Collapsed;
            }

            //头像
            if (UserInfo.GetSettingString("userImage").Length > 0)
            {
                // The stored avatar is treated as an absolute URI; the single-argument Uri
                // constructor throws UriFormatException for a relative one. An empty setting falls
                // back to the bundled default image as a relative resource.
                this.userImage.Source = new BitmapImage(new Uri(UserInfo.GetSettingString("userImage")));
            }
            else
            {
                this.userImage.Source = new BitmapImage(new Uri("../Assets/images/avatar.png", UriKind.Relative));
            }

            //需要会员才能使用的提示
            if (APP.Coupon != 0 && UserInfo.GetSettingString("vipstatus") != "1")
            {
            }
            else
            {
            
            };
            ShowStatus();
            // Reloads the work list on every login change, logout included, since LoginOut ends by
            // calling this method.
            this.workList.RefreshWritingData();
        }
        /// <summary>
        /// 获取倒计时时间
        /// </summary>
        public void GetTimeAfter()
        {
            // Forwards to the shared absrtact page instance; this window keeps no timer of its
            // own.
            this.absrtact.GetTimeAfter();
        }
        private void ShowStatus()
        {
        }
        private void checkedMenu1(object sender, RoutedEventArgs e)
        {
            // Start section. It checks Menu1, loads APP.LogoImage as a relative resource, writes
            // ShowType "1" and resets BreakeOutPut to "0", then navigates to the shared workSpace
            // page.
            this.Menu1.IsChecked = true;
            this.LogoImage.Source = new BitmapImage(new Uri(APP.LogoImage, UriKind.Relative));
            APP.ShowType = "1";
            APP.BreakeOutPut = "0";
            ShowStatus();
            this.Page_Change.NavigationService.Navigate(this.workSpace);
        }
        private void checkedMenu2(object sender, RoutedEventArgs e)
        {
            // Writes ShowType "0" and resets BreakeOutPut. Unlike checkedMenu1, it leaves the menu
            // check state to the button that was clicked.
            APP.ShowType = "0";
            APP.BreakeOutPut = "0";
            ShowStatus();
            this.Page_Change.NavigationService.Navigate(this.aiQuiz);
        }
        private void checkedMenu3(object sender, RoutedEventArgs e)
        {
            // ShowType "2". The original page is reset with ChooseOriginalModel(null) before each
            // menu visit, while GoWorkDetailPage passes a saved WritingModel to the same method to
            // reopen a work.
            APP.ShowType = "2";
            ShowStatus();
            APP.BreakeOutPut = "0";
            this.original.ChooseOriginalModel(null);
            this.Page_Change.NavigationService.Navigate(this.original);
        }

        public void checkedMenu4(object sender, RoutedEventArgs e)
        {
            // Public so it can be called from code; it checks the Menu3 button itself so the side
            // menu matches the roleplaying page. It writes ShowType "3".
            this.Menu3.IsChecked = true;
            APP.ShowType = "3";
            APP.BreakeOutPut = "0";
            ShowStatus();
            this.Page_Change.NavigationService.Navigate(this.roleplaying);
        }
        //工作室
        public void checkedMenu5(object sender, RoutedEventArgs e)
        {
            // Studio entry, also called by ShowMenu when leaving the AI menu. It checks Menu5 and
            // resets BreakeOutPut but does not write APP.ShowType, so the previous section's code
            // remains.
            this.Menu5.IsChecked = true;
            ShowStatus();
            APP.BreakeOutPut = "0";
            this.Page_Change.NavigationService.Navigate(this.makeWorks);
        }
        private void checkedMenu6(object sender, RoutedEventArgs e)
        {
            // ShowType "5"; navigates to the single painting page, whose state is kept between
            // visits.
            APP.ShowType = "5";
            ShowStatus();
            APP.BreakeOutPut = "0";
            this.Page_Change.NavigationService.Navigate(this.painting);
        }

        public void GoCreationPage(AssistantModel model)
        {
            // Builds a new creation page per call from the given model and sets its title text
            // before navigating, so no earlier creation page is reused.
            AiQuizCon creation = new AiQuizCon(model);
            creation.TitleName.Text = model.title;
            this.Page_Change.NavigationService.Navigate(creation);
        }
        public void GoDocumentPage(DocumentsModel model)
        {
            // Builds a new Document page and calls ChooseMenuList only after navigation has been
            // requested.
            Document document = new Document(model);
            this.Page_Change.NavigationService.Navigate(document);
            document.ChooseMenuList();
        }
        private void checkedMenu7(object sender, RoutedEventArgs e)
        {
            // ShowType "6" for the shared assistant page.
            APP.ShowType = "6";
            APP.BreakeOutPut = "0";
            this.Page_Change.NavigationService.Navigate(this.assistant);
        }
        public void checkedMenu8(object sender, RoutedEventArgs e)
        {
            // Public entry that checks Menu7, writes ShowType "7" and navigates to the shared
            // conversion page.
            this.Menu7.IsChecked = true;
            APP.ShowType = "7";
            APP.BreakeOutPut = "0";
            ShowStatus();
            this.Page_Change.NavigationService.Navigate(this.conversion);
        }
        private void checkedMenu9(object sender, RoutedEventArgs e)
        {
            // A new Extract page is built on every visit, so nothing entered there survives
            // leaving it. It shares ShowType "8" with the work-list entry points.
            APP.ShowType = "8";
            ShowStatus();
            APP.BreakeOutPut = "0";
            Extract extract = new Extract();
            this.Page_Change.NavigationService.Navigate(extract);
        }
        //写作记录
        public void checkedMenu10(object sender, RoutedEventArgs e)
        {
            // ShowType "8" and navigation to the shared workList page. Unlike checkedWorks and
            // ToPptWorks, it sets no tab index and runs no search.
            APP.ShowType = "8";
            ShowStatus();
            APP.BreakeOutPut = "0";
            this.Page_Change.NavigationService.Navigate(this.workList);
        }
        public void ClickVip(object sender, MouseButtonEventArgs e)
        {
            // Any login overlay is closed first, so login and VIP are never shown together.
            // Removing adornerVip before adding it means repeated clicks never leave two copies on
            // the layer. The view is then refreshed, and the web views are hidden while the
            // overlay is open.
            if (this.adornerLogin != null)
            {
                this.adornerLayer.Remove(this.adornerLogin);
            }
            this.adornerLayer.Remove(this.adornerVip);
            this.adornerLayer.Add(this.adornerVip);
            this.vipView.RefreshVip();
            this.ChangeWebView2Status("1");
        }
        public void CloseVip()
        {
            // Restores the web views, then closes the VIP overlay together with any customize,
            // document, role-playing or assistant overlay. The null checks cover adorners that
            // exist only after their show method has run.
            this.ChangeWebView2Status("0");
            if (this.adornerVip != null)
            {
                this.adornerLayer.Remove(this.adornerVip);
            }
            if (this.adornerCustomizeAiPage != null)
            {
                this.adornerLayer.Remove(this.adornerCustomizeAiPage);
            }
            if (this.adornerDocument != null)
            {
                this.adornerLayer.Remove(this.adornerDocument);
            }
            if (this.adornerRolePlayingPopup != null)
            {
                this.adornerLayer.Remove(this.adornerRolePlayingPopup);
            }
            if (this.adornerAssistantPopup != null)
            {
                this.adornerLayer.Remove(this.adornerAssistantPopup);
            }
        }
        public void ClickSet()
        {
            // Hands closeSet to the settings view as its close callback and hides JBImage while
            // the settings overlay is open.
            this.adornerLayer.Add(this.adornerOrgSetView);

            this.orgView.closeSet = closeSet;
            this.JBImage.Visibility = Visibility.Collapsed;
        }
        private void closeSet(String s)
        {
            // Runs when the settings view reports closing: it reloads the original page's
            // dictionary, removes the overlay, and shows JBImage again. The string argument is not
            // read.
            this.original.ChangeDict();
            this.adornerLayer.Remove(this.adornerOrgSetView);
            this.JBImage.Visibility = Visibility.Visible;
        }
        public void ClickLogin(object sender, MouseButtonEventArgs e)
        {
            // Logged-in users get the account popup, filled from settings. The copy button is
            // reset so the copied marker from copyUserId is cleared, and the name falls back from
            // userName to telephone to "用户" plus the userid. Logged-out users get the login
            // overlay instead.
            if (UserInfo.GetSettingString("userid").Length > 0)
            {
                this.showChooseUserInfoPopop.IsOpen = true;
                this.copyBtn.Visibility = Visibility.Visible;
                this.copySuccessed.Visibility = Visibility.Collapsed;
                if (UserInfo.GetSettingString("userImage").Length > 0)
                {
                    this.userImage2.ImageSource = new BitmapImage(new Uri(UserInfo.GetSettingString("userImage")));
                }
                //昵称
                if (UserInfo.GetSettingString("userName").Length > 0)
                {
                    this.userName2.Text = UserInfo.GetSettingString("userName");
                }
                //手机号
                else if (UserInfo.GetSettingString("telephone").Length > 0)
                {
                    this.userName2.Text = UserInfo.GetSettingString("telephone");
                }
                //ID
                else
                {
                    this.userName2.Text = "用户" + UserInfo.GetSettingString("userid");
                }
                //ID
                if (UserInfo.GetSettingString("userid").Length > 0)
                {
                    this.userId.Text = UserInfo.GetSettingString("userid");
                }
                //会员有效期
                if (UserInfo.GetSettingString("vipstatus") == "1")
                {
                    // vipendtime must begin with a numeric year followed by "-", because
                    // Convert.ToInt32 throws on anything else. A year above 2100, for example
                    // 2200, is shown as 永久会员. Otherwise the text before the first space, the date
                    // part, follows "会员：".
                    String[] indallDate = UserInfo.GetSettingString("vipendtime").Split("-");
                    int yearIndex = Convert.ToInt32(indallDate[0]);
                    if (yearIndex > 2100)
                    {
                        this.vipInfo.Text = "会员：永久会员";
                    }
                    else
                    {
                        String[] indalltime = UserInfo.GetSettingString("vipendtime").Split(" ");
                        this.vipInfo.Text = "会员：" + indalltime[0];
                    }
                }
                else
                {
                    this.vipInfo.Text = "会员权益尚未开通";
                }
            }
            else
            {
                // getInfo becomes the login view's close callback, so a completed login removes
                // this overlay and refreshes the header. The web views stay hidden meanwhile.
                this.adornerLayer.Add(this.adornerLogin);
                this.loginView.closeLogin = getInfo;
                this.ChangeWebView2Status("1");
            }
        }
        private void getInfo(String s)
        {
            // Login close callback: it restores the web views, removes the overlay, and then
            // changeLoginStatus re-reads the settings that the login has written. The string
            // argument is not read.
            this.ChangeWebView2Status("0");
            this.adornerLayer.Remove(this.adornerLogin);
            this.changeLoginStatus();
        }
        public void ShowVipRight()
        {
            // Opens the VIP-rights overlay; unlike ClickVip, it leaves the web views' visibility
            // unchanged.
            this.adornerLayer.Add(this.adornerVipRight);
        }
        public void CloseVipRight()
        {
            this.adornerLayer.Remove(this.adornerVipRight);
        }
        public void ShowEquityPopup()
        {
            // Shows the Equity overlay created in MainWindow_Loaded; CloseEquityPopup removes it
            // again.
            adornerLayer.Add(adornerEquity);
        }
        public void CloseEquityPopup()
        {
            adornerLayer.Remove(adornerEquity);
        }
        private void ShowUserInfo1(object sender, RoutedEventArgs e)
        {
            // The ShowUserInfo entry points share one sequence: close the account popup, reveal
            // the user-info panel, re-initialise it, then select a tab. Entries 1, 2, 3 and 5
            // select RadioButton1, 2, 4 and 5 respectively.
            this.showChooseUserInfoPopop.IsOpen = false;
            this.ShowUserInfo(null, null);
            this.userInfo.initUserInfo();
            this.userInfo.RadioButton1_Checked(null, null);
        }
        private void ShowUserInfo2(object sender, RoutedEventArgs e)
        {
            this.showChooseUserInfoPopop.IsOpen = false;
            this.ShowUserInfo(null, null);
            this.userInfo.initUserInfo();
            this.userInfo.RadioButton2_Checked(null, null);
        }

        private void ShowUserInfo3(object sender, RoutedEventArgs e)
        {
            this.showChooseUserInfoPopop.IsOpen = false;
            this.ShowUserInfo(null, null);
            this.userInfo.initUserInfo();
            this.userInfo.RadioButton4_Checked(null, null);
        }
        
        private void ShowUserInfo(object sender, MouseButtonEventArgs e)
        {
            // Hides the web views and shows the cover behind the user-info panel;
            // CloseShowUserinfo reverses all three.
            this.ChangeWebView2Status("1");
            this.showCover.Visibility = Visibility.Visible;
            this.showUserinfo.Visibility = Visibility.Visible;
        }
        public void CloseShowUserinfo()
        {
            this.ChangeWebView2Status("0");
            this.showCover.Visibility = Visibility.Collapsed;
            this.showUserinfo.Visibility = Visibility.Collapsed;
        }
        public void LoginOut(object sender, RoutedEventArgs e)
        {
            // The logout request is fired first, then seven stored settings are blanked, the sid
            // among them. changeLoginStatus afterwards sees an empty userid and takes its
            // logged-out branch, which leaves the name text alone; that is why the placeholder
            // name and default avatar are written here.
            RequestApi.UserLogout(null);
            UserInfo.UpdateSettingString("userid", "");
            UserInfo.UpdateSettingString("vipstatus", "");
            UserInfo.UpdateSettingString("vipendtime", "");
            UserInfo.UpdateSettingString("userName", "");
            UserInfo.UpdateSettingString("userImage", "");
            UserInfo.UpdateSettingString("telephone", "");
            UserInfo.UpdateSettingString("sid", "");
            this.showChooseUserInfoPopop.IsOpen = false;
            this.userImage.Source = new BitmapImage(new Uri("../Assets/images/avatar.png", UriKind.Relative));
            this.userName.Text = "登录/注册";
            this.showCover.Visibility = Visibility.Collapsed;
            this.showUserinfo.Visibility = Visibility.Collapsed;
            this.changeLoginStatus();

        }
        //强制更新提示
        public void mandatoryUpdate()
        {
            // Shows the mandatory prompt over the cover. CloseshowUpgradePopup collapses only the
            // optional prompt, so this one stays until a download starts.
            this.showMandatoryUpdatePopup.Visibility = Visibility.Visible;
            this.showCover.Visibility = Visibility.Visible;
        }
        //非强制更新提示
        public void upgrade()
        {
            // Optional prompt; CloseshowUpgradePopup dismisses it along with the cover.
            this.showUpgradePopup.Visibility = Visibility.Visible;
            this.showCover.Visibility = Visibility.Visible;
        }
        private void downloadNewVersionAPP(object sender, MouseButtonEventArgs e)
        {
            // Both prompts are hidden and the progress panel shown before the asynchronous
            // download starts.
            this.showUpgradePopup.Visibility = Visibility.Collapsed;
            this.showMandatoryUpdatePopup.Visibility = Visibility.Collapsed;
            this.showDownloadPropress.Visibility = Visibility.Visible;

            WebClient wc = new WebClient();

            string url = "https://updates.example/windows/app/xze_update.new";


            // The download target, the failure cleanup in wc_DownloadFileCompleted and UpdateApp
            // all build the "xze_update.new" path from the process's current working directory, so
            // they agree only while that directory stays the same.
            string currentDir = Directory.GetCurrentDirectory();
            //更新临时文件名称
            string tempFileName = string.Empty;
            //服务端文件路径
            string filePath = string.Empty;
            tempFileName = "xze_update.new";
            filePath = Path.Combine(currentDir, "xze_update.new");

            // The handlers are attached before DownloadFileAsync starts, so no event is missed.
            // WebClient raises them through the synchronization context captured at the start,
            // which here is the UI thread, so they may set controls directly.
            wc.DownloadProgressChanged += wc_DownloadProgressChanged;
            wc.DownloadFileCompleted += wc_DownloadFileCompleted;
            // The third argument is the userState token carried to the event arguments; the
            // handlers here do not read it.
            wc.DownloadFileAsync(new Uri(url), filePath, tempFileName);
            wc.Dispose();
        }

         private void wc_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // The bar range is reset on every event to the total byte count, and the value tracks
            // the bytes received so far. Both longs are cast to int for the bar, and the label
            // shows WebClient's own percentage.
            this.proBarDownLoad.Minimum = 0;
            this.proBarDownLoad.Maximum = (int)e.TotalBytesToReceive;
            this.proBarDownLoad.Value = (int)e.BytesReceived;
            this.lblPercent.Text = e.ProgressPercentage + "%";
        }
        private void wc_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // A failed or cancelled download deletes the partial file, so nothing incomplete is
            // left under the name UpdateApp moves into place. The prompt shown afterwards is the
            // mandatory one when the newversioncode setting ends with "|1", and the optional one
            // otherwise.
            if (e.Error != null || e.Cancelled)
            {
                this.showDownloadPropress.Visibility = Visibility.Collapsed;
                System.IO.File.Delete(Path.Combine(Directory.GetCurrentDirectory(), "xze_update.new"));
                MessageBox.Show("下载失败，请重试!");
                //重新显示更新提示，强制更新仍不可跳过
                if (UserInfo.GetSettingString("newversioncode").EndsWith("|1")) mandatoryUpdate(); else upgrade();
                return;
            }
            // On success the progress panel gives way to the download-complete panel.
            this.showDownloadPropress.Visibility = Visibility.Collapsed;
            this.showDownloadComplete.Visibility = Visibility.Visible;
        }
        private void CloseshowUpgradePopup(object sender, MouseButtonEventArgs e)
        {
            // Closes the settings popup as well as the optional prompt and the cover; the
            // mandatory prompt is not touched here.
            this.showSetPopup.IsOpen = false;
            this.showUpgradePopup.Visibility = Visibility.Collapsed;
            this.showCover.Visibility = Visibility.Collapsed;
        }

        private void UpdateApp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Swaps in the downloaded build and restarts. The executable is named
                // "daltelor.exe", while the backup name is derived from APP.AppName, so the two
                // names can differ.
                string currentDir = Directory.GetCurrentDirectory();
                //更新完整路径
                string updateFileDirectory = String.Empty;
                //app完整路径
                string appDirectory = String.Empty;
                //备份的app完整路径
                string oldDirectory = String.Empty;
                updateFileDirectory = Path.Combine(currentDir, "xze_update.new");
                appDirectory = Path.Combine(currentDir, "daltelor.exe");
                oldDirectory = Path.Combine(currentDir, APP.AppName + ".old");

                // Window.Close returns and this method keeps running, so the file moves and the
                // restart still happen in this call.
                this.Close();
                //备份原来的程序
                System.IO.File.Delete(oldDirectory);
                // File.Move does not overwrite, so any earlier backup has just been deleted;
                // File.Delete is silent when the file is absent. The current executable is renamed
                // to the backup name, the download takes its place, and the new file is started.
                System.IO.File.Move(appDirectory, oldDirectory);
                //替换原程序
                System.IO.File.Move(updateFileDirectory, appDirectory);

                //启动新程序
                System.Diagnostics.Process.Start(appDirectory);

            }
            catch (Exception err)
            {
                // Any failure in the swap or the restart is shown as a message, and the
                // APP.WebAIWrite address is handed to explorer.exe instead.
                MessageBox.Show(err.Message);
                System.Diagnostics.Process.Start("explorer.exe", APP.WebAIWrite);
            }


        }

        //左侧AI项展示
        public void ShowAiMenu()
        {

            // Swaps the side bar from the main menu to the AI template menu; ShowMenu swaps it
            // back.
            this.aiMenu.Visibility = Visibility.Visible;
            this.menu.Visibility = Visibility.Collapsed;
        }
        //切换左侧展示
        public void ShowMenu(object sender, MouseButtonEventArgs e)
        {
            // Returning to the main menu also navigates to the studio through checkedMenu5.
            this.aiMenu.Visibility = Visibility.Collapsed;
            this.menu.Visibility = Visibility.Visible;
            this.checkedMenu5(null, null);
        }
        private void ShowMenuList0(object sender, MouseButtonEventArgs e)
        {
            // Toggle for template group 0, which holds type "1". A visible show button means the
            // group is collapsed, so this branch expands it; otherwise the group is collapsed.
            // Each expansion re-reads the templateDatas JSON, so checked marks from an earlier
            // expansion are not carried over.
            if (this.showMenuList0.Visibility == Visibility.Visible)
            {
                ObservableCollection<CreationContentModel> templateModels = JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas"));
                var groupedByType1 = templateModels.GroupBy(item => item.type);
                var item = groupedByType1.FirstOrDefault(g => g.Key == "1");
                // FirstOrDefault yields null when no template has this type, and ToList then
                // throws, so the cached data is expected to hold every type from "1" to "8".
                List<CreationContentModel> modes = item.ToList();
                // Only entries whose title equals the field exactly are marked, and if several
                // share that title, all of them are marked.
                if(title != "")
                {
                    foreach(var mode in modes)
                    {
                        if(mode.title == title)
                        {
                            mode.IsChecked = true;
                        }
                    }
                }
                this.menuList0_.ItemsSource = modes;
                // ChangeStatus("0") opens this group and collapses the other seven, so at most one
                // group is expanded.
                this.ChangeStatus("0");
            }
            else
            {
                // Collapsing touches only this group; the others keep their current state.
                this.showMenuList0.Visibility = Visibility.Visible;
                this.hideMenuList0.Visibility = Visibility.Collapsed;
                this.menuList0.Visibility = Visibility.Collapsed;
            }
        }
        private void ShowMenuList1(object sender, MouseButtonEventArgs e)
        {
            // Same toggle for group 1, built from templates of type "2" and expanded with
            // ChangeStatus("1").
            if (this.showMenuList1.Visibility == Visibility.Visible)
            {
                ObservableCollection<CreationContentModel> templateModels = JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas"));
                var groupedByType1 = templateModels.GroupBy(item => item.type);
                var item = groupedByType1.FirstOrDefault(g => g.Key == "2");
                List<CreationContentModel> modes = item.ToList();
                if (title != "")
                {
                    foreach (var mode in modes)
                    {
                        if (mode.title == title)
                        {
                            mode.IsChecked = true;
                        }
                    }
                }
                this.menuList1_.ItemsSource = modes;
                this.ChangeStatus("1");
            }
            else
            {
                this.showMenuList1.Visibility = Visibility.Visible;
                this.hideMenuList1.Visibility = Visibility.Collapsed;
                this.menuList1.Visibility = Visibility.Collapsed;
            }
        }
        private void ShowMenuList2(object sender, MouseButtonEventArgs e)
        {
            // Group 2 holds type "3" and uses ChangeStatus("2"); the index is always one less than
            // the type code.
            if (this.showMenuList2.Visibility == Visibility.Visible)
            {
                ObservableCollection<CreationContentModel> templateModels = JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas"));
                var groupedByType1 = templateModels.GroupBy(item => item.type);
                var item = groupedByType1.FirstOrDefault(g => g.Key == "3");
                List<CreationContentModel> modes = item.ToList();
                if (title != "")
                {
                    foreach (var mode in modes)
                    {
                        if (mode.title == title)
                        {
                            mode.IsChecked = true;
                        }
                    }
                }
                this.menuList2_.ItemsSource = modes;
                this.ChangeStatus("2");
            }
            else
            {
                this.showMenuList2.Visibility = Visibility.Visible;
                this.hideMenuList2.Visibility = Visibility.Collapsed;
                this.menuList2.Visibility = Visibility.Collapsed;
            }
        }

        private void ShowMenuList3(object sender, MouseButtonEventArgs e)
        {
            // Group 3 holds type "4"; expansion goes through ChangeStatus("3").
            if (this.showMenuList3.Visibility == Visibility.Visible)
            {
                ObservableCollection<CreationContentModel> templateModels = JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas"));
                var groupedByType1 = templateModels.GroupBy(item => item.type);
                var item = groupedByType1.FirstOrDefault(g => g.Key == "4");
                List<CreationContentModel> modes = item.ToList();
                if (title != "")
                {
                    foreach (var mode in modes)
                    {
                        if (mode.title == title)
                        {
                            mode.IsChecked = true;
                        }
                    }
                }
                this.menuList3_.ItemsSource = modes;
                this.ChangeStatus("3");
            }
            else
            {
                this.showMenuList3.Visibility = Visibility.Visible;
                this.hideMenuList3.Visibility = Visibility.Collapsed;
                this.menuList3.Visibility = Visibility.Collapsed;
            }
        }
        private void ShowMenuList4(object sender, MouseButtonEventArgs e)
        {
            // Group 4 holds type "5"; expansion goes through ChangeStatus("4").
            if (this.showMenuList4.Visibility == Visibility.Visible)
            {
                ObservableCollection<CreationContentModel> templateModels = JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas"));
                var groupedByType1 = templateModels.GroupBy(item => item.type);
                var item = groupedByType1.FirstOrDefault(g => g.Key == "5");
                List<CreationContentModel> modes = item.ToList();
                if (title != "")
                {
                    foreach (var mode in modes)
                    {
                        if (mode.title == title)
                        {
                            mode.IsChecked = true;
                        }
                    }
                }
                this.menuList4_.ItemsSource = modes;
                this.ChangeStatus("4");
            }
            else
            {
                this.showMenuList4.Visibility = Visibility.Visible;
                this.hideMenuList4.Visibility = Visibility.Collapsed;
                this.menuList4.Visibility = Visibility.Collapsed;
            }
        }
        private void ShowMenuList5(object sender, MouseButtonEventArgs e)
        {
            // Group 5 holds type "6"; expansion goes through ChangeStatus("5").
            if (this.showMenuList5.Visibility == Visibility.Visible)
            {
                ObservableCollection<CreationContentModel> templateModels = JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas"));
                var groupedByType1 = templateModels.GroupBy(item => item.type);
                var item = groupedByType1.FirstOrDefault(g => g.Key == "6");
                List<CreationContentModel> modes = item.ToList();
                if (title != "")
                {
                    foreach (var mode in modes)
                    {
                        if (mode.title == title)
                        {
                            mode.IsChecked = true;
                        }
                    }
                }
                this.menuList5_.ItemsSource = modes;
                this.ChangeStatus("5");
            }
            else
            {
                this.showMenuList5.Visibility = Visibility.Visible;
                this.hideMenuList5.Visibility = Visibility.Collapsed;
                this.menuList5.Visibility = Visibility.Collapsed;
            }
        }
        private void ShowMenuList6(object sender, MouseButtonEventArgs e)
        {
            // Group 6 holds type "7"; expansion goes through ChangeStatus("6").
            if (this.showMenuList6.Visibility == Visibility.Visible)
            {
                ObservableCollection<CreationContentModel> templateModels = JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas"));
                var groupedByType1 = templateModels.GroupBy(item => item.type);
                var item = groupedByType1.FirstOrDefault(g => g.Key == "7");
                List<CreationContentModel> modes = item.ToList();
                if (title != "")
                {
                    foreach (var mode in modes)
                    {
                        if (mode.title == title)
                        {
                            mode.IsChecked = true;
                        }
                    }
                }
                this.menuList6_.ItemsSource = modes;
                this.ChangeStatus("6");
            }
            else
            {
                this.showMenuList6.Visibility = Visibility.Visible;
                this.hideMenuList6.Visibility = Visibility.Collapsed;
                this.menuList6.Visibility = Visibility.Collapsed;
            }
        }
        private void ShowMenuList7(object sender, MouseButtonEventArgs e)
        {
            // Group 7 holds type "8"; expansion goes through ChangeStatus("7").
            if (this.showMenuList7.Visibility == Visibility.Visible)
            {
                ObservableCollection<CreationContentModel> templateModels = JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas"));
                var groupedByType1 = templateModels.GroupBy(item => item.type);
                var item = groupedByType1.FirstOrDefault(g => g.Key == "8");
                List<CreationContentModel> modes = item.ToList();
                if (title != "")
                {
                    foreach (var mode in modes)
                    {
                        if (mode.title == title)
                        {
                            mode.IsChecked = true;
                        }
                    }
                }
                this.menuList7_.ItemsSource = modes;
                this.ChangeStatus("7");
            }
            else
            {
                this.showMenuList7.Visibility = Visibility.Visible;
                this.hideMenuList7.Visibility = Visibility.Collapsed;
                this.menuList7.Visibility = Visibility.Collapsed;
            }
        }
        private void SelectAiWriter(object sender, RoutedEventArgs e)
        {
            // The template comes from the clicked element's DataContext. A new CustomizeAiPage is
            // navigated to first and then told which template to show. The title field is not
            // updated, so the menu's checked mark stays as it was.
            APP.BreakeOutPut = "0";
            //切换样式
            CreationContentModel templateModel = (sender as FrameworkElement).DataContext as CreationContentModel;
            CustomizeAiPage customizeAiPage = new CustomizeAiPage();
            //切换页面
            this.Page_Change.NavigationService.Navigate(customizeAiPage);
            customizeAiPage.ChooseOneOfMenuList(templateModel);
        }
        public void SelectOneOfAiWriter(CreationContentModel templateModel)
        {
            // Entry used from outside the side menu: it switches the side bar to the AI menu,
            // navigates to a new CustomizeAiPage, and records the template's title so the matching
            // menu entry is checked.
            this.ShowAiMenu();
            //切换页面
            CustomizeAiPage customizeAiPage = new CustomizeAiPage();
            this.Page_Change.NavigationService.Navigate(customizeAiPage);
            this.title = templateModel.title;
            // The type code selects the group, one less than the type: for example, type "3"
            // rebuilds menuList2_ and calls ChangeStatus("2"). A type outside "1" to "8" leaves
            // every group unchanged but still opens the page.
            if (templateModel.type == "1")
            {
                ObservableCollection<CreationContentModel> templateModels = JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas"));
                var groupedByType1 = templateModels.GroupBy(item => item.type);
                var item = groupedByType1.FirstOrDefault(g => g.Key == "1");
                List<CreationContentModel> modes = item.ToList();
                foreach (var mode in modes)
                {
                    if (mode.title == title)
                    {
                        mode.IsChecked = true;
                    }
                }
                this.menuList0_.ItemsSource = modes;
                this.ChangeStatus("0");
            }
            else if (templateModel.type == "2")
            {
                ObservableCollection<CreationContentModel> templateModels = JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas"));
                var groupedByType1 = templateModels.GroupBy(item => item.type);
                var item = groupedByType1.FirstOrDefault(g => g.Key == "2");
                List<CreationContentModel> modes = item.ToList();
                foreach (var mode in modes)
                {
                    if (mode.title == title)
                    {
                        mode.IsChecked = true;
                    }
                }
                this.menuList1_.ItemsSource = modes;
                this.ChangeStatus("1");
            }
            else if (templateModel.type == "3")
            {
                ObservableCollection<CreationContentModel> templateModels = JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas"));
                var groupedByType1 = templateModels.GroupBy(item => item.type);
                var item = groupedByType1.FirstOrDefault(g => g.Key == "3");
                List<CreationContentModel> modes = item.ToList();
                foreach (var mode in modes)
                {
                    if (mode.title == title)
                    {
                        mode.IsChecked = true;
                    }
                }
                this.menuList2_.ItemsSource = modes;
                this.ChangeStatus("2");
            }
            else if (templateModel.type == "4")
            {
                ObservableCollection<CreationContentModel> templateModels = JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas"));
                var groupedByType1 = templateModels.GroupBy(item => item.type);
                var item = groupedByType1.FirstOrDefault(g => g.Key == "4");
                List<CreationContentModel> modes = item.ToList();
                foreach (var mode in modes)
                {
                    if (mode.title == title)
                    {
                        mode.IsChecked = true;
                    }
                }
                this.menuList3_.ItemsSource = modes;
                this.ChangeStatus("3");
            }
            else if (templateModel.type == "5")
            {
                ObservableCollection<CreationContentModel> templateModels = JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas"));
                var groupedByType1 = templateModels.GroupBy(item => item.type);
                var item = groupedByType1.FirstOrDefault(g => g.Key == "5");
                List<CreationContentModel> modes = item.ToList();
                foreach (var mode in modes)
                {
                    if (mode.title == title)
                    {
                        mode.IsChecked = true;
                    }
                }
                this.menuList4_.ItemsSource = modes;
                this.ChangeStatus("4");
            }
            else if (templateModel.type == "6")
            {
                ObservableCollection<CreationContentModel> templateModels = JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas"));
                var groupedByType1 = templateModels.GroupBy(item => item.type);
                var item = groupedByType1.FirstOrDefault(g => g.Key == "6");
                List<CreationContentModel> modes = item.ToList();
                foreach (var mode in modes)
                {
                    if (mode.title == title)
                    {
                        mode.IsChecked = true;
                    }
                }
                this.menuList5_.ItemsSource = modes;
                this.ChangeStatus("5");
            }
            else if (templateModel.type == "7")
            {
                ObservableCollection<CreationContentModel> templateModels = JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas"));
                var groupedByType1 = templateModels.GroupBy(item => item.type);
                var item = groupedByType1.FirstOrDefault(g => g.Key == "7");
                List<CreationContentModel> modes = item.ToList();
                foreach (var mode in modes)
                {
                    if (mode.title == title)
                    {
                        mode.IsChecked = true;
                    }
                }
                this.menuList6_.ItemsSource = modes;
                this.ChangeStatus("6");
            }
            else if (templateModel.type == "8")
            {
                ObservableCollection<CreationContentModel> templateModels = JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas"));
                var groupedByType1 = templateModels.GroupBy(item => item.type);
                var item = groupedByType1.FirstOrDefault(g => g.Key == "8");
                List<CreationContentModel> modes = item.ToList();
                foreach (var mode in modes)
                {
                    if (mode.title == title)
                    {
                        mode.IsChecked = true;
                    }
                }
                this.menuList7_.ItemsSource = modes;
                this.ChangeStatus("7");
            }
            // The page receives the template only after the side menu has been rebuilt and the
            // page has been navigated to.
            customizeAiPage.ChooseOneOfMenuList(templateModel);
        }     
        private void ChangeStatus(String status)
        {
            // Accordion over the eight template groups. A status from "0" to "7" expands that
            // group, showing its list and its hide button, and collapses the other seven with
            // their show buttons visible. Any other value changes nothing.
            if (status == "0")
            {
                this.showMenuList0.Visibility = Visibility.Collapsed;
                this.hideMenuList0.Visibility = Visibility.Visible;
                this.menuList0.Visibility = Visibility.Visible;

                this.showMenuList1.Visibility = Visibility.Visible;
                this.hideMenuList1.Visibility = Visibility.Collapsed;
                this.menuList1.Visibility = Visibility.Collapsed;

                this.showMenuList2.Visibility = Visibility.Visible;
                this.hideMenuList2.Visibility = Visibility.Collapsed;
                this.menuList2.Visibility = Visibility.Collapsed;

                this.showMenuList3.Visibility = Visibility.Visible;
                this.hideMenuList3.Visibility = Visibility.Collapsed;
                this.menuList3.Visibility = Visibility.Collapsed;

                this.showMenuList4.Visibility = Visibility.Visible;
                this.hideMenuList4.Visibility = Visibility.Collapsed;
                this.menuList4.Visibility = Visibility.Collapsed;

                this.showMenuList5.Visibility = Visibility.Visible;
                this.hideMenuList5.Visibility = Visibility.Collapsed;
                this.menuList5.Visibility = Visibility.Collapsed;

                this.showMenuList6.Visibility = Visibility.Visible;
                this.hideMenuList6.Visibility = Visibility.Collapsed;
                this.menuList6.Visibility = Visibility.Collapsed;

                this.showMenuList7.Visibility = Visibility.Visible;
                this.hideMenuList7.Visibility = Visibility.Collapsed;
                this.menuList7.Visibility = Visibility.Collapsed;
            }
            if (status == "1")
            {
                this.showMenuList0.Visibility = Visibility.Visible;
                this.hideMenuList0.Visibility = Visibility.Collapsed;
                this.menuList0.Visibility = Visibility.Collapsed;

                this.showMenuList1.Visibility = Visibility.Collapsed;
                this.hideMenuList1.Visibility = Visibility.Visible;
                this.menuList1.Visibility = Visibility.Visible;

                this.showMenuList2.Visibility = Visibility.Visible;
                this.hideMenuList2.Visibility = Visibility.Collapsed;
                this.menuList2.Visibility = Visibility.Collapsed;

                this.showMenuList3.Visibility = Visibility.Visible;
                this.hideMenuList3.Visibility = Visibility.Collapsed;
                this.menuList3.Visibility = Visibility.Collapsed;

                this.showMenuList4.Visibility = Visibility.Visible;
                this.hideMenuList4.Visibility = Visibility.Collapsed;
                this.menuList4.Visibility = Visibility.Collapsed;

                this.showMenuList5.Visibility = Visibility.Visible;
                this.hideMenuList5.Visibility = Visibility.Collapsed;
                this.menuList5.Visibility = Visibility.Collapsed;

                this.showMenuList6.Visibility = Visibility.Visible;
                this.hideMenuList6.Visibility = Visibility.Collapsed;
                this.menuList6.Visibility = Visibility.Collapsed;

                this.showMenuList7.Visibility = Visibility.Visible;
                this.hideMenuList7.Visibility = Visibility.Collapsed;
                this.menuList7.Visibility = Visibility.Collapsed;
            }
            if (status == "2")
            {
                this.showMenuList0.Visibility = Visibility.Visible;
                this.hideMenuList0.Visibility = Visibility.Collapsed;
                this.menuList0.Visibility = Visibility.Collapsed;

                this.showMenuList1.Visibility = Visibility.Visible;
                this.hideMenuList1.Visibility = Visibility.Collapsed;
                this.menuList1.Visibility = Visibility.Collapsed;

                this.showMenuList2.Visibility = Visibility.Collapsed;
                this.hideMenuList2.Visibility = Visibility.Visible;
                this.menuList2.Visibility = Visibility.Visible;

                this.showMenuList3.Visibility = Visibility.Visible;
                this.hideMenuList3.Visibility = Visibility.Collapsed;
                this.menuList3.Visibility = Visibility.Collapsed;

                this.showMenuList4.Visibility = Visibility.Visible;
                this.hideMenuList4.Visibility = Visibility.Collapsed;
                this.menuList4.Visibility = Visibility.Collapsed;

                this.showMenuList5.Visibility = Visibility.Visible;
                this.hideMenuList5.Visibility = Visibility.Collapsed;
                this.menuList5.Visibility = Visibility.Collapsed;

                this.showMenuList6.Visibility = Visibility.Visible;
                this.hideMenuList6.Visibility = Visibility.Collapsed;
                this.menuList6.Visibility = Visibility.Collapsed;

                this.showMenuList7.Visibility = Visibility.Visible;
                this.hideMenuList7.Visibility = Visibility.Collapsed;
                this.menuList7.Visibility = Visibility.Collapsed;
            }
            if (status == "3")
            {
                this.showMenuList0.Visibility = Visibility.Visible;
                this.hideMenuList0.Visibility = Visibility.Collapsed;
                this.menuList0.Visibility = Visibility.Collapsed;

                this.showMenuList1.Visibility = Visibility.Visible;
                this.hideMenuList1.Visibility = Visibility.Collapsed;
                this.menuList1.Visibility = Visibility.Collapsed;

                this.showMenuList2.Visibility = Visibility.Visible;
                this.hideMenuList2.Visibility = Visibility.Collapsed;
                this.menuList2.Visibility = Visibility.Collapsed;

                this.showMenuList3.Visibility = Visibility.Collapsed;
                this.hideMenuList3.Visibility = Visibility.Visible;
                this.menuList3.Visibility = Visibility.Visible;

                this.showMenuList4.Visibility = Visibility.Visible;
                this.hideMenuList4.Visibility = Visibility.Collapsed;
                this.menuList4.Visibility = Visibility.Collapsed;

                this.showMenuList5.Visibility = Visibility.Visible;
                this.hideMenuList5.Visibility = Visibility.Collapsed;
                this.menuList5.Visibility = Visibility.Collapsed;

                this.showMenuList6.Visibility = Visibility.Visible;
                this.hideMenuList6.Visibility = Visibility.Collapsed;
                this.menuList6.Visibility = Visibility.Collapsed;

                this.showMenuList7.Visibility = Visibility.Visible;
                this.hideMenuList7.Visibility = Visibility.Collapsed;
                this.menuList7.Visibility = Visibility.Collapsed;
            }
            if (status == "4")
            {
                this.showMenuList0.Visibility = Visibility.Visible;
                this.hideMenuList0.Visibility = Visibility.Collapsed;
                this.menuList0.Visibility = Visibility.Collapsed;

                this.showMenuList1.Visibility = Visibility.Visible;
                this.hideMenuList1.Visibility = Visibility.Collapsed;
                this.menuList1.Visibility = Visibility.Collapsed;

                this.showMenuList2.Visibility = Visibility.Visible;
                this.hideMenuList2.Visibility = Visibility.Collapsed;
                this.menuList2.Visibility = Visibility.Collapsed;

                this.showMenuList3.Visibility = Visibility.Visible;
                this.hideMenuList3.Visibility = Visibility.Collapsed;
                this.menuList3.Visibility = Visibility.Collapsed;

                this.showMenuList4.Visibility = Visibility.Collapsed;
                this.hideMenuList4.Visibility = Visibility.Visible;
                this.menuList4.Visibility = Visibility.Visible;

                this.showMenuList5.Visibility = Visibility.Visible;
                this.hideMenuList5.Visibility = Visibility.Collapsed;
                this.menuList5.Visibility = Visibility.Collapsed;

                this.showMenuList6.Visibility = Visibility.Visible;
                this.hideMenuList6.Visibility = Visibility.Collapsed;
                this.menuList6.Visibility = Visibility.Collapsed;

                this.showMenuList7.Visibility = Visibility.Visible;
                this.hideMenuList7.Visibility = Visibility.Collapsed;
                this.menuList7.Visibility = Visibility.Collapsed;
            }
            if (status == "5")
            {
                this.showMenuList0.Visibility = Visibility.Visible;
                this.hideMenuList0.Visibility = Visibility.Collapsed;
                this.menuList0.Visibility = Visibility.Collapsed;

                this.showMenuList1.Visibility = Visibility.Visible;
                this.hideMenuList1.Visibility = Visibility.Collapsed;
                this.menuList1.Visibility = Visibility.Collapsed;

                this.showMenuList2.Visibility = Visibility.Visible;
                this.hideMenuList2.Visibility = Visibility.Collapsed;
                this.menuList2.Visibility = Visibility.Collapsed;

                this.showMenuList3.Visibility = Visibility.Visible;
                this.hideMenuList3.Visibility = Visibility.Collapsed;
                this.menuList3.Visibility = Visibility.Collapsed;

                this.showMenuList4.Visibility = Visibility.Visible;
                this.hideMenuList4.Visibility = Visibility.Collapsed;
                this.menuList4.Visibility = Visibility.Collapsed;

                this.showMenuList5.Visibility = Visibility.Collapsed;
                this.hideMenuList5.Visibility = Visibility.Visible;
                this.menuList5.Visibility = Visibility.Visible;

                this.showMenuList6.Visibility = Visibility.Visible;
                this.hideMenuList6.Visibility = Visibility.Collapsed;
                this.menuList6.Visibility = Visibility.Collapsed;

                this.showMenuList7.Visibility = Visibility.Visible;
                this.hideMenuList7.Visibility = Visibility.Collapsed;
                this.menuList7.Visibility = Visibility.Collapsed;
            }
            if (status == "6")
            {
                this.showMenuList0.Visibility = Visibility.Visible;
                this.hideMenuList0.Visibility = Visibility.Collapsed;
                this.menuList0.Visibility = Visibility.Collapsed;

                this.showMenuList1.Visibility = Visibility.Visible;
                this.hideMenuList1.Visibility = Visibility.Collapsed;
                this.menuList1.Visibility = Visibility.Collapsed;

                this.showMenuList2.Visibility = Visibility.Visible;
                this.hideMenuList2.Visibility = Visibility.Collapsed;
                this.menuList2.Visibility = Visibility.Collapsed;

                this.showMenuList3.Visibility = Visibility.Visible;
                this.hideMenuList3.Visibility = Visibility.Collapsed;
                this.menuList3.Visibility = Visibility.Collapsed;

                this.showMenuList4.Visibility = Visibility.Visible;
                this.hideMenuList4.Visibility = Visibility.Collapsed;
                this.menuList4.Visibility = Visibility.Collapsed;

                this.showMenuList5.Visibility = Visibility.Visible;
                this.hideMenuList5.Visibility = Visibility.Collapsed;
                this.menuList5.Visibility = Visibility.Collapsed;

                this.showMenuList6.Visibility = Visibility.Collapsed;
                this.hideMenuList6.Visibility = Visibility.Visible;
                this.menuList6.Visibility = Visibility.Visible;

                this.showMenuList7.Visibility = Visibility.Visible;
                this.hideMenuList7.Visibility = Visibility.Collapsed;
                this.menuList7.Visibility = Visibility.Collapsed;
            }
            if (status == "7")
            {
                this.showMenuList0.Visibility = Visibility.Visible;
                this.hideMenuList0.Visibility = Visibility.Collapsed;
                this.menuList0.Visibility = Visibility.Collapsed;

                this.showMenuList1.Visibility = Visibility.Visible;
                this.hideMenuList1.Visibility = Visibility.Collapsed;
                this.menuList1.Visibility = Visibility.Collapsed;

                this.showMenuList2.Visibility = Visibility.Visible;
                this.hideMenuList2.Visibility = Visibility.Collapsed;
                this.menuList2.Visibility = Visibility.Collapsed;

                this.showMenuList3.Visibility = Visibility.Visible;
                this.hideMenuList3.Visibility = Visibility.Collapsed;
                this.menuList3.Visibility = Visibility.Collapsed;

                this.showMenuList4.Visibility = Visibility.Visible;
                this.hideMenuList4.Visibility = Visibility.Collapsed;
                this.menuList4.Visibility = Visibility.Collapsed;

                this.showMenuList5.Visibility = Visibility.Visible;
                this.hideMenuList5.Visibility = Visibility.Collapsed;
                this.menuList5.Visibility = Visibility.Collapsed;

                this.showMenuList6.Visibility = Visibility.Visible;
                this.hideMenuList6.Visibility = Visibility.Collapsed;
                this.menuList6.Visibility = Visibility.Collapsed;

                this.showMenuList7.Visibility = Visibility.Collapsed;
                this.hideMenuList7.Visibility = Visibility.Visible;
                this.menuList7.Visibility = Visibility.Visible;
            }
        }
        private void filtMenuList_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Blank or whitespace-only text restores the grouped menu and hides the flat filtered
            // list.
            if (this.filtMenuList.Text.Trim() == "")
            {
                this.menuList.Visibility = Visibility.Visible;
                this.filterMenuList.Visibility = Visibility.Collapsed;
            }
            else
            {
                ObservableCollection<CreationContentModel> templateModels = JsonConvert.DeserializeObject<ObservableCollection<CreationContentModel>>(UserInfo.GetSettingString("templateDatas"));
                // Matches across all types by substring of the trimmed filter text.
                // string.Contains compares ordinally, so the match is case-sensitive. The JSON is
                // re-read on every keystroke.
                List<CreationContentModel> IScontent= templateModels.Where(a => a.title.Contains(this.filtMenuList.Text.Trim())).ToList();
                List<CreationContentModel> result = IScontent.Distinct().ToList();
                this.menuList_.ItemsSource = result;
                this.menuList.Visibility = Visibility.Collapsed;
                this.filterMenuList.Visibility = Visibility.Visible;
            }

        }


        //举报
        private void ShowReport(object sender, MouseButtonEventArgs e)
        {
            // Opening resets the form: the placeholder replaces any earlier preview, and imageUrl
            // and both text boxes are cleared.
            this.reportPopup.Visibility = Visibility.Visible;
            this.improtCopywritingOfImage_result.Visibility = Visibility.Visible;
            this.improtCopywritingOfImage_result2.Visibility = Visibility.Collapsed;
            this.imageUrl = String.Empty;
            this.report1.Text = String.Empty;
            this.report2.Text = String.Empty;
           
        }
        private void HideReport(object sender, MouseButtonEventArgs e)
        {
            // Hides the popup without clearing it; the fields are reset the next time ShowReport
            // opens it.
            this.reportPopup.Visibility = Visibility.Collapsed;
        }
        
        private async void ClickReport(object sender, RoutedEventArgs e)
        {
            // Reporting requires a login, so without a userid the login flow opens and nothing is
            // sent.
            if (UserInfo.GetSettingString("userid").Trim().Length == 0)
            {
                ClickLogin(null,null);
                return;
            }
            var param = new JObject();
            // Both the advice and the contact text must be non-blank after trimming. The title and
            // type fields are fixed, and url is empty when no image was attached.
            if(this.report1.Text.Trim().Length == 0 || this.report2.Text.Trim().Length == 0)
            {
                Growl.Info("内容必填", "");
                return;
            }
            param.Add("advice", this.report1.Text);
            param.Add("contact", this.report2.Text);
            param.Add("title", "意见反馈");
            param.Add("type", "举报");
            param.Add("url", this.imageUrl);
            // The button is disabled while the request is awaited, so a second click cannot send a
            // duplicate report.
            this.CreateButton.IsEnabled = false;
            JObject result = await daltelor.Api.RequestApi.SendAdvice(param);
            // A null reply counts as failure; any non-null JObject counts as success.
            if (result != null)
            {
                Growl.Success("举报成功", "");
            }
            else
            {
                Growl.Info("举报失败，请稍后重试或联系客服", "");
            }
            this.CreateButton.IsEnabled = true;
            // The popup closes after either outcome, so a failed report has to be re-entered.
            this.reportPopup.Visibility = Visibility.Collapsed;
        }
        
        //选择图片列地图
        private void ChooseImprotCopywritingOfImage(object sender, MouseButtonEventArgs e)
        {
            // A null or empty result means no image was chosen, and the placeholder stays.
            // Otherwise the returned string must be an absolute URI, because the preview builds a
            // Uri from it directly.
            var result = Tools.UploadImage();
            if (!String.IsNullOrEmpty(result))
            {
                this.improtCopywritingOfImage_result.Visibility = Visibility.Collapsed;
                this.improtCopywritingOfImage_result2.Visibility = Visibility.Visible;
                this.imageUrl = result;
                this.ImageUpload.Source = new BitmapImage(new Uri(this.imageUrl));
            }
        }

        private void copyUserId(object sender, MouseButtonEventArgs e)
        {
            // After copying, the copy button gives way to the copied marker; ClickLogin resets
            // both the next time the popup opens.
            Clipboard.SetDataObject(this.userId.Text);
            Growl.Success("复制成功！", "");
            this.copyBtn.Visibility = Visibility.Collapsed;
            this.copySuccessed.Visibility = Visibility.Visible;
        }

        private async void FlushVipInfo(object sender, RoutedEventArgs e)
        {
            // Starts both user-info refreshes without awaiting them, then hides the refresh button
            // behind a countdown. With Verification_Code at 5, the label shows 4s, 3s, 2s, 1s and
            // 0s, each for one second, so the button returns after about five seconds whatever the
            // requests do.
            this.countDown.Visibility = Visibility.Visible;
            this.flushVip.Visibility = Visibility.Collapsed;
            int Verification_Code = 5;

            
            FlushUserInfo();
            Login.GetUserInfo();

            for (int i = Verification_Code - 1; i >= 0; i--)
            {
                this.countDown.Text = i + "s";
                await Task.Delay(TimeSpan.FromSeconds(1)); // 等待1秒钟  
            }
            this.countDown.Visibility = Visibility.Collapsed;
            this.flushVip.Visibility = Visibility.Visible;
        }
        public async void FlushUserInfo()
        {
            // Pulls the user's rights from the server and writes them back into settings before
            // the account popup is rebuilt.
            JObject resultDatas = await NewRequestApi.GetUserRight(new JObject());
            if (resultDatas != null)
            {
                // Appending "" turns each JToken into its text, and a missing key yields "" rather
                // than throwing. A reply without userid therefore logs the user out locally.
                UserInfo.UpdateSettingString("userid", resultDatas["userid"]+"");
                UserInfo.UpdateSettingString("vipendtime", resultDatas["vipendtime"]+"");
                UserInfo.UpdateSettingString("vipstatus", resultDatas["vipstatus"]+"");
            }
            // ClickLogin re-reads the updated settings: it refreshes the account popup, or shows
            // the login overlay if userid has become empty.
            ClickLogin(null, null);
        }
        //我的作品展示
        public void ShowAssistantPopup(AssistantModel assistantModel)
        {
            // One popup instance is reused for every work; the model is set before the adorner is
            // added, so it opens already showing the chosen item.
            this.assistantPopup.setAssistantModel(assistantModel);
            this.adornerLayer.Add(this.adornerAssistantPopup);
        }
        public void CloseAssistantPopup()
        {
            this.adornerLayer.Remove(this.adornerAssistantPopup);
        }
        public void ShowRolePlayingPopup(RolePlayingModel rolePlayingModel)
        {
            // Same pattern as the assistant popup, using the single RolePlayingPopup created in
            // MainWindow_Loaded.
            this.rolePlayingPopup.setRolePlayingModel(rolePlayingModel);
            this.adornerLayer.Add(this.adornerRolePlayingPopup);
        }
        public void CloseRolePlayingPopup()
        {
            this.adornerLayer.Remove(this.adornerRolePlayingPopup);
        }
        public void ShowCustomizeAiPage(CreationContentModel templateModel, WritingModel model)
        {
            // Each call builds a new page and a new adorner, which replaces the previous
            // adornerCustomizeAiPage reference.
            CustomizeAiPage customizeAiPage = new CustomizeAiPage();
            // The saved work is attached only when a template was found; with a null template,
            // ChooseOneOfMenuList is still called with null.
            if (templateModel != null)
            {
                customizeAiPage.writingModel = model;
            }
            customizeAiPage.ChooseOneOfMenuList(templateModel);
            this.adornerCustomizeAiPage = new OverlayAdorner(this.window, customizeAiPage);
            this.adornerLayer.Add(this.adornerCustomizeAiPage);
        }
        public void CloseCustomizeAiPage()
        {
            this.adornerLayer.Remove(this.adornerCustomizeAiPage);
        }
        public void ShowDocument(DocumentsModel documentsModel)
        {
            // Opens the document as an overlay rather than through frame navigation, as
            // GoDocumentPage does; CloseDocument removes it.
            Document document = new Document(documentsModel);
            this.adornerDocument = new OverlayAdorner(this.window, document);
            this.adornerLayer.Add(this.adornerDocument);
        }
        public void CloseDocument()
        {
            this.adornerLayer.Remove(this.adornerDocument);
        }
        #region 产品服务
        private void ShowQuestionPopup(object sender, MouseButtonEventArgs e)
        {
            // Opens the help popup; nothing in this window closes it.
            this.showQuestionPopup.IsOpen = true;
        }
        //终端展示
        private void ShowAppletPopup(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Closing first means the popup is reopened even when it is already open, instead of
            // the second assignment doing nothing. The image is a relative resource path.
            this.SamllImage.Source = new BitmapImage(new Uri(APP.SamllImage, UriKind.Relative));
            this.showAppletPopup.IsOpen = false;
            this.showAppletPopup.IsOpen = true;
        }
        //终端关闭
        private void CloseShowAppletPopup(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.showAppletPopup.IsOpen = false;
        }
        //客服微信展示
        private void ShowServeWechatPopup(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Unlike the applet image, APP.KefuImage is parsed as an absolute URI.
            this.KefuImage.Source = new BitmapImage(new Uri(APP.KefuImage));
            this.showServeWechatPopup.IsOpen = false;
            this.showServeWechatPopup.IsOpen = true;
        }
        //客服微信关闭
        private void CloseShowServeWechatPopup(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.showServeWechatPopup.IsOpen = false;
        }
        //联系我们
        private void ClickWeb(object sender, MouseButtonEventArgs e)
        {
            // UseShellExecute is set because an address is not an executable; on .NET Core,
            // ProcessStartInfo defaults it to false.
            Process.Start(new ProcessStartInfo { FileName = APP.WebAIWrite, UseShellExecute = true });
        }
        #endregion
        /// <summary>
        /// 获取最新的窗口大小
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Publishes the current rendered size of the window element in static APP fields, so
            // values are read from window rather than from this object.
            APP.WindowWidth = this.window.ActualWidth;
            APP.WindowHeight = this.window.ActualHeight;
        }
        //根据我的作品进入到对应的页面
        public void GoWorkDetailPage(WritingModel model)
        {
            // Reopens a saved work by its type code. Type 0 is a template writing shown as an
            // overlay, 1 reopens the original page with the work, and 2 is a document overlay.
            // Other codes do nothing.
            if(model.type == 0)
            {
                CreationModel creationmodel = new CreationModel();
                // The template is looked up by promptId before the login check. A logged-out user
                // gets the login overlay and the work is not opened.
                CreationContentModel templateModel=creationmodel.GetCreationContentModel(model.promptId);
                if (UserInfo.GetSettingString("userid").Trim().Length == 0)
                {
                    ClickLogin(null, null);
                    return;
                }
                this.ShowCustomizeAiPage(templateModel, model);
            }
            else if (model.type == 1)
            {
                //切换页面
                this.original.ChooseOriginalModel(model);
                // The page is given the saved work before the frame navigates to it.
                this.Page_Change.NavigationService.Navigate(this.original);
            }
            else if (model.type == 2)
            {
                // The document is prepared with its saved work and menu before its overlay is
                // added; this path sets adornerDocument just as ShowDocument does.
                CreationModel creationmodel = new CreationModel();
                DocumentsModel documentsModel = creationmodel.GetDocmentModel(model.promptId);
                Document document = new Document(documentsModel);
                document.writingModel = model;
                document.ChooseMenuList();
                this.adornerDocument = new OverlayAdorner(this.window, document);
                this.adornerLayer.Add(this.adornerDocument);
            }
        }

        #region 加载框
        public void ShowLoading()
        {
            // The loading layer is a plain element, not an adorner, so it can be shown before the
            // window has loaded.
            this._loading.Visibility = Visibility.Visible;
        }
        public void CloseLoading()
        {
            this._loading.Visibility = Visibility.Collapsed;
        }
        #endregion

        #region PPT模块
        private void ShowSubjectPpt(object sender, RoutedEventArgs e)
        {
            // Each PPT entry writes its own APP.PptMenu code, "1" to "5", navigates to its
            // persistent page, and closes the PPT chooser that checkedMenu12 opened.
            APP.PptMenu = "1";
            //切换页面
            this.Page_Change.NavigationService.Navigate(this.subjectPpt);
            this.showChoosePPTPopop.IsOpen = false;
            
        }
        private void ShowDocumentPpt(object sender, RoutedEventArgs e)
        {
            APP.PptMenu = "2";
            
            //切换页面
            this.Page_Change.NavigationService.Navigate(this.documentPpt);
            this.showChoosePPTPopop.IsOpen = false;
        }
        private void ShowTextPpt(object sender, RoutedEventArgs e)
        {
            APP.PptMenu = "3";
            //切换页面
            this.Page_Change.NavigationService.Navigate(this.textPpt);
            this.showChoosePPTPopop.IsOpen = false;
        }
        private void ShowOutlinePpt(object sender, RoutedEventArgs e)
        {
            APP.PptMenu = "4";
            //切换页面
            this.Page_Change.NavigationService.Navigate(this.outlinePpt);
            this.showChoosePPTPopop.IsOpen = false;
        }
        public void ShowTemplatePpt(object sender, RoutedEventArgs e)
        {
            APP.PptMenu = "5";
            //切换页面
            this.Page_Change.NavigationService.Navigate(this.templatePpt);
            this.showChoosePPTPopop.IsOpen = false;
        }
        public void ShowTmeplatePpt(PptTemplateModel templateModel)
        {
            // Same as ShowTemplatePpt, but a non-null template is applied after navigation; null
            // just opens the page.
            APP.PptMenu = "5";
            //切换页面
            this.Page_Change.NavigationService.Navigate(this.templatePpt);
            this.showChoosePPTPopop.IsOpen = false;
            if(templateModel != null)
            {
                this.templatePpt.SelectPptTemplate(templateModel);
            }
        }
        public async void DownLoad(String url, String pptName)
        {
            string fileName = daltelor.Utils.Tools.MakeValidFileName(pptName);
            // The name is sanitised first, and an empty url returns before any dialog. The type
            // comes from the url's tail: for a url ending in "deck.PPTX", the last four characters
            // lowercased give "pptx" and the PPT dialog proposes fileName + ".pptx". A tail of
            // "pdf" picks the PDF dialog. Both fixed-length Substring calls need a url at least
            // four characters long.
            if (url == "") return;
            //根据url判断类型
            if(url.Substring(url.Length - 4, 4).ToLower() == "pptx")
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Title = "PPT下载";
                saveFileDialog.OverwritePrompt = true;
                saveFileDialog.AddExtension = true;
                saveFileDialog.DefaultExt = "pptx";
                saveFileDialog.Filter = "PPT文件|*.pptx";
                saveFileDialog.FileName = fileName + ".pptx";
                // Cancelling the dialog returns without downloading anything.
                if (saveFileDialog.ShowDialog() == false)
                {
                    return;
                }
                //设置输出路径
                String path = saveFileDialog.FileName;
                String re = await daltelor.Utils.Download.DownloadFile(url, path);
                // Download.DownloadFile reports success with the string "1"; any other result is
                // shown as a failure.
                if (re == "1")
                {
                    MessageBox.Show("下载完成!");
                }
                else
                {
                    MessageBox.Show("下载失败，请重试!");
                }
            }
            else if(url.Substring(url.Length - 3, 3).ToLower() == "pdf")
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Title = "PDF下载";
                saveFileDialog.OverwritePrompt = true;
                saveFileDialog.AddExtension = true;
                saveFileDialog.DefaultExt = "pdf";
                saveFileDialog.Filter = "PDF文件|*.pdf";
                saveFileDialog.FileName = fileName + ".pdf";
                if (saveFileDialog.ShowDialog() == false)
                {
                    return;
                }
                //设置输出路径
                String path = saveFileDialog.FileName;
                String re = await daltelor.Utils.Download.DownloadFile(url, path);
                if (re == "1")
                {
                    MessageBox.Show("下载完成!");
                }
                else
                {
                    MessageBox.Show("下载失败，请重试!");
                }
            }
            else
            {
                // Any other url keeps its own extension. For a url ending in ".png", the format is
                // "png", the filter is "*.png" and the proposed name is fileName + ".png".
                string format = Path.GetExtension(url).TrimStart('.');
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Title = "PPT图片下载";
                saveFileDialog.OverwritePrompt = true;
                saveFileDialog.AddExtension = true;
                saveFileDialog.DefaultExt = format;
                saveFileDialog.Filter = "PPT图片文件|*." + format;
                saveFileDialog.FileName = fileName + "." + format;
                if (saveFileDialog.ShowDialog() == false)
                {
                    return;
                }
                //设置输出路径
                String path = saveFileDialog.FileName;
                String re = await daltelor.Utils.Download.DownloadFile(url, path);
                if (re == "1")
                {
                    MessageBox.Show("下载完成!");
                }
                else
                {
                    MessageBox.Show("下载失败，请重试!");
                }
            }
            
        }
        public void ToPptWorks()
        {
            // Opens the work list on tab index 2 and starts a PPT search there. Menu10 is checked,
            // so the side menu follows, and a non-blocking Growl notice is shown.
            APP.ShowType = "8";
            APP.BreakeOutPut = "0";
            ShowStatus();
            this.workList.index = 2;
            this.Menu10.IsChecked = true;
            this.Page_Change.NavigationService.Navigate(this.workList);
            this.workList.SearchPptWorks();
            Growl.Info("PPT后台生成中，请稍等2分钟后再次点击【我的作品】查看！", "");
        }
        #endregion

        #region 推文模块
        public void ShowWebView2Loading()
        {
            // Pairs the hidden web views with the loading layer; CloseWebView2Loading restores
            // both.
            this.ChangeWebView2Status("1");
            this.ShowLoading();
        }
        public void CloseWebView2Loading()
        {
            this.ChangeWebView2Status("0");
            this.CloseLoading();
        }
        private void ChangeWebView2Status(String status)
        {
            // "0" makes the seven web view controls visible again across the five PPT pages and
            // the work list, where templatePpt has two; any other value collapses them. The
            // overlay methods here pass "1" when opening and "0" when closing.
            if (status == "0")
            {
                this.subjectPpt.webView.Visibility = Visibility.Visible;
                this.documentPpt.webView.Visibility = Visibility.Visible;
                this.textPpt.webView.Visibility = Visibility.Visible;
                this.outlinePpt.webView.Visibility = Visibility.Visible;
                this.templatePpt.webView.Visibility = Visibility.Visible;
                this.templatePpt.webView2.Visibility = Visibility.Visible;
                this.workList.webView.Visibility = Visibility.Visible;
            }
            else
            {
                this.subjectPpt.webView.Visibility = Visibility.Collapsed;
                this.documentPpt.webView.Visibility = Visibility.Collapsed;
                this.textPpt.webView.Visibility = Visibility.Collapsed;
                this.outlinePpt.webView.Visibility = Visibility.Collapsed;
                this.templatePpt.webView.Visibility = Visibility.Collapsed;
                this.templatePpt.webView2.Visibility = Visibility.Collapsed;
                this.workList.webView.Visibility = Visibility.Collapsed;
            }
        }
        
        //展示配音助手
        public void ShowDubbingAnchor()
        {
            // The adorner is added first and the shared dubbingAnchor instance is then
            // re-initialised.
            this.adornerLayer.Add(this.adornerDubbingAnchor);
            this.dubbingAnchor.initUI();
        }
        //关闭配音助手
        public void CloseDubbingAnchor()
        {
            this.adornerLayer.Remove(this.adornerDubbingAnchor);
        }
        //展示背景音乐
        public void ShowBackgroundMusic()
        {
            // Same order as the dubbing overlay: the adorner is added first, then initUI runs on
            // the shared backgroundMusic instance.
            this.adornerLayer.Add(this.adornerBackgroundMusic);
            this.backgroundMusic.initUI();
        }
        //关闭字幕设置
        public void CloseSubtitleSetting()
        {
            // Removes the subtitle-settings overlay built in the constructor; ShowSubtitleSetting
            // re-adds that same adorner.
            this.adornerLayer.Remove(this.adornerSubtitleSetting);
        }
        //展示字幕设置
        public void ShowSubtitleSetting()
        {
            this.adornerLayer.Add(this.adornerSubtitleSetting);
        }
        //关闭背景音乐
        public void CloseBackgroundMusic()
        {
            this.adornerLayer.Remove(this.adornerBackgroundMusic);
        }
        //展示字体位置
        public void ShowFontPosition()
        {
            // Font-position overlay, constructor-built like the others in this region;
            // ShowFontPosition and CloseFontPosition only add and remove it.
            this.adornerLayer.Add(this.adornerFontPosition);
        }
        //关闭字体位置
        public void CloseFontPosition()
        {
            this.adornerLayer.Remove(this.adornerFontPosition);
        }
        //展示视频预设背景
        public void ShowVideoPresetsBackground()
        {
            // Shows the preset-background overlay; CloseVideoPresetsBackground removes the same
            // adorner.
            this.adornerLayer.Add(this.adornerVideoPresetsBackground);
        }
        //关闭视频预设背景
        public void CloseVideoPresetsBackground()
        {
            this.adornerLayer.Remove(this.adornerVideoPresetsBackground);
        }

       

        //跳转推文页面
        public void ShowWorkSpackPage()
        {
            // Forwards to the shared tweet workspace without navigating the frame; checkedMenu11
            // does the same call and then navigates.
            this.twWorkSpace.ShowWorkSpackPage(null, null);
        }
        //跳转好物混剪页面
        public void ShowGoodGoodsMixedCuttingLensSelectionPaye()
        {
            // Forwards to the shared tweet workspace without touching frame navigation.
            this.twWorkSpace.ShowGoodGoodsMixedCuttingLensSelectionPaye();
        }
        public void BackToWorks()
        {
            // Delegates to the shared workList instance, whose state persists across navigations.
            this.workList.Back();
        }
        public void checkedWorks(bool showTip = true)
        {
            // Opens the work list on tab index 1 and starts a work search. The optional tip is a
            // blocking MessageBox, unlike the Growl notice in ToPptWorks.
            APP.ShowType = "8";
            APP.BreakeOutPut = "0";
            ShowStatus();
            this.workList.index = 1;
            this.Page_Change.NavigationService.Navigate(this.workList);
            this.Menu10.IsChecked = true;
            this.workList.SearchWorks();
            if (showTip)
            {
                MessageBox.Show("推文后台生成中，请稍等2分钟后再次点击【我的作品】刷新查看！","");
            }
                
        }
        public async void ShowOilPopup()
        {
            // Same steps as ClickVip, except that the VIP view is switched to its ShowOil content
            // instead of being refreshed.
            if (this.adornerLogin != null)
            {
                this.adornerLayer.Remove(this.adornerLogin);
            }
            this.adornerLayer.Remove(this.adornerVip);
            this.adornerLayer.Add(this.adornerVip);
            vipView.ShowOil(null, null);
            this.ChangeWebView2Status("1");
        }
        private void ShowUserInfo5(object sender, RoutedEventArgs e)
        {
            // Fifth user-info entry point; it selects RadioButton5 after re-initialising the
            // panel.
            this.showChooseUserInfoPopop.IsOpen = false;
            this.ShowUserInfo(null, null);
            this.userInfo.initUserInfo();
            this.userInfo.RadioButton5_Checked(null, null);
        }
        #endregion

        #region 图文模块

        //展示漫剧样片
        public void ShowComicVideoSample()
        {
            // Shows the comic-video sample overlay from the constructor; CloseComicVideoSample
            // removes it.
            this.adornerLayer.Add(this.adornerComicVideoSample);
        }
        //关闭漫剧样片
        public void CloseComicVideoSample()
        {
            this.adornerLayer.Remove(this.adornerComicVideoSample);
        }

        private void checkedMenu11(object sender, RoutedEventArgs e)
        {
            // ShowType "11". The tweet workspace is reset to its workspace view before the frame
            // navigates to it.
            APP.ShowType = "11";
            APP.BreakeOutPut = "0";
            ShowStatus();
            this.twWorkSpace.ShowWorkSpackPage(null,null);
            this.Page_Change.NavigationService.Navigate(this.twWorkSpace);
        }

        private void checkedMenu12(object sender, RoutedEventArgs e)
        {
            // Opens only the PPT chooser popup; navigation happens when one of the ShowSubjectPpt
            // to ShowTemplatePpt entries is picked.
            this.showChoosePPTPopop.IsOpen = true;
            
        }

        //展示绘画页面
        public void ShowPaintingPage()
        {
            // Forwards to the single painting page; the frame is not navigated here.
            this.painting.ShowPaintingPage();
        }
        //展示证件照页面
        public void ShowIdPhotoDownload(IdPhotoModel model)
        {
            // InitUI runs before the adorner is added, so the overlay, which wraps this same page,
            // opens already showing the given model.
            this.idPhotoDownload.InitUI(model);
            this.adornerLayer.Add(this.adornerIdPhoto);
        }
        //关闭证件照页面
        public void CloseIdPhotoDownload()
        {
            this.adornerLayer.Remove(this.adornerIdPhoto);
        }
        //展示样片
        public void ShowTextToPiature(daltelor.Models.Tw.TwPaintSampleModel paintSampleModel)
        {
            // Forwards the chosen sample to the shared painting page.
            this.painting.ShowTextToPiature(paintSampleModel);
        }
        //展示样片
        public void ShowStoryAndComicTweets(daltelor.Models.Tw.TwVideoSampleModel videoSampleModel)
        {
            // Forwards the chosen video sample to the shared tweet workspace.
            this.twWorkSpace.ShowStoryAndComicTweets(videoSampleModel);
        }
        //展示好物混剪
        public void ShowMarketingTweets()
        {
            // Calls the workspace's handler with null arguments, as checkedMenu11 does with
            // ShowWorkSpackPage.
            this.twWorkSpace.GoToMarketingTweets(null, null);
        }
        //展示样片
        public void ShowStoryAndComicTweetsFromMarketingTweets(daltelor.Models.Tw.TwMarketingSampleModel marketing)
        {
            this.twWorkSpace.ShowStoryAndComicTweetsFromMarketingTweets(marketing);
        }
        public void ShowStoryAndComicTweetsFromGoodGoodsMixedCutting(List<String> shotids)
        {
            // Passes the selected shot ids through unchanged to the shared tweet workspace.
            this.twWorkSpace.ShowStoryAndComicTweetsFromGoodGoodsMixedCutting(shotids);
        }
        //展示绘画样片
        public void ShowPaintingSample()
        {
            // Shows the painting-sample overlay built in the constructor; ClosePaintingSample
            // removes it.
            this.adornerLayer.Add(this.adornerPaintingSample);
        }
        //关闭绘画样片
        public void ClosePaintingSample()
        {
            this.adornerLayer.Remove(this.adornerPaintingSample);
        }
        //展示视频素材
        public void ShowVideoMaterial()
        {
            // Shows the video-material overlay; CloseVideoMaterial removes the same adorner.
            this.adornerLayer.Add(this.adornerVideoMaterial);
        }
        //关闭视频素材
        public void CloseVideoMaterial()
        {
            this.adornerLayer.Remove(this.adornerVideoMaterial);
        }
        //展示AI作图
        public void ShowAiCreate()
        {
            // Shows the AI drawing overlay; CloseAiCreate removes the same adorner.
            this.adornerLayer.Add(this.adornerAiCreate);
        }
        //关闭AI作图
        public void CloseAiCreate()
        {
            this.adornerLayer.Remove(this.adornerAiCreate);
        }
        //展示聊天背景
        public void ShowChatBg()
        {
            // Shows the chat-background overlay; CloseChatBg removes the same adorner.
            this.adornerLayer.Add(this.adornerChatBg);
        }
        //关闭聊天背景
        public void CloseChatBg()
        {
            this.adornerLayer.Remove(this.adornerChatBg);
        }
        //展示 AI标题
        public void ShowAiTitle()
        {
            // Shows the AI title overlay; CloseAiTitle removes the same adorner.
            this.adornerLayer.Add(this.adornerAiTitle);
        }
        //关闭 AI标题
        public void CloseAiTitle()
        {
            this.adornerLayer.Remove(this.adornerAiTitle);
        }
        //展示 AI台词
        public void ShowAiLine()
        {
            // Shows the AI line overlay; CloseAiLine removes the same adorner.
            this.adornerLayer.Add(this.adornerAiLine);
        }
        //关闭 AI台词
        public void CloseAiLine()
        {
            this.adornerLayer.Remove(this.adornerAiLine);
        }

        #endregion
    }
}
