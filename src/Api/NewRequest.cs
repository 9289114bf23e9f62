/*
 * Sends commands to the server and turns the replies into JSON results or event notifications.
 * Every method builds the envelope with NewParam.requestParam, reads the c, a and t values from
 * the request URL as inputs to AES256Util.EncryptWithAES, and posts the resulting ciphertext as
 * the request body. DecryptData, DecryptArray, RequestData, ppt and requestSWyc return one parsed
 * reply. requestSWycLiu and ppt_stream read the reply line by line and hand each piece to
 * subscribers through static events chosen by a caller-supplied key. Both streaming loops set
 * Common.APP.BreakeOutPut to "1" on entry and stop early once other code sets it to "0".
 */
using daltelor.Utils;
using HandyControl.Controls;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;

namespace daltelor.Api
{
    public class NewRequest
    {
        /// <summary>
        /// 解析url中所有参数（兼容URI与简单path）
        /// </summary>
        private static Dictionary<string, string> ParseUrlParameters(string url)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();

            // Parsing as an absolute URI is tried first; a relative string such as a bare path
            // makes new Uri throw UriFormatException, and the catch below repeats the same
            // splitting on the raw string.
            try
            {
                // 尝试作为完整URL处理
                Uri uri = new Uri(url);
                string query = uri.Query;

                // With no query string, the last path segment is treated as the key=value list,
                // e.g. path "/x/c=1&a=2" yields "c=1&a=2"; a path ending in a slash is used whole
                // and usually yields no pairs.
                if (string.IsNullOrEmpty(query))
                {
                    // 如果没有查询字符串，尝试从路径中提取参数（适用于简单URL格式如 "base/c/a/t"）
                    string path = uri.AbsolutePath;
                    int lastSlashIndex = path.LastIndexOf('/');
                    if (lastSlashIndex >= 0 && lastSlashIndex < path.Length - 1)
                    {
                        query = path.Substring(lastSlashIndex + 1);
                    }
                    else
                    {
                        query = path;
                    }
                }
                else
                {
                    // 移除问号，获取纯查询字符串
                    query = query.StartsWith("?") ? query.Substring(1) : query;
                }

                // Pairs with no '=' or with an empty key (index 0) are skipped, a repeated key
                // keeps its last value, and only values are URL-decoded; e.g. "c=1&a=x%20y&c=3"
                // gives c="3" and a="x y".
                string[] pairs = query.Split('&');

                foreach (string pair in pairs)
                {
                    int equalsIndex = pair.IndexOf('=');
                    if (equalsIndex > 0)
                    {
                        string key = pair.Substring(0, equalsIndex);
                        string value = pair.Substring(equalsIndex + 1);

                        // 解码URL编码的字符
                        value = HttpUtility.UrlDecode(value);

                        parameters[key] = value;
                    }
                }
            }
            catch (UriFormatException)
            {
                // 如果不是有效的URI，尝试作为简单URL处理（如 "base/c/a/t"）
                int queryIndex = url.IndexOf('?');
                string queryString;

                if (queryIndex >= 0)
                {
                    queryString = url.Substring(queryIndex + 1);
                }
                else
                {
                    // 尝试从路径中提取参数
                    int lastSlashIndex = url.LastIndexOf('/');
                    if (lastSlashIndex >= 0 && lastSlashIndex < url.Length - 1)
                    {
                        queryString = url.Substring(lastSlashIndex + 1);
                    }
                    else
                    {
                        queryString = url;
                    }
                }

                string[] pairs = queryString.Split('&');

                foreach (string pair in pairs)
                {
                    int equalsIndex = pair.IndexOf('=');
                    if (equalsIndex > 0)
                    {
                        string key = pair.Substring(0, equalsIndex);
                        string value = pair.Substring(equalsIndex + 1);

                        value = HttpUtility.UrlDecode(value);
                        parameters[key] = value;
                    }
                }
            }

            return parameters;
        }

        /// <summary>
        /// 通过参数名获取URL中的值
        /// </summary>
        private static string GetParameterValue(Dictionary<string, string> parameters, string key)
        {
            // An absent key comes back as a fixed placeholder string rather than null, so missing
            // c, a or t values still reach the encryption call as that text.
            return parameters.ContainsKey(key) ? parameters[key] : "未找到";
        }

