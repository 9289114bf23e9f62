/*
 * Runs a chat panel. Sending a question adds a user bubble and an empty reply bubble, then awaits
 * the chat request while reply chunks arrive through a static event into a shared result buffer. A
 * 15 ms dispatcher timer copies that buffer into the last bubble one character per tick. It stops
 * once it has caught up and the buffer ends in '|', which it then strips. The isWriting flag
 * blocks new questions until that point, and loading the control clears the list and resets the
 * buffer, index and flags.
 */
using daltelor.Api;
using daltelor.Common;
using daltelor.Models;
using daltelor.Utils;
using daltelor.ViewModels;
using HandyControl.Controls;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using static NPOI.HSSF.Util.HSSFColor;
using Window = System.Windows.Window;

namespace daltelor.UserComponent
{
    /// <summary>
    /// Interaction logic for AssistantPopup.xaml
    /// </summary>
    public partial class AssistantPopup : UserControl
    {

        /// <summary>
        /// Set by the first chunk of a reply so the timer is started once per reply, and cleared
        /// when typing finishes.
        /// </summary>
        private bool isResult = false;

        /// <summary>
        /// The whole reply received so far; a trailing '|' marks it complete.
        /// </summary>
        private string result = "";

        private bool isWriting = false;

        /// <summary>
        /// The number of characters of result already shown in the last bubble.
        /// </summary>
        private int currentIndex = 0;

        private DispatcherTimer? timer;
        public ObservableCollection<ChatMessage> Messages { get; set; } = new ObservableCollection<ChatMessage>();
        public static AssistantModel? assistantModel;

        /// <summary>
        /// Resolved once, when the control is constructed, so the handlers below rely on a
        /// MainWindow being open by then.
        /// </summary>
        private MainWindow _mainWindow = Application.Current.Windows
 .Cast<Window>()
 .FirstOrDefault(window => window is MainWindow) as MainWindow; 

        public AssistantPopup()
        {
            InitializeComponent();
            this.Loaded += AssistantPopup_Loaded;
            // The event is static, so each constructed popup adds its own handler and stays
            // subscribed, feeding chunks into its own result buffer.
            NewRequest.MyEvent140122 += new NewRequest.MyDelegate(ReceiveChunk);
        }


        private void AssistantPopup_Loaded(object sender, RoutedEventArgs e)
        {
            Messages.Clear();

            APP.BreakeOutPut = "0";

            this.timer?.Stop() ;
            result = "";
            isResult=false;
            currentIndex=0;
            isWriting=false;



        }

        private void ReceiveChunk(string message)
        {


            // Opens the VIP dialog when the chunk carries the quota text and the vipstatus setting
            // is not "1". The chunk is still appended afterwards.
            if (message.Contains("次数已用")&& UserInfo.GetSettingString("vipstatus") != "1")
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

        private void StartAnmiton()
        {
            if (this.timer == null)
            {
              

                // Created and wired only on first use, so later replies restart the same timer
                // without stacking Tick handlers.
                timer = new DispatcherTimer
                {
                    Interval = TimeSpan.FromMilliseconds(15),
                };

                timer.Tick += new EventHandler(Timer_Tick);
               

            }

            this.timer.Start();
        }

         async void Timer_Tick(object? sender, EventArgs e)
        {
            if (result.Length == 0) return;

            // The list is emptied when the popup is reloaded mid-answer; nothing is left to fill.
            if (Messages.LastOrDefault() == null)
            {
                this.timer?.Stop();
                return;
            }

            // 更新文本，添加字符
            if (currentIndex < result.Length)
            {
                // Reveals one more character per tick. With result "ab|" the bubble shows "a",
                // "ab" and "ab|" on three ticks, and then the else branch strips it to "ab".
                Messages.LastOrDefault().Content = result.Substring(0, currentIndex + 1);
                currentIndex++;

                ChangeMessage();
            }
            else if (result[result.Length - 1] == '|')
            {

                Trace.WriteLine("55555555");
                // Reached only once every character is shown. If the buffer has caught up but
                // lacks the terminator, neither branch runs and the timer keeps polling for more
                // chunks. Replace removes every '|', not only the last one.
                Messages.LastOrDefault().Content = result.Replace("|", "");
                this.timer.Stop();
                isWriting = false;
                isResult = false;
            }
        }




        public void setAssistantModel(AssistantModel assistantModel_)
        {

            // Stored in a static field, so the last model set is shared by every popup instance.
            assistantModel = assistantModel_;

            this.title.Text = assistantModel_.title;
            this.details.Text = assistantModel_.text;

            


        }

        private void  ClosePopup(object sender, MouseButtonEventArgs e)
        {
            _mainWindow.CloseAssistantPopup();


        }

        private void MyTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // 检查是否按下回车键
            if (e.Key == Key.Enter)
            {
                // Whitespace-only text passes this check and is sent.
                if ("" ==question.Text)
                {
                    Growl.Info("请输入文本", "");
                    return;
                }

                Qusetion( question.Text);
            }
        }

        private void ClickSend(object sender, MouseButtonEventArgs e)
        {

            if ("" == question.Text)
            {
                Growl.Info("请输入文本", "");
                return;
            }

            Qusetion(question.Text);


        }

        private void Qusetion(string text)
        {


            // Questions sent while a reply is still being typed out are dropped.
            if (this.isWriting)
            {


            }
            else
            {

                // A blank userid setting counts as logged out and opens the login dialog instead
                // of sending.
                if (UserInfo.GetSettingString("userid").Trim().Length == 0)
                {
                    _mainWindow.ClickLogin(null,null);
                    return;
                }

                GoCreation(text);


            }

        }

        //用于请求
        private async void GoCreation(string text)
        {
            JObject param = new JObject();

            Messages.Add(new ChatMessage("/Assets/Images/1_icon3.png", "Transparent", text, "1"));
            // This empty bubble is the one Timer_Tick fills, since it always writes to the last
            // message.
            Messages.Add(new ChatMessage("/Assets/Images/1_icon2.png", "#F5F5F5", "", "0"));
            ChangeMessage();

            this.Loading.Visibility = Visibility.Visible;
            SendBtn.Visibility = Visibility.Collapsed;
            SendLoading.Visibility = Visibility.Visible;




            param.Add("content", text);


 
            // Reset before the request so that chunks of this reply start a fresh buffer and
            // animation.
            result = "";
            isResult = false;
            currentIndex = 0;
            isWriting = true;


            String  results;
            try
            {
                results = await NewRequestApi.ChatApi2(param, "2");
            }
            finally
            {
                // A reply that ends without the '|' terminator still has to release isWriting.
                if (!result.EndsWith("|"))
                {
                    // If chunks arrived, appending '|' lets the timer finish and clear isWriting
                    // itself. If none arrived, the timer never started, so isWriting is cleared
                    // here.
                    if (isResult) result += "|";
                    else isWriting = false;
                }
            }

 

            this.Loading.Visibility = Visibility.Collapsed;
            SendBtn.Visibility = Visibility.Visible;
            SendLoading.Visibility = Visibility.Collapsed;


        }



        private  void ChangeMessage()
        {


            question.Text = "";

            // Reassigned on every call, although Messages is the same collection each time.
            this.textList.ItemsSource = Messages;

            int index = this.textList.Items.Count- 1;

            // Moves the view down by one viewport height from the current offset; ScrollViewer
            // clamps offsets past the end.
            this.scrollViewer.ScrollToVerticalOffset(this.scrollViewer.ActualHeight + this.scrollViewer.VerticalOffset);


        }

       

    }
}
