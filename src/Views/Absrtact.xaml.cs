/*
 * Runs an image-generation page with two modes chosen by the type field: 0 makes an image from
 * text, and 1 makes one from text plus an uploaded picture. Style and size clicks store choices
 * for each mode in paired fields, and SelectPicSizeIndex recolours the size buttons of both modes.
 * ClickInput checks the prompt, the upload, login, VIP status and the daily count before
 * StartPainting builds a JSON request, calls the NewRequestApi method for the mode and shows the
 * returned image. ClickSave writes that image as a PNG, and UploadImage sends a chosen file
 * through upload and returns its address.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using HandyControl.Controls;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using daltelor.ViewModels;
using daltelor.Models;
using System.Windows.Media.Animation;
using static daltelor.Utils.AliyunOssUtil;
using MessageBox = System.Windows.MessageBox;
using DataFormats = System.Windows.DataFormats;
using DataObject = System.Windows.DataObject;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using ListView = System.Windows.Controls.ListView;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;
using System.Data;
using RadioButton = System.Windows.Controls.RadioButton;

namespace daltelor.Views
{
	public partial class Absrtact : Page
	{
		
		/// <summary>
		/// Looked up once in the constructor and stays null if no MainWindow is open; ClickInput
		/// and StartPainting use it for the login and VIP prompts and for the loading overlay.
		/// </summary>
		private MainWindow? _mainWindow;
		PaintingViewModel pvm = new PaintingViewModel();
		
		/// <summary>
		/// Style codes sent as "styles" for mode 0 and mode 1; each keeps this start value until a
		/// style is clicked in that mode.
		/// </summary>
		string styles1 = "401";
		string styles2 = "401";
		/// <summary>
		/// 0 is the text mode and 1 the image mode; ClickWST and ClickTST set it, and it picks the
		/// fields, controls and API call used.
		/// </summary>
		int type = 0;

		/// <summary>
		/// Last size item chosen in each mode; while one is null, SelectPicSizeIndex leaves that
		/// mode's buttons as they are.
		/// </summary>
		CreationTypeModel selectCreationType;
		CreationTypeModel selectCreationType2;

		/// <summary>
		/// Sent as "resolution"; each is replaced by the title of the size item clicked in its
		/// mode.
		/// </summary>
		string resolution = "768:768";
		string resolution2 = "768:768";

		/// <summary>
		/// Address returned by UploadImage for mode 1; ClickTST clears it, and while it is empty
		/// ClickInput refuses to start in mode 1.
		/// </summary>
		string imageUrl = "";

		public Absrtact()
		{
			InitializeComponent();
			DataContext = pvm;
			_mainWindow = Application.Current.Windows.Cast<System.Windows.Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

		}
		
		private void ClickZhouyu(object sender, RoutedEventArgs e)
		{
		}

		private void Page_Loaded(object sender, RoutedEventArgs e)
		{
		}
		public void GetTimeAfter()
		{
		}

		/// <summary>
		/// Copies the text of the clicked example into the mode-0 prompt box, whatever the mode;
		/// sender is expected to be a Border whose Child is a TextBlock.
		/// </summary>
		private void ClickShili(object sender, MouseButtonEventArgs e)
		{
			Border? bd = sender as Border;
			TextBlock? txt = bd.Child as TextBlock;
			string content = txt.Text;
			inputText.Text = content;
		}

		/// <summary>
		/// Only the current mode's style changes, so each mode keeps its own choice across
		/// switches.
		/// </summary>
		private void RadioButton_Click(object sender, RoutedEventArgs e)
		{
			PaintingModel? item = (sender as FrameworkElement).DataContext as PaintingModel;
			if (type == 0)
			{
				styles1 = item.type;
			}
			else
			{
				styles2 = item.type;
			}
		}
		/// <summary>
		/// Records the item and its title for the current mode only, then refreshes the highlight.
		/// </summary>
		private void RadioButton_Click2(object sender, RoutedEventArgs e)
		{
			CreationTypeModel? item = (sender as FrameworkElement).DataContext as CreationTypeModel;
			if (type == 0)
			{
				selectCreationType = item;
				resolution = selectCreationType.title;

			}
			else
			{
				selectCreationType2 = item;
				resolution2 = selectCreationType2.title;

			}
			SelectPicSizeIndex();
		}

        /// <summary>
        /// For each mode with a chosen size, one of three buttons turns #0062FF and the other two
        /// turn black: index 0 marks the first button, 1 the second, and any other value the third,
        /// so indexes 2 and 5 both mark the third.
        /// </summary>
        void SelectPicSizeIndex()
        {
            if (selectCreationType != null)
            {
                if (selectCreationType.index == 0)
                {
                    RaidoImage1.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#0062FF"));
                    RaidoImage2.Foreground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.Colors.Black);
                    RaidoImage3.Foreground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.Colors.Black);
                }
                else if (selectCreationType.index == 1)
                {
                    RaidoImage1.Foreground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.Colors.Black);
                    RaidoImage2.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#0062FF"));
                    RaidoImage3.Foreground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.Colors.Black);
                }
                else
                {
                    RaidoImage1.Foreground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.Colors.Black);
                    RaidoImage2.Foreground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.Colors.Black);
                    RaidoImage3.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#0062FF"));
                }
            }
            if (selectCreationType2 != null)
            {
                if (selectCreationType2.index == 0)
                {
                    RaidoImage11.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#0062FF"));
                    RaidoImage22.Foreground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.Colors.Black);
                    RaidoImage33.Foreground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.Colors.Black);
                }
                else if (selectCreationType2.index == 1)
                {
                    RaidoImage11.Foreground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.Colors.Black);
                    RaidoImage22.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#0062FF"));
                    RaidoImage33.Foreground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.Colors.Black);
                }
                else
                {
                    RaidoImage11.Foreground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.Colors.Black);
                    RaidoImage22.Foreground = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.Colors.Black);
                    RaidoImage33.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#0062FF"));
                }
            }
        }

		/// <summary>
		/// The checks run in this order, and the first one that fails shows its prompt and stops:
		/// prompt text for the current mode, the uploaded image in mode 1, a non-empty userid,
		/// vipstatus equal to "1", then the daily count.
		/// </summary>
		private void ClickInput(object sender, RoutedEventArgs e)
		{
			
			if (inputText.Text.Trim() == "" && type == 0)
			{
				Growl.Info("请输入绘画需求", "");
				return;
			}
			if (inputText2.Text.Trim() == "" && type == 1)
			{
				Growl.Info("请输入绘画需求", "");
				return;
			}

			if (imageUrl.Length == 0 && type == 1) {
				Growl.Info("请先上传图片", "");
				return;
			}
			if (Utils.UserInfo.GetSettingString("userid").Trim().Length == 0)
			{
				_mainWindow.ClickLogin(null, null);
				return;
			}
			if (Utils.UserInfo.GetSettingString("vipstatus") != "1")
			{
				_mainWindow.ClickVip(null, null);
				return;
			}

            // int.Parse throws if PaintingNum is not an integer string; a value of "0" or below
            // stops here with the used-up message.
            int result = int.Parse(Common.APP.PaintingNum);
			if (result < 1)
            {
				Growl.Info("当天使用次数已经用完", "");
				return;
			}
			StartPainting();
		}

		private async void StartPainting()
		{
            // Every line break, CRLF or a lone LF or CR, becomes a comma. For example, "a\r\nb"
            // becomes "a,b".
            string inputText_ = inputText.Text.Replace("\r\n", ",").Replace("\n", ",").Replace("\r", ",");
            string inputText2_ = inputText2.Text.Replace("\r\n", ",").Replace("\n", ",").Replace("\r", ",");
            // The overlay and the disabled button stay in place while the request runs and are
            // reset after the response handling at the end.
            _mainWindow._loading.Visibility = Visibility.Visible;
            _mainWindow._loading.TextBox.Text = "正在创作";
            CreateButton.IsEnabled = false;
            // Mode 0 sends styles, resolution and prompt; mode 1 sends the same keys from its own
            // fields plus inputUrl.
            JObject param = new JObject();
			if (type == 0)
			{
                param.Add("styles", styles1);
                param.Add("resolution", resolution);
            }
            else {
                param.Add("styles", styles2);
                param.Add("resolution", resolution2);
            }
            
			if (type == 0)
			{
                param.Add("prompt", inputText_);
            }
            else
            {
                param.Add("prompt", inputText2_);
                param.Add("inputUrl", imageUrl);
            }
			JObject result;
			if (type == 0)
			{
				result = await Api.NewRequestApi.text2Image(param);
			}
			else
			{
				result = await Api.NewRequestApi.img2ImgCommon(param);
			}
			// A null result shows the timeout message. Code "0" with msg "SUCCESS" shows
			// data.results as the image and reveals the save area. Code "0" with any other msg,
			// code "400", and other codes each show their own warning, and other codes use the
			// server's msg when one is present.
			if (result != null)
			{
				if (result["code"].ToString() == "0")
				{
					if (result["msg"].ToString() == "SUCCESS")
					{
						JObject data = (JObject)result["data"];
						resultImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(data["results"].ToString()));
						DescText.Visibility = Visibility.Hidden;
						SaveBoder.Visibility = Visibility.Visible;
						// GetTime is called only after a successful image.
						daltelor.Utils.Login.GetTime();
					}
                    else
                    {
						Growl.Warning("生成失败,请检查是否有违规信息或联系客服", "");
					}
				}
				else if (result["code"].ToString() == "400")
				{
					Growl.Warning("图片检测不通过", "");
				}
				else
				{
					if (result["msg"] != null)
					{
						Growl.Warning(result["msg"].ToString(), "");

					}
					else
					{
						Growl.Warning("创作失败，请联系客服或稍后重试", "");

					}
				}
			}
			else
			{
				Growl.Warning("服务器超时，请联系客服或稍后重试", "");
			}

			_mainWindow._loading.Visibility = Visibility.Hidden;
			CreateButton.IsEnabled = true;
		}
		/// <summary>
		/// Encodes the shown result as a single-frame PNG into the stream the dialog opens;
		/// resultImage.Source must be a BitmapSource for the cast to succeed.
		/// </summary>
		private void ClickSave(object sender, RoutedEventArgs e)
		{
            System.Windows.Forms.SaveFileDialog saveDlg = new System.Windows.Forms.SaveFileDialog();
            saveDlg.FileName = "MyImage";
            saveDlg.DefaultExt = ".png";
            saveDlg.Filter = "PNG Image (*.png)|*.png";
            System.Windows.Forms.DialogResult result = saveDlg.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                var path = saveDlg.FileName;
                using (var fileStream = saveDlg.OpenFile())
                {
                    PngBitmapEncoder pngImage = new PngBitmapEncoder();
                    pngImage.Frames.Add(BitmapFrame.Create((BitmapSource)resultImage.Source));
                    pngImage.Save(fileStream);
                }
				Growl.Info("图片保存成功", "");
            }
		}

		/// <summary>
		/// Switches to mode 0 and resets the prompt, the placeholder image and the save area, so a
		/// result from the other mode is not left on screen.
		/// </summary>
		private void ClickWST(object sender, RoutedEventArgs e)
		{
			wst.Visibility = Visibility.Visible;
            tst.Visibility = Visibility.Hidden;
            type = 0;
			SelectPicSizeIndex();
			inputText.Text = String.Empty;
			resultImage.Source = new BitmapImage(new Uri("/Assets/Images/create/kong.png", UriKind.Relative));
			DescText.Visibility = Visibility.Visible;
            SaveBoder.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Besides the mode-0 resets, this clears imageUrl and shows the upload placeholder again,
        /// so mode 1 always needs a fresh upload.
        /// </summary>
        private void ClickTST(object sender, RoutedEventArgs e)
        {
            wst.Visibility = Visibility.Hidden;
            tst.Visibility = Visibility.Visible;
			improtCopywritingOfImage_result1.Visibility = Visibility.Visible;
			improtCopywritingOfImage_result2.Visibility = Visibility.Hidden;
            type = 1;
			SelectPicSizeIndex();
            inputText2.Text = String.Empty;
            resultImage.Source = new BitmapImage(new Uri("/Assets/Images/create/kong.png", UriKind.Relative));
            DescText.Visibility = Visibility.Visible;
            SaveBoder.Visibility = Visibility.Hidden;
			imageUrl = String.Empty;
        }

		/// <summary>
		/// An empty address, after a cancel or a file that is too large, leaves the preview and
		/// imageUrl unchanged.
		/// </summary>
		private void ChooseImprotCopywritingOfImage(object sender, MouseButtonEventArgs e)
		{
			var url = UploadImage();
			if (!String.IsNullOrEmpty(url))
			{
				improtCopywritingOfImage_result1.Visibility = Visibility.Hidden;
				improtCopywritingOfImage_result2.Visibility = Visibility.Visible;
				imageUrl = url;
				improtCopywritingOfImage_result2.Source = new BitmapImage(new Uri(imageUrl));
			}
		}


        /// <summary>
        /// Both panels are the page height less 208. WSTScroll grows by the height of left above
        /// 650 and is capped at 380; when left is below 650 it is 155. For example, left 800 gives
        /// 155 + 150 = 305, and left 900 gives 405, capped to 380. At exactly 650 the earlier
        /// height is kept, apart from the cap.
        /// </summary>
        private void Page_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            wst.Height = absrtactPage.ActualHeight - 208;
            tst.Height = absrtactPage.ActualHeight - 208;
            
			var extraHeight = left.ActualHeight - 650;
			if (extraHeight > 0)
			{
				WSTScroll.Height = 155 + extraHeight;
            }
			if (WSTScroll.Height > 380)
			{
				WSTScroll.Height = 380;
            }
			if(left.ActualHeight < 650)
			{
				WSTScroll.Height = 155;
			}
        }

        /// <summary>
        /// Returns "" on cancel or when the file is 8 MiB (8,388,608 bytes) or larger. With
        /// Multiselect on, FileName gives only the first selected file.
        /// </summary>
        public static string UploadImage()
        {
            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.Title = Common.APP.AppName + "-选择图片";
            dlg.RestoreDirectory = true;
            dlg.Multiselect = true;
            dlg.Filter = "图片|*.png;*.jpg;*.jpeg";
            System.Windows.Forms.DialogResult result = dlg.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                HandyControl.Controls.Growl.Info("图片上传中", "");

                string FileFullPath = dlg.FileName;
                long fileSize = GetFileLength(FileFullPath);
                if (fileSize < (1024 * 1024 * 8))
                {
                    string FileName = FileFullPath.Substring(FileFullPath.LastIndexOf("\\") + 1);

                    var FilePreName = FileName.Split(".")[0];

					DateTime date = DateTime.Now;
					// The key is built from the date parts, with month and day unpadded, then
					// UserId and Unix seconds; it always ends in ".png" whatever the source
					// extension.
					var uploadUri = upload($"web2/winImage/{date.Year}/{date.Month}/{date.Day}/{Common.APP.UserId}{DateTimeOffset.Now.ToUnixTimeSeconds()}.png", FileFullPath);

					Growl.Success("图片上传成功","");

					return uploadUri.ToString();
                }
                else
                {
                    MessageBox.Show("图片不能大于8M");
					return "";
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Size in bytes, or -1 when no file exists at the path.
        /// </summary>
        public static long GetFileLength(string filePath)
        {
            if (File.Exists(filePath))
            {
                FileInfo fileInfo = new FileInfo(filePath);
                return fileInfo.Length;
            }
            return -1;
        }
    }
}
