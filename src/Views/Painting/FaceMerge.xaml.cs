/*
 * Drives a page where the user uploads a portrait, picks a portrait style and template, requests
 * face-replaced images, then chooses one result and downloads it. Upload stores the uploaded
 * image's address in _inputUrl. Style_Click and FaceTemplate_Click fill templateIds, and the
 * SwapModelType handlers set _swapModelType. ClickInput sends those three values and fills
 * workList from the reply. ClickInput and WorkList_Click set _urlResult, which SaveImage
 * downloads. Load resets the upload and result state but keeps templateIds, so a template chosen
 * earlier is still used.
 */
using daltelor.Api;
using daltelor.Common;
using daltelor.Models;
using daltelor.Utils;
using daltelor.ViewModels.Painting;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace daltelor.Views.Painting
{
    /// <summary>
    /// FaceMerge.xaml 的交互逻辑
    /// </summary>
    public partial class FaceMerge : UserControl
    {
        /// <summary>
        /// Looks up the open MainWindow once, when the control is created; it is used for going
        /// back, opening login and other navigation, and is null if no MainWindow is open at that
        /// moment.
        /// </summary>
        private MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

        /// <summary>
        /// Set as the DataContext; ClickInput also reads its _aiPortraitlist to pick default
        /// templates when none has been chosen.
        /// </summary>
        FaceMergeViewModel faceViewModel;
        public FaceMerge()
        {
            InitializeComponent();
            
            faceViewModel = new FaceMergeViewModel();
            this.DataContext = faceViewModel;
        }


        /// <summary>
        /// 加载页面
        /// </summary>
        /// <param name="isMarketingTweets"></param>
        public void Load(bool isMarketingTweets)
        {
            // Returns the page to its empty state, with the result list and save panel hidden
            // until ClickInput gets a reply.
            No_data.Visibility = Visibility.Visible;
            workList.Visibility = Visibility.Hidden;
            SaveBoder.Visibility = Visibility.Hidden;

            preUploadImage.Visibility= Visibility.Visible;
            uploadImage.Visibility= Visibility.Hidden;
            aiPortraitTypes.Visibility= Visibility.Visible;
            aiPortraitTypeList.Visibility= Visibility.Visible;
            name.Text = "AI写真";
            _type= "AI写真";
            desc.Text = "上传一张人像照，生成写真照";
            swapModelType.Visibility = Visibility.Visible;
            // Clearing both addresses means ClickInput refuses to run until a new photo is
            // uploaded, and nothing stale can be saved.
            _inputUrl = "";
            _urlResult = "";
            swapModelType4.IsChecked = true;
        }


        private string _zjzTemplateId = "270cf947-4e24-4798-afe8-c40aad89219d";

        private string _xiezhenTemplateId = "14585822-5cb6-4578-abbf-967a34c3accb";
        private string _inputUrl = "";

        private string _urlResult = "";

        private string _type = "";

        private string _swapModelType = "4";

        private string _templateurl = string.Empty;

        /// <summary>
        /// Ids sent as "templateids"; each style or template click empties it and refills it. If it
        /// is still empty when ClickInput runs, ClickInput fills it from the first style's first
        /// entry.
        /// </summary>
        private JArray templateIds = new JArray();

        private string selectSizeId = "1";

        /// <summary>
        /// 导航返回工具界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Back(object sender, MouseButtonEventArgs e)
        {
            _mainWindow.ShowPaintingPage();
        }

        /// <summary>
        /// 切换写真模板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Style_Click(object sender, RoutedEventArgs e)
        {
            // A style button swaps the template list below it and defaults to its first template,
            // whose ids are sent until another template is clicked.
            FaceMergeModel model = (sender as FrameworkElement).DataContext as FaceMergeModel;
            this.aiPortraitTypeList.ItemsSource = model.list;
            this.templateIds.Clear();
            // Needs model.list to have at least one entry; each id in the first entry's own
            // sub-list is added.
            foreach (FaceMergeModel item in model.list[0].list)
            {
                templateIds.Add(item.template_id);
            }
        }
        /// <summary>
        /// 选择AI写真模板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FaceTemplate_Click(object sender, RoutedEventArgs e)
        {
            // A template entry holds a list of sub-entries, and the template_id of every sub-entry
            // is sent together, replacing any earlier selection.
            FaceMergeModel model = (sender as FrameworkElement).DataContext as FaceMergeModel;
            this.templateIds.Clear();
            for (int i = 0; i < model.list.Count; i++)
            {
                FaceMergeModel item = model.list[i];
                templateIds.Add(item.template_id);
            }
        }


        /// <summary>
        /// AI写真制作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void ClickInput(object sender, MouseButtonEventArgs e)
        {
            // Checks run in this order: no user id opens login, a VIP status other than "1" opens
            // the VIP dialog, and a missing upload shows a prompt; each check returns before any
            // request is built.
            if (UserInfo.GetSettingString("userid") == "")
            {
                _mainWindow.ClickLogin(null, null);
                TwDialogUtil.CloseLoadingDialog();
                return;
            }
            if (UserInfo.GetSettingString("vipstatus") != "1")
            {
                TwDialogUtil.ShowVipDialog();
                TwDialogUtil.CloseLoadingDialog();
                return;
            }
            if (this._inputUrl == "")
            {
                MessageBox.Show("请上传照片");
                return;
            }
            var param = new JObject();
            // Follows the same path as clicking the first style (_aiPortraitlist[0].list[0].list).
            // The ids stay in the field afterwards, so later runs reuse them until another click.
            if (templateIds.Count == 0)
            {
                FaceMergeModel faceMergeModel = faceViewModel._aiPortraitlist[0];
                FaceMergeModel item = faceMergeModel.list[0];
                for (int i = 0; i < item.list.Count; i++)
                {
                    FaceMergeModel model = item.list[i];
                    templateIds.Add(model.template_id);
                }
            }
            param.Add("swapmodeltype", this._swapModelType);
            // The templateIds JArray itself is put into the request, holding whatever ids it has
            // at this point.
            param.Add("templateids", this.templateIds);
            param.Add("imageurl", this._inputUrl);

            TwDialogUtil.ShowLoadingDialog();

            var response = await NewRequestApi.faceReplace(param);

            if (response == null)
            {
                TwDialogUtil.CloseLoadingDialog();
                return;
            }
            // imgurl is a comma-separated list of addresses: "a.png,b.png" gives two work items,
            // with the first one checked.
            string imgurl = response["imgurl"].ToString();
            string[] urls = imgurl.Split(',');
            ObservableCollection<FaceMergeWorkModel> workModels = new ObservableCollection<FaceMergeWorkModel>();
            for (int i = 0; i < urls.Length; i++)
            {
                bool isChecked = false;
                if (i == 0)
                {
                    isChecked = true;
                }
                FaceMergeWorkModel model = new FaceMergeWorkModel(urls[i], isChecked);
                workModels.Add(model);
            }

            this.workList.ItemsSource = workModels;
            // Defaults the download target to the first result, so saving works before the user
            // clicks any item.
            this._urlResult = urls[0];

            TwDialogUtil.CloseLoadingDialog();

            No_data.Visibility = Visibility.Hidden;
            workList.Visibility = Visibility.Visible;
            SaveBoder.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 制作结果页面保存图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void ClickSave(object sender, MouseButtonEventArgs e)
        {
            this.SaveImage();
        }
        /// <summary>
        /// 保存图片方法
        /// </summary>
        private async void SaveImage()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = "图片下载";
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.AddExtension = true;
            saveFileDialog.DefaultExt = "png";
            saveFileDialog.Filter = "图片文件|*.png";
            // The default file name is the current whole Unix seconds plus ".png", so saves made
            // in different seconds get different names.
            saveFileDialog.FileName = Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString() + ".png";
            // ShowDialog returns a nullable bool; a cancelled dialog gives false and the method
            // stops before showing the loading dialog.
            if (!(bool)saveFileDialog.ShowDialog())
            {
                return;
            }
            TwDialogUtil.ShowLoadingDialog();

            string path = saveFileDialog.FileName;
            string re = await Download.DownloadFile(_urlResult, path);
            // Only the string "1" from DownloadFile counts as success; any other value shows the
            // retry message.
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

        /// <summary>
        /// 上传图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Upload(object sender, MouseButtonEventArgs e)
        {
            var openFileDialog = new OpenFileDialog();
            openFileDialog.Title = $"{APP.AppName}-选择图片文件";
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Multiselect = false;
            openFileDialog.Filter = "图片文件|*.png;*.jpg;*.jpeg";
            if (openFileDialog.ShowDialog().Value)
            {
                var filePath = openFileDialog.FileName;
                string str = filePath.Substring(filePath.LastIndexOf("\\") + 1);
                string fileName = str.Split('.')[0];

                DateTime dt = DateTime.Now;

                Uri uri = null;
                // The upload runs on the thread pool so the UI stays responsive; uri is assigned
                // inside the lambda and read only after the await completes.
                await Task.Run(() =>
                {
                    // Object key: date folders from local year, month and day (not zero-padded),
                    // then APP.UserId directly followed by UTC Unix seconds, always with ".png"
                    // even for jpg input.
                    uri = AliyunOssUtil.uploadShangHaiOss("file/talvilin/work/tempFile/" + dt.Year + "/" + dt.Month + "/" + dt.Day + "/" + APP.UserId + ((int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString() + ".png", filePath);
                });


                string url = uri.ToString();

                // Anything after '?' is dropped, so the address stored for the request is the bare
                // address.
                if (url.Contains('?'))
                {
                    url = url.Split('?')[0];
                }

                preUploadImage.Visibility = Visibility.Hidden;
                uploadImage.Visibility = Visibility.Visible;

                _inputUrl = url;

                // The preview loads from the full uri, including any query part that was removed
                // from _inputUrl.
                uploadImage.Source = new System.Windows.Media.Imaging.BitmapImage(uri);
            }
        }

        /// <summary>
        /// 点击换脸4
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SwapModelType4(object sender, RoutedEventArgs e)
        {
            // The value set here is sent as "swapmodeltype" by the next ClickInput.
            _swapModelType = "4";
        }
        /// <summary>
        /// 点击换脸1
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SwapModelType1(object sender, RoutedEventArgs e)
        {
            _swapModelType = "1";
        }

        /// <summary>
        /// 选择作品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WorkList_Click(object sender, RoutedEventArgs e)
        {
            FaceMergeWorkModel model = (sender as FrameworkElement).DataContext as FaceMergeWorkModel;
            // The clicked result becomes the image that SaveImage downloads.
            this._urlResult = model.imgUrl;
        }
    }
}
