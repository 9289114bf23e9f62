/*
 * Drives a dialog that sends the entered text, the saved prompt setting and a number derived from
 * the saved duration to a streaming chat request, then types the reply out one character per timer
 * tick. StartConvert checks login, VIP status and input, then awaits
 * NewRequestApi.magicChatStream, which feeds each piece to ReceiveChunk. ReceiveChunk grows the
 * shared result buffer and starts the timer once per reply. Timer_Tick reveals characters and
 * stops when the buffer ends with '|'. Loading and closing reset the timer, buffer, index and flag
 * so each opening starts empty.
 */
using daltelor.Api;
using daltelor.Common;
using daltelor.Common.Tw;
using daltelor.Utils;
using Newtonsoft.Json.Linq;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using ComboBox = System.Windows.Controls.ComboBox;
using ContextMenu = System.Windows.Controls.ContextMenu;
using Image = System.Windows.Controls.Image;
using ListView = System.Windows.Controls.ListView;
using ProgressBar = System.Windows.Controls.ProgressBar;
using TextBox = System.Windows.Controls.TextBox;

namespace daltelor.Views.Tw
{
    /// <summary>
    /// TwAiLine.xaml 的交互逻辑
    /// </summary>
    public partial class TwAiLine : UserControl
    {

        private string _style = "不限";
        /// <summary>
        /// Looked up once, when the control is built, among the open windows. It is null if no
        /// MainWindow exists then, and login, VIP and loading calls all go through it.
        /// </summary>
        MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

        private DispatcherTimer timer; // 用于逐字打印的计时器
        private string result = ""; // 要打印的文本内容
        private bool isResult = false; // 控制打印结果的变量
        private int currentIndex = 0; // 当前打印的字符索引

        public TwAiLine()
        {
            InitializeComponent();
            DataContext = this;
            this.Loaded += StoryCreate_Loaded;
        }

        /// <summary>
        /// Stops the timer before clearing the buffer and index, so no text from an earlier reply
        /// keeps typing into the new view.
        /// </summary>
        private void StoryCreate_Loaded(object sender, RoutedEventArgs e)
        {
            APP.BreakeOutPut = "0";
            timer?.Stop(); // 停止计时器
            currentIndex = 0;
            isResult = false;
            ButtonEnabled(true);
            result = "";
            outputText.Text = "";
            inputContent.Text = "";
            ResultTextChange(null, null);
        }

        /// <summary>
        /// Does the same reset as loading, then closes the dialog, discarding any reply still being
        /// typed.
        /// </summary>
        private void GoBack(object sender, MouseButtonEventArgs e)
        {
            APP.BreakeOutPut = "0";
            timer?.Stop(); // 停止计时器
            currentIndex = 0;
            isResult = false;
            ButtonEnabled(true);
            result = "";
            outputText.Text = "";
            inputContent.Text = "";
            ResultTextChange(null, null);
            TwDialogUtil.CloseAiLineDialog();
        }

        private void styleChecked(object sender, RoutedEventArgs e)
        {
            _style = (sender as RadioButton).Content.ToString();
        }

        /// <summary>
        /// Passes the output on through Delegate_aiContent.Send only when it is non-empty. Either
        /// way the dialog closes.
        /// </summary>
        private void ClickOutput(object sender, MouseButtonEventArgs e)
        {
            if (outputText.Text.Length > 0)
            {
                Delegate_aiContent.Send = outputText.Text;
            }
            TwDialogUtil.CloseAiLineDialog();
        }

