/*
 * Loads marketing-tweet types and, for each type, its painting styles and background images into
 * _marketingSampleList. Init starts from the constructor without being awaited. It makes one type
 * request, then one styles-and-backgrounds request per type, in sequence, and every request goes
 * through RetryApiCall. Within each type the first style and the first background are marked as
 * checked, which gives a default selection.
 */
using daltelor.Api;
using daltelor.Models.Tw;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace daltelor.ViewModels.Tw
{
    public class TwMarketingTweetsViewModel
    {
        public ObservableCollection<TwMarketingSampleModel> _marketingSampleList { get; set; } = new ObservableCollection<TwMarketingSampleModel>();

        public TwMarketingTweetsViewModel()
        {
            Init();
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

            // Attempts are counted from zero. With the defaults the waits are 1000 ms and then
            // 2000 ms, and a third failure falls outside the when filter and propagates instead of
            // being logged.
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
            // Reached only when maxRetries is zero or less; otherwise the loop either returns a
            // result or rethrows.
            return default(T);
        }


        private async void Init()
        {
            // 使用重试方法获取营销推文类型
            JObject marketingTweetsTypeData = await RetryApiCall(() => RequestApi.MarketingTweetsType(null));
            foreach (JToken item in marketingTweetsTypeData["data"])
            {
                ObservableCollection<TwPaintingStyle> marketingTweetsMaterialList = new ObservableCollection<TwPaintingStyle>();
                ObservableCollection<TwMarketingTweetsBgModel> MarketingTweetsBgList = new ObservableCollection<TwMarketingTweetsBgModel>();

                //获取样式和背景
                JObject param = new JObject();
                param.Add("type_id", item["id"].ToString());
                // 使用重试方法获取营销推文样式和背景资源
                JObject marketingTweetsData = await RetryApiCall(() => RequestApi.MarketingTweetsStylesAndBgs(param));
                JArray styles = (JArray)marketingTweetsData["data"]["styles"];
                JArray bgs = (JArray)marketingTweetsData["data"]["bgs"];
                // materialArray is deserialized only to read the first style's id. The styles
                // themselves are built from the raw tokens below.
                TwPaintingStyle[] materialArray = styles.ToObject<TwPaintingStyle[]>();
                TwMarketingTweetsBgModel[] bgArray = bgs.ToObject<TwMarketingTweetsBgModel[]>();

                foreach (JObject _item in styles)
                {
                    bool isChecked = false;
                    // Checks any style whose id equals the first style's id. materialArray[0] is
                    // read only inside this loop, so an empty styles array builds an empty list
                    // without indexing.
                    if (_item["id"].ToString() == materialArray[0].id)
                    {
                        isChecked = true;
                    }
                    marketingTweetsMaterialList.Add(new TwPaintingStyle(_item["id"].ToString(), 
                                                                           _item["styles"].ToString(),
                                                                           _item["style_name"].ToString(),
                                                                           _item["platform"].ToString(),
                                                                           _item["template"].ToString(),
                                                                           _item["prompt_words"].ToString(),
                                                                           isChecked)) ;
                }

                foreach (TwMarketingTweetsBgModel _item in bgArray)
                {
                    bool isChecked = false;
                    // Marks the first element of bgArray as the default background. An empty bgs
                    // array adds nothing.
                    if (_item == bgArray[0])
                    {
                        isChecked = true;
                    }
                    MarketingTweetsBgList.Add(new TwMarketingTweetsBgModel(_item.id, 
                                                                            _item.type_id,
                                                                            _item.bg_url, 
                                                                            isChecked));
                }

                // A type entry is added only after both its style and background lists are
                // complete, so entries appear in the order the type request returned them.
                _marketingSampleList.Add(new TwMarketingSampleModel(item["id"].ToString(),
                                                                     item["icon"].ToString(),
                                                                     item["name"].ToString(),
                                                                     marketingTweetsMaterialList,
                                                                     MarketingTweetsBgList));
            }       
        }
    }
}
