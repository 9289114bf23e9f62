/*
 * Runs a single-question AI chat page whose replies stream in and are typed out one character at a
 * time. Qusetion accepts one question at a time and only from a logged-in user. GoCreation then
 * appends a user bubble and an empty assistant bubble and awaits NewRequestApi.bdStream. Meanwhile
 * chunks arrive through NewRequest.MyEvent14012 into ReceiveChunk, which appends them to result
 * and starts a 15 ms DispatcherTimer on the first one. Timer_Tick copies result into the last
 * bubble; once the reply ends with '|', the history is saved as JSON under the aiDialoageRecord
 * setting and reloaded whenever the page loads.
 */
using HandyControl.Controls;
using NPOI.SS.Formula.Functions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using daltelor.Api;
using daltelor.Common;
using daltelor.Models;
using daltelor.Utils;
using daltelor.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using TextBlock = System.Windows.Controls.TextBlock;
using TextBox = HandyControl.Controls.TextBox;
using Window = System.Windows.Window;


namespace daltelor.Views
{
    public partial class AiQuiz : Page
    {
        public ObservableCollection<ChatMessage> Messages { get; set; } = new ObservableCollection<ChatMessage>();
        private DispatcherTimer timer;
        /// <summary>
        /// Accumulated text of the reply being streamed; a trailing '|' marks it complete and lets
        /// Timer_Tick finish.
        /// </summary>
        private string result="";
        /// <summary>
        /// Set from the moment a question is sent until the reveal finishes, or until the stream
        /// ends with no chunks; while set, new questions, copy and delete are refused.
        /// </summary>
        private bool isWriting=false;
        private bool isResult=false;
        /// <summary>
        /// The open MainWindow found when the page is built, used for its ClickLogin and ClickVip
        /// handlers; null if none is open.
        /// </summary>
        private MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        private int currentIndex = 0;
        public AiQuiz()
        {
            InitializeComponent();
            NewRequest.MyEvent14012 += ReceiveChunk;
            this.Loaded += AiQuiz_Loaded;
        }

		private void AiQuiz_Loaded(object sender, RoutedEventArgs e)
		{
            string record = UserInfo.GetSettingString("aiDialoageRecord");
            if (record != "" && record != null) 
            {
                // The property is replaced by the deserialized collection, so the list has to be
                // rebound to it; the large offset scrolls the view to the bottom.
                Messages = JsonConvert.DeserializeObject<ObservableCollection<ChatMessage>>(record);
                textList.ItemsSource = Messages;
                scrollViewer.ScrollToVerticalOffset(1000000);
            }
            //停止正在运行的动画
            timer?.Stop();
            // Any reveal left over from an earlier visit is abandoned so the page accepts new
            // questions again.
            currentIndex = 0;
            isResult = false;
            isWriting = false;
        }

		private void text_TextChanged(object sender, TextChangedEventArgs e)
		{
           
        }

		private void Question1(object sender, MouseButtonEventArgs e)
		{
            Qusetion(question1.Text);
        }
        private void Question2(object sender, MouseButtonEventArgs e)
        {
            Qusetion(question2.Text);
        }
        private void Question3(object sender, MouseButtonEventArgs e)
        {
            Qusetion(question3.Text);
        }
        private void Question4(object sender, MouseButtonEventArgs e)
        {
            Qusetion(question4.Text);
        }

