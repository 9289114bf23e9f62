/*
 * Turns a user's text into AI-generated titles and reveals the streamed answer with a typing
 * effect. StartConvert checks login, VIP status and input, then sends the text and the chosen
 * style to the chat stream. Each streamed piece goes through ReceiveChunk into the shared result
 * buffer, and the first piece starts a 15 ms timer. Timer_Tick shows one more character per tick
 * until the buffer ends with '|', which marks the finished answer. Loading the control and closing
 * it both reset the buffer, the reveal position and the buttons.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using daltelor.Api;
using daltelor.Common;
using daltelor.Utils;
using Newtonsoft.Json.Linq;

namespace daltelor.Views.Tw
{
    /// <summary>
    /// TwAiTitle.xaml 的交互逻辑
    /// </summary>
    public partial class TwAiTitle : UserControl
    {
        private DispatcherTimer timer;
        private string style = "爆款标题";
        /// <summary>
        /// The first open MainWindow, or null if none is open; login, VIP and loading calls all go
        /// through it.
        /// </summary>
        private MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        /// <summary>
        /// Accumulates every streamed chunk; Timer_Tick reads from it while ReceiveChunk is still
        /// appending.
        /// </summary>
        private string result = "";
        /// <summary>
        /// True while a reveal animation is running, so later chunks do not restart the timer.
        /// </summary>
        private bool isResult = false;
        /// <summary>
        /// Number of characters of result already shown in outputText.
        /// </summary>
        private int currentIndex = 0;

        public TwAiTitle()
        {
            InitializeComponent();
            this.DataContext = this;
            this.Loaded += StoryCreate_Loaded;
        }

        private void StoryCreate_Loaded(object sender, RoutedEventArgs e)
        {
            APP.BreakeOutPut = "0";
            timer?.Stop();
            currentIndex = 0;
            isResult = false;
            ButtonEnabled(true);
            result = "";
            outputText.Text = "";
            inputContent.Text = "";
            // Called directly after clearing outputText so the empty-state placeholder is shown
            // again.
            ResultTextChange(null, null);
        }
        private void GoBack(object sender, MouseButtonEventArgs e)
        {
            APP.BreakeOutPut = "0";
            timer?.Stop();
            currentIndex = 0;
            isResult = false;
            ButtonEnabled(true);
            result = "";
            outputText.Text = "";
            inputContent.Text = "";
            ResultTextChange(null, null);
            // Same reset as on load, so a reopened dialog starts with no leftover text or running
            // timer.
            TwDialogUtil.CloseAiTitleDialog();
        }

        private void ClickOutput(object sender, MouseButtonEventArgs e)
        {
            if (outputText.Text.Length > 0)
            {
                Clipboard.SetDataObject(this.outputText.Text);
                MessageBox.Show("复制成功");
            }

        }
        /// <summary>
        /// The answer itself does not come from the awaited return value; it arrives in pieces
        /// through ReceiveChunk.
        /// </summary>
        private async void StartConvert(object sender, MouseButtonEventArgs e)
        {

            // A missing or empty user id opens login, and a VIP status other than "1" opens the
            // VIP prompt; either one stops the request.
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
            if (inputContent.Text.Trim() == "")
            {
                MessageBox.Show("请输入内容");
                return;
            }
            JObject param = new JObject();
            string promptId = "11478";
            param.Add("promptId", promptId);
            var condictionMap = new JArray();
            // The conditions array is ordered: trimmed input first, then the selected style.
            condictionMap.Add(this.inputContent.Text.Trim());
            condictionMap.Add(style);
            param.Add("conditions", condictionMap);
            _mainWindow.ShowLoading();
            // Copy and action stay disabled until Timer_Tick sees the closing '|'.
            ButtonEnabled(false);
            outputText.Text = "";
            result = "";
            currentIndex = 0;
            string results = await NewRequestApi.magicChatStream(param, ReceiveChunk);
        }


        private void ReceiveChunk(string message)
        {
            // Loading is hidden on every chunk; only the first one has a visible effect.
            _mainWindow._loading.Visibility = Visibility.Hidden;
            // A chunk with this text from a non-VIP user opens the VIP prompt, but the chunk is
            // still appended and shown.
            if (message.Contains("次数已用") && UserInfo.GetSettingString("vipstatus") != "1")
            {
                _mainWindow.ClickVip(null, null);
            }

            result += message;
            if (!isResult)
            {
                StartAnmiton();
                this.isResult = true;
            }

        }
        private void StartAnmiton()
        {
            if (timer == null)
            {
                timer = new DispatcherTimer
                {
                    Interval = TimeSpan.FromMilliseconds(15)
                };
                timer.Tick += Timer_Tick;
            }
            // The timer is created once and reused; later runs only call Start again.
            timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // One character per tick. For a buffer of "ab|", three ticks show "a", "ab" and "ab|",
            // and the fourth tick takes the else branch.
            if (currentIndex < result.Length)
            {
                outputText.Text = result.Substring(0, currentIndex + 1);
                outputText.ScrollToEnd();
                currentIndex++;
            }
            else
            {
                // If the buffer does not end with '|' yet, the timer keeps ticking and waits for
                // more chunks. Once it does, every '|' is removed from the shown text.
                if (result[result.Length - 1] == Convert.ToChar("|"))
                {
                    outputText.Text = result.Replace("|", "");
                    timer.Stop();
                    isResult = false;
                    ButtonEnabled(true);
                }

            }
        }
        private void ButtonEnabled(bool isEnabled)
        {
            this.actionBorder.IsEnabled = isEnabled;
            this.CopyBorder.IsEnabled = isEnabled;
        }

        private void ResultTextChange(object sender, TextChangedEventArgs args)
        {
            if (outputText.Text.Length > 0)
            {
                result_empty.Visibility = Visibility.Hidden;
                outputText.Visibility = Visibility.Visible;
            }
            else
            {
                result_empty.Visibility = Visibility.Visible;
                outputText.Visibility = Visibility.Hidden;
            }
        }

        private void ClearText(object sender, MouseButtonEventArgs e)
        {
            inputContent.Text = "";
        }
        private void styleChecked(object sender, RoutedEventArgs e)
        {
            RadioButton rbLike = sender as RadioButton;
            // The style sent with the next request is the text of the checked radio button.
            this.style = rbLike.Content.ToString();
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            GoBack(null, null);

        }
    }
}
