/*
 * Holds shared state as static fields, with three small relay classes that pass a value from
 * whoever sets it to subscribers elsewhere. Each Send-style setter first stores the value in its
 * static backing field and then raises the matching event with it, so a handler that reads the
 * property sees the new value. The events are invoked directly, not through a null-conditional
 * call, so a handler must be attached before any assignment or the setter throws
 * NullReferenceException. TwCommonDate itself is a plain set of static fields that other code
 * reads and writes, with no change notification.
 */
using daltelor.Models.Tw;
using System.Collections.ObjectModel;

namespace daltelor.Common.Tw
{
    public class Delegate_SpeedOfSpeech
    {

        public static string SendSpeed
        {
            get { return speedValue; }
            set
            {
                speedValue = value;
                // Storing comes before raising, so a GetSpeed handler that reads SendSpeed gets
                // the value just set.
                GetSpeed(speedValue);
            }
        }

        public static string SendVolume
        {
            get { return volumeValue; }
            set
            {
                volumeValue = value;
                GetVolume(volumeValue);
            }
        }


        /// <summary>
        /// 获取语速
        /// </summary>
        public static event PropertyChangedEventHandler? GetSpeed;
        public static event PropertyChangedEventHandler? GetVolume;
        /// <summary>
        /// Both backing fields stay null until their property is first assigned, so earlier reads
        /// return null.
        /// </summary>
        private static string speedValue;
        private static string volumeValue;

        public delegate void PropertyChangedEventHandler(string e);
    }
    public class Delegate_SubtitleSetting
    {
        /// <summary>
        /// 发送字幕设置
        /// </summary>
        public static TwSubtitleSettingModel Send
        {
            get { return subtitleSetting; }
            set
            {
                subtitleSetting = value;
                // Passes the same model instance that was stored, so a handler that changes it
                // also changes what Send returns.
                Get(subtitleSetting);
            }
        }


        /// <summary>
        /// 获取字幕设置
        /// </summary>
        public static event PropertyChangedEventHandler? Get;
     
        private static TwSubtitleSettingModel subtitleSetting;

        public delegate void PropertyChangedEventHandler(TwSubtitleSettingModel e);
    }
    public class Delegate_VideoPresetBackground
    {

        public static TwVideoPresetBackgroundModel Send
        {
            get { return videoPresetBackgroundModel; }
            set
            {
                videoPresetBackgroundModel = value;
                // Same store-then-raise order as the other relays; GetRatio below is a separate
                // event with its own string value.
                Get(videoPresetBackgroundModel);
            }
        }

        public static string SendRatio
        {
            get { return ratio; }
            set {
                ratio = value;
                GetRatio(ratio);
            }
        }

        /// <summary>
        /// 获取视频预置背景
        /// </summary>
        public static event PropertyChangedEventHandler? Get;
        public static event PropertyChangedEventHandler2? GetRatio;
        private static TwVideoPresetBackgroundModel videoPresetBackgroundModel;
        private static string ratio;
        public delegate void PropertyChangedEventHandler(TwVideoPresetBackgroundModel e);
        public delegate void PropertyChangedEventHandler2(string e);
    }
    public class TwCommonDate
    {
        /// <summary>
        /// 漫剧预置视频样本
        /// </summary>
        public static TwVideoSampleModel comicVideoSampleModel;
        /// <summary>
        /// 素材分类列表
        /// </summary>
        public static ObservableCollection<TwVideoMaterialTypeModel> videoMaterialTypeList = new ObservableCollection<TwVideoMaterialTypeModel>();
        public static string copywritingResult;
        public static TwPaintSampleModel paintSampleModel;
        public static TwMarketingSampleModel marketing;

        /// <summary>
        /// Starts false and changes only when other code assigns it; nothing is notified when it
        /// changes.
        /// </summary>
        public static bool isMarketingTweets = false;
    }
}
