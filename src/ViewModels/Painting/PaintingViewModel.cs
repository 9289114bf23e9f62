/*
 * Loads the data for a text-to-image painting screen from RequestApi. One part is example images
 * grouped by type; the other is the style, aspect-ratio and prompt-sample lists read from a single
 * dictionary response. Both loaders are async void and started from the constructor, so the
 * constructor returns once each reaches its first await. The ObservableCollections then fill
 * later, with no fixed order between the two loaders. One style and one ratio are preselected by
 * matching a value the server returns.
 */
using daltelor.Api;
using daltelor.Models;
using daltelor.Models.Tw;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;

namespace daltelor.ViewModels.Painting
{
    public class PaintingViewModel
    {
        /// <summary>
        /// 绘画文生图示例数据
        /// </summary>
        public ObservableCollection<TwTypeModel> sampleTypeList { get; set; } = new ObservableCollection<TwTypeModel>();


        /// <summary>
        ///  绘画的主题列表（绘画风格）
        /// </summary>
        public ObservableCollection<PaintingStyle_SecondPage> paintingStyle { get; set; } = new ObservableCollection<PaintingStyle_SecondPage>();

        /// <summary>
        /// 绘画的比例数据列表
        /// </summary>
        public ObservableCollection<PaintingResolution_SecondPage> paintingResolution { get; set; } = new ObservableCollection<PaintingResolution_SecondPage>();
        public ObservableCollection<PaintingTextSample> paintingTextSample { get; set; } = new ObservableCollection<PaintingTextSample>();
        public PaintingViewModel()
        {
            // Started first, but its type request and per-type sample requests may still be
            // outstanding when InitStyleAndRatioDatas completes.
            initSampleTemplateDatas();

            InitStyleAndRatioDatas();
        }
        /// <summary>
        /// 初始化绘画的风格和比例数据
        /// </summary>
        private async void InitStyleAndRatioDatas()
        {
            JObject param = new JObject();
            param.Add("content", "twToImgStyle");
            // 获取绘画的风格和比例数据
            JObject responsePaintingStyle = await RequestApi.GetSampleDict(param);
            if (responsePaintingStyle == null)
            {

                return;
            }
            // 风格列表
            JArray stylesjArray = (JArray)responsePaintingStyle["data"]["styles"];
            // 分辨列表
            JArray resolutionsjArray = (JArray)responsePaintingStyle["data"]["resolutions"];
            JArray textSamplesArray = (JArray)responsePaintingStyle["data"]["textSamples"];
            // 添加风格数据
            foreach (var item in stylesjArray)
            {
                bool isChecked = false;
                // Preselection is by value: the style whose id is "1" starts checked. If no such
                // id arrives no style is selected, and two entries with that id would both be
                // checked.
                if (item["id"].ToString() == "1")
                {
                    isChecked = true;
                }
                paintingStyle.Add(new PaintingStyle_SecondPage(item["id"].ToString(), item["title"].ToString(), item["prompt"].ToString(), item["url"].ToString(), item["styleId"].ToString(), isChecked));
            }
            // 添加比例数据
            foreach (var item in resolutionsjArray)
            {
                bool isChecked = false;
                // The same value match makes the "16:9" resolution the default ratio.
                if (item["resolution"].ToString() == "16:9")
                {
                    isChecked = true;
                }
                paintingResolution.Add(new PaintingResolution_SecondPage(item["id"].ToString(), item["resolution"].ToString(), item["url"].ToString(), item["pixelW"].ToString(), item["pixelH"].ToString(), isChecked));
            }
            // 添加绘画的文生描述数据
            foreach (var item in textSamplesArray)
            {
                // Each sample must carry all four keys, because a missing key yields a null token
                // and ToString on it throws; the same holds for the style and ratio entries above.
                paintingTextSample.Add(new PaintingTextSample(item["name"].ToString(), item["desc"].ToString(), item["styleId"].ToString(), item["resolutionId"].ToString()));
            }
        }
        /// <summary>
        /// 初始化示例模块生图数据
        /// </summary>
        private async void initSampleTemplateDatas()
        {
            // 请求大纲类型示例数据
            JObject responseSampleModelPaintType = await RequestApi.GetSampleModelPaintType(null);
            if (responseSampleModelPaintType == null)
            {
                return;
            }
            JArray sampleModelPaintType = (JArray)responseSampleModelPaintType["list"];

            // Types are handled one after another, each awaiting its own sample request, so
            // sampleTypeList keeps the server's type order.
            foreach (var item in sampleModelPaintType)
            {
                // 各类型下的示例数据===============
                ObservableCollection<TwPaintSampleModel> sampleList = new ObservableCollection<TwPaintSampleModel>();

                JObject param = new JObject();
                param.Add("type_id", item["id"].ToString());
                // Only the first page is requested, so each type holds at most 20 samples.
                param.Add("page", "1");
                param.Add("pageSize", "20");

                JObject responseVideoSample = await RequestApi.GetSampleModelPaint(param);
                if (responseVideoSample == null)
                {
                    continue;
                }
                JArray sampleModelPaintList = (JArray)responseVideoSample["data"];
                foreach (var item_ in sampleModelPaintList)
                {

                    // The same pic_url value fills two constructor arguments, and one argument is
                    // an empty string.
                    sampleList.Add(new TwPaintSampleModel(item_["id"].ToString(), item_["type_id"].ToString(), item_["pic_url"].ToString(), item_["resolution"].ToString(), item_["prompt"].ToString(), "", item_["pic_url"].ToString()));
                }
                // A type is only added after its samples load; a type whose request fails is
                // skipped.
                sampleTypeList.Add(new TwTypeModel(item["id"].ToString(), item["type_name"].ToString(), "", null, sampleList));
            }
        }
    }
}
