/*
 * Fetches the online background-music catalog once at construction. It is exposed as one group per
 * music type, each with its own track list, and every track starts with the pre-play icon. Play,
 * StopPlay and StopAllPlay only swap icon paths on tracks in one group, chosen by its index in
 * BackgroundMusicDatas.
 */
using daltelor.Api;
using daltelor.Models.Tw;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Security.Policy;
using System.Threading.Tasks;
using System.Windows;

namespace daltelor.ViewModels.Tw
{
    public class TwBackgroundMusicViewModel
    {
        /// <summary>
        /// One entry per music type, in the order the server returns them.
        /// </summary>
        public ObservableCollection<TwBackgroundMusicTypeModel> BackgroundMusicDatas { get; set; } = new ObservableCollection<TwBackgroundMusicTypeModel>();

        public TwBackgroundMusicViewModel()
        {
            // The returned Task is not awaited, so the constructor returns before the catalog is
            // loaded.
            InitBackgroundMusicData();
        }

        private async Task InitBackgroundMusicData()
        {
            var ResponseBgmDatas = await RequestApi.QueryOnlineMusicList(null);
            // If the "items" key is missing, the cast yields null and the check below leaves the
            // list empty.
            JArray bgmDatas = (JArray)ResponseBgmDatas["items"];

            // 存储数据
            if (bgmDatas != null)
            {
                foreach (JToken bgmOneTypeDatas in bgmDatas)
                {
                    ObservableCollection<TwBackgroundMusicModel> backgroundMusicModels = new ObservableCollection<TwBackgroundMusicModel>();
                    // Each type object lists its tracks under "item".
                    foreach(JToken  item in (JArray)bgmOneTypeDatas["item"])
                    {
                        backgroundMusicModels.Add(new TwBackgroundMusicModel(
                            item["id"].ToString(),
                            item["name"].ToString(),
                            item["url"].ToString(),
                            "/Assets/Images/Common/bgmPrePlayIcon.png",
                            50
                        ));
                    }
                    BackgroundMusicDatas.Add(new TwBackgroundMusicTypeModel(
                        bgmOneTypeDatas["typeid"].ToString(),
                        bgmOneTypeDatas["typename"].ToString(),
                        backgroundMusicModels
                    ));
                }
            }
        }

        public void Play(TwBackgroundMusicModel backgroundMusicModel, int index)
        {
            // For a track with id "7", the track with id "7" in this group shows the playing icon
            // and every other track shows the pre-play icon.
            for (int i = 0; i < BackgroundMusicDatas[index].backgroundMusicDatas.Count; i++)
            {
                if (BackgroundMusicDatas[index].backgroundMusicDatas[i].id == backgroundMusicModel.id)
                {
                    BackgroundMusicDatas[index].backgroundMusicDatas[i].IsPlayingIcon = "/Assets/Images/Tw/bgmPlayingIcon.png";
                }
                else
                {
                    BackgroundMusicDatas[index].backgroundMusicDatas[i].IsPlayingIcon = "/Assets/Images/Tw/bgmPrePlayIcon.png";
                }
            }
        }

        public void StopPlay(TwBackgroundMusicModel backgroundMusicModel)
        {
            // Only the passed track is reset.
            backgroundMusicModel.IsPlayingIcon = "/Assets/Images/Tw/bgmPrePlayIcon.png";
        }

        public void StopAllPlay(int index)
        {
            // Resets every track in the selected group whatever its current state.
            for (int i = 0; i < BackgroundMusicDatas[index].backgroundMusicDatas.Count; i++)
            {
                BackgroundMusicDatas[index].backgroundMusicDatas[i].IsPlayingIcon = "/Assets/Images/Tw/bgmPrePlayIcon.png";
            }

        }
    }
}
