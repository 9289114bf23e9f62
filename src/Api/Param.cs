/*
 * Builds JSON request envelopes shaped as cmd, base and param, where base holds device, session
 * and client fields taken from APP values and the UserInfo settings store. The two builders fill
 * different base fields and apiVersion values, and only requestParam repeats appid at the top
 * level and stamps a timestamp. GetBaseString reuses requestParam to serialize just its base
 * block.
 */
using daltelor.Common;
using daltelor.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace daltelor.Api
{
    public class Param
    {
        public static JObject requestParam(string cmd, JObject param)
        {
            JObject _base = new JObject();
            _base.Add("ap", "wifi");
            _base.Add("appid", APP.AppId);
            // Both "d" and "deviceid" take the same machineId setting.
            _base.Add("d", UserInfo.GetSettingString("machineId"));
            _base.Add("deviceid", UserInfo.GetSettingString("machineId"));
            _base.Add("lg", "zh_hans");
            _base.Add("df", APP.AdDf);
            _base.Add("osid", "win");
            _base.Add("sid", UserInfo.GetSettingString("sid"));
            _base.Add("apiVersion", "3");
            _base.Add("ua", "HUAWEI|PAR-AL00|PAR-AL00|8.1.0|1080*2218");
            _base.Add("userid", UserInfo.GetSettingString("userid"));
            _base.Add("sha1", APP.Sha1);
            _base.Add("sign", "YOUR_SIGN");
            _base.Add("version", 1);
            // Whole seconds since the Unix epoch in UTC; Convert.ToInt64 rounds the fractional
            // part, so 7200.6 seconds becomes 7201.
            _base.Add("timestamp", Convert.ToInt64((DateTime.Now.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds));
            _base.Add("viptype", "");


            JObject _params = new JObject();
            _params.Add("cmd", cmd);
            _params.Add("base", _base);
            _params.Add("appid", APP.AppId);
            _params.Add("param", param);
            return _params;
        }

        /// <summary>
        /// Unlike requestParam, sends no timestamp, sha1, sign or top-level appid.
        /// </summary>
        public static JObject requestParam2(string cmd, JObject param)
        {
            JObject _base = new JObject();
            _base.Add("ap", "wifi");
            _base.Add("appid", APP.AppId);
            _base.Add("deviceid", UserInfo.GetSettingString("machineId"));
            _base.Add("lg", "zh_hans");
            _base.Add("df", APP.AdDf);
            _base.Add("osid", "win");
            _base.Add("sid", UserInfo.GetSettingString("sid"));
            _base.Add("ua", "HUAWEI|PAR-AL00|PAR-AL00|8.1.0|1080*2218");

            _base.Add("userid", UserInfo.GetSettingString("userid"));
            _base.Add("version", 1);
            _base.Add("apiVersion", "2");
            // The key here is camel-cased "vipType", while requestParam uses "viptype".
            _base.Add("vipType", "0");
            _base.Add("deductGold", true);
            _base.Add("token", APP.PaintingToken);

            JObject _params = new JObject();
            _params.Add("cmd", cmd);
            _params.Add("base", _base);
            _params.Add("param", param);
            return _params;
        }

        public static string GetBaseString()
        {

            // The dummy command and empty param are thrown away; only base is kept, so each call
            // carries a fresh timestamp.
            JObject _params = Param.requestParam("cmd", new JObject());

            var _base = (JObject)_params.GetValue("base");
            string _baseString = JsonConvert.SerializeObject(_base);
            return _baseString;
        }
    }
}