		private void ClickSend(object sender, MouseButtonEventArgs e)
		{
            if ("" == questionText.Text.Trim()) 
            {
                Growl.Info("请输入文本", "");
                return;
            }
            Qusetion(questionText.Text);
        }
		private void MyTextBox_KeyDown(object sender, KeyEventArgs e)
		{
            //如果按回车
            if (e.Key == Key.Enter)
            {
                if ("" == questionText.Text.Trim())
                {
                    Growl.Info("请输入文本", "");
                    return;
                }
                Qusetion(questionText.Text);
            }
        }
		private void Qusetion(string text)
		{
            // A question sent while a reply is still streaming or being revealed is dropped
            // without notice.
            if (isWriting)
            {
                return;
            }
            if (UserInfo.GetSettingString("userid").Trim().Length == 0)
            {
                _mainWindow.ClickLogin(null, null);
                return;
            }
            GoCreation(text);
        }
        private async void GoCreation(string text)
        {
            JObject param = new JObject();
            // The trailing "1" marks the user's bubble; the empty assistant bubble added next is
            // the one Timer_Tick fills, since it is the last item.
            Messages.Add(new ChatMessage("/Assets/Images/1_icon3.png", "Transparent", text,"1"));
            Messages.Add(new ChatMessage("/Assets/Images/1_icon2.png", "#F5F5F5",""));
            ChangeMessage();
            //字块动画
            Loading.Visibility = Visibility.Visible;
            SendBtn.Visibility = Visibility.Collapsed;
            SendLoading.Visibility = Visibility.Visible;
            param.Add("content", text);
            //重置结果
            result = "";
            isResult = false;
            isWriting = true;
            currentIndex = 0;
            string results;
            try
            {
                results=await NewRequestApi.bdStream(param);
            }
            finally
            {
                // A reply that ends without the '|' terminator still has to release isWriting.
                if (!result.EndsWith("|"))
                {
                    // If chunks arrived, the marker is appended so the running timer can finish
                    // and clear isWriting itself; if none arrived, no timer runs, so the flag is
                    // cleared here and the assistant bubble stays empty.
                    if (isResult) result += "|";
                    else isWriting = false;
                }
            }
            Loading.Visibility = Visibility.Collapsed;
            SendBtn.Visibility = Visibility.Visible;
            SendLoading.Visibility = Visibility.Collapsed;
        }
        private void ReceiveChunk(string message)
        {
            // A chunk containing this marker text opens the VIP flow unless vipstatus is "1"; the
            // chunk is still appended to the reply.
            if(message.Contains("次数已用") && UserInfo.GetSettingString("vipstatus") != "1") 
            {
                _mainWindow.ClickVip(null, null);
            }
            result += message;
			Trace.WriteLine("222:"+ result);
            if (!isResult)
            {
                StartAnmiton();
                isResult = true;
            }
        }

        #region 流式动画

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
        private async void Timer_Tick(object? sender, EventArgs e)
        {
            if(result.Length == 0) return;
            if (currentIndex < result.Length)
            {
                // Each tick shows one more character: for result "Hi|" the ticks show "H", "Hi",
                // "Hi|", and the next tick, with currentIndex 3 equal to the length, takes the
                // branch below and leaves "Hi".
                Messages.LastOrDefault<ChatMessage>().Content = result.Substring(0, currentIndex+1);
                currentIndex++;
                ChangeMessage();
            }
            else if (result[result.Length-1] == '|')
            {
                // Reached only when all characters are shown and the terminator has arrived; if
                // the reveal catches up before that, ticks do nothing and the timer keeps running.
                // Every '|' in the text is removed, not only the last.
                Messages.LastOrDefault<ChatMessage>().Content = result.Replace("|", "");
                UserInfo.UpdateSettingString("aiDialoageRecord", JsonConvert.SerializeObject(Messages));
                timer.Stop();
                isResult = false;
                isWriting = false;
            }
                
        }
		#endregion
		private void ChangeMessage()
		{
            // Because this runs on every tick, the input box is kept empty during a reveal; the
            // scroll moves down one viewport height from the current offset rather than jumping to
            // the end.
            questionText.Text = "";
            textList.ItemsSource = Messages;
            int index = textList.Items.Count - 1; // 获取最后一个项的索引
            scrollViewer.ScrollToVerticalOffset(scrollViewer.ActualHeight + scrollViewer.VerticalOffset);//滚动到最底部
        }

		private void CopyText(object sender, MouseButtonEventArgs e)
		{
            if (!isWriting)
            {
                var filterDb = (sender as FrameworkElement).DataContext as ChatMessage;
                string text = filterDb.Content;
                System.Windows.Clipboard.SetDataObject(text);
                Growl.Success("复制成功", "");
            }
            else 
            {
                Growl.Info("创作中，请稍后", "");
            }
        }
        private void DeleteText(object sender, MouseButtonEventArgs e)
        {
            if (!isWriting)
            {
                var filterDb = (sender as FrameworkElement).DataContext as ChatMessage;
                string text = filterDb.Content;
                delete(text);
                Growl.Success("删除成功", "");
            }
            else
            {
                Growl.Info("创作中，请稍后", "");
            }
        }
        private void delete(string text)
        {
            // Removes the first message whose content equals the text together with the message
            // just before it. For [Q1, A1, Q2, A2], deleting A1 matches at i = 1, RemoveAt(0)
            // drops Q1, then A1 goes, leaving [Q2, A2], which is saved.
            for (int i= 0; i < Messages.Count;i++) 
            {
                var item = Messages[i];
                if (item.content.Equals(text)) 
                {
                    Messages.RemoveAt(i-1);
                    Messages.Remove(item);
                    ChangeMessage();
                    UserInfo.UpdateSettingString("aiDialoageRecord", JsonConvert.SerializeObject(Messages));
                    return;
                }
            }
        }
    }
}
