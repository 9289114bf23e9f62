/*
 * Music category that holds its tracks in an observable collection, so adding or removing tracks
 * updates bound lists. Reassigning the property itself raises no notification.
 */
using System.Collections.ObjectModel;

namespace daltelor.Models.Tw
{
    /// <summary>
    /// 背景音乐分类：backgroundMusicDatas 是该分类下的音乐。
    /// </summary>
    public class TwBackgroundMusicTypeModel
    {
        public string id { get; set; }
        public string name { get; set; }
        public ObservableCollection<TwBackgroundMusicModel> backgroundMusicDatas { get; set; }

        public TwBackgroundMusicTypeModel(string id, string name, ObservableCollection<TwBackgroundMusicModel> backgroundMusicDatas)
        {
            this.id = id;
            this.name = name;
            this.backgroundMusicDatas = backgroundMusicDatas;
        }
    }
}
