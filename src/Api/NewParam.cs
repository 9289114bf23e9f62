/*
 * Builds the common request envelope sent to the server: requestParam wraps a caller's command
 * name and parameter object together with a "base" block of client and device fields, and
 * GetBaseString serializes only that base block. The base block reads the stored user id and
 * machine id from UserInfo settings and queries WMI for the machine model each time it is built,
 * so every envelope reflects the current settings. GetWMIValue returns the first non-null value of
 * the requested property, or a fixed fallback string when nothing is found or the query throws.
 */
using daltelor.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Management;
using static System.Net.Mime.MediaTypeNames;

namespace daltelor.Api
{
    public class NewParam
    {


        public static JObject requestParam(string cmd, JObject param, String time = "0")
        {
            JObject temp_data = new JObject();

            temp_data.Add("df", Common.APP.AdDf);
            temp_data.Add("version", "1.5.5");
            // A missing or empty stored user id is sent as the number 0 rather than a string, so
            // the JSON type of "userid" differs between the two branches.
            if (UserInfo.GetSettingString("userid") != null && UserInfo.GetSettingString("userid").Length > 0)
            {
                temp_data.Add("userid", UserInfo.GetSettingString("userid"));
            }
            else
            {
                temp_data.Add("userid", 0);
            }
            temp_data.Add("lg", "zh_hans");
            temp_data.Add("unionid", "0");
            temp_data.Add("osid", "win");
            temp_data.Add("pid", "mix");
            // A WMI query runs on every envelope build; when it fails or finds nothing, "model"
            // gets the fixed fallback text from GetWMIValue.
            string model = GetWMIValue("Win32_ComputerSystem", "Model");
            temp_data.Add("model", model);
            temp_data.Add("deviceid", UserInfo.GetSettingString("machineId"));

            JObject final_;
            final_ = new JObject();
            final_.Add("cmd", cmd);
            final_.Add("base", temp_data);
            final_.Add("param", param);
            return final_;
        }

        public static string GetBaseString() {


            JObject final_;
            // Builds an envelope with a placeholder command and an empty param only to reuse the
            // base block construction, then keeps just "base".
            final_ = requestParam("cmd", new JObject(), "0");

            JObject old_b = (JObject)final_.GetValue("base");

            string str = JsonConvert.SerializeObject(old_b);

            return str;
        }

        internal static string GetWMIValue(string className, string propertyName)
        {
            try
            {
                // The class and property names are interpolated straight into the WQL text, so
                // callers must pass plain identifiers.
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher($"SELECT {propertyName} FROM {className}"))
                {
                    foreach (ManagementObject obj in searcher.Get())
                    {
                        if (obj[propertyName] != null)
                        {
                            return obj[propertyName].ToString();
                        }
                    }
                }
            }
            catch
            {
                // 如果查询失败，返回默认值
            }
            return "未知";
        }
    }
}
