/*
 * Loads the voice list and the voice category list from two remote requests and builds one group
 * per tab in AnchorTpyesDatas. The favorites group is added first, so it sits at index 0, and the
 * category groups follow it. Favorites are also kept in the local "collection" setting as a JSON
 * array. Collection and CancelCollection each flip the favorite flag on matching entries in every
 * group, edit group 0 and rewrite that setting. Play, StopPlay and StopAllPlay only swap play-icon
 * image paths. Play and StopAllPlay pick a group by its index in AnchorTpyesDatas.
 */
using daltelor.Models.Tw;
using daltelor.Api;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;
using System.Collections.Immutable;
using System.Reflection.Emit;
using System.Windows.Media.Effects;
using daltelor.Utils;

namespace daltelor.ViewModels.Tw
{
    public class TwAnchorViewModel
    {
        /// <summary>
        /// One entry per tab: the favorites group first, then one group per server category, each
        /// holding its own list of voice models.
        /// </summary>
        public ObservableCollection<TwAnchorTpyeModel>? AnchorTpyesDatas { get; set; } = new ObservableCollection<TwAnchorTpyeModel>();
        public ObservableCollection<TwDubbingAnchorModel>? SearchAnchorDatas { get; set; } = new ObservableCollection<TwDubbingAnchorModel>();
        public ObservableCollection<TwDubbingAnchorModel>? CollectionAnchorDatas { get; set; } = new ObservableCollection<TwDubbingAnchorModel>();
        /// <summary>
        /// A flat list with one model per (voice, type) pair, so a voice listed under two types
        /// appears twice. It only serves as the source for grouping into categories.
        /// </summary>
        public ObservableCollection<TwDubbingAnchorModel> AnchorDatas = new ObservableCollection<TwDubbingAnchorModel>();


        public TwAnchorViewModel()
        {
            // The load is async void, so the constructor returns before any data arrives; bound
            // views fill in as items are added after each await.
            initAnchoDatas();
        }

        private async void initAnchoDatas()
        {

            // 获取本地缓存的收藏数据
            String collection = UserInfo.GetSettingString("collection");

            // 获取配音员数据
            var anchorDatas = await RequestApi.GetAnchorDetailTuiWen(null);
            // Each element of "anchors" wraps its fields in an "anchor" object. A missing key
            // yields null, and the ToString call on it throws.
            foreach (JObject anchorData in (JArray)anchorDatas["anchors"])
            {

                var anchor = anchorData["anchor"];

                // The type field is a comma-separated list and is split without trimming, so "1,3"
                // yields two models typed "1" and "3" that share one id, while "1, 3" yields " 3".
                foreach (String type in anchor["type"].ToString().Split(','))
                {
                    // 存储配音员数据
                    TwDubbingAnchorModel dubbingAnchor = new TwDubbingAnchorModel(
                        anchor["id"].ToString(),
                        anchor["name"].ToString(),
                        anchor["vaild"].ToString(),
                        anchor["url"].ToString(),
                        anchor["desc"].ToString(),
                        anchor["country"].ToString(),
                        anchor["price"].ToString(),
                        anchor["gender"].ToString(),
                        type,
                        anchor["lg"].ToString(),
                        anchor["character"].ToString(),
                        anchor["icon"].ToString(),
                        anchor["tag"].ToString(),
                        anchor["issvip"].ToString(),
                        anchor["issrt"].ToString(),
                        null,
                        false,   // 是否正在播放该音色
                        "0",     // 是否已经试听过该音色
                        "0",     // 是否已经收藏 0代表未收藏 1代表已收藏
                        "/Assets/Images/Common/PrePlayIcon.png",
                        "0",
                        "",
                        ""
                    );
                    // Positional arguments start every new model as not playing, not previewed and
                    // not favorited, with the pre-play icon.
                    AnchorDatas.Add(dubbingAnchor);
                }
                // 将已收藏的同步到常用列表
                if (!"".Equals(collection) && collection != null)
                {
                    // 如果收藏数据非空的话，那么反序列化数据
                    JArray jArray = (JArray)JsonConvert.DeserializeObject(collection);
                    // This block sits inside the per-anchor loop, so the stored JSON is parsed
                    // again after each voice is added. By the end of the loop every loaded model
                    // whose id is stored has been marked.
                    Collection<TwCollectionModel> collectionModels = jArray.ToObject<Collection<TwCollectionModel>>();
                    foreach(TwCollectionModel item in collectionModels)
                    {
                        // Matching is by id only, so every per-type copy of a stored voice gets
                        // its lower-case collection field set to "1".
                        AnchorDatas.Where(a => a.id == item.id).ToList().ForEach(a => a.collection = "1");
                    }
                }
            }

            // 收藏数据
            ObservableCollection<TwDubbingAnchorModel> collectionAnchor = new ObservableCollection<TwDubbingAnchorModel>();
            // When nothing is stored, the favorites group gets a null list; Collection later
            // replaces a null list with a new one.
            if ("".Equals(collection) || collection == null)
            {
                // 如果收藏数据为空的话，那么返回null
                collectionAnchor = null;
            } else
            {
                // 如果收藏数据非空的话，那么反序列化数据
                JArray jArray = (JArray)JsonConvert.DeserializeObject(collection);
                Collection<TwCollectionModel> collectionModels = jArray.ToObject<Collection<TwCollectionModel>>();

                foreach (TwCollectionModel item in collectionModels)
                {
                    // Favorites are rebuilt from the stored fields alone (id, name, url, type,
                    // character, icon, flag), with the other fields empty. These are separate
                    // objects from the models in the category groups.
                    collectionAnchor.Add(new TwDubbingAnchorModel(
                        item.id,
                        item.name,
                        "",
                        item.url,
                        "",
                        "",
                        "",
                        "",
                        item.type,
                        "",
                        item.character,
                        item.icon,
                        "",
                        "",
                        "",
                        null,
                        false,   // 是否正在播放该音色
                        "0",     // 是否已经试听过该音色
                        item.collection,
                        "/Assets/Images/Common/PrePlayIcon.png",
                        "0",
                        "",
                        ""
                    ));
                }
            }
            // Adding this group before any category group makes it index 0, which Collection and
            // CancelCollection rely on. Its id, type and tag are empty.
            AnchorTpyesDatas.Add(new TwAnchorTpyeModel("", "收藏", "", "", collectionAnchor));

            // 获取分类数据
            var anchorTypeDatas = await RequestApi.GetAnchorTypeTuiWen(null);
            foreach (var anchorType in (JArray)anchorTypeDatas["items"])
            {
                // The LINQ query is deferred, so it is rebuilt and evaluated over AnchorDatas on
                // each pass of this loop.
                var groupedData = from item in AnchorDatas
                                  group item by item.type
                                  into g
                                  select g;
                // Groups by type and picks the one matching this category. If a category has no
                // voices, group is null and the category gets an empty list.
                var group = groupedData.FirstOrDefault(g => g.Key == anchorType["type"].ToString());

                // The new collection holds the same model objects as AnchorDatas, so a flag set on
                // one of them shows in both lists.
                AnchorTpyesDatas.Add(new TwAnchorTpyeModel(
                    anchorType["id"].ToString(),
                    anchorType["name"].ToString(),
                    anchorType["type"].ToString(),
                    anchorType["tag"].ToString(),
                    new ObservableCollection<TwDubbingAnchorModel>(group?.ToList() ?? Enumerable.Empty<TwDubbingAnchorModel>())
                ));

            }
        }

