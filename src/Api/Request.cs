/*
 * Sends commands to a backend over HTTP POST and turns the replies into JSON or into streamed
 * events. Each method builds its payload with Param.requestParam or Param.requestParam2 and
 * serializes it. Most methods then encrypt it with AesUtil or DesUtil, using a key built from the
 * URL's c= query value, and post it. The streaming methods read the reply line by line and pass
 * each parsed line to static events chosen by a routing key, through TriggerEvent/OnMyEvent or
 * TriggerPptEvent/OnPptEvent. Shared state is the static httpClient, the machineId setting, and
 * the APP.BreakeOutPut flag, which requestSWycLiu and ppt_stream set to "1" and then poll for "0"
 * so they can stop early.
 */
using daltelor.Common;
using daltelor.Utils;
using HandyControl.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;

namespace daltelor.Api
{
    public class Request
    {
        private string _name;
        public string Pos { get; set; }

        /// <summary>
        /// One client shared by the three requestSWycLiu* streaming methods; every other method
        /// here creates a new HttpClient per call.
        /// </summary>
        public static HttpClient httpClient = new();

        /// <summary>
        /// Posts an AES-encrypted request and returns the decrypted "data" field of the reply as a
        /// JObject. The cipher key is "winp" + the URL's c= value + a fragment taken from the
        /// machine id. Both encryption and decryption use that same key, so the server must build
        /// it the same way.
        /// </summary>
        public static async Task<JObject> requestSynth(string requestUrl, string cmd, JObject param)
        {
            JObject requestParamPlaintext = Param.requestParam(cmd, param);

            var client = new HttpClient();
            string requestParamJsonString = JsonConvert.SerializeObject(requestParamPlaintext);

            // Takes the text between the first "c=" and the next "&"; for "...?c=1070&x=1" this
            // gives "1070". An URL without "c=" makes index [1] throw.
            string key = requestUrl.Split("c=")[1].Split("&")[0];
            string machineId = "";
            string aeskey = $"";
            // This is the only method that creates and stores a machine id when none is saved. It
            // uses a 32-character GUID in "N" format, so the fragment below has a valid source
            // from then on.
            if (UserInfo.GetSettingString("machineId").Length > 0)
            {
                machineId = UserInfo.GetSettingString("machineId");
            }
            else
            {
                machineId = Guid.NewGuid().ToString("N");
                UserInfo.UpdateSettingString("machineId", machineId);
            }

            // Takes every fourth character starting at index 0. A 32-character id yields the
            // characters at 0, 4, …, 28, which is 8 characters. This differs from the 3/7/11/15
            // selection in request and newRequest, so those methods build a different key from the
            // same id.
            for (int i = 0; i < machineId.Length; i += 4)
            {
                aeskey += machineId[i].ToString();
            }

            string requestParamCiphertext = AesUtil.Encrypt(requestParamJsonString, "winp" + key + aeskey, "");

            var requestParam = new StringContent(requestParamCiphertext, Encoding.UTF8, "application/json");
            var response = await client.PostAsync(requestUrl, requestParam);

            string result = response.Content.ReadAsStringAsync().Result;

            // The reply must be JSON with a "data" property holding the ciphertext; if it is
            // missing, the indexer returns null and ToString throws.
            string responseCiphertext = JObject.Parse(result)["data"].ToString();
            var responseData = AesUtil.Decrypt(responseCiphertext, "winp" + key + aeskey, "");

            return JObject.Parse(responseData);
        }

