/*
 * Loads three lists for a face-merge screen. Two are fetched through RequestApi: ID-photo
 * templates and portrait-beautification templates. The third is a fixed list of four photo sizes.
 * The constructor starts all three loaders, and the two request loaders are async void, so the
 * constructor can return before their responses arrive and the ObservableCollections fill in
 * afterwards. Both template lists are trees of FaceMergeModel: each child collection is built
 * first and then passed into its parent's constructor. At each level the entry at the first
 * position is created with its checked flag set, so the view starts with a default selection.
 */
using daltelor.Api;
using daltelor.Models;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;

namespace daltelor.ViewModels.Painting
{
    public class FaceMergeViewModel
    {
        /// <summary>
        /// Top-level ID-photo categories; each carries its templates as the child collection handed
        /// to the FaceMergeModel constructor.
        /// </summary>
        public ObservableCollection<FaceMergeModel> _aiIdPhotoList { get; set; } = new ObservableCollection<FaceMergeModel>();
        /// <summary>
        /// Portrait categories, three levels deep: category, item, and the item's own children.
        /// </summary>
        public ObservableCollection<FaceMergeModel> _aiPortraitlist { get; set; } = new ObservableCollection<FaceMergeModel>();
        public ObservableCollection<FaceSizeModel> _aiSizelist { get; set; } = new ObservableCollection<FaceSizeModel>();
        public FaceMergeViewModel()
        {
            // The loaders start in this order but need not finish in it. Each request loader stops
            // at its first await, so InitFaceSize may fill _aiSizelist before either template list
            // has any entries.
            InitAiIdPhotoList();
            InitAiPortrait();
            InitFaceSize();
        }
        /// <summary>
        /// 证件照模板
        /// </summary>
        private async void InitAiIdPhotoList()
        {
            // Unlike the portrait loader there is no try block; a null response or
            // missing data ends the load early.
            JObject responseAiIdPhoto = await RequestApi.AiIdPhoto(null);
            JArray typesJArray = responseAiIdPhoto?["data"] as JArray;
            if (typesJArray == null)
            {
                return;
            }
            // Typed deserialization, unlike the field-by-field reads in InitAiPortrait. Each
            // category's nested list comes back already built and is then copied into fresh models
            // so the checked flags can be set.
            var typesArray = typesJArray.ToObject<FaceMergeModel[]>();
            foreach (var item in typesArray)
            {
                ObservableCollection<FaceMergeModel> aiIdPhotoList = new ObservableCollection<FaceMergeModel>();
                foreach (var _item in item.list)
                {
                    bool _isChecked = false;
                    // Only the first template in a category starts checked; a list of three gives
                    // true, false, false.
                    if (_item == item.list[0])
                    {
                        _isChecked = true;
                    }
                    aiIdPhotoList.Add(new FaceMergeModel(_item.id, _item.name, _item.cove_url, _item.pid, _item.order_num, _item.is_cat, _item.template_id, _item.valid, _item.belong_type, null, _isChecked));
                }

                bool isChecked = false;
                // The same rule applies one level up: only the first category starts selected.
                if (item == typesArray[0])
                {
                    isChecked = true;
                }
                _aiIdPhotoList.Add(new FaceMergeModel(item.id, item.name, item.cove_url, item.pid, item.order_num, item.is_cat, item.template_id, item.valid, item.belong_type, aiIdPhotoList, isChecked));
            }
        }
        /// <summary>
        ///  人像美化
        /// </summary>
        private async void InitAiPortrait()
        {
            try
            {
                JObject responseAiPortrait = await RequestApi.AiPortrait(null);

                if (responseAiPortrait == null)
                {
                    return;
                }

                if (responseAiPortrait["data"] == null)
                {
                    return;
                }

                JArray typesJArray = (JArray)responseAiPortrait["data"];

                if (typesJArray == null)
                {
                    return;
                }

                // Index loops let i and j pick the first entry as checked without comparing
                // objects.
                for (int i = 0; i < typesJArray.Count; i++)
                {
                    // A non-object element makes this cast throw. The catch below then logs it and
                    // keeps whatever categories were already added, so a bad entry cuts the list
                    // short rather than emptying it.
                    JObject item = (JObject)typesJArray[i];

                    if (item == null)
                    {
                        continue;
                    }

                    ObservableCollection<FaceMergeModel> aiPortraitlist = new ObservableCollection<FaceMergeModel>();
                    JArray list = (JArray)item["list"];

                    if (list != null)
                    {
                        for (int j = 0; j < list.Count; j++)
                        {
                            JToken _item = (JToken)list[j];

                            if (_item == null)
                            {
                                continue;
                            }

                            // This uses the raw index, so if the entry at index 0 is null and
                            // skipped, no item in this list starts checked.
                            bool _isChecked = j == 0;

                            // Third level: every child here is created unchecked.
                            ObservableCollection<FaceMergeModel> ChildList = new ObservableCollection<FaceMergeModel>();
                            JArray list_ = (JArray)_item["list"];

                            if (list_ != null)
                            {
                                for (int k = 0; k < list_.Count; k++)
                                {
                                    JToken item_ = (JToken)list_[k];
                                    if (item_ == null)
                                    {
                                        continue;
                                    }
                                    // Each missing field becomes an empty string through ?. and
                                    // ??, so a sparse entry still produces a model.
                                    ChildList.Add(new FaceMergeModel(item_["id"]?.ToString() ?? "", item_["name"]?.ToString() ?? "", item_["cove_url"]?.ToString() ?? "", item_["pid"]?.ToString() ?? "", item_["order_num"]?.ToString() ?? "", item_["is_cat"]?.ToString() ?? "", item_["template_id"]?.ToString() ?? "", item_["valid"]?.ToString() ?? "", item_["belong_type"]?.ToString() ?? "", null, false));
                                }
                            }
                            aiPortraitlist.Add(new FaceMergeModel(_item["id"]?.ToString() ?? "", _item["name"]?.ToString() ?? "", _item["cove_url"]?.ToString() ?? "", _item["pid"]?.ToString() ?? "", _item["order_num"]?.ToString() ?? "", _item["is_cat"]?.ToString() ?? "", _item["template_id"]?.ToString() ?? "", _item["valid"]?.ToString() ?? "", _item["belong_type"]?.ToString() ?? "", ChildList, _isChecked));
                        }
                    }

                    bool isChecked = i == 0;
                    _aiPortraitlist.Add(new FaceMergeModel(item["id"]?.ToString() ?? "", item["name"]?.ToString() ?? "", item["cove_url"]?.ToString() ?? "", item["pid"]?.ToString() ?? "", item["order_num"]?.ToString() ?? "", item["is_cat"]?.ToString() ?? "", item["template_id"]?.ToString() ?? "", item["valid"]?.ToString() ?? "", item["belong_type"]?.ToString() ?? "", aiPortraitlist, isChecked));
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("异常信息: " + ex.Message);
                Console.WriteLine("堆栈跟踪: " + ex.StackTrace);
            }

            // Runs after the try/catch whether or not the load threw.
            Console.WriteLine("--------" + _aiPortraitlist?.ToString());
        }
        /// <summary>
        /// 尺寸列表
        /// </summary>
        private async void InitFaceSize()
        {
            // Fixed entries with no request, and the first size is the default selection. The
            // method is marked async but contains no await, so it completes inside the
            // constructor.
            FaceSizeModel model1 = new FaceSizeModel("1", "一寸照", "/Assets/Images/Painting/facesizeicon.png", "295×413px", "身份证", "结婚证", "户口本", true);
            FaceSizeModel model2 = new FaceSizeModel("2", "二寸照", "/Assets/Images/Painting/facesizeicon.png", "413×579px", "护照", "港澳通行证", "签证", false);
            FaceSizeModel model3 = new FaceSizeModel("3", "小一寸照", "/Assets/Images/Painting/facesizeicon.png", "260×378px", "驾驶证", "行驶证", "退伍军人证", false);
            FaceSizeModel model4 = new FaceSizeModel("4", "小二寸照", "/Assets/Images/Painting/facesizeicon.png", "413×531px", "学位证", "学历证", "教师资格证", false);
            _aiSizelist.Add(model1);
            _aiSizelist.Add(model2);
            _aiSizelist.Add(model3);
            _aiSizelist.Add(model4);
        }
    }
}