        /**
         * 收藏
         */
        public void Collection(object o)
        {
            // Any argument that is not a TwDubbingAnchorModel throws InvalidCastException here.
            TwDubbingAnchorModel anchor = (TwDubbingAnchorModel)o;
            foreach(TwAnchorTpyeModel listmodel in AnchorTpyesDatas)
            {
                // The favorites group can have a null list when nothing was stored at load time.
                if (listmodel.anchorDatas == null)
                    continue; 
                foreach (TwDubbingAnchorModel item in listmodel.anchorDatas)
                {
                    // Matching needs both id and name. Copies in every group, favorites included,
                    // get their Collection property set to "1".
                    if(item.id== anchor.id && item.name== anchor.name)
                    {
                        item.Collection = "1";
                    }
                    
                }
            }
            // 要在常用里面显示该数据，所以要插入到TwAnchorTpyeModel中的anchorDatas
            if (AnchorTpyesDatas[0].anchorDatas == null)
            {
                // A null favorites list is replaced with a new collection that holds just this
                // voice.
                ObservableCollection<TwDubbingAnchorModel> anchorDatas = new ObservableCollection<TwDubbingAnchorModel>();
                anchorDatas.Add(anchor);
                AnchorTpyesDatas[0].anchorDatas = anchorDatas;
            } else
            {
                // There is no duplicate check, so favoriting a voice that is already in favorites
                // adds it again, here and in the stored list.
                AnchorTpyesDatas[0].anchorDatas.Add(anchor);
            }


            // 也要把这条数据保存到本地

            TwCollectionModel twCollection = new TwCollectionModel(anchor.url, anchor.type, anchor.id, anchor.name, anchor.icon, anchor.character, anchor.collection);
            // The stored list is read again from settings rather than taken from group 0, and the
            // new entry is appended to it.
            String collectionStr = UserInfo.GetSettingString("collection");
            if ("".Equals(collectionStr) || collectionStr==null)
            {
                // 不存在缓存数据
                // 直接将Collection对象插入到本地存储中去
                // {icon，id，name，type，url}
                Collection<TwCollectionModel> collection = new Collection<TwCollectionModel>();
                collection.Add(twCollection);
                // Nothing was stored yet, so the setting becomes a one-element JSON array.
                UserInfo.UpdateSettingString("collection", JsonConvert.SerializeObject(collection));
            } else
            {
                // 存在缓存数据
                JArray jArray = (JArray)JsonConvert.DeserializeObject(collectionStr);
                // The stored array is read back as TwCollectionModel items, the new item is added
                // and the whole array is written back.
                Collection<TwCollectionModel> collection = jArray.ToObject<Collection<TwCollectionModel>>();
                // 将新增的元素添加到这个List中去
                collection.Add(twCollection);
                // 将更改后的List存储到本地来
                UserInfo.UpdateSettingString("collection", JsonConvert.SerializeObject(collection));
            }
        }