        /// <summary>
        /// Posts a DES-encrypted body and returns the decrypted reply as a JObject. It returns null
        /// when the decrypted text is "error" (after showing a Growl notice) or when reading,
        /// decrypting or parsing throws.
        /// </summary>
        public static async Task<JObject> request(string requestUrl, string cmd, JObject param)
        {
            JObject requestParamPlaintext = Param.requestParam(cmd, param);

            var client = new HttpClient();
            // Only this method raises the timeout, to three minutes; the others keep the
            // HttpClient default.
            client.Timeout = TimeSpan.FromMinutes(3);

            string requestParamJsonString = JsonConvert.SerializeObject(requestParamPlaintext);

            //取机器码中的部分字符作为密钥
            string machineId = UserInfo.GetSettingString("machineId");
            string aeskey = "";
            // Needs a saved machine id of at least 16 characters, because it indexes positions 3,
            // 7, 11 and 15. Unlike requestSynth, it does not create an id when none is stored, and
            // this line sits outside the try block.
            aeskey = machineId[3].ToString() + machineId[7].ToString() + machineId[11].ToString() + machineId[15].ToString();

            // The key is the c= value followed by the four machine-id characters. For c=1070 and
            // an id whose characters 3/7/11/15 are a, b, c, d, the key is "1070abcd".
            string requestParamCiphertext = DesUtil.Encrypt(requestParamJsonString, requestUrl.Split("c=")[1].Split("&")[0] + aeskey);

            var requestParam = new StringContent(requestParamCiphertext, Encoding.UTF8, "text/html");

            JObject data = null;

            // The post sits outside the try, so network failures and timeouts propagate to the
            // caller instead of yielding null.
            var response = await client.PostAsync(requestUrl, requestParam);
            try
            {
                string result = response.Content.ReadAsStringAsync().Result;

                var responseData = DesUtil.Decrypt(result, requestUrl.Split("c=")[1].Split("&")[0] + aeskey);

                // The literal string "error" after decryption is the failure signal. Any other
                // text is cast to JObject, so a JSON array reply would throw here and be turned
                // into null by the catch.
                if (responseData != "error")
                {
                    data = (JObject)JsonConvert.DeserializeObject(responseData);
                }
                else
                {
                    Growl.Info("服务器请求失败");
                }
                return data;
            }
            catch
            {
                return data;
            }
        }
        /// <summary>
        /// Sends the payload as plain, unencrypted JSON. It reads the reply body but does not use
        /// it.
        /// </summary>
        public static async Task<JObject> requestAdvertisement(string requestUrl, string cmd, JObject param)
        {
            JObject requestParamPlaintext = Param.requestParam(cmd, param);

            HttpClient client = new();

            string requestParamJsonString = JsonConvert.SerializeObject(requestParamPlaintext);
            var requestParam = new StringContent(requestParamJsonString, Encoding.UTF8, "application/json");
            var response = await client.PostAsync(requestUrl, requestParam);

            string result = response.Content.ReadAsStringAsync().Result;

            return null;
        }

        /// <summary>
        /// Posts a DES-encrypted body keyed "sqx" + key + "w" and parses the reply as plain JSON
        /// without decrypting it. It returns null after a Growl notice when the reply body is
        /// exactly "error".
        /// </summary>
        public static async Task<JObject> requestSWyc(string requestUrl, string cmd, JObject param, string key)
        {
            JObject requestParamPlaintext = Param.requestParam2(cmd, param);

            var client = new HttpClient();
            string requestParamJsonString = JsonConvert.SerializeObject(requestParamPlaintext);
            string requestParamCiphertext = DesUtil.Encrypt(requestParamJsonString, "sqx" + key + "w");
            var requestParam = new StringContent(requestParamCiphertext, Encoding.UTF8, "application/json");

            JObject data = null;

            var response = await client.PostAsync(requestUrl, requestParam);

            string result = response.Content.ReadAsStringAsync().Result;

            if (result != "error")
            {
                data = (JObject)JsonConvert.DeserializeObject(result);
            }
            else
            {
                Growl.Info("服务器请求失败");
            }
            return data;

        }

        /// <summary>
        /// Treats substring as a case-insensitive regular expression and reports whether it matches
        /// at least once. Regex metacharacters in substring are therefore interpreted, not matched
        /// literally.
        /// </summary>
        public static bool HasDuplicateSubstring(string str, string substring)
        {
            Regex regex = new(substring, RegexOptions.IgnoreCase);
            MatchCollection matches = regex.Matches(str);
            return matches.Count > 0;
        }

