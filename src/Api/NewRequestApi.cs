/*
 * Builds one service request per public method and returns the task from the NewRequest helper it
 * calls. Each URL is a base address plus a query made of a "c" code, APP.NewVersion, APP.AppId and
 * APP.TimeStamp. The base is APP.ChatUrl, APP.PaintUrl, APP.PPTUrl, APP.TuiwenUrl or a fixed host.
 * The helper sets the result type: requestSWycLiu yields a string, DecryptArray a JArray, and
 * DecryptData, RequestData, requestSWyc, ppt and ppt_stream a JObject. The class keeps no fields
 * of its own. The only state it touches is the static NewRequest.MyEvent14038 event, which one
 * magicChatStream overload subscribes to for the length of a single call.
 */
using NPOI.POIFS.Properties;
using System.Net.Http;
using System.Threading.Tasks;
using daltelor.Common;
using Newtonsoft.Json.Linq;
using static QRCoder.PayloadGenerator;

namespace daltelor.Api
{
    /// <summary>
    /// Every member is static, so callers use the class without creating an instance. The APP
    /// values are read each time a URL is built, so a call always picks up their values at that
    /// moment.
    /// </summary>
    public class NewRequestApi
    {
        public static Task<JObject> chatAzure2(JObject param)
        {
            // The "c" value in the query picks the operation on the chat base address, here 14005.
            var url = APP.ChatUrl + $"c=14005&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            // The second argument is the method's own name taken through nameof, so renaming a
            // method also changes the string the helper receives.
            return NewRequest.DecryptData(url, nameof(chatAzure2), param);
        }
      

        public static Task<JObject> magicChat(JObject param)
        {
            // This is the chat operation 14009, and its JObject result also comes from
            // DecryptData.
            var url = APP.ChatUrl + $"c=14009&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(magicChat), param);
        }

        public static Task<string> bdStream(JObject param)
        {
            // This is the chat operation 14012.
            var url = APP.ChatUrl + $"c=14012&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            // requestSWycLiu takes a fourth string argument, and here it repeats the URL code
            // 14012.
            return NewRequest.requestSWycLiu(url, nameof(bdStream), param, "14012");
        }

        /// <summary>
        /// Every branch builds the same 14012 URL and passes nameof(bdStream) rather than this
        /// method's name. Only the fourth argument differs.
        /// </summary>
        public static Task<string> ChatApi2(JObject param, string type = "")
        {
            // A type of "1" sends "140121", and a type of "2" sends "140122". Any other value,
            // including the default empty string or null, falls to the else branch. That branch
            // makes exactly the call bdStream makes.
            if (type == "1")
            {

                var url = APP.ChatUrl + $"c=14012&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
                return NewRequest.requestSWycLiu(url, nameof(bdStream), param, "140121");
            }
          else   if (type == "2")
            {

                var url = APP.ChatUrl + $"c=14012&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
                return NewRequest.requestSWycLiu(url, nameof(bdStream), param, "140122");
            }
            else
            {
                var url = APP.ChatUrl + $"c=14012&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
                return NewRequest.requestSWycLiu(url, nameof(bdStream), param, "14012");
            }
        }
        public static Task<string> bdStreamNew(JObject param)
        {
            // Operation 14013 has its own URL code and passes the same code as the fourth
            // argument.
            var url = APP.ChatUrl + $"c=14013&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.requestSWycLiu(url, nameof(bdStreamNew), param, "14013");
        }

        public static Task<JObject> aiPlugin(JObject param)
        {
            // This is chat operation 14022, and its JObject comes from DecryptData.
            var url = APP.ChatUrl + $"c=14022&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(aiPlugin), param);
        }

        public static Task<JObject> aiAliPlugin(JObject param)
        {
            // This is chat operation 14034, which otherwise follows the same pattern as aiPlugin.
            var url = APP.ChatUrl + $"c=14034&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(aiAliPlugin), param);
        }

        public static Task<string> magicChatStream(JObject param)
        {
            // Operation 14038 is the code whose event, MyEvent14038, the overload below listens
            // on.
            var url = APP.ChatUrl + $"c=14038&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.requestSWycLiu(url, nameof(magicChatStream), param, "14038");
        }

