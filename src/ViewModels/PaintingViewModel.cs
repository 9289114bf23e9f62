/*
 * Loads the data for an image-generation page from two requests started in the constructor. One
 * dictionary call supplies the style, resolution and text-sample options. A type-list call,
 * followed by one request per type, supplies sample images grouped by type. Both loaders are async
 * void, so the constructor returns before any collection is filled, and each loader exits silently
 * if its first response is null.
 */
using daltelor.Api;
using daltelor.Common;
using daltelor.Models;
using daltelor.Models.Tw;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using Newtonsoft.Json;
using System;

namespace daltelor.ViewModels
{
    public class PaintingViewModel
    {

        public ObservableCollection<TwTypeModel> sampleTypeList { get; set; } = new ObservableCollection<TwTypeModel>();

        public ObservableCollection<PaintingStyle_SecondPage> paintingStyle { get; set; } = new ObservableCollection<PaintingStyle_SecondPage>();
        public ObservableCollection<PaintingResolution_SecondPage> paintingResolution { get; set; } = new ObservableCollection<PaintingResolution_SecondPage>();

        public ObservableCollection<PaintingTextSample> paintingTextSample { get; set; } = new ObservableCollection<PaintingTextSample>();


        public PaintingViewModel()
        {
            initSampleTemplateDatas();
            InitStyleAndRatioDatas();
        }


        async void InitStyleAndRatioDatas()
        {
            JObject param = new JObject();
            param.Add("content", "twToImgStyle");
            JObject responsePaintingStyle = await RequestApi.GetSampleDict(param);
            if (responsePaintingStyle == null)
                return;

            // All three arrays come from the data object of the one response.
            var stylesjArray = (JArray)responsePaintingStyle["data"]["styles"];
            var resolutionsjArray = (JArray)responsePaintingStyle["data"]["resolutions"];
            var textSamplesArray = (JArray)responsePaintingStyle["data"]["textSamples"];
            foreach (var item in stylesjArray)
            {
                bool isChecked = false;
                // Only the style whose id is "1" starts checked. If no style has that id, none is
                // checked.
                if (item["id"].ToString() == "1")
                {
                    isChecked = true;
                }
                paintingStyle.Add(new PaintingStyle_SecondPage(item["id"].ToString(), item["title"].ToString(), item["prompt"].ToString(), item["url"].ToString(), item["styleId"].ToString(), isChecked));
            }
            foreach (var item in resolutionsjArray)
            {
                bool isChecked = false;
                // The "16:9" resolution starts checked, matched by its text rather than its id.
                if (item["resolution"].ToString() == "16:9")
                {
                    isChecked = true;
                }
                paintingResolution.Add(new PaintingResolution_SecondPage(item["id"].ToString(), item["resolution"].ToString(), item["url"].ToString(), item["pixelW"].ToString(), item["pixelH"].ToString(), isChecked));
            }
            foreach (var item in textSamplesArray)
            {
                // Text samples keep their styleId and resolutionId as strings, alongside the name
                // and description.
                paintingTextSample.Add(new PaintingTextSample(item["name"].ToString(), item["desc"].ToString(), item["styleId"].ToString(), item["resolutionId"].ToString()));
            }

        }
        /// <summary>
        /// 示例模板
        /// </summary>
        private async void initSampleTemplateDatas()
        {
            JObject responseSampleModelPaintType = await RequestApi.GetSampleModelPaintType(null);
            if (responseSampleModelPaintType == null)
                return;
            var sampleModelPaintType = (JArray)responseSampleModelPaintType["list"];

            // Types are processed one at a time, and each awaits its own request before the next
            // starts. As a result, sampleTypeList is appended in the order of the type list.
            foreach (var item in sampleModelPaintType)
            {
                ObservableCollection<TwPaintSampleModel> sampleList = new ObservableCollection<TwPaintSampleModel>();
                JObject param = new JObject();
                param.Add("type_id", item["id"].ToString());
                param.Add("page", "1");
                // Asks for page 1 with at most 20 samples per type. Later pages are not requested.
                param.Add("pageSize", "20");
                JObject responseVideoSample = await RequestApi.GetSampleModelPaint(param);
                // Like the first response, this one is checked for null; a failed type is skipped.
                if (responseVideoSample == null)
                    continue;
                var sampleModelPaintList = (JArray)responseVideoSample["data"];
                foreach (var item_ in sampleModelPaintList)
                {
                    // pic_url is passed in both the third and the seventh positions, with an empty
                    // string between them.
                    sampleList.Add(new TwPaintSampleModel(
                          item_["id"].ToString(),
                          item_["type_id"].ToString(),
                          item_["pic_url"].ToString(),
                          item_["resolution"].ToString(),
                          item_["prompt"].ToString(),
                          "",
                          item_["pic_url"].ToString()
                        ));
                }
                // The type is added only after all its samples are collected, so a bound view
                // never sees a type with a partly filled list.
                sampleTypeList.Add(new TwTypeModel(item["id"].ToString(), item["type_name"].ToString(), "", null, sampleList));
            }
        }
    }
}
