/*
 * Holds a keyword input box with a live character count, an output box whose copy button changes
 * colour with its content, and copy and clear actions. ClickInput turns the input's lines into one
 * comma-separated string and passes it to GoCreation. GoCreation builds a JSON parameter holding
 * that string in a "text" array with "num" set to 20, showing and then hiding the main window's
 * loading overlay around it.
 */
using daltelor.Api;
using daltelor.Common;
using daltelor.Models;
using HandyControl.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Reflection.Metadata;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Web;
using static System.Net.Mime.MediaTypeNames;
using System.ComponentModel.Design;
using Window = System.Windows.Window;

namespace daltelor.Views
{
    /// <summary>
    /// Keyword.xaml 的交互逻辑
    /// </summary>
    public partial class Keyword : Page
    {
        /// <summary>
        /// Found among the open windows when the page is created; GoCreation uses its loading
        /// overlay, and it is null if no MainWindow is open.
        /// </summary>
        MainWindow _mainWindow = System.Windows.Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
        public Keyword()
        {
            InitializeComponent();
        }
        private void InputTextChanged(object sender, TextChangedEventArgs e)
        {

            if ("" == inputText.Text)
            {
                textCount.Text = "0";
            }
            else
            {
                // Length counts UTF-16 code units, so a character outside the Basic Multilingual
                // Plane counts as 2.
                textCount.Text = inputText.Text.Length.ToString();
            }
        }
        private void OutputTextChanged(object sender, TextChangedEventArgs e)
        {
            // The copy button turns dark blue when there is output to copy and pale blue when the
            // output is empty.
            if (outputText.Text.Length > 0)
            {
                CopyBorder.Background = new
                    SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#FF1675FE"));
            }
            else
            {
                CopyBorder.Background = new
                    SolidColorBrush((System.Windows.Media.Color)ColorConverter.ConvertFromString("#FFB9D5FF"));
            }
        }

        private void ClickInput(object sender, RoutedEventArgs e)
        {
            // "\r\n" is replaced first so each Windows line ending becomes a single comma;
            // "a\r\nb\nc" becomes "a,b,c".
            var content = inputText.Text.Replace("\r\n", ",").Replace("\n", ",").Replace("\r", ",");

            GoCreation(content);
        }




        private async void GoCreation(string text)
        {
            JArray textArr = new JArray();
            textArr.Add(text);
            JObject param = new JObject();
            param.Add("text", textArr);
            param.Add("num", 20);
            _mainWindow._loading.Visibility = Visibility.Visible;
            _mainWindow._loading.TextBox.Text = "正在提取";

            _mainWindow._loading.Visibility = Visibility.Hidden;
        }


        private void ClickOutput(object sender, RoutedEventArgs e)
        {
            if (outputText.Text.Length > 0)
            {
                System.Windows.Clipboard.SetDataObject(outputText.Text);
                HandyControl.Controls.Growl.Info("转换结果已经复制");
            }
        }

        private void ClickClear(object sender, RoutedEventArgs e)
        {
            // Only Yes clears the text; No or closing the box leaves it unchanged.
            MessageBoxResult result = HandyControl.Controls.MessageBox.Show("是否清空文本", APP.AppName, MessageBoxButton.YesNo);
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
            textCount.Text = "0";
            inputText.Text = "";
        }
    }
}