        /// <summary>
        /// Several pages share MyEvent14038; onChunk is subscribed only while this request's
        /// stream is read, so each page receives only the answer it asked for.
        /// </summary>
        public static async Task<string> magicChatStream(JObject param, NewRequest.MyDelegate onChunk)
        {
            // The handler is attached before the request starts, so it can receive the first
            // chunk.
            NewRequest.MyEvent14038 += onChunk;
            try
            {
                // Overload resolution picks the single-parameter magicChatStream here because only
                // a JObject is passed. The call is therefore not recursive.
                return await magicChatStream(param);
            }
            finally
            {
                // The finally block removes the handler whether the request completes or throws. A
                // failed request therefore leaves no subscriber on the shared event.
                NewRequest.MyEvent14038 -= onChunk;
            }
        }

        


        public static Task<string> pseudoMaxBd(JObject param)
        {
            // Operation 14019 passes the same code as its fourth argument.
            var url = APP.ChatUrl + $"c=14019&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.requestSWycLiu(url, nameof(pseudoMaxBd), param, "14019");
        }
        public static Task<string> pseudoBd(JObject param)
        {
            // The URL uses code 14020, but the fourth argument passed below is "14019". That is
            // the same value pseudoMaxBd sends.
            var url = APP.ChatUrl + $"c=14020&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.requestSWycLiu(url, nameof(pseudoBd), param, "14019");
        }
        public static Task<JObject> supCopyWrite(JObject param)
        {
            // This is chat operation 14076, sent through DecryptData.
            var url = APP.ChatUrl + $"c=14076&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(supCopyWrite), param);
        }


        public static Task<JObject> keywordsCheck(JObject param)
        {
            // This is chat operation 14011, and it returns a JObject.
            var url = APP.ChatUrl + $"c=14011&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(keywordsCheck), param);
        }

        public static Task<JObject> text2Image(JObject param)
        {
            // Image operations use APP.PaintUrl and the requestSWyc helper. requestSWyc returns a
            // JObject and receives the URL code again as its fourth argument, here 14280.
            var url = APP.PaintUrl + $"c=14280&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.requestSWyc(url, nameof(text2Image), param, "14280");
        }
        
        public static Task<JObject> img2ImgCommon(JObject param)
        {
            // Operation 14296 follows the same shape as text2Image.
            var url = APP.PaintUrl + $"c=14296&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.requestSWyc(url, nameof(img2ImgCommon), param, "14296");
        }
       
        //商品信息
        public static Task<JArray> GetProductInfo(JObject param)
        {
        
            // The base is a fixed host rather than an APP address, so only the version, app id and
            // timestamp come from APP. DecryptArray makes this the only method here that returns a
            // JArray.
            var   url = $"https://biz.shopsvc.example/biz/product/c=10201&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptArray(url, nameof(GetProductInfo), param);
        }
      
    
        //获取微信支付参数
        public static Task<JObject> WxUnifiedOrder(JObject param)
        {
            // This goes through RequestData, not DecryptData, so its JObject comes from a
            // different helper than the neighbouring coupon and rights calls.
            var url = $"https://biz.shopsvc.example/biz/base/c=10401&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.RequestData(url, nameof(WxUnifiedOrder), param);
        }
        //获取支付包参数
        public static Task<JObject> AliUnifiedOrder(JObject param)
        {
            // This uses the same host path and helper as WxUnifiedOrder, with code 10402.
            var url = $"https://biz.shopsvc.example/biz/base/c=10402&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.RequestData(url, nameof(AliUnifiedOrder), param);
        }





        public static Task<JObject> GetCouponInfo(JObject param)
        {
            // The fixed host path here ends in base/api, unlike the base path the two order calls
            // use.
            var   url = $"https://biz.shopsvc.example/biz/base/api/c=10202&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(GetCouponInfo), param);
        }         
          public static Task<JObject> GetUserRight(JObject param)
        {
            // The rights calls share the biz/rights path on the fixed host and differ only in
            // code, 10006 here.
            var url = $"https://biz.shopsvc.example/biz/rights/c=10006&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(GetUserRight), param);
        }
          public static Task<JObject> UserRightRecord(JObject param)
          {
              // Code 10093 goes on the same rights path.
              var url = $"https://biz.shopsvc.example/biz/rights/c=10093&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
              return NewRequest.DecryptData(url, nameof(UserRightRecord), param);
          }

        //清除视频字幕
        public static Task<JObject> removeWatermarkV2(JObject param)
        {
            // The 130xx video codes all go to APP.TuiwenUrl through DecryptData.
            var url = APP.TuiwenUrl + $"c=13014&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(removeWatermarkV2), param);
        }



        public static Task<JObject> videoTransV2(JObject param)
        {
            // This is video operation 13015.
            var url = APP.TuiwenUrl + $"c=13015&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(videoTransV2), param);
        }