        /// <summary>
        /// 请求数据解密
        /// </summary>
        public static async Task<JObject> DecryptData(string requestUrl, string cmd, JObject param)
        {
            // Looked up on each call so that the error branches can open popups or close the
            // loading indicator; this is null if no MainWindow is open.
            MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

            try
            {

                JObject requestParamPlaintext = NewParam.requestParam(cmd, param, "0"); //请求参数

                Trace.WriteLine("requestUrl:" + requestUrl);

                Trace.WriteLine("requestParamPlaintext:" + requestParamPlaintext);

                //解析字符串
                Dictionary<string, string> parameter = ParseUrlParameters(requestUrl);
                //校验字符串
                string c = GetParameterValue(parameter, "c");
                string a = GetParameterValue(parameter, "a");
                string t = GetParameterValue(parameter, "t");

                Uri requestUri = new Uri(requestUrl);
                var client = new HttpClient();

                string requestParamJsonString = Newtonsoft.Json.JsonConvert.SerializeObject(requestParamPlaintext);

                // The c, a and t values come from the request URL itself, so the encryption of the
                // body depends on what that URL carries.
                string requestParamCiphertext = AES256Util.EncryptWithAES(c, a, t, requestParamJsonString);

                // The ciphertext string is the whole body, sent with a JSON content type.
                var requestParam = new StringContent(requestParamCiphertext, Encoding.UTF8, "application/json");

                //发送post请求
                var response = await client.PostAsync(requestUri, requestParam);

                // The reply text is parsed directly as a JSON object below; a reply that is not an
                // object makes the cast throw and ends in the catch.
                string result = response.Content.ReadAsStringAsync().Result; //通讯加密字符串

                Trace.WriteLine("result--------" + result);

                JObject result_ = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(result);

                // Any code other than "0" is a failure and every branch returns null. Code
                // "200302" is checked first and opens the points popup; after that, a msg with
                // certain phrases returns silently or opens the VIP flow, and any other msg is
                // shown in a message box.
                if (result_["code"].ToString() != "0")
                {
                    if (result_["code"].ToString().Equals("200302"))
                    {
                        Growl.Info("积分不足，请购买积分", "");
                        _mainWindow.ShowOilPopup();
                        return null;
                    }
                    if (result_["msg"].ToString().Contains("接口内部")) return null;
                    if (result_["msg"].ToString().Contains("非会员") || result_["msg"].ToString().Contains("不足"))
                    {
                        _mainWindow.ClickVip(null, null);
                        return null;
                    }
                    MessageBox.Show(result_["msg"].ToString());
                    return null;
                }
                // Even when the outer code is "0", a "code" key inside data marks a quota problem:
                // users whose stored vipstatus is not "1" are sent to the VIP flow, the others to
                // the points popup, and null is returned.
                JObject data = (JObject)result_["data"];
                if (data["code"] != null)
                {
                    if (UserInfo.GetSettingString("vipstatus") != "1")
                    {
                        Growl.Info("请购买会员", "");
                        _mainWindow.ClickVip(null, null);
                    }
                    else
                    {
                        Growl.Info("积分不足，请购买积分", "");
                        _mainWindow.ShowOilPopup();
                    }


                    return null;
                }

                return data;
            }
            catch (Exception e)
            {
                // Any exception, including network errors, failed casts or a missing "code" field,
                // closes the loading indicator and yields null, so a null result stands for both a
                // server rejection and a transport failure.
                _mainWindow.CloseLoading();
                return null;
            }

        }


