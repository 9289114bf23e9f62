/*
 * Loads sample-video categories and their samples from the API into sampleTypeList when the view
 * model is constructed. The constructor starts initSampleTemplateDatas without waiting for it, so
 * the collection is empty at first and fills in as the two requests complete. Both requests go
 * through RetryApiCall. The category request runs first because each sample group from the second
 * request is attached to a category that must already be in sampleTypeList.
 */
using daltelor.Common;
using daltelor.Common.Tw;
using daltelor.Models.Tw;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using daltelor.Api;
using System.Threading.Tasks;


namespace daltelor.ViewModels.Tw
{
    public class TwCommonViewModel : ViewModelBase
    {
        public ObservableCollection<TwTypeModel> sampleTypeList { get; set; } = new ObservableCollection<TwTypeModel>();

        public TwCommonViewModel()
        {
            // initSampleTemplateDatas is async void, so construction returns before any request
            // finishes, and an exception thrown after its first await is not seen here.
            initSampleTemplateDatas();
        }

        /// <summary>
        /// 通用的API请求重试方法，只有连续3次请求都失败才跳出循环
        /// </summary>
        /// <typeparam name="T">返回结果类型</typeparam>
        /// <param name="apiCall">要执行的API调用函数</param>
        /// <param name="maxRetries">最大重试次数</param>
        /// <param name="delayMs">重试间隔（毫秒）</param>
        /// <returns>API调用结果</returns>
        private async Task<T> RetryApiCall<T>(Func<Task<T>> apiCall, int maxRetries = 3, int delayMs = 1000)
        {
            // i counts failed attempts. With the defaults, a first failure waits 1000 ms and a
            // second waits 2000 ms. The third failure is not matched by the when filter, so its
            // exception propagates to the caller instead of being logged.
            int i = 0;
            while (i < maxRetries)
            {
                try
                {
                    return await apiCall();
                }
                catch (Exception ex) when (i < maxRetries - 1)
                {
                    Console.WriteLine($"API调用失败，第{i + 1}次重试: {ex.Message}");
                    await Task.Delay(delayMs * (i + 1));
                }
                i++;
            }
            // Reached only when maxRetries is zero or negative, because otherwise the last attempt
            // either returns a result or rethrows.
            return default(T);
        }

        private async void initSampleTemplateDatas()
        {
            //获取样片类型名称数据
            JObject paramObj = new JObject();
            paramObj.Add("curr_version", 3);
            // 使用重试方法获取视频资源类型
            JObject responseVideoSampleType = await RetryApiCall(() => RequestApi.GetVideoResourceType(paramObj));
            JArray videoSampleTypeList = (JArray)responseVideoSampleType["data"];
            // 遍历视频资源类型列表
            foreach (var item in videoSampleTypeList)
            {
                // Each category starts with an empty sample collection that the second request
                // fills. id, name and sort_no must all be present, because a missing key yields
                // null and ToString then throws.
                sampleTypeList.Add(new TwTypeModel(item["id"].ToString(), item["name"].ToString(), item["sort_no"].ToString(), new ObservableCollection<TwVideoSampleModel>(), null));
            }


            //获取样片数据
            JObject param = new JObject();
            param.Add("type", "v2");
            param.Add("cat_id", "0");
            param.Add("curr_version", 3);
            // 使用重试方法获取视频资源
            JObject responseVideoSample = await RetryApiCall(() => RequestApi.GetVideoResource(param));
            // data is an array of groups, each carrying a cat_name and a list of samples.
            JArray videoSampleTypeDataList = (JArray)responseVideoSample["data"];
            using (IEnumerator<JToken> enumerator = videoSampleTypeDataList.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    JToken videoSampleOneTypeDataList = enumerator.Current;
                    // Samples are matched to categories by display name, not by id. A cat_name
                    // with no matching category leaves typeModel null, and that group is
                    // skipped.
                    TwTypeModel? typeModel = sampleTypeList.FirstOrDefault(o => o.Title == videoSampleOneTypeDataList["cat_name"].ToString());
                    if (typeModel == null)
                    {
                        continue;
                    }
                    foreach (JToken item_ in (JArray)videoSampleOneTypeDataList["list"])
                    {
                        // Samples whose belong_type is exactly the string "5" are dropped. All
                        // others are appended to the matched category in response order.
                        if (!item_["belong_type"].ToString().Equals("5"))
                        {
                            typeModel.VideoSampleTypeDataList.Add(new TwVideoSampleModel(item_["id"].ToString(),
                                                                                               item_["type"].ToString(),
                                                                                               item_["video_url"].ToString(),
                                                                                               item_["cover_url"].ToString(),
                                                                                               item_["resource_name"].ToString(),
                                                                                               item_["sort_no"].ToString(),
                                                                                               item_["hot_value"].ToString(),
                                                                                               item_["example_text"].ToString(),
                                                                                               item_["cat_id"].ToString(),
                                                                                               item_["name"].ToString(),
                                                                                               item_["belong_type"].ToString(),
                                                                                               item_["sampleid"].ToString()));
                        }
                    }
                }
            }


        }
    }
}
