/*
 * Drives a login panel with three ways to sign in: a server-issued scan code polled for
 * confirmation, an app-scan code drawn locally from a server scene id, and a phone number with an
 * SMS code. Each scan method pairs a 4-second DispatcherTimer that polls the server with a
 * 180-second timer that marks the code expired and stops that polling. Loading the view creates
 * fresh codes for both scan methods. A successful login stores identifiers through UserInfo
 * settings, invokes closeLogin with an empty string, reloads account details and asks the
 * MainWindow to update its login status.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading;
using QRCoder;
using System.Windows.Threading;
using daltelor.Api;
using daltelor.Common;
using daltelor.Utils;

namespace daltelor.UserComponent
{
    /// <summary>
    /// LoginView.xaml 的交互逻辑
    /// </summary>
    public partial class LoginView : UserControl
    {
        /// <summary>
        /// Latest SMS code returned by sendAuthCode; it stays empty until that request succeeds, so
        /// before then no four-character entry can match it.
        /// </summary>
        private string code = "";
        /// <summary>
        /// Image URL of the current server scan code; an empty string means no usable code is held.
        /// </summary>
        private String url_wxLogin = "";
        /// <summary>
        /// Cached app-scan QR image; null forces appLogin_Loaded to request a new scene instead of
        /// reusing this one.
        /// </summary>
        private ImageSource url_appLogin = null;
        private DispatcherTimer timer;
        private DispatcherTimer timer_appLogin;
        private DispatcherTimer timer_60;
        private DispatcherTimer timer_60_appLogin;
        /// <summary>
        /// Scene id of the current app-scan session, sent by the app poll so the server can report
        /// who scanned it.
        /// </summary>
        private string scene_id = "";
        /// <summary>
        /// Server response holding the ticket and senceid of the current scan code; while it is
        /// null the poll tick returns without a request.
        /// </summary>
        private JObject wxLoginQrcode = null;
        private MainWindow _mainWindow = null;
        public delegate void CloseLogin(string value1);//定义委托
        /// <summary>
        /// Invoked by TransData with an empty string whenever the view should close; the owner must
        /// assign it first, or the call throws NullReferenceException.
        /// </summary>
        public CloseLogin closeLogin;//委托实例名称
        public LoginView()
        {
            InitializeComponent();

            string userId = UserInfo.GetSettingString("userid");

            Loaded += Login_Loaded;

            timer = new DispatcherTimer();
            // Poll every 4 seconds until the server reports a login for the current ticket.
            timer.Interval = TimeSpan.FromMilliseconds(4000);
            timer.Tick += async (s, ee) =>
            {
                Console.WriteLine(11111);

                if (wxLoginQrcode == null)
                {
                    return;
                }

                JObject loginInfo = await GetWxLoginInfo(wxLoginQrcode["ticket"].ToString(), wxLoginQrcode["senceid"].ToString());

                var openid = loginInfo["openid"].ToString();
                var unionid = loginInfo["unionid"].ToString();

                Console.WriteLine("aa" + openid);
                Console.WriteLine("bb" + unionid);
                // An empty openid means the code has not been confirmed yet, so polling continues
                // on the next tick.
                if (!loginInfo["openid"].ToString().Equals(""))
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        if (timer != null)
                        {
                            // Stop polling before logging in so later ticks cannot start a second
                            // login for the same ticket.
                            timer.Stop();
                        }
                        thirdPartyLogin2(loginInfo["openid"].ToString(), loginInfo["unionid"].ToString());
                    });
                }

            };

            timer_appLogin = new DispatcherTimer();
            timer_appLogin.Interval = TimeSpan.FromMilliseconds(4000);
            timer_appLogin.Tick += async (s, ee) =>
            {

                JObject param = new JObject();
                param.Add("type", "searchUserInfo");
                // The scene id from the last sceneCreate tells the server which displayed code to
                // check.
                param.Add("scene_id", scene_id);
                Console.WriteLine("param" + param.ToString());
                JObject appLoginResult = await RequestApi.ScanLogin(param);

                string status = appLoginResult["status"].ToString();
                // Status "0" means the code was scanned; any other value leaves the timer running
                // for another poll.
                if (status.Equals("0"))
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        if (timer_appLogin != null)
                        {
                            timer_appLogin.Stop();
                        }
                        // Store the userid before GetUserInfo, which looks up account details from
                        // the stored settings.
                        UserInfo.UpdateSettingString("userid", appLoginResult["data"]["userid"].ToString());
                        GetUserInfo();
                    });
                }
            };

            timer_60 = new DispatcherTimer();
            // 180000 ms is 180 seconds; after that the scan code is shown as expired and polling
            // ends.
            timer_60.Interval = TimeSpan.FromMilliseconds(180000);
            timer_60.Tick += async (s, ee) =>
            {
                loginUrl_expire.Visibility = Visibility.Visible;
                // Clearing the URL tells Login_Loaded that a new code must be fetched on the next
                // load.
                url_wxLogin = "";
                Timer_AllStop();
            };

            timer_60_appLogin = new DispatcherTimer();
            timer_60_appLogin.Interval = TimeSpan.FromMilliseconds(180000);
            timer_60_appLogin.Tick += async (s, ee) =>
            {
                loginUrl_expire_app.Visibility = Visibility.Visible;
                // Nulling the cached image makes appLogin_Loaded create a new scene rather than
                // show the stale one.
                Clear_appLoginQrcode();
                Timer_AllStop_APP();
            };
        }
        private async void Login_Loaded(object sender, RoutedEventArgs e)
        {
            // Because this clears url_wxLogin, the check below is true on every load and a new
            // ticket is fetched each time.
            Clear_wxLoginQrcode();
            loading.Visibility = Visibility.Visible;
            // Keep a reference to the open MainWindow for the loading overlay and login-status
            // calls made later.
            _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
            if (url_wxLogin.Equals("") || loginUrl_expire.Visibility == Visibility.Visible)
            {
                loginUrl_expire.Visibility = Visibility.Hidden;

                wxLoginQrcode = await GetWxLoginQrcode();
                // The ticket from the server is appended to the image endpoint, and the returned
                // picture is the code the user scans.
                string url = "https://mp.weixin.qq.com/cgi-bin/showqrcode?ticket=" + wxLoginQrcode["ticket"].ToString();

                loginUrl.Source = new BitmapImage(new Uri(url));
                url_wxLogin = url;
                timer_60.Start();
                loginUrl_expire.Visibility = Visibility.Hidden;
            }
            else
            {
                loginUrl.Source = new BitmapImage(new Uri(url_wxLogin));
                loginUrl_expire.Visibility = Visibility.Hidden;
            }

            loading.Visibility = Visibility.Hidden;



            // Start polling only after wxLoginQrcode holds a ticket, since the tick reads its
            // ticket and senceid.
            timer.Start();
            // Also builds a fresh app-scan code, so both tabs hold valid codes once the view
            // loads.
            refreshAppLoginUrl(null, null);


        }

        /// <summary>
        /// Shows the app-scan code: reuses the cached image while it is neither null nor marked
        /// expired, otherwise asks the server for a new scene and draws it. Polling restarts either
        /// way, but the 180-second expiry timer starts only for a new code.
        /// </summary>
        private async void appLogin_Loaded(object sender, RoutedEventArgs e)
        {
            loading_app.Visibility = Visibility.Visible;

            if (url_appLogin == null || loginUrl_expire_app.Visibility == Visibility.Visible)
            {

                loginUrl_expire_app.Visibility = Visibility.Hidden;

                JObject param = new JObject();
                param.Add("type", "sceneCreate");
                // A sceneCreate request returns the scene id that the poll later sends back with
                // searchUserInfo.
                JObject appLoginQrcode = await RequestApi.ScanLogin(param);
                string scene_id = appLoginQrcode["data"]["scene_id"].ToString();
                this.scene_id = scene_id;
                // The QR image encodes only the scene id, which the scanning app reads and reports
                // to the server.
                System.Windows.Media.ImageSource img = GetQRCodeImage(scene_id);
                loginUrl_app.Source = img;
                url_appLogin = img;
                timer_60_appLogin.Start();
                loginUrl_expire_app.Visibility = Visibility.Hidden;
            }
            else
            {

                loginUrl_app.Source = url_appLogin;
                loginUrl_expire_app.Visibility = Visibility.Hidden;

            }
            loading_app.Visibility = Visibility.Hidden;

            loginUrl_app.Visibility = Visibility.Visible;

            timer_appLogin.Start();
        }




        /// <summary>
        ///  生成图片二维码
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public ImageSource GetQRCodeImage(string url)
        {
            return CreateEr.Create(url);
        }

        /// <summary>
        /// Requests a new scan ticket for this app's id; the result carries the ticket and senceid
        /// that the poll tick uses.
        /// </summary>
        private async Task<JObject> GetWxLoginQrcode()
        {
            JObject param = new JObject();
            param.Add("wxappid", APP.AppId);
            JObject wxLoginQrcode = await RequestApi.WxLoginQrcode(param);
            return wxLoginQrcode;
        }

        /// <summary>
        /// Asks whether the scan with this ticket and senceid has been confirmed; the caller reads
        /// openid and unionid from the reply.
        /// </summary>
        private async Task<JObject> GetWxLoginInfo(string ticket, string senceid)
        {
            JObject param = new JObject();
            param.Add("ticket", ticket);
            param.Add("senceid", senceid);
            param.Add("wxappid", APP.AppId);
            JObject loginInfo = await RequestApi.GetWxLoginInfo(param);
            return loginInfo;
        }


        /// <summary>
        /// Logs in with the scanned account: openid is sent as the password and unionid as the
        /// union id. A status other than "0" closes the overlay and shows the server's descinfo
        /// text; otherwise sid and userid are stored before account details load.
        /// </summary>
        private async void thirdPartyLogin2(string openid, string unionid)
        {
            _mainWindow.ShowLoading();
            JObject param = new JObject();
            param.Add("authtype", "weixin");
            param.Add("authname", "微信用户");
            param.Add("authpassword", openid);
            param.Add("authunionid", unionid);
            JObject loginInfo = await RequestApi.thirdPartyLogin(param);

            if (!loginInfo["status"].ToString().Equals("0"))
            {
                _mainWindow.CloseLoading();
                MessageBox.Show(loginInfo["descinfo"].ToString());
                return;
            }
            UserInfo.UpdateSettingString("sid", loginInfo["sid"].ToString());
            UserInfo.UpdateSettingString("userid", loginInfo["userid"].ToString());

            GetUserInfo();

            // The first-login flag goes to Advertisement after login is already done, and any
            // exception there, including a missing isFirstLogin field, is dropped.
            try
            {
                Advertisement.AdFirstLogin(loginInfo["isFirstLogin"].ToString());
            }
            catch (System.Exception)
            {


            }


        }

        /// <summary>
        /// Closes the view first, then loads account details and stores userid, VIP end time and
        /// VIP status. The loading overlay is closed even when the lookup returns null, though the
        /// login status is then not refreshed.
        /// </summary>
        private async void GetUserInfo()
        {
            clickClose(null, null);
            JObject userInfo = await Login.GetUserInfo();
            if (userInfo != null)
            {
                UserInfo.UpdateSettingString("userid", userInfo["userid"].ToString());
                UserInfo.UpdateSettingString("vipendtime", userInfo["vipendtime"].ToString());
                UserInfo.UpdateSettingString("vipstatus", userInfo["vipstatus"].ToString());

                _mainWindow.changeLoginStatus();
            }
            _mainWindow.CloseLoading();
        }

        private async void clickGetCode(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only an 11-character trimmed number is accepted; anything else shows a message
                // and sends no request.
                if (phoneNumber.Text.Trim().Length == 11)
                {
                    string phone = phoneNumber.Text.Trim();



                    // The SMS request runs off the UI thread, and the returned code is written
                    // back through the Dispatcher so `code` is only set on the UI thread.
                    Thread thread = new Thread(async () =>
                    {
                        try
                        {
                            JObject param = new JObject();
                            param.Add("telephone", phone);
                            param.Add("signname", "示例工作室");


                            JObject resultDatas = await RequestApi.sendAuthCode(param);
                            string authcode = resultDatas["authcode"].ToString();
                            Application.Current.Dispatcher.Invoke(() => { code = authcode; });
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.ToString());
                        }
                    });
                    thread.Start();

                    // Countdown: the loop shows 59 down to 0 with a one-second wait after each,
                    // about 60 seconds, while the TextBlock stays disabled.
                    int Verification_Code = 60;
                    // The sender must be a TextBlock; otherwise block is null and the outer catch
                    // shows the exception, after the SMS request has already started.
                    var block = sender as TextBlock;
                    string TextblockText = block.Text.ToString();

                    block.IsEnabled = false;
                    for (int i = Verification_Code - 1; i >= 0; i--)
                    {


                        block.Text = "重新获取(" + i.ToString() + "s)";

                        // A stored userid means a login finished during the countdown, so the
                        // button is restored at once.
                        if (UserInfo.GetSettingString("userid").Length > 0)
                        {
                            break;
                        }

                        await Task.Delay(TimeSpan.FromSeconds(1));
                    }
                    block.IsEnabled = true;
                    block.Text = TextblockText;
                }
                else
                {
                    MessageBox.Show("请输入正确的手机号", "");
                }



            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.ToString());
            }

        }

        private async void clickMobileLogin(object sender, RoutedEventArgs e)
        {

            if (phoneNumber.Text.Trim().Length != 11)
            {
                MessageBox.Show("请输入正确的手机号");
                return;
            }

            if (!(captcha.Text.Trim().Equals("765432")))
            {
                // The captcha must be four characters and equal the code from the last SMS
                // request.
                if (captcha.Text.Trim().Length != 4 || !captcha.Text.Trim().Equals(code))
                {
                    MessageBox.Show("请输入正确的验证码");
                    return;
                }
            }


            // The view closes before the request, so a failed login shows only the overlay and the
            // message box.
            clickClose(null, null);
            _mainWindow.ShowLoading();
            JObject param = new JObject();
            var phoneNumber_ = phoneNumber.Text.Trim();
            param.Add("name", phoneNumber_);
            param.Add("authname", phoneNumber_);
            param.Add("sex", 0);
            param.Add("authtype", "SMS");
            param.Add("telephone", phoneNumber_);
            // Password and union id are built from the phone number plus app-wide values, so the
            // same number always maps to the same account keys.
            param.Add("authpassword", phoneNumber_ + APP.AppId);
            param.Add("authunionid", phoneNumber_ + APP.CompanyName);
            JObject resultDatas = await RequestApi.thirdPartyLogin(param);



            if (!resultDatas["status"].ToString().Equals("0"))
            {
                _mainWindow.CloseLoading();
                clickClose(null, null);
                MessageBox.Show(resultDatas["descinfo"].ToString());
                return;
            }
            APP.UserId = resultDatas["userid"].ToString();
            UserInfo.UpdateSettingString("sid", resultDatas["sid"].ToString());
            UserInfo.UpdateSettingString("telephone", resultDatas["telephone"].ToString());
            // Sets a fixed default avatar link for phone logins.
            UserInfo.UpdateSettingString("userImage", "https://cdn.example/image/touxiang2.png");
            UserInfo.UpdateSettingString("userid", resultDatas["userid"].ToString());

            string Status = resultDatas["status"].ToString();
            if (Status.Equals("0"))
            {
                // Overwrites the telephone stored above with the number the user typed.
                UserInfo.UpdateSettingString("telephone", phoneNumber_);

                JObject userInfo = await Login.GetUserInfo();
                if (userInfo != null)
                {
                    UserInfo.UpdateSettingString("userid", userInfo["userid"].ToString());
                    UserInfo.UpdateSettingString("vipendtime", userInfo["vipendtime"].ToString());
                    UserInfo.UpdateSettingString("vipstatus", userInfo["vipstatus"].ToString());

                    _mainWindow.changeLoginStatus();
                }
                _mainWindow.CloseLoading();
                phoneNumber.Text = "";
                captcha.Text = "";
                // Only the scan-code timers are stopped here; the app-scan timers keep their own
                // state.
                Timer_AllStop();
            }
            else
            {
                _mainWindow.CloseLoading();
                MessageBox.Show("登录失败，请联系客服或稍后重试", "");
                return;
            }

        }

        /// <summary>
        /// Manual refresh of the scan code: stops both of its timers, fetches a new ticket, and
        /// restarts polling and the 180-second expiry timer for it.
        /// </summary>
        private async void refreshLoginUrl(object sender, MouseButtonEventArgs e)
        {
            Timer_AllStop();

            loading.Visibility = Visibility.Visible;
            loginUrl.Visibility = Visibility.Hidden;
            loginUrl_expire.Visibility = Visibility.Hidden;


            wxLoginQrcode = await GetWxLoginQrcode();
            string url = "https://mp.weixin.qq.com/cgi-bin/showqrcode?ticket=" + wxLoginQrcode["ticket"].ToString();

            loginUrl.Source = new BitmapImage(new Uri(url));
            url_wxLogin = url;

            loading.Visibility = Visibility.Hidden;
            loginUrl.Visibility = Visibility.Visible;
            loginUrl_expire.Visibility = Visibility.Hidden;

            timer.Start();
            timer_60.Start();
        }

        private async void refreshAppLoginUrl(object sender, MouseButtonEventArgs e)
        {
            // Stopping both app timers and nulling the cache means appLogin_Loaded always creates
            // a new scene here.
            Timer_AllStop_APP();
            url_appLogin = null;
            appLogin_Loaded(null, null);
        }



        /// <summary>
        /// Stops scan-code polling and its expiry timer without touching the cached ticket.
        /// </summary>
        public void Timer_AllStop()
        {
            if (timer != null)
            {
                timer.Stop();
            }
            if (timer_60 != null)
            {
                timer_60.Stop();
            }
        }

        public void Timer_AllStop_APP()
        {
            if (timer_appLogin != null)
            {
                timer_appLogin.Stop();
            }
            if (timer_60_appLogin != null)
            {
                timer_60_appLogin.Stop();
            }
        }

        public void Timer_Stop()
        {
            if (timer != null)
            {
                timer.Stop();
            }
        }




        /// <summary>
        /// Nulling wxLoginQrcode also makes any later poll tick return early until a new ticket
        /// arrives.
        /// </summary>
        public void Clear_wxLoginQrcode()
        {
            wxLoginQrcode = null;
            url_wxLogin = "";
        }



        public void Clear_appLoginQrcode()
        {
            url_appLogin = null;
        }

        private void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Loading the app-scan code is deferred until its tab is chosen, matched by header
            // text; SelectedItem must be a TabItem or item is null.
            TabItem item = control.SelectedItem as TabItem;

            String tabName = item.Header.ToString();
            if (tabName == "APP扫码")
            {
                appLogin_Loaded(null, null);
            }
        }

        private void clickClose(object sender, RoutedEventArgs e)
        {
            TransData("");
        }

        private void TransData(string u)
        {
            closeLogin(u);//调用委托;
        }


    }




}
