/*
 * Builds _goodthingMixCutTypeList, a list of mixed-cut types that each hold their samples, from
 * two API endpoints when the view model is constructed. InitData is async void and is started from
 * the constructor, so the list fills after construction, one type at a time.
 */
using daltelor.Api;
using daltelor.Models.Tw;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;

namespace daltelor.ViewModels.Tw
{
    public class TwGoodGoodsMixedCuttingViewModel
    {
        public ObservableCollection<TwGoodthingMixCutType> _goodthingMixCutTypeList { get; set; } = new ObservableCollection<TwGoodthingMixCutType>();
        public TwGoodGoodsMixedCuttingViewModel()
        {
            InitData();

        }

        private async void InitData()
        {
            JObject goodthingMixCutTypeData = await RequestApi.GoodthingMixCutType(null);
            // Types are read from data.type and deserialized directly. No retry is used, so a
            // failed request ends loading and keeps only the types added so far.
            JArray goodthingMixCutTypeDataJArray = (JArray)goodthingMixCutTypeData["data"]["type"];
            TwGoodthingMixCutType[] goodthingMixCutTypeArray = goodthingMixCutTypeDataJArray.ToObject<TwGoodthingMixCutType[]>();
            foreach (TwGoodthingMixCutType item in goodthingMixCutTypeArray)
            {
                ObservableCollection<TwGoodthingMixCutSample> sampleList = new ObservableCollection<TwGoodthingMixCutSample>();
                //获取样片数据
                JObject param = new JObject();
                param.Add("page", 1);
                // Requests one page of up to 10000 samples per type, filtered by that type's
                // typeId. Samples beyond that page are not fetched.
                param.Add("pagesize", 10000);
                param.Add("typeids", item.typeId);
                JObject goodthingMixCutSampleData = await RequestApi.GoodthingMixCutSample(param);
                JArray goodthingMixCutSampleJArray = (JArray)goodthingMixCutSampleData["data"]["list"];
                TwGoodthingMixCutSample[] goodthingMixCutSampleArray = goodthingMixCutSampleJArray.ToObject<TwGoodthingMixCutSample[]>();
                foreach (TwGoodthingMixCutSample item_ in goodthingMixCutSampleArray)
                {
                    sampleList.Add(new TwGoodthingMixCutSample(item_.sampleid,
                                                        item_.typeid,
                                                        item_.name,
                                                        item_.prompt,
                                                        item_.coverurl,
                                                        item_.videourl));
                }

                // A type is added only after its sample request returns, so types appear in server
                // order and each arrives with its full sample list.
                _goodthingMixCutTypeList.Add(new TwGoodthingMixCutType(item.typeId, item.name, sampleList));
            }
        }
    }
}
