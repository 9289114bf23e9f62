/*
 * Drives a subtitle style dialog: private fields hold the ratio, font, size, colors, position and
 * on/off flag, and UI event handlers update them. After most changes previewSubtitle sends the
 * current style to the server and shows the returned image in previewImage. getImage also runs
 * that preview, then posts the style to imgPreview. The font list loads asynchronously, so until a
 * font is checked a default 宋体 model is used. SubmitSubtitle hands a snapshot of every field to
 * Delegate_SubtitleSetting.Send and closes the dialog.
 */
using Aliyun.OSS;
using daltelor.Api;
using daltelor.Common.Tw;
using daltelor.Models.Tw;
using daltelor.Utils;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using static System.Net.WebRequestMethods;

namespace daltelor.Views.Tw
{
    /// <summary>
    /// TwSubtitleSetting.xaml 的交互逻辑
    /// </summary>
    public partial class TwSubtitleSetting : UserControl
    {
        public ObservableCollection<TwFontModel> _fontList = new ObservableCollection<TwFontModel>();

        /// <summary>
        /// Holds the four fixed aspect options that InitVideoRatioList adds.
        /// </summary>
        public ObservableCollection<TwVideoRatioModel> _videoRatioList = new ObservableCollection<TwVideoRatioModel>();

        /// <summary>
        /// The defaults "1" and "9:16" match the first ratio entry, which is created as checked.
        /// </summary>
        private string _ratio = "1";
        private string _videoRatio = "9:16";
        private string _fontSize = "25";
        private string _fontColor = "#ffffff";
        private string _outlineColor = "#000000";
        private string _fontPosition = "30";
        private bool _enableSrt = true;
        /// <summary>
        /// Used until FontFamilyChecked replaces it; InitFontList checks the server entry whose
        /// name is 宋体 so the list agrees with this default.
        /// </summary>
        private TwFontModel _FontFamily = new TwFontModel("宋体", "10001", "", "宋体", "", "", false);

        /// <summary>
        /// A single dialog instance is reused, so custom colors picked earlier in the session
        /// remain available.
        /// </summary>
        private System.Windows.Forms.ColorDialog _colorDialog = new System.Windows.Forms.ColorDialog();

        public TwSubtitleSetting()
        {
            InitializeComponent();
            // This is async void and is not awaited, so the constructor continues and the first
            // previews use the default font before the list arrives.
            InitFontList();
            InitVideoRatioList();
            // Attaching to the thumb's DragCompleted means getImage runs once when a drag ends,
            // while ValueChanged only refreshes the local preview during the drag.
            fontSize.AddHandler(Thumb.DragCompletedEvent, new DragCompletedEventHandler(Slider_DragCompleted));
            // The font position dialog reports a new value through this static event, which stores
            // it and refreshes both previews.
            Delegate_FontPosition.Get += new Delegate_FontPosition.PropertyChangedEventHandler(position =>
            {
                this._fontPosition = position;
                getImage();
            });
            getImage();
            // Applies the first color preset (white text, black outline) as the starting style and
            // triggers another preview.
            ClickWordColor1(null, null);
        }

        private void Slider_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            getImage();
        }

        private async void InitFontList()
        {
            JObject param = new JObject();
            param.Add("pageNo", "1");
            param.Add("pageSize", "100");
            JObject resonse = await RequestApi.listFontFamily(param);
            string urlPrefix = resonse["urlPrefix"].ToString();
            foreach (var item in ((JArray)resonse["record"]))
            {
                bool isChecked = false;
                if (item["name"].ToString() == "宋体")
                {
                    isChecked = true;
                }
                _fontList.Add(new TwFontModel(item["fontName"].ToString(), item["code"].ToString(), urlPrefix + item["previewUrl"].ToString(), item["name"].ToString(), urlPrefix + item["fontUrl"].ToString(), item["type"].ToString(), isChecked));
            }
            // The source is bound only after the loop has filled the collection.
            fontList.ItemsSource = _fontList;
        }

        private void InitVideoRatioList()
        {
            _videoRatioList.Add(new TwVideoRatioModel("1", "9:16", true));
            _videoRatioList.Add(new TwVideoRatioModel("2", "1:1", false));
            _videoRatioList.Add(new TwVideoRatioModel("3", "3:4", false));
            _videoRatioList.Add(new TwVideoRatioModel("4", "16:9", false));
        }

        private void Back(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            TwDialogUtil.CloseSubtitleSettingDialog();
        }

        private void ShowFontPositionDialog(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            TwDialogUtil.ShowFontPositionDialog();
        }

        private void VideoRatioChecked(object sender, System.Windows.RoutedEventArgs e)
        {
            // The checked control's DataContext is the ratio model it was generated from.
            TwVideoRatioModel item = (sender as FrameworkElement).DataContext as TwVideoRatioModel;
            this._ratio = item.ratio;
            this._videoRatio = item.videoRatio;
            previewSubtitle();
        }

