/*
 * Handles a text-input page: it keeps a character count of the input, starts StratWyc only for
 * non-empty input from a logged-in user, copies the output text to the clipboard, clears the input
 * after confirmation, and recolours the copy button by whether output exists.
 */
using HandyControl.Controls;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using daltelor.Api;
using daltelor.Views;
using daltelor.Common;
using daltelor.Utils;
using Snowplow.Tracker;
using System;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Web;
using System.Windows.Threading;
using static NPOI.HSSF.Util.HSSFColor;
using Image = System.Windows.Controls.Image;
using TextBox = HandyControl.Controls.TextBox;
using Window = System.Windows.Window;
using daltelor.ViewModels;

namespace daltelor.Views
{
    public partial class AiWrite : Page
    {
        private MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
      
        public AiWrite()
        {
            InitializeComponent();
        }

      private  void InputTextChanged(object sender, TextChangedEventArgs e)
        {
            if (""==inputText.Text)
            {
                textCount.Text = "0";
            }
            else 
            {
                // Counts UTF-16 characters, so a character outside the Basic Multilingual Plane
                // counts as two.
                textCount.Text = inputText.Text.Length.ToString();
            }
        }

		private void ClickInput(object sender, RoutedEventArgs e)
		{
            // Checks run in order: empty input shows a notice, an empty user id opens login, and
            // only then does the work start; whitespace-only input is not rejected here.
            if ("" == inputText.Text)
            {
                Growl.Info("请输入文本", "");
            }
            else if (UserInfo.GetSettingString("userid").Trim().Length == 0)
            {
                _mainWindow.ClickLogin(null,null);
            }
            else 
            {
                StratWyc();
            }
            
        }
		private async void StratWyc()
		{
		}

        //复制转换结果
        private void ClickOutput(object sender, RoutedEventArgs e)
        {
            // Copying is skipped without notice when there is no output.
            if(outputText.Text.Length > 0)
            {
                System.Windows.Clipboard.SetDataObject(outputText.Text);
                Growl.Info("转换结果已经复制", "");
            }
        }

        private void ClickClear(object sender, RoutedEventArgs e)
        {
            // Only a Yes answer clears, and only the input and its count; the output text is left
            // as it is.
            var result = HandyControl.Controls.MessageBox.Show("是否清空文本", APP.AppName, System.Windows.MessageBoxButton.YesNo);
            switch (result)
            {
                case System.Windows.MessageBoxResult.Yes:
                    ClearText();
                    break;
                case System.Windows.MessageBoxResult.No:
                    break;
            }
        }
        private void ClearText() 
        {
            textCount.Text = "0";
            inputText.Text = "";
        }

		private void OutputTextChanged(object sender, TextChangedEventArgs e)
		{
          if (outputText.Text.Length > 0)
          {
                // Non-empty output gives the copy button the stronger blue, empty output the pale
                // one.
                CopyBorder.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF1675FE"));
          }
            else 
            {
                CopyBorder.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFB9D5FF"));
            }
        }
	}
}
