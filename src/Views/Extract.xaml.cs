/*
 * Turns a short-video link, a local audio or video file, or a text document into text shown in
 * outputText. For a link, ClickInput asks the server to resolve it to a play address, submits that
 * address for transcription and hands the returned task id to DescribeTaskStatus. A media file is
 * first uploaded to OSS in ChooseImprotCopywritingOfMedio, and its URL is then submitted the same
 * way. DescribeTaskStatus polls once a second until the task ends, then hides the loading
 * indicator chosen by its type code. Text documents are read locally with no server call, and
 * tabTitle, set by the radio handlers, decides what ClickInput accepts.
 */
using daltelor.Api;
using daltelor.Common;
using daltelor.Utils;
using daltelor.Views;
using HandyControl.Controls;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using static daltelor.Api.NewRequestApi;
using Button = System.Windows.Controls.Button;
using MessageBox = System.Windows.MessageBox;
using Page = System.Windows.Controls.Page;
using RadioButton = System.Windows.Controls.RadioButton;
using TextBox = HandyControl.Controls.TextBox;
using Window = System.Windows.Window;

namespace daltelor.Views
{
    /// <summary>
    /// Extract.xaml 的交互逻辑
    /// </summary>
    public partial class Extract : Page
    {
        /// <summary>
        /// Found among the application's open windows when the page is created; the login and VIP
        /// dialogs are opened through it, and it is null if no MainWindow is open at that moment.
        /// </summary>
        MainWindow _mainWindow = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        public Extract()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Starts on the link tab, so ClickInput accepts links until ChooseBDSP or ChooseWBWJ
        /// changes this value.
        /// </summary>
        private String tabTitle = "短视频链接";