        /// <summary>
        /// Streams a reply line by line and raises an event keyed by the key argument for each
        /// chunk. The same key also feeds the DES key "sqx" + key + "w". The returned string is
        /// always empty; results reach callers only through the events.
        /// </summary>
        public static async Task<string> requestSWycLiu(string requestUrl, string cmd, JObject param, string key)
        {
            // Arms the stop flag. If APP.BreakeOutPut becomes "0" while lines are still arriving,
            // the loop returns before handling the next line.
            APP.BreakeOutPut = "1";
            JObject requestParamPlaintext = Param.requestParam2(cmd, param);

            string requestParamJsonString = JsonConvert.SerializeObject(requestParamPlaintext);
            string requestParamCiphertext = DesUtil.Encrypt(requestParamJsonString, "sqx" + key + "w");
            var requestParam = new StringContent(requestParamCiphertext, Encoding.UTF8, "application/json");

            HttpRequestMessage httpreq = new HttpRequestMessage(HttpMethod.Post, requestUrl)
            {
                Content = requestParam,
            };

            // ResponseHeadersRead lets reading begin as soon as headers arrive, so events fire
            // while the body is still being sent.
            var response = await httpClient.SendAsync(httpreq, HttpCompletionOption.ResponseHeadersRead);
            var stream = await response.Content.ReadAsStreamAsync();
            var reader = new StreamReader(stream, Encoding.UTF8);
            while (await reader.ReadLineAsync() is string line)
            {
                if (APP.BreakeOutPut == "0")
                {
                    return "";
                }

                // Blank separator lines between stream records are skipped.
                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }

                // Strips an optional five-character "data:" prefix, so both prefixed stream lines
                // and bare JSON lines are accepted.
                JObject data = (JObject)JsonConvert.DeserializeObject(line.StartsWith("data:") ? line.Substring(5) : line);
                // On a non-200 code, raises one event with "message", or with data.outputContent
                // when "message" is empty, followed by "|". Then it stops reading.
                if (data["code"].ToString() != "200")
                {
                    string error2 = data["message"].ToString();
                    if (error2.Length > 0)
                    {
                        TriggerEvent(error2 + "|", key);
                    }
                    else
                    {
                        string error = data["data"]["outputContent"].ToString();
                        TriggerEvent(error + "|", key);
                    }
                    return "";
                }

                // A 200 code with a message other than "SUCCESS" means "message" itself holds
                // JSON. Its first illegalTexts entry, its result, and the first data.results entry
                // are joined by newlines and end with "|".
                if (data["code"].ToString() == "200" && data["message"].ToString() != "SUCCESS")
                {
                    JObject error2 = (JObject)JsonConvert.DeserializeObject(data["message"].ToString());
                    string error = error2["illegalTexts"][0].ToString() + "\n" + error2["result"].ToString() + "\n" + data["data"]["results"][0].ToString() + "|";
                    TriggerEvent(error, key);
                    return "";
                }

                string dataStr = data["data"].ToString();
                // An empty "data" chunk is reported as a lone "|". Listeners therefore get the
                // same trailing marker that error events end with.
                if (dataStr == "")
                {
                    TriggerEvent("|", key);
                }
                else
                {
                    TriggerEvent(dataStr, key);
                }
            }
            return "";
        }

