/*
 * Drives an ID-photo page where the user uploads a portrait, picks a template, submits a creation
 * task and browses past tasks with their status. Upload sets _inputUrl, and Style_Click and
 * FaceTemplate_Click set _templateurl. ClickInput sends those two values and then reloads the task
 * list through GetPageList. GetPageList also runs at construction and from the refresh button. It
 * clears and refills workListModels, the one collection shown in workList. A finished task opens
 * the main window's download view when clicked.
 */
using Aliyun.OSS;
using daltelor.Api;
using daltelor.Common;
using daltelor.Models;
using daltelor.Models.Painting;
using daltelor.Utils;
using daltelor.ViewModels.Painting;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace daltelor.Views.Painting
{
    /// <summary>
    /// IdPhoto.xaml 的交互逻辑
    /// </summary>
    public partial class IdPhoto : UserControl
    {
        private MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

        FaceMergeViewModel faceViewModel;
        /// <summary>
        /// The single collection bound to workList; every GetPageList call clears it and adds the
        /// new entries.
        /// </summary>
        public ObservableCollection<IdPhotoModel> workListModels { get; set; } = new ObservableCollection<IdPhotoModel>();
        public IdPhoto()
        {
            InitializeComponent();
            
            faceViewModel = new FaceMergeViewModel();
            this.DataContext = faceViewModel;

            // Loads the task list as soon as the control is built, independent of Load.
            GetPageList();
        }

        /// <summary>
        /// 加载页面
        /// </summary>
        /// <param name="isMarketingTweets"></param>
        public void Load(bool isMarketingTweets)
        {
            preUploadImage.Visibility = Visibility.Visible;
            uploadImage.Visibility= Visibility.Hidden;
            aiIdPhotoTypes.Visibility= Visibility.Visible;
            aiIdPhotoTypeList.Visibility= Visibility.Visible;
            name.Text = "证件照";
            _type= "证件照";
            desc.Text = "上传一张人像照，生成证件照";
            // Only the upload is cleared; the chosen template stays in _templateurl across Load
            // calls.
            _inputUrl = "";
        }


        private string _zjzTemplateId = "270cf947-4e24-4798-afe8-c40aad89219d";

        private string _xiezhenTemplateId = "14585822-5cb6-4578-abbf-967a34c3accb";
        private string _inputUrl = "";

        private string _type = "";


        private string _swapModelType = "4";

        private string _templateurl = string.Empty;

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
        /// 切换证件照模板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Style_Click(object sender, RoutedEventArgs e)
        {
            FaceMergeModel model = (sender as FrameworkElement).DataContext as FaceMergeModel;
            this.aiIdPhotoTypeList.ItemsSource = model.list;
            // Clicking a style selects its first template by default; needs model.list to be
            // non-empty.
            _zjzTemplateId = model.list[0].template_id;

            // _templateurl is the value ClickInput sends as "templateurl".
            _templateurl = model.list[0].cove_url;
        }

        /// <summary>
        /// 选择证件照模板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FaceTemplate_Click(object sender, RoutedEventArgs e)
        {
            FaceMergeModel model = (sender as FrameworkElement).DataContext as FaceMergeModel;
            _zjzTemplateId = model.template_id;
            _templateurl = model.cove_url;
        }

        /// <summary>
        /// 证件照制作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void ClickInput(object sender, MouseButtonEventArgs e)
        {
            // Gate order: no user id opens login, a VIP status other than "1" opens the VIP
            // dialog, and a missing upload shows a prompt, each returning before any request.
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
            if (_templateurl.Length == 0) //初始化使用第一个模板来制作
            {
                // Once filled this way, the field keeps the address, so later runs reuse it until
                // a template is clicked.
                _templateurl = faceViewModel._aiIdPhotoList[0].list[0].cove_url;
            }
            param.Add("templateurl", this._templateurl);
            // userurls is an array holding the one uploaded address.
            param.Add("userurls", new JArray(this._inputUrl));
            param.Add("type",0);

            TwDialogUtil.ShowLoadingDialog();

            var result = await NewRequestApi.createImage(param);
            if (result == null)
            {
                TwDialogUtil.CloseLoadingDialog();
                return;
            }

            var taskstatus = result["taskstatus"].ToString();

            // Only the INSERT_INTO_DB status shows the wait message; any other status closes the
            // dialog silently and still reloads the list.
            if (taskstatus.Equals("INSERT_INTO_DB"))
            {
                MessageBox.Show("制作中，1分钟后刷新作品查看");
            }

            TwDialogUtil.CloseLoadingDialog();
            // Reloads the list so the new task shows up, with the in-progress image until it
            // finishes.
            GetPageList();
        }

        /// <summary>
        /// 加载作品列表
        /// </summary>
        private async void GetPageList()
        {
            var param = new JObject();
            // Asks for one page of up to 1000 entries, so entries beyond that are not listed.
            param.Add("pagenum", 1);
            param.Add("pagesize", 1000);
            param.Add("tooltype", 2);

            // Cleared before the request, so the list stays empty while waiting and also stays
            // empty if the result is null.
            workListModels.Clear();
            var result = await NewRequestApi.getPageList(param);

            if (result != null)
            {
                JArray list = (JArray)result["list"];
                for (int i = 0; i < list.Count; i++)
                {
                    JObject item = (JObject)list[i];
                    string taskstatus = item["taskstatus"].ToString();
                    string ossoutputurl = "";

                    // Status mapping: SUCCEEDED shows the output address, FAILED shows a local
                    // failure image, and any other status shows the in-progress image.
                    if (taskstatus.Equals("SUCCEEDED"))
                    {
                        ossoutputurl = item["ossoutputurl"].ToString();
                    }
                    else if (taskstatus.Equals("FAILED"))
                    {
                        ossoutputurl = "/Assets/Images/Painting/idphotofail.png";
                    }
                    else
                    {
                        ossoutputurl = "/Assets/Images/Painting/idphotoing.png";
                    }
                    // The raw taskstatus is stored so DownloadImage can check it later.
                    workListModels.Add(new IdPhotoModel(item["traceid"].ToString(), item["taskstatus"].ToString(), item["taskstatusstr"].ToString(), ossoutputurl, item["message"].ToString()));
                   
                }
                this.workList.ItemsSource = workListModels;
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
                // The upload runs off the UI thread; uri is assigned in the lambda and read after
                // the await.
                await Task.Run(() =>
                {
                    // Object key: unpadded local year/month/day folders, then APP.UserId directly
                    // followed by UTC Unix seconds, always with ".png".
                    uri = AliyunOssUtil.uploadShangHaiOss("file/talvilin/work/tempFile/" + dt.Year + "/" + dt.Month + "/" + dt.Day + "/" + APP.UserId + ((int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString() + ".png", filePath);
                });


                string url = uri.ToString();
                // The query part is stripped for the address sent in requests, while the preview
                // below uses the full uri.
                if (url.Contains('?'))
                {
                    url = url.Split('?')[0];
                }

                preUploadImage.Visibility = Visibility.Hidden;
                uploadImage.Visibility = Visibility.Visible;

                _inputUrl = url;

                uploadImage.Source = new System.Windows.Media.Imaging.BitmapImage(uri); 
            }
        }
        /// <summary>
        /// 切换尺寸
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FaceSize_Click(object sender, RoutedEventArgs e)
        {
            FaceSizeModel model = (sender as FrameworkElement).DataContext as FaceSizeModel;
            selectSizeId = model.id;
        }


        /// <summary>
        /// 跳转到下载界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DownloadImage(object sender, MouseButtonEventArgs e)
        {
            var idPhotoModel = (sender as FrameworkElement).DataContext as IdPhotoModel;
            // Clicks on tasks that have not succeeded do nothing.
            if (idPhotoModel.taskstatus.Equals("SUCCEEDED"))
            {
                _mainWindow.ShowIdPhotoDownload(idPhotoModel);
            }
        }

        /// <summary>
        /// 刷新作品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void ReflushWorks(object sender, MouseButtonEventArgs e)
        {
            // The button text also acts as the cooldown flag: while it shows the countdown, clicks
            // return at once.
            if (reflushBtnText.Text != "刷新作品")
                return;
            _mainWindow.ShowLoading();
            GetPageList();
            _mainWindow.CloseLoading();


            int Verification_Code = 15;
            // Counts i from 14 down to 0, showing "再次刷新(14s)" through "再次刷新(0s)" one second apart,
            // about 15 seconds in all, then restores the text.
            for (int i = Verification_Code - 1; i >= 0; i--)
            {
                reflushBtnText.Text = "再次刷新(" + i + "s)";
                //等待1秒
                await System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(1));
            }
            reflushBtnText.Text = "刷新作品";
        }
    }
}
