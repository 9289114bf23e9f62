/*
 * Runs the application's startup sequence. It first fills the shared Common.APP settings for the
 * build's AppId and derives a machine id, then deletes a leftover ".old" file and reads remote
 * control flags that can prompt an update, records the external IP, loads coupon data and finally
 * loads ads. GetMachineId must run first because GetControl builds its file path from the AppName
 * that GetMachineId sets. GetControl and GetCoupon are async void, so each runs up to its first
 * await and returns, and the rest of their work finishes later on the UI thread. Uncaught
 * dispatcher exceptions are logged and marked handled rather than ending the process.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using Newtonsoft.Json.Linq;

namespace daltelor
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The order matters: brand settings and the machine id are set synchronously before any
        /// request starts, while the awaited requests complete after this method has returned.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            string dir = Environment.CurrentDirectory;
            ////////获取机器码
            GetMachineId();
            ///////获取玩法控制  修改版本
            GetControl();
            ////////统计IP地址
            GetIpAddress();
            ///////获取优惠活动信息
            GetCoupon();
            base.OnStartup(e);
            // Subscribed after the async calls start, but their continuations are queued on the
            // dispatcher and run after this method, so exceptions raised there still reach this
            // handler.
            base.DispatcherUnhandledException += App_DispatcherUnhandledException;
            /////加载广告
            Utils.Advertisement.GetAdCode();
        }
        private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                // Marking the exception handled keeps the application running after the error is
                // logged.
                e.Handled = true;
                // Without an inner exception the outer exception's source, message and stack are
                // logged; otherwise the inner exception's details are logged along with the outer
                // message.
                if (e.Exception.InnerException == null)
                {
                    Utils.Log.log("（1）" + "发生了一个错误！请联系客服！" + Environment.NewLine +
                        "（2）" + "错误源：" + (e.Exception.Source + Environment.NewLine)
                        + "（3）" + "详细信息：" + (e.Exception.Message + Environment.NewLine)
                        + "（4）" + "报错区域：" + e.Exception.StackTrace);
                }
                else
                {
                    Utils.Log.log("（1）" + "发生了一个错误！请联系开发人员！" + Environment.NewLine +
                        "（2）" + "错误源：" + (e.Exception.InnerException.Source + Environment.NewLine)
                        + "（3）" + "错误信息：" + (e.Exception.Message + Environment.NewLine)
                        + "（4）" + "详细信息：" + (e.Exception.InnerException.Message + Environment.NewLine)
                        + "（5）" + "报错区域：" + e.Exception.InnerException.StackTrace);
                }
            }
            catch (Exception ex)
            {
                // Reached only if building or writing the log above throws; this message is
                // formatted from that new exception's inner exception.
                Utils.Log.log("（1）" + "发生了严重异常！请联系开发人员！" + Environment.NewLine +
                    "（2）" + "错误源：" + (ex.InnerException.Source + Environment.NewLine)
                    + "（3）" + "错误信息：" + (ex.Message + Environment.NewLine)
                    + "（4）" + "详细信息：" + (ex.InnerException.Message + Environment.NewLine)
                    + "（5）" + "报错区域：" + ex.InnerException.StackTrace);
            }
        }
        private async void GetCoupon()
        {
            var data = await Api.RequestApi.GetCouponInfo(null); //获取当前优惠金额
            if (data != null)
            {
                // Only the first entry of the "coupo" array is read; its price becomes
                // Common.APP.Coupon and its id becomes Common.APP.Couponid.
                Newtonsoft.Json.Linq.JArray coupo = (Newtonsoft.Json.Linq.JArray)data["coupo"];
                if (coupo != null)
                {
                    // The price is read as text and converted with Utils.Tools.GetInt, so a value
                    // such as "20" is stored as the integer 20.
                    string coupon = (coupo[0]["price"]).ToString();
                    Common.APP.Coupon = Utils.Tools.GetInt(coupon);
                    Common.APP.Couponid = (coupo[0]["id"]).ToString();
                }
            }
        }
        private void GetIpAddress()
        {
            try
            {
                WebClient webClient = new WebClient();
                // The response body is taken as the address text and saved under the "ExternalIp"
                // setting; any failure leaves that setting unchanged and startup continues.
                string ip = webClient.DownloadString("http://api.ipify.org");
                Utils.UserInfo.UpdateSettingString("ExternalIp", ip);
            }
            catch (Exception)
            {
            }
        }
        private async void GetControl()
        {
            string dir = Directory.GetCurrentDirectory();
            // The brand's leftover ".old" file from the last update is removed before the control
            // flags are fetched.
            string filePath = Path.Combine(dir, Common.APP.AppName + ".old");
            // The name depends on AppName, so each brand looks only for its own leftover file.
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
            JObject GrayControl = await Api.RequestApi.GrayControl(null);
            if (GrayControl != null)
            {
                // The version and record settings are applied only when the response's status is
                // "0".
                if (GrayControl["status"].ToString().Equals("0"))
                {
                    if (GrayControl["TxRecordKey"] != null)
                    {
                        Common.APP.TxRecordKey = (GrayControl["TxRecordKey"]).ToString();
                    }
                    if (GrayControl["TxRecordID"] != null)
                    {
                        Common.APP.TxRecordID = (GrayControl["TxRecordID"]).ToString();
                    }
                    // Picks the first open window that is a MainWindow; the update prompts below
                    // are called on it.
                    MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
                    if (GrayControl["newversioncode"] != null)
                    {
                        string newversioncode = (GrayControl["newversioncode"]).ToString();
                        // newversioncode is split on '|', with the version before the bar and the
                        // mandatory flag after it, for example "1.6.0|1".
                        string version = newversioncode.Split('|')[0];
                        string mandatory = newversioncode.Split('|')[1];
                        // Dots are removed and the digits compared as integers: "1.6.0" becomes
                        // 160 and the current "1.5.5" becomes 155, so 155 < 160 and an update is
                        // offered.
                        int newVersion = int.Parse(version.Replace(".", ""));
                        int currentVersion = int.Parse("1.5.5".Replace(".", ""));//当前的版本号
                        if (currentVersion < newVersion)
                        {
                            //强制更新
                            if ("1".Equals(mandatory))
                            {
                                // A flag of "1" asks for a mandatory update; any other flag shows
                                // the optional upgrade.
                                _mainWindow.mandatoryUpdate();
                            }
                            else //升级
                            {
                                _mainWindow.upgrade();
                            }
                        }
                        // The received string is saved whether or not it was newer than the
                        // current version.
                        Utils.UserInfo.UpdateSettingString("newversioncode", newversioncode);
                    }
                }
            }
        }
        private void GetMachineId()
        {
            // Sets shared app settings by AppId; an AppId that matches no branch leaves all of
            // these fields as they were.
            if (Common.APP.AppId == "winxzy")
            {
                Common.APP.AppName = "AI写作鱼";
                Common.APP.WebAIWrite = "http://www.writer-one.example/";
                Common.APP.WXLoginUrl = "www.writer-one.example";
                Common.APP.WXAppId = "YOUR_WX_APP_ID";//APP的wx开放平台审核通过的Appid 
                Common.APP.WXAppKey = "YOUR_WX_APP_KEY";
                Common.APP.KefuImage = "https://assets.example/qrCode/win_xiezuoyu_small.jpg";
                Common.APP.SamllImage = "/Assets/Images/applets2.jpg";//小程序码唯一码
                Common.APP.LogoImage = "/Assets/Images/logo2.jpg";
                Common.APP.BaseUrl_advertisement = "https://ads.example/bizad/ad/xzyBd/adEvent";
                Common.APP.BaseUrl_advertisement2 = "https://ads.example/bizad/ad/xzyBd2/adEvent";
                Common.APP.CompanyName = "cymetec";
                Common.APP.Sha1 = "YOUR_SHA1_SECRET";
            }
            else if (Common.APP.AppId == "winxze")
            {
                Common.APP.AppName = "AI写作鹅";
                Common.APP.WebAIWrite = "https://www.writer-two.example/";
                Common.APP.WXLoginUrl = "www.writer-two.example";
                Common.APP.WXAppId = "YOUR_WX_APP_ID";//APP的wx开放平台审核通过的Appid
                Common.APP.WXAppKey = "YOUR_WX_APP_KEY";
                Common.APP.KefuImage = "https://assets.example/qrCode/win_xiezuo_small.jpg";
                Common.APP.SamllImage = "/Assets/Images/applets4.jpg";
                Common.APP.LogoImage = "/Assets/Images/logo4.jpg";
                Common.APP.BaseUrl_advertisement = "https://ads.example/bizad/ad/daltelorBd/adEvent";
                Common.APP.BaseUrl_advertisement2 = "https://ads.example/bizad/ad/xzeBd2/adEvent";
                Common.APP.CompanyName = "priverex";
                Common.APP.Sha1 = "YOUR_SHA1_SECRET";

            }
            else if (Common.APP.AppId == "winwyc")
            {
                // This branch and the "winlte" branch set only the name, site and login host, so
                // the other Common.APP fields keep their prior values.
                Common.APP.AppName = "伪原创";
                Common.APP.WebAIWrite = "https://www.writer-three.example/";
                Common.APP.WXLoginUrl = "www.writer-three.example";
                Common.APP.CompanyName = "brarelio";
            }
            else if (Common.APP.AppId == "winxzyu")
            {
                Common.APP.AppName = "AI写作鹅";
                Common.APP.WebAIWrite = "https://www.writer-four.example/";
                Common.APP.WXLoginUrl = "writer-four.example";
                Common.APP.WXAppId = "YOUR_WX_APP_ID";//APP的wx开放平台审核通过的Appid
                Common.APP.WXAppKey = "YOUR_WX_APP_KEY";
                Common.APP.KefuImage = "https://assets.example/qrCode/win_xiezuoyuan_small.jpg";
                Common.APP.SamllImage = "/Assets/Images/applets3.png";
                Common.APP.LogoImage = "/Assets/Images/logo3.png";
                Common.APP.CompanyName = "brarelio";
                Common.APP.Sha1 = "YOUR_SHA1_SECRET";
            }
            else if (Common.APP.AppId == "winlte")
            {
                Common.APP.AppName = "聊天鹅";
                Common.APP.WebAIWrite = "http://chat-one.example/";
                Common.APP.WXLoginUrl = "www.chat-one.example";
            }
            else if (Common.APP.AppId == "winway")
            {
                Common.APP.AppName = "AI文案鱼";
                Common.APP.WebAIWrite = "http://copy-one.example/";
                Common.APP.WXLoginUrl = "copy-one.example";
                Common.APP.WXAppId = "YOUR_WX_APP_ID";//APP的wx开放平台审核通过的Appid
                Common.APP.WXAppKey = "YOUR_WX_APP_KEY";
                Common.APP.KefuImage = "https://assets.example/qrCode/wx_way.jpg";
                Common.APP.SamllImage = "/Assets/Images/applets5.png";
                Common.APP.LogoImage = "/Assets/Images/logo5.png";
                Common.APP.CompanyName = "valmedex";
                Common.APP.Sha1 = "YOUR_SHA1_SECRET";
            }
            try
            {
                String mNum;
                mNum = Utils.MachineIdUtil.getMNum();
                // A fixed suffix is appended to the machine number before hashing, so the same
                // machine number always yields the same id.
                var buffer = System.Text.Encoding.UTF8.GetBytes(mNum + "wzzyy");
                System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
                byte[] hash = md5.ComputeHash(buffer);
                var sb = new System.Text.StringBuilder();
                for (int i = 0; i < hash.Length; i++)
                {
                    // Each of the 16 MD5 bytes becomes two lowercase hex digits, giving a
                    // 32-character id.
                    sb.Append(hash[i].ToString("x2"));
                }
                mNum = sb.ToString();
                Common.APP.MachineId = mNum;
                Utils.UserInfo.UpdateSettingString("machineId", mNum);
            }
            catch
            {
                // If reading or hashing the machine number fails, a fresh GUID in "N" format is
                // used instead. It has the same 32-character lowercase hex shape but changes on
                // every run that falls back here.
                var guid1 = System.Guid.NewGuid().ToString("N");
                Common.APP.MachineId = guid1;
                Utils.UserInfo.UpdateSettingString("machineId", guid1);
            }
        }
    }
}
