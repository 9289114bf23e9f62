/*
 * Runs a multi-turn AI chat seeded by an AssistantModel, sending the whole conversation with each
 * question. array holds role/content turns. Send seeds it with the model's firstAsk as a user turn
 * and a fixed assistant reply. Each StratQuestion adds the new user turn, posts array as a JSON
 * string to NewRequestApi.bdStreamNew, and after the await stores the reply as an assistant turn.
 * Chunks arrive through NewRequest.MyEvent14013 into ReceiveChunk and are typed out by a 15 ms
 * timer as in AiQuiz, with isResult doubling as the busy flag. The event subscription and the
 * timer follow the page's Loaded and Unloaded events.
 */
using HandyControl.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using daltelor.Api;
using daltelor.Common;
using daltelor.Models;
using daltelor.Utils;
using daltelor.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Security.Policy;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using TextBox = HandyControl.Controls.TextBox;
using Window = System.Windows.Window;

namespace daltelor.Views
{
    public partial class AiQuizCon : Page
    {
        private AssistantModel assistantModel;
        public ObservableCollection<ChatMessage> Messages { get; set; } = new ObservableCollection<ChatMessage>();
        private DispatcherTimer timer;
        /// <summary>
        /// Conversation history sent to the server, as objects with content and role fields.
        /// </summary>
        private JArray array = new JArray();
        private string result = "";
        private bool isResult=false;
        private MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        private int currentIndex = 0;
        public AiQuizCon(AssistantModel model)
        {
            InitializeComponent();
            assistantModel = model;
            NewRequest.MyEvent14013 += ReceiveChunk;
            Loaded += (s, e) =>
            {
                // Removing before adding keeps exactly one subscription, even though the
                // constructor already subscribed and the page may load more than once; a reveal
                // paused by Unloaded resumes here.
                NewRequest.MyEvent14013 -= ReceiveChunk;
                NewRequest.MyEvent14013 += ReceiveChunk;
                if (isResult) timer?.Start();
            };
            Unloaded += (s, e) =>
            {
                NewRequest.MyEvent14013 -= ReceiveChunk;
                timer?.Stop();
            };
            Send();
        }
		private async void Send()
		{
            JObject content1 = new JObject();
            content1.Add("content", assistantModel.firstAsk);
            content1.Add("role", "user");
            array.Add(content1);
            Messages.Add(new ChatMessage("/Assets/Images/1_icon3.png", "Transparent", assistantModel.firstAsk, "1"));
            ChangeMessage();
            Loading.Visibility = Visibility.Visible;
            SendBtn.Visibility = Visibility.Collapsed;
            SendLoading.Visibility = Visibility.Visible;
            JObject content = new JObject();
            content.Add("content", "好的，请开始您的提问");
            content.Add("role", "assistant");
            array.Add(content);
			// The fixed reply is already in array; on screen it appears only after a 2-second
			// pause with the loading indicators shown.
			await Task.Delay(2000);
			Loading.Visibility = Visibility.Collapsed;
			SendBtn.Visibility = Visibility.Visible;
			SendLoading.Visibility = Visibility.Collapsed;
			Messages.Add(new ChatMessage("/Assets/Images/1_icon2.png", "#F5F5F5", "好的，请开始您的提问"));
			ChangeMessage();
        }
		private void MyTextBox_KeyDown(object sender, KeyEventArgs e)
		{
            //如果按回车
            if (e.Key == Key.Enter)
            {
                ClickSend(null, null);
            }
        }
		private void ClickSend(object sender, MouseButtonEventArgs e)
		{
            // Sending is refused while the request is pending or while a reply is still being
            // revealed, since isResult clears only when the reveal reaches a trailing '|'.
            if (SendLoading.Visibility == Visibility.Visible || isResult)
            {
                return;
            }
            if ("" == questionText.Text.Trim())
            {
                Growl.Info("请输入提问", "");
                return;
            }
			StratQuestion();
        }
        private async void StratQuestion()
		{
            JObject content = new JObject();
            content.Add("content", questionText.Text);
            content.Add("role", "user");
            array.Add(content);
            JObject param = new JObject();
            Messages.Add(new ChatMessage("/Assets/Images/1_icon3.png", "Transparent", questionText.Text, "1"));
            Messages.Add(new ChatMessage("/Assets/Images/1_icon2.png", "#F5F5F5", ""));
            ChangeMessage();
            Loading.Visibility = Visibility.Visible;
            SendBtn.Visibility = Visibility.Collapsed;
            SendLoading.Visibility = Visibility.Visible;
			//重置结果
			result = "";
            // The server receives the entire history, including this question, as one JSON string.
            param.Add("content", array.ToString());
			isResult = false;
			currentIndex = 0;
			string results = await NewRequestApi.bdStreamNew(param);
			Loading.Visibility = Visibility.Collapsed;
			SendBtn.Visibility = Visibility.Visible;
			SendLoading.Visibility = Visibility.Collapsed;
			if (results != null) 
            { 
               // The stored turn is built from the streamed text in result, not from the returned
               // value: only the part before the first '。' is kept, so "A。B。|" stores "A", and
               // text without '。' is stored whole.
               string[] parts=result.Split("。");
                JObject content2 = new JObject();
                content2.Add("content", parts[0]);
				content2.Add("role", "assistant");
                // The size check measures the history before this reply is added and drops only
                // the oldest entry, so an oversized history shrinks one entry per answer.
                if (array.ToString().Length > 2000) 
                {
                    array.RemoveAt(0);
                }
				array.Add(content2);
			}
            else 
            {
                Growl.Warning("服务器超时，请联系客服或稍后重试", "");
            }
        }
        private void ReceiveChunk(string message)
        {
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
			if (result.Length == 0) return;
			if (currentIndex < result.Length)
			{
				Messages.LastOrDefault<ChatMessage>().Content = result.Substring(0, currentIndex + 1);
				currentIndex++;
				ChangeMessage();
			}
			else if (result[result.Length - 1] == '|')
            {
                Trace.WriteLine("55555555");
                Messages.LastOrDefault<ChatMessage>().Content = result.Replace("|", "");
                timer.Stop();
				isResult = false;
			}
        }
		#endregion
		/// <summary>
		/// Selects the last item and scrolls it into view; each caller adds a message first, so the
		/// list is not empty here.
		/// </summary>
		private void ChangeMessage()
        {
            questionText.Text = "";
            textList.ItemsSource = Messages;
            int index = textList.Items.Count - 1; // 获取最后一个项的索引
            textList.SelectedIndex = index; // 设置 SelectedIndex 为最后一个项的索引
            object lastItem = textList.Items.GetItemAt(index); // 获取最后一个项
            textList.ScrollIntoView(lastItem); // 滚动到最后一个项
        }

		/// <summary>
		/// Calls the main window's checkedMenu4 handler only when no reply is being revealed.
		/// </summary>
		private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
            if (!isResult)
            {
                _mainWindow.checkedMenu4(null, null);
			}
			else
			{
				Growl.Warning("对话进行中，请稍后再试", "");
			}

		}
	}
}
