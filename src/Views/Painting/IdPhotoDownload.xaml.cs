/*
 * Shows a generated ID photo and saves a copy that the server has cropped to a size the user
 * picks. InitUI must run first, because it stores the photo model and fills the size list.
 * FaceSize_Click records the chosen size id. DownloadIdPhoto sends that id and the photo URL to
 * the crop API and passes any non-empty returned URL to SaveImage. SaveImage asks for a path and
 * downloads the file there behind a loading dialog.
 */
using daltelor.Api;
using daltelor.Models;
using daltelor.Models.Painting;
using daltelor.Utils;
using daltelor.ViewModels.Painting;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace daltelor.Views.Painting
{
    /// <summary>
    /// IdPhotoDownload.xaml 的交互逻辑
    /// </summary>
    public partial class IdPhotoDownload : UserControl
    {
        /// <summary>
        /// The first open MainWindow, captured when the control is constructed; Close relies on it
        /// to remove this view.
        /// </summary>
        MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        /// <summary>
        /// Sent as "photosize" until the user clicks a size, so downloading without a choice still
        /// uses size "1".
        /// </summary>
        String selectSizeId = "1";
        FaceMergeViewModel faceMergeViewModel = new FaceMergeViewModel();
        /// <summary>
        /// Set by InitUI; DownloadIdPhoto reads its ossoutputurl, so calling download before InitUI
        /// has no photo to use.
        /// </summary>
        public IdPhotoModel idPhotoModel;
        public IdPhotoDownload()
        {
            InitializeComponent();
        }

        public  void InitUI(IdPhotoModel model)
        {
            idPhotoModel = model;
            this.image.Source = new BitmapImage(new Uri(model.ossoutputurl));

            this.SelectFaceSize.ItemsSource = faceMergeViewModel._aiSizelist;
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            _mainWindow.CloseIdPhotoDownload();
        }

        private void FaceSize_Click(object sender, RoutedEventArgs e)
        {
            // The clicked element's DataContext is the size item its template was bound to.
            FaceSizeModel item = (sender as FrameworkElement).DataContext as FaceSizeModel;
            this.selectSizeId = item.id;
        }

        private async void DownloadIdPhoto(object sender, MouseButtonEventArgs e)
        {
            JObject param = new JObject();
            param.Add("photosize", selectSizeId);
            param.Add("imageurl", idPhotoModel.ossoutputurl);

            // A null result ends the handler with no message and no save dialog.
            var result = await NewRequestApi.aiPhotoCrop(param);
            if (result != null)
            {
                var ossimageurl = result["ossimageurl"].ToString();
                // An empty URL is treated as no result, so the save dialog is not opened.
                if(ossimageurl.Length > 0)
                {
                    SaveImage(ossimageurl);
                }
            }
        }

        private async void SaveImage(String imageUrl)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = "图片下载";
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.AddExtension = true;
            saveFileDialog.DefaultExt = "png";
            saveFileDialog.Filter = "图片文件|*.png";
            // Whole seconds since the Unix epoch, and Convert.ToInt64 rounds to the nearest value,
            // so 90.7 seconds gives "91.png".
            saveFileDialog.FileName = Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString() + ".png";
            // ShowDialog returns a nullable bool; cancelling yields false, which returns before
            // the loading dialog is shown.
            if ((bool)!saveFileDialog.ShowDialog())
            {
                return;
            }

            TwDialogUtil.ShowLoadingDialog();
            var path = saveFileDialog.FileName; // 输出文件路径
            var re = await Download.DownloadFile(imageUrl, path);
            // Only the string "1" counts as success. Because MessageBox.Show blocks, the loading
            // dialog closes only after the user dismisses the message.
            if(re == "1")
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
    }
}
