/*
 * Acts as a navigation host that switches between a home panel named root and six sub-pages by
 * setting each panel's Visibility. Each entry method collapses the other panels, shows one, and
 * often calls that page's own set-up method. ShowStoryAndComicTweets turns a sample's belong_type
 * code into one of these entry methods. The panels' Visibility values are the only navigation
 * state, and every method sets them itself instead of relying on the previous view. Most handlers
 * ignore their sender and event arguments, so other code can call them with nulls.
 */
using daltelor.Common.Tw;
using daltelor.Models.Tw;
using daltelor.Utils;
using NAudio.CoreAudioApi;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace daltelor.Views.Tw
{
    /// <summary>
    /// TwWorkSpace.xaml 的交互逻辑
    /// </summary>
    public partial class TwWorkSpace : UserControl
    {
        /// <summary>
        /// 父元素
        /// </summary>
        private MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;


        /// <summary>
        /// Field initializers run before this body, so _mainWindow is set when the control is
        /// built. It is null if no MainWindow is among the open windows at that moment.
        /// </summary>
        public TwWorkSpace()
        {
            InitializeComponent();
            // Set after InitializeComponent so XAML bindings resolve against TwCommonViewModel.
            // Child controls that set no DataContext of their own inherit it through WPF property
            // inheritance.
            this.DataContext = new ViewModels.Tw.TwCommonViewModel();
        }

        /// <summary>
        /// 展示创作空间的页面
        /// </summary>
        public void ShowWorkSpackPage(object sender, MouseButtonEventArgs e)
        {
            // Collapsed takes a panel out of layout entirely, unlike Hidden. Checking Menu11 on
            // the main window keeps the main menu in step with the return to the workspace home.
            root.Visibility = Visibility.Visible;
            storyAndComicTweets.Visibility = Visibility.Collapsed;
            marketingTweetDetail.Visibility = Visibility.Collapsed;
            videoInnovation.Visibility = Visibility.Collapsed;
            marketingTweets.Visibility = Visibility.Collapsed;
            goodGoodsMixedCutting.Visibility = Visibility.Collapsed;
            chatTweets.Visibility = Visibility.Collapsed;
            _mainWindow.Menu11.IsChecked = true;
        }

        /// <summary>
        /// 展示故事漫画页面
        /// </summary>
        public void ShowStoryAndComicTweets(TwVideoSampleModel videoSampleModel)
        {
            // Dispatches on string codes compared with Equals, so a null belong_type throws here.
            // Codes not listed, and "4" or "5", leave the current view as it is. For example, "8"
            // opens the good-goods page, which resets its lists, then selects by sampleid, then
            // passes exampleText to storyAndComicTweets.
            if (videoSampleModel.belong_type.Equals("1"))
            {
                // Reuses the click handler with null arguments. SetText runs after that handler's
                // InitImageAndTextTweets call.
                ImageAndTextTweets(null, null);
                storyAndComicTweets.SetText(videoSampleModel.exampleText);
            }
            else if (videoSampleModel.belong_type.Equals("2"))
            {
                // Code "2" sets the panels directly and hands the whole model to Init, instead of
                // going through one of the typed entry handlers. marketingTweetDetail is not
                // touched on this path.
                root.Visibility = Visibility.Collapsed;
                storyAndComicTweets.Visibility = Visibility.Visible;
                videoInnovation.Visibility = Visibility.Collapsed;
                marketingTweets.Visibility = Visibility.Collapsed;
                storyAndComicTweets.Init(videoSampleModel);
                goodGoodsMixedCutting.Visibility = Visibility.Collapsed;
                chatTweets.Visibility = Visibility.Collapsed;
            }
            else if (videoSampleModel.belong_type.Equals("3"))
            {
                // Code "3" opens the emoticon variant of the shared storyAndComicTweets page, then
                // fills its text.
                EmoticonTweets(null, null);
                storyAndComicTweets.SetText(videoSampleModel.exampleText);
            }
            else if (videoSampleModel.belong_type.Equals("4"))
            {
                // Codes "4" and "5" return before any panel changes.
                return;
            }
            else if (videoSampleModel.belong_type.Equals("5"))
            {
                return;
            }
            else if (videoSampleModel.belong_type.Equals("6"))
            {
                // Code "6" opens the mixed-cutting variant of the shared page, then fills its
                // text.
                MixedCuttingTweets(null, null);
                storyAndComicTweets.SetText(videoSampleModel.exampleText);
            }
            else if (videoSampleModel.belong_type.Equals("7"))
            {
                // Code "7" opens the marketing list and uses nothing from the model.
                GoToMarketingTweets(null, null);
            }
            else if (videoSampleModel.belong_type.Equals("8"))
            {
                GoodGoodsMixedCutting(null, null);
                // Runs after the handler's Back call and list clearing, so the sample choice lands
                // on a freshly reset page. The text on the next line goes to storyAndComicTweets,
                // which stays collapsed on this path.
                goodGoodsMixedCutting.ChooseGoodGoodsWithSampleId(videoSampleModel.sampleid);
                storyAndComicTweets.SetText(videoSampleModel.exampleText);
            }
        }

        /// <summary>
        /// 从营销推文进入
        /// </summary>
        public void ShowStoryAndComicTweetsFromMarketingTweets(TwMarketingSampleModel marketing)
        {
            // Opens the marketing detail page and fills it from the chosen marketing sample
            // through InitMarketingTweets.
            root.Visibility = Visibility.Collapsed;
            storyAndComicTweets.Visibility = Visibility.Collapsed;
            marketingTweetDetail.Visibility = Visibility.Visible;
            videoInnovation.Visibility = Visibility.Collapsed;
            marketingTweets.Visibility = Visibility.Collapsed;
            marketingTweetDetail.InitMarketingTweets(marketing);
            goodGoodsMixedCutting.Visibility = Visibility.Collapsed;
            chatTweets.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 展示文案页面
        /// </summary>
        private void GoToCopywriting(object sender, MouseButtonEventArgs e)
        {
            // Collapses every panel, root included, so none of the panels managed here stays
            // visible.
            root.Visibility = Visibility.Collapsed;
            storyAndComicTweets.Visibility = Visibility.Collapsed;
            marketingTweetDetail.Visibility = Visibility.Collapsed;
            videoInnovation.Visibility = Visibility.Collapsed;
            marketingTweets.Visibility = Visibility.Collapsed;
            goodGoodsMixedCutting.Visibility = Visibility.Collapsed;
            chatTweets.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 模板点击
        /// </summary>
        private void ShowComicVideoSampleDialog(object sender, RoutedEventArgs e)
        {
            // The clicked template element carries its TwVideoSampleModel as DataContext. The
            // as-cast yields null when the context is some other type, and that null is then
            // stored.
            TwVideoSampleModel item = (sender as FrameworkElement).DataContext as TwVideoSampleModel;
            // ShowComicVideoSampleDialog takes no arguments, so the chosen sample must be placed
            // in the shared TwCommonDate field before the dialog is shown.
            TwCommonDate.comicVideoSampleModel = item;
            TwDialogUtil.ShowComicVideoSampleDialog();
        }

        /// <summary>
        /// 故事漫画推文
        /// </summary>
        public void GoToStoryAndComicTweets(object sender, MouseButtonEventArgs e)
        {
            // Opens the shared storyAndComicTweets page in its comic mode by calling
            // InitcomicTweets with true.
            root.Visibility = Visibility.Collapsed;
            storyAndComicTweets.Visibility = Visibility.Visible;
            marketingTweetDetail.Visibility = Visibility.Collapsed;
            videoInnovation.Visibility = Visibility.Collapsed;
            marketingTweets.Visibility = Visibility.Collapsed;
            storyAndComicTweets.InitcomicTweets(true);
            goodGoodsMixedCutting.Visibility = Visibility.Collapsed;
            chatTweets.Visibility = Visibility.Collapsed;
            storyAndComicTweets.InitcomicTweets(true);
        }

        /// <summary>
        /// 表情推文
        /// </summary>
        public void EmoticonTweets(object sender, MouseButtonEventArgs e)
        {
            // Shares the storyAndComicTweets panel with the comic, mixed-cutting and image-text
            // entries. Only the Init call chosen differs.
            root.Visibility = Visibility.Collapsed;
            storyAndComicTweets.Visibility = Visibility.Visible;
            marketingTweetDetail.Visibility = Visibility.Collapsed;
            videoInnovation.Visibility = Visibility.Collapsed;
            marketingTweets.Visibility = Visibility.Collapsed;
            storyAndComicTweets.InitEmoticonTweets();
            goodGoodsMixedCutting.Visibility = Visibility.Collapsed;
            chatTweets.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 聊天推文
        /// </summary>
        public void ChatTweets(object sender, MouseButtonEventArgs e)
        {
            // chatTweets.Init runs after the panel is made visible.
            root.Visibility = Visibility.Collapsed;
            storyAndComicTweets.Visibility = Visibility.Collapsed;
            marketingTweetDetail.Visibility = Visibility.Collapsed;
            videoInnovation.Visibility = Visibility.Collapsed;
            marketingTweets.Visibility = Visibility.Collapsed;
            goodGoodsMixedCutting.Visibility = Visibility.Collapsed;
            chatTweets.Visibility = Visibility.Visible;
            chatTweets.Init();
        }

        /// <summary>
        /// 混剪猫片推文
        /// </summary>
        public void MixedCuttingTweets(object sender, MouseButtonEventArgs e)
        {
            // Same panel set-up as the other shared-page entries, here with
            // InitMixedCuttingTweets.
            root.Visibility = Visibility.Collapsed;
            storyAndComicTweets.Visibility = Visibility.Visible;
            marketingTweetDetail.Visibility = Visibility.Collapsed;
            videoInnovation.Visibility = Visibility.Collapsed;
            marketingTweets.Visibility = Visibility.Collapsed;
            goodGoodsMixedCutting.Visibility = Visibility.Collapsed;
            storyAndComicTweets.InitMixedCuttingTweets();
            chatTweets.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 图文推文
        /// </summary>
        public void ImageAndTextTweets(object sender, MouseButtonEventArgs e)
        {
            // Same shared page, prepared through InitImageAndTextTweets. ShowStoryAndComicTweets
            // calls this for code "1".
            root.Visibility = Visibility.Collapsed;
            storyAndComicTweets.Visibility = Visibility.Visible;
            marketingTweetDetail.Visibility = Visibility.Collapsed;
            videoInnovation.Visibility = Visibility.Collapsed;
            marketingTweets.Visibility = Visibility.Collapsed;
            goodGoodsMixedCutting.Visibility = Visibility.Collapsed;
            storyAndComicTweets.InitImageAndTextTweets();
            chatTweets.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 视频创新页面
        /// </summary>
        public void GoToVideoInnovation(object sender, MouseButtonEventArgs e)
        {
            // The voice and music pickers route their picks by this setting.
            UserInfo.UpdateSettingString("tweetsType", "videoInnovation");
            // Within this control, only this entry writes the tweetsType setting. No set-up call
            // is made on videoInnovation, so the page is shown in whatever state it already holds.
            root.Visibility = Visibility.Collapsed;
            storyAndComicTweets.Visibility = Visibility.Collapsed;
            marketingTweetDetail.Visibility = Visibility.Collapsed;
            videoInnovation.Visibility = Visibility.Visible;
            marketingTweets.Visibility = Visibility.Collapsed;
            goodGoodsMixedCutting.Visibility = Visibility.Collapsed;
            chatTweets.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 营销推文页面
        /// </summary>
        public void GoToMarketingTweets(object sender, MouseButtonEventArgs e)
        {
            // Shows the marketing list without any set-up call. Picking an item from it leads to
            // ShowStoryAndComicTweetsFromMarketingTweets.
            root.Visibility = Visibility.Collapsed;
            storyAndComicTweets.Visibility = Visibility.Collapsed;
            marketingTweetDetail.Visibility = Visibility.Collapsed;
            videoInnovation.Visibility = Visibility.Collapsed;
            marketingTweets.Visibility = Visibility.Visible;
            goodGoodsMixedCutting.Visibility = Visibility.Collapsed;
            chatTweets.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 换脸入口，隐藏所有子页面
        /// </summary>
        private void FaceMerge_1(object sender, MouseButtonEventArgs e)
        {
            // Hides every panel, root included.
            root.Visibility = Visibility.Collapsed;
            storyAndComicTweets.Visibility = Visibility.Collapsed;
            marketingTweetDetail.Visibility = Visibility.Collapsed;
            videoInnovation.Visibility = Visibility.Collapsed;
            marketingTweets.Visibility = Visibility.Collapsed;
            goodGoodsMixedCutting.Visibility = Visibility.Collapsed;
            chatTweets.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 表情入口，隐藏所有子页面
        /// </summary>
        private void FaceMerge_2(object sender, MouseButtonEventArgs e)
        {
            // Hides every panel, root included, exactly as FaceMerge_1 does.
            root.Visibility = Visibility.Collapsed;
            storyAndComicTweets.Visibility = Visibility.Collapsed;
            marketingTweetDetail.Visibility = Visibility.Collapsed;
            videoInnovation.Visibility = Visibility.Collapsed;
            marketingTweets.Visibility = Visibility.Collapsed;
            goodGoodsMixedCutting.Visibility = Visibility.Collapsed;
            chatTweets.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 好货精选混剪
        /// </summary>
        public void GoodGoodsMixedCutting(object sender, MouseButtonEventArgs e)
        {
            // After the panel is shown and Init_Loaded runs, Back with null arguments returns the
            // page to its first step. The three Clear calls then drop shot ids and footage
            // gathered earlier, including those handed to storyAndComicTweets, so a new visit
            // starts empty.
            root.Visibility = Visibility.Collapsed;
            storyAndComicTweets.Visibility = Visibility.Collapsed;
            marketingTweetDetail.Visibility = Visibility.Collapsed;
            videoInnovation.Visibility = Visibility.Collapsed;
            marketingTweets.Visibility = Visibility.Collapsed;
            goodGoodsMixedCutting.Visibility = Visibility.Visible;
            goodGoodsMixedCutting.Init_Loaded();
            chatTweets.Visibility = Visibility.Collapsed;
            goodGoodsMixedCutting.Back(null, null);
            storyAndComicTweets._shotids.Clear();
            goodGoodsMixedCutting.shotids.Clear();
            goodGoodsMixedCutting._footageResourceList.Clear();
        }

        /// <summary>
        /// 好货精选混剪 - 逻辑页面
        /// </summary>
        public void ShowStoryAndComicTweetsFromGoodGoodsMixedCutting(List<string> shotids)
        {
            // Passes the chosen shot ids from the good-goods page to storyAndComicTweets. That is
            // the list GoodGoodsMixedCutting clears through _shotids on its next entry.
            root.Visibility = Visibility.Collapsed;
            storyAndComicTweets.Visibility = Visibility.Visible;
            marketingTweetDetail.Visibility = Visibility.Collapsed;
            videoInnovation.Visibility = Visibility.Collapsed;
            marketingTweets.Visibility = Visibility.Collapsed;
            storyAndComicTweets.InitGoodGoodsMixedCutting(shotids);
            goodGoodsMixedCutting.Visibility = Visibility.Collapsed;
            chatTweets.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 工具进入
        /// </summary>
        private void GoToTools(object sender, MouseButtonEventArgs e)
        {
            // The pattern matches skip any sender that is not a Border holding a StackPanel. The
            // loop stops at the first TextBlock child and reads its trimmed text into str.
            if (sender is Border border)
            {
                if (border.Child is StackPanel stackPanel)
                {
                    foreach (var child in stackPanel.Children)
                    {
                        if (child is TextBlock textBlock)
                        {
                            string str = textBlock.Text.Trim();
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 跳转到好货精选混剪商标图选择页
        /// </summary>
        public void ShowGoodGoodsMixedCuttingLensSelectionPaye()
        {
            // Shows the good-goods panel without the Init_Loaded, Back and list clearing done by
            // GoodGoodsMixedCutting, so that page's current selections stay in place when it
            // switches to lens selection.
            root.Visibility = Visibility.Collapsed;
            storyAndComicTweets.Visibility = Visibility.Collapsed;
            marketingTweetDetail.Visibility = Visibility.Collapsed;
            videoInnovation.Visibility = Visibility.Collapsed;
            marketingTweets.Visibility = Visibility.Collapsed;
            goodGoodsMixedCutting.Visibility = Visibility.Visible;
            chatTweets.Visibility = Visibility.Collapsed;
            goodGoodsMixedCutting.ShowLensSelectionPaye();
        }
    }
}
