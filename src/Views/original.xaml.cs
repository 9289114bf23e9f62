/*
 * Drives a text-rewrite page. The input is sent with the chosen intensity, rewrite type and extra
 * conditions through one of two request calls. The rewritten text comes back in pieces through a
 * static event handled by ReceiveChunk. The pieces pile up in result while a 15 ms DispatcherTimer
 * reveals them one character at a time, and the reveal finishes once the text ends with '|', which
 * is then removed. The action buttons stay disabled from the request until that finish, and
 * finished output can be copied, saved to SQLite, exported to .docx, or reloaded later through
 * ChooseOriginalModel.
 */
using daltelor.Api;
using daltelor.Common;
using daltelor.Models;
using daltelor.Utils;
using daltelor.ViewModels;
using HandyControl.Controls;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static daltelor.Api.NewRequest;
using TextBox = HandyControl.Controls.TextBox;

namespace daltelor.Views
{
	/// <summary>
	/// Original.xaml 的交互逻辑
	/// </summary>
	public partial class Original : Page
    {
        /// <summary>
        /// Found by scanning the open windows for the first MainWindow, so it is null when none is
        /// open; every login, VIP, loading and navigation call below goes through it.
        /// </summary>
        private MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

        /// <summary>
        /// Record filled in by ClickSave; ChooseOriginalModel sets it and creates an empty one when
        /// given null.
        /// </summary>
        public daltelor.Models.WritingModel writingModel;
        /// <summary>
        /// Every chunk received so far, appended in arrival order; Timer_Tick reveals it up to
        /// currentIndex.
        /// </summary>
        private string result = "";
        /// <summary>
        /// Sent as the request's intensity; the gaixiechengdu handlers set it to a value from "1"
        /// to "5".
        /// </summary>
        private string gxcd = "1";
        private string intensity = "2";
        /// <summary>
        /// True after a pseudoMaxBd request, which makes ClickSave label the record as the senior
        /// rewrite.
        /// </summary>
        private bool isSenior = false;

        private OriginalSetViewModel viewModel;
        public Original()
        {
            InitializeComponent();
            viewModel = new OriginalSetViewModel();
            this.DataContext = viewModel;
            // Every chunk raised on this static event is routed to ReceiveChunk, which is how the
            // reply text reaches the page.
            NewRequest.MyEvent14019 += new MyDelegate(ReceiveChunk);
            Loaded += Original_Loaded;
        }

        private void Original_Loaded(object sender, RoutedEventArgs e)
        {
            // Stops any reveal left running and re-enables the buttons whenever the page is loaded
            // again.
            timer?.Stop();
            isResult = false;
            currentIndex = 0;
            ButtonEnabled(true);
        }

        private void InputTextChanged(object sender, TextChangedEventArgs e)
        {
            if ("" == inputText.Text)
            {
                textMaxLength.Text = "0/5000";
            }
            else
            {
                // The counter shows the raw length, e.g. 12 characters give "12/5000"; it only
                // displays the count and does not cut the input.
                textMaxLength.Text = inputText.Text.Length + "/5000";
            }
        }

        private void OutputTextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void ClickInput(object sender, RoutedEventArgs e)
        {
            outputText.Text = "";
            // Every line break, Windows or lone '\n' or '\r', becomes a comma, so "a\r\nb" is sent
            // as "a,b".
            var text = inputText.Text.Replace("\r\n", ",").Replace("\n", ",").Replace("\r", ",");
            // The check runs on the trimmed original, so input made only of spaces or line breaks
            // is refused before any request.
            if ("" == inputText.Text.Trim())
            {
                HandyControl.Controls.Growl.Info("请输入文本");
                return;
            }
            // With no stored user id the login flow opens instead and nothing is sent.
            if (UserInfo.GetSettingString("userid").Trim().Length == 0)
            {
                _mainWindow.ClickLogin(null, null);
                return;
            }
            SeniorWyc(text, "0");
        }

        /// <summary>
        /// Same checks as ClickInput, but asks for the senior rewrite through type "1".
        /// </summary>
        private void ClickInput2(object sender, RoutedEventArgs e)
        {
            outputText.Text = "";
            var text = inputText.Text.Replace("\r\n", ",").Replace("\n", ",").Replace("\r", ",");
            if ("" == inputText.Text.Trim())
            {
                HandyControl.Controls.Growl.Info("请输入文本");
                return;
            }
            if (UserInfo.GetSettingString("userid").Trim().Length == 0)
            {
                _mainWindow.ClickLogin(null, null);
                return;
            }
            SeniorWyc(text, "1");
        }

