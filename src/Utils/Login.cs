/*
 * Runs the WeChat sign-in and the refresh of the signed-in user's data, updating the main window
 * as results arrive. GetOpenid trades an OAuth code for a token, getUserName fetches the profile,
 * and ThirdLogin registers it with the app's server and stores sid and userid. Then
 * Advertisement.AdFirstLogin calls GetUserInfo, which refreshes VIP data and coins before GetToken
 * and GetTime fetch a painting token and the remaining free uses. State is shared through UserInfo
 * settings, Common.APP fields and the static mainWindow; most methods are async void, so callers
 * cannot await them or catch their exceptions.
 */
using daltelor.Api;
using HandyControl.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace daltelor.Utils
{
    class Login
    {
        /// <summary>
        /// Looked up once, when the class's statics initialize, as the first open MainWindow; if
        /// none is open then, it stays null.
        /// </summary>
        static MainWindow mainWindow = (MainWindow)Application.Current.Windows.Cast<System.Windows.Window>().FirstOrDefault(window => window is MainWindow);

        public static async void GetOpenid(string code)
        {
            HttpClient client = new HttpClient();
            mainWindow._loading.Visibility = Visibility.Visible;
            mainWindow._loading.TextBox.Text = "正在登录";
            // Trades the one-time authorization code for an access token and an openid.
            string url =
      "https://api.weixin.qq.com/sns/oauth2/access_token?appid=" + Common.APP.WXAppId + "&secret=" + Common.APP.WXAppKey + "&code=" + code + "&grant_type=authorization_code";
            HttpResponseMessage response = await client.GetAsync(url);
            string result = response.Content.ReadAsStringAsync().Result;
            JObject resultDatas = JObject.Parse(result);
            JToken access_token = resultDatas["access_token"];
            // A reply without access_token, such as an error reply, ends the login and hides the
            // overlay.
            if (access_token is null)
            {
                Growl.Info("登录失败，请联系客服或稍后重试");
                mainWindow._loading.Visibility = Visibility.Collapsed;
                return;
            }
            else
            {
                getUserName(resultDatas["openid"]?.ToString(), resultDatas["access_token"].ToString());
            }
        }

        /// <summary>
        /// Fetches the profile JSON with the token and openid and hands the raw text to ThirdLogin.
        /// </summary>
        private static async void getUserName(string openid, string access_token)
        {
            HttpClient client = new HttpClient();
            string url = "https://api.weixin.qq.com/sns/userinfo?access_token=" + access_token + "&openid=" + openid;
            HttpResponseMessage response = await client.GetAsync(url);
            string result = response.Content.ReadAsStringAsync().Result;
            ThirdLogin(result);
        }

        /// <summary>
        /// Expects nickname, headimgurl, sex, city, province, unionid and country all to be
        /// present; a missing one is null, and ToString on it throws.
        /// </summary>
        public async static void ThirdLogin(string result)
        {
            JObject resultDatas = JObject.Parse(result);
            UserInfo.UpdateSettingString("userName", resultDatas["nickname"].ToString());
            UserInfo.UpdateSettingString("userImage", resultDatas["headimgurl"].ToString());
            JObject param = new JObject();
            param.Add("name", resultDatas["nickname"].ToString());
            param.Add("photo", resultDatas["headimgurl"].ToString());
            param.Add("sex", resultDatas["sex"].ToString());
            param.Add("authtype", "weixin");
            param.Add("city", resultDatas["city"].ToString());
            param.Add("province", resultDatas["province"].ToString());
            param.Add("authunionid", resultDatas["unionid"].ToString());
            param.Add("area", resultDatas["country"].ToString());
            param.Add("authpassword", resultDatas["unionid"].ToString());
            param.Add("authname", resultDatas["nickname"].ToString());
            JObject resultJson = await RequestApi.thirdPartyLogin(param);
            // Any status other than "0" shows the server's descinfo and stops before sid or userid
            // is stored.
            if (resultJson["status"].ToString() != "0")
            {
                System.Windows.MessageBox.Show(resultJson["descinfo"].ToString());
                return;
            }

            Common.APP.UserId = resultJson["userid"].ToString();
            UserInfo.UpdateSettingString("sid", resultJson["sid"].ToString());
            UserInfo.UpdateSettingString("userid", resultJson["userid"].ToString());
            // AdFirstLogin goes on to call GetUserInfo, which continues the chain.
            Advertisement.AdFirstLogin(resultJson["isFirstLogin"].ToString());
            
        }

        /// <summary>
        /// Refreshes only when a userid is stored and otherwise returns null; the old vipendtime is
        /// read first so AdVipPay can tell whether this refresh changed it.
        /// </summary>
        public static async Task<JObject> GetUserInfo()
        {
       
            if (UserInfo.GetSettingString("userid").Length > 0)
            {
                string vipendtime_old = UserInfo.GetSettingString("vipendtime");
                JObject resultDatas = await NewRequestApi.GetUserRight(new JObject());
                // If GetUserRight returns null, the settings keep their old values, the overlay is
                // still hidden, and AdVipPay sees an unchanged vipendtime and sends nothing.
                if (resultDatas != null)
                {
                    UserInfo.UpdateSettingString("userid", resultDatas["userid"].ToString());
                    UserInfo.UpdateSettingString("vipendtime", resultDatas["vipendtime"].ToString());
                    UserInfo.UpdateSettingString("vipstatus", resultDatas["vipstatus"].ToString());
                    Common.APP.Coins = resultDatas["coins"].ToString();
                    GetToken();
                    mainWindow.changeLoginStatus();
                }
                mainWindow._loading.Visibility = Visibility.Collapsed;
                Advertisement.AdVipPay(vipendtime_old);
                return resultDatas;
            }

            return null;

        }

        public static async void GetToken()
        {
            // Runs only for a non-blank userid, and GetTime is called only after a token has been
            // stored.
            if (UserInfo.GetSettingString("userid").Trim().Length != 0)
            {
                JObject result = await RequestApi.GetPaintToken(null);
                if (result["access_token"] != null)
                {
                    Common.APP.PaintingToken = result["access_token"].ToString();
                    GetTime();
                }

            }
        }

        public async static void GetTime()
        {
            JObject result = await RequestApi.GetFreeTimes(null);
            if (result != null)
            {
                // Only code "200" updates PaintingNum from data.results and lets the window
                // refresh its display.
                if (result["code"].ToString() == "200")
                {
                    JObject data = (JObject)result["data"];
                    Common.APP.PaintingNum = data["results"].ToString();
                    mainWindow.GetTimeAfter();
                }

            }
        }

        /// <summary>
        /// Reports one use of the given type through aiLimit; status "0" starts a full GetUserInfo
        /// refresh, and any other status or a null reply shows a warning.
        /// </summary>
        public async static void Reduce(string type)
        {
            JObject param = new JObject();
            param.Add("type", type);

            JObject resultDatas = await RequestApi.aiLimit(param);

            if (resultDatas != null)
            {
                string Status = resultDatas["status"].ToString();
                if (Status.Equals("0"))
                {
                    GetUserInfo();
                }
                else
                {

                    Growl.Warning("---");

                }

            }
            else
            {
                Growl.Warning("+++");
            }

        }

        /// <summary>
        /// Uses reflection to reach the control's private _axIWebBrowser2 field, its ActiveX
        /// browser, and sets that object's Silent property to Hide, which suppresses script error
        /// dialogs when true.
        /// </summary>
        public static void SuppressScriptErrors(System.Windows.Controls.WebBrowser wb, bool Hide)
        {
            System.Reflection.FieldInfo fiComWebBrowser = typeof(System.Windows.Controls.WebBrowser).GetField("_axIWebBrowser2", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            // When the field is absent or not yet set, the method returns without changing
            // anything.
            if (fiComWebBrowser == null) return;
            object objComWebBrowser = fiComWebBrowser.GetValue(wb);
            if (objComWebBrowser == null) return;
            objComWebBrowser.GetType().InvokeMember("Silent", System.Reflection.BindingFlags.SetProperty, null, objComWebBrowser, new object[] { Hide });
        }

    }

  


}
