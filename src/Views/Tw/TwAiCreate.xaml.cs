/*
 * Drives a dialog that sends a topic, a content requirement and a length choice to a streaming
 * chat request, then types the reply out one character at a time. StartConvert checks login, VIP
 * status and input, builds the request and awaits NewRequestApi.magicChatStream, which passes each
 * piece of text to ReceiveChunk. ReceiveChunk appends to the shared result buffer and starts a 15
 * ms DispatcherTimer once per reply. Timer_Tick shows one more character per tick and finishes
 * only when the buffer ends with '|'. Loading and closing reset the same timer, buffer, index and
 * flag, so a reopened dialog starts empty.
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
    /// TwAiCreate.xaml 的交互逻辑
    /// </summary>
    public partial class TwAiCreate : UserControl
    {

        /// <summary>
        /// Holds the Content of the last checked style RadioButton. GetStyle2 turns it into the
        /// length condition sent with the request.
        /// </summary>
        private string _style = "不限";

        /// <summary>
        /// Found once, when the control is built, by scanning the open windows. It is null if no
        /// MainWindow is open at that moment, and every login, VIP and loading call goes through
        /// it.
        /// </summary>
        private MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

        private DispatcherTimer timer; // 用于逐字打印的计时器
        private string result = ""; // 要打印的文本内容
        private bool isResult = false; // 控制打印结果的变量
        private int currentIndex = 0; // 当前打印的字符索引

        public TwAiCreate()
        {
            InitializeComponent();
            DataContext = this;
            

            this.Loaded += AiCreate_Loaded;
        }

        /// <summary>
        /// Clears all typing state each time the control is loaded. The timer is stopped first so
        /// it cannot go on typing the old buffer.
        /// </summary>
        private void AiCreate_Loaded(object sender, RoutedEventArgs e)
        {
            APP.BreakeOutPut = "0";
            timer?.Stop(); // 停止计时器
            currentIndex = 0;
            isResult = false;
            ButtonEnabled(true);
            result = "";
            outputText.Text = "";
            inputTitle.Text = "";
            inputContent.Text = "";
            // Called directly because assigning empty text to an already empty box raises no
            // TextChanged, and the empty placeholder must still be shown.
            ResultTextChange(null, null);
        }


        /// <summary>
        /// Does the same reset as loading and then closes the dialog. A reply that is still typing
        /// is stopped and its text is discarded.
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
            inputTitle.Text = "";
            inputContent.Text = "";
            ResultTextChange(null, null);
            TwDialogUtil.CloseAiCreateDialog();
        }

        private void styleChecked(object sender, RoutedEventArgs e)
        {
            _style = (sender as RadioButton).Content.ToString();
        }

        /// <summary>
        /// Hands the typed text on through Delegate_aiContent.Send only when there is some. With
        /// empty output the dialog just closes.
        /// </summary>
        private void ClickOutput(object sender, MouseButtonEventArgs e)
        {
            if (outputText.Text.Length > 0)
            {
                Delegate_aiContent.Send = outputText.Text;
            }
            TwDialogUtil.CloseAiCreateDialog();
        }

        /// <summary>
        /// Checks run in this order: a missing user id opens login, a vipstatus other than "1"
        /// opens the VIP page, and a blank topic or content shows a message. Any failed check stops
        /// the request.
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

            if (inputTitle.Text.Trim() == "")
            {
                MessageBox.Show("请输入主题");
                return;
            }
            if (inputContent.Text.Trim() == "")
            {
                MessageBox.Show("请输入内容");
                return;
            }

            // The conditions array is positional: topic, content requirement, then the length text
            // from GetStyle2. For example, "1分钟左右" becomes "300字左右".
            JObject param = new JObject();
            param.Add("promptId", "376");
            JArray condictionMap = new JArray();
            condictionMap.Add(inputTitle.Text.Trim());
            condictionMap.Add(inputContent.Text.Trim());
            condictionMap.Add(GetStyle2(_style));
            param.Add("conditions", condictionMap);

            // The buttons stay disabled from here until Timer_Tick finds the closing '|'. Clearing
            // the buffer and index makes the new reply type from its first character.
            _mainWindow.ShowLoading();
            ButtonEnabled(false);
            outputText.Text = "";
            result = "";
            currentIndex = 0;

            // 使用异步方法获取结果
         
            string results = await NewRequestApi.magicChatStream(param, ReceiveChunk);
        }

        /// <summary>
        /// Runs once for each streamed piece. It hides the loading overlay, opens the VIP page if a
        /// piece contains 次数已用 for a non-VIP user, and appends the piece. isResult ensures the
        /// timer starts only once per reply, while later pieces just lengthen the buffer the timer
        /// reads.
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
            // The timer is created and its Tick handler attached only once, so restarting it for
            // later replies adds no second handler.
            if (timer == null)
            {
                timer = new DispatcherTimer();
                timer.Interval = TimeSpan.FromMilliseconds(15); // 设置较快的打印速度，如15毫秒打印一个字符
                timer.Tick += Timer_Tick;
            }
            timer.Start();
        }
        /// <summary>
        /// Each tick shows one more character, so a 10-character buffer takes 10 ticks, about 150
        /// ms. Once caught up, the timer keeps ticking and waits for more pieces unless the buffer
        /// ends with '|'. In that case every '|' is removed, the timer stops and the buttons are
        /// enabled again.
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
        /// Maps a duration label to a requested length. Any label not listed yields "不限".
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
        /// Each sample handler fills both inputs with a ready-made topic and requirement without
        /// starting a request.
        /// </summary>
        private void Sample_1(object sender, MouseButtonEventArgs e)
        {
            inputTitle.Text = "当父母老去";
            inputContent.Text = "要求词语朗朗上口，感情真挚动人，文笔优美，语句精炼。";
        }
        private void Sample_2(object sender, MouseButtonEventArgs e)
        {
            inputTitle.Text = "健康长寿秘诀";
            inputContent.Text = "内容科学，可以引用知名专家或者权威言论，语句精炼。";
        }
        private void Sample_3(object sender, MouseButtonEventArgs e)
        {
            inputTitle.Text = "祖国的壮丽山水";
            inputContent.Text = "要求辞藻华美大气，充满对祖国壮丽山河的热情讴歌和对祖国的热爱之情。";
        }
        private void Close(object sender, RoutedEventArgs e)
        {
            GoBack(null, null);
        }
    }
}
