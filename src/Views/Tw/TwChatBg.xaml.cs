/*
 * Shows the chat-background picker. Item 0 uploads a local image, and items 1 to 5 are preset
 * images. The chosen background and the opacity text are sent through Delegate_ChatBg.Send, and
 * then the picker is closed through the main window.
 */
using daltelor.Common;
using daltelor.Common.Tw;
using daltelor.Models.Tw;
using daltelor.Utils;
using System;
using System.CodeDom;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using static System.Net.WebRequestMethods;

namespace daltelor.Views.Tw
{
    /// <summary>
    /// TwChatBg.xaml 的交互逻辑
    /// </summary>
    public partial class TwChatBg : UserControl
    {
        private ObservableCollection<TwChatBgModel> bgModelList = new ObservableCollection<TwChatBgModel>();
        /// <summary>
        /// The first open MainWindow, or null if none is open; it is used only to close this
        /// picker.
        /// </summary>
        private MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        public TwChatBg()
        {
            InitializeComponent();
            InitData();
        }

        private void InitData()
        {
            // Index 0 is the add tile, and BgChecked treats it as "upload your own image".
            bgModelList.Add(new TwChatBgModel(0, "", "/Assets/Images/Tw/add2.png", "50"));
            bgModelList.Add(new TwChatBgModel(1, "/Assets/Images/Tw/defaultIcon.png", "https://oss.media-assets.example/win/tuiwen/res/chatBg/bg1.png", "50"));
            bgModelList.Add(new TwChatBgModel(2, "", "https://oss.media-assets.example/win/tuiwen/res/chatBg/bg2.png", "50"));
            bgModelList.Add(new TwChatBgModel(3, "", "https://oss.media-assets.example/win/tuiwen/res/chatBg/bg3.png", "50"));
            bgModelList.Add(new TwChatBgModel(4, "", "https://oss.media-assets.example/win/tuiwen/res/chatBg/bg4.png", "50"));
            bgModelList.Add(new TwChatBgModel(5, "", "https://oss.media-assets.example/win/tuiwen/res/chatBg/bg5.png", "50"));
            ChatBgList.ItemsSource = bgModelList;
        }

        private async void BgChecked(object sender, MouseButtonEventArgs e)
        {
            TwChatBgModel chatBgModel = (sender as FrameworkElement).DataContext as TwChatBgModel;
            // Presets are sent as a new model carrying the current opacity text and close the
            // picker at once.
            if (chatBgModel.index != 0)
            {
                Delegate_ChatBg.Send = new TwChatBgModel(chatBgModel.index, chatBgModel.name, chatBgModel.url, opacityValue.Text);
                _mainWindow.CloseChatBg();
                return;
            }

            Uri uri = null;
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.Title = APP.AppName + "-选择图片文件";
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Multiselect = false;
            openFileDialog.Filter = "图片文件|*.png;*.jpg;*.jpeg";
            if (openFileDialog.ShowDialog().Value)
            {
                string filePath = openFileDialog.FileName;
                string file = filePath.Substring(filePath.LastIndexOf("\\") + 1);
                string fileName = file.Split('.')[0];
                DateTime dt = DateTime.Now;
                await Task.Run(() =>
                {
                    // The seconds value is TotalSeconds, so the file name may include fractional
                    // digits.
                    uri = AliyunOssUtil.upload("web2/music/" + dt.Year.ToString() + "/" + dt.Month.ToString() + "/" + dt.Day.ToString() + "/"
                         + APP.UserId + (DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds.ToString() + ".png", filePath);
                });
                if (uri.ToString().Contains('?'))
                {
                    // Anything after '?' is dropped from the uploaded URL, so "a.png?x=1" becomes
                    // "a.png".
                    uri = new Uri(uri.ToString().Split('?')[0]);
                }
            }
            // If the file dialog was cancelled, nothing is sent and the picker stays open.
            if (uri == null)
            {
                return;
            }
            Delegate_ChatBg.Send = new TwChatBgModel(0, "", uri.ToString(), opacityValue.Text);
            _mainWindow.CloseChatBg();
        }

        private void Close(object sender, MouseButtonEventArgs e)
        {
            _mainWindow.CloseChatBg();
        }
    }
}