        /// <summary>
        /// Same stream handling as requestSWycLiu, but the key argument only affects encryption.
        /// Every event goes to key "1014", and there is no stop-flag check. Error events use
        /// "message" alone, without the outputContent fallback.
        /// </summary>
        public static async Task<string> requestSWycLiu2(string requestUrl, string cmd, JObject param, string key)
        {
            JObject requestParamPlaintext = Param.requestParam2(cmd, param);

            string requestParamJsonString = JsonConvert.SerializeObject(requestParamPlaintext);
            string requestParamCiphertext = DesUtil.Encrypt(requestParamJsonString, "sqx" + key + "w");
            var requestParam = new StringContent(requestParamCiphertext, Encoding.UTF8, "application/json");

            HttpRequestMessage httpreq = new HttpRequestMessage(HttpMethod.Post, requestUrl)
            {
                Content = requestParam,
            };

            var response = await httpClient.SendAsync(httpreq, HttpCompletionOption.ResponseHeadersRead);
            var stream = await response.Content.ReadAsStreamAsync();
            var reader = new StreamReader(stream, Encoding.UTF8);
            while (await reader.ReadLineAsync() is string line)
            {
                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }

                // Always removes the first five characters, so every non-blank line must carry a
                // prefix of that length; a line shorter than five characters throws.
                JObject data = (JObject)JsonConvert.DeserializeObject(line.Substring(5));
                if (data["code"].ToString() != "200")
                {
                    TriggerEvent(data["message"].ToString() + "|", "1014");
                    return "";
                }

                if (data["code"].ToString() == "200" && data["message"].ToString() != "SUCCESS")
                {
                    JObject error2 = (JObject)JsonConvert.DeserializeObject(data["message"].ToString());
                    string error = error2["illegalTexts"][0].ToString() + "\n" + error2["result"].ToString() + "\n" + data["data"]["results"][0].ToString() + "|";
                    TriggerEvent(error, "1014");
                    return "";
                }

                string dataStr = data["data"].ToString();
                if (dataStr == "")
                {
                    TriggerEvent("|", "1014");
                }
                else
                {
                    TriggerEvent(dataStr, "1014");
                }
            }
            return "";
        }

        /// <summary>
        /// Identical to requestSWycLiu2 except that every event is routed to key "1015".
        /// </summary>
        public static async Task<string> requestSWycLiu3(string requestUrl, string cmd, JObject param, string key)
        {
            JObject requestParamPlaintext = Param.requestParam2(cmd, param);

            string requestParamJsonString = JsonConvert.SerializeObject(requestParamPlaintext);
            string requestParamCiphertext = DesUtil.Encrypt(requestParamJsonString, "sqx" + key + "w");
            var requestParam = new StringContent(requestParamCiphertext, Encoding.UTF8, "application/json");

            HttpRequestMessage httpreq = new HttpRequestMessage(HttpMethod.Post, requestUrl)
            {
                Content = requestParam,
            };

            var response = await httpClient.SendAsync(httpreq, HttpCompletionOption.ResponseHeadersRead);
            var stream = await response.Content.ReadAsStreamAsync();
            var reader = new StreamReader(stream, Encoding.UTF8);
            while (await reader.ReadLineAsync() is string line)
            {
                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }

                JObject data = (JObject)JsonConvert.DeserializeObject(line.Substring(5));
                if (data["code"].ToString() != "200")
                {
                    TriggerEvent(data["message"].ToString() + "|", "1015");
                    return "";
                }

                if (data["code"].ToString() == "200" && data["message"].ToString() != "SUCCESS")
                {
                    JObject error2 = (JObject)JsonConvert.DeserializeObject(data["message"].ToString());
                    string error = error2["illegalTexts"][0].ToString() + "\n" + error2["result"].ToString() + "\n" + data["data"]["results"][0].ToString() + "|";
                    TriggerEvent(error, "1015");
                    return "";
                }

                string dataStr = data["data"].ToString();
                if (dataStr == "")
                {
                    TriggerEvent("|", "1015");
                }
                else
                {
                    TriggerEvent(dataStr, "1015");
                }
            }

            return "";
        }

        /// <summary>
        /// Handler signature for the text events; subscribers receive one chunk of streamed or
        /// error text per call.
        /// </summary>
        public delegate void MyDelegate(string message);
        public static event MyDelegate MyEvent;
        public static event MyDelegate MyEvent1012;
        public static event MyDelegate MyEvent1013;
        public static event MyDelegate MyEvent1014;
        public static event MyDelegate MyEvent1015;
        public static event MyDelegate MyEvent1038;


        /// <summary>
        /// Thin entry point to OnMyEvent, used by all three streaming text methods.
        /// </summary>
        public static void TriggerEvent(string message, string key)
        {
            OnMyEvent(message, key);
        }

        /// <summary>
        /// Picks one event by exact key match. "1012", "1013", "1014", "1015" and "1038" each have
        /// their own event, and any other key, including null, goes to MyEvent. An event with no
        /// subscribers is skipped by ?. without error.
        /// </summary>
        public static void OnMyEvent(string message, string key)
        {
            if (key == "1012")
            {
                MyEvent1012?.Invoke(message);
            }
            else if (key == "1013")
            {
                MyEvent1013?.Invoke(message);
            }
            else if (key == "1014")
            {
                MyEvent1014?.Invoke(message);
            }
            else if (key == "1015")
            {
                MyEvent1015?.Invoke(message);
            }
            else if (key == "1038")
            {
                MyEvent1038?.Invoke(message);
            }
            else
            {
                MyEvent?.Invoke(message);
            }
        }



        /// <summary>
        /// Posts a DES-encrypted request and returns the reply parsed as plain JSON. On any
        /// exception it closes the main window's loading indicator and returns null.
        /// </summary>
        public static async Task<JObject> ppt(string requestUrl, string cmd, JObject param)
        {
            // The window is looked up before the try so the catch block can reach it. The catch
            // depends on an open MainWindow existing.
            var _mainWindow = System.Windows.Application.Current.Windows.Cast<System.Windows.Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;

            try
            {
                JObject requestParamPlaintext = Param.requestParam(cmd, param);

                Console.WriteLine("requestUrl----------" + requestUrl);
                Console.WriteLine("requestParamPlaintext----------" + requestParamPlaintext);

                // Replacing "c=" with "|" and splitting on '|' gives the same value as splitting
                // on "c=", as long as the URL contains no '|' before it.
                string key = requestUrl.Replace("c=", "|").Split('|')[1].Split('&')[0];
                var client = new HttpClient();
                string requestParamJsonString = JsonConvert.SerializeObject(requestParamPlaintext);
                string requestParamCiphertext = DesUtil.Encrypt(requestParamJsonString, "sqx" + key + "w");
                var requestParam = new StringContent(requestParamCiphertext, Encoding.UTF8, "application/json");
                var response = await client.PostAsync(requestUrl, requestParam);
                string result = response.Content.ReadAsStringAsync().Result;
                Console.WriteLine("result----------" + result);
                JObject data = (JObject)JsonConvert.DeserializeObject(result);
                return data;
            }
            catch (Exception ex)
            {
                _mainWindow.CloseLoading();
                return null;
            }

        }

        /// <summary>
        /// Streams a PPT-related reply. For cmd "pptTaskStream" it returns only the first record.
        /// For any other cmd it forwards each record to the PPT event chosen by mark and returns
        /// null.
        /// </summary>
        public static async Task<JObject> ppt_stream(string requestUrl, string cmd, JObject param, string mark = "")
        {
            APP.BreakeOutPut = "1";
            JObject requestParamPlaintext = Param.requestParam(cmd, param);

            Trace.WriteLine(requestUrl + "    " + requestParamPlaintext.ToString());

            string key = requestUrl.Replace("c=", "|").Split("|")[1].Split("&")[0];
            var client = new HttpClient();

            string requestParamJsonString = JsonConvert.SerializeObject(requestParamPlaintext);
            string requestParamCiphertext = DesUtil.Encrypt(requestParamJsonString, "sqx" + key + "w");
            var requestParam = new StringContent(requestParamCiphertext, Encoding.UTF8, "application/json");

            HttpRequestMessage httpRequest = new HttpRequestMessage(HttpMethod.Post, requestUrl)
            {
                Content = requestParam,
            };

            var response = await client.SendAsync(httpRequest, HttpCompletionOption.ResponseHeadersRead);
            var stream = await response.Content.ReadAsStreamAsync();
            var reader = new StreamReader(stream, Encoding.UTF8);

            // For this command, a single line reports the created task, so the method returns
            // after parsing that line and does not wait for more.
            if (cmd == "pptTaskStream")
            {
                //单行表示生成ppt任务，后续后台继续生成
                string line = await reader.ReadLineAsync();
                JObject data = (JObject)JsonConvert.DeserializeObject(line.Substring(5));
                return data;
            }

            while (await reader.ReadLineAsync() is string streamLine)
            {
                Trace.WriteLine("------------" + streamLine);

                if (APP.BreakeOutPut == "0")
                {
                    return null;
                }
                // Blank lines are skipped, and every non-blank line must start with the
                // five-character prefix removed below.
                if (string.IsNullOrEmpty(streamLine))
                {
                    continue;
                }

                JObject data = (JObject)JsonConvert.DeserializeObject(streamLine.Substring(5));
                // With the default mark "" no PPT event matches, so the records are parsed but no
                // listener receives them.
                TriggerPptEvent(data, mark);
            }
            return null;
        }

        public static event NewRequest.PptDelegate PptEvent1;
        public static event NewRequest.PptDelegate PptEvent2;
        public static event NewRequest.PptDelegate PptEvent3;
        public static event NewRequest.PptDelegate PptEvent4;
        public static event NewRequest.PptDelegate PptEvent5;

        /// <summary>
        /// Thin entry point to OnPptEvent, called for each streamed record in ppt_stream.
        /// </summary>
        public static void TriggerPptEvent(JObject message, string key)
        {
            OnPptEvent(message, key);
        }

        /// <summary>
        /// Maps "ppt1" through "ppt5" to PptEvent1 through PptEvent5. Any other key raises nothing,
        /// because there is no fallback branch.
        /// </summary>
        public static void OnPptEvent(JObject message, string key)
        {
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

        /// <summary>
        /// Like request, it uses the c= value plus machine-id characters 3, 7, 11 and 15 as the DES
        /// key. Here, though, success means a "code" of "0", not "200". On any other code it shows
        /// "descinfo" followed by cmd in a message box and returns null.
        /// </summary>
        public static async Task<JObject> newRequest(string requestUrl, string cmd, JObject param)
        {

            JObject requestParamPlaintext = Param.requestParam(cmd, param);

            Trace.WriteLine("requestUrl----------" + requestUrl);
            Trace.WriteLine("requestParamPlaintext----------" + requestParamPlaintext);

            HttpClientHandler handler = new HttpClientHandler();
            handler.Proxy = null;

            var client = new HttpClient(handler);

            string requestParamJsonString = JsonConvert.SerializeObject(requestParamPlaintext);

            string machineId = UserInfo.GetSettingString("machineId");
            string aeskey = "";
            // Requires a stored machine id of at least 16 characters; nothing here creates one.
            aeskey = machineId[3].ToString() + machineId[7].ToString() + machineId[11].ToString() + machineId[15].ToString();

            string requestParamCiphertext = DesUtil.Encrypt(requestParamJsonString, requestUrl.Replace("c=", "|").Split('|')[1].Split('&')[0] + aeskey);

            var requestParam = new StringContent(requestParamCiphertext, Encoding.UTF8, "text/html");

            var response = await client.PostAsync(requestUrl, requestParam);

            string result = response.Content.ReadAsStringAsync().Result;
            var responseData = DesUtil.Decrypt(result, requestUrl.Replace("c=", "|").Split('|')[1].Split('&')[0] + aeskey);

            JObject data = (JObject)JsonConvert.DeserializeObject(responseData);

            // No try block surrounds this method, so network, decryption or parse failures, or a
            // missing "code" or "descinfo", propagate to the caller.
            if (data["code"].ToString() != "0")
            {
                System.Windows.MessageBox.Show(data["descinfo"].ToString() + cmd);
                return null;
            }

            return data;
        }

        /// <summary>
        /// Posts a DES-encrypted request whose reply is JSON with "code", "message" and an
        /// encrypted "data" string, and returns "data" decrypted and parsed. It returns null on
        /// errors, after whichever UI action the message calls for.
        /// </summary>
        public static async Task<JObject> DecryptData(string requestUrl, string cmd, JObject param)
        {
            var _mainWindow = System.Windows.Application.Current.Windows.Cast<System.Windows.Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
            try
            {
                JObject requestParamPlaintext = Param.requestParam(cmd, param);

                Console.WriteLine("requestUrl:" + requestUrl);
                Console.WriteLine("requestParamPlaintext:" + requestParamPlaintext);

                string key = requestUrl.Replace("c=", "|").Split('|')[1].Split('&')[0];
                var client = new HttpClient();
                string requestParamJsonString = JsonConvert.SerializeObject(requestParamPlaintext);
                string requestParamCiphertext = DesUtil.Encrypt(requestParamJsonString, "sqx" + key + "w");
                var requestParam = new StringContent(requestParamCiphertext, Encoding.UTF8, "application/json");
                var response = await client.PostAsync(requestUrl, requestParam);
                string result = response.Content.ReadAsStringAsync().Result;
                JObject result_ = (JObject)JsonConvert.DeserializeObject(result);

                // For c=1070 the "data" field is decrypted before "code" is checked. As a result,
                // a non-200 reply for this key reaches the decrypt step, and if decryption throws,
                // the catch below handles it.
                if (key == "1070")
                {
                    string decrypted = DesUtil.Decrypt(result_["data"].ToString(), "sqx" + key + "w");
                    return (JObject)JsonConvert.DeserializeObject(decrypted);
                }

                if (result_["code"].ToString() != "200")
                {
                    //当请求数据库时api报错，直接返回
                    if (result_["message"].ToString().Contains("接口内部"))
                    {
                        return null;
                    }
                    //当会员到期或余额不足锁定用户
                    if (result_["message"].ToString().Contains("非会员") || result_["message"].ToString().Contains("不足"))
                    {
                        // Calls the main window's ClickVip handler with null sender and args, then
                        // returns null; callers must handle the null result.
                        _mainWindow.ClickVip(null, null);
                        return null;
                    }
                    // Any other non-200 message is shown to the user as it is.
                    System.Windows.MessageBox.Show(result_["message"].ToString());
                    return null;
                }
                string responseData = DesUtil.Decrypt(result_["data"].ToString(), "sqx" + key + "w");
                JObject data = (JObject)JsonConvert.DeserializeObject(responseData);

                return data;
            }
            catch (Exception ex)
            {
                _mainWindow.CloseLoading();
                return null;
            }

        }


        /// <summary>
        /// Same flow as DecryptData, but the decrypted payload must be a JSON array. It has no
        /// c=1070 branch and no ClickVip branch. A payload that is an object fails the cast, and
        /// the catch returns null after closing the loading indicator.
        /// </summary>
        public static async Task<JArray> DecryptData_JArray(string requestUrl, string cmd, JObject param)
        {
            var _mainWindow = System.Windows.Application.Current.Windows.Cast<System.Windows.Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
            try
            {
                JObject requestParamPlaintext = Param.requestParam(cmd, param);
                string key = requestUrl.Replace("c=", "|").Split('|')[1].Split('&')[0];
                var client = new HttpClient();
                string requestParamJsonString = JsonConvert.SerializeObject(requestParamPlaintext);
                string requestParamCiphertext = DesUtil.Encrypt(requestParamJsonString, "sqx" + key + "w");
                var requestParam = new StringContent(requestParamCiphertext, Encoding.UTF8, "application/json");
                var response = await client.PostAsync(requestUrl, requestParam);
                string result = response.Content.ReadAsStringAsync().Result;
                JObject result_ = (JObject)JsonConvert.DeserializeObject(result);
                if (result_["code"].ToString() != "200")
                {
                    //当请求数据库时api报错，直接返回
                    if (result_["message"].ToString().Contains("接口内部"))
                    {
                        return null;
                    }
                    System.Windows.MessageBox.Show(result_["message"].ToString());
                    return null;
                }
                string responseData = DesUtil.Decrypt(result_["data"].ToString(), "sqx" + key + "w");
                JArray data = (JArray)JsonConvert.DeserializeObject(responseData);

                return data;
            }
            catch (Exception ex)
            {
                _mainWindow.CloseLoading();
                return null;
            }

        }
    }
}