        /// <summary>
        /// 提取文案
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void ClickInput(object sender, RoutedEventArgs e)
        {
            // Only the link tab submits from here; the media and text tabs just show a hint and
            // return, and those inputs go through ChooseImprotCopywritingOfMedio and
            // ChooseImprotCopywritingOfText instead.
            if (tabTitle == "短视频链接")
            {
                // Input made only of whitespace counts as empty.
                if ("" == inputText.Text.Trim())
                {
                    HandyControl.Controls.Growl.Info("请输入视频链接");
                    return;
                }
            }
            else if (tabTitle == "本地音视频")
            {
                HandyControl.Controls.Growl.Info("选择音视频文件");
                return;
            }
            else
            {
                HandyControl.Controls.Growl.Info("请选择文本文档");
                return;
            }
            // A user with no id gets the login flow and nothing else runs; a logged-in user
            // without vipstatus "1" gets the VIP dialog instead of a request.
            if (UserInfo.GetSettingString("userid").Trim().Length == 0)
            {
                _mainWindow.ClickLogin(null, null);

            }
            else
            {
                if (UserInfo.GetSettingString("vipstatus") != "1")
                {
                    _mainWindow.ClickVip(null, null);
                    return;
                }
                String link = inputText.Text.Replace("\r\n", "").Trim();
                JObject param = new JObject();
                HandyControl.Controls.Growl.Info("视频链接检索中...");
                param.Add("link", link);
                // The indicator stays visible until DescribeTaskStatus finishes or one of the
                // failure branches below hides it.
                loading_improtCopywritingForLink.Visibility = Visibility.Visible;
                JObject result = await NewRequestApi.removeWatermarkV2(param);

                // A null result only hides the indicator and shows no message.
                if (result != null)
                {
                    // A type of "2" is rejected with the image-and-text message; any other type is
                    // treated as a video and its playAddr is sent for transcription.
                    if ((result["type"]).ToString().Equals("2"))
                    {
                        loading_improtCopywritingForLink.Visibility = Visibility.Collapsed;
                        MessageBox.Show("不支持图文视频！");
                    }
                    else
                    {
                        JObject param_ = new JObject();
                        param_.Add("videoPath", (result["playAddr"]).ToString());
                        JObject result_ = await NewRequestApi.videoTransV2(param_);
                        if (result_ != null)
                        {
                            string taskId = (result_["taskId"]).ToString();
                            // Type "1" tells DescribeTaskStatus to hide the link tab's indicator.
                            // The call returns at once and polling carries on from its timer.
                            DescribeTaskStatus(taskId, "1");
                        }
                        else
                        {
                            MessageBox.Show("解析失败");
                            loading_improtCopywritingForLink.Visibility = Visibility.Collapsed;
                            return;
                        }
                    }

                }
                else
                {
                    loading_improtCopywritingForLink.Visibility = Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// 输出框文本变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OutTextChanged(object sender, TextChangedEventArgs e)
        {
        }
        /// <summary>
        /// 点击复制结果
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClickOutput(object sender, MouseButtonEventArgs e)
        {
            // Copies nothing when the output is empty.
            if (outputText.Text.Length > 0)
            {

                Clipboard.SetText(outputText.Text);
                // Swaps the copy icon for the copied icon; nothing in this file swaps it back.
                copy.Visibility = Visibility.Collapsed;
                copySuccessed.Visibility = Visibility.Visible;
                HandyControl.Controls.Growl.Info("转换结果已经复制");
            }
        }
        /// <summary>
        /// 本地音视频解析
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void ChooseImprotCopywritingOfMedio(object sender, MouseButtonEventArgs e)
        {
            // Same login and VIP gate as ClickInput.
            if (UserInfo.GetSettingString("userid").Trim().Length == 0)
            {
                _mainWindow.ClickLogin(null, null);

            }
            else
            {
                if (UserInfo.GetSettingString("vipstatus") != "1")
                {
                    _mainWindow.ClickVip(null, null);
                    return;
                }
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Title = APP.AppName + "-选择音视频文件";
                openFileDialog.RestoreDirectory = true;
                // Several files can be picked, but FileName returns only the first selected one,
                // so only that file is uploaded.
                openFileDialog.Multiselect = true;
                openFileDialog.Filter = "音视频文件|*.mp3;*.mp4;*.mav;*.acc;*.ops";
                if ((openFileDialog.ShowDialog() ?? false) == true)
                {
                    HandyControl.Controls.Growl.Info("音视频文件上传中");
                    loading_improtCopywritingForMedio.Visibility = Visibility.Visible;
                    String filePath = openFileDialog.FileName;
                    // Takes the text after the last backslash, so "C:\a\clip.mp4" gives
                    // "clip.mp4".
                    String file = filePath.Substring(filePath.LastIndexOf("\\") + 1);
                    String fileName = file.Split(".")[0];
                    DateTime dt = DateTime.Now;
                    Uri uri = null;
                    // The upload runs on a thread-pool thread so the UI stays responsive, and any
                    // exception becomes a null uri that the check below reports as a failed
                    // upload.
                    await Task.Run(() =>
                    {
                        try
                        {
                            // The object key is made from the current date parts, the user id and
                            // the current Unix seconds. Date parts are not zero-padded, so month 5
                            // gives "/5/", and every key ends in ".mp3" whatever the source
                            // extension.
                            uri = AliyunOssUtil.upload("web2/music/" + dt.Year.ToString() + "/" + dt.Month.ToString()
                             + "/" + dt.Day.ToString() + "/" + APP.UserId + DateTimeOffset.Now.ToUnixTimeSeconds().ToString() + ".mp3", filePath);
                        }
                        catch (Exception)
                        {
                            uri = null;
                        }
                    });
                    if (uri == null)
                    {
                        loading_improtCopywritingForMedio.Visibility = Visibility.Collapsed;
                        HandyControl.Controls.Growl.Warning("音视频文件上传失败");
                        return;
                    }

                    HandyControl.Controls.Growl.Success("音视频文件上传成功");
                    HandyControl.Controls.Growl.Info("音视频文件解析中...");
                    var url = uri.ToString();
                    int questionMarkIndex = url.IndexOf('?');
                    if (questionMarkIndex != -1)
                    {
                        url = url.Substring(0, questionMarkIndex);
                    }
                    JObject param = new JObject();
                    param.Add("videoPath", url);
                    JObject result_ = await NewRequestApi.videoTransV2(param);
                    if (result_ != null)
                    {
                        string taskId = (result_["taskId"]).ToString();
                        // Type "2" makes DescribeTaskStatus hide the media tab's indicator.
                        DescribeTaskStatus(taskId, "2");
                    }
                    else
                    {
                        MessageBox.Show("解析失败");
                        loading_improtCopywritingForMedio.Visibility = Visibility.Collapsed;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Starts a DispatcherTimer that calls GetTransResult for taskId every 1000 ms. Each tick
        /// runs on the UI thread, so it can update controls directly. The type code "1", "2" or "3"
        /// picks the link, media or text indicator to hide. A status of "2" or "3", a non-200 code,
        /// or an exception inside the try stops the timer; any other status keeps it polling. The
        /// method returns as soon as the timer has started.
        /// </summary>
        public async void DescribeTaskStatus(string taskId, string type)
        {
            var timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(1000);
            timer.Tick += async (s, e) =>
            {
                JObject param = new JObject();
                param.Add("taskId", taskId);
                var result = await RequestApi.GetTransResult(param);
                // A non-200 code ends polling and shows the server's message.
                if (result["code"].ToString() != "200")
                {
                    if ("1" == type)
                    {
                        loading_improtCopywritingForLink.Visibility = Visibility.Hidden;
                    }
                    if ("2" == type)
                    {
                        loading_improtCopywritingForMedio.Visibility = Visibility.Hidden;
                    }
                    if ("3" == type)
                    {
                        loading_improtCopywritingForText.Visibility = Visibility.Hidden;
                    }
                    MessageBox.Show(result["message"].ToString());
                    timer.Stop();
                    return;
                }
                // The data field arrives encrypted; DesUtil decrypts it and the result is parsed
                // as a JSON object.
                var resultData = DesUtil.Decrypt(result["data"].ToString(), "sqx" + "1053" + "w");
                JObject data = (JObject)JsonConvert.DeserializeObject(resultData);
                // An exception while reading status or result stops polling but leaves the
                // indicator visible and shows no message.
                try
                {
                    // Status "2" means done and "3" means failed; any other value leaves the timer
                    // running for the next tick.
                    if ((data["status"]).ToString() == "2")
                    {
                        HandyControl.Controls.Growl.Success("解析成功");
                        if ("1" == type)
                        {
                            loading_improtCopywritingForLink.Visibility = Visibility.Hidden;
                        }
                        if ("2" == type)
                        {
                            loading_improtCopywritingForMedio.Visibility = Visibility.Hidden;
                        }
                        if ("3" == type)
                        {
                            loading_improtCopywritingForText.Visibility = Visibility.Hidden;
                        }
                        outputText.Text = (data["result"]).ToString();
                        timer.Stop();
                    }
                    else if ((data["status"]).ToString() == "3")
                    {
                        HandyControl.Controls.Growl.Warning("解析失败");
                        if ("1" == type)
                        {
                            loading_improtCopywritingForLink.Visibility = Visibility.Hidden;
                        }
                        if ("2" == type)
                        {
                            loading_improtCopywritingForMedio.Visibility = Visibility.Hidden;
                        }
                        if ("3" == type)
                        {
                            loading_improtCopywritingForText.Visibility = Visibility.Hidden;
                        }
                        timer.Stop();
                    }
                }
                catch
                {
                    timer.Stop();
                }
            };
            timer.Start();

        }

        /// <summary>
        /// 提取文本
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChooseImprotCopywritingOfText(object sender, MouseButtonEventArgs e)
        {
            if (UserInfo.GetSettingString("userid").Trim().Length == 0)
            {
                _mainWindow.ClickLogin(null, null);

            }
            else
            {
                if (UserInfo.GetSettingString("vipstatus") != "1")
                {
                    _mainWindow.ClickVip(null, null);
                    return;
                }
                // The indicator is shown before the dialog opens, so the cancel branch at the end
                // must hide it again.
                loading_improtCopywritingForText.Visibility = Visibility.Visible;
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Title = APP.AppName + "-选择文本文件";
                openFileDialog.RestoreDirectory = true;
                openFileDialog.Multiselect = true;
                openFileDialog.Filter = "文本文件|*.txt;*.doc;*.docx;*.ass;*.srt";
                if ((openFileDialog.ShowDialog() ?? false) == true)
                {
                    HandyControl.Controls.Growl.Info("文本文件解析中...", "文本文件解析中...");
                    loading_improtCopywritingForText.Visibility = Visibility.Visible;
                    String filePath = openFileDialog.FileName;
                    String file = filePath.Substring(filePath.LastIndexOf("\\") + 1);
                    // The extension is the text after the last dot, so "notes.v2.docx" gives
                    // "docx". The comparison is case-sensitive, so "DOCX" goes to the plain-text
                    // branch.
                    String type = file.Split(".").Last();
                    String line = "";
                    try
                    {
                        if (type == "docx" || type == "doc")
                        {
                            String docLine = ReadDocxUtil.ReadFileContentDoc(filePath);
                            line = docLine.Replace("<br>", "").Replace("&nbsp", "");
                        }
                        else
                        {
                            // Every other extension, including .txt, .ass and .srt, is read whole
                            // as UTF-8.
                            using (StreamReader sr = new StreamReader(filePath, Encoding.UTF8))
                            {
                                line = sr.ReadToEnd();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        loading_improtCopywritingForText.Visibility = Visibility.Hidden;
                        MessageBox.Show(ex.Message);
                        return;
                    }
                    // Joining a single string adds no separator, so outputText receives the text
                    // as it was read.
                    outputText.Text = string.Join(Environment.NewLine, line);
                    loading_improtCopywritingForText.Visibility = Visibility.Hidden;
                    // Text that is empty or only whitespace gets the "content is empty" message
                    // instead of the success one.
                    if (outputText.Text.Trim().Length == 0)
                    {
                        HandyControl.Controls.Growl.Success("文本内容为空");
                    }
                    else
                    {
                        HandyControl.Controls.Growl.Success("解析成功");
                    }
                }
                else
                {
                    loading_improtCopywritingForText.Visibility = Visibility.Hidden;
                }
            }
        }
        /// <summary>
        /// 处理单选按钮点击时发生的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChooseDSP(object sender, RoutedEventArgs e)
        {
            // Returns early if any of the three panels has not been created yet, as when a Checked
            // event is raised during InitializeComponent; tabTitle is left unchanged in that case.
            if (duanShiPin == null || benDiYinShiPin == null || wenBenWenJian == null)
            {
                return;
            }
            duanShiPin.Visibility = Visibility.Visible;
            benDiYinShiPin.Visibility = Visibility.Collapsed;
            wenBenWenJian.Visibility = Visibility.Collapsed;
            tabTitle = "短视频链接";
        }

        private void ChooseBDSP(object sender, RoutedEventArgs e)
        {
            duanShiPin.Visibility = Visibility.Collapsed;
            benDiYinShiPin.Visibility = Visibility.Visible;
            wenBenWenJian.Visibility = Visibility.Collapsed;
            // With this value, ClickInput shows the choose-a-file hint and returns.
            tabTitle = "本地音视频";
        }

        private void ChooseWBWJ(object sender, RoutedEventArgs e)
        {
            duanShiPin.Visibility = Visibility.Collapsed;
            benDiYinShiPin.Visibility = Visibility.Collapsed;
            wenBenWenJian.Visibility = Visibility.Visible;
            // "文本文件" matches neither named branch in ClickInput, so it falls to the final else and
            // shows the choose-a-text-document hint.
            tabTitle = "文本文件";
        }
    }
}
