/*
 * Collects independent static helpers. They cover Chinese script conversion, a Baidu
 * content-censor check, query-string parsing, duration formatting, an image picker that uploads to
 * Aliyun OSS, .docx export stamped with an "AIGC" custom property, file-name cleanup and a
 * size-capped image loader. They share only the 5 MB limit constant, and they read settings
 * through UserInfo and app identity through APP.
 */
using daltelor.Api;
using daltelor.Common;
using Aliyun.OSS;
using Baidu.Aip.ContentCensor;
using HandyControl.Controls;
using Microsoft.International.Converters.TraditionalChineseToSimplifiedConverter;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Xceed.Document.NET;

using Xceed.Words.NET;

namespace daltelor.Utils
{
    class Tools
    {

        /// <summary>
        /// These are the Win32 nShowCmd codes, passed straight to ShellExecute. Several names share
        /// a value, for example SW_NORMAL and SW_SHOWNORMAL are both 1.
        /// </summary>
        public enum ShowCommands
        {
            SW_HIDE = 0,
            SW_SHOWNORMAL = 1,
            SW_NORMAL = 1,
            SW_SHOWMINIMIZED = 2,
            SW_SHOWMAXIMIZED = 3,
            SW_MAXIMIZE = 3,
            SW_SHOWNOACTIVATE = 4,
            SW_SHOW = 5,
            SW_MINIMIZE = 6,
            SW_SHOWMINNOACTIVE = 7,
            SW_SHOWNA = 8,
            SW_RESTORE = 9,
            SW_SHOWDEFAULT = 10,
            SW_FORCEMINIMIZE = 11,
            SW_MAX = 11
        }
        //最大允许图片容量为5MB
        private const long MAX_SIZE = 5 * 1024 * 1024; 
  
        //打开对应程序
        [DllImport("shell32.dll", EntryPoint = "ShellExecute")]
        public static extern IntPtr ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, ShowCommands nShowCmd);

        /// <summary>
        /// 简体繁体转换
        /// </summary>
        /// <param name="x">需要转换的文本</param>
        /// <param name="type">0：繁体转简体，1：简体转繁体</param>
        /// <returns></returns>
        public static string StringConvert(string x, int type)
        {
            string str = string.Empty;
            // Any type other than 0 or 1 falls through and returns the empty string.
            switch (type)
            {
                case 0:
                    str = ChineseConverter.Convert(x, ChineseConversionDirection.TraditionalToSimplified);
                    break;
                case 1:
                    str = ChineseConverter.Convert(x, ChineseConversionDirection.SimplifiedToTraditional);
                    break;
            }
            return str;

        }


        /// <summary>
        /// 检测文本是否合规
        /// </summary>
        /// <returns></returns>
        public static string TextCheck(string text)
        {

            string API_KEY = "YOUR_API_KEY";
            string SECRET_KEY = "YOUR_SECRET_KEY";

            // The default credentials are replaced only when DifferentMarket is exactly "0". A
            // missing setting ("") or a failed read (null) keeps the defaults.
            if (UserInfo.GetSettingString("DifferentMarket") == "0")
            {
                API_KEY = "YOUR_MARKET_API_KEY";
                SECRET_KEY = "YOUR_MARKET_SECRET_KEY";
            }

            var client = new TextCensor(API_KEY, SECRET_KEY);
            // The timeout is in milliseconds, so this allows 60 seconds.
            client.Timeout = 60000; // 修改超时时间
            JObject rResult = client.TextCensorUserDefined(text);
            // Returns the censor's conclusionType field as text; a response without that field
            // makes this line throw.
            return rResult["conclusionType"].ToString();
        }

        /// <summary>
        /// 解析URL
        /// </summary>
        /// <param name="name"></param>
        /// <param name="url"></param>
        /// <returns></returns>
        public static String GetQueryString(string name, string url)
        {
            // Each match puts a key (\w+) in group 2 and its value, which runs up to the next &,
            // in group 3. For "a=1&b=2", the name "b" returns "2". The first matching key wins,
            // and an absent key gives "".
            Regex re = new Regex(@"(^|&)?(\w+)=([^&]+)(&|$)?", RegexOptions.Compiled);

            MatchCollection mc = re.Matches(url);

            foreach (Match m in mc)
            {
                if (m.Result("$2").Equals(name))
                {
                    return m.Result("$3");
                }
            }
            return "";
        }


        /// <summary>
        /// 获取分钟 和秒
        /// </summary>
        public static int GetInt(string price)
        {
            // Keeps only the whole part, so "12.75" gives 12; a non-numeric part makes int.Parse
            // throw.
            if (price.Contains("."))
            {
                string[] tim2 = price.Split(".");

                return int.Parse(tim2[0]);
            }
            else
            {
                return int.Parse(price);
            }
        }

        /// <summary>
        /// 获得时间
        /// </summary>
        /// <param name="duration"></param>
        /// <returns></returns>
        public static string GetTime(int duration)
        {
            // 7455 seconds becomes 02:04:15. For a non-negative duration exactly one of the three
            // branches below matches. ts.Hours runs only from 0 to 23, so whole days are not
            // shown.
            TimeSpan ts = new TimeSpan(0, 0, Convert.ToInt32(duration));
            //02:04:15
            string time = "";
            if (ts.Hours > 0)
            {
                time = string.Format("{0:00}", ts.Hours) + ":" + string.Format("{0:00}", ts.Minutes) + ":" + string.Format("{0:00}", ts.Seconds);
            }

            if (ts.Hours == 0 && ts.Minutes > 0)
            {
                time = "00:" + string.Format("{0:00}", ts.Minutes) + ":" + string.Format("{0:00}", ts.Seconds);
            }

            if (ts.Hours == 0 && ts.Minutes == 0)
            {
                time = "00:00:" + string.Format("{0:00}", ts.Seconds);
            }

            return time;
        }