        /// <summary>
        /// 请求数据
        /// </summary>
        public static async Task<JObject> RequestData(string requestUrl, string cmd, JObject param)
        {

            MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

            try
            {
                JObject requestParamPlaintext = NewParam.requestParam(cmd, param, "0"); //请求参数

                Console.WriteLine("requestUrl:" + requestUrl);

                Console.WriteLine("requestParamPlaintext:" + requestParamPlaintext);

                //解析字符串
                Dictionary<string, string> parameter = ParseUrlParameters(requestUrl);
                //校验字符串
                string c = GetParameterValue(parameter, "c");
                string a = GetParameterValue(parameter, "a");
                string t = GetParameterValue(parameter, "t");

                Uri requestUri = new Uri(requestUrl);
                var client = new HttpClient();

                string requestParamJsonString = Newtonsoft.Json.JsonConvert.SerializeObject(requestParamPlaintext);

                string requestParamCiphertext = AES256Util.EncryptWithAES(c, a, t, requestParamJsonString);

                var requestParam = new StringContent(requestParamCiphertext, Encoding.UTF8, "application/json");

                //发送post请求
                var response = await client.PostAsync(requestUri, requestParam);

                string result = response.Content.ReadAsStringAsync().Result; //通讯加密字符串

                Console.WriteLine("result--------" + result);

                JObject result_ = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(result);



                // Unlike DecryptData, the whole reply object is returned without checking its
                // code, so callers test success themselves.
                return result_;
            }
            catch (System.Exception e)
            {
                // Failures here also close the loading indicator before null is returned.
                _mainWindow.CloseLoading();
                return null;

            }
        }

        /// <summary>
        /// 请求数据解密
        /// </summary>
        public static async Task<JArray> DecryptArray(string requestUrl, string cmd, JObject param)
        {
            MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

            try
            {
                JObject requestParamPlaintext = NewParam.requestParam(cmd, param, "0"); //请求参数

                Console.WriteLine("requestUrl:" + requestUrl);

                Console.WriteLine("requestParamPlaintext:" + requestParamPlaintext);

                //解析字符串
                Dictionary<string, string> parameter = ParseUrlParameters(requestUrl);
                //校验字符串
                string c = GetParameterValue(parameter, "c");
                string a = GetParameterValue(parameter, "a");
                string t = GetParameterValue(parameter, "t");

                Uri requestUri = new Uri(requestUrl);
                var client = new HttpClient();

                string requestParamJsonString = Newtonsoft.Json.JsonConvert.SerializeObject(requestParamPlaintext);

                string requestParamCiphertext = AES256Util.EncryptWithAES(c, a, t, requestParamJsonString);

                var requestParam = new StringContent(requestParamCiphertext, Encoding.UTF8, "application/json");

                //发送post请求
                var response = await client.PostAsync(requestUri, requestParam);

                string result = response.Content.ReadAsStringAsync().Result; //通讯加密字符串

                Console.WriteLine("result--------" + result);

                JObject result_ = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(result);

                // Handled like DecryptData, but without the "200302" check or the check for a code
                // inside data.
                if (result_["code"].ToString() != "0")
                {
                    if (result_["msg"].ToString().Contains("接口内部")) return null;
                    if (result_["msg"].ToString().Contains("非会员") || result_["msg"].ToString().Contains("不足"))
                    {
                        _mainWindow.ClickVip(null, null);
                        return null;
                    }
                    MessageBox.Show(result_["msg"].ToString());
                    return null;
                }
                // data must be a JSON array; an object or a missing value makes the cast fail or
                // returns null, and a thrown cast ends in the catch.
                JArray data = (JArray)result_["data"];


                return data;
            }
            catch (Exception e)
            {
                _mainWindow.CloseLoading();
                return null;
            }

        }
        /// <summary>
        /// Shared client; within this class only requestSWycLiu uses it, while the other methods
        /// create a new HttpClient per call.
        /// </summary>
        public static HttpClient httpClient = new HttpClient();
        /// <summary>
        /// Default event, raised by OnMyEvent for every key that matches none of the specific keys.
        /// </summary>
        public static event MyDelegate? MyEvent;

        public static event MyDelegate? MyEvent14012;
        public static event MyDelegate? MyEvent140121;
        public static event MyDelegate? MyEvent140122;
        public static event MyDelegate? MyEvent14013;
        public static event MyDelegate? MyEvent14038;

        public static event MyDelegate? MyEvent14019;
        /// <summary>
        /// Receives one text piece; requestSWycLiu appends '|' to its error and notice messages and
        /// sends a lone '|' for an empty data value, while normal data is passed on unchanged.
        /// </summary>
        public delegate void MyDelegate(string message);


