/*
 * Reports ad conversion events for a first login, a VIP purchase and a VIP click. GetAdCode reads
 * the channel and code from code.txt into APP.AdDf and APP.AdvertiseCode, which every report
 * method reads, so it has to run first. Each report builds a JObject with click_id, eventType, ip
 * and code and sends it through the RequestApi method that matches APP.AdDf. The "win360ad"
 * channel instead gets its own payload and event number through Xzgjweb, and any other AdDf value
 * sends nothing; responses are not inspected.
 */
using daltelor.Api;
using daltelor.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;

namespace daltelor.Utils
{
    internal class Advertisement

        
    {
        /// <summary>
        /// Sends event 25, or event 1 on win360ad, only when isFirstLogin is exactly "True";
        /// request failures are caught.
        /// </summary>
        public static async void AdFirstLogin(string isFirstLogin)
        {
            try
            {
                if (isFirstLogin == "True")
                {
                    JObject param = new JObject();
                    param.Add("click_id", "");
                    param.Add("eventType", "25");
                    param.Add("code", APP.AdvertiseCode);
                    param.Add("ip", UserInfo.GetSettingString("ExternalIp").ToString());
                    if (APP.AdDf == "bd1")
                    {
                        JObject resultJson = await RequestApi.Advertisement(param);
                    }
                    else if(APP.AdDf == "bd2"){
                        JObject resultJson = await RequestApi.Advertisement2(param);
                    }
                    else if (APP.AdDf == "bd3")
                    {    
                        JObject resultJson = await RequestApi.Advertisement3(param);
                    }
                    else if (APP.AdDf == "bd4")
                    {
                        
                            JObject resultJson = await RequestApi.Advertisement4(param);
                        
                    }
                    else if (APP.AdDf == "win360ad")
                    {
                        JObject param1 = new JObject();
                        param1.Add("click_id", "");
                        param1.Add("eventType", "1");
                        param1.Add("ip", UserInfo.GetSettingString("ExternalIp").ToString());
                        JObject resultJson = await RequestApi.Xzgjweb(param1);
                    }
                }

            }catch(Exception ex)
            {
            }
            // Runs after the report has finished or failed, whatever isFirstLogin was, and its
            // Task is not awaited.
            Login.GetUserInfo();

        }

        /// <summary>
        /// Sends event 10 with lastFee, or event 2 on win360ad, only when vipendtime differs from
        /// OldVipTime and is not "0": old "0" and a new expiry time sends it, while an unchanged
        /// value sends nothing. Login.GetUserInfo passes the value it read before refreshing.
        /// </summary>
        public static async void AdVipPay(string OldVipTime)
        {
            string vipendtime_new = UserInfo.GetSettingString("vipendtime");
            string fee = UserInfo.GetSettingString("lastFee");
            if (OldVipTime != vipendtime_new&& vipendtime_new!="0")
            {
                JObject param = new JObject();
                param.Add("click_id", "");
                param.Add("eventType", "10");
                param.Add("fee", fee);
                param.Add("ip", UserInfo.GetSettingString("ExternalIp").ToString());
                param.Add("code", APP.AdvertiseCode);
                if (APP.AdDf == "bd1")
                {
                    JObject resultJson = await RequestApi.Advertisement(param);
                }
                else if(APP.AdDf == "bd2")
                {
                    JObject resultJson = await RequestApi.Advertisement2(param);
                }
                else if (APP.AdDf == "bd3")
                {
                    JObject resultJson = await RequestApi.Advertisement3(param);
                }
                else if (APP.AdDf == "bd4")
                {
                    JObject resultJson = await RequestApi.Advertisement4(param);
                }
                else if (APP.AdDf == "win360ad")
                {
                    JObject param1 = new JObject();
                    param1.Add("click_id", "");
                    param1.Add("eventType", "2");
                    param1.Add("trans_id", "");
                    param1.Add("fee", fee);
                    param1.Add("ip", UserInfo.GetSettingString("ExternalIp").ToString());
                    JObject resultJson = await RequestApi.Xzgjweb(param1);
                }
            }
        }



       /// <summary>
       /// Sends event 7, or event 4 on win360ad, on every call with no condition; request failures
       /// are caught.
       /// </summary>
       public static async void AdClickVip()
        {
            try
            {
                JObject param = new JObject();
                param.Add("click_id", "");
                param.Add("eventType", "7");
                param.Add("ip", UserInfo.GetSettingString("ExternalIp").ToString());
                param.Add("code", APP.AdvertiseCode);
                if (APP.AdDf == "bd1")
                {
                    JObject resultJson = await RequestApi.Advertisement(param);
                }
                else if (APP.AdDf == "bd2")
                {
                    JObject resultJson = await RequestApi.Advertisement2(param);
                }
                else if (APP.AdDf == "bd3")
                {
                    JObject resultJson = await RequestApi.Advertisement3(param);
                }
                else if (APP.AdDf == "bd4")
                {
                    JObject resultJson = await RequestApi.Advertisement4(param);
                }
                else if (APP.AdDf == "win360ad")
                {
                    JObject param1 = new JObject();
                    param1.Add("click_id", "");
                    param1.Add("eventType", "4");
                    param1.Add("ip", UserInfo.GetSettingString("ExternalIp").ToString());
                    JObject resultJson = await RequestApi.Xzgjweb(param1);
                }
            }
            catch(Exception ex)
            {

            }
        }



        /// <summary>
        /// Reads code.txt relative to the working directory: "bd2_ABC" sets AdDf to "bd2" and
        /// AdvertiseCode to "ABC", while text without "_" sets only AdvertiseCode and leaves AdDf
        /// as it was.
        /// </summary>
        public static void GetAdCode()
        {
            try
            {
                
                StreamReader sr = new StreamReader(@".\code.txt");
                string code = sr.ReadToEnd();
                // The whole file text is used, so a trailing line break stays in the code; with
                // more than one "_" only the first two parts are kept.
                if (code.Contains("_"))
                {
                    var AdCode = code.Split("_");
                    APP.AdDf = AdCode[0];
                    APP.AdvertiseCode = AdCode[1];
                }
                else
                {
                    APP.AdvertiseCode = code;
                }
                sr.Close();
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing file, takes AdDf from the "Different" setting and
                // leaves AdvertiseCode unchanged.
                APP.AdDf = UserInfo.GetSettingString("Different");
            }
        }


    }
}