        public static string UploadImage()
        {
            //图片上传逻辑
            //调起 win弹出文件选择框
            //加载文件选择框
            var openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Title = APP.AppName + "-选择图片";
            openFileDialog.RestoreDirectory = true;
            //设置可以多文件导入
            openFileDialog.Multiselect = true;
            openFileDialog.Filter = "图片|*.png;*.jpg;*.jpeg";
            System.Windows.Forms.DialogResult dialogResult = openFileDialog.ShowDialog();
            Boolean result = dialogResult == System.Windows.Forms.DialogResult.OK;

            if (result)
            {
                Growl.Info("图片上传中");
                // With several files selected, FileName is the first of them.
                string localImage = openFileDialog.FileName;
                string fileName = localImage.Substring(localImage.LastIndexOf("\\") + 1);  //获取文件名
                string fileName_ = fileName.Split(".")[0];

                //上传阿里云
                DateTime dateTime = DateTime.Now;
                // The object key is web2/winImage/, then year/month/day, then the user id
                // immediately followed by the Unix seconds, then .png. Month and day are not
                // zero-padded, so March is 3, not 03.
                Uri upLoadRing = AliyunOssUtil.upload("web2/winImage/" + dateTime.Year.ToString() + "/" + dateTime.Month + "/" + dateTime.Day + "/" + APP.UserId + DateTimeOffset.Now.ToUnixTimeSeconds().ToString() + ".png", localImage);
                Growl.Success("图片上传成功");
                return upLoadRing.ToString();
            }
            else
            {
                // Cancelling the dialog uploads nothing and returns the empty string.
                return "";
            }
        }

        /// <summary>
        /// Returns the whole seconds left until 23:59:59 today in local time, so at 23:00:00 it
        /// gives 3599.
        /// </summary>
        public static int GetTimeStamp(bool isMillisecond = false)
        {
            DateTime now = DateTime.Now;

            DateTime tomorrow = new DateTime(now.Year, now.Month, now.Day, 23, 59, 59);

            TimeSpan difference = tomorrow.Subtract(now);

           return (int)(long)difference.TotalSeconds;
        }


        public static  string GetDocxHiddenPropertyValue()
        {
            long unixTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

            Random random = new Random();
            // Next has an exclusive upper bound, so the suffix is always four digits from 1000 to
            // 9999. With Unix seconds 123456 and 4821, the id is "1234564821".
            int randomNumber = random.Next(1000, 10000);
            string uuid= unixTime.ToString()+ randomNumber.ToString();
            // Builds a brace-wrapped list of unquoted key:value pairs with the user id from
            // settings and APP.AppId; the other fields are fixed text.
            string metaData= "{Label:1,ContentProducer:0091000000EXAMPLE00000000,ProduceID:" + uuid + ",ReserveCode1:"+ UserInfo.GetSettingString("userid") + ",ContentPropagator:0091000000EXAMPLE00000000,PropagateID:1761811722,ReserveCode2:"+APP.AppId+"}";

            return metaData;
        }


        public static void ExportWithDocX(string filePath, string content)
        {
            // Creates a document at filePath holding content as one paragraph, and attaches the
            // metadata as a custom property named AIGC before saving.
            using (DocX document = DocX.Create(filePath))
            {
                // 添加段落
                document.InsertParagraph(content);

                string cpValue = GetDocxHiddenPropertyValue();

                CustomProperty cp= new CustomProperty("AIGC",cpValue);

                document.AddCustomProperty(cp);

                // 保存文档
                document.Save("");

            }
        }


        public static string MakeValidFileName(string pathName)
        {
            // Line breaks and tabs are removed first, then each character listed by
            // Path.GetInvalidFileNameChars is dropped. On Windows "a/b?c" gives "abc", and a name
            // made only of such characters comes back empty.
            string filterName= pathName.Replace("\r\n","").Replace("\n", "").Replace("\r", "").Replace("\t", "");

            StringBuilder fname = new StringBuilder();
            char[] chars = Path.GetInvalidFileNameChars();
            foreach (var ch in filterName)
            {
                if (!chars.Contains(ch))
                {
                    fname.Append(ch);
                }
            }
            return fname.ToString();
        }

        /// <summary> /// 限制图片大小为5MB
        /// 带有IDisposable 接口的类型，丢弃（using关键字）和dispose方法帮助我们及时释放非原始类型的资源，释放内存空间
        /// </summary> /// <param name="filePath">图片文件的完整路径</param> /// <returns>返回BitmapImage，在绑定Image的Source转换为BitmapSource</returns>
        public static BitmapImage LoadImageWithSizeLimit(string filePath)
        {
            var fileInfo = new System.IO.FileInfo(filePath);
            
            // Files over 5 MB throw before any decoding. The message uses integer division, so a
            // 5.9 MB file reports 5MB.
            if (fileInfo.Length > MAX_SIZE)
            {
                throw new InvalidOperationException(
                    $"图片大小超过5MB限制。当前大小：{fileInfo.Length / 1024 / 1024}MB");
            }

            using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                var image = new BitmapImage();
                image.BeginInit();
                // OnLoad decodes the whole image inside EndInit, which lets the using block close
                // the stream while the returned image stays usable.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
                image.Freeze(); // 使图片跨线程可用
                return image;
            }
        }
    }
}