        /// <summary>
        /// Resets the reveal state before the request, since the reply arrives later through
        /// ReceiveChunk and not through the awaited result.
        /// </summary>
        private async void SeniorWyc(string text, string type)
        {
            _mainWindow._loading.Visibility = Visibility.Visible;
            _mainWindow._loading.TextBox.Text = "正在转换";
            ButtonEnabled(false);
            JObject param = new JObject();
            param.Add("content", text);
            param.Add("intensity", gxcd);
            // The stored type id is sent plus one, so APP.ChangeType "0" goes out as changeType 1.
            param.Add("changeType", (int.Parse(APP.ChangeType) + 1));
            // conditions is added only when at least one extra condition is selected.
            if (APP.OriSetArray.Count > 0)
            {
                param.Add("conditions", APP.OriSetArray);
            }
            outputText.Text = "";
            result = "";
            isResult = false;
            currentIndex = 0;
            ButtonEnabled(false);
            // isSenior is set after the awaited call returns and decides the label ClickSave
            // stores with the record.
            if (type == "0")
            {
                var results = await NewRequestApi.pseudoBd(param);
                isSenior = false;
            }
            else
            {
                var results = await NewRequestApi.pseudoMaxBd(param);
                isSenior = true;
            }
        }

        private void ReceiveChunk(string message)
        {
            // The first chunk hides the loading overlay that SeniorWyc showed.
            _mainWindow._loading.Visibility = Visibility.Hidden;
            // A chunk reporting used-up quota opens the VIP window unless vipstatus is "1"; the
            // chunk is still appended and revealed.
            if(message.Contains("次数已用")&&UserInfo.GetSettingString("vipstatus")!="1")
            {
                _mainWindow.ClickVip(null, null);
            }
            result += message;
            // Only the first chunk of a reply starts the timer; isResult stays true until
            // Timer_Tick sees the end marker, so later chunks just extend result.
            if (!isResult)
            {
                StartAnmiton();
                isResult = true;
            }
        }

        private void StartAnmiton()
        {
            // The timer is created once and reused by later replies, so the Tick handler is
            // attached only once.
            if (timer == null)
            {
                timer = new System.Windows.Threading.DispatcherTimer();
                timer.Interval = TimeSpan.FromMilliseconds(15);
                timer.Tick += Timer_Tick;
            }
            timer.Start();
        }
        private System.Windows.Threading.DispatcherTimer timer;
        private void Timer_Tick(object sender, EventArgs e)
        {
            if (result.Length == 0) return;
            // Each tick shows one more character; e.g. with result "ab|" three ticks show "a",
            // "ab" and "ab|", and the fourth finds the end and shows "ab".
            if (currentIndex < result.Length)
            {
                outputText.Text = result.Substring(0, currentIndex + 1);
                outputText.ScrollToEnd();
                currentIndex++;
            }
            else if (result[result.Length - 1] == '|') // 判断最后一个字符是不是特定字符
            {
                outputText.Text = result.Replace("|", "");
                timer.Stop(); // 动画完成，停止计时器
                isResult = false;
                ButtonEnabled(true);
            }
        }

        private void ClickOutput(object sender, System.Windows.RoutedEventArgs e)
        {
            if (outputText.Text.Length > 0)
            {
                Clipboard.SetDataObject(outputText.Text);
                HandyControl.Controls.Growl.Info("内容已经复制");
            }
        }

        private void ClickSave(object sender, System.Windows.RoutedEventArgs e)
        {
            // Only non-blank output is saved; the stored text is trimmed and has every '|'
            // removed.
            if (outputText.Text.Trim().Length > 0)
            {
                string text = outputText.Text.Trim();
                string value = text;
                if (text.Length > 10)
                {
                    value = text.Substring(0, 10);
                }
                writingModel.text = text.Replace("|", "");

                if (isSenior)
                {
                    writingModel.question = "高级文案改写";
                }
                else
                {
                    writingModel.question = "文案改写";
                }

                // Stored as "input|intensity|type"; ChooseOriginalModel reads parts 0 and 2
                // back. A '|' inside the input would shift these parts.
                writingModel.conditions = inputText.Text + "|" + gxcd + "|" + APP.ChangeType;
                writingModel.type = 1;
                writingModel.createTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                // isSaveModel decides whether this record already exists; a repeat only shows a
                // warning and inserts nothing.
                if (!SqliteHelperUtil.Instance.isSaveModel(writingModel))
                {
                    SqliteHelperUtil.Instance.insertModel(writingModel);
                    HandyControl.Controls.Growl.Info("已保存");
                }
                else
                {
                    HandyControl.Controls.Growl.Warning("重复保存");
                }
            }
        }

        private void ClickExport(object sender, RoutedEventArgs e)
        {
            if (outputText.Text.Length > 0)
            {
                string text = outputText.Text.Trim();
                string value = "";
                // The default file name is the first five characters of the trimmed output, e.g.
                // "hello world" gives "hello.docx".
                if (text.Length > 5)
                {
                    value = text.Substring(0, 5);

                }
                else
                {
                    value = text;
                }

                string fileName = value + ".docx";
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.FileName = fileName;
                dialog.DefaultExt = ".docx";
                dialog.Filter = "所有文件|*.*";
                // Nothing is written when the dialog is cancelled.
                if (dialog.ShowDialog().Value)
                {
                    string saveFileName = dialog.FileName;
                    Tools.ExportWithDocX(saveFileName, text);
                    HandyControl.Controls.Growl.Info("导出成功");
                }
            }
        }