        /// <summary>
        /// A missing user id opens login, a vipstatus other than "1" opens the VIP page, and blank
        /// content shows a message. Each case returns before any request is made.
        /// </summary>
        private async void StartConvert(object sender, MouseButtonEventArgs e)
        {
            if (null == UserInfo.GetSettingString("userid") || "" == UserInfo.GetSettingString("userid"))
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

            String prompt = UserInfo.GetSettingString("prompt");
            String duration = UserInfo.GetSettingString("duration");
            // duration must be a numeric string. It is multiplied by 4, so "30" gives 120.
            float num = float.Parse(duration) * 4;

            JObject param = new JObject();
            string promptId = "11477";
            param.Add("promptId", promptId);
            JArray condictionMap = new JArray();
            // Conditions are positional: the entered text, then the saved prompt, then the scaled
            // duration.
            condictionMap.Add(inputContent.Text.Trim());
            condictionMap.Add(prompt);
            condictionMap.Add(num);
            param.Add("conditions", condictionMap);

            // The buttons stay disabled until Timer_Tick finds the closing '|'. The buffer and
            // index restart at zero for the new reply.
            _mainWindow.ShowLoading();
            ButtonEnabled(false);
            outputText.Text = "";
            result = "";
            currentIndex = 0;

            // 使用异步方法获取结果

            string results = await NewRequestApi.magicChatStream(param, ReceiveChunk);
        }
        /// <summary>
        /// Hides the loading overlay on the first piece and appends every piece to the buffer. A
        /// piece containing 次数已用 opens the VIP page for a non-VIP user. isResult keeps the timer
        /// from being started again while it is already typing.
        /// </summary>
        private void ReceiveChunk(string message)
        {
            _mainWindow._loading.Visibility = Visibility.Collapsed;
            if (message.Contains("次数已用") && UserInfo.GetSettingString("vipstatus") != "1")
            {
                _mainWindow.ClickVip(null, null);
            }
            result += message;
            if (!isResult)
            {
                StartAnmiton();
                isResult = true;
            }
        }

        // 启动打印结果的动画效果
        private void StartAnmiton()
        {
            // Creating the timer and attaching Tick only once keeps later replies from doubling
            // the handler.
            if (timer == null)
            {
                timer = new DispatcherTimer();
                timer.Interval = TimeSpan.FromMilliseconds(15); // 设置较快的打印速度，如15毫秒打印一个字符
                timer.Tick += Timer_Tick;
            }
            timer.Start();
        }
        /// <summary>
        /// Shows one more character per 15 ms tick. When the index reaches the end, it waits for
        /// further pieces unless the last character is '|'. In that case all '|' are stripped, the
        /// timer stops and the buttons are re-enabled.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            if (currentIndex < result.Length)
            {
                outputText.Text = result.Substring(0, currentIndex + 1);
                outputText.ScrollToEnd(); // 将滚动条滚动到最底端
                currentIndex++;
            }
            else
            {
                if (result[result.Length - 1] == '|')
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
            actionBorder.IsEnabled = isEnabled;
            CopyBorder.IsEnabled = isEnabled;
        }


        private void ResultTextChange(object sender, TextChangedEventArgs args)
        {
            if (outputText.Text.Length > 0)
            {
                result_empty.Visibility = Visibility.Collapsed;
                outputText.Visibility = Visibility.Visible;
            }
            else
            {
                result_empty.Visibility = Visibility.Visible;
                outputText.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Maps a duration label to a requested length, for example "2分钟左右" to "600字左右". Unknown
        /// labels give "不限".
        /// </summary>
        private string GetStyle2(string videoTime)
        {
            if (videoTime.Equals("不限"))
            {
                return "不限";
            }
            else if (videoTime.Equals("1分钟左右"))
            {
                return "300字左右";
            }
            else if (videoTime.Equals("2分钟左右"))
            {
                return "600字左右";
            }
            else if (videoTime.Equals("3分钟以上"))
            {
                return "900字以上";
            }
            else
            {
                return "不限";
            }
        }


        /// <summary>
        /// Clears only the input box. Any output already typed stays.
        /// </summary>
        private void ClearText(object sender, MouseButtonEventArgs e)
        {
            inputContent.Text = "";
        }

        private void Close(object sender, RoutedEventArgs e)
        {
            GoBack(null, null);
        }
    }
}
