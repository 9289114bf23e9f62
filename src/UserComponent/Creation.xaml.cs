/*
 * Opens a window whose browser control, wrapped by a WebBrowserOverlay, shows a fixed web app with
 * the given url appended after '#', so the value selects a client-side route. Script errors are
 * suppressed after every navigation.
 */
using daltelor.Utils;
using System;
using System.Security.Policy;
using System.Windows;
using Application = System.Windows.Application;
using Uri = System.Uri;

namespace daltelor.UserComponent
{
    /// <summary>
    /// Creation.xaml 的交互逻辑
    /// </summary>
    public partial class Creation : Window
    {
        public Creation(string url)
        {
            InitializeComponent();

            var overlay = new WebBrowserOverlay(BdBrowser);
            System.Windows.Controls.WebBrowser webBrowser = overlay.WebBrowser;

         
          
            string htmlUrl = $"https://www.writing-studio.example/app/index.html#" + url;
      

            // 加载网页
            webBrowser.Navigate(new Uri(htmlUrl));


            webBrowser.Navigated += (s, e) => Login.SuppressScriptErrors(webBrowser, true); ;


            webBrowser.LoadCompleted += (sender, args) =>
            {

                string? currentUrl = webBrowser.Source.ToString();



            };


        }


    }
}