        /// <summary>
        /// 接收神文易创流式响应
        /// </summary>
        /// <param name="url"></param>
        /// <param name="param"></param>
        public static async Task<string> requestSWycLiu(string requestUrl, string cmd, JObject param, string key)
        {
            // Arms the stop flag; when other code sets it to "0" while lines are being read, the
            // loop returns an empty string.
            Common.APP.BreakeOutPut = "1";

            JObject requestParamPlaintext = NewParam.requestParam(cmd, param, "0"); //请求参数

            Trace.WriteLine("requestUrl:" + requestUrl);

            Trace.WriteLine("requestParamPlaintext:" + requestParamPlaintext);

            //解析字符串
            Dictionary<string, string> parameter = ParseUrlParameters(requestUrl);
            //校验字符串
            string c = GetParameterValue(parameter, "c");
            string a = GetParameterValue(parameter, "a");
            string t = GetParameterValue(parameter, "t");

            string requestParamJsonString = Newtonsoft.Json.JsonConvert.SerializeObject(requestParamPlaintext);

            string requestParamCiphertext = AES256Util.EncryptWithAES(c, a, t, requestParamJsonString);

            var requestParam = new StringContent(requestParamCiphertext, Encoding.UTF8, "application/json");

            var httpreq = new HttpRequestMessage(HttpMethod.Post, requestUrl)
            {
                Content = requestParam,

            };

            // ResponseHeadersRead lets lines be read as the server sends them, instead of after
            // the whole body is buffered.
            var response = await httpClient.SendAsync(httpreq, HttpCompletionOption.ResponseHeadersRead);

            var stream = await response.Content.ReadAsStreamAsync();

            StreamReader reader = new StreamReader(stream, Encoding.UTF8);

            string line;

            // Lines are handled in order: blank lines are skipped, an HTML line is reported as too
            // many requests, and any other line is parsed as a JSON object.
            while ((line = await reader.ReadLineAsync()) != null)
            {
                Trace.WriteLine(line);

                // The flag is checked before the line is used, so a stop request discards the line
                // just read.
                if(Common.APP.BreakeOutPut == "0") return "";

                if (line == "" || line == null)
                {

                    continue;
                }
                // Only a line exactly equal to "<html>" is caught here; it sends a busy message
                // and ends the stream.
                if (line.Equals("<html>")) { 
                    TriggerEvent("使用频繁，稍后再试|", key);
                    return "";
                }

                JObject jobject;
                // Lines with the five-character "data:" prefix have it cut off, e.g. "data:{...}"
                // becomes "{...}"; other lines are parsed as they are.
                if (line.StartsWith("data:"))
                {
                    jobject = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(line.Substring(5));
                }
                else
                {
                    jobject = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(line);
                }



                // This code means the input was rejected for the listed texts; each text is
                // followed by two spaces, e.g. ["a","b"] gives "a  b  ", and the combined message
                // ends the stream.
                if (jobject["code"].ToString().Equals("AW-200100"))
                {
                    string illegalTexts = "";

                    JArray arrayData = (JArray)jobject["data"]["illegalTexts"];
                    for (int j = 0; j < arrayData.Count; j++)
                    {
                        illegalTexts = illegalTexts + arrayData[j].ToString() + "  ";
                    }

                    var messageStr = jobject["msg"].ToString();
                    if (messageStr.Length > 0)
                    {
                        string notice = "[" + illegalTexts + "]" + messageStr + "|";
                        TriggerEvent(notice, key);
                    }
                    else
                    {
                        TriggerEvent("包含敏感词" + illegalTexts + "|", key);
                    }

                    return "";
                }

                // Any other nonzero code ends the stream with msg, or with data.outputContent when
                // msg is empty.
                if (jobject["code"].ToString() != "0")
                {

                    var MessageStr = jobject["msg"].ToString();
                    if (MessageStr.Length > 0)
                    {
                        TriggerEvent(MessageStr + "|", key);

                    }
                    else
                    {
                        var outputContent2 = jobject["data"]["outputContent"].ToString();
                        TriggerEvent(outputContent2 + "|", key);

                    }

                    return "";
                }

                // Code "0" with a msg other than "SUCCESS" has another shape: msg itself holds
                // JSON with illegalTexts and result, which are joined with the first data.results
                // entry into one final message.
                if (jobject["code"].ToString() == "0" && jobject["msg"].ToString() != "SUCCESS")
                { //返回不规范

                    JObject MessageStr = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(jobject["msg"].ToString());

                    string datas2 = MessageStr["illegalTexts"][0] + "\n" + MessageStr["result"].ToString() + "\n" + jobject["data"]["results"][0].ToString() + "|";

                    TriggerEvent(datas2, key);

                    return "";


                }
                // A normal piece sends data as text; an empty data value is sent as a lone '|' and
                // reading goes on.
                var datas = jobject["data"].ToString();

                if (datas == "")
                {
                    TriggerEvent("|", key);

                }
                else {

                    TriggerEvent(datas, key);
                }

               


            }


            // Reached when the server closes the stream; the returned string is always empty,
            // since all content goes out through the events.
            return "";


   

        
        }

