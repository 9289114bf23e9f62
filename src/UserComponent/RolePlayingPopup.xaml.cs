/*
 * Chat popup for one role-playing persona. setRolePlayingModel fills in the header and the
 * suggested questions. Each question adds a user bubble and an empty reply bubble, then calls
 * ChatApi2. Reply chunks arrive through the static NewRequest.MyEvent140121 event and are appended
 * to result. A 15 ms DispatcherTimer then reveals result one character per tick in the last
 * message. A trailing '|' marks the end of the reply: once everything is shown, the timer strips
 * it, stops and clears isWriting, and new questions are ignored while isWriting is set.
 */
using daltelor.Models;
using HandyControl.Controls;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using TextBox = HandyControl.Controls.TextBox;
using UserControl = System.Windows.Controls.UserControl;

namespace daltelor.UserComponent
{
    /// <summary>
    /// RolePlayingPopup.xaml 的交互逻辑
    /// </summary>
    public partial class RolePlayingPopup : UserControl
    {
        /// <summary>
        /// This field is static, so the last model set is shared by every instance.
        /// </summary>
        public static daltelor.Models.RolePlayingModel rolePlayingModel;
        /// <summary>
        /// Created by StartAnmiton on first use and reused after that.
        /// </summary>
        private DispatcherTimer timer; // 用于定时更新Item.Content的计时器
        /// <summary>
        /// Set once the timer has started for the current reply, so later chunks don't restart it.
        /// </summary>
        private bool isResult = false;
        /// <summary>
        /// Raw reply text built up from the chunks, including the '|' terminator once it arrives.
        /// </summary>
        private string result = "";
        /// <summary>
        /// Count of characters of result already shown; reset to 0 for each question.
        /// </summary>
        private int currentIndex = 0;
        /// <summary>
        /// True from GoCreation until the reply has been fully shown.
        /// </summary>
        private bool isWriting = false;
        public ObservableCollection<ViewModels.ChatMessage> Messages { get; set; } = new ObservableCollection<ViewModels.ChatMessage>();
        /// <summary>
        /// The first open MainWindow, found when the control is built; used for closing, login and
        /// VIP prompts.
        /// </summary>
        private MainWindow _mainWindow = Application.Current.Windows.Cast<System.Windows.Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

        public RolePlayingPopup()
        {
            InitializeComponent();
            this.Loaded += AssistantPopup_Loaded;
            // The event is static, so every popup that has been constructed receives every chunk.
            Api.NewRequest.MyEvent140121 += ReceiveChunk;
        }

        private void AssistantPopup_Loaded(object sender, RoutedEventArgs e)
        {
            // Loading resets the display and the flags, but result and currentIndex are left as
            // they were.
            Messages.Clear();
            timer?.Stop();
            isResult = false;
            isWriting = false;
            Loading.Visibility = Visibility.Collapsed;
            SendBtn.Visibility = Visibility.Visible;
            SendLoading.Visibility = Visibility.Collapsed;
        }
        private void ReceiveChunk(string message)
        {
            // A usage-limit message for a non-VIP user opens the VIP dialog, and the message is
            // still appended.
            if (message.Contains("次数已用") && Utils.UserInfo.GetSettingString("vipstatus") != "1")
            {
                _mainWindow.ClickVip(null, null);
            }
            // Chunks are appended as soon as they arrive, while Timer_Tick catches the display up.
            result += message;
            if (!isResult)
            {
                StartAnmiton();
                isResult = true;
            }
        }
        private void StartAnmiton()
        {
            if (timer == null)
            {
                timer = new DispatcherTimer();
                timer.Interval = TimeSpan.FromMilliseconds(15);
                timer.Tick += Timer_Tick;
            }
            timer.Start();
        }
        private async void Timer_Tick(object sender, EventArgs e)
        {
            // Ticks that come before the first chunk do nothing.
            if (result.Length == 0) { return; }
            // 更新Content的逻辑
            if (currentIndex < result.Length)
            {
                // Shows a prefix of length currentIndex+1, so for result "Hi|" three ticks show
                // "H", "Hi", "Hi|". ChangeMessage then clears the input and scrolls.
                Messages.LastOrDefault().Content = result.Substring(0, currentIndex + 1);
                currentIndex++;
                ChangeMessage();
            }
            else
            {
                // Until the last character is '|', the timer keeps ticking idle and waits for more
                // chunks.
                if (result[result.Length - 1] == '|')
                {
                    // Every '|' is removed, including any inside the reply text.
                    Messages.LastOrDefault().Content = result.Replace("|", "");
                    timer.Stop();
                    isResult = false;
                    isWriting = false;
                }
            }
        }
        public void setRolePlayingModel(RolePlayingModel rolePlayingModel_)
        {
            rolePlayingModel = rolePlayingModel_;
            title.Text = rolePlayingModel.name;
            details.Text = rolePlayingModel.subName;
            questionOne.Text = rolePlayingModel.questionOne;
            // An empty or null second question hides its border.
            if (rolePlayingModel.questionTwo == "" || rolePlayingModel.questionTwo == null)
            {
                questionTwoBorder.Visibility = Visibility.Collapsed;
            }
            else
            {
                questionTwo.Text = rolePlayingModel.questionTwo;
                questionTwoBorder.Visibility = Visibility.Visible;
            }
        }




