/*
 * Loads the data behind the tweet-video screen: painting styles, mixed-cut resources grouped by
 * resource type, and a flat list of mixed-cut resources used for selection. The constructor starts
 * InitPaintingStyleDatas and InitMixCutResourceDatas without awaiting their tasks, so both proceed
 * independently and fill their collections later. It then subscribes to
 * Delegate_MixCutResourceModel.Get, so that an incoming resource becomes the checked entry in
 * _mixCutResourceList. InitVideoMaterialDatas groups video materials by type in the same way as
 * the mixed-cut loader, but the constructor does not start it.
 */
using daltelor.Api;
using daltelor.Common.Tw;
using daltelor.Models.Tw;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace daltelor.ViewModels.Tw
{
    public class TwTweetsViewModel
    {
        public ObservableCollection<TwVideoMaterialTypeModel> _videoMaterialTypeList { get; set; } = new ObservableCollection<TwVideoMaterialTypeModel>();
        public ObservableCollection<TwVideoMaterialModel> _videoMaterialList { get; set; } = new ObservableCollection<TwVideoMaterialModel>();
        public ObservableCollection<TwPaintingStyle> _paintingStyleList { get; set; } = new ObservableCollection<TwPaintingStyle>();
        public ObservableCollection<TwMixCutResourceTypeModel> _mixCutResourceTypeList { get; set; } = new ObservableCollection<TwMixCutResourceTypeModel>();
        /// <summary>
        /// Holds every fetched resource in response order, including resources whose type matches
        /// no type entry. _mixCutResourceList, by contrast, holds only resources that landed in a
        /// group.
        /// </summary>
        public ObservableCollection<TwMixCutResourceModel> mixCutResourceList { get; set; } = new ObservableCollection<TwMixCutResourceModel>();
        public ObservableCollection<TwMixCutResourceModel> _mixCutResourceList { get; set; } = new ObservableCollection<TwMixCutResourceModel>();

        public TwTweetsViewModel()
        {           
            InitPaintingStyleDatas();
            InitMixCutResourceDatas();
            // Selection is by id: every entry whose id matches the raised model is checked and all
            // others are unchecked, so entries that share an id are checked together. The handler
            // sees only entries already added, since the loaders may still be running when it is
            // attached.
            Delegate_MixCutResourceModel.Get += (TwMixCutResourceModel videoMaterialModel) =>
            {
                //点击视频素材-切换对应素材的选中状态                
                foreach (TwMixCutResourceModel item in this._mixCutResourceList)
                {
                    if (item.id == videoMaterialModel.id)
                    {
                        item.isChecked = true;
                    }
                    else
                    {
                        item.isChecked = false;
                    }
                }
            };
        }




        /// <summary>
        /// The constructor does not await this task, so a failing request ends this loader without
        /// affecting the mixed-cut loader.
        /// </summary>
        private async Task InitPaintingStyleDatas()
        {
            JObject param = new JObject();
            param.Add("content", "tuiWenImgStyle");
            param.Add("appid", "winaitwd");
            JObject responsePaintingStyle = await RequestApi.GetSampleDict(param);
            JArray paintingStyleArray = (JArray)responsePaintingStyle["data"];
            foreach (JToken item in paintingStyleArray)
            { 
                bool isCkecked = false;
                // Any style whose styleName equals this fixed literal is checked. If none matches,
                // no style starts checked; if several match, all of them are checked.
                if (item["styleName"].ToString() == "通用")
                {
                    isCkecked = true;
                }
                _paintingStyleList.Add(new TwPaintingStyle(item["id"].ToString(), item["styles"].ToString(), item["styleName"].ToString(), item["platform"].ToString(), item["template"].ToString(), item["promptWords"].ToString(), isCkecked));
            }
        }

        private async Task InitVideoMaterialDatas()
        {
            _videoMaterialList = new ObservableCollection<TwVideoMaterialModel>();

            // 获取视频素材数据
            JObject responseVideoMaterial = await RequestApi.GetTuiwenSamples(null);
            // Samples come from the items array rather than from data, unlike GetSampleDict and
            // MixCutResource. The first deserialized element becomes the default selection.
            JArray VideoMaterialJArray = (JArray)responseVideoMaterial["items"];
            TwVideoMaterialModel[] workArray = VideoMaterialJArray.ToObject<TwVideoMaterialModel[]>();
            _videoMaterialList.Clear();
            foreach (TwVideoMaterialModel item in workArray)
            {
                bool isChecked = false;
                if (item == workArray[0])
                {
                    isChecked = true;
                }
                _videoMaterialList.Add(new TwVideoMaterialModel(item.id, item.type, item.title, item.videourl, item.corverurl, item.duration, item.sampleurl, item.fontsize, isChecked));
            }

            // 获取视频素材类型
            JObject responseVideoMaterialType = await RequestApi.GetTuiwenType(null);
            foreach (JObject videoMaterialType in (JArray)responseVideoMaterialType["items"])
            {
                // 按类型分组
                var groupedData = this._videoMaterialList.GroupBy(item => item.type);
                // 查询与当前类型对应的组
                var group = groupedData.FirstOrDefault(g => g.Key == videoMaterialType["typeId"].ToString());
                // Matches typeId against each material's type, and a type with no materials gets
                // an empty collection through the ?? fallback. Because GroupBy is rebuilt for each
                // type entry, materials typed a, a, b give typeId a two entries and b one, while a
                // typeId c gets none. _videoMaterialTypeList is appended to, not cleared.
                _videoMaterialTypeList.Add(new TwVideoMaterialTypeModel(videoMaterialType["id"].ToString(),
                                                                        videoMaterialType["name"].ToString(),
                                                                        videoMaterialType["orderId"].ToString(),
                                                                        videoMaterialType["typeId"].ToString(),
                                                                        new ObservableCollection<TwVideoMaterialModel>(group?.ToList() ?? new List<TwVideoMaterialModel>())));
            }
        }

        private async Task InitMixCutResourceDatas()
        {
            mixCutResourceList = new ObservableCollection<TwMixCutResourceModel>();     
            JObject param = new JObject();
            param.Add("page", 1);
            // Requests only the first page of at most 1000 resources, so any resources beyond that
            // never reach the lists.
            param.Add("pageSize", 1000);
            
            // 获取混剪素材资源数据
            JObject responseVideoMaterial = await RequestApi.MixCutResource(param);
            JArray VideoMaterialJArray = (JArray)responseVideoMaterial["data"]["list"];


            TwMixCutResourceModel[] workArray = VideoMaterialJArray.ToObject<TwMixCutResourceModel[]>();
            mixCutResourceList.Clear();
            foreach (TwMixCutResourceModel item in workArray)
            {
                bool isChecked = false;
                // The first resource in the response is flagged at construction. The
                // default-selection loop below sets IsChecked separately for resources that land
                // in a group.
                if (item == workArray[0])
                {
                    isChecked = true;
                }
                string specs = "横屏";
                // A specs value of "1" maps to the first display label and any other value maps to
                // the second. A null specs would throw on Equals.
                if (!item.specs.Equals("1")) {
                    specs = "竖屏";
                }
                mixCutResourceList.Add(new TwMixCutResourceModel(item.id, 
                                                                          item.name,
                                                                          item.work_path,
                                                                          item.template_url,
                                                                          item.type,
                                                                          item.video_num,
                                                                          item.cover_url,
                                                                          item.video_size,
                                                                          specs,
                                                                          item.sort_no,
                                                                          item.valid,
                                                                          item.appid,
                                                                          item.version,
                                                                          item.note,
                                                                          isChecked));
            }


            // 获取混剪素材类型
            JObject responseVideoMaterialType = await RequestApi.MixCutResourceType(null);
            foreach (JObject videoMaterialType in (JArray)responseVideoMaterialType["items"])
            {
                // 按类型分组
                var groupedData = this.mixCutResourceList.GroupBy(item => item.type);
                // 查询与当前类型对应的组
                var group = groupedData.FirstOrDefault(g => g.Key == videoMaterialType["type_id"].ToString());
                // Resources are grouped by type and matched on type_id. Resources whose type
                // matches no entry stay in mixCutResourceList but are not placed in any group.
                _mixCutResourceTypeList.Add(new TwMixCutResourceTypeModel(videoMaterialType["id"].ToString(),
                                                                          videoMaterialType["name"].ToString(),
                                                                          videoMaterialType["type_id"].ToString(),
                                                                          videoMaterialType["appid"].ToString(),
                                                                          videoMaterialType["valid"].ToString(),
                                                                          videoMaterialType["version"].ToString(),
                                                                          videoMaterialType["sort_no"].ToString(),
                                                                          new ObservableCollection<TwMixCutResourceModel>(group?.ToList() ?? new List<TwMixCutResourceModel>())));
            }

            // 加载默认选中的视频
            for (int i = 0; i < _mixCutResourceTypeList.Count(); i++)
            {
                // Flattens every group, in type order, into _mixCutResourceList and checks only
                // the first resource of the first type. For example, types A [r1, r2] and B [r3]
                // give r1 checked, then r2 and r3 unchecked. If the first type has no resources,
                // nothing is checked. The list is appended to, not cleared.
                for (int j = 0; j < _mixCutResourceTypeList[i].mixCutResourceList.Count(); j++)
                {
                    if (i == 0 && j == 0)
                    {
                        TwMixCutResourceModel model = _mixCutResourceTypeList[i].mixCutResourceList[j];
                        model.IsChecked = true;
                        _mixCutResourceList.Add(model);
                    }
                    else
                    {
                        TwMixCutResourceModel model = _mixCutResourceTypeList[i].mixCutResourceList[j];
                        model.IsChecked = false;
                        _mixCutResourceList.Add(model);
                    }
                }
            }
        }
    }
}
