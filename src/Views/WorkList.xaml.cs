/*
 * Lists the user's works in three tabs and lets the user open, rename, delete, download and
 * refresh them. Writing works come from the local SQLite store through WorksViewModel. Video works
 * come from a task-page API, and PPT works come from a PPT API. The writingWork, videoWork and
 * pptWork toggles decide what RefreshWritingData reloads, and `index` picks the tab that
 * ShowWorksIndex opens once. Opening a PPT loads a URL with encrypted request parameters into the
 * embedded WebView2. Messages the page posts back are handed, with the static pptName, to
 * WebView2Action.
 */
using daltelor.Api;
using daltelor.Common;
using daltelor.Models;
using daltelor.Models.Tw;
using daltelor.Models.Ppt;
using daltelor.Utils;
using daltelor.ViewModels;
using daltelor.Views.Tw;
using HandyControl.Controls;
using Microsoft.Web.WebView2.Core;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static daltelor.Api.RequestApi;
using CheckBox = System.Windows.Controls.CheckBox;
using MessageBox = System.Windows.MessageBox;
using Application = System.Windows.Application;
using Window = System.Windows.Window;
using System.Windows.Forms;

namespace daltelor.Views
{
    /// <summary>
    /// WorkList.xaml 的交互逻辑
    /// </summary>
    public partial class WorkList : Page
    {
        /// <summary>
        /// Bound as the page's DataContext; DeleteWritingWork replaces it with a fresh instance
        /// rather than updating this one.
        /// </summary>
        private WorksViewModel worksViewModel;
        /// <summary>
        /// Found among the application's open windows when the page object is built; if no
        /// MainWindow is open yet this stays null, and every login, VIP, loading-overlay and
        /// navigation call through it would throw.
        /// </summary>
        private MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        /// <summary>
        /// The video work whose rename popup is open; ShowReNamePopup sets it and ReName sends its
        /// id and the new name.
        /// </summary>
        private TwWorksModel _videoWork;
        private TwWorksModel? reNameVideoWorks = null;
        /// <summary>
        /// One collection reused by every SearchWorks call, which clears and refills it before
        /// assigning it to the list.
        /// </summary>
        private ObservableCollection<TwWorksModel> _videoWorksList = new ObservableCollection<TwWorksModel>();
        /// <summary>
        /// The PPT work last opened in PPTDetails.
        /// </summary>
        private PptWorksModel selectPptWorksModel;
        /// <summary>
        /// The PPT work chosen in ReNamePPT; ConfirmReName reads its id after the popup is
        /// confirmed.
        /// </summary>
        private PptWorksModel? reNamePptWorks = null;
        /// <summary>
        /// Tab to open on the next load: 0 is writing, 1 is video and any other value is PPT;
        /// ShowWorksIndex consumes it once.
        /// </summary>
        public int index = 0;
        public WorkList()
        {
            InitializeComponent();
            worksViewModel = new WorksViewModel();
            DataContext = worksViewModel;
            this.Loaded += WorkList_Loaded;
            // Subscribed once in the constructor, so preview pages loaded later in the WebView all
            // report through the same handler.
            this.webView.WebMessageReceived += this.WebView_WebMessageReceived;
        }
        /// <summary>
        /// Loaded can fire again each time the page re-enters the visual tree, so the data is
        /// reloaded and the requested tab is reapplied on every visit.
        /// </summary>
        private void WorkList_Loaded(object sender, RoutedEventArgs e)
        {
            // Reloads the tab that is still checked and then switches to the tab chosen by index;
            // with video checked and index 2, a video search runs first and then a PPT search.
            RefreshWritingData();
            ShowWorksIndex();
        }
        public void ShowWorksIndex()
        {
            if(index == 0)
            {
                writingWork.IsChecked = true;
                ShowWrintingWork(null, null);
            }else if(index == 1)
            {
                videoWork.IsChecked = true;
                ShowVideoWork(null,null);
            }else
            {
                pptWork.IsChecked = true;
                ShowPptWork(null,null);
            }
            // Reset so that later loads fall back to the writing tab unless a caller sets index
            // again first.
            index = 0;
        }
        /// <summary>
        /// Despite the name, this reloads whichever of the three toggles is checked; the casts of
        /// the nullable IsChecked values would throw if a toggle were left indeterminate.
        /// </summary>
        public void RefreshWritingData()
        {
            if ((bool)writingWork.IsChecked)
            {
                worksViewModel.RefreshData();
                // The list is shown only when there are local records and a non-empty userid is
                // stored; a logged-out user sees the empty placeholder even if local records
                // exist.
                if (worksViewModel.workDatas.Count > 0 && UserInfo.GetSettingString("userid") != null && UserInfo.GetSettingString("userid").Length>0)
                {
                    workDataList.Visibility = Visibility.Visible;
                    empty.Visibility = Visibility.Collapsed;
                }
                else
                {
                    workDataList.Visibility = Visibility.Collapsed;
                    empty.Visibility = Visibility.Visible;
                }
            }else if ((bool)videoWork.IsChecked)
            {
                ShowVideoWork(null,null);
            }else if((bool)pptWork.IsChecked)
            {
                ShowPptWork(null,null);
            }
        }
        //作品点击事件
        private void ClickWritingWork(object sender, MouseButtonEventArgs e)
        {
            WritingModel model = (sender as FrameworkElement).DataContext as WritingModel;
            // A blank userid sends the user to the login flow, and the detail page is not opened.
            if (UserInfo.GetSettingString("userid").Trim().Length == 0)
            {
                _mainWindow.ClickLogin(null, null);
                return;
            }
            GoWritingWorkDetail(model);
        }
        //进入作品详情
        private void GoWritingWorkDetail(WritingModel model)
        {
            // Navigation is delegated to the main window, which receives the clicked model.
            this._mainWindow.GoWorkDetailPage(model);
        }
        //删除作品
        private void DeleteWritingWork(object sender, RoutedEventArgs e)
        {
            WritingModel model = (sender as FrameworkElement).DataContext as WritingModel;
            // Removes the record from the local store; the new view model built next is used to
            // decide whether the empty placeholder shows.
            SqliteHelperUtil.Instance.deleteModel(model);
            worksViewModel = new WorksViewModel();
            if(worksViewModel.workDatas.Count == 0)
            {
                empty.Visibility = Visibility.Visible;
            }else
            {
                empty.Visibility = Visibility.Collapsed;
            }
            // Rebinding the page to the new instance makes the list show the data that remains
            // after the delete.
            DataContext = worksViewModel;
            // Marks the routed event handled so ancestor handlers of the same event do not run for
            // this click as well.
            e.Handled = true;
            HandyControl.Controls.Growl.Success("删除成功", "");
        }
        //显示创作作品
        private void ShowWrintingWork(object sender, RoutedEventArgs e)
        {
            writingWork.IsChecked = true;
            aiWriting.Visibility = Visibility.Visible;
            // Runs after writingWork has been checked, so RefreshWritingData always takes its
            // writing branch here.
            RefreshWritingData();
            aiVideo.Visibility = Visibility.Collapsed;
            aiPpt.Visibility = Visibility.Collapsed;
        }
        //显示视频作品
        private void ShowVideoWork(object sender, RoutedEventArgs e)
        {
            aiWriting.Visibility = Visibility.Collapsed;
            // The writing placeholder is hidden here because the video tab uses its own
            // placeholder, empty2.
            empty.Visibility = Visibility.Collapsed;
            aiVideo.Visibility = Visibility.Visible;
            // The search is not awaited, so the video panel is visible while the request is still
            // in flight.
            SearchWorks();
            aiPpt.Visibility = Visibility.Collapsed;
        }
        private void ShowPptWork(object sender, RoutedEventArgs e)
        {
            aiWriting.Visibility = Visibility.Collapsed;
            empty.Visibility = Visibility.Collapsed;
            aiVideo.Visibility = Visibility.Collapsed;
            aiPpt.Visibility = Visibility.Visible;
            PPTResult.Visibility = Visibility.Collapsed;
            SearchPptWorks();
        }


