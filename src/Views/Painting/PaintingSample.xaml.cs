/*
 * Dialog content that shows one painting sample's image and prompt and lets the user download it
 * or open it in text-to-picture. On Loaded it takes the sample from the shared
 * TwCommonDate.paintSampleModel, so the caller must set that before opening the dialog. A download
 * first requires a stored user id and a vipstatus of "1", and opens the login or VIP dialog
 * instead when either is missing. Both Back and Close close the dialog through TwDialogUtil.
 */
using daltelor.Common.Tw;
using daltelor.Models.Tw;
using daltelor.Utils;
using Microsoft.Win32;
using System;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace daltelor.Views.Painting
{
    /// <summary>
    /// PaintingSample.xaml 的交互逻辑
    /// </summary>
    public partial class PaintingSample : UserControl
    {
        MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        /// <summary>
        /// Captured in Loaded and used by the download and text-to-picture actions; a later change
        /// to the shared value does not affect it until the next load.
        /// </summary>
        private TwPaintSampleModel _paintSampleModel;

        public PaintingSample()
        {
            InitializeComponent();
            this.Loaded += PaintingSample_Loaded;
        }

        private void PaintingSample_Loaded(object sender, RoutedEventArgs e)
        {
            // Read on Loaded rather than in the constructor, so each load shows whatever sample
            // was stored last.
            _paintSampleModel = TwCommonDate.paintSampleModel;
            this.image.Source = new BitmapImage(new Uri(_paintSampleModel.picUrl));
            this.text.Text = _paintSampleModel.prompt;
        }

        private void Back(object sender, MouseButtonEventArgs e)
        {
            TwDialogUtil.ClosePaintingSampleDialog();
        }

        private async void DownloadPainting(object sender, MouseButtonEventArgs e)
        {
            // An empty user id counts as not logged in; the login dialog opens and nothing is
            // saved.
            if (UserInfo.GetSettingString("userid") == "")
            {
                TwDialogUtil.ShowLoginDialog();
                return;
            }
            // Any vipstatus other than "1", including an empty one, opens the VIP dialog instead
            // of downloading.
            if (UserInfo.GetSettingString("vipstatus") != "1")
            {
                TwDialogUtil.ShowVipDialog();
                return;
            }
            // The file is downloaded from thumbUrl, while the preview shows picUrl.
            String url = _paintSampleModel.thumbUrl;
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = "图片下载";
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.AddExtension = true;
            saveFileDialog.DefaultExt = "png";
            saveFileDialog.Filter = "图片文件|*.png";
            // Seconds since the Unix epoch, rounded to the nearest whole number, with ".png"
            // appended.
            saveFileDialog.FileName = Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString() + ".png";
            if ((bool)!saveFileDialog.ShowDialog())
            {
                return;
            }

            TwDialogUtil.ShowLoadingDialog();
            var path = saveFileDialog.FileName; // 输出文件路径
            // Only "1" is success; the loading dialog stays open until the user dismisses the
            // result message.
            var re = await Download.DownloadFile(url, path);
            if (re == "1")
            {
                MessageBox.Show("下载完成!");
                TwDialogUtil.CloseLoadingDialog();
            }
            else
            {
                MessageBox.Show("下载失败，请重试!");
                TwDialogUtil.CloseLoadingDialog();
            }
        }

        private void GoToTextToPicture(object sender, MouseButtonEventArgs e)
        {
            // The dialog closes before the main window switches to text-to-picture and passes it
            // the captured sample.
            TwDialogUtil.ClosePaintingSampleDialog();
            _mainWindow.ShowTextToPiature(_paintSampleModel);
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            // Back ignores its arguments, so passing nulls just closes the dialog.
            Back(null, null);
        }
    }
}