        private void ClickClear(object sender, RoutedEventArgs e)
        {
            // Clearing needs a Yes in the confirm box, and only the input and its counter are
            // reset, not the output.
            var result = HandyControl.Controls.MessageBox.Show("是否清空文本", APP.AppName, MessageBoxButton.YesNo);
            switch (result)
            {
                case MessageBoxResult.Yes:
                    ClearText();
                    break;
                case MessageBoxResult.No:
                    break;
            }
        }

        private void ClearText()
        {
            textMaxLength.Text = "0/5000";
            inputText.Text = "";
        }

        private void ClickSet(object sender, MouseButtonEventArgs e)
        {
            _mainWindow.ClickSet();
        }

        public void ChangeDict()
        {
            // A fresh view model replaces the DataContext so the bindings reload; the viewModel
            // field keeps the one made in the constructor.
            this.DataContext = new OriginalSetViewModel();
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Removes every selected condition, so the next request goes out without conditions,
            // then rebuilds the bound view model.
            APP.OriSetArray.RemoveAll();
            ChangeDict();
        }

        private void Article_Click(object sender, RoutedEventArgs e)
        {
            var btn = (sender as FrameworkElement).DataContext as TypeModel;
            // The clicked item's id becomes the rewrite type sent by the next request.
            APP.ChangeType = btn.Id.ToString();
        }

        /// <summary>
        /// The five handlers below set the intensity to "1" through "5"; ChooseOriginalModel does
        /// not restore this choice from a saved record.
        /// </summary>
        private void gaixiechengdu_1(object sender, RoutedEventArgs e)
        {
            gxcd = "1";
        }

        private void gaixiechengdu_2(object sender, RoutedEventArgs e)
        {
            gxcd = "2";
        }

        private void gaixiechengdu_3(object sender, RoutedEventArgs e)
        {
            gxcd = "3";
        }

        private void gaixiechengdu_4(object sender, RoutedEventArgs e)
        {
            gxcd = "4";
        }

        private void gaixiechengdu_5(object sender, RoutedEventArgs e)
        {
            gxcd = "5";
        }


        public void ChooseOriginalModel(WritingModel model)
        {
            writingModel = model;
            if (writingModel == null)
            {
                writingModel = new WritingModel();
                // A page opened without a record has nothing to go back to, so the back button is
                // hidden.
                BackButton.Visibility = Visibility.Hidden;
            }
            else
            {
                BackButton.Visibility = Visibility.Visible;
                outputText.Text = writingModel.text;
                // A saved record restores its output, its input from part 0 and its rewrite type
                // from part 2; e.g. "abc|3|2" sets the input to "abc" and selects type 2.
                if (writingModel.conditions.Length > 0)
                {
                    string[] array = writingModel.conditions.Split("|");
                    inputText.Text = array[0];
                    initTypeList(array[2]);
                }
            }
        }

        private void initTypeList(string value)
        {
            // Items whose id equals value are checked and the rest unchecked; APP.ChangeType
            // changes only when an id matches, and int.Parse throws if value is not a number.
            for (int m = 0; m < viewModel.TypeList.Count; m++)
            {
                TypeModel entity = viewModel.TypeList[m];
                if (entity.Id == int.Parse(value))
                {
                    entity.isChecked = true;
                    APP.ChangeType = value;
                }
                else
                {
                    entity.isChecked = false;
                }
            }
        }

        /// <summary>
        /// True from the first chunk of a reply until its end marker is revealed; Back refuses to
        /// leave while it is set.
        /// </summary>
        private bool isResult = false;

        /// <summary>
        /// Both create buttons are switched along with copy, save and export, so no second request
        /// or half-shown result can be acted on during a reply.
        /// </summary>
        private void ButtonEnabled(bool isEnabled)
        {
            CopyButton.IsEnabled = isEnabled;
            SaveButton.IsEnabled = isEnabled;
            ExportButton.IsEnabled = isEnabled;
            CreateButton.IsEnabled = isEnabled;
            CreateButton2.IsEnabled = isEnabled;
        }
        /// <summary>
        /// Number of characters of result already shown; it is reset before every request and on
        /// load.
        /// </summary>
        private int currentIndex = 0;
        private void Back(object sender, MouseButtonEventArgs e)
        {
            if (!isResult)
            {
                _mainWindow.checkedMenu10(null, null);
            }
            else
            {
                HandyControl.Controls.Growl.Warning("创作进行中，请稍后再试");
            }
        }
    }
}