        private void ClosePopup(object sender, MouseButtonEventArgs e)
        {
            _mainWindow.CloseRolePlayingPopup();
        }
        private void MyTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Whitespace-only input shows a prompt instead of being sent.
                if ("" == question.Text.Trim()) { Growl.Info("请输入文本", ""); }
                else Qusetion(question.Text);
            }
        }
        private void ClickSend(object sender, MouseButtonEventArgs e)
        {
            if ("" == question.Text.Trim())
            {
                Growl.Info("请输入文本", "");
            }
            else Qusetion(question.Text);
        }
        //点击提问
        private void Qusetion(string text)
        {
            // Questions are dropped while a reply is still being written.
            if (isWriting) { return; }
            // An empty user id opens the login dialog instead of asking.
            if (Utils.UserInfo.GetSettingString("userid").Trim().Length == 0) { _mainWindow.ClickLogin(null, null); return; }
            GoCreation(text);
        }
        private async void GoCreation(string text)
        {

            JObject param = new JObject();

            // The user's bubble carries the flag "1".
            Messages.Add(new ViewModels.ChatMessage("/Assets/Images/1_icon3.png", "Transparent", text, "1"));
            param.Add("content", text);

            // An empty reply bubble with flag "0"; Timer_Tick fills it through LastOrDefault, so
            // it must stay last.
            Messages.Add(new ViewModels.ChatMessage("/Assets/Images/1_icon2.png", "#F5F5F5", "", "0"));
            ChangeMessage();

            Loading.Visibility = Visibility.Visible;
            SendBtn.Visibility = Visibility.Collapsed;
            SendLoading.Visibility = Visibility.Visible;
            // The reply state is reset before the request starts, so chunks for this question
            // start from zero.
            result = "";
            isResult = false;
            currentIndex = 0;
            isWriting = true;
            string results;
            try
            {
                // The returned string is not used; the reply content comes only through
                // ReceiveChunk.
                results = await Api.NewRequestApi.ChatApi2(param, "1");
            }
            finally
            {
                // A reply that ends without the '|' terminator still has to release isWriting.
                if (!result.EndsWith("|"))
                {
                    // If chunks arrived, appending the terminator lets Timer_Tick finish and
                    // release isWriting. If none arrived, the timer never started, so isWriting is
                    // released here.
                    if (isResult) result += "|";
                    else isWriting = false;
                }
            }

            // Reached only when the request finishes without throwing.
            Loading.Visibility = Visibility.Collapsed;
            SendBtn.Visibility = Visibility.Visible;
            SendLoading.Visibility = Visibility.Collapsed;
        }

        private void ChangeMessage()
        {
            // Clears the input box on every call, including every timer tick.
            question.Text = "";
            textList.ItemsSource = Messages;
            int LinkCount = textList.Items.Count - 1;
            // Scrolls one viewport height past the current offset, which WPF clamps at the bottom.
            scrollViewer.ScrollToVerticalOffset(scrollViewer.ActualHeight + scrollViewer.VerticalOffset);
        }

        /// <summary>
        /// The suggested question goes through the same isWriting and login checks as typed input.
        /// </summary>
        private void QuestionOne(object sender, MouseButtonEventArgs e)
        {
            if (questionOne.Text.Length > 0)
            {
                Qusetion(questionOne.Text);
            }
        }
        private void QuestionTwo(object sender, MouseButtonEventArgs e)
        {
            if (questionTwo.Text.Length > 0)
            {
                Qusetion(questionTwo.Text);
            }
        }
    }
}