        /// <summary>
        /// ppt跟speech共用接收神文易创流式响应
        /// </summary>
        /// <param name="url"></param>
        /// <param name="param"></param>
        public static async Task<JObject> requestSWyc(string requestUrl, string cmd, JObject param,string key)
        {
            JObject requestParamPlaintext = NewParam.requestParam(cmd, param, "0"); //请求参数

            Trace.WriteLine("requestUrl:" + requestUrl);

            Trace.WriteLine("requestParamPlaintext:" + requestParamPlaintext);

            //解析字符串
            Dictionary<string, string> parameter = ParseUrlParameters(requestUrl);
            //校验字符串
            string c = GetParameterValue(parameter, "c");
            string a = GetParameterValue(parameter, "a");
            string t = GetParameterValue(parameter, "t");

            var client = new HttpClient();

            string requestParamJsonString = Newtonsoft.Json.JsonConvert.SerializeObject(requestParamPlaintext);

            string requestParamCiphertext = AES256Util.EncryptWithAES(c, a, t, requestParamJsonString);

            var requestParam = new StringContent(requestParamCiphertext, Encoding.UTF8, "application/json");

            //发送post请求
            var response = await client.PostAsync(requestUrl, requestParam);

            string result = response.Content.ReadAsStringAsync().Result; //通讯加密字符串

            JObject data;
            // A reply body of exactly "error" shows a toast and returns null, and any other body
            // is parsed as a JSON object; nothing is caught here, so exceptions reach the caller.
            if (result != "error")
            {
                data = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(result);
            }
            else
            {
                Growl.Info("服务器请求失败", "");
                data = null;
            }

            return data;
        }
        /// <summary>
        /// Entry point used by the streaming code; it passes the message and key straight to
        /// OnMyEvent.
        /// </summary>
        public static void TriggerEvent(string message, string key)
        {
            OnMyEvent(message, key);

        }


        public static void OnMyEvent(string message, string key)
        {

            // Routing uses exact key strings: the first three keys return right after their event,
            // the next three are chained with else-if, and every other key, null included, goes to
            // MyEvent. An event with no subscribers is skipped by the null-conditional call.
            if (key == "14012") { MyEvent14012?.Invoke(message); return; }

            if (key == "140121") { MyEvent140121?.Invoke(message); return; }

            if (key == "140122") { MyEvent140122?.Invoke(message); return; }
            if (key == "14013")
            {
                MyEvent14013?.Invoke(message);
            }
            else if (key == "14038")
            {
                MyEvent14038?.Invoke(message);
            }
            else if (key == "14019")
            { 
                MyEvent14019?.Invoke(message);
            }


            else
            {
                MyEvent?.Invoke(message);
            }
        }


