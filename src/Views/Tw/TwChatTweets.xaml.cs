/*
 * Builds a chat-style tweet. Each message the user types is stored in _chatList with the current
 * side, both avatar paths and the page mode, and the dialogue list shows that collection. The mode
 * and avatar handlers rewrite those values on every message already in the list. A background
 * picked through the main window arrives through the Delegate_ChatBg.Get event and is kept in
 * _bgUrl. Create checks login, VIP status and that the chat is not empty, then SaveAsImage renders
 * the full chat to a PNG, uploads it with AliyunOssUtil and sends the image URL and _bgUrl to
 * NewRequestApi.picToVideoAsyncV2. Init restores every default so the control can be reused for a
 * new chat.
 */
using Aliyun.OSS;
using NAudio.SoundFont;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using daltelor.Api;
using daltelor.Common;
using daltelor.Common.Tw;
using daltelor.Models.Tw;
using daltelor.Utils;
using System.Collections.ObjectModel;
using Microsoft.Win32;

namespace daltelor.Views.Tw
{
    public partial class TwChatTweets : UserControl
    {
        /// <summary>
        /// Finds the open MainWindow once, when the control is built. Navigation, login, the
        /// loading overlay and dialogs all go through it, and it is null if no MainWindow is open
        /// at that moment.
        /// </summary>
        MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;


        /// <summary>
        /// Backing list for dialogueList. Send adds to it, DialogueDelete removes from it, and the
        /// mode and avatar handlers change its items in place.
        /// </summary>
        public ObservableCollection<TwChatModel> _chatList { get; set; } = new ObservableCollection<TwChatModel>();

        /// <summary>
        /// Side for the next message: "1" while the master role panel is shown, "0" after switching
        /// to the vice role. UploadAvatar gives "0" items the left avatar, and isAllChat reads the
        /// same codes.
        /// </summary>
        string way = "1";
        /// <summary>
        /// "0" when the avatar popup was opened for the left avatar, "1" for the right. The two
        /// Show...AvatarPopup handlers set it and UploadAvatar reads it.
        /// </summary>
        string leftOrRightAvatar = "0";
        string _leftAvatar = "/Assets/Images/avatar.png";
        string _rightAvatar = "/Assets/Images/avatar.png";
        /// <summary>
        /// "0" means daily mode and "1" night mode. It is copied into each new message, and into
        /// all existing ones when the mode changes.
        /// </summary>
        string _chatPageMode = "0";
        /// <summary>
        /// Sent as bgUrl in the video request. A background picked elsewhere or night mode replaces
        /// it, and DailyMode and Init reset it to the default.
        /// </summary>
        string _bgUrl = "https://oss.assets.example/win/tuiwen/res/chatBg/bg1.png";

        public TwChatTweets()
        {
            InitializeComponent();
            // The handler shows the chosen image, records its URL for the video request, and makes
            // ChatContent transparent so the image is not hidden by the grey default.
            Delegate_ChatBg.Get += ((TwChatBgModel chatBgModel_) =>
            {
                chatBg.ImageSource = new BitmapImage(new Uri(chatBgModel_.url));
                _bgUrl = chatBgModel_.url;
                ChatContent.Background = System.Windows.Media.Brushes.Transparent;
            });
        }

        /// <summary>
        /// Starts a new chat. It empties the list, shows the placeholder tip instead of the
        /// scroller, selects the master role and daily mode, clears any background image and puts
        /// both avatars back to the bundled default.
        /// </summary>
        public void Init() {
            _chatList.Clear();
            tipText.Visibility = Visibility.Visible;
            chatScrollViewer.Visibility = Visibility.Collapsed;

            masterRole.Visibility = Visibility.Visible;
            viceRole.Visibility = Visibility.Collapsed;
            way = "1";
            _chatPageMode = "0";

            ChatContent.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#E9E9E9"));
            chatBg.ImageSource = null;
            _bgUrl = "https://oss.assets.example/win/tuiwen/res/chatBg/bg1.png";

            _leftAvatar= "/Assets/Images/avatar.png";
            _rightAvatar = "/Assets/Images/avatar.png";
        }


        /// <summary>
        /// Goes back to the workspace page and leaves the chat as it is. Only Init clears it.
        /// </summary>
        private void Back(object sender, MouseButtonEventArgs e)
        {
            _mainWindow.ShowWorkSpackPage();
        }


        /// <summary>
        /// Swaps the role panels so the next messages use side "0". Messages already sent keep
        /// their side.
        /// </summary>
        private void ToViceRole(object sender, MouseButtonEventArgs e)
        {
            masterRole.Visibility = Visibility.Collapsed;
            viceRole.Visibility = Visibility.Visible;
            way = "0";
        }