        //ppt生成_获取大纲
        public static Task<JObject> getStreamOutline(JObject param, string mark)
        {
            // ppt_stream takes an extra mark string, which this method passes through unchanged
            // from its caller.
            var url = APP.PPTUrl + $"c=15055&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.ppt_stream(url, nameof(getStreamOutline), param, mark);
        }  
        
        //基于大纲生成新的大纲
        public static Task<JObject> outlinePluginStream(JObject param, string mark)
        {
            // Operation 15056 shares the streaming helper with getStreamOutline and also forwards
            // mark.
            var url = APP.PPTUrl + $"c=15056&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.ppt_stream(url, nameof(outlinePluginStream), param, mark);
        }


        //ppt生成_编辑大纲
        public static Task<JObject> editOutline(JObject param)
        {
            // Non-streaming PPT calls go through NewRequest.ppt, which takes only the URL, the
            // name and param.
            var url = APP.PPTUrl + $"c=15060&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.ppt(url, nameof(editOutline), param);
        }

        //ppt2.0半成品提交异步任务
        public static Task<JObject> submitAsyncPptTask(JObject param)
        {
            // This is PPT operation 15078 through the ppt helper.
            var url = APP.PPTUrl + $"c=15078&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.ppt(url, nameof(submitAsyncPptTask), param);
        }

        public static Task<JObject> getStreamOutlineByLongText(JObject param, string mark)
        {
            // Operation 15070 streams through ppt_stream with the caller's mark.
            var url = APP.PPTUrl + $"c=15070&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.ppt_stream(url, nameof(getStreamOutlineByLongText), param, mark);
        }   
        public static Task<JObject> getStreamOutlineByOutline(JObject param, string mark)
        {
            // Operation 15071 streams the same way as the long-text variant.
            var url = APP.PPTUrl + $"c=15071&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.ppt_stream(url, nameof(getStreamOutlineByOutline), param, mark);
        }

        //ppt生成_生成文件
        public static Task<JObject> pptGenerateFile(JObject param)
        {
            // This is PPT operation 15046.
            var   url = APP.PPTUrl + $"c=15046&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.ppt(url, nameof(pptGenerateFile), param);
        }

         

       
        public static Task<JObject> generateRemark(JObject param)
        {
            // This is PPT operation 15090 through the ppt helper.
            var   url = APP.PPTUrl + $"c=15090&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.ppt(url, nameof(generateRemark), param);
        }


        //ppt编辑
        public static Task<JObject> editPptInfo(JObject param)
        {
            // This is PPT operation 15048.
            var   url = APP.PPTUrl + $"c=15048&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.ppt(url, nameof(editPptInfo), param);
        }

        public static Task<JObject> previewImg(JObject param)
        {
            // This is video base operation 13005.
            var url = APP.TuiwenUrl + $"c=13005&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(previewImg), param);
        }
        //静音视频预览
        public static Task<JObject> previewSubtitle(JObject param)
        {
            // Operation 13006 goes through DecryptData on APP.TuiwenUrl.
            var url = APP.TuiwenUrl + $"c=13006&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(previewSubtitle), param);
        }
        //图转视频支持视频背景获取
        public static Task<JObject> listVideoPresetsBgByType(JObject param)
        {
            // This is operation 13007.
            var url = APP.TuiwenUrl + $"c=13007&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(listVideoPresetsBgByType), param);
        }

        public static Task<JObject> imgCreateImgV2(JObject param)
        {
            // Operations 13022 and 13023 differ only in code and name.
            var url = APP.TuiwenUrl + $"c=13022&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(imgCreateImgV2), param);
        }  
        public static Task<JObject> textCreateImgV2(JObject param)
        {
            var url = APP.TuiwenUrl + $"c=13023&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(textCreateImgV2), param);
        }

        //提交静音视频异步任务(支持多个字幕位置)
        public static Task<JObject> submitRemoveSubtitleTaskV2(JObject param)
        {
            // This is operation 13001.
            var url = APP.TuiwenUrl + $"c=13001&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(submitRemoveSubtitleTaskV2), param);
        }

        //视频添加音乐和声音优化
        public static Task<JObject> videoVfxV2(JObject param)
        {
            // This is operation 13012.
            var url = APP.TuiwenUrl + $"c=13012&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(videoVfxV2), param);
        }

        //上传画面
        public static Task<JObject> drawImgV2(JObject param)
        {
            // This is operation 13024.
            var url = APP.TuiwenUrl + $"c=13024&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(drawImgV2), param);
        }
        //抠视频分离版
        public static Task<JObject> separationV2(JObject param)
        {
            // This is operation 13013.
            var url = APP.TuiwenUrl + $"c=13013&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(separationV2), param);
        }