        /// <summary>
        /// 请求ppt数据
        /// </summary>
        public static async Task<JObject> ppt(string requestUrl, string cmd, JObject param) {
            MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

            try
            {
                JObject requestParamPlaintext = NewParam.requestParam(cmd, param, "0"); //请求参数

                Trace.WriteLine("requestUrl:" + requestUrl);

                Trace.WriteLine("requestParamPlaintext:" + requestParamPlaintext);



                //解析字符串
                Dictionary<string, string> parameter = ParseUrlParameters(requestUrl);
                //校验字符串
                string c = GetParameterValue(parameter, "c");
                string a = GetParameterValue(parameter, "a");
                string t = GetParameterValue(parameter, "t");

                var client = new HttpClient();

                string requestParamJsonString = Newtonsoft.Json.JsonConvert.SerializeObject(requestParamPlaintext);

                string requestParamCiphertext = AES256Util.EncryptWithAES(c, a, t, requestParamJsonString);

                var requestParam = new StringContent(requestParamCiphertext, Encoding.UTF8, "application/json");

                //发送post请求
                var response = await client.PostAsync(requestUrl, requestParam);

                string result = response.Content.ReadAsStringAsync().Result; //通讯加密字符串

                Console.WriteLine("result----------" + result);


                // The parsed reply is returned without checking its code; a failure anywhere above
                // closes the loading indicator and gives null.
                JObject data = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(result);

                return data;



            }
            catch (Exception e)
            {
                _mainWindow.CloseLoading();
                return null;
            }

        }
        /// <summary>
        /// 请求ppt数据流
        /// </summary>
        public static async Task<JObject> ppt_stream(string requestUrl, string cmd, JObject param, string mark = "")
        {

            // Arms the same stop flag as requestSWycLiu, so setting it to "0" ends this loop with
            // a null result.
            Common.APP.BreakeOutPut = "1";

            JObject requestParamPlaintext = NewParam.requestParam(cmd, param, "0"); //请求参数

            Trace.WriteLine("requestUrl:" + requestUrl);

            Trace.WriteLine("requestParamPlaintext:" + requestParamPlaintext);



            //解析字符串
            Dictionary<string, string> parameter = ParseUrlParameters(requestUrl);
            //校验字符串
            string c = GetParameterValue(parameter, "c");
            string a = GetParameterValue(parameter, "a");
            string t = GetParameterValue(parameter, "t");


            var client = new HttpClient();

            string requestParamJsonString = Newtonsoft.Json.JsonConvert.SerializeObject(requestParamPlaintext);

            string requestParamCiphertext = AES256Util.EncryptWithAES(c, a, t, requestParamJsonString);

            var requestParam = new StringContent(requestParamCiphertext, Encoding.UTF8, "application/json");

            //发送post请求
            var response = await client.PostAsync(requestUrl, requestParam);

            var stream = await response.Content.ReadAsStreamAsync();

            StreamReader reader = new StreamReader(stream, Encoding.UTF8);

            // For "pptTaskStream", only the first line is read, its five-character "data:" prefix
            // is dropped, and the parsed object is returned; the rest of the stream is not read.
            if (cmd == "pptTaskStream")  //只拿一次数据
            {
                var line = await reader.ReadLineAsync();

                JObject data = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(line.Substring(5));
                return data;
            }
            string aaa;

            while ((aaa = await reader.ReadLineAsync()) != null)
            {
                Trace.WriteLine("------------" + aaa);

                if (Common.APP.BreakeOutPut == "0") return null;

                string line = aaa;
              


                // Every non-empty line is expected to carry the "data:" prefix; its parsed object
                // goes to the event chosen by mark, and the method returns null when the stream
                // ends or is stopped.
                if (line == "")
                {
                    continue;

                }
                else
                {

                    JObject data = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(line.Substring(5));
                    TriggerPptEvent(data, mark);

                }






            }

            return null;

        }


        /// <summary>
        /// One event per ppt slot; OnPptEvent maps the keys "ppt1" to "ppt5" onto them in order.
        /// </summary>
        public static event PptDelegate? PptEvent1;
        public static event PptDelegate? PptEvent2;
        public static event PptDelegate? PptEvent3;
        public static event PptDelegate? PptEvent4;
        public static event PptDelegate? PptEvent5;
        public delegate void PptDelegate(JObject message);

        public static void TriggerPptEvent(JObject message, string key)
        {
            OnPptEvent(message, key);

        }


        public static void OnPptEvent(JObject message, string key)
        {

            // Unlike OnMyEvent, there is no default: a key outside "ppt1" to "ppt5", including the
            // empty default mark of ppt_stream, raises nothing.
            if (key == "ppt1")
            {
                PptEvent1?.Invoke(message);
            }
            else if (key == "ppt2")
            {
                PptEvent2?.Invoke(message);
            }
            else if (key == "ppt3")
            {
                PptEvent3?.Invoke(message);
            }
            else if (key == "ppt4")
            {
                PptEvent4?.Invoke(message);
            }
            else if (key == "ppt5")
            {
                PptEvent5?.Invoke(message);
            }


        }
    }
}
