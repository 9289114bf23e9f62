/*
 * Keeps the program's shared global state in public static fields that any code can read and
 * overwrite: service addresses and identifiers, the signed-in user's profile, usage quotas and
 * current UI choices. The static initializer loads the user and machine fields from stored
 * settings the first time the class is touched. They are therefore a snapshot that changes only
 * when code assigns them. Some fields pass signals between parts of the program, such as
 * BreakeOutPut for stopping a stream and PptMenu, which WebView2Action reads.
 */
using Newtonsoft.Json.Linq;
using System;

namespace daltelor.Common
{
    public class APP
    {
        public static String AppName = "AI写作鹅";
        public static String AppId = "winxze";
        /// <summary>
        /// Both stay 0 until code stores a window size.
        /// </summary>
        public static Double WindowWidth = 0;
        public static Double WindowHeight = 0;
        /// <summary>
        /// "1" while a stream is being read; setting "0" stops the stream at its next line.
        /// </summary>
        public static String BreakeOutPut = "0"; // 是否中断输出
        public static String WebAIWrite = "http://www.writer.example/";
        //微信登录参数
        public static String WXLoginUrl = "www.writer.example"; //微信登录回调url
        public static String WXAppId = "YOUR_WX_APP_ID";
        public static String WXAppKey = "YOUR_WX_APP_KEY";
        //客服微信
        public static String KefuImage = "https://assets.example/qrCode/win_AIxiezuo_small.jpg";
        public static String SamllImage = "/Assets/Images/applets.jpg";
        public static String LogoImage = "/Assets/Images/logo1.jpg";
        public static String CompanyName = "dubcorp";
        /// <summary>
        /// A const, so other assemblies that use it keep the value they were compiled with; Version
        /// and NewVersion below are separate and can be reassigned at run time.
        /// </summary>
        public const string CurrentVersion = "1.5.5";

        public static string TxRecordKey = "YOUR_TX_RECORD_KEY";//腾讯言犀 key
        public static string TxRecordID = "YOUR_TX_RECORD_ID";//腾讯言犀 id
        //机器码
        public static String MachineId = Utils.UserInfo.GetSettingString("machineId");
        public static String DifferentMarket = Utils.UserInfo.GetSettingString("DifferentMarket");
        public const string WinKeyPreFix = "winp";
        public static String Df = "wintts";
        public static String AdDf = "win";
        public static String Sha1 = "YOUR_SIGN_SECRET";
        //登录用户信息
        public static String UserId = Utils.UserInfo.GetSettingString("userid");
        public static String UserName = Utils.UserInfo.GetSettingString("userName");
        public static String UserImage = Utils.UserInfo.GetSettingString("userImage");
        public static String SId = Utils.UserInfo.GetSettingString("sid");
        public static String Telephone = Utils.UserInfo.GetSettingString("telephone");

        public static String VipStatus = Utils.UserInfo.GetSettingString("vipstatus");
        public static String VipEndTime = Utils.UserInfo.GetSettingString("vipendtime");
        //剩余金币
        public static String Coins = "0";

        /// <summary>
        /// Limits and usage counts from here down are strings such as "10" and "0", so arithmetic
        /// needs parsing first, and comparing them as text would rank "9" above "10".
        /// </summary>
        public static String Ailimit = "10";
        public static String Originallimit = "10";

        public static String Seniorlimit = "10";

        public static String Ainum = "0";
        public static String Seniornum = "0";
        public static String Originalnum = "0";

        public static String ShowType = "0";
        public static String Version = "4.0";
        public static String NewVersion = "9.1";
        /// <summary>
        /// Unlike the neighbouring values, this one is an Int32.
        /// </summary>
        public static Int32 Coupon = 40;
        //优惠券id
        public static String Couponid = "0";

        public static String ArticleString = "";

        /// <summary>
        /// One shared JArray instance; anything added to or removed from it is seen by every
        /// reader.
        /// </summary>
        public static JArray OriSetArray = new JArray();

        public static String ChangeType = "0"; //0改写样例 1自选

        public static String PaintingToken = "";

        public static String PaintingNum = "20";

        /// <summary>
        /// Milliseconds since the Unix epoch, taken once at type initialization and kept for the
        /// whole run; e.g. a start 1.5 seconds after the epoch would give "1500".
        /// </summary>
        public static String TimeStamp = Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds).ToString();

        public static String BaseUrl_data = "https://biz.writer.example/chat";

        public static String BaseUrl_mainData = "http://windows.dubsite.example";

        public static String WycUrl = "https://www.lycecho.com/api/getOriginal";

        public static String BdUrl = "https://aip.baidubce.com/";

        public static String ChatUrl = "https://ser.writer.example/chat/api/";//和gpt聊天的接口

        public static String ChatUrlTEST = "https://sertest.studio.example/chat/api/";

        public static String PaintUrl = "https://ser.writer.example/chat/api3/";//绘画接口

        /// <summary>
        /// Empty until code assigns an ad code.
        /// </summary>
        public static String AdvertiseCode = "";
        public static String BaseUrl_advertisement = "https://ads.dubapp.example/bizad/ad/aixzgjwebBd/adEvent"; // 1>原创提示词
        public static String BaseUrl_advertisement2 = "https://ads.dubapp.example/bizad/ad/aixzgjwebBd2/adEvent";// 2>思路vip1
        public static String BaseUrl_advertisement3 = "https://ads.dubapp.example/bizad/ad/aixzgjwebBd3/adEvent";// 3>思路vip2
        public static String BaseUrl_advertisement4 = "https://ads.dubapp.example/bizad/ad/aixzgjwebBd4/adEvent";// 4>生图格式
        public static String BaseUrl_advertisement360 = "https://ads.dubapp.example/bizad/ad/webDjsx/adEvent";

        public static string TuiwenUrl ="https://sert.dubapp.example/tuiwen/tts/api/";//推文工具
        public static string AIProtocolUrl ="https://www.dubapp.example/newapp/default/#/vipAgreement/xz";//AI协议地址
        public static string PPTUrl ="https://ser.studio.example/aippt/api/"; //PPT生成地址

        public static string PptWebUrl = "https://www.slides.example/winpptediting/";
        public static string WebViewRuntimeUrl ="https://go.microsoft.com/fwlink/p/?LinkId=2124703";

        /// <summary>
        /// Selects which generator page is active: "1" smart, "2" document, "3" text, "4" outline,
        /// "5" template.
        /// WebView2Action reads it when the daily limit is hit.
        /// </summary>
        public static string PptMenu = "1"; //ppt生成菜单 1智能生成 2文档转PPT 3文本转PPT 4大纲生成 5模板生成

        public static string TuiwenBaseUrl = "http://bizt.dubapp.example/api"; //推文的接口
        //配音协议

        public static String ProtocolUrl = "https://www.dubapp.example/newapp/default/#/vipAgreement/xz"; //配音协议Url
    }
}