        //视频生成(异步任务)
        public static Task<JObject> createVideoV2(JObject param)
        {
            // This is operation 13010.
            var url = APP.TuiwenUrl + $"c=13010&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(createVideoV2), param);
        }
        //文案转人声
        public static Task<JObject> avToVideoV2(JObject param)
        {
            // This is operation 13016.
            var url = APP.TuiwenUrl + $"c=13016&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(avToVideoV2), param);
        }

        public static Task<JObject> comicTweetsV2(JObject param)
        {
            // This is operation 13011.
            var url = APP.TuiwenUrl + $"c=13011&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(comicTweetsV2), param);
        }
        public static Task<JObject> videoEditV2(JObject param)
        {
            // This is operation 13019.
            var url = APP.TuiwenUrl + $"c=13019&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(videoEditV2), param);
        }
        //短视频混剪
        public static Task<JObject> goodsMixClip(JObject param)
        {
            // This is operation 13008.
            var url = APP.TuiwenUrl + $"c=13008&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(goodsMixClip), param);
        }
        //搞笑视频
        public static Task<JObject> memesVideoV2(JObject param)
        {
            // This is operation 13018.
            var url = APP.TuiwenUrl + $"c=13018&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(memesVideoV2), param);
        }
        public static Task<JObject> picToVideoAsyncV2(JObject param)
        {
            // This is operation 13021.
            var url = APP.TuiwenUrl + $"c=13021&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(picToVideoAsyncV2), param);
        }
        public static Task<JObject> getUploadSignature(JObject param)
        {
            // This is operation 13037, and its result comes from DecryptData like the other video
            // calls.
            var url = APP.TuiwenUrl + $"c=13037&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(getUploadSignature), param);
        }


        public static Task<JObject> faceReplace(JObject param)
        {
            // The 171xx photo codes are split across two bases. Some, such as 17110, go to a fixed
            // photo host, and others use APP.TuiwenUrl. Changing APP.TuiwenUrl therefore does not
            // move this call.
            var url = $"https://ser.phototools.example/tools/photo/api/c=17110&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(faceReplace), param);
        }
        public static Task<JObject> detectFace(JObject param)
        {
            // This 171xx code is built on APP.TuiwenUrl, unlike faceReplace.
            var url = APP.TuiwenUrl + $"c=17112&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(detectFace), param);
        }
        public static Task<JObject> addBg(JObject param)
        {
            // Operation 17102 also uses APP.TuiwenUrl.
            var url = APP.TuiwenUrl + $"c=17102&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(addBg), param);
        }
        public static Task<JObject> cutFigure(JObject param)
        {
            // This is operation 17101 on APP.TuiwenUrl.
            var url =  APP.TuiwenUrl + $"c=17101&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(cutFigure), param);
        }
        public static Task<JObject> cutPhotoSize(JObject param)
        {
            // This is operation 17113 on APP.TuiwenUrl.
            var url = APP.TuiwenUrl + $"c=17113&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(cutPhotoSize), param);
        }
        public static Task<JObject> scaleImage(JObject param)
        {
            // This is operation 17107 on APP.TuiwenUrl.
            var url = APP.TuiwenUrl + $"c=17107&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(scaleImage), param);
        }
        public static Task<JObject> createImage(JObject param)
        {
            // Operation 17120 goes to the fixed photo host, like faceReplace.
            var url = $"https://ser.phototools.example/tools/photo/api/c=17120&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(createImage), param);
        }
        public static Task<JObject> getPageList(JObject param)
        {
            // Operation 17116 goes to the fixed photo host.
            var url = $"https://ser.phototools.example/tools/photo/api/c=17116&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(getPageList), param);
        }
        public static Task<JObject> aiPhotoCrop(JObject param)
        {
            // Operation 17123 goes to the fixed photo host.
            var url = $"https://ser.phototools.example/tools/photo/api/c=17123&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(aiPhotoCrop), param);
        }


        public static Task<JObject> pdfConvert(JObject param)
        {
            // Operation 17400 is built on APP.TuiwenUrl.
            var url = APP.TuiwenUrl + $"c=17400&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(pdfConvert), param);
        }

        public static Task<JObject> changeClothesTaskSubmission(JObject param)
        {
            // Operation 17114 uses APP.TuiwenUrl, and its result comes back through DecryptData.
            var url = APP.TuiwenUrl + $"c=17114&v={APP.NewVersion}&a={APP.AppId}&t={APP.TimeStamp}";
            return NewRequest.DecryptData(url, nameof(changeClothesTaskSubmission), param);
        }
    }
}