        private void ToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            // Guards against the named element not yet being set while the XAML is still loading.
            if (subtitles != null)
            {
                subtitles.Visibility = Visibility.Visible;
                this._enableSrt = true;
            }
        }

        private async void ToggleButton_Unchecked(object sender, RoutedEventArgs e)
        {
            if (subtitles != null)
            {
                subtitles.Visibility = Visibility.Collapsed;
                this._enableSrt = false;
            }

            JObject fontParam = new JObject();
            fontParam.Add("fontCode", this._FontFamily.code);
            fontParam.Add("fontName", this._FontFamily.fontName);
            fontParam.Add("fontSize", 0);
            // Size 0 and an ARGB value with alpha 00 describe an invisible subtitle for the server
            // preview.
            fontParam.Add("fontColor", "#00000000");
            fontParam.Add("fontPosition", this._fontPosition);
            JObject param = new JObject();
            param.Add("ratio", this._ratio);
            param.Add("fontParam", fontParam);
            JObject response = await RequestApi.imgPreview(param);
            string serverPath = response["serverPath"].ToString();
        }


        //拖动选择指针时，引发的事件
        private void fontSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider slider = sender as Slider;
            // The slider is continuous, so its value is rounded first; 25.6 becomes "26".
            this._fontSize = Math.Round(slider.Value).ToString();
            previewSubtitle();
        }

        private void ShowFontColorSelector(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            string customDialogColors = UserInfo.GetSettingString("customDialogColors");
            // Custom colors are stored as a JSON int array, and an empty string means none have
            // been saved yet.
            if (customDialogColors != "")
            {
                int[] colors = JsonConvert.DeserializeObject<int[]>(customDialogColors);
                _colorDialog.CustomColors = colors;
            }
            if (_colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                System.Drawing.Color selectedColor = _colorDialog.Color;
                System.Windows.Media.Color mediaColor = System.Windows.Media.Color.FromArgb(
                    selectedColor.A, selectedColor.R, selectedColor.G, selectedColor.B);
                // Only RGB is kept and alpha is dropped: R=255, G=128, B=0 gives "#FF8000".
                string hex = $"#{mediaColor.R:X2}{mediaColor.G:X2}{mediaColor.B:X2}";
                _fontColor = hex;
                getImage();

                int[] customColors = _colorDialog.CustomColors;
                string value = JsonConvert.SerializeObject(customColors);
                // The swatches are saved only after OK, so cancelling keeps the stored set
                // unchanged.
                UserInfo.UpdateSettingString("customDialogColors", value);
            }
        }

        private async void getImage()
        {
            previewSubtitle();
            JObject fontParam = new JObject();
            fontParam.Add("fontCode", this._FontFamily.code);
            fontParam.Add("fontName", this._FontFamily.fontName);
            // IsChecked is a nullable bool, so only an explicit false sends size 0; true or null
            // sends the slider size.
            if (subtitleToggleButton.IsChecked == false)
            {
                fontParam.Add("fontSize", 0);
            }
            else
            {
                fontParam.Add("fontSize", this._fontSize);
            }
            fontParam.Add("fontColor", this._fontColor);
            fontParam.Add("fontPosition", this._fontPosition);
            JObject param = new JObject();
            param.Add("ratio", this._ratio);
            param.Add("fontParam", fontParam);
            JObject response = await RequestApi.imgPreview(param);
            string serverPath = response["serverPath"].ToString();
        }

        private void FontFamilyChecked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Picking a font refreshes only the local preview; imgPreview is not called here.
            this._FontFamily = (sender as FrameworkElement).DataContext as TwFontModel;
            previewSubtitle();
        }

        private async void SubmitSubtitle(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The fields are copied into the model at the moment of submission, so later edits in
            // a reopened dialog do not change what was sent.
            Delegate_SubtitleSetting.Send = new TwSubtitleSettingModel(this._ratio, this._videoRatio, this._enableSrt, _FontFamily.code, _FontFamily.fontName, this._fontSize, this._fontColor, this._outlineColor, this._fontPosition);
            TwDialogUtil.CloseSubtitleSettingDialog();
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            TwDialogUtil.CloseSubtitleSettingDialog();
        }

        private void ClickWordColor1(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this._fontColor = "#FFFFFF";
            this._outlineColor = "#000000";
            previewSubtitle();
        }

        private void ClickWordColor2(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this._fontColor = "#FDFE08";
            this._outlineColor = "#000000";
            previewSubtitle();
        }

        private void ClickWordColor3(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this._fontColor = "#000000";
            this._outlineColor = "#FFFFFF";
            previewSubtitle();
        }

        private void ClickWordColor4(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this._fontColor = "#FFFFFF";
            this._outlineColor = "#FF0000";
            previewSubtitle();
        }

        private void ClickWordColor5(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this._fontColor = "#000000";
            // An empty outline color makes previewSubtitle send outlineRatio "0" instead of "0.2".
            this._outlineColor = "";
            previewSubtitle();
        }

        /// <summary>
        /// Each call is an independent async request, so several can be in flight at once, and
        /// whichever response arrives last sets the image.
        /// </summary>
        private async void previewSubtitle()
        {
            JObject param = new JObject();
            JObject fontParam = new JObject();
            fontParam.Add("fontColor", _fontColor);
            fontParam.Add("outlineColor", _outlineColor);
            fontParam.Add("lineHeight", "0");
            fontParam.Add("fontSize", _fontSize);
            fontParam.Add("fontName", _FontFamily.fontName);
            fontParam.Add("fontCode", _FontFamily.code);
            fontParam.Add("fontPosition", _fontPosition);
            param.Add("fontParam", fontParam);
            param.Add("text", "字幕预览");
            // Any non-empty outline color gets a fixed ratio of 0.2; only the empty string means
            // no outline.
            if (_outlineColor.Length > 0)
            {
                param.Add("outlineRatio", "0.2");
            } else
            {
                param.Add("outlineRatio", "0");
            }

            JObject response = await NewRequestApi.previewSubtitle(param);
            // A null response leaves the current preview image in place.
            if (response != null)
            {
                string serverPath = response["serverPath"].ToString();
                // serverPath must be an absolute URI, because the single-argument Uri constructor
                // rejects relative paths.
                previewImage.Source = new BitmapImage(new Uri(serverPath));
            }
        }
    }


}