        private void ToMasterRole(object sender, MouseButtonEventArgs e)
        {
            masterRole.Visibility = Visibility.Visible;
            viceRole.Visibility = Visibility.Collapsed;
            way = "1";
        }

        //发送
        private void Send(object sender, MouseButtonEventArgs e){
             // Input that is empty or only whitespace gets a message box, and nothing is added.
             if("" == preSendInfo.Text.Trim()){
                MessageBox.Show("请输入内容");
                return;
            }
            // The new item takes the current values, so later changes reach it only through the
            // loops in the mode and avatar handlers.
            _chatList.Add(new TwChatModel(preSendInfo.Text,way, _leftAvatar,_rightAvatar,_chatPageMode));
            tipText.Visibility = Visibility.Collapsed;
            chatScrollViewer.Visibility = Visibility.Visible;

            dialogueList.ItemsSource = _chatList;

            preSendInfo.Text = "";

            // Scrolls to the bottom, where the new message is added.
            chatScrollViewer.ScrollToEnd();
        }

       
        //百变模式
        private void ShowPageModePopup(object sender, MouseButtonEventArgs e)
        {
            pageModePopup.IsOpen = true;
        }

       
        private void ClosePageModePopup(object sender, MouseButtonEventArgs e)
        {
            pageModePopup.IsOpen = false;
        }

        private void DailyMode(object sender , MouseButtonEventArgs e)
        {
            // Moves every message, and all later ones, to mode "0". It restores the grey
            // background with no image and puts _bgUrl back to the default, so a custom background
            // picked earlier is dropped.
            _chatPageMode = "0";
            foreach (var item in _chatList)
            {
                item.chatPageMode = "0";
            }
            dialogueList.ItemsSource = _chatList;
            pageModePopup.IsOpen = false;
            ChatContent.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#E9E9E9"));
            chatBg.ImageSource = null;
            _bgUrl = "https://oss.assets.example/win/tuiwen/res/chatBg/bg1.png";

        }

        private void NightMode(object sender, MouseButtonEventArgs e)
        {
            // Moves all messages to mode "1" and shows the night background image. ChatContent
            // becomes transparent so that image shows, and _bgUrl is set to the same image for the
            // video request.
            _chatPageMode = "1";
            foreach (var item in _chatList)
            {
                item.chatPageMode = "1";
            }
            dialogueList.ItemsSource = _chatList;
            pageModePopup.IsOpen = false;
            string img_url = "https://oss.assets.example/win/tuiwen/res/chatBg/black.png";
            chatBg.ImageSource = new BitmapImage(new Uri(img_url));
            _bgUrl = img_url;
            ChatContent.Background = System.Windows.Media.Brushes.Transparent;
        }

        private void ShowChatBgPopup(object sender, MouseButtonEventArgs e)
        {
            // The background is chosen in the main window. The result comes back through the
            // Delegate_ChatBg.Get handler set up in the constructor.
            _mainWindow.ShowChatBg();
        }

        //创建聊天推文
        private void Create(object sender, MouseButtonEventArgs e)
        {
            // The checks run in order: no user id opens login, a non-VIP user gets the VIP dialog,
            // and an empty chat gets a message. Only when all of them pass is the chat rendered
            // and uploaded.
            if (UserInfo.GetSettingString("userid") == null || "" == UserInfo.GetSettingString("userid"))
            {
                _mainWindow.ClickLogin(null,null);
                return;
            }

            if (UserInfo.GetSettingString("vipstatus") != "1")
            {
                TwDialogUtil.ShowVipDialog();
                return;
            }

            if (_chatList.Count() == 0) {
                MessageBox.Show("先发送聊天内容！");
                return;
            };
            if(UserInfo.GetSettingString("userid") == ""){
                 _mainWindow.ClickLogin(null,null);
                return;
            } 
            // The file name is relative, so the PNG is written to the process's current working
            // directory before it is uploaded.
            SaveAsImage(chatScrollViewer, "chatTweers.png");
        }


