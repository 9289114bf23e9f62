/*
 * Loads the option lists for a video-editing screen from remote APIs. These are processing and
 * effect types, start, attention and end clips, painting styles, and replacement resources grouped
 * by type. The constructor starts four loaders without awaiting them, so it returns at once and
 * each ObservableCollection fills when its own request completes. Two of the loaders are async
 * void, and the Tasks returned by the other two are discarded. Most lists preselect their first
 * entry by setting its checked flag. The constructor also subscribes to
 * Delegate_MixCutResourceModel.Get, which moves the checked flag within _mixCutResourceList when a
 * replacement resource is picked.
 */
using daltelor.Api;
using daltelor.Common.Tw;
using daltelor.Models.Tw;
using daltelor.Views.Tw;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace daltelor.ViewModels.Tw
{
    /// <summary>
    /// 视频创新操作视图
    /// </summary>
    public class TwVideoInnovationViewModel
    {
        /// <summary>
        /// 二次加工列表
        /// </summary>
        public ObservableCollection<TwRegulate> _regulateList { get; set; } = new ObservableCollection<TwRegulate>();
        /// <summary>
        /// 特效列表
        /// </summary>
        public ObservableCollection<TwSpecialEffect> _specialEffectList { get; set; } = new ObservableCollection<TwSpecialEffect>();


        /// <summary>
        /// 视频开头列表
        /// </summary>
        public ObservableCollection<TwVideoResourceModel> _startList { get; set; } = new ObservableCollection<TwVideoResourceModel>();
        /// <summary>
        /// 视频二次关注列表
        /// </summary>
        public ObservableCollection<TwVideoResourceModel> _attentionList { get; set; } = new ObservableCollection<TwVideoResourceModel>();
        /// <summary>
        /// 视频结束列表
        /// </summary>
        public ObservableCollection<TwVideoResourceModel> _endList { get; set; } = new ObservableCollection<TwVideoResourceModel>();
        /// <summary>
        /// 视频素材类型列表
        /// </summary>
        public ObservableCollection<TwVideoMaterialTypeModel> _videoMaterialTypeList { get; set; } = new ObservableCollection<TwVideoMaterialTypeModel>();

        /// <summary>
        /// 视频素材列表
        /// </summary>
        public ObservableCollection<TwVideoMaterialModel> _videoMaterialList { get; set; } = new ObservableCollection<TwVideoMaterialModel>();

        /// <summary>
        /// 图文绘画风格列表
        /// </summary>
        public ObservableCollection<TwPaintingStyle> _paintingStyleList { get; set; } = new ObservableCollection<TwPaintingStyle>();

        /// <summary>
        /// 视频替换资源类型列表
        /// </summary>
        public ObservableCollection<TwMixCutResourceTypeModel> _mixCutResourceTypeList { get; set; } = new ObservableCollection<TwMixCutResourceTypeModel>();

        /// <summary>
        /// 视频替换列表
        /// </summary>
        public ObservableCollection<TwMixCutResourceModel> mixCutResourceList { get; set; } = new ObservableCollection<TwMixCutResourceModel>();

        /// <summary>
        /// 视频替换列表
        /// </summary>
        public ObservableCollection<TwMixCutResourceModel> _mixCutResourceList { get; set; } = new ObservableCollection<TwMixCutResourceModel>();


        /// <summary>
        /// Each loader runs synchronously up to its first await, so the requests are issued in this
        /// order. Their completion order depends on the responses, so no loader can assume another
        /// list is already filled.
        /// </summary>
        public TwVideoInnovationViewModel()
        {
            //视频特效初始化
            InitvideoVfx();
            //获取视频开头和视频结尾
            InitVideoBeginAndEnd();
            //绘画风格数据初始化
            InitPaintingStyleDatas();
            //视频替换资源类型数据初始化
            InitMixCutResourceDatas();

            //视频替换切换选择资源
            Delegate_MixCutResourceModel.Get += delegate (TwMixCutResourceModel videoMaterialModel)
            {
                // Selection is matched by id rather than by reference. Every entry with the picked
                // id is checked and all others are cleared, which gives single selection when ids
                // are unique. The handler walks only the flattened list built at the end of
                // InitMixCutResourceDatas, so it changes nothing before that load finishes.
                foreach (TwMixCutResourceModel m in _mixCutResourceList)
                {
                    if (m.id == videoMaterialModel.id)
                    {
                        m.isChecked = true;
                    }
                    else
                    {
                        m.isChecked = false;
                    }
                }
            };
        }

        /// <summary>
        /// 获取视频开头和结尾
        /// </summary>
        private async void InitVideoBeginAndEnd()
        {
            //获取视频开头和视频结尾
            JObject response = await RequestApi.getVideoResource(null);
            // A null response or a missing "start", "attention" or "end" key leaves all three
            // lists empty.
            if (response == null) return;
            JArray startJArray = (JArray)response["start"];
            JArray attentionJArray = (JArray)response["attention"];
            JArray endJArray = (JArray)response["end"];
            if (startJArray == null || attentionJArray == null || endJArray == null) return;
            // ToObject maps each JSON element to a TwVideoResourceModel. The loops below then
            // rebuild every item through the full constructor so that the checked flag can be set.
            TwVideoResourceModel[] startArray = startJArray.ToObject<TwVideoResourceModel[]>();
            TwVideoResourceModel[] attentionArray = attentionJArray.ToObject<TwVideoResourceModel[]>();
            TwVideoResourceModel[] endArray = endJArray.ToObject<TwVideoResourceModel[]>();

            // The first clip becomes the default choice. The comparison with element 0 sits inside
            // the loop, so an empty array adds nothing and never indexes [0].
            foreach (var s in startArray)
            {
                bool isChecked = false;
                if (s == startArray[0])
                {
                    isChecked = true;
                }
                _startList.Add(new TwVideoResourceModel(s.coverUrl, s.offset, s.circleCoordinate, s.rgb, s.size, s.videoUrl, s.videoName, s.id, s.radius, s.type, s.status, isChecked));
            }


            foreach (var s in attentionArray)
            {
                bool isChecked = false;
                if (s == attentionArray[0])
                {
                    isChecked = true;
                }
                _attentionList.Add(new TwVideoResourceModel(s.coverUrl, s.offset, s.circleCoordinate, s.rgb, s.size, s.videoUrl, s.videoName, s.id, s.radius, s.type, s.status, isChecked));
            }


            // The end clips use the same first-is-default rule, independently of the start and
            // attention choices.
            foreach (var s in endArray)
            {
                bool isChecked = false;
                if (s == endArray[0])
                {
                    isChecked = true;
                }
                _endList.Add(new TwVideoResourceModel(s.coverUrl, s.offset, s.circleCoordinate, s.rgb, s.size, s.videoUrl, s.videoName, s.id, s.radius, s.type, s.status, isChecked));
            }

        }


        /// <summary>
        /// 视频特效初始化
        /// </summary>
        private async void InitvideoVfx()
        {
            // The content key selects which sample dictionary the server returns. The reply is
            // read under data as two arrays, RegulateList and SpecialEffect.
            JObject param = new JObject();
            param.Add("content", "videoVfxTypePlus");

            JObject response = await RequestApi.GetSampleDict(param);
            if (response == null) return;

            // Both arrays must be present under data: indexing a missing key yields null, and the
            // foreach loops below would then throw.
            JArray RegulateList = (JArray)response["data"]["RegulateList"];
            JArray SpecialEffect = (JArray)response["data"]["SpecialEffect"];

            // Processing options all start unchecked, so none is preselected.
            foreach (var item in RegulateList)
            {
                _regulateList.Add(new TwRegulate(item["desc"].ToString(), item["code"].ToString(), false));
            }

            foreach (var item in SpecialEffect)
            {
                bool isChecked = false;
                // Enumerating a JArray yields the same JToken instances that its indexer returns.
                // This reference comparison is therefore true only for the first effect, which
                // becomes the default.
                if (SpecialEffect[0] == item)
                {
                    isChecked = true;
                }
                // JValue.ToString returns the raw value without JSON quotes, so desc, code and
                // video arrive as plain strings.
                _specialEffectList.Add(new TwSpecialEffect(item["desc"].ToString(), item["code"].ToString(), item["video"].ToString(), isChecked));
            }
        }


        /// <summary>
        /// 绘画风格
        /// </summary>
        private async Task InitPaintingStyleDatas()
        {
            JObject param = new JObject();
            param.Add("content", "tuiWenImgStyle");
            param.Add("appid", "YOUR_APP_ID");
            //绘画风格列表
            JObject responsePaintingStyle = await RequestApi.GetSampleDict(param);
            // The response is indexed without a null check, so this step needs a reply that
            // carries a data array.
            JArray paintingStyleArray = (JArray)responsePaintingStyle["data"];

            foreach (var item in paintingStyleArray)
            {
                bool isCkecked = false;
                // The default is chosen by name, not position. Every style whose styleName equals
                // the literal is checked, so a reply without that name leaves none checked and
                // duplicate names leave several checked.
                if (item["styleName"].ToString() == "通用")
                {
                    isCkecked = true;
                }
                _paintingStyleList.Add(new TwPaintingStyle(item["id"].ToString(), item["styles"].ToString(), item["styleName"].ToString(), item["platform"].ToString(), item["template"].ToString(), item["promptWords"].ToString(), isCkecked));
            }
        }

        /// <summary>
        /// 视频替换资源数据初始化
        /// </summary>
        private async Task InitMixCutResourceDatas()
        {
            // A new collection is assigned on each run, so entries from an earlier load do not
            // carry over.
            mixCutResourceList = new ObservableCollection<TwMixCutResourceModel>();

            JObject param = new JObject();
            // Requests a single page of up to 1000 resources; anything beyond that page is not
            // loaded here.
            param.Add("page", 1);
            param.Add("pageSize", 1000);


            JObject responseVideoMaterial = await RequestApi.MixCutResource(param);
            JArray? VideoMaterialJArray = (JArray)responseVideoMaterial["data"]["list"];
            TwMixCutResourceModel[] workArray = VideoMaterialJArray.ToObject<TwMixCutResourceModel[]>();
            mixCutResourceList.Clear();
            foreach (var item in workArray)
            {
                bool isChecked = false;
                // As with the clips, the first resource is preselected in this flat list.
                if (item == workArray[0])
                {
                    isChecked = true;
                }
                mixCutResourceList.Add(new TwMixCutResourceModel(item.id, item.name, item.work_path, item.template_url, item.type, item.video_num, item.cover_url, item.video_size, item.specs, item.sort_no, item.valid, item.appid, item.version, item.note, isChecked));
            }


            // 视频资源类型

            JObject responseVideoMaterialType = await RequestApi.MixCutResourceType(null);

            // Each type item must be a JObject with id, name, type_id, appid, valid, version and
            // sort_no. Resources are grouped by their type field, and the group whose key equals
            // type_id becomes that type's collection. For example, resources typed a, a, b and
            // type items with type_id b and c give the first type one resource and the second an
            // empty collection.
            foreach (JObject videoMaterialType in responseVideoMaterialType["items"])
            {
                // The grouping is rebuilt for every type item. Resources whose type matches no
                // type_id end up in no per-type collection.
                IEnumerable<IGrouping<string, TwMixCutResourceModel>> groupedData = mixCutResourceList.GroupBy(item => item.type);
                IGrouping<string, TwMixCutResourceModel> group = groupedData.FirstOrDefault(g => g.Key == videoMaterialType["type_id"].ToString());

                _mixCutResourceTypeList.Add(new TwMixCutResourceTypeModel(
                    videoMaterialType["id"].ToString(),
                    videoMaterialType["name"].ToString(),
                    videoMaterialType["type_id"].ToString(),
                    videoMaterialType["appid"].ToString(),
                    videoMaterialType["valid"].ToString(),
                    videoMaterialType["version"].ToString(),
                    videoMaterialType["sort_no"].ToString(),
                    new ObservableCollection<TwMixCutResourceModel>(group != null ? group.ToList() : new List<TwMixCutResourceModel>())));
            }


            // 汇总各类型的视频替换资源

            for (int i = 0; i < _mixCutResourceTypeList.Count(); i++)
            {
                // Flattens the per-type collections into _mixCutResourceList in type order, then
                // by resource order within each type. The flattened list therefore holds only
                // resources that matched some type.
                for (int j = 0; j < _mixCutResourceTypeList[i].mixCutResourceList.Count(); j++)
                {
                    // Only the entry at type 0, position 0 is checked here. If the first type has
                    // no resources, this loop checks no entry.
                    if (i == 0 && j == 0)
                    {
                        TwMixCutResourceModel videoMaterialModel = _mixCutResourceTypeList[i].mixCutResourceList[j];
                        videoMaterialModel.isChecked = true;
                        _mixCutResourceList.Add(videoMaterialModel);
                    }
                    else
                    {
                        _mixCutResourceList.Add(_mixCutResourceTypeList[i].mixCutResourceList[j]);
                    }

                }
            }
        }

    }
}
