/*
 * Shows the WeChat QR-connect login page in a browser hosted in this window, with script errors
 * suppressed after each navigation. After each page load it reads the "code" query value from the
 * current address. When that value is non-empty, it closes the window and passes the code to
 * Utils.Login.GetOpenid.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace daltelor.UserComponent
{
	public partial class WxLogin : Window
	{
		public WxLogin()
		{
			InitializeComponent();
			WebBrowserOverlay overlay = new WebBrowserOverlay(BdBrowser);
			WebBrowser wb = overlay.WebBrowser;
			string url = "https://open.weixin.qq.com/connect/qrconnect?appid=" + Common.APP.WXAppId + "&redirect_uri=http%3a%2f%2f" + Common.APP.WXLoginUrl + "&response_type=code&scope=snsapi_login&state=123456#wechat_redirect";
			wb.Navigate(new Uri(url));
			wb.Navigated += (s, e) =>
			{
				Utils.Login.SuppressScriptErrors(wb, true);
			};
			wb.LoadCompleted += (sender, args) =>
			{
				string source = wb.Source.ToString();
				string code = Utils.Tools.GetQueryString("code", source);
				if (code != string.Empty)
				{
					Close();
					Utils.Login.GetOpenid(code);
				}
			};
		}
	}
}
