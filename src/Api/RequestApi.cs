/*
 * Maps each backend operation the client uses to a request URL and an operation name, then passes
 * the caller's JSON parameters unchanged to one of the helpers on Request and returns that
 * helper's task for the caller to await. URLs are built at call time from settings on Common.APP:
 * a base address, an operation code in c, a version in v and the app id in a, with many also
 * carrying TimeStamp in t and MachineId in d. The base address and the Request helper chosen
 * decide the transport, and each group of methods shares one of them: request, newRequest,
 * requestSynth, requestSWyc, the requestSWycLiu family, ppt, ppt_stream, DecryptData,
 * DecryptData_JArray or requestAdvertisement. No method keeps state of its own; everything shared
 * is read from Common.APP, so those values need to be in place before the first call. Most methods
 * return a JObject task, the chat streaming ones a string task, and storyBoarding a JArray task.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;

namespace daltelor.Api
{
    /// <summary>
    /// Every member is static, so there is nothing to construct or dispose, and the methods depend
    /// on one another only through the shared Common.APP values.
    /// </summary>
    public class RequestApi
    {
        /// <summary>
        /// 履历同步作品接口
        /// </summary>
        public static Task<JObject> GenerateMp4(JObject param)
        {
            // The requestSynth group builds on BaseUrl_mainData with the /wintts/tts/api/ prefix
            // and puts the c, v, t, a and d fields straight after that prefix; v is fixed at 2.2
            // here instead of coming from Common.APP.Version. For example, with base B, time stamp
            // 100, app id 7 and machine id m, the result is
            // B/wintts/tts/api/c=1004&v=2.2&t=100&a=7&d=m.
            String api = Common.APP.BaseUrl_mainData + "/wintts/tts/api/c=1004&v=2.2&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            // The second argument names the operation for requestSynth. The method is not async
            // and returns the helper's task as is, so any result or failure reaches whoever awaits
            // it.
            return Request.requestSynth(api, "generateMp4", param);
        }

        /// <summary>
        /// 小工具接口-三合一
        /// </summary>
        public static Task<JObject> SmallTools(JObject param)
        {
            // Only the c value and the operation name on the next line differ from GenerateMp4; v
            // is again the fixed 2.2.
            String api = Common.APP.BaseUrl_mainData + "/wintts/tts/api/c=1005&v=2.2&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.requestSynth(api, "smallTools", param);
        }

        /// <summary>
        /// MD5批量修改接口
        /// </summary>
        public static Task<JObject> Md5modify(JObject param)
        {
            // Also fixes v at 2.2. The operation name is passed exactly as written, lower-case
            // md5modify, which differs in case from the method name.
            String api = Common.APP.BaseUrl_mainData + "/wintts/tts/api/c=1010&v=2.2&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.requestSynth(api, "md5modify", param);
        }
        /// <summary>
        /// 导入本地文件
        /// </summary>
        public static Task<JObject> uploadFileToOss(JObject param)
        {
            // Unlike the three calls above on the same base, this one takes v from
            // Common.APP.Version, so its URL changes with the application version while theirs
            // stays at 2.2.
            String api = Common.APP.BaseUrl_mainData + "/wintts/tts/api/c=1003&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.requestSynth(api, "uploadFileToOss", param);
        }

        #region 云同步接口
        /// <summary>
        /// 云同步历史作品接口
        /// </summary>
        public static Task<JObject> getUserWorks(JObject param)
        {
            // The cloud-sync pair uses the /api/api.php path under BaseUrl_data, while the other
            // BaseUrl_data calls below use /api.php directly under the base, so moving either
            // method to the other path shape changes the address it reaches.
            String api = Common.APP.BaseUrl_data + "/api/api.php?c=1064&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            // Request receives QueryUserWorks, not the method name getUserWorks; searching by one
            // will not find the other.
            return Request.request(api, "QueryUserWorks", param);
        }
        /// <summary>
        /// 用户作品管理接口
        /// </summary>
        public static Task<JObject> managerUserWorks(JObject param)
        {
            String api = Common.APP.BaseUrl_data + "/api/api.php?c=1063&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            // Same path shape as getUserWorks with code 1063 and the operation name
            // ManagerUserWorks.
            return Request.request(api, "ManagerUserWorks", param);
        }
        #endregion

        /// <summary>
        /// 获取账单记录
        /// </summary>
        public static Task<JObject> getBills(JObject param)
        {
            // Standard BaseUrl_data layout used by most methods in this class:
            // /api.php?c=code&v=Version&t=TimeStamp&a=AppId&d=MachineId, each value read from
            // Common.APP when the string is built. With version 3, time stamp 100, app id 7 and
            // machine id m this gives /api.php?c=1030&v=3&t=100&a=7&d=m.
            String api = Common.APP.BaseUrl_data + "/api.php?c=1030&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            // Request.request is the helper shared by the plain BaseUrl_data calls; it receives
            // the URL, the operation name GetBills and the caller's param.
            return Request.request(api, "GetBills", param);
        }

        /// <summary>
        /// 视频解析接口
        /// </summary>
        public static Task<JObject> videoParse(JObject param)
        {
            // C# names are case-sensitive, so this videoParse and the VideoParse further down are
            // separate methods: this one goes to BaseUrl_data with code 1108 through
            // Request.request, the other to TuiwenUrl with code 1054 through requestSWyc.
            String api = Common.APP.BaseUrl_data + "/api.php?c=1108&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.request(api, "VideoParse", param);
        }

        /// <summary>
        /// 申请发票
        /// </summary>
        public static Task<JObject> ApplyInvoice(JObject param)
        {
            // Standard BaseUrl_data layout; the code 1177 and the operation name ApplyInvoice are
            // the only parts that differ from its neighbours.
            String api = Common.APP.BaseUrl_data + "/api.php?c=1177&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.request(api, "ApplyInvoice", param);
        }

        /// <summary>
        /// 发送验证码
        /// </summary>
        public static Task<JObject> sendAuthCode(JObject param)
        {
            // Same layout again; only the c code and the operation name SendAuthCode set this call
            // apart.
            String api = Common.APP.BaseUrl_data + "/api.php?c=1057&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.request(api, "SendAuthCode", param);
        }

        /// <summary>
        /// 赚取零钱
        /// </summary>
        public static Task<JObject> earnCoins(JObject param)
        {
            String api = Common.APP.BaseUrl_data + "/api.php?c=1031&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.request(api, "EarnCoins", param);
        }

        /// <summary>
        /// 统计ai功能使用次数
        /// </summary>
        public static Task<JObject> aiLimit(JObject param)
        {
            // The operation name AiLimit is sent through Request.request like the other
            // BaseUrl_data calls; any counting happens behind that helper, not here.
            String api = Common.APP.BaseUrl_data + "/api.php?c=1114&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.request(api, "AiLimit", param);
        }

        /// <summary>
        /// 微信、谷歌登录
        /// </summary>
        public static Task<JObject> thirdPartyLogin(JObject param)
        {
            // Code 1090 here is on BaseUrl_data; generateRemark also uses 1090 but under PPTUrl,
            // so a c value alone does not identify an endpoint without its base.
            String api = Common.APP.BaseUrl_data + "/api.php?c=1090&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.request(api, "ThirdPartyLogin", param);
        }

        /// <summary>
        /// 获取微信支付二维码
        /// </summary>
        public static Task<JObject> getPaymentInfo(JObject param)
        {
            String api = Common.APP.BaseUrl_data + "/api.php?c=1117&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.request(api, "GetPaymentInfo", param);
        }

        /// <summary>
        /// 获取微信支付条形码
        /// </summary>
        public static Task<JObject> getWXPayBarcode(JObject param)
        {
            // The operation name WXPayWin differs from the method name getWXPayBarcode.
            String api = Common.APP.BaseUrl_data + "/api.php?c=1097&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.request(api, "WXPayWin", param);
        }

        /// <summary>
        /// 获取支付宝支付二维码
        /// </summary>
        public static Task<JObject> aliPayQRcode(JObject param)
        {
            // The operation name AliPayQRcode is passed with this exact casing.
            String api = Common.APP.BaseUrl_data + "/api.php?c=1143&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.request(api, "AliPayQRcode", param);
        }

        /// <summary>
        /// 查询产品信息
        /// </summary>
        public static Task<JObject> queryProductInfo(JObject param)
        {
            String api = Common.APP.BaseUrl_data + "/api.php?c=1041&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.request(api, "QueryProductInfo", param);
        }

        /// <summary>
        /// 灰度接口
        /// </summary>
        public static Task<JObject> GrayControl(JObject param)
        {
            // The reply from GrayControl comes back as the JObject task returned by
            // Request.request; this method does not inspect it.
            String api = Common.APP.BaseUrl_data + "/api.php?c=1017&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.request(api, "GrayControl", param);
        }

        /// <summary>
        /// 发送建议
        /// </summary>
        public static Task<JObject> SendAdvice(JObject param)
        {
            String api = Common.APP.BaseUrl_data + "/api.php?c=1112&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.request(api, "SendAdvice", param);
        }

        /// <summary>
        /// 查看优惠券
        /// </summary>
        public static Task<JObject> GetCouponInfo(JObject param)
        {
            // The operation name is CouponInfo, without the Get prefix of the method name.
            String api = Common.APP.BaseUrl_data + "/api.php?c=1076&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.request(api, "CouponInfo", param);
        }

        ///////////// ai自动化音视频创作工具 后台 接口/////////////

        /// <summary>
        ///  AIchat应用
        /// </summary>
        public static Task<JObject> GetDictInfo(JObject param)
        {
            // The chat base is joined to c= with no separator in between, so any separator before
            // the first query field has to be part of ChatUrl itself. These chat URLs fix v at 4
            // and leave out t and d, unlike the BaseUrl_data calls.
            String api = Common.APP.ChatUrl + "c=1018&v=4&a=" + Common.APP.AppId;
            // requestSWyc takes the code a second time as its last argument; it is the same 1018
            // as in the URL, so a change to one needs the same change in the other.
            return Request.requestSWyc(api, "getDictInfo", param, "1018");
        }

        /// <summary>
        ///  AIchat应用 流式
        /// </summary>
        public static Task<String> ChatApi2(JObject param, string type = "")
        {
            // type selects the streaming helper: "1" uses requestSWycLiu2, "2" uses
            // requestSWycLiu3, and anything else, including the default empty string and null
            // (string == null is false against both literals), uses requestSWycLiu. All three
            // branches build the same URL and send bdStream with code 1012.
            if (type == "1")
            {
                String api = Common.APP.ChatUrl + "c=1012&v=4&a=" + Common.APP.AppId;
                return Request.requestSWycLiu2(api, "bdStream", param, "1012");
            }
            else if (type == "2")
            {
                // Checked only after "1" fails; string equality in C# is exact and ordinal, so
                // values such as " 2" or "02" skip this branch as well and fall to the last one.
                String api = Common.APP.ChatUrl + "c=1012&v=4&a=" + Common.APP.AppId;
                return Request.requestSWycLiu3(api, "bdStream", param, "1012");
            }
            else
            {
                String api = Common.APP.ChatUrl + "c=1012&v=4&a=" + Common.APP.AppId;
                // Default branch. The result is a string task rather than a JObject, so the caller
                // handles whatever text requestSWycLiu produces.
                return Request.requestSWycLiu(api, "bdStream", param, "1012");
            }
        }

        /// <summary>
        ///  AIchat应用 伪流式
        /// </summary>
        public static Task<String> PseudoAzure(JObject param)
        {
            // PseudoAzure and PseudoMaxAzure both go through requestSWycLiu and return string
            // tasks; they differ only in code (1020 against 1019) and operation name.
            String api = Common.APP.ChatUrl + "c=1020&v=4&a=" + Common.APP.AppId;
            return Request.requestSWycLiu(api, "pseudoBd", param, "1020");
        }

        /// <summary>
        ///  AIchat应用 伪流式3.5
        /// </summary>
        public static Task<String> PseudoMaxAzure(JObject param)
        {
            String api = Common.APP.ChatUrl + "c=1019&v=4&a=" + Common.APP.AppId;
            return Request.requestSWycLiu(api, "pseudoMaxBd", param, "1019");
        }

        /// <summary>
        ///  AIchat应用 新流式
        /// </summary>
        public static Task<String> BdStreamNew(JObject param)
        {
            // Code 1013 here is under ChatUrl; AiImage also builds 1013 but under PaintUrl, so the
            // two reach different addresses.
            String api = Common.APP.ChatUrl + "c=1013&v=4&a=" + Common.APP.AppId;
            return Request.requestSWycLiu(api, "bdStreamNew", param, "1013");
        }

        /// <summary>
        ///  ai对话 流式 魔法算法
        /// </summary>
        public static Task<String> MagicChatStream(JObject param)
        {
            // Code 1038 is used here under ChatUrl and again by deleteTask under TuiwenUrl.
            String api = Common.APP.ChatUrl + "c=1038&v=4&a=" + Common.APP.AppId;
            return Request.requestSWycLiu(api, "magicChatStream", param, "1038");
        }

        /// <summary>
        ///  AIPaint应用
        /// </summary>
        public static Task<JObject> GetPaintToken(JObject param)
        {
            // Although grouped with the paint calls, GetPaintToken uses the BaseUrl_data layout
            // and Request.request and sends the name MixAuthToken, whereas GetFreeTimes and
            // AiImage use PaintUrl and requestSWyc.
            String api = Common.APP.BaseUrl_data + "/api.php?c=1106&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.request(api, "MixAuthToken", param);
        }

        /// <summary>
        ///  AIPaint应用
        /// </summary>
        public static Task<JObject> GetFreeTimes(JObject param)
        {
            // PaintUrl follows the same joining rule as ChatUrl: c= is appended directly, v is
            // fixed at 4, and neither t nor d is added.
            String api = Common.APP.PaintUrl + "c=1016&v=4&a=" + Common.APP.AppId;
            return Request.requestSWyc(api, "getFreeTimes", param, "1016");
        }

        /// <summary>
        /// ai绘图
        /// </summary>
        public static Task<JObject> AiImage(JObject param, int type)
        {
            // type 0 selects code 1013 with the operation aiImage; every other value, negative
            // numbers included, selects 1017 with imgToImg. For example, type 1 and type -1 both
            // go to imgToImg.
            if (type == 0)
            {
                String api = Common.APP.PaintUrl + "c=1013&v=4&a=" + Common.APP.AppId;
                return Request.requestSWyc(api, "aiImage", param, "1013");
            }
            else
            {
                String api = Common.APP.PaintUrl + "c=1017&v=4&a=" + Common.APP.AppId;
                // The code string 1017 passed to requestSWyc matches the c value built on the line
                // above.
                return Request.requestSWyc(api, "imgToImg", param, "1017");
            }
        }

        /// <summary>
        /// 广告
        /// </summary>
        public static Task<JObject> Advertisement(JObject param)
        {
            // The advertisement address is used as stored, with nothing appended, so any query
            // fields it carries come only from BaseUrl_advertisement.
            String api = Common.APP.BaseUrl_advertisement;
            return Request.requestAdvertisement(api, "Advertisement", param);
        }

        /// <summary>
        /// 广告2
        /// </summary>
        public static Task<JObject> Advertisement2(JObject param)
        {
            String api = Common.APP.BaseUrl_advertisement2;
            // Advertisement2 through Advertisement4 differ from Advertisement only in which stored
            // address they read; all four pass the same operation name Advertisement to
            // requestAdvertisement.
            return Request.requestAdvertisement(api, "Advertisement", param);
        }

        /// <summary>
        /// 广告3
        /// </summary>
        public static Task<JObject> Advertisement3(JObject param)
        {
            String api = Common.APP.BaseUrl_advertisement3;
            return Request.requestAdvertisement(api, "Advertisement", param);
        }

        /// <summary>
        /// 广告4
        /// </summary>
        public static Task<JObject> Advertisement4(JObject param)
        {
            String api = Common.APP.BaseUrl_advertisement4;
            return Request.requestAdvertisement(api, "Advertisement", param);
        }

        /// <summary>
        /// 广告小智官网
        /// </summary>
        public static Task<JObject> Xzgjweb(JObject param)
        {
            String api = Common.APP.BaseUrl_advertisement360;
            // Reads BaseUrl_advertisement360 and sends the operation name xzgj-web, the only
            // advertisement call that does not send Advertisement.
            return Request.requestAdvertisement(api, "xzgj-web", param);
        }

        /////////////////////////////// AIOne ////////////////
        /// <summary>
        /// AIOne -> Chat 对话
        /// </summary>
        public static Task<JObject> Chat(JObject param)
        {
            // Code 1002 on ChatUrl through requestSWyc, returning a JObject task rather than the
            // string tasks of the streaming chat calls.
            String api = Common.APP.ChatUrl + "c=1002&v=4&a=" + Common.APP.AppId;
            return Request.requestSWyc(api, "chat", param, "1002");
        }

        /// <summary>
        /// 退出登录
        /// </summary>
        public static Task<JObject> UserLogout(JObject param)
        {
            // Standard BaseUrl_data layout with code 1166 and the operation name UserLogout.
            String api = Common.APP.BaseUrl_data + "/api.php?c=1166&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.request(api, "UserLogout", param);
        }

        /// <summary>
        /// 全自动视频去水印
        /// </summary>
        public static Task<JObject> RemoveWatermark(JObject param)
        {
            // TuiwenUrl is also joined straight to c=, but unlike ChatUrl and PaintUrl it takes v
            // from Common.APP.Version and adds t; this call leaves out d.
            String api = Common.APP.TuiwenUrl + "c=1032&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId;
            // requestSWyc again receives the code, here 1032, as its last argument to match the
            // URL.
            return Request.requestSWyc(api, "removeWatermark", param, "1032");
        }

        /// <summary>
        /// 视频解析
        /// </summary>
        public static Task<JObject> VideoParse(JObject param)
        {
            // The method is named VideoParse but the operation sent is videoTrans with code 1054.
            String api = Common.APP.TuiwenUrl + "c=1054&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId;
            return Request.requestSWyc(api, "videoTrans", param, "1054");
        }

        /// <summary>
        /// 获取转写结果
        /// </summary>
        public static Task<JObject> GetTransResult(JObject param)
        {
            // Same code as getTransResult further down, but built without d and sent through
            // requestSWyc with the code argument, while the lower-case method adds d and goes
            // through DecryptData.
            String api = Common.APP.TuiwenUrl + "c=1053&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId;
            return Request.requestSWyc(api, "getTransResult", param, "1053");
        }

        /// <summary>
        /// 扫码登录
        /// </summary>
        public static Task<JObject> ScanLogin(JObject param)
        {
            String api = Common.APP.BaseUrl_data + "/api.php?c=1168&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.request(api, "ScanLogin", param);
        }

        ///////////// ai短视频 后台 接口/////////////
        /// <summary>
        /// 微信登录获取openid
        /// </summary>
        public static Task<JObject> GetWxLoginInfo(JObject param)
        {
            String api = Common.APP.BaseUrl_data + "/api.php?c=1136&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.request(api, "GetWxLoginInfo", param);
        }

        /// <summary>
        /// 获取微信登录二维码
        /// </summary>
        public static Task<JObject> WxLoginQrcode(JObject param)
        {
            String api = Common.APP.BaseUrl_data + "/api.php?c=1154&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            // The operation name carries a V2 suffix that the method name WxLoginQrcode lacks.
            return Request.request(api, "WxLoginQrcodeV2", param);
        }

        /// <summary>
        /// 获取大纲内容（流式）
        /// </summary>
        public static Task<JObject> getStreamOutline(JObject param, string mark)
        {
            // PPTUrl is joined to c= the same way as ChatUrl, with v fixed at 4 and no t or d.
            String api = Common.APP.PPTUrl + "c=1055&v=4&a=" + Common.APP.AppId;
            // ppt_stream takes the caller's mark as a fourth argument and hands it on unchanged;
            // the ppt helper used for the non-stream calls below takes no mark.
            return Request.ppt_stream(api, "getStreamOutline", param, mark);
        }

        /// <summary>
        /// 插件（插件流式只能做精简版v1的大纲，PPT内容默认使用主题风格中的），第一步
        /// </summary>
        public static Task<JObject> outlinePluginStream(JObject param, string mark)
        {
            String api = Common.APP.PPTUrl + "c=1056&v=4&a=" + Common.APP.AppId;
            return Request.ppt_stream(api, "outlinePluginStream", param, mark);
        }

        /// <summary>
        /// 递归接口获取大纲结果
        /// </summary>
        public static Task<JObject> editOutline(JObject param)
        {
            // editOutline goes through Request.ppt, which receives only the URL, the operation
            // name and param.
            String api = Common.APP.PPTUrl + "c=1060&v=4&a=" + Common.APP.AppId;
            return Request.ppt(api, "editOutline", param);
        }

        /// <summary>
        /// 内容生成
        /// </summary>
        public static Task<JObject> submitAsyncPptTask(JObject param)
        {
            String api = Common.APP.PPTUrl + "c=1078&v=4&a=" + Common.APP.AppId;
            return Request.ppt(api, "submitAsyncPptTask", param);
        }

        /// <summary>
        /// 获取大纲内容（长文本）（流式）
        /// </summary>
        public static Task<JObject> getStreamOutlineByLongText(JObject param, string mark)
        {
            String api = Common.APP.PPTUrl + "c=1070&v=4&a=" + Common.APP.AppId;
            return Request.ppt_stream(api, "getStreamOutlineByLongText", param, mark);
        }

        /// <summary>
        /// 大纲流式支持输入指定大纲格式
        /// </summary>
        public static Task<JObject> getStreamOutlineByOutline(JObject param, string mark)
        {
            String api = Common.APP.PPTUrl + "c=1071&v=4&a=" + Common.APP.AppId;
            // Same streaming helper and mark handling as getStreamOutline, with code 1071 and its
            // own operation name.
            return Request.ppt_stream(api, "getStreamOutlineByOutline", param, mark);
        }

        /// <summary>
        /// 获取ppt文件
        /// </summary>
        public static Task<JObject> pptGenerateFile(JObject param)
        {
            String api = Common.APP.PPTUrl + "c=1046&v=4&a=" + Common.APP.AppId;
            return Request.ppt(api, "pptGenerateFile", param);
        }

        /// <summary>
        /// 生成备注（ppt提示词）
        /// </summary>
        public static Task<JObject> generateRemark(JObject param)
        {
            // Code 1090 here is under PPTUrl; thirdPartyLogin uses the same number under
            // BaseUrl_data.
            String api = Common.APP.PPTUrl + "c=1090&v=4&a=" + Common.APP.AppId;
            return Request.ppt(api, "generateRemark", param);
        }

        /// <summary>
        /// 编辑文件中的PPT页面信息
        /// </summary>
        public static Task<JObject> editPptInfo(JObject param)
        {
            String api = Common.APP.PPTUrl + "c=1048&v=4&a=" + Common.APP.AppId;
            return Request.ppt(api, "editPptInfo", param);
        }

        ///////////// 视频搬运工 后台 接口/////////////

        /// <summary>
        /// 文案获取视频素材类型
        /// </summary>
        public static Task<JObject> GetVideoResourceTypeTextSample(JObject param)
        {
            String api = Common.APP.BaseUrl_data + "/api.php?c=1202&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.request(api, "GetVideoResourceTypeTextSample", param);
        }

        /// <summary>
        /// 视频搬运搜索视频素材类型
        /// </summary>
        public static Task<JObject> GetVideoResourceType(JObject param)
        {
            String api = Common.APP.BaseUrl_data + "/api.php?c=1203&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            // Sends GetVideoResourceTypePlus, not the method name GetVideoResourceType.
            return Request.request(api, "GetVideoResourceTypePlus", param);
        }

        /// <summary>
        /// 视频搬运搜索视频素材
        /// </summary>
        public static Task<JObject> GetVideoResource(JObject param)
        {
            String api = Common.APP.BaseUrl_data + "/api.php?c=1204&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            // Sends GetVideoResourcePlus, not the method name GetVideoResource.
            return Request.request(api, "GetVideoResourcePlus", param);
        }

        ///////////// 文本转视频 后台 接口/////////////

        /// <summary>
        /// 获取转文生图样本分类
        /// </summary>
        public static Task<JObject> GetSampleModelPaintType(JObject param)
        {
            String api = Common.APP.BaseUrl_data + "/api.php?c=1182&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            // Standard BaseUrl_data layout; the operation name matches the method name
            // GetSampleModelPaintType.
            return Request.request(api, "GetSampleModelPaintType", param);
        }

        /// <summary>
        /// 获取转文生图样本
        /// </summary>
        public static Task<JObject> GetSampleModelPaint(JObject param)
        {
            String api = Common.APP.BaseUrl_data + "/api.php?c=1183&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.request(api, "GetSampleModelPaint", param);
        }

        /// <summary>
        /// 获取转新样本输入字典
        /// </summary>
        public static Task<JObject> GetSampleDict(JObject param)
        {
            String api = Common.APP.BaseUrl_data + "/api.php?c=1185&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.request(api, "GetSampleDict", param);
        }

        ///////////// 推文跑片 后台 接口/////////////

        /// <summary>
        /// 获取推文类型
        /// </summary>
        public static Task<JObject> GetTuiwenType(JObject param)
        {
            String api = Common.APP.BaseUrl_data + "/api.php?c=1174&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            // Standard BaseUrl_data layout through Request.request; GetTuiwenSamples below differs
            // only in code and operation name.
            return Request.request(api, "GetTuiwenType", param);
        }

        /// <summary>
        /// 根据类型+英文获取关键字推文
        /// </summary>
        public static Task<JObject> GetTuiwenSamples(JObject param)
        {
            String api = Common.APP.BaseUrl_data + "/api.php?c=1173&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.request(api, "GetTuiwenSamples", param);
        }

        ///////////// 后台 接口/////////////

        /// <summary>
        /// 视频混剪搜索视频素材类型
        /// </summary>
        public static Task<JObject> MixCutResourceType(JObject param)
        {
            String api = Common.APP.BaseUrl_data + "/api.php?c=1206&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.request(api, "MixCutResourceType", param);
        }

        /// <summary>
        /// 视频混剪搜索视频素材
        /// </summary>
        public static Task<JObject> MixCutResource(JObject param)
        {
            String api = Common.APP.BaseUrl_data + "/api.php?c=1207&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.request(api, "MixCutResource", param);
        }

        /// <summary>
        /// 获取片库类型（样本类型）
        /// </summary>
        public static Task<JObject> GoodthingMixCutType(JObject param)
        {
            String api = Common.APP.BaseUrl_data + "/api.php?c=1220&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            // The Goodthing calls keep the standard BaseUrl_data layout but go through
            // Request.newRequest instead of Request.request; their codes run from 1220 to 1225
            // across the six methods.
            return Request.newRequest(api, "GoodthingMixCutType", param);
        }

        /// <summary>
        /// 获取片库样本
        /// </summary>
        public static Task<JObject> GoodthingMixCutSample(JObject param)
        {
            String api = Common.APP.BaseUrl_data + "/api.php?c=1221&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.newRequest(api, "GoodthingMixCutSample", param);
        }

        /// <summary>
        /// 获取片库样本素材（主背景）
        /// </summary>
        public static Task<JObject> GoodthingMixCutSamplefFootage(JObject param)
        {
            String api = Common.APP.BaseUrl_data + "/api.php?c=1222&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            // The operation string matches the method name letter for letter, so renaming the
            // method without changing the string leaves the sent name as it is.
            return Request.newRequest(api, "GoodthingMixCutSamplefFootage", param);
        }

        /// <summary>
        /// 获取片库素材（素材）
        /// </summary>
        public static Task<JObject> GoodthingMixCutFootageResource(JObject param)
        {
            String api = Common.APP.BaseUrl_data + "/api.php?c=1223&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.newRequest(api, "GoodthingMixCutFootageResource", param);
        }

        /// <summary>
        /// 获取片库素材对应的实体参数
        /// </summary>
        public static Task<JObject> GoodthingMixCutSampleInfo(JObject param)
        {
            String api = Common.APP.BaseUrl_data + "/api.php?c=1224&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.newRequest(api, "GoodthingMixCutSampleInfo", param);
        }

        /// <summary>
        /// 获取样本绑定的素材
        /// </summary>
        public static Task<JObject> GoodthingMixCutAutoMatchResource(JObject param)
        {
            String api = Common.APP.BaseUrl_data + "/api.php?c=1225&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.newRequest(api, "GoodthingMixCutAutoMatchResource", param);
        }

        /// <summary>
        /// 推文获取主播类型
        /// </summary>
        public static Task<JObject> GetAnchorTypeTuiWen(JObject param)
        {
            String api = Common.APP.BaseUrl_data + "/api.php?c=1195&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            // Back to Request.request with the standard BaseUrl_data layout for the anchor, music
            // and marketing calls.
            return Request.request(api, "GetAnchorTypeTuiWen", param);
        }

        /// <summary>
        /// 推文获取主播素材详情
        /// </summary>
        public static Task<JObject> GetAnchorDetailTuiWen(JObject param)
        {
            String api = Common.APP.BaseUrl_data + "/api.php?c=1196&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.request(api, "GetAnchorDetailTuiWen", param);
        }

        /// <summary>
        /// 推文在线BGM素材库列表
        /// </summary>
        public static Task<JObject> QueryOnlineMusicList(JObject param)
        {
            String api = Common.APP.BaseUrl_data + "/api.php?c=1194&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.request(api, "QueryOnlineMusicList", param);
        }

        /// <summary>
        /// 获取营销推文类型
        /// </summary>
        public static Task<JObject> MarketingTweetsType(JObject param)
        {
            String api = Common.APP.BaseUrl_data + "/api.php?c=1226&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.request(api, "MarketingTweetsType", param);
        }

        /// <summary>
        /// E 获取所有样式和背景素材
        /// </summary>
        public static Task<JObject> MarketingTweetsStylesAndBgs(JObject param)
        {
            String api = Common.APP.BaseUrl_data + "/api.php?c=1227&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            // The operation name MarketingTweetsStylesAndBgs matches the method name exactly.
            return Request.request(api, "MarketingTweetsStylesAndBgs", param);
        }

        /// <summary>
        /// ai推文 视频预设样式库组下的背景素材            
        /// </summary>
        public static Task<JObject> listVideoPresetsBg(JObject param)
        {
            // DecryptData group: TuiwenUrl with Version, TimeStamp and AppId, plus MachineId in
            // some of them; the reply comes back through Request.DecryptData as a JObject task.
            String api = Common.APP.TuiwenUrl + "c=1076&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.DecryptData(api, "listVideoPresetsBg", param);
        }

        /// <summary>
        /// AI推文3.0-剧本分镜接口         
        /// </summary>
        public static Task<JArray> storyBoarding(JObject param)
        {
            String api = Common.APP.TuiwenUrl + "c=1034&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            // storyBoarding is the only method here whose task yields a JArray, through
            // DecryptData_JArray, so callers index the result as an array rather than reading
            // keys.
            return Request.DecryptData_JArray(api, "storyBoarding", param);
        }

        /// <summary>
        /// 文字组件关键词校验
        /// </summary>
        public static Task<JObject> SensitiveWordCheck(JObject param)
        {
            String api = Common.APP.TuiwenUrl + "c=1070&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            // The operation name SensitiveWordCheck keeps the same casing as the method name.
            return Request.DecryptData(api, "SensitiveWordCheck", param);
        }

        /// <summary>
        /// 随机获取GIF         
        /// </summary>
        public static Task<JObject> getGifRandom(JObject param)
        {
            String api = Common.APP.TuiwenUrl + "c=1050&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId;
            // getGifRandom leaves d out of its URL, as do getVideoResource, getTaskPage_,
            // editTaskName and deleteTask, while the other DecryptData calls include it.
            return Request.DecryptData(api, "getGifRandom", param);
        }

        /// <summary>
        /// 字体列表获取                  
        /// </summary>
        public static Task<JObject> listFontFamily(JObject param)
        {
            String api = Common.APP.TuiwenUrl + "c=1077&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.DecryptData(api, "listFontFamily", param);
        }

        /// <summary>
        /// 视频截帧图片预览接口                       
        /// </summary>
        public static Task<JObject> imgPreview(JObject param)
        {
            String api = Common.APP.TuiwenUrl + "c=1069&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.DecryptData(api, "imgPreview", param);
        }

        /// <summary>
        /// 获取转写结果          
        /// </summary>
        public static Task<JObject> getTransResult(JObject param)
        {
            String api = Common.APP.TuiwenUrl + "c=1053&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            // Lower-case getTransResult: same code 1053 as GetTransResult above, but with d in the
            // URL and decoded through DecryptData.
            return Request.DecryptData(api, "getTransResult", param);
        }

        /// <summary>
        /// 从视频中提取音频接口          
        /// </summary>
        public static Task<JObject> getAudioFromVideo(JObject param)
        {
            String api = Common.APP.TuiwenUrl + "c=1057&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            return Request.DecryptData(api, "getAudioFromVideo", param);
        }

        /// <summary>
        /// 视频生成素材库列表查询接口          
        /// </summary>
        public static Task<JObject> getVideoResource(JObject param)
        {
            String api = Common.APP.TuiwenUrl + "c=1093&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId;
            return Request.DecryptData(api, "getVideoResource", param);
        }

        /// <summary>
        /// 个性化浏览-我的推文          
        /// </summary>
        public static Task<JObject> getTaskPage_(JObject param)
        {
            String api = Common.APP.TuiwenUrl + "c=1031&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId;
            // The method name ends in an underscore; the operation name sent is getTaskPage
            // without it.
            return Request.DecryptData(api, "getTaskPage", param);
        }

        /// <summary>
        /// 编辑任务抬头          
        /// </summary>
        public static Task<JObject> editTaskName(JObject param)
        {
            String api = Common.APP.TuiwenUrl + "c=1037&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId;
            return Request.DecryptData(api, "editTaskName", param);
        }

        /// <summary>
        /// 删除任务          
        /// </summary>
        public static Task<JObject> deleteTask(JObject param)
        {
            String api = Common.APP.TuiwenUrl + "c=1038&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId;
            // Code 1038 here is under TuiwenUrl; MagicChatStream uses the same number under
            // ChatUrl.
            return Request.DecryptData(api, "deleteTask", param);
        }

        /// <summary>
        /// ai证件照          
        /// </summary>
        public static Task<JObject> AiIdPhoto(JObject param)
        {
            String api = Common.APP.BaseUrl_data + "/api.php?c=1200&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            // Returns to the standard BaseUrl_data layout and Request.request after the
            // DecryptData group.
            return Request.request(api, "AiIdPhoto", param);
        }

        /// <summary>
        /// Ai肖像          
        /// </summary>
        public static Task<JObject> AiPortrait(JObject param)
        {
            String api = Common.APP.BaseUrl_data + "/api.php?c=1201&v=" + Common.APP.Version + "&t=" + Common.APP.TimeStamp + "&a=" + Common.APP.AppId + "&d=" + Common.APP.MachineId;
            // Same layout as AiIdPhoto with code 1201 and the operation name AiPortrait.
            return Request.request(api, "AiPortrait", param);
        }
    }
}