        /// <summary>
        /// Returns true only when there is at least one message on each side, way "0" and way "1".
        /// An empty or one-sided chat returns false, and any other way value is ignored.
        /// </summary>
        private bool isAllChat()
        {
            bool bj = false;
            bool bj1 = false;
            for(int i = 0; i < _chatList.Count; i++)
            {
                TwChatModel item = _chatList[i];
                if (item.way.Equals("0")){
                    bj = true;
                }
                if (item.way.Equals("1"))
                {
                    bj1 = true;
                }
            }
            if(bj && bj1)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Renders the whole scrollable content into a bitmap, not just the part in view, then
        /// saves it to filePath, uploads it and asks the server to make a video from it. The scroll
        /// position is saved first and restored in finally, and the loading overlay is closed
        /// whether the steps succeed or fail. The method is async void, so every exception is
        /// caught here and only logged. dpi scales the pixel size relative to 96, and a null format
        /// means PNG.
        /// </summary>
        public async void SaveAsImage(ScrollViewer scrollViewer, string filePath, double dpi = 96.0, BitmapEncoder format = null)
        {
            double verticalOffset = scrollViewer.VerticalOffset;
            double horizontalOffset = scrollViewer.HorizontalOffset;
            _mainWindow.ShowLoading();
            Uri _url = null;
            try
            {
                // Scrolling to the top-left and forcing layout makes the extent values current and
                // puts the content at offset zero before it is captured.
                scrollViewer.ScrollToTop();
                scrollViewer.ScrollToLeftEnd();
                scrollViewer.UpdateLayout();

                Size contentSize = new Size(scrollViewer.ExtentWidth, scrollViewer.ExtentHeight);
                // For a one-sided or empty chat, the width is the larger of the content width and
                // the viewer width. For example, content 300 wide in a viewer 500 wide is captured
                // 500 wide.
                if (!isAllChat())
                {
                    contentSize = new Size(Math.Max(scrollViewer.ExtentWidth, scrollViewer.ActualWidth), scrollViewer.ExtentHeight);
                }
                // At the default 96 dpi the scale is 1, so a 400×1200 extent gives a 400×1200
                // bitmap. At 192 dpi it gives 800×2400, and the int cast drops any fractions.
                double scale = dpi / 96.0;
                int renderedWidth = (int)(contentSize.Width * scale);
                int renderedHeight = (int)(contentSize.Height * scale);

                // RenderTargetBitmap does not accept a size of zero, so an empty extent still
                // gives a 1×1 bitmap.
                renderedWidth = Math.Max(renderedWidth, 1);
                renderedHeight = Math.Max(renderedHeight, 1);

                RenderTargetBitmap renderBitmap = new RenderTargetBitmap(renderedWidth, renderedHeight, dpi, dpi, PixelFormats.Pbgra32);

                DrawingVisual drawingVisual = new DrawingVisual();
                using (DrawingContext drawingContext = drawingVisual.RenderOpen())
                {
                    // A VisualBrush over the content, with an absolute viewbox of the full content
                    // size and no stretch, draws the content at its own size from its top-left
                    // corner. Parts scrolled out of view are included.
                    VisualBrush visualBrush = new VisualBrush(scrollViewer.Content as Visual)
                    {
                        Stretch = Stretch.None,
                        TileMode = TileMode.None,
                        ViewboxUnits = BrushMappingMode.Absolute,
                        Viewbox = new Rect(0, 0, contentSize.Width, contentSize.Height)
                    };
                    drawingContext.DrawRectangle(visualBrush, null, new Rect(new Point(), contentSize));
                }

                renderBitmap.Render(drawingVisual);

                if (format == null) // 假設為png
                {
                    format = new PngBitmapEncoder();
                }
                format.Frames.Add(BitmapFrame.Create(renderBitmap));


                // FileMode.Create overwrites an earlier capture with the same name.
                using (var fileStream = new System.IO.FileStream(filePath, System.IO.FileMode.Create))
                {
                    format.Save(fileStream);
                }

                string filePath_ = System.AppDomain.CurrentDomain.BaseDirectory + "chatTweers.png";
                string file = filePath_.Substring(filePath_.LastIndexOf("\\") + 1);
                string fileName = file.Split('.')[0];
                DateTime dt = DateTime.Now;
                long dTime = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
                // The key uses local year, month and day folders, then the user id followed by the
                // Unix seconds taken from UtcNow.
                string path = "web2/music/" + dt.Year + "/" + dt.Month + "/" + dt.Day + "/" + APP.UserId + dTime + ".png";

                // The upload runs off the UI thread. The await resumes on the UI thread, so _url
                // and the controls can be used after it.
                await Task.Run(() =>
                {
                    _url = AliyunOssUtil.upload(path, filePath);
                });
                // Any query string is removed so that only the plain object URL is sent.
                if (_url != null && _url.ToString().Contains('?'))
                {
                    _url = new Uri(_url.ToString().Split('?')[0]);
                }
                // Request body: the uploaded image as coverUrl, the current background as bgUrl,
                // and fixed delay and type values.
                JObject param = new JObject();
                param.Add("coverUrl", _url);
                param.Add("bgUrl", _bgUrl);
                param.Add("delay", 10);
                param.Add("type", 13);
                _mainWindow.ShowLoading();
                JObject response = await NewRequestApi.picToVideoAsyncV2(param);
                // Only a non-null response is reported to the main window through
                // checkedWorks(true). A null one ends with no notice.
                if (response != null)
                {
                    _mainWindow.checkedWorks(true);
                }
                _mainWindow.CloseLoading();
            }
            catch (Exception ex)
            {
                // Errors from rendering, saving, uploading or the request are only logged with
                // their message. The user sees no dialog.
                _mainWindow.CloseLoading();
                Log.log("聊天推文保存图像时出错:" + ex.Message);
            }
            finally
            { 
                // Puts the user back where they were scrolled before the capture moved to the top.
                scrollViewer.ScrollToVerticalOffset(verticalOffset);
                scrollViewer.ScrollToHorizontalOffset(horizontalOffset);
                _mainWindow.CloseLoading();
            }
        }


        /// <summary>
        /// Lets the user pick one PNG or JPEG, uploads it, and applies the URL to the side chosen
        /// by leftOrRightAvatar. If the dialog is cancelled, uri stays null and the method returns
        /// with nothing changed.
        /// </summary>
        private async void UploadAvatar(object sender, MouseButtonEventArgs e)
        {
            uploadAvatarPopup.IsOpen = false;

            Uri uri = null;
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = APP.AppName + "-选择图片文件";
            dialog.RestoreDirectory = true;
            dialog.Multiselect = false;
            dialog.Filter = "图片文件|*.png;*.jpg;*.jpeg";

            // ShowDialog returns true only for OK, so Value is false on cancel.
            if (dialog.ShowDialog().Value)
            {
                string filePath = dialog.FileName;
                string file = filePath.Substring(filePath.LastIndexOf("\\") + 1);
                string fileName = file.Split('.')[0];

                DateTime dt = DateTime.Now;
                await Task.Run(() =>
                {
                   // Same key layout as SaveAsImage, but TotalSeconds is not cast here, so the
                   // seconds can keep a fractional part.
                   uri = AliyunOssUtil.upload("web2/music/" + dt.Year + "/" + dt.Month + "/" + dt.Day + "/" + APP.UserId + (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds + ".png", filePath);
                });
                if (uri.ToString().Contains('?'))
                {
                    uri = new Uri(uri.ToString().Split('?')[0]);
                }
            }

            if (uri == null)
            {
                return;
            }

            if(leftOrRightAvatar == "0")
            {
                _leftAvatar = uri.ToString();

            }
            else
            {
                _rightAvatar = uri.ToString();
            }
            // Side "0" items get the left avatar and all others get the right one. Only the side
            // that was not uploaded is rewritten with its unchanged value.
            foreach (var item in _chatList)
            {
                if (item.way == "0")
                {
                    item.leftAvatar = _leftAvatar;
                }
                else
                {
                    item.rightAvatar = _rightAvatar;
                }
            }
            dialogueList.ItemsSource = _chatList;

         

          
        }

        private void ShowUploadLefrAvatarPopup(object sender, MouseButtonEventArgs e)
        {
            // Records which avatar the next upload replaces and opens the shared popup with a
            // matching title.
            uploadAvatarPopupTitle.Text = "自定义头像（左）";
            leftOrRightAvatar = "0";
            uploadAvatarPopup.IsOpen = true;
        }

        private void ShowUploadRightAvatarPopup(object sender, MouseButtonEventArgs e)
        {
            uploadAvatarPopupTitle.Text = "自定义头像（右）";
            leftOrRightAvatar = "1";
            uploadAvatarPopup.IsOpen = true;
        }

        private void CloseUploadAvatarPopup(object sender, MouseButtonEventArgs e)
        {
            uploadAvatarPopup.IsOpen = false;
        }

        private void DialogueDelete(object sender, RoutedEventArgs e)
        {
            // Finds the message whose delete control raised the event through its DataContext. If
            // that item is not in the list, IndexOf gives -1 and nothing is removed.
            var chatTweetsModel = (sender as FrameworkElement).DataContext as TwChatModel;

            int index = _chatList.IndexOf(chatTweetsModel);
            if (index >= 0 && index <= _chatList.Count - 1)
            {
                _chatList.RemoveAt(index);
            }

            // An emptied chat shows the placeholder tip again, but the scroller's visibility is
            // not changed.
            if (_chatList.Count() == 0)
            {
                tipText.Visibility = Visibility.Visible;
            }

        }


    }



}