        /**
         * 取消收藏
         */
        public void CancelCollection(object o)
        {
            // Any argument that is not a TwDubbingAnchorModel throws InvalidCastException here.
            TwDubbingAnchorModel anchor = (TwDubbingAnchorModel)o;
            // 修改数据元素的collection属性 (将已收藏状态调整为未收藏状态)
            foreach (TwAnchorTpyeModel listmodel in AnchorTpyesDatas)
            {
                if (listmodel.anchorDatas == null)
                    continue;
                foreach (TwDubbingAnchorModel item in listmodel.anchorDatas)
                {
                    // Unlike Collection, matching here is by name only, so every voice sharing
                    // this name in any group is unmarked.
                    if (item.name == anchor.name)
                    {
                        item.Collection = "0";
                    }
                }
            }

            // 当只有一条记录想要取消收藏的时候，采取将缓存数据项删除来实现
            // 当有多条数据记录的时候，采取相应的item.name匹配进行删除来实现
            String collectionStr = UserInfo.GetSettingString("collection");
            // With nothing stored, the method returns after clearing the flags and leaves group 0
            // unchanged.
            if ("".Equals(collectionStr) || collectionStr == null)
            {
                // 不存在缓存数据
                // 收藏数据为空，直接返回即可
                return;
            }
            else
            {
                // 存在缓存数据
                // 1.首先把TwAnchorTpyModel中的anchorDatas的anchor项逐个删掉，以实现更新效果效果
                for(int i = 0; i < AnchorTpyesDatas[0].anchorDatas.Count; i++)
                {
                    // Stepping i back after RemoveAt re-checks the element that moved into the
                    // freed slot. For [A,B,B,C], removing B at i=1 gives [A,B,C], i returns to 1
                    // and the second B is removed too.
                    if(AnchorTpyesDatas[0].anchorDatas[i].name==anchor.name)
                    {
                        AnchorTpyesDatas[0].anchorDatas.RemoveAt(i);
                        i--;
                    }
                }

                // 将更改后的List存储到本地来
                if (AnchorTpyesDatas[0].anchorDatas.Count == 0)
                {
                    // 如果发现最终的anchorDatas里面没有数据，那么直接清空缓存数据即可
                    UserInfo.UpdateSettingString("collection", "");
                } else
                {
                    // The remaining favorites are written as serialized TwDubbingAnchorModel
                    // objects. Later reads into TwCollectionModel pick up the properties whose
                    // names match.
                    UserInfo.UpdateSettingString("collection", JsonConvert.SerializeObject(AnchorTpyesDatas[0].anchorDatas));
                }
            }
        }

        /// <summary>
        /// The index selects one group. Within it, entries whose id matches get the playing icon
        /// and all others get the pre-play icon; other groups are not touched.
        /// </summary>
        public void Play(object o, int index)
        {
            TwDubbingAnchorModel anchor = (TwDubbingAnchorModel)o;
            // Unlike StopAllPlay, there is no null check here, so the selected group must already
            // have a list.
            for (int i = 0; i < AnchorTpyesDatas[index].anchorDatas.Count; i++)
            {
                if (AnchorTpyesDatas[index].anchorDatas[i].id == anchor.id)
                {
                    AnchorTpyesDatas[index].anchorDatas[i].IsPlayingIcon = "/Assets/Images/Tw/playingIcon.png";
                } else
                {
                    AnchorTpyesDatas[index].anchorDatas[i].IsPlayingIcon = "/Assets/Images/Tw/prePlayIcon.png";
                }
            }
        }

        public void StopPlay(object o)
        {
            TwDubbingAnchorModel anchor = (TwDubbingAnchorModel)o;
            // Only this one model is reset; other entries keep their icons.
            anchor.IsPlayingIcon = "/Assets/Images/Tw/prePlayIcon.png";
        }

        public void StopAllPlay(int index)
        {
            // The favorites group may hold a null list, which this check skips.
            if (AnchorTpyesDatas[index].anchorDatas != null)
            {
                for (int i = 0; i < AnchorTpyesDatas[index].anchorDatas.Count; i++)
                {
                    AnchorTpyesDatas[index].anchorDatas[i].IsPlayingIcon = "/Assets/Images/Tw/prePlayIcon.png";
                }
            }
        }
    }
}