        /// <summary>
        /// Fetches all video works in one request by asking for page 1 with a page size of 10000.
        /// Being async void, it is not awaited by callers such as ReName or Delete, and its errors
        /// stay inside its own catch.
        /// </summary>
        public async void SearchWorks()
        {
            try
            {
                var param = new JObject();
                param.Add("currentPage", 1);
                param.Add("pageSize", 10000);
                var result_ = await RequestApi.getTaskPage_(param);
                // A null result leaves the list and placeholders exactly as they were.
                if (result_ != null)
                {
                    // Get works list
                    JArray worksList_ = (JArray)result_["records"];

                    // On an empty result the list container is hidden and the placeholder shown;
                    // the previously loaded collection is left as it was.
                    if (worksList_.Count == 0)
                    {
                        empty2.Visibility = Visibility.Visible;
                        worksLists.Visibility = Visibility.Collapsed;
                        showReNamePopup.Visibility = Visibility.Collapsed;
                        return;
                    }

                    // Each deserialized record is copied through the seven-argument constructor,
                    // so only coverUrl, result, createTime, canEdit, taskName, id and status reach
                    // the list.
                    TwWorksModel[] workArray_ = worksList_.ToObject<TwWorksModel[]>();
                    _videoWorksList.Clear();
                    foreach (TwWorksModel work in workArray_)
                    {
                        _videoWorksList.Add(new TwWorksModel(work.coverUrl, work.result, work.createTime, work.canEdit, work.taskName, work.id, work.status));
                    }
                    worksList.ItemsSource = _videoWorksList;
                    empty2.Visibility = Visibility.Collapsed;
                    worksLists.Visibility = Visibility.Visible;
                    // Every successful reload also closes the rename popup, which is why ReName
                    // can call this right after a rename.
                    showReNamePopup.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ee)
            {
                // Failures are only written to the console, and the UI keeps its previous state.
                Console.WriteLine(ee.Message);
            }

        }

        private void ShowReNamePopup(object sender, MouseButtonEventArgs e)
        {

            _videoWork = (sender as FrameworkElement).DataContext as TwWorksModel;
            // Works with status "2" are excluded from rename here, and from download and delete
            // below.
            if (_videoWork.status == "2")
            {
                return;
            }
            empty2.Visibility = Visibility.Collapsed;
            worksLists.Visibility = Visibility.Visible;
            showReNamePopup.Visibility = Visibility.Visible;
            // Prefills the box with the current name so the user edits it rather than retyping it.
            reName.Text = _videoWork.taskName;

        }
        private void CloseReNamePopup(object sender, MouseButtonEventArgs e)
        {
            empty2.Visibility = Visibility.Collapsed;
            worksLists.Visibility = Visibility.Visible;
            showReNamePopup.Visibility = Visibility.Collapsed;
        }

        private async void ReName(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Whitespace-only names are rejected, but the text is sent as typed, without trimming.
            if (reName.Text.Trim() == "")
            {
                MessageBox.Show("修改后的名称不能为空");
                return;
            }
            var param = new JObject();
            param.Add("id", _videoWork.id);
            param.Add("taskName", reName.Text);
            // A null result is treated as failure: no message appears and the popup stays open.
            var result = await RequestApi.editTaskName(param);
            if (result != null)
            {
                MessageBox.Show("重命名成功！");
                empty2.Visibility = Visibility.Collapsed;
                worksLists.Visibility = Visibility.Visible;
                showReNamePopup.Visibility = Visibility.Collapsed;
                SearchWorks();
            }
        }
        //DOWNLOAD
        private async void DownloadWorks(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Download requires a stored userid first and then a vipstatus of "1"; failing either
            // check opens the login or VIP flow instead.
            if (UserInfo.GetSettingString("userid") == null || "" == UserInfo.GetSettingString("userid"))
            {
                _mainWindow.ClickLogin(null, null);
                return;
            }
            if (UserInfo.GetSettingString("vipstatus") != "1")
            {
                _mainWindow.ClickVip(null, null);
                return;
            }
            var works = (sender as FrameworkElement).DataContext as TwWorksModel;
            if (works.status == "2") return;
            var saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.Title = "推文下载";
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.AddExtension = true;
            saveFileDialog.DefaultExt = "mp4";
            saveFileDialog.Filter = "推文视频|*.mp4";
            string worksName = works.taskName;
            // Windows file names cannot contain ':', so a name such as "Task 10:30" becomes the
            // default file name "Task 10-30.mp4".
            if (works.taskName.Contains(":"))
            {
                worksName = worksName.Replace(":", "-");
            }
            saveFileDialog.FileName = worksName + ".mp4";
            // ShowDialog returns a nullable bool; a cancelled dialog returns false and nothing is
            // downloaded.
            if (!saveFileDialog.ShowDialog().Value)
            {
                return;
            }

            _mainWindow.ShowLoading();
            var path = saveFileDialog.FileName;
            // The download helper reports success with the string "1"; any other value is shown as
            // a failure, and the loading overlay is closed in both branches.
            string re = await Download.DownloadFile(works.result, path);
            if (re == "1")
            {
                MessageBox.Show("下载完成!");
                _mainWindow.CloseLoading();
            }
            else
            {
                MessageBox.Show("下载失败，请重试!");
                _mainWindow.CloseLoading();
            }
        }
        private async void Delete(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var works = (sender as FrameworkElement).DataContext as TwWorksModel;
            if (works.status == "2") return;
            // A Windows Forms OK/Cancel box is used here; only Cancel aborts, so OK continues to
            // the delete request.
            if (System.Windows.Forms.MessageBox.Show("是否删除？", "确认框", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Cancel) { return; }
            if (works == null)
            {
                return;
            }
            var param = new JObject();
            param.Add("id", works.id);
            param.Add("taskName", works.taskName);
            // Only a non-null result triggers a reload; a failed delete gives no message.
            var result = await RequestApi.deleteTask(param);
            if (result != null)
            {
                SearchWorks();
            }
        }
        private async void ReflushWorks(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The button text doubles as its state; while a countdown is showing, clicks are
            // ignored.
            if (reflushBtnText.Text != "刷新作品") return;
            SearchWorks();
            int Verification_Code = 15;

            // Counts from 14 down to 0 with a one-second delay each, so the button stays locked
            // for about 15 seconds after a refresh.
            for (int i = Verification_Code - 1; i >= 0; i--)
            {
                reflushBtnText.Text = "再次刷新(" + i.ToString() + "s)";
                await Task.Delay(TimeSpan.FromSeconds(1));
            }
            reflushBtnText.Text= "刷新作品";
        }
        private void ShowWorkPreview(object sender, MouseButtonEventArgs e)
        {
            var works = (sender as FrameworkElement).DataContext as TwWorksModel;
            // A non-empty result is the playable video; without one, status "0" is reported as a
            // failed generation and any other status as still generating.
            if(works.result!=null && works.result.Length > 0)
            {
                var videoPay = new TwWorkVideoPlayer(works);
                videoPay.Owner = _mainWindow;
                // Shown modally and owned by the main window, so the page waits until the player
                // closes.
                videoPay.ShowDialog();
            }else
            {
                if (works.status.Equals("0"))
                {
                    MessageBox.Show("生成失败，请重新生成");
                }
                else
                {
                    MessageBox.Show("作品生成中...");
                }
            }
            
        }
        /// <summary>
        /// Loads every PPT work in one request (page 1, size 10000) behind the WebView2 loading
        /// overlay. Every return path and the catch close that overlay again.
        /// </summary>
        public async void SearchPptWorks()
        {
            try
            {
                var param = new JObject();
                param.Add("pageNo",1);
                param.Add("pageSize", 10000);
                param.Add("taskId", "");
                _mainWindow.ShowWebView2Loading();
                JObject result = (JObject)await NewRequestApi.pptGenerateFile(param);
                // Code "400" is treated as an empty list without a message, while any other
                // non-200 code also shows the server's message text.
                if (result["code"].ToString() == "400")
                {
                    pptEmpty.Visibility = Visibility.Visible;
                    pptScroll.Visibility = Visibility.Collapsed;
                    PPTResult.Visibility = Visibility.Collapsed;
                    _mainWindow.CloseWebView2Loading();
                    return;
                }
                if (result["code"].ToString() != "200")
                {
                    pptEmpty.Visibility = Visibility.Visible;
                    pptScroll.Visibility = Visibility.Collapsed;
                    PPTResult.Visibility = Visibility.Collapsed;
                    _mainWindow.CloseWebView2Loading();
                    System.Windows.MessageBox.Show(result["message"].ToString());
                    return;
                }
                
                JArray worksList_ = (JArray)result["data"]["record"];
                Console.WriteLine(worksLists.ToString());
                
                // An empty record array shows the empty PPT placeholder and ends the search there.
                if (worksList_.Count == 0)
                {
                    pptEmpty.Visibility = Visibility.Visible;
                    pptScroll.Visibility = Visibility.Collapsed;
                    PPTResult.Visibility = Visibility.Collapsed;
                    _mainWindow.CloseWebView2Loading();
                    return;
                }
                JObject data = (JObject)result["data"];
                // The prefix URL is shared by all records and is passed into each model.
                string prefixUrl = data["prefixUrl"].ToString();
                JArray record = (JArray)data["record"];
                List<PptWorksModel> worksList = new();
                foreach(JObject works in record)
                {
                    // The cover depends on pptSrc and remarkStage. For example, pptSrc "1" with
                    // remarkStage "2" shows the speech-file image, and "0"/"0" uses newCoverLink
                    // or the empty-PPT image when that link is blank. Any pair not listed leaves
                    // the cover as an empty string.
                    string newCoverLink_ = "";
                    var pptSrc = works["pptSrc"].ToString();
                    var remarkStage = works["remarkStage"].ToString();
                    if(pptSrc == "0" && remarkStage == "0")
                    {
                        if(works["newCoverLink"].ToString() == "")
                        {
                            newCoverLink_ = "/Assets/Images/ppt/ppt_empty.png";
                        }else
                        {
                            newCoverLink_ = works["newCoverLink"].ToString();
                        }
                    }else if(pptSrc == "0" && remarkStage == "1")
                    {
                        newCoverLink_ = "/Assets/Images/ppt/speech_creating.png";
                    }else if(pptSrc == "0" && remarkStage == "2")
                    {
                        newCoverLink_ = works["newCoverLink"].ToString();
                    }else if (pptSrc == "0" && remarkStage == "3")
                    {
                        newCoverLink_ = "/Assets/Images/ppt/ppt_error.png";
                    }else if(pptSrc == "1" && remarkStage == "0")
                    {
                        if (works["newCoverLink"].ToString() == "")
                        {
                            newCoverLink_ = "/Assets/Images/ppt/speech_creating.png";
                        }
                        else
                        {
                            newCoverLink_ = works["newCoverLink"].ToString();
                        }
                    }else if(pptSrc == "1" && remarkStage == "1")
                    {
                        newCoverLink_ = "/Assets/Images/ppt/speech_creating.png";
                    }else if(pptSrc == "1" && remarkStage == "2")
                    {
                        newCoverLink_ = "/Assets/Images/ppt/speech_file.png";
                    }else if(pptSrc == "1" && remarkStage == "3")
                    {
                        newCoverLink_ = "/Assets/Images/ppt/speech_error.png";
                    }
                    Console.WriteLine(newCoverLink_);
                    // Every field is read through the JObject indexer; a missing key yields null,
                    // and its ToString throws, which sends the whole search to the catch block.
                    worksList.Add(new(
                        works["id"].ToString(),
                        works["userId"].ToString(),
                        works["traceId"].ToString(),
                        works["templateId"].ToString(),
                        works["taskId"].ToString(),
                        works["createTime"].ToString(),
                        works["updateTime"].ToString(),
                        works["fileUrl"].ToString(),
                        works["jsonFileUrl"].ToString(),
                        works["coverLink"].ToString(),
                        works["status"].ToString(),
                        works["delFlag"].ToString(),
                        works["outlineId"].ToString(),
                        works["pptName"].ToString(),
                        works["filePath"].ToString(),
                        works["fileName"].ToString(),
                        works["jsonFilePath"].ToString(),
                        works["ossUrl"].ToString(),
                        works["type"].ToString(),
                        newCoverLink_,
                        works["appid"].ToString(),
                        works["mainIdea"].ToString(),
                        works["cover"].ToString(),
                        prefixUrl,
                        works["pptSrc"].ToString(),
                        works["remarkStage"].ToString()
                    ));
                }
                
                
                // A new List is assigned on every search, so the list is replaced as a whole
                // rather than updated in place.
                pptList.ItemsSource = worksList;
                pptEmpty.Visibility = Visibility.Collapsed;
                pptScroll.Visibility = Visibility.Visible;
                PPTResult.Visibility = Visibility.Collapsed;
                _mainWindow.CloseWebView2Loading();
            }
            catch (Exception ee)
            {
                Console.WriteLine(ee.Message);
                _mainWindow.CloseWebView2Loading();
            }
        }
        private void ReNamePPT(object sender, MouseButtonEventArgs e)
        {
            // The popup is closed first so that clicking another item reopens it for the new work.
            showReNamePopup3.IsOpen = false;
            var works = (sender as FrameworkElement).DataContext as PptWorksModel;
            // Works still generating (status "0") cannot be renamed; DeletePPT applies the same
            // check.
            if(works.status == "0")
            {
                MessageBox.Show("生成中，请稍后");
                return;
            }
            reNamePptWorks = works;
            showReNamePopup3.IsOpen = true;
            rePptName.Text = reNamePptWorks.pptName;
        }
        private async void ConfirmReName(object sender, MouseButtonEventArgs e)
        {
            if (rePptName.Text.Trim() == "")
            {
                showReNamePopup3.IsOpen = false;
                MessageBox.Show("名称不能为空！");
                return;
            }
            // The popup is closed before the request whether or not the rename succeeds.
            showReNamePopup3.IsOpen = false;
            var param = new JObject();
            param.Add("id", reNamePptWorks.id);
            // Rename and delete share the editPptInfo endpoint: delFlag 0 keeps the record, while
            // DeletePPT sends 1.
            param.Add("delFlag", 0);
            param.Add("pptName", rePptName.Text);
            JObject result = (JObject)await NewRequestApi.editPptInfo(param);
            if (result["code"].ToString() == "200")
            {
                SearchPptWorks();
            }else
            {
                string code = result["code"].ToString();
                // Codes 417 and 506 carry data.illegalTexts, which are joined with two spaces and
                // shown as the rejected words; other failures get a generic retry message.
                if(code.Equals("417") || code.Equals("506"))
                {
                    string text = "";
                    JArray array = (JArray)result["data"]["illegalTexts"];
                    for(var i = 0; i < array.Count; i++)
                    {
                        text += array[i].ToString() + "  ";
                    }
                    MessageBox.Show("文本包含敏感词:"+text,"重命名失败");
                }else
                {
                    MessageBox.Show("重命名失败，请重试！");
                }
                _mainWindow.CloseLoading();
            }
        }
        private void CancleReName(object sender, MouseButtonEventArgs e)
        {
            showReNamePopup3.IsOpen = false; 
            _mainWindow.CloseLoading();
        }
        private async void DeletePPT(object sender, MouseButtonEventArgs e)
        {
            var templateModel = (sender as FrameworkElement).DataContext as PptWorksModel;
            // Works with status "0" are refused before the confirmation box is shown.
            if (templateModel.status == "0")
            {
                MessageBox.Show("生成中，请稍后");
                return;
            }
            if (System.Windows.Forms.MessageBox.Show("是否删除？", "确认框", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Cancel) return;
            var works = (sender as FrameworkElement).DataContext as PptWorksModel;
            if (works == null)
            {
                return;
            }
            var param = new JObject();
            param.Add("id", works.id);
            // Deleting is an edit that sets delFlag to 1 and resends the current name.
            param.Add("delFlag", 1);
            param.Add("pptName", works.pptName);
            JObject result = (JObject)await NewRequestApi.editPptInfo(param);
            if(result["code"].ToString() == "200")
            {
                // On success the list is reloaded so the deleted work disappears from it.
                SearchPptWorks();
            }else
            {
                MessageBox.Show("删除失败，请重试！");
            }
        }
        private void PPTDetails(object sender, MouseButtonEventArgs e)
        {
            try
            {
                selectPptWorksModel = (sender as FrameworkElement).DataContext as PptWorksModel;
                // Works with pptSrc "1" are not previewed in the app, and the message tells the
                // user to download them instead.
                if(selectPptWorksModel.pptSrc == "1")
                {
                    MessageBox.Show("外部文件，不可预览。请下载后通过电脑打开即可再演讲备注模块查看演讲稿");
                    return;
                }
                if (selectPptWorksModel.status == "0")
                {
                    MessageBox.Show("生成中，请稍后");
                    return;
                }
                // Status "2" is treated as a failed generation here, unlike the video list, where
                // "0" is the failed state.
                if (selectPptWorksModel.status == "2")
                {
                    MessageBox.Show("生成失败，请重新生成");
                    return;
                }
                // The static pptName is set before navigating so the WebView message handler
                // passes the name of the work on display.
                pptName = selectPptWorksModel.pptName;
                
                var param = new JObject();
                param.Add("taskId",selectPptWorksModel.taskId);
                param.Add("outlineId", selectPptWorksModel.outlineId);
                param.Add("pptName", pptName);
                param.Add("intensity", 0);
                param.Add("isNewFormat", false);
                param.Add("isSecProduce", false);
                

                // The same request object is encrypted by both branches below; only the cipher,
                // query names and base URL differ.
                JObject requestParam = NewParam.requestParam("pptRecordJson", param, "0");
                Console.WriteLine("plaintext:" + requestParam?.ToString());
                string keys = "YOUR_KEY";
                string url = string.Empty;
                // Works with pptSrc "0" and remarkStage "2" are opened with DES-encrypted params
                // plus type=2 and remarkStage=2; all others use AES-encrypted newUserinfo on
                // APP.PptWebUrl with type=1.
                if(selectPptWorksModel.pptSrc == "0" && selectPptWorksModel.remarkStage == "2")
                {
                    string encryptData = DesUtil.Encrypt(requestParam.ToString(), keys);
                    // The ciphertext is URL-encoded as UTF-8 so that it survives as one
                    // query-string value.
                    string desResult = HttpUtility.UrlEncode(encryptData, Encoding.UTF8);
                    var webUrl = "https://winppt.example/";
                    var requestParams = "?params="+desResult;
                    var appId= "&appid="+APP.AppId;
                    var platform = "&platform=win";
                    var vipStatus = "&vipStatus="+ UserInfo.GetSettingString("vipstatus");
                    var remarkStage = "&remarkStage=2";
                    var timeStamp = "&t="+ APP.TimeStamp;
                    var type = "&type="+2;
                    url = webUrl + requestParams + type + appId + remarkStage + platform + timeStamp + vipStatus;
                }
                else
                {
                    // The timestamp is read once so the value used for encryption matches the t
                    // parameter sent with it.
                    var timestamp = APP.TimeStamp;
                    var encryptData = AES256Util.EncryptWithAES("15053", APP.AppId, timestamp, requestParam.ToString());
                    var desResult = HttpUtility.UrlEncode(encryptData, Encoding.UTF8);
                    var webUrl = APP.PptWebUrl;
                    var requestParams = "?newUserinfo=" + desResult;
                    var appId = "&appid=" + APP.AppId;
                    var platform = "&platform=win";
                    var vipStatus = "&vipStatus=" + UserInfo.GetSettingString("vipstatus");
                    var type = "&type=" + 1;
                    var timeStamp = "&t=" + timestamp;
                    url = webUrl + requestParams + appId + platform + vipStatus + type + timeStamp;
                }
                Trace.WriteLine("url：" + url);
                // CoreWebView2 is null until the WebView2 runtime has initialized, and the
                // resulting exception lands in the catch below.
                webView.CoreWebView2.Navigate(url);
                pptEmpty.Visibility = Visibility.Collapsed;
                pptScroll.Visibility = Visibility.Collapsed;
                PPTResult.Visibility = Visibility.Visible;
            }catch (Exception)
            {
                // Any exception in this method, not only a missing runtime, ends in this prompt,
                // and OK starts a download of the runtime installer.
                MessageBoxResult result = System.Windows.MessageBox.Show("WebView缺少运行时环境，去下载MicrosoftEdgeWebview2Setup.exe安装文件", "提示", MessageBoxButton.OK);
                if (result == MessageBoxResult.OK)
                {
                    Download.DownloadWebViewRuntime(APP.WebViewRuntimeUrl);
                }
            }
            
        }
        private void WebView_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            var message = e.TryGetWebMessageAsString();
            // Hands the page's string message, the current pptName and the constant 5 to the
            // shared WebView2Action handler.
            WebView2Action.action(message, pptName,5);
        }
        /// <summary>
        /// Static, so it is shared by every WorkList instance and keeps the last value set by
        /// PPTDetails.
        /// </summary>
        public static string pptName = "";
        /// <summary>
        /// Leaves the preview, shows the PPT list again and reloads it.
        /// </summary>
        public void Back()
        {
            pptEmpty.Visibility = Visibility.Collapsed;
            pptScroll.Visibility = Visibility.Visible;
            PPTResult.Visibility = Visibility.Collapsed;
            SearchPptWorks();
        }
        private async void ReflushPptWorks(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Same 15-second lock as ReflushWorks, using the PPT button's own text as its state.
            if (reflushPptBtn.Text != "刷新作品") return;
            SearchPptWorks();
            int Verification_Code = 15;

            for (int i = Verification_Code - 1; i >= 0; i--)
            {
                reflushPptBtn.Text = "再次刷新(" + i.ToString() + "s)";
                await Task.Delay(TimeSpan.FromSeconds(1));
            }
            reflushPptBtn.Text = "刷新作品";
        }
        private void DownloadPPT(object sender, MouseButtonEventArgs e)
        {
            // Only vipstatus "1" may download; the file URL and PPT name are handed to the main
            // window's download routine.
            if (UserInfo.GetSettingString("vipstatus") == "1")
            {
                var works = (sender as FrameworkElement).DataContext as PptWorksModel;
                _mainWindow.DownLoad(works.fileUrl, works.pptName);
            }
            else
            {
                _mainWindow.ClickVip(null, null);
            }

        }
        /// <summary>
        /// Asks the server to generate speaker notes for this work's traceId, userId and taskId,
        /// and shows the server message whatever the outcome.
        /// </summary>
        private async void CreateSpeech(object sender, MouseButtonEventArgs e)
        {
            var templateModel = (sender as FrameworkElement).DataContext as PptWorksModel;
            var param2 = new JObject();
            param2.Add("traceId", templateModel.traceId);
            param2.Add("userId", templateModel.userId);
            param2.Add("taskId", templateModel.taskId);
            JObject result2 = (JObject)await NewRequestApi.generateRemark(param2);
            if (result2["code"].ToString() == "200")
            {
                var message = result2["message"].ToString();
                MessageBox.Show(message);
                // Reloading after success lets the cover switch to the image for the new
                // remarkStage.
                SearchPptWorks();
            }else
            {
                var message = result2["message"].ToString();
                MessageBox.Show(message);
            }
        }

    }
}
