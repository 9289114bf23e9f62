/*
 * Generates an image from a text prompt with a chosen style and picture size, shows it and lets
 * the user save it. The style and ratio radio buttons write _styles, _styleName and the pixel
 * width and height, and ClickInput sends these after it checks the prompt, login and VIP status.
 * Init can prefill the prompt and select the ratio from a sample. The returned image URL is kept
 * in _urlResult for ClickSave. ClearInputData and Init hide the result and the save panel until
 * ClickInput shows them again.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using daltelor.Api;
using daltelor.Models;
using daltelor.Models.Tw;
using daltelor.Utils;
using daltelor.ViewModels.Painting;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace daltelor.Views.Painting
{
    /// <summary>
    /// TextToPicture.xaml 的交互逻辑
    /// </summary>
    public partial class TextToPicture : UserControl
    {
        /// <summary>
        /// Found among the open windows when the control is built; null if no MainWindow exists at
        /// that moment.
        /// </summary>
        MainWindow _mainWindow =
            Application.Current.Windows.Cast<Window>()?.FirstOrDefault(window =>
                window is MainWindow) as MainWindow;

        string _styles = "1000";
        /// <summary>
        /// The default 1024 x 576 is a 16:9 size; Ratio_Click replaces the ratio and both pixel
        /// values together.
        /// </summary>
        string _resolution = "16:9";
        string _pixelW = "1024";
        string _pixelH = "576";
        string _styleName = "人像摄影";

        /// <summary>
        /// Set by Init to the sample's matching ratio; Init also takes its pixel size for the request.
        /// </summary>
        PaintingResolution_SecondPage _paintingResolution_SecondPage;
        private string _urlResult;

        public TextToPicture()
        {
            InitializeComponent();
            // Bindings in this view resolve against a new PaintingViewModel.
            DataContext = new PaintingViewModel();
            Loaded += TextToPicture_Loaded;
        }

        private void TextToPicture_Loaded(object sender, RoutedEventArgs e)
        {
            // Clears the prompt on every Loaded, so a prompt set by Init before the control loads
            // is wiped.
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
            // Unlike Init, this leaves the chosen style and ratio as they are.
            SaveBoder.Visibility = Visibility.Collapsed;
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
         * 点击风格
         */
        private void Style_Click(object sender, RoutedEventArgs e)
        {
            var targetRadioButton = sender as RadioButton;
            PaintingStyle_SecondPage paintingStyle_SecondPage = targetRadioButton.DataContext as PaintingStyle_SecondPage;

            _styles = paintingStyle_SecondPage.styleId;
            // Both the id and the title are sent with the request, and both are taken from the
            // same clicked item.
            _styleName = paintingStyle_SecondPage.title;
        }

        /**
         * 点击分辨率
         */
        private void Ratio_Click(object sender, RoutedEventArgs e)
        {
            var targetRadioButton = sender as RadioButton;
            PaintingResolution_SecondPage paintingResolution_SecondPage = targetRadioButton.DataContext as PaintingResolution_SecondPage;

            // Width and height come from the same item as the ratio, which keeps all three in
            // step.
            _resolution = paintingResolution_SecondPage.resolution;
            _pixelW = paintingResolution_SecondPage.pixelW;
            _pixelH = paintingResolution_SecondPage.pixelH;
        }

        /**
         * 点击生成
         */
        async void ClickInput(object sender, MouseButtonEventArgs e)
        {
            // Shown before validation, so each early return closes it again.
            TwDialogUtil.ShowLoadingDialog();

            if (inputText.Text.Trim() == "")
            {
                MessageBox.Show("请输入图片描述词");
                TwDialogUtil.CloseLoadingDialog();
                return;
            }

            if (UserInfo.GetSettingString("userid") == "")
            {
                _mainWindow.ClickLogin(null, null);
                TwDialogUtil.CloseLoadingDialog();
                return;
            }

            // Any vipstatus other than "1" stops here with the VIP dialog.
            if (UserInfo.GetSettingString("vipstatus") != "1")
            {
                TwDialogUtil.ShowVipDialog();
                TwDialogUtil.CloseLoadingDialog();
                return;
            }

            JObject param = new JObject();
            param.Add("prompt", inputText.Text.Trim());
            // Sent as pixel width:height, e.g. "1024:576" with the defaults, rather than as the
            // ratio string.
            param.Add("resolution", _pixelW + ":" + _pixelH);
            param.Add("styleName", _styleName);
            param.Add("styles", _styles);

            var response = await NewRequestApi.textCreateImgV2(param);

            // On a null response the earlier result stays on screen.
            if (response == null)
            {
                TwDialogUtil.CloseLoadingDialog();
                return;
            }
            // The results field is read as the image URL; ClickSave downloads from it.
            _urlResult = response["results"].ToString();
            resultImage.Source = new BitmapImage(new Uri(_urlResult));
            
            TwDialogUtil.CloseLoadingDialog();
            empty.Visibility = Visibility.Collapsed;
            resultImage.Visibility = Visibility.Visible;
            DescText.Visibility = Visibility.Collapsed;
            SaveBoder.Visibility = Visibility.Visible;
        }

        /**
         * 初始化数据
         */
        internal void Init(TwPaintSampleModel paintSampleModel)
        {
            // The prompt comes from the sample, while the style id and style name keep their
            // current values.
            inputText.Text = paintSampleModel.prompt;

            // 初始化比例
            foreach (PaintingResolution_SecondPage model in paintingResolutionList.ItemsSource)
            {
                // Every item is visited, so exactly one ends up checked when one ratio matches.
                // With no match all are unchecked and the previous pixel size stays; if several
                // match, the last one wins.
                if (model.resolution == paintSampleModel.resolution)
                {
                    model.isChecked = true;
                    _paintingResolution_SecondPage = model;
                    _pixelW = model.pixelW;
                    _pixelH = model.pixelH;
                }
                else
                {
                    model.isChecked = false;
                }
            }

            // Hides any earlier result and the save panel, as ClearInputData does, but keeps the
            // new prompt.
            empty.Visibility = Visibility.Visible;
            resultImage.Visibility = Visibility.Collapsed;
            DescText.Visibility = Visibility.Visible;
            SaveBoder.Visibility = Visibility.Collapsed;
        }

        /**
         * 点击保存下载
         */
        private async void ClickSave(object sender, MouseButtonEventArgs e)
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

            // Returns before the loading dialog when the user cancels.
            if (!saveFileDialog.ShowDialog().Value) return;

            TwDialogUtil.ShowLoadingDialog();

            var filePath = saveFileDialog.FileName;
            var re = await Download.DownloadFile(_urlResult, filePath);
            // Only "1" is treated as success; either branch closes the loading dialog once the
            // message box is dismissed.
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
            // Only a counter, e.g. 12 characters shows "12/200".
            inputNum.Text = inputText.Text.Length + "/200";
        }

        /**
         * 点击清除文本
         */
        void ClearText(object sender, MouseButtonEventArgs e)
        {
            MessageBoxResult result = MessageBox.Show("是否清除文本？", "确认", MessageBoxButton.OKCancel);
            // Only OK clears the text; any other answer leaves it.
            if (result == MessageBoxResult.OK)
            {
                inputText.Text = "";
            }
        }
    }
}
