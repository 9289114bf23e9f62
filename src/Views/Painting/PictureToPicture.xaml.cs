/*
 * Lets the user upload a reference image, enter a prompt and pick a style, then requests a
 * generated image from the server, shows it and saves it. Choosing an image uploads it to object
 * storage and keeps its URL in _inputUrl, and the style radio buttons set _styles. ClickInput
 * checks the prompt, the image, login and VIP status before it posts them, then stores the
 * returned image URL in _urlResult and shows the save panel. ClickSave downloads from _urlResult.
 * ClearInputData resets the stored URL and the controls on load and on back.
 */
using daltelor.Api;
using daltelor.Common;
using daltelor.Models;
using daltelor.Utils;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace daltelor.Views.Painting
{
    /// <summary>
    /// PictureToPicture.xaml 的交互逻辑
    /// </summary>
    public partial class PictureToPicture : UserControl
    {
        /// <summary>
        /// Looked up once, when the control is created, among the application's open windows; it
        /// stays null if no MainWindow is open at that time.
        /// </summary>
        MainWindow _mainWindow =
            Application.Current.Windows.Cast<Window>()?.FirstOrDefault(window =>
                window is MainWindow) as MainWindow;
        string _inputUrl = "";
        /// <summary>
        /// Style id sent with each request until a style radio button replaces it.
        /// </summary>
        string _styles = "1000";
        /// <summary>
        /// URL of the last generated image, set by ClickInput and read by ClickSave.
        /// </summary>
        private string _urlResult;

        public PictureToPicture()
        {
            InitializeComponent();
            // Runs on every Loaded, so coming back to this view starts from an empty form.
            Loaded += PictureToPicture_Loaded;
        }

        private void PictureToPicture_Loaded(object sender, RoutedEventArgs e)
        {
            ClearInputData();
        }

        /**
        * 清除数据
        */
        private void ClearInputData()
        {
            inputText.Text = string.Empty;
            empty.Visibility = Visibility.Visible;
            resultImage.Visibility = Visibility.Collapsed;
            DescText.Visibility = Visibility.Visible;
            SaveBoder.Visibility = Visibility.Collapsed;
            preUploadImage.Visibility = Visibility.Visible;
            uploadImage.Visibility = Visibility.Collapsed;
            // With the URL cleared, ClickInput asks for a new reference image before it sends
            // anything.
            _inputUrl = "";
        }

        /**
         * 返回
         */
        void Back(object sender, MouseButtonEventArgs e)
        {
            _mainWindow.ShowPaintingPage();
            ClearInputData();
        }

        /**
         * 选择上传图片
         */
        private async void ChooseImprotCopywritingOfImage(object sender, MouseButtonEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Title = APP.AppName + "-选择图片文件";
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Multiselect = false;
            openFileDialog.Filter = "图片文件|*.png;*.jpg;*.jpeg";

            //点击打开按钮，进行一些工作.
            if ((bool)openFileDialog.ShowDialog())
            {
                //文件路径
                string filePath = openFileDialog.FileName;
                FileInfo fileInfo = new FileInfo(filePath);

                // 判断小于5M
                if (fileInfo.Length > 1024 * 1024 * 5)
                {
                    MessageBox.Show("请选择大小不超过5M的图片！", "");
                    return;
                }

                DateTime dt = DateTime.Now;

                Uri uri = null;
                // The upload runs on a pool thread so the UI stays responsive; the lines after the
                // await set the controls from the returned URI.
                await Task.Run(() =>
                {
                    // The object key combines local year/month/day folders with the user id and
                    // the fractional seconds since 1970, which varies the name from one upload to
                    // the next.
                    uri = AliyunOssUtil.upload($"web2/music/{dt.Year}/{dt.Month}/{dt.Day}/{APP.UserId}{(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds}.mp3", filePath);
                });

                preUploadImage.Visibility = Visibility.Collapsed;
                uploadImage.Visibility = Visibility.Visible;
                // Kept with any query string; ClickInput strips that before sending.
                _inputUrl = uri.ToString();
                this.uploadImage.Source = new BitmapImage(uri);
            }
        }

        /**
        * 点击风格
        */
        void Style_Click(object sender, RoutedEventArgs e)
        {
            var targetRadioButton = sender as RadioButton;
            // Each style radio button's DataContext is its style item, and that item's styleId
            // becomes the value that is sent.
            PaintingStyle_SecondPage paintingStyle_SecondPage = targetRadioButton.DataContext as PaintingStyle_SecondPage;

            _styles = paintingStyle_SecondPage.styleId;
        }

        /**
         * 点击生成
         */
        async void ClickInput(object sender, MouseButtonEventArgs e)
        {
            // Shown before the checks, so every early return below has to close it again.
            TwDialogUtil.ShowLoadingDialog();

            if (inputText.Text.Trim() == "")
            {
                MessageBox.Show("请输入图片描述词");
                TwDialogUtil.CloseLoadingDialog();
                return;
            }

            if (_inputUrl == "")
            {
                MessageBox.Show("请上传参考图");
                TwDialogUtil.CloseLoadingDialog();
                return;
            }

            // A user who is not logged in gets the login flow instead of a request.
            if (UserInfo.GetSettingString("userid") == "")
            {
                _mainWindow.ClickLogin(null, null);
                TwDialogUtil.CloseLoadingDialog();
                return;
            }

            // Only a vipstatus of exactly "1" may generate; any other value shows the VIP dialog.
            if (UserInfo.GetSettingString("vipstatus") != "1")
            {
                TwDialogUtil.ShowVipDialog();
                TwDialogUtil.CloseLoadingDialog();
                return;
            }

            JObject param = new JObject();
            param.Add("prompt", inputText.Text.Trim());
            param.Add("styles", _styles);
            param.Add("inputUrl", _inputUrl.Split('?')[0]);
            param.Add("aiType", 2);

            var response = await NewRequestApi.imgCreateImgV2(param);

            // On a null response the previous result and the controls stay as they were.
            if (response == null)
            {
                TwDialogUtil.CloseLoadingDialog();
                return;
            }
            // The results field is taken as the image URL and kept for ClickSave.
            _urlResult = response["results"].ToString();

            resultImage.Source = new BitmapImage(new Uri(_urlResult));
            TwDialogUtil.CloseLoadingDialog();
            empty.Visibility = Visibility.Collapsed;
            resultImage.Visibility = Visibility.Visible;
            DescText.Visibility = Visibility.Collapsed;
            SaveBoder.Visibility = Visibility.Visible;
        }

        /**
         * 点击保存下载
         */
        private async void ClickSave(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = "图片下载";
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.AddExtension = true;
            saveFileDialog.DefaultExt = "png";
            saveFileDialog.Filter = "图片文件|*.png";
            // The suggested name is the whole number of seconds since 1970 in UTC, followed by
            // .png.
            saveFileDialog.FileName = Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString() + ".png";

            // Cancelling the dialog returns before the loading dialog is shown.
            if (!saveFileDialog.ShowDialog().Value) return;

            TwDialogUtil.ShowLoadingDialog();

            var filePath = saveFileDialog.FileName;
            var re = await Download.DownloadFile(_urlResult, filePath);
            // Only the string "1" counts as success; either branch closes the loading dialog after
            // its modal message box is dismissed.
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

        /**
         * 输入改变
         */
        private void InputText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Shows only the count against 200, e.g. 37 characters displays "37/200".
            inputNum.Text = inputText.Text.Length + "/200";
        }

        /**
         * 点击清除文本
         */
        void ClearText(object sender, MouseButtonEventArgs e)
        {
            // Text is cleared only on OK; Cancel or closing the box keeps it.
            MessageBoxResult result = MessageBox.Show("是否清除文本？", "确认", MessageBoxButton.OKCancel);
            if (result == MessageBoxResult.OK)
            {
                inputText.Text = "";
            }
        }
    }
}
